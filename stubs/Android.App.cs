// Stand-in for Android.App: activities, services and the application, run in this process by Device.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    public class Application : Context
    {
        public static Context Context => Device.App;
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public View ContentView { get; private set; }

        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(layoutResID, null);
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);
        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnDestroy() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        /// <summary>Closes this activity and resumes the one below it.</summary>
        public void Finish()
        {
            // Here Finish destroys the activity and resumes the one below at once. On Android both
            // happen after the call returns, with onPause and onStop before onDestroy.
            if (!Device.Activities.Remove(this)) return;
            OnDestroy();
            Device.Top?.OnResume();
        }
    }

    public abstract class Service : Context
    {
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
    }

    public enum StartCommandResult { Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { }
}
