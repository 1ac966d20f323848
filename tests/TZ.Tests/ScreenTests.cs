/*
 * Runs the screens that follow login on the device: Main, the company card and details, and the
 * stock report with its filters, reload and cart button. LogIn reaches Main either as the seeded
 * account or as a guest. OpenStockReport taps the first navigation item and waits for the row
 * count that the screen dump prints as "rvStockReport: n row(s)". Tests that change shared config
 * objects restore them in finally blocks. Other tests shape the server's stock through the
 * App.Server callback, or stop the server to test failure handling.
 */
using System;
using System.Globalization;
using Android;
using HatfMobile;
using HatfShared;
using TZAndroid;
using TZMobile;
using TZShared;
using Xunit;

namespace TZ.Tests
{
    /// <summary>
    /// The screens after login, through the device: Main, companies, stock report.
    /// </summary>
    [Collection("app")]
    public class ScreenTests
    {
        static Device LogIn(bool asGuest = false)
        {
            var device = App.OpenLogin();
            if (!asGuest)
            {
                device.Type("etUserName", "asad");
                device.Type("etPassword", "Secret123");
            }
            device.Tap(asGuest ? "btnContinueAsGuest" : "btnLogin");
            Assert.True(device.On<MainActivity>());
            return device;
        }

        static void OpenStockReport(Device device, int rows)
        {
            // The first navigation item opens the stock report; the second one logs out.
            device.Tap("rvMainNavigation", 0);
            Assert.True(device.On<StockReportActivity>());
            Assert.True(device.Shows($"rvStockReport: {rows} row(s)"));
        }

        [Fact]
        public void MainOpensStockReportWithUserNameAndLogoutLeadsToLogin()
        {
            using (App.Server())
            {
                var device = LogIn();
                Assert.Contains("toolbar: \"TZ\" <logo_small>", device.Screen());
                OpenStockReport(device, 5);
                Assert.Contains("toolbar: \"Asad Medical Store\"", device.Screen());
                device.Back();
                Assert.True(device.On<MainActivity>());

                // Logging out clears IS_LOGGED_IN. A relaunch that keeps preferences still lands
                // on Login, so logout also removed the stored sign-in.
                device.Tap("rvMainNavigation", 1);
                Assert.True(device.On<LoginActivity>());
                Assert.False(TZM.IS_LOGGED_IN);
                device = App.Launch(keepPrefs: true);
                Assert.True(device.On<LoginActivity>());
            }
        }

        [Fact]
        public void CompanyRowShowsCardAndOpensDetails()
        {
            // The config object is changed in place, so the original phones are saved here and
            // restored in finally.
            var company = HConfigManager.Get<TZMConfig>().CompanyDetails;
            var phones = company.CompanyPhone;
            using (App.Server())
            {
                try
                {
                    var device = LogIn(asGuest: true);
                    var screen = device.Screen();
                    // Two configured phone numbers are shown on one line, joined by " / ".
                    Assert.Contains("tvCompaniesRow_PhoneNo: \"021-111-222-333 / 021-111-222-444\"", screen);
                    Assert.Contains("imgCompaniesRow_ImgIcon: <banner_image>", screen);
                    device.Tap("btnCompaniesRow_Details", 0);
                    Assert.True(device.On<CompanyDetailsActivity>());
                    Assert.True(device.Shows("tvIRI_Value: \"Khan Traders / 0012345678\""));
                    device.Back();
                    Assert.True(device.On<MainActivity>());
                    device.Tap("rvCompanies", 0);
                    Assert.True(device.On<CompanyDetailsActivity>());

                    // With no phones configured, a fresh guest login renders the company row
                    // without the phone icon.
                    company.CompanyPhone = new string[0];
                    device = LogIn(asGuest: true);
                    Assert.DoesNotContain("imgCompaniesRow_Phone", device.Screen());
                }
                finally
                {
                    company.CompanyPhone = phones;
                }
            }
        }

        [Fact]
        public void StockReportIsFetchedOnceThenReadFromSQLite()
        {
            Device device;
            // A phone whose culture writes dates with dots.
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            // Runs the report under a culture that formats dates with dots, and restores the
            // previous default in finally.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-CH");
            try
            {
                using (App.Server())
                {
                    device = LogIn();
                    OpenStockReport(device, 5);
                    var screen = device.Screen();
                    Assert.Contains("tvStockReportRowItem_Price: \"Rs 95.5\"", screen);
                    Assert.Contains("imgvStockReportRowItem_StockResults: <cancel_pic>", screen);
                    Assert.Contains("tvLastUpdatedOn: \"Last Updated On: ", screen);
                    Assert.Contains("spCompany: {*All* | GSK | Abbott | Reckitt}", screen);
                    Assert.Contains("spGroup: {*All* | Tablets | Antibiotic Tablets | Syrups}", screen);
                    // The fetch stores all five rows in SQLite and records a sync time.
                    Assert.Equal(5, SQLiteBase.Instance.GetAll<StockReportModel>().Count);
                    Assert.NotEmpty(HM.Container.Resolve<TZMPrefs>().GetLastSyncTime());
                    device.Back();
                }
                // The server is already stopped here, yet the report shows five rows and no toast,
                // so the rows are read from SQLite without a fetch.
                OpenStockReport(device, 5);
                Assert.DoesNotContain("toast", device.Screen());
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }
        }

        [Fact]
        public void FiltersCombineAndClearingTextRestoresList()
        {
            // Adds a sixth item that has only a price set, so the list counts six rows.
            using (App.Server(data => data.Branches[0].Stock.Add(new StockReportModel { RetailPrice = 5 })))
            {
                var device = LogIn(asGuest: true);
                OpenStockReport(device, 6);
                device.Select("spCompany", 1);
                Assert.True(device.Shows("rvStockReport: 2 row(s)"));
                device.Select("spGroup", 1);
                // The selected spinner item is marked with asterisks, so "All" is no longer
                // starred once Tablets is chosen.
                Assert.True(device.Shows("{All | *Tablets* |"));
                Assert.True(device.Shows("rvStockReport: 2 row(s)"));
                // The search text narrows the filtered rows from two to one, and clearing it
                // restores two.
                device.Type("etSearch", "PAN");
                Assert.True(device.Shows("rvStockReport: 1 row(s)"));
                device.Tap("btnClearSearchText");
                Assert.True(device.Shows("rvStockReport: 2 row(s)"));
                device.Select("spCompany", 0);
                device.Select("spGroup", 3);
                Assert.True(device.Shows("rvStockReport: 1 row(s)"));
                device.Select("spGroup", 0);
                device.Type("etSearch", "SYRUP");
                Assert.True(device.Shows("rvStockReport: 1 row(s)"));
                // No toast appears during any of the filtering.
                Assert.Empty(device.Toasts);
            }
        }

        [Fact]
        public void ReloadAndSwipeFetchAgainAndReportFailures()
        {
            Device device;
            // RemoveRange(2, 3) drops the last three of the five items, leaving two.
            using (App.Server(data => data.Branches[0].Stock.RemoveRange(2, 3)))
            {
                device = LogIn(asGuest: true);
                OpenStockReport(device, 2);
            }
            using (App.Server())
            {
                // The reload menu fetches again from the server that is now running, with all five
                // items.
                device.Menu("sub_menu_reload");
                Assert.True(device.Shows("rvStockReport: 5 row(s)"));
            }
            // No server is running here, so the swipe refresh reports a connection failure and the
            // list ends with zero rows.
            device.Refresh("srlStockReport");
            Assert.True(device.Shows("toast: Sorry! Could not connect to the server"));
            Assert.True(device.WaitFor(() => !device.Screen(false).Contains("...)")));
            Assert.Contains("rvStockReport: 0 row(s)", device.Screen());
            using (App.Server(data => data.Branches[0].Stock.Clear()))
            {
                device.Refresh("srlStockReport");
                // A server with empty stock produces the no-data toast instead.
                Assert.True(device.Shows("toast: Sorry! no data found"));
            }
        }

        [Fact]
        public void CartButtonAndBannerAd()
        {
            // ShowCartButton is reset in finally because the test turns it off on the config
            // object.
            var config = HConfigManager.Get<TZMConfig>();
            using (App.Server())
            {
                try
                {
                    var device = LogIn(asGuest: true);
                    OpenStockReport(device, 5);
                    Assert.Contains("avBannerStockReport: (ad loaded)", device.Screen());
                    device.Tap("fabCart");
                    Assert.Contains("Feature will be available soon", device.Toasts);
                    device.Back();
                    config.ShowCartButton = false;
                    // Reopening the report after the flag changes hides the button, so the
                    // activity reads the flag each time it opens.
                    OpenStockReport(device, 5);
                    Assert.DoesNotContain("fabCart", device.Screen());
                }
                finally
                {
                    config.ShowCartButton = true;
                }
            }
        }
    }
}
