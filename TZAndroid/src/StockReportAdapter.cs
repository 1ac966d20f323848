/*
 * Shows stock report rows, each with a product name, company name, retail price and stock-status
 * icon. The adapter inflates StockReportRowItem, the holder finds the four views once, and each
 * bind fills them from the record at that position.
 */
using System;
using System.Collections.Generic;


using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace TZAndroid
{
    class StockReprotAdapter : RecyclerView.Adapter
    {
        #region Fieldss

        private Android.App.Activity context;

        private List<TZShared.StockReportModel> list;

        #endregion

        #region Constructor

        public StockReprotAdapter(Android.App.Activity context, List<TZShared.StockReportModel> list)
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
            // The layout is inflated against the parent without attaching it, since RecyclerView
            // adds the row itself.
            var itemView = LayoutInflater.From(context).Inflate(Resource.Layout.StockReportRowItem, parent, false);
            return new stockReprotAdapterViewHolder(context, itemView, list);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            stockReprotAdapterViewHolder vh = (stockReprotAdapterViewHolder)holder;
            var item = list[position];
            vh.tvCompanyName.Text = item.CompanyName;
            // The price is prefixed with "Rs " and uses RetailPrice's default ToString, so its
            // number format follows that type.
            vh.tvPrice.Text = "Rs " + item.RetailPrice.ToString();
            vh.tvProductName.Text = item.ProductName;
            // Any StockStatus above zero shows the check icon, and zero or a negative value shows
            // cancel_pic. Both branches set an image, so a reused holder never keeps the old one.
            if (item.StockStatus > 0)
            {
                vh.imgvStockStatus.SetImageResource(Resource.Drawable.ic_check);
            }
            else
            {
                vh.imgvStockStatus.SetImageResource(Resource.Drawable.cancel_pic);
            }

        }

        #endregion
    }

    public class stockReprotAdapterViewHolder : RecyclerView.ViewHolder
    {


        #region Fields

        public TextView tvProductName, tvCompanyName, tvPrice;
        public ImageView imgvStockStatus;
        private Context context;
        private List<TZShared.StockReportModel> list;
        #endregion

        #region Constructor

        public stockReprotAdapterViewHolder(Context _context, View itemView, List<TZShared.StockReportModel> _list) : base(itemView)
        {
            context = _context;
            list = _list;
            // A failure during lookup shows a user toast with the exception text instead of
            // throwing; any field not reached by then stays null.
            try
            {
                tvProductName = (TextView)itemView.FindViewById(Resource.Id.tvStockReportRowItem_ProductName);
                tvCompanyName = (TextView)itemView.FindViewById(Resource.Id.tvStockReportRowItem_CompanyName);
                tvPrice = (TextView)itemView.FindViewById(Resource.Id.tvStockReportRowItem_Price);
                imgvStockStatus = (ImageView)itemView.FindViewById(Resource.Id.imgvStockReportRowItem_StockResults);
            }
            catch(Exception ex)
            {
                NotificationUtils.UserToast(context, ex.ToString());
            }
           
        }


        #endregion

    }
}
