// Stand-in for Android.Widget: widgets that keep their state, and toasts that Device records.
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public class Toast
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        /// <summary>
        /// Only records the text in Device.Toasts; Android queues the toast and displays it for the
        /// length given to MakeText.
        /// </summary>
        public void Show() => Device.Toasts.Add(text);
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }

        public void SetText(string text, BufferType type) => Text = text;
        /// <summary>
        /// The color is ignored here, unlike Android, which applies it.
        /// </summary>
        public void SetTextColor(Color color) { }
        public void SetWidth(int pixels) { }

        public enum BufferType { Normal }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class SeekBar : View
    {
        int progress;
        int max = 100;

        public SeekBar(Context context) : base(context) { }

        /// <summary>Kept within 0..Max.</summary>
        public int Progress
        {
            get => progress;
            set => progress = System.Math.Clamp(value, 0, Max);
        }

        public int Max
        {
            get => max;
            set
            {
                max = value;
                Progress = progress;
            }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public GravityFlags Gravity { get; set; }

            public void SetMargins(int left, int top, int right, int bottom) { }
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }
}
