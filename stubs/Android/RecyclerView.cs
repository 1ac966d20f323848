// Stand-in for AndroidX RecyclerView (not the real library): one holder made and bound per row.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        readonly List<ViewHolder> _rows = new List<ViewHolder>();

        public RecyclerView(Context context) : base(context)
        {
        }

        public void SetLayoutManager(LayoutManager layout)
        {
        }

        public void SetAdapter(Adapter adapter)
        {
            _rows.Clear();
            RemoveAllViews();
            for (var position = 0; position < adapter.ItemCount; position++)
            {
                // Every item gets its own holder, created and bound at once, with viewType always
                // 0, unlike RecyclerView, which binds only visible rows, recycles holders and asks
                // GetItemViewType.
                var holder = adapter.OnCreateViewHolder(this, 0);
                holder.AdapterPosition = position;
                adapter.OnBindViewHolder(holder, position);
                _rows.Add(holder);
                AddView(holder.ItemView);
            }
        }

        internal IReadOnlyList<View> Rows => _rows.Select(m => m.ItemView).ToList();

        internal override void Dump(StringBuilder screen, string indent)
        {
            if (Visibility != ViewStates.Visible) return;
            screen.AppendLine($"{indent}{Android.Device.Current.Name("id", Id)}: {_rows.Count} row(s)");
            foreach (var row in _rows)
            {
                screen.AppendLine($"{indent}  [{row.AdapterPosition}]");
                row.ItemView.Dump(screen, indent + "    ");
            }
        }

        public abstract class Adapter
        {
            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);
        }

        public abstract class ViewHolder
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }

            public int AdapterPosition { get; internal set; }
        }

        public abstract class LayoutManager
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context)
        {
        }
    }
}
