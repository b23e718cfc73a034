// Stand-in for Android.Views: views kept as plain objects, and layouts built from the app's
// Resources/layout/NAME.axml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public event EventHandler Click;

        /// <summary>Raises Click; false when nothing listens.</summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>Throws when Resources/drawable has no file of that name.</summary>
        public void SetBackgroundResource(int resid) => Device.ResourceFile(Context, "Drawable", resid);

        public T FindViewById<T>(int id) where T : View => (T)Device.Views(this).FirstOrDefault(x => x.Id == id);
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        /// <summary>
        /// A child that already has a parent is added again here; Android throws
        /// IllegalStateException for it.
        /// </summary>
        public void AddView(View child) => children.Add(child);
        public void RemoveView(View view) => children.Remove(view);
        public void RemoveAllViews() => children.Clear();

        public class LayoutParams
        {
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { }
        }
    }

    public class LayoutInflater
    {
        static readonly XNamespace android = Device.AndroidNs;
        readonly Context context;

        public LayoutInflater(Context context) { this.context = context; }

        /// <summary>Builds the layout's views: each element is the widget of its name.</summary>
        public View Inflate(int resource, ViewGroup root) => Build(XElement.Load(Device.ResourceFile(context, "Layout", resource)));

        View Build(XElement element)
        {
            // Only Android.Widget classes are found here, and only the id, text and orientation
            // attributes are read, unlike Android's inflater, which applies all attributes.
            var type = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName, true);
            var view = (View)Activator.CreateInstance(type, context);
            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = Device.ResourceId(context, "Id", id.Split('/')[1]);
            if (view is TextView text)
                text.Text = (string)element.Attribute(android + "text");
            if (view is LinearLayout layout && (string)element.Attribute(android + "orientation") == "vertical")
                layout.Orientation = Orientation.Vertical;
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Build(child));
            return view;
        }
    }

    public class Window
    {
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
    }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128 }

    [Flags]
    public enum GravityFlags { Center = 17 }

    public enum TextAlignment { Center = 4 }
}
