/*
 * Shows a list of company records in a RecyclerView and opens a details screen for the one that is
 * tapped. The adapter inflates one CompaniesRowItem layout per holder. On each bind it copies the
 * record at that position into the holder's views and hides the phone row when there is no phone
 * text. Adapter and holder share one list object, so on a click the holder can look up the record
 * at its current position, serialize it to JSON and pass it to CompanyDetailsActivity under the
 * extra key "comobj".
 */
using System;
using System.Collections.Generic;


using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace TZAndroid
{
    class CompaniesAdapter : RecyclerView.Adapter
    {
        #region Fieldss

        private Android.App.Activity context;
        
        private List<TZMobile.CompanyModel> list;

        #endregion

        #region Constructor

        public CompaniesAdapter(Android.App.Activity context, List<TZMobile.CompanyModel> list)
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
                // The count comes straight from the shared list, so the positions passed to
                // OnBindViewHolder run from 0 to Count - 1.
                return list.Count;
            }
        }

        #endregion

        #region Override Methods

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView adds the row to the parent itself; the
            // parent is still passed so that the layout parameters of the row are applied.
            var itemView = LayoutInflater.From(context).Inflate(Resource.Layout.CompaniesRowItem, parent, false);
            // The holder gets the adapter's list reference, not a copy, so both read the same
            // records.
            return new companiesAdapterViewHolder(context, itemView, list);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            companiesAdapterViewHolder vh = (companiesAdapterViewHolder)holder;
            // Cell and phone values go through string.Join with a newline separator before they
            // are shown.
            vh.tvCompanyCell.Text = string.Join("\n", list[position].CompanyCell);
            vh.tvCompanyPhone.Text = string.Join("\n", list[position].CompanyPhone);
            vh.tvCompanyTitle.Text = list[position].CompanyName;

            vh.tvOwnerName.Text = list[position].OwnerName;

            // Every row shows the same image: the configured BannerImage name is looked up among
            // the drawable entries of BaseActivity.DynamicResourceCache to get a resource id.
            vh.imgCompanyLogo.SetImageResource(BaseActivity.DynamicResourceCache[HatfMobile.ResourceType.Drawable][HatfShared.HConfigManager.Get<TZMobile.TZMConfig>().BannerImage]);

            // The phone text is tested after it is assigned. Both branches set visibility because
            // holders are recycled: without the else branch, a row with a phone could stay hidden
            // after reusing a holder that last showed an empty one.
            if (string.IsNullOrEmpty(vh.tvCompanyPhone.Text))
            {
                vh.imgCompanyPhoneLogo.Visibility = vh.tvCompanyPhone.Visibility =  ViewStates.Gone;
            }
            else
            {
                vh.imgCompanyPhoneLogo.Visibility = vh.tvCompanyPhone.Visibility = ViewStates.Visible;
            }
        }

        #endregion
    }

    public class companiesAdapterViewHolder : RecyclerView.ViewHolder
    {


        #region Fields

        public TextView tvCompanyTitle, tvCompanyPhone, tvCompanyCell, tvOwnerName;
        Button btnDetails;
        public ImageView imgCompanyLogo, imgCompanyPhoneLogo;
        private Context context;
        private List<TZMobile.CompanyModel> list;
        #endregion

        #region Constructor

        public companiesAdapterViewHolder(Context _context, View itemView, List<TZMobile.CompanyModel> _list) : base(itemView)
        {
            context = _context;
            list = _list;

            tvOwnerName = (TextView)itemView.FindViewById(Resource.Id.tvCompaniesRow_Owner);
            tvCompanyTitle = (TextView)itemView.FindViewById(Resource.Id.tvCompaniesRow_Title);
            tvCompanyPhone = (TextView)itemView.FindViewById(Resource.Id.tvCompaniesRow_PhoneNo);
            tvCompanyCell = (TextView)itemView.FindViewById(Resource.Id.tvCompaniesRow_CellNo);
            btnDetails = (Button)itemView.FindViewById(Resource.Id.btnCompaniesRow_Details);
            imgCompanyLogo = (ImageView)itemView.FindViewById(Resource.Id.imgCompaniesRow_ImgIcon);
            imgCompanyPhoneLogo = (ImageView)itemView.FindViewById(Resource.Id.imgCompaniesRow_Phone);

            // The details button and the whole row raise the same handler, so a tap on either one
            // opens the same details screen.
            btnDetails.Click += ItemView_Click;
            itemView.Click += ItemView_Click;
        }
         
        #endregion

        #region Event Handler

        /// <summary>
        /// AdapterPosition is read when the tap happens, so it names the row the holder is bound to
        /// now, not the row it was created for.
        /// </summary>
        private void ItemView_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(CompanyDetailsActivity));
                intent.PutExtra("comobj", HatfShared.JsonUtils.Serialize(list[AdapterPosition]));
            // Only the activity start is inside the try; a failure there shows a developer toast
            // with the exception text instead of propagating.
            try
            {

                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                NotificationUtils.DeveloperToast(context, ex.ToString());
            }
        }

        #endregion
    }
}
