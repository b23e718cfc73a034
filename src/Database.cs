/*
 * Opens or creates the SQLite file database.db in a per-package folder under local app data. The
 * first time the file appears, it seeds default vibration patterns and a MaxValue setting, then it
 * applies version-specific data through VersionConfig. The constructor's order matters: the
 * connection must exist before VersionConfig is built and before seeding, and seeding must come
 * before VersionConfigure, which reads the SettingData table. Failures while seeding or
 * configuring are shown as a toast instead of thrown.
 */
using System;
using Android.Content;
using SQLite;
using System.IO;
using Android.Widget;
using Vibration.Model;

namespace Vibration
{
    public sealed class Database : IDisposable
    {
        public SQLiteConnection Instance { get; }

        /// <summary>
        /// 版本控制助手
        /// </summary>
        /// <value>The config.</value>
        private VersionConfig Config { get; }

        public Database(Context context)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), context.PackageName);

            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            var databasePath = Path.Combine(folder, "database.db");

            // The file is checked for before the connection is opened, because opening with
            // sqlite-net's default flags creates the file and would hide a first run.
            var isFirst = !File.Exists(databasePath);

            // The second argument tells sqlite-net to store DateTime values as ticks.
            Instance = new SQLiteConnection(databasePath, true);

            Config = new VersionConfig(this, context);

            if (isFirst)
                InitData(context);

            VersionConfigure(context);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData(Context context)
        {
            try
            {
                // Tables are created only here, on first run; later launches rely on the file
                // already holding them.
                Instance.CreateTable<VibrateData>(CreateFlags.AutoIncPK);

                Instance.InsertAll(new VibrateData[]
                {
                    new VibrateData()
                    {
                        // Exactly one seeded pattern is marked InUsed, and that is the pattern
                        // VibrateDataRepository.Vibrate picks.
                        InUsed=true,
                        VibrateName="默认1",
                        VibrateList=new long[]{ 100, 100 }
                    },
                    new VibrateData()
                    {
                        InUsed=false,
                        VibrateName="默认2",
                        VibrateList=new long[]{ 50, 100 }
                    },
                    new VibrateData()
                    {
                        InUsed=false,
                        VibrateName="默认3",
                        VibrateList=new long[]{ 50, 200 }
                    }
                }, true);

                Instance.CreateTable<SettingData>(CreateFlags.AutoIncPK);

                Instance.Insert(
                    new SettingData()
                    {
                        SettingName = "MaxValue",
                        SettingValue = 60000.ToString()
                    }
                );
            }
            catch (Exception ex)
            {
                Toast.MakeText(context, ex.Message, ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// 数据配置
        /// </summary>
        /// <param name="context">Context.</param>
        private void VersionConfigure(Context context)
        {
            try
            {
                var version = "1.0";
                // When no LastVersion row exists, the current package version is inserted but the
                // local version stays "1.0", so the 1.0 step runs. On later launches the stored
                // value is compared instead, and the 1.0 step runs only if it reads "1.0".
                var setting = Instance.Table<SettingData>().FirstOrDefault(x => x.SettingName == "LastVersion");

                if (setting == null)
                    Instance.Insert(new SettingData()
                    {
                        SettingName = "LastVersion",
                        SettingValue = context.GetPackageVersion().ToString()
                    });

                if (setting != null)
                    version = setting.SettingValue;

                // Only the "1.0" case has a step; any other version string does nothing.
                switch (version)
                {
                    case "1.0":
                        {
                            Config.Version10();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(context, $"配置版本信息失败：{ex.Message}", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Closes the connection and then releases it; any exception is swallowed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Instance.Close();
                Instance.Dispose();
            }
            catch { }
        }
    }
}
