/*
 * Describes one custom menu entry: its label, an optional drawable resource id, a click callback
 * with its parameter object, and an optional item id.
 */
using System;

namespace HatfMobile
{
    public class mdCustomMenuItem
    {
        public mdCustomMenuItem() : base()
        {
            this.Text = string.Empty;
            this.DrawableResource = null;
            this.Params = null;
        }

        public string Text { get; set; }
        public Nullable<int> DrawableResource { get; set; }

        public Action<object> ClickedEvent { get; set; }

        public object Params { get; set; }

        public Nullable<int> MenuItemId { get; set; }
    }
}
