/*
 * Builds a navigation menu in a RecyclerView from mdCustomMenuItem entries. Each bind sets the
 * row's title and shows the icon only when the item has a drawable resource. A tap looks up the
 * item at the holder's current position. If that item has a ClickedEvent, it is invoked with the
 * item's Params, and a null Params is first replaced with the item itself.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using HatfMobile;
using System;
using System.Collections.Generic;

namespace TZAndroid
{
    class MainNavigationAdapter : RecyclerView.Adapter
    {
        #region Fieldss

        private Android.App.Activity context;

        private List<mdCustomMenuItem> list;

        #endregion

        #region Constructor

        public MainNavigationAdapter(Android.App.Activity context, List<mdCustomMenuItem> list)
        {


            this.context = context;
            this.list = list;
        } 

        #endregion

        #region Override Properties

        public override int ItemCount
        {
            get
            {
                return list.Count;
            }
        }

        #endregion

        #region Override Methods

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The main_nav_row_item layout is inflated without being attached, because
            // RecyclerView adds the row to the parent.
            var itemView = LayoutInflater.From(context).Inflate(Resource.Layout.main_nav_row_item, parent, false);
            return new mainNavigationAdapterViewHolder(context, itemView, list);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            mainNavigationAdapterViewHolder vh = (mainNavigationAdapterViewHolder)holder;

            var menuItem=list[position];

            {
                // DrawableResource is nullable, and null hides the icon. Both branches set
                // visibility because a reused holder could otherwise keep the last row's icon
                // state.
                if (menuItem.DrawableResource == null)
                    vh.mainNavRowItemIcon.Visibility = ViewStates.Gone;
                else
                {
                    vh.mainNavRowItemIcon.SetImageResource(menuItem.DrawableResource ?? Resource.Drawable.ic_action_empty);
                    vh.mainNavRowItemIcon.Visibility = ViewStates.Visible;
                }
            }

            vh.mainNavRowItemTitle.Text = menuItem.Text;
          
        }

        #endregion
    }

    public class mainNavigationAdapterViewHolder : RecyclerView.ViewHolder
    {
        #region Fields

        public AppCompatTextView mainNavRowItemTitle;
        public AppCompatImageView mainNavRowItemIcon;
        private Context context;

        private List<mdCustomMenuItem> list;

        #endregion

        #region Constructor

        public mainNavigationAdapterViewHolder(Context _context, View itemView, List<mdCustomMenuItem> _list) : base(itemView)
        {
            context = _context;

            list = _list;
            mainNavRowItemTitle = (AppCompatTextView)itemView.FindViewById(Resource.Id.main_nav_row_item_title);
            mainNavRowItemIcon = (AppCompatImageView)itemView.FindViewById(Resource.Id.main_nav_row_item_icon);
            // Only the row view gets a click handler; the menu row has no separate button.
            itemView.Click += ItemView_Click;
        }

    #endregion

    #region Event Handler

    private void ItemView_Click(object sender, EventArgs e)
        {
            try
            {
                // AdapterPosition is read at tap time, so it gives the item the holder currently
                // shows.
                var menuItem= list[this.AdapterPosition];
                if(menuItem!=null)
                {
                    if(menuItem.ClickedEvent!=null)
                    {
                        // A null Params is replaced by the item itself and stored back on the
                        // item, so later taps also pass the item.
                        if(menuItem.Params==null)
                        {
                            menuItem.Params = menuItem;
                        }
                        menuItem.ClickedEvent(menuItem.Params);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup or from the callback is caught and shown as a
                // developer toast, so a failing menu action does not escape the click handler.
                NotificationUtils.DeveloperToast(context, ex.ToString());
            }
        }

        #endregion
    }
}
