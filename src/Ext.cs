/*
 * Extension helpers that store string settings in the app's private shared preferences, in a file
 * named after the package, and read the installed package's version name. Each helper catches
 * exceptions: reads fall back to an empty string, and a failed save shows a toast.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;

namespace Vibration
{
    public static class Ext
    {
        /// <summary>
        /// 获取参数
        /// </summary>
        /// <returns>The preference.</returns>
        /// <param name="application">Application.</param>
        /// <param name="key">Key.</param>
        public static string GetPreference(this Application application, string key)
        {
            try
            {
                // Preferences are opened through the static Application.Context; the passed
                // application supplies only the package name that picks the file.
                var preferences = Application.Context.GetSharedPreferences(application.PackageName, FileCreationMode.Private);
                // A missing key also yields an empty string, so callers can't tell it apart from a
                // stored empty value.
                return preferences.GetString(key, string.Empty);
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="application">Application.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public static void SavePreference(this Application application, string key, string value)
        {
            try
            {
                var preferences = Application.Context.GetSharedPreferences(application.PackageName, FileCreationMode.Private);
                var prefEditor = preferences.Edit();
                prefEditor.PutString(key, value);
                // Commit writes synchronously, so the value is on disk when this returns.
                prefEditor.Commit();
            }
            catch (Exception ex)
            {
                Toast.MakeText(application.ApplicationContext, ex.Message, ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// 获取版本
        /// </summary>
        /// <returns>The package version.</returns>
        /// <param name="context">Context.</param>
        public static string GetPackageVersion(this Context context)
        {
            try
            {
                // Flag 0 asks for no extra package details; any failure returns an empty string.
                return context.ApplicationContext.PackageManager.GetPackageInfo(context.ApplicationContext.PackageName, 0).VersionName;
            }
            catch { return string.Empty; }
        }
    }
}
