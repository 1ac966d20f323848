/*
 * Shows a stock report list for a party, backed by a local SQLite table and refreshed from the
 * server. On start it reads the stored sync time. If there is one, the rows come from SQLite into
 * a bound mdStockReport and are shown. If not, SyncStockData sends GetStockReportHttpRequest and
 * reads ReportData from the bound mdStockReport. It then replaces the table, stores the sync time
 * and calls loadReport. The company spinner, the group spinner and the search box filter
 * ReportData in ApplySearches. The reload menu item and swipe-to-refresh both force a new sync.
 * Most work runs in Task.Run, so view changes go through RunInvokeRequired.
 */
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.FloatingActionButton;
using HatfMobile;
using HatfShared;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TZMobile;
using TZShared;
using Android.Util;
using AndroidX.SwipeRefreshLayout.Widget;

namespace TZAndroid
{
    [Activity(Theme = "@style/NoActionBar")]
    public class StockReportActivity : BaseActivity
    {
        RecyclerView rvStockReport;
        /// <summary>
        /// Rows handed to the adapter currently shown.
        /// </summary>
        List<StockReportModel> currentList = null;
        /// <summary>
        /// Null when no sync time is stored.
        /// </summary>
        DateTime? lastUpdateDate = null;
        TextView tvLastUpdatedOn;
        Spinner spCompany;
        Spinner spGroup;
        EditText etSearchText;
        ImageButton btnClearSearchText;
        /// <summary>
        /// Spinner contents with "All" at index 0; ApplySearches indexes these lists by the
        /// selected position, so they must match the spinner adapters.
        /// </summary>
        List<string> companies;
        List<string> groups;
        /// <summary>
        /// One field reused for both spinners; after loadReport it refers to the group adapter.
        /// </summary>
        ArrayAdapter<string> arrayAdapter;
        SwipeRefreshLayout srlStockReport;
        Handler mHandler;
        AdView? avBannerStockReport;
        FloatingActionButton? fabCart;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The extra is read before base.OnCreate and used as the title bar text.
            string partyName = Intent.GetStringExtra("PartyName");
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_stock_report);
            setBackBtnTitleBar(partyName, Resource.Menu.menu_vertical,
                   new List<mdCustomMenuItem>() {
                        new mdCustomMenuItem {
                            // The reload menu item runs reloadClickListener.
                            ClickedEvent=reloadClickListener,
                            DrawableResource= Resource.Drawable.group_90342,
                            MenuItemId=Resource.Id.sub_menu_reload
                        }
                   }
            );
            inIt();
        }

        private void inIt()
        {
            rvStockReport = (RecyclerView)FindViewById(Resource.Id.rvStockReport);
            rvStockReport.SetLayoutManager(new LinearLayoutManager(this));
            tvLastUpdatedOn = (TextView)FindViewById(Resource.Id.tvLastUpdatedOn);
            spCompany = (Spinner)FindViewById(Resource.Id.spCompany);
            spGroup = (Spinner)FindViewById(Resource.Id.spGroup);
            etSearchText = (EditText)FindViewById(Resource.Id.etSearch);
            btnClearSearchText = (ImageButton)FindViewById(Resource.Id.btnClearSearchText);
            srlStockReport = (SwipeRefreshLayout)FindViewById(Resource.Id.srlStockReport);

            btnClearSearchText.SetImageResource(Resource.Drawable.ic_close_small);

            AfterInitActivity(loadSearchTextBoxSpecLnr: true);
            mHandler = new Handler();
            // Listeners are attached before any data loads; the spinners only get adapters later,
            // in loadReport.
            StartSearchFilterListeners();

            //load list insitantyly from sql lite db
            ShowProgress();

            // With a stored sync time the report loads here. Without one, getLastStockSyncDate has
            // already started a sync, which calls loadReport itself when it ends.
            Task.Run(() =>
            {
                try
                {
                    lastUpdateDate = getLastStockSyncDate();
                    if (lastUpdateDate != null)
                    {
                        loadReport();
                    }
                }
                catch (Exception ex)
                {
                    NotifyError(ex.ToString(), "Sorry! Something went wrong in loading report");
                }
            });

            InitAd();

            fabCart = FindViewById<FloatingActionButton>(Resource.Id.fabCart);
            // With the cart button turned off in configuration, it is hidden and never gets a
            // click handler.
            if (!HConfigManager.Get<TZMConfig>().ShowCartButton)
            {
                fabCart.Visibility = ViewStates.Gone;
                return;
            }
            fabCart.Click += FabOnClick;
        }

        private void FabOnClick(object sender, EventArgs eventArgs)
        {
            NotificationUtils.UserToast(this, "Feature will be available soon");
        }

        private void InitAd()
        {
            InitBanner(Resource.Id.avBannerStockReport);
        }

        /// <summary>
        /// Posts the view work to the UI thread. It shows the full report, shows the sync time,
        /// fills both spinners and stops the refresh and progress indicators.
        /// </summary>
        private void loadReport()
        {
            try
            {
                RunInvokeRequired((param) =>
                {
                    UpdateReportAdapter(HM.Container.Resolve<mdStockReport>().ReportData);
                    // Re-reading also reloads the rows from SQLite and rebinds mdStockReport, so
                    // the spinners below are filled from that reloaded data.
                    lastUpdateDate = getLastStockSyncDate();
                    if (lastUpdateDate == null)
                    {
                        // With no stored time, the current time is shown instead.
                        lastUpdateDate = DateTime.Now;
                    }

                    tvLastUpdatedOn.Text = "Last Updated On: " + lastUpdateDate.Value.ToString(Constants.DATE_TIME_FORMAT_ddd_dd_MMM_yyyy_hh_mm_tt);

                    //load all distinct Compay into spCompany Spinner
                    companies = getDistinctCompaniesFromList(HM.Container.Resolve<mdStockReport>().ReportData);
                    arrayAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, companies);
                    spCompany.Adapter = arrayAdapter;

                    groups = getDistinctGroupsFromList(HM.Container.Resolve<mdStockReport>().ReportData);
                    arrayAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, groups);
                    spGroup.Adapter = arrayAdapter;

                    srlStockReport.Refreshing = false;
                    HideProgress();
                });


            }
            catch (Exception ex)
            {
                Log.Debug("STATUS", "Error in loading report\n" + ex.ToString());
                srlStockReport.Refreshing = false;
                HideProgress();
                NotificationUtils.UserToast(this, "Sorry! Something went wrong in loading report");
            }
        }


        /// <summary>
        /// Builds "All" followed by each distinct non-empty company in first-seen order. The
        /// duplicate check is case-sensitive. For example, names "A", "B", "A", "" give ["All",
        /// "A", "B"].
        /// </summary>
        private List<string> getDistinctCompaniesFromList(List<StockReportModel> lst)
        {
            List<string> companiesList = new List<string>();

            companiesList.Add("All");
            foreach (var i in lst)
            {
                if (i.CompanyName != null && !string.IsNullOrEmpty(i.CompanyName))
                    if (companiesList.IndexOf(i.CompanyName) == -1)
                        companiesList.Add(i.CompanyName);
            }

            return companiesList;
        }

        /// <summary>
        /// Same rule as the company list, applied to GroupName.
        /// </summary>
        private List<string> getDistinctGroupsFromList(List<StockReportModel> lst)
        {
            List<string> groupsList = new List<string>();


            groupsList.Add("All");
            foreach (var i in lst)
            {
                if (i.GroupName != null && !string.IsNullOrEmpty(i.GroupName))
                    if (groupsList.IndexOf(i.GroupName) == -1)
                        groupsList.Add(i.GroupName);
            }

            return groupsList;
        }


        /// <summary>
        /// A blank stored time starts SyncStockData and returns null at once without waiting for
        /// it. Otherwise it loads every row from SQLite, rebinds mdStockReport with them, and
        /// parses the stored string with DATE_TIME_FORMAT. That is the format SyncStockData writes,
        /// so the two must stay matched or ParseExact throws FormatException.
        /// </summary>
        private DateTime? getLastStockSyncDate()
        {
            string lastSyncTimeStr = HM.Container.Resolve<TZMPrefs>().GetLastSyncTime();

            if (string.IsNullOrWhiteSpace(lastSyncTimeStr))
            {
                SyncStockData();
                return null;
            }

            List<StockReportModel> tblData = SQLiteBase.Instance.GetAll<StockReportModel>();
            HM.Container.RebindInstance(new mdStockReport() { ReportData = tblData });
            return DateTime.ParseExact(lastSyncTimeStr, Constants.DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Runs in the background and is not awaited by callers. A request failure reports the
        /// error and leaves the table and sync time untouched. After a successful request the table
        /// is emptied and refilled, the time is stored and loadReport shows the result.
        /// </summary>
        private void SyncStockData()
        {
            Task.Run(async () =>
            {
                ShowProgress();
                try
                {
                    //fetch from network
                    await HM.Container.Resolve<GetStockReportHttpRequest>().Send();
                }
                catch (Exception ex)
                {
                    NotifyError(ex.ToString(), "Sorry! Could not connect to the server");
                    return;
                }

                //lets check data validity
                // No sync time stands until the new rows are stored, so a failure below makes the
                // next start sync again.
                HM.Container.Resolve<TZMPrefs>().SetLastSyncTime(string.Empty);
                SQLiteBase.Instance.DeleteAll<StockReportModel>();

                // With no rows, it returns with the table emptied and no loadReport call, so the
                // list keeps its current adapter.
                if (HM.Container.Resolve<mdStockReport>().ReportData.Count < 1)
                {
                    NotifyError(string.Empty, "Sorry! no data found");
                    return;
                }

                //save recs in sqlite
                try
                {
                    SQLiteBase.Instance.InsertAll(HM.Container.Resolve<mdStockReport>().ReportData);
                    Log.Debug("STATUS", "Stock Record Insert Successfully");
                }
                catch (Exception ex)
                {
                    NotifyError(ex.ToString(), "Server was found but an exception was occured.\nPlease report system admin.");
                    return;
                }

                // Stored with the same format and culture that getLastStockSyncDate parses.
                HM.Container.Resolve<TZMPrefs>().SetLastSyncTime(DateTime.Now.ToString(Constants.DATE_TIME_FORMAT, CultureInfo.InvariantCulture));
                loadReport();
            });
        }

        /// <summary>
        /// Logs both texts, then on the UI thread stops both indicators and toasts the user
        /// message. The exception text may be empty.
        /// </summary>
        private void NotifyError(string exception, string userMessage)
        {
            Log.Debug("STATUS", userMessage + "\n" + exception);
            RunInvokeRequired((param) =>
            {
                try
                {
                    srlStockReport.Refreshing = false;
                    HideProgress();
                    NotificationUtils.UserToast(this, userMessage);
                }
                catch (Exception e)
                {
                    throw e;
                }

            });
        }

        /// <summary>
        /// Empties the list, blanks the sync time and calls getLastStockSyncDate. Seeing the blank
        /// time, that call starts SyncStockData and returns null. The progress shown here is hidden
        /// by loadReport or NotifyError when the sync ends.
        /// </summary>
        void reloadClickListener(object sender)
        {
            ShowProgress();

            Utils.HideKeyboardFrom(this);

            currentList = new List<StockReportModel>();
            UpdateReportAdapter();
            //deleting lastdateSyn
            HM.Container.Resolve<TZMPrefs>().SetLastSyncTime(string.Empty);
            lastUpdateDate = getLastStockSyncDate();
        }

        /// <summary>
        /// Hides the keyboard, empties the list and starts a sync; the refresh indicator stops in
        /// loadReport or NotifyError.
        /// </summary>
        private void SrlStockReport_Refresh(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                RunInvokeRequired((param) =>
                {
                    Utils.HideKeyboardFrom(this);
                });

                UpdateReportAdapter();

                SyncStockData();
            });
        }

        /// <summary>
        /// A null argument shows an empty list; each call builds and sets a new adapter on the UI
        /// thread.
        /// </summary>
        private void UpdateReportAdapter(List<StockReportModel> reportData = null)
        {
            RunInvokeRequired((_) =>
            {
                currentList = reportData ?? new List<StockReportModel>();

                rvStockReport.SetAdapter(new StockReprotAdapter(this, currentList));
            });
        }

        /// <summary>
        /// Both spinners share the same handlers, so any change reruns ApplySearches from the full
        /// data.
        /// </summary>
        private void StartSearchFilterListeners()
        {
            spCompany.ItemSelected += SpCompany_ItemSelected;
            spCompany.NothingSelected += SpCompany_NothingSelected;
            spGroup.ItemSelected += SpCompany_ItemSelected;
            spGroup.NothingSelected += SpCompany_NothingSelected;
            etSearchText.TextChanged += EtSearchText_TextChanged;
            btnClearSearchText.Click += BtnClearSearchText_Click;
            srlStockReport.Refresh += SrlStockReport_Refresh;
        }

        /// <summary>
        /// Position 0 in a spinner means "All". The company filter keeps exact matches ignoring
        /// case, the group filter keeps group names containing the selection, and the text filter
        /// keeps product names containing the text, each ignoring case. Each filter runs only on a
        /// non-empty earlier result. For example, companies ["All", "A", "B"] at position 2 keep
        /// rows whose company is "b" or "B", and search text "ab" then narrows those by product
        /// name.
        /// </summary>
        private void ApplySearches()
        {
            try
            {
                List<StockReportModel> BaseList = HM.Container.Resolve<mdStockReport>().ReportData;
                int SelectedCompany = spCompany.SelectedItemPosition;
                int SelectedGroup = spGroup.SelectedItemPosition;
                string txtSearchText = etSearchText.Text;
                List<StockReportModel> filteredList = new List<StockReportModel>();

                // With no filter set, it shows a copy of the full list, or an empty list when
                // there is no data.
                if (SelectedCompany == 0 && SelectedGroup == 0 && string.IsNullOrEmpty(txtSearchText))
                {

                    if (BaseList != null)
                        filteredList = new List<StockReportModel>(BaseList);
                }
                else
                {
                    filteredList = new List<StockReportModel>();
                    if (SelectedCompany == 0)
                    {
                        filteredList = new List<StockReportModel>(BaseList); //base list
                    }
                    else if (BaseList != null && BaseList.Count > 0)
                    {
                        if (companies?.Count > 0)
                        {
                            string selectedCompany = companies[SelectedCompany];
                            if (!string.IsNullOrWhiteSpace(selectedCompany))
                            {
                                filteredList = BaseList.Where(m => string.Equals(m.CompanyName, selectedCompany, StringComparison.CurrentCultureIgnoreCase)).ToList();
                            }
                        }
                    }


                    // An empty result from the company step skips the group and text filters, and
                    // the list stays empty.
                    if (filteredList.Count > 0 && SelectedGroup > 0)
                    {

                        if (groups?.Count > 0)
                        {
                            string selectedGroup = groups[SelectedGroup].ToUpper();
                            if (!string.IsNullOrWhiteSpace(selectedGroup))
                            {
                                filteredList = filteredList.Where(m => m.GroupName?.Contains(selectedGroup, StringComparison.CurrentCultureIgnoreCase) == true).ToList();
                            }
                        }
                    }


                    if (filteredList?.Count > 0 && !string.IsNullOrWhiteSpace(txtSearchText))
                    {
                        filteredList = filteredList.Where(m => m.ProductName?.Contains(txtSearchText, StringComparison.CurrentCultureIgnoreCase) == true).ToList();
                    }
                }

                UpdateReportAdapter(filteredList);
            }
            catch (Exception ex)
            {
                NotificationUtils.UserToast(this, "An Exception Occoured. Please inform Developer \n" + ex.ToString());
            }
        }

        private void SpCompany_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ApplySearches();
        }

        private void SpCompany_NothingSelected(object sender, AdapterView.NothingSelectedEventArgs e)
        {
            // Resets the spinner to "All" at position 0.
            var spinner = sender as Spinner;
            spinner.SetSelection(0);
        }

        private void EtSearchText_TextChanged(object sender, TextChangedEventArgs e)
        {
            ApplySearches();
        }

        private void BtnClearSearchText_Click(object sender, EventArgs e)
        {
            // Clearing the text fires TextChanged, which reruns ApplySearches.
            etSearchText.Text = "";
        }
    }
}
