// Stand-in for the support library's AppCompat and Xamarin.Essentials' Android part: the dialog
// opens on Device until one of its buttons is clicked.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity { }

    public class AlertDialog
    {
        public string Title { get; private set; }
        public View View { get; private set; }
        public List<(string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons { get; } = new List<(string, EventHandler<DialogClickEventArgs>)>();

        /// <summary>Closes the dialog and calls the handler of its button with that text; false when it has none.</summary>
        public bool Click(string text)
        {
            var button = Buttons.FirstOrDefault(x => x.Text == text);
            if (button.Text == null) return false;
            Device.Dialog = null;
            button.Handler?.Invoke(this, new DialogClickEventArgs());
            return true;
        }

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context) { }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetView(View view) { dialog.View = view; return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons.Add((text, handler)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons.Add((text, handler)); return this; }
            public AlertDialog Show() => Device.Dialog = dialog;
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle) { }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}
