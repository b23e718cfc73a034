// Stand-in for the Android device: the state that the framework keeps, held in this process, and
// the calls with which a host (the example, the tests) starts it afresh and acts on its screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

namespace Android
{
    public static class Device
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        /// <summary>The app's Properties/AndroidManifest.xml, copied beside it.</summary>
        public static XElement Manifest { get; } = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"));

        public static Application App { get; } = new Application();
        public static Vibrator Vibrator { get; private set; }
        public static List<string> Toasts { get; } = new List<string>();
        public static AlertDialog Dialog { get; internal set; }
        public static List<Activity> Activities { get; } = new List<Activity>();
        public static Activity Top => Activities.LastOrDefault();
        public static Dictionary<Type, Service> Services { get; } = new Dictionary<Type, Service>();
        public static List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> Receivers { get; } = new List<(BroadcastReceiver, IntentFilter, Context)>();
        internal static Dictionary<string, ISharedPreferences> Preferences { get; } = new Dictionary<string, ISharedPreferences>();
        internal static int StartId;

        static Device() => Reset();

        /// <summary>Starts a fresh device: no services, receivers, activities, toasts, dialog or preferences, and the vibrator still.</summary>
        public static void Reset()
        {
            Services.Clear();
            Receivers.Clear();
            Activities.Clear();
            Toasts.Clear();
            Preferences.Clear();
            Dialog = null;
            Vibrator = new Vibrator();
            Build.VERSION.SdkInt = BuildVersionCodes.Tiramisu;
        }

        /// <summary>A view and all below it, in order; with no view, those on screen: the open dialog's, else the top activity's.</summary>
        public static IEnumerable<View> Views(View view = null)
        {
            view ??= Dialog?.View ?? Top?.ContentView;
            if (view == null) return Enumerable.Empty<View>();
            var group = view as ViewGroup;
            return new[] { view }.Concat(Enumerable.Range(0, group?.ChildCount ?? 0).SelectMany(i => Views(group.GetChildAt(i))));
        }

        /// <summary>Taps the n-th button with that text: in the open dialog if there is one. False when none fits.</summary>
        public static bool Tap(string text, int n = 1)
        {
            if (Dialog != null) return Dialog.Click(text);
            return Views().OfType<Button>().Where(x => x.Text == text).ElementAtOrDefault(n - 1)?.PerformClick() == true;
        }

        /// <summary>The name of the app's Resource.KIND field with that number.</summary>
        public static string ResourceName(Context context, string kind, int id) =>
            ResourceClass(context, kind).GetFields().First(x => (int)x.GetValue(null) == id).Name;

        internal static int ResourceId(Context context, string kind, string name) =>
            (int)ResourceClass(context, kind).GetField(name).GetValue(null);

        /// <summary>The file Resources/kind/NAME.*; throws when it is missing.</summary>
        internal static string ResourceFile(Context context, string kind, int id) =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", kind.ToLowerInvariant()), ResourceName(context, kind, id) + ".*").Single();

        static Type ResourceClass(Context context, string kind) =>
            context.GetType().Assembly.GetTypes().First(x => x.Name == kind && x.DeclaringType?.Name == "Resource");
    }
}
