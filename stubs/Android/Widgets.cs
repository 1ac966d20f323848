// Stand-in for Android (not the real platform): the widgets the app's layouts and code use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string _text = "";

        public TextView(Context context) : base(context)
        {
        }

        public virtual string Text
        {
            get => _text;
            set => _text = value ?? "";
        }

        protected override string Describe()
        {
            return "\"" + Text.Replace("\n", " / ") + "\"";
        }

        internal override void Apply(XElement element)
        {
            var text = Device.Attribute(element, "text");
            if (text != null) Text = Device.Current.Text(text);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs(base.Text));
            }
        }

        protected override string Describe()
        {
            return "[" + Text + "]";
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        protected override string Describe()
        {
            return "(" + Text + ")";
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public int ImageResource { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
        }

        protected override string Describe()
        {
            return ImageResource == 0 ? null : "<" + Device.Current.Name("drawable", ImageResource) + ">";
        }

        internal override void Apply(XElement element)
        {
            var source = Device.Attribute(element, "src");
            if (source != null) ImageResource = Device.Current.Id("drawable", source.Split('/').Last());
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, object attrs) : base(context)
        {
        }

        public Drawable IndeterminateDrawable { get; } = new Drawable();

        protected override string Describe()
        {
            return "(working...)";
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context)
        {
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public int Position { get; internal set; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        /// <summary>
        /// The context and item layout resource are ignored; only the list is kept.
        /// </summary>
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base((IList)objects)
        {
        }
    }

    public class ArrayAdapter
    {
        internal readonly IList Items;

        protected ArrayAdapter(IList items)
        {
            Items = items;
        }
    }

    /// <summary>
    /// A new adapter or selection raises ItemSelected after the current UI work, as on a phone.
    /// </summary>
    public class Spinner : AdapterView
    {
        ArrayAdapter _adapter;

        public Spinner(Context context) : base(context)
        {
        }

        public int SelectedItemPosition { get; private set; } = -1;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        public ArrayAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                SetSelection(value.Items.Count > 0 ? 0 : -1);
            }
        }

        /// <summary>
        /// Every call posts an event, even for the position that is already selected, whereas
        /// Android's Spinner calls its listener only when the selected position changes.
        /// </summary>
        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            Device.Current.Post(() =>
            {
                if (SelectedItemPosition < 0)
                    NothingSelected?.Invoke(this, new NothingSelectedEventArgs());
                else
                    ItemSelected?.Invoke(this, new ItemSelectedEventArgs { Position = SelectedItemPosition });
            });
        }

        protected override string Describe()
        {
            var items = _adapter?.Items.Cast<object>().Select((m, i) => i == SelectedItemPosition ? $"*{m}*" : m.ToString());
            return "{" + string.Join(" | ", items ?? Enumerable.Empty<string>()) + "}";
        }
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly string _text;

        Toast(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The context and duration are ignored, and Show only adds the text to the device's list
        /// of toasts, whereas Android shows the toast on screen for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Device.Current.Toasts.Add(_text);
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context)
        {
        }
    }

    public class AppCompatImageView : Android.Widget.ImageView
    {
        public AppCompatImageView(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Title, logo, a navigation (back) tap and the items of an inflated menu.
    /// </summary>
    public class Toolbar : ViewGroup
    {
        readonly List<MenuItem> _menu = new List<MenuItem>();

        public Toolbar(Context context) : base(context)
        {
        }

        public string Title { get; set; }
        public int Logo { get; private set; }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void SetLogo(int resId)
        {
            Logo = resId;
        }

        /// <summary>
        /// Only the id of each menu entry is kept; the titles, icons and other attributes that
        /// Android inflates into the menu are ignored.
        /// </summary>
        public void InflateMenu(int resId)
        {
            foreach (var item in XElement.Load(Android.Device.Current.ResourceFile("menu", resId)).Elements())
            {
                _menu.Add(new MenuItem(Android.Device.Current.Id("id", Android.Device.Attribute(item, "id"))));
            }
        }

        /// <summary>
        /// A click on the toolbar raises NavigationClick here, whereas on Android the navigation
        /// button has its own listener and a click on the Toolbar view itself does not call it.
        /// </summary>
        public override void PerformClick()
        {
            NavigationClick?.Invoke(this, new NavigationClickEventArgs());
        }

        internal void PerformMenuItem(int itemId)
        {
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs { Item = _menu.First(m => m.ItemId == itemId) });
        }

        protected override string Describe()
        {
            var logo = Logo == 0 ? "" : $" <{Android.Device.Current.Name("drawable", Logo)}>";
            var menu = _menu.Count == 0 ? "" : " menu: " + string.Join(", ", _menu.Select(m => Android.Device.Current.Name("id", m.ItemId)));
            return $"\"{Title}\"{logo}{menu}";
        }

        class MenuItem : IMenuItem
        {
            public MenuItem(int itemId)
            {
                ItemId = itemId;
            }

            public int ItemId { get; }
        }

        public class NavigationClickEventArgs : EventArgs
        {
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public IMenuItem Item { get; internal set; }
        }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public int BottomToBottom { get; set; }
            public int LeftToLeft { get; set; }
            public int RightToRight { get; set; }
            public int TopToTop { get; set; }
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        /// <summary>
        /// The user's pull: the spinner shows and Refresh is raised.
        /// </summary>
        internal void PerformRefresh()
        {
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        protected override string Describe()
        {
            return Refreshing ? "(refreshing...)" : null;
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission)
        {
            return Android.Device.Current.CheckPermission(permission);
        }

        /// <summary>
        /// The hex digits are parsed as written, so #FF0000 gives 0x00FF0000 with zero alpha,
        /// whereas Android treats #RRGGBB as opaque and returns 0xFFFF0000; the short #RGB and
        /// #ARGB forms are not expanded either.
        /// </summary>
        public static int GetColor(Context context, int id)
        {
            return Convert.ToInt32(Android.Device.Current.Value("color", id).TrimStart('#'), 16);
        }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : global::Android.Widget.ImageButton
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }

        protected override string Describe()
        {
            return "(fab)";
        }
    }
}

namespace Android.Gms.Ads
{
    /// <summary>
    /// Ads are a plain stand-in: a request is only counted.
    /// </summary>
    public class AdView : View
    {
        public AdView(Context context) : base(context)
        {
        }

        int LoadedRequests;

        public void LoadAd(AdRequest request)
        {
            LoadedRequests++;
        }

        protected override string Describe()
        {
            return LoadedRequests == 0 ? "(ad)" : "(ad loaded)";
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public static class MobileAds
    {
        public static void Initialize(Context context)
        {
        }
    }
}
