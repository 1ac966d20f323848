/*
 * The toolbar takes its title and small logo from TZMConfig. A navigation list offers the stock
 * report and logout, and a company list shows the single company from the config. The stock report
 * gets the bound user's name, and logout clears the stored preferences and returns to login.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using HatfMobile;
using HatfShared;
using TZMobile;
using TZShared;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace TZAndroid
{
    /// <summary>
    /// The app's title and logo, its menu (stock report, logout) and the company's card.
    /// </summary>
    [Activity(Theme = "@style/NoActionBar")]
    public class MainActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_main);

            var config = HConfigManager.Get<TZMConfig>();
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = config.ApplicationTitle;
            // The logo is looked up by its configured name among the drawable ids the splash
            // cached; a name not in the cache throws KeyNotFoundException.
            toolbar.SetLogo(DynamicResourceCache[ResourceType.Drawable][config.LogoSmall]);

            var rvMainNavigation = FindViewById<RecyclerView>(Resource.Id.rvMainNavigation);
            rvMainNavigation.SetLayoutManager(new LinearLayoutManager(this));
            rvMainNavigation.SetAdapter(new MainNavigationAdapter(this, new List<mdCustomMenuItem>
            {
                new mdCustomMenuItem { Text = "Stock Report", DrawableResource = Resource.Drawable.group_90342, ClickedEvent = OpenStockReport },
                new mdCustomMenuItem { Text = "Logout", ClickedEvent = Logout }
            }));

            var rvCompanies = FindViewById<RecyclerView>(Resource.Id.rvCompanies);
            rvCompanies.SetLayoutManager(new LinearLayoutManager(this));
            rvCompanies.SetAdapter(new CompaniesAdapter(this, new List<CompanyModel> { config.CompanyDetails }));
        }

        private void OpenStockReport(object param)
        {
            var intent = new Intent(this, typeof(StockReportActivity));
            // The user is whichever login or guest choice bound it last; for a guest, Name is
            // null.
            intent.PutExtra("PartyName", HM.Container.Resolve<UserInformationVO>().Name);
            StartActivity(intent);
        }

        private void Logout(object param)
        {
            // The bound user stays in the container until the next login or guest choice binds a
            // new one.
            HM.Container.Resolve<TZMPrefs>().ClearAllPrefs();
            HM.Container.Resolve<IUtilityService>().MoveToLogin(this);
        }
    }
}
