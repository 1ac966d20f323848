// Stand-in for Android (not the real platform): the view tree, inflated from the app's layout XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Cancel = 3,
        Outside = 4
    }

    public class MotionEvent
    {
        public MotionEventActions Action { get; internal set; }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        NotTouchable = 0x10
    }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; private set; }
        /// <summary>
        /// Returns the view itself even when it is not attached, unlike Android, where
        /// GetWindowToken returns an IBinder, or null for a detached view.
        /// </summary>
        public object WindowToken => this;

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        public void SetBackgroundColor(Color color)
        {
            // The colour is ignored, unlike Android, which sets a ColorDrawable of that colour as
            // the background.
            Background = new Drawable();
        }

        public void Invalidate()
        {
        }

        public virtual View FindViewById(int id)
        {
            return Id == id ? this : null;
        }

        public virtual void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A finger down and up: a touch listener sees both first and, unless it leaves them
        /// unhandled, keeps them from the click.
        /// </summary>
        internal void PerformTap()
        {
            var handled = false;
            foreach (var action in new[] { MotionEventActions.Down, MotionEventActions.Up })
            {
                var args = new TouchEventArgs { Event = new MotionEvent { Action = action }, Handled = true };
                Touch?.Invoke(this, args);
                handled |= Touch != null && args.Handled;
            }
            if (!handled) PerformClick();
        }

        /// <summary>
        /// The view's own line on the screen dump; null when it shows nothing of its own.
        /// </summary>
        protected virtual string Describe()
        {
            return null;
        }

        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

        internal virtual void Dump(StringBuilder screen, string indent)
        {
            if (Visibility != ViewStates.Visible) return;
            var line = Describe();
            if (line != null)
            {
                screen.AppendLine($"{indent}{Device.Current.Name("id", Id) ?? GetType().Name}: {line}");
                indent += "  ";
            }
            foreach (var child in Children)
            {
                child.Dump(screen, indent);
            }
        }

        internal virtual void Apply(XElement element)
        {
        }

        public class TouchEventArgs : EventArgs
        {
            public MotionEvent Event { get; internal set; }
            public bool Handled { get; set; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        internal override IEnumerable<View> Children => _children;

        public void AddView(View child)
        {
            _children.Add(child);
        }

        internal void RemoveAllViews()
        {
            _children.Clear();
        }

        public override View FindViewById(int id)
        {
            return base.FindViewById(id) ?? _children.Select(m => m.FindViewById(id)).FirstOrDefault(m => m != null);
        }

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            /// <summary>
            /// Width and height are dropped, unlike Android, whose LayoutParams keeps them in Width
            /// and Height.
            /// </summary>
            public LayoutParams(int width, int height)
            {
            }
        }
    }

    public class LayoutInflater
    {
        readonly Context _context;

        LayoutInflater(Context context)
        {
            _context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        /// <summary>
        /// Reads the layout file named by the id and makes a view for each element by its name.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Create(XElement.Load(Device.Current.ResourceFile("layout", resource)));
            if (attachToRoot) root.AddView(view);
            return view;
        }

        View Create(XElement element)
        {
            var name = element.Name.LocalName.Split('.').Last();
            var type = typeof(View).Assembly.GetTypes().FirstOrDefault(m => m.Name == name && typeof(View).IsAssignableFrom(m))
                ?? (element.HasElements ? typeof(ViewGroup) : typeof(View));
            var view = (View)Activator.CreateInstance(type, _context);
            var id = Device.Attribute(element, "id");
            if (id != null) view.Id = Device.Current.Id("id", id);
            var visibility = Device.Attribute(element, "visibility");
            if (visibility != null) view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            view.Apply(element);
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Create(child));
            }
            return view;
        }
    }
}
