// Stand-in for Android.Content: the context's calls reach the services, receivers, activities,
// preferences and vibrator that Device keeps in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string VibratorService = "vibrator";

        public string PackageName => Device.Manifest.Attribute("package").Value;
        public Context ApplicationContext => Device.App;
        public PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>
        /// Any name other than vibrator gives null in this stub, unlike Android, which returns the
        /// matching system service.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => name == VibratorService ? Device.Vibrator : null;

        /// <summary>Creates the service once, then hands it each start.</summary>
        public void StartService(Intent service)
        {
            if (!Device.Services.TryGetValue(service.Component, out var running))
            {
                Device.Services[service.Component] = running = (Service)Activator.CreateInstance(service.Component);
                running.OnCreate();
            }
            running.OnStartCommand(service, 0, ++Device.StartId);
        }

        public bool StopService(Intent service)
        {
            if (!Device.Services.Remove(service.Component, out var running)) return false;
            running.OnDestroy();
            return true;
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Device.Receivers.Add((receiver, filter, this));
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            if (Device.Receivers.RemoveAll(x => x.Receiver == receiver) == 0)
                throw new ArgumentException("Receiver not registered: " + receiver);
        }

        public void SendBroadcast(Intent intent)
        {
            // Receivers run inside this call; on Android SendBroadcast returns before they are
            // called.
            foreach (var (receiver, _, context) in Device.Receivers.Where(x => x.Filter.Action == intent.Action).ToList())
                receiver.OnReceive(context, intent);
        }

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public void StartActivity(Intent intent)
        {
            // The activity is created, added and resumed inside this call, and the one below is
            // not paused; on Android the start happens after the call returns.
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.OnCreate(null);
            Device.Activities.Add(activity);
            activity.OnResume();
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            if (!Device.Preferences.TryGetValue(name, out var preferences))
                Device.Preferences[name] = preferences = new SharedPreferences();
            return preferences;
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(string action) { Action = action; }
        public Intent(Context context, Type type) { Component = type; }

        public string Action { get; set; }
        public Type Component { get; }

        public Intent PutExtra(string name, long[] value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public long[] GetLongArrayExtra(string name) => extras.GetValueOrDefault(name) as long[];
        public string GetStringExtra(string name) => extras.GetValueOrDefault(name) as string;
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        public string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute { }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    /// <summary>Preferences kept in memory; an editor's changes are written on Commit.</summary>
    class SharedPreferences : ISharedPreferences
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string GetString(string key, string defValue) => values.GetValueOrDefault(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences preferences;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            public Editor(SharedPreferences preferences) { this.preferences = preferences; }

            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }

            public bool Commit()
            {
                foreach (var change in changes)
                    preferences.values[change.Key] = change.Value;
                return true;
            }
        }
    }

    public enum FileCreationMode { Private = 0 }

    public class DialogClickEventArgs : EventArgs { }
}

namespace Android.Content.PM
{
    public class PackageManager
    {
        /// <summary>
        /// Any other package throws ArgumentException here, where Android throws
        /// PackageManager.NameNotFoundException; the flags are ignored.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) =>
            packageName == Device.App.PackageName
                ? new PackageInfo { VersionName = (string)Device.Manifest.Attribute(Device.AndroidNs + "versionName") }
                : throw new ArgumentException("Package not found: " + packageName);
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }

    public enum Permission { Denied = -1, Granted = 0 }
}
