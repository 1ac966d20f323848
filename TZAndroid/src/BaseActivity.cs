using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Ads;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.ConstraintLayout.Widget;
using HatfMobile;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace TZAndroid
{
    /// <summary>
    /// Base of the screens after the splash: title bar, progress bar, banner ad, and the drawable
    /// ids that the splash caches by their configured names.
    /// </summary>
    public class BaseActivity : AppCompatActivity
    {
        public static Dictionary<ResourceType, Dictionary<string, int>> DynamicResourceCache = new Dictionary<ResourceType, Dictionary<string, int>>();

        private CustomProgressBar progressBar;

        protected override void OnResume()
        {
            base.OnResume();
            // Dialogs opened through the utility service show on the visible screen.
            HM.Container.RebindInstance(new HatfContext(this));
        }

        /// <summary>
        /// The layout's toolbar gets the title and a back arrow; a tap on a menu item runs the
        /// item whose MenuItemId matches, with its Params or the item itself.
        /// </summary>
        protected void setBackBtnTitleBar(string title, int menuRes = 0, List<mdCustomMenuItem> items = null)
        {
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = title;
            toolbar.NavigationClick += (sender, e) => Finish();
            if (menuRes != 0)
            {
                toolbar.InflateMenu(menuRes);
            }
            toolbar.MenuItemClick += (sender, e) =>
            {
                var item = items?.FirstOrDefault(m => m.MenuItemId == e.Item.ItemId);
                item?.ClickedEvent?.Invoke(item.Params ?? item);
            };
        }

        /// <summary>
        /// Builds the progress bar on the root ConstraintLayout and shows the search row when asked.
        /// </summary>
        protected void AfterInitActivity(bool loadSearchTextBoxSpecLnr = false)
        {
            progressBar = new CustomProgressBar(this, FindViewById<ConstraintLayout>(Resource.Id.clRoot));
            if (loadSearchTextBoxSpecLnr)
            {
                FindViewById(Resource.Id.llSearch).Visibility = ViewStates.Visible;
            }
        }

        protected void ShowProgress()
        {
            RunInvokeRequired((_) => progressBar.show());
        }

        protected void HideProgress()
        {
            RunInvokeRequired((_) => progressBar.hide());
        }

        protected void RunInvokeRequired(Action<object> function, object parameters = null)
        {
            RunOnUiThread(() => function(parameters));
        }

        protected void InitBanner(int adViewId)
        {
            if (!HStartUp.MobileAdInitialized)
            {
                MobileAds.Initialize(this);
                HStartUp.MobileAdInitialized = true;
            }
            FindViewById<AdView>(adViewId).LoadAd(new AdRequest.Builder().Build());
        }
    }
}
