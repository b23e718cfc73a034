/*
 * Keeps an in-memory list of vibration patterns loaded from the VibrateData table, and starts or
 * stops the background service for the pattern marked InUsed. Vibrate stores the service Intent
 * and registers a screen-off receiver; Cancel stops that service and unregisters the receiver. The
 * stored Intent marks a running session, so the two calls must stay paired. Save and Remove write
 * to the database and then reload the whole list in a finally block, so VibrateDatas follows the
 * table even after a failed write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Vibration.Background;
using Vibration.Model;

namespace Vibration
{
    public sealed class VibrateDataRepository
    {
        //
        // 摘要:
        //     等待服务
        private Intent Intent { get; set; }

        /// <summary>
        /// 数据库
        /// </summary>
        /// <value>The database.</value>
        private Database Database { get; }

        /// <summary>
        /// 应用上下文
        /// </summary>
        /// <value>The context.</value>
        private Context Context { get; set; }

        /// <summary>
        /// 震动数据
        /// </summary>
        public List<VibrateData> VibrateDatas { get; private set; }

        /// <summary>
        /// 背景反应器
        /// </summary>
        /// <value>The background receiver.</value>
        private BackgroundReceiver BackgroundReceiver { get; }

        public VibrateDataRepository(Context context, Database database)
        {
            Database = database;
            Context = context;
            BackgroundReceiver = new BackgroundReceiver();
            // Loads the list at construction; if the load throws, VibrateDatas starts as null.
            VibrateDatas = Load();
        }

        //
        // 摘要:
        //     为计数的步骤返回机器是否具有震动功能
        public bool HasVibrator
        {
            get
            {
                try
                {
                    var vibrator = (Vibrator)Context.GetSystemService(Context.VibratorService);
                    // Any failure getting the service counts as having no vibrator.
                    return vibrator.HasVibrator;
                }
                catch
                {
                    return false;
                }
            }
        }

        //
        // 摘要:
        //     根据所选模式开始震动
        public void Vibrate()
        {
            try
            {
                // Cancelling first stops an earlier session, so the receiver is not registered
                // twice.
                if (Intent != null)
                    Cancel();

                // Picks the first pattern with InUsed set; with none, vibrateData is null and the
                // resulting exception is shown as a toast.
                var vibrateData = VibrateDatas.Find(x => x.InUsed);

                Intent = new Intent(Context, typeof(BackgroundService));
                Intent.PutExtra("VibrateList", vibrateData.VibrateList);
                Context.StartService(Intent);

                var filter = new IntentFilter(Intent.ActionScreenOff);

                // The receiver listens for screen-off broadcasts while the service runs, until
                // Cancel unregisters it.
                Context.RegisterReceiver(BackgroundReceiver, filter);
            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, ex.Message, ToastLength.Short).Show();
            }
        }

        //
        // 摘要:
        //     取消等待
        public void Cancel()
        {
            try
            {
                // Without a stored Intent there is no session, so nothing is stopped or
                // unregistered.
                if (Intent == null)
                    return;

                Context.StopService(Intent);
                Context.UnregisterReceiver(BackgroundReceiver);
                // Clearing the Intent marks the session as ended, so a second Cancel returns
                // early.
                Intent = null;
            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, ex.Message, ToastLength.Short);
            }
        }

        /// <summary>
        /// 从表中加载实体集
        /// </summary>
        /// <returns>The load.</returns>
        private List<VibrateData> Load()
        {
            try
            {
                return Database.Instance.Table<VibrateData>().ToList();
            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, ex.Message, ToastLength.Long).Show();
                // Returns null on failure, which leaves VibrateDatas null for callers.
                return null;
            }
        }

        /// <summary>
        /// 保存单个模式
        /// </summary>
        /// <returns><c>true</c>, if save was done, <c>false</c> otherwise.</returns>
        /// <param name="vibrate">Vibrate.</param>
        /// <param name="recover">Recover.</param>
        public bool Save(VibrateData vibrate, out string recover)
        {
            // Recover is empty unless an existing pattern was updated and marked InUsed.
            recover = string.Empty;

            try
            {
                if (vibrate.VibrateId.HasValue)
                {
                    // When the saved pattern is marked InUsed, clears InUsed on the currently used
                    // pattern before the update, so it ends up as the only one. Returns the
                    // cleared pattern's name.
                    if (vibrate.InUsed)
                        recover = Recover();

                    // Example: with pattern A in use and B saved with InUsed true, Recover clears
                    // A and returns its name, then B is updated, so B is the only pattern in use.
                    return Database.Instance.Update(vibrate) > 0;
                }
                else
                    return Database.Instance.Insert(vibrate) > 0;
            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, ex.Message, ToastLength.Long);
                return false;
            }
            finally
            {
                // Reloads whether the write succeeded or threw, so the list matches the table.
                VibrateDatas = Load();
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            try
            {
                VibrateDatas = Load();
            }
            catch { }
        }

        /// <summary>
        /// 通过编号删除模式
        /// </summary>
        /// <returns><c>true</c>, if remove was done, <c>false</c> otherwise.</returns>
        /// <param name="id">Identifier.</param>
        public bool Remove(int id)
        {
            try
            {
                // The row is looked up first because Delete takes the object and uses its primary
                // key.
                var vibrate = Database.Instance.Table<VibrateData>().FirstOrDefault(x => x.VibrateId == id);
                return Database.Instance.Delete(vibrate) > 0;

            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, ex.Message, ToastLength.Long);
                return false;
            }
            finally
            {
                VibrateDatas = Load();
            }
        }

        /// <summary>
        /// 恢复数据
        /// </summary>
        private string Recover()
        {
            try
            {
                // Searches the cached list rather than the table; when no pattern is in use, model
                // is null and the catch returns an empty name.
                var model = VibrateDatas.FirstOrDefault(x => x.InUsed);
                model.InUsed = false;
                Database.Instance.Update(model);
                return model.VibrateName;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
