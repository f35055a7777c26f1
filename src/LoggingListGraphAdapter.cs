using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;

namespace WelteLin
{
    /// <summary>
    /// Rows of the group's parameters with the graph each is assigned to. Tapping a row moves its
    /// parameter No -> Graph1 -> Graph2 -> No.
    /// </summary>
    public class LoggingListGraphAdapter : BaseAdapter<GraphParameter>
    {
        List<GraphParameter> items;
        Activity context;
        public LoggingListGraphAdapter(Activity context, List<GraphParameter> items) : base()
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override GraphParameter this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new row every time, so its click handler is bound to this position only.
            View view = context.LayoutInflater.Inflate(Resource.Layout.graph_assignment_row, null);
            GraphParameter p = items[position];

            view.FindViewById<TextView>(Resource.Id.txtName).Text = p.Parameter.Description_Eng;
            view.FindViewById<TextView>(Resource.Id.assign).Text = p.State == CellAssigned.No ? "No graph" : "Graph " + ((int)p.State + 1).ToString();

            view.Click += delegate
            {
                if (p.State == CellAssigned.No) p.State = CellAssigned.Graph1;
                else if (p.State == CellAssigned.Graph1) p.State = CellAssigned.Graph2;
                else p.State = CellAssigned.No;
                NotifyDataSetChanged();
            };

            return view;
        }
    }
}
