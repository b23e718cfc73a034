/*
 * Reads, saves and deletes rows of the SettingData table through the shared Database connection,
 * looked up by SettingName or SettingId. Each method catches database errors and turns them into a
 * failure value instead of throwing.
 */
using System;
using Android.Content;
using Android.Widget;
using Vibration.Model;

namespace Vibration
{
    public sealed class SettingDataRepository
    {
        private Context Context { get; set; }

        /// <summary>
        /// 数据库
        /// </summary>
        /// <value>The database.</value>
        private Database Database { get; }

        public SettingDataRepository(Context context, Database database)
        {
            Context = context;
            Database = database;
        }

        /// <summary>
        /// 获取指定名称配置值
        /// </summary>
        /// <returns>configuration value.</returns>
        /// <param name="settingName">Setting name.</param>
        public string GetValue(string settingName)
        {
            try
            {
                // Returns the value of the first row with that name, or null when none matches;
                // only an exception gives an empty string. For example, GetValue("MaxValue") gives
                // "60000" after first-run seeding.
                return Database.Instance.Table<SettingData>()
                                        .Where(x => x.SettingName == settingName)
                                        .FirstOrDefault()?.SettingValue;
            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, ex.Message, ToastLength.Short).Show();
                return string.Empty;
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <returns><c>true</c>, if save was done, <c>false</c> otherwise.</returns>
        /// <param name="setting">Setting.</param>
        public bool Save(SettingData setting)
        {
            try
            {
                // A setting with an id is updated and one without is inserted; the result is true
                // only when at least one row was affected.
                if (setting.SettingId.HasValue)
                    return Database.Instance.Update(setting) > 0;
                else
                    return Database.Instance.Insert(setting) > 0;
            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, ex.Message, ToastLength.Long);
                return false;
            }
        }

        /// <summary>
        /// 通过编号删除配置
        /// </summary>
        /// <returns><c>true</c>, if remove was done, <c>false</c> otherwise.</returns>
        /// <param name="id">Identifier.</param>
        public bool Remove(int id)
        {
            try
            {
                // The row is looked up first because sqlite-net's Delete here takes the object and
                // uses its primary key.
                var setting = Database.Instance.Table<SettingData>().FirstOrDefault(x => x.SettingId == id);

                return Database.Instance.Delete(setting) > 0;

            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, ex.Message, ToastLength.Long);
                return false;
            }
        }
    }
}
