/*
 * Lists name/value pairs in a RecyclerView, with one InfoRowItem layout per row. The adapter
 * inflates the row, and the holder looks up the heading and value text views once when it is
 * created. Each bind then writes the record's Name and Value into those views.
 */
using System.Collections.Generic;


using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace TZAndroid
{
    class InfoAdapter: RecyclerView.Adapter
    {
        #region Fieldss

        private Android.App.Activity context;

        private List<TZMobile.NameValueModel> list;

        #endregion

        #region Constructor

        public InfoAdapter(Android.App.Activity context, List< TZMobile.NameValueModel> list)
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
                // The row count follows the list passed in, so an empty list shows no rows.
                return list.Count;
            }
        }

        #endregion

        #region Override Methods

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView attaches the row itself.
            var itemView = LayoutInflater.From(context).Inflate(Resource.Layout.InfoRowItem, parent, false);
            return new infoAdapterViewHolder(context, itemView, list);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            infoAdapterViewHolder vh = (infoAdapterViewHolder)holder;
            // Only text is set here, so each bind fully overwrites whatever a recycled holder
            // showed before.
            vh.tvIRIValue.Text = list[position].Value;
            vh.tvIRIHeading.Text = list[position].Name;
           
        }

        #endregion
    }

    public class infoAdapterViewHolder : RecyclerView.ViewHolder
    {


        #region Fields

        public TextView tvIRIValue, tvIRIHeading;
        private Context context;
        
        private List<TZMobile.NameValueModel> list;

        #endregion

        #region Constructor

        public infoAdapterViewHolder(Context _context, View itemView, List<TZMobile.NameValueModel> _list) : base(itemView)
        {
            context = _context;
       
            list = _list;
            // Each view is looked up once per holder rather than on every bind.
            tvIRIValue = (TextView)itemView.FindViewById(Resource.Id.tvIRI_Value);
            tvIRIHeading = (TextView)itemView.FindViewById(Resource.Id.tvIRI_Heading);
           

        }


        #endregion
      

    }
}
