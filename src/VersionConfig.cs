/*
 * Holds per-version data steps that Database runs after opening its connection. The 1.0 step adds
 * one vibration pattern that is not in use, and a failed insert is shown as a toast.
 */
using System;
using Android.Content;
using Android.Widget;
using Vibration.Model;

namespace Vibration
{
    public sealed class VersionConfig
    {
        private Database Database { get; }

        /// <summary>
        /// 应用上下文
        /// </summary>
        /// <value>The context.</value>
        private Context Context { get; set; }

        public VersionConfig(Database database, Context context)
        {
            Context = context;
            Database = database;
        }

        /// <summary>
        /// 1.0版本配置
        /// </summary>
        public void Version10()
        {
            try
            {
                // The new row gets its id from the table's auto-increment key, and with InUsed
                // false it leaves the selected pattern unchanged.
                Database.Instance.Insert(new VibrateData()
                {
                    InUsed = false,
                    VibrateName = "大小姐模式",
                    VibrateList = new long[] { 1000, 5000 }
                });
            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, ex.Message, ToastLength.Short).Show();
            }
        }
    }
}
