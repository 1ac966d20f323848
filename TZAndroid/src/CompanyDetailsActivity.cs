/*
 * Shows one company that the sender serialized as a CompanyModel into the "comobj" extra. Its name
 * goes in the title bar, and its details become name/value rows in a vertical list drawn by
 * InfoAdapter: five fixed rows come first, then the bank accounts.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using HatfShared;
using TZMobile;

namespace TZAndroid
{
    /// <summary>
    /// The company passed as "comobj": its fields, then one row per bank account.
    /// </summary>
    [Activity(Theme = "@style/NoActionBar")]
    public class CompanyDetailsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_company_details);

            var company = Intent.GetStringExtra("comobj").Deserialize<CompanyModel>();
            setBackBtnTitleBar(company.CompanyName);

            // Phone and cell lists are joined one per line, so two numbers show as two lines in a
            // single row; a null list throws ArgumentNullException.
            var rows = new List<NameValueModel>
            {
                new NameValueModel { Name = "Owner", Value = company.OwnerName },
                new NameValueModel { Name = "Phone", Value = string.Join("\n", company.CompanyPhone) },
                new NameValueModel { Name = "Cell", Value = string.Join("\n", company.CompanyCell) },
                new NameValueModel { Name = "Address", Value = company.CompanyAddress },
                new NameValueModel { Name = "Email", Value = company.CompanyEmail }
            };
            // A bank row is named by the bank and shows the account title above the account
            // number.
            rows.AddRange(company.BankAccounts.Select(m => new NameValueModel { Name = m.Bank, Value = m.Title + "\n" + m.AccountNo }));

            var rvCompanyDetails = FindViewById<RecyclerView>(Resource.Id.rvCompanyDetails);
            rvCompanyDetails.SetLayoutManager(new LinearLayoutManager(this));
            rvCompanyDetails.SetAdapter(new InfoAdapter(this, rows));
        }
    }
}
