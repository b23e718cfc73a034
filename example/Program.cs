// Plays the Android host on the stand-in: starts the activity marked MainLauncher, then prints
// the screen and reads one command a line until its input ends.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

Device.Reset();
// Scans the app's assembly for the first type whose Activity attribute sets MainLauncher; First
// throws when no type does, so the app must mark one.
var launcher = typeof(Vibration.Database).Assembly.GetTypes().First(x => x.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
Application.Context.StartActivity(launcher);
var strings = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "values", "strings.xml"));
// How many of Device.Toasts are already printed, so each screen shows only new toasts.
var toastsShown = 0;
string line;
do
{
    // The screen is printed before each read, so the state left by every command is shown, and end
    // of input stops the loop right after that last print.
    PrintScreen();
    if ((line = Console.ReadLine()) != null)
        Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
} while (line != null);

void PrintScreen()
{
    if (Device.Top != null)
    {
        // The label must have the form @string/NAME: "@string/app_name" gives app_name, whose
        // string element in strings.xml becomes the title; First throws when no element has that
        // name.
        var label = Device.Top.GetType().GetCustomAttribute<ActivityAttribute>().Label.Split('/')[1];
        Console.WriteLine($"== {strings.Elements("string").First(x => (string)x.Attribute("name") == label).Value} ==");
        Console.WriteLine(Show(Device.Top.ContentView));
    }
    if (Device.Dialog != null)
        Console.WriteLine($"-- {Device.Dialog.Title} --\n{Show(Device.Dialog.View)}{string.Concat(Device.Dialog.Buttons.Select(x => $" [{x.Text}]"))}".Trim());
    foreach (var toast in Device.Toasts.Skip(toastsShown))
        Console.WriteLine($"toast: {toast}");
    toastsShown = Device.Toasts.Count;
    var pattern = Device.Vibrator.Pattern;
    Console.WriteLine($"vibrator: {(pattern == null ? "off" : $"{string.Join(",", pattern)} repeating from {Device.Vibrator.Repeat}")}\n");
}

// A row (horizontal layout) on one line, other views one a line.
string Show(View view)
{
    if (view == null) return "";
    // A view with id Resource.Id.seekbar is tagged "(seekbar)"; id 0 means no tag.
    var id = view.Id == 0 ? "" : $"({Device.ResourceName(view.Context, "Id", view.Id)})";
    // Case order matters: Button and EditText derive from TextView and would otherwise print as
    // plain text. Empty results are dropped from a group so they leave no blank lines.
    return view switch
    {
        ViewGroup group => string.Join(group is LinearLayout { Orientation: Orientation.Horizontal } ? " " : "\n",
            Enumerable.Range(0, group.ChildCount).Select(i => Show(group.GetChildAt(i))).Where(x => x != "")),
        Button button => $"[{button.Text}]{id}",
        EditText edit => $"{id}: {edit.Text}",
        TextView text => text.Text + id,
        SeekBar seekbar => $"{id}: {seekbar.Progress}/{seekbar.Max}",
        _ => ""
    };
}

void Run(string[] words)
{
    // tap TEXT [N] taps the N-th button with that text, N being 1 when it is absent or not a
    // number; set NAME VALUE finds the on-screen view whose id field is NAME.
    var done = words.FirstOrDefault() switch
    {
        "tap" when words.Length > 1 => Device.Tap(words[1], words.Length > 2 && int.TryParse(words[2], out var n) ? n : 1),
        "set" when words.Length > 2 => Set(Device.Views().FirstOrDefault(x => x.Id != 0 && Device.ResourceName(x.Context, "Id", x.Id) == words[1]), words[2]),
        "screen-off" => Broadcast(Intent.ActionScreenOff),
        "back" => Back(),
        _ => false
    };
    if (!done)
        Console.WriteLine($"nothing on screen fits: {string.Join(" ", words)}");
}

bool Set(View view, string value)
{
    // A seek bar takes only a whole number; a value that fails to parse falls through to false,
    // since a seek bar is no EditText.
    if (view is SeekBar seekbar && int.TryParse(value, out var progress))
        seekbar.Progress = progress;
    else if (view is EditText edit)
        edit.Text = value;
    else
        return false;
    return true;
}

bool Back()
{
    if (Device.Top == null) return false;
    Device.Top.Finish();
    return true;
}

bool Broadcast(string action)
{
    Application.Context.SendBroadcast(new Intent(action));
    return true;
}
