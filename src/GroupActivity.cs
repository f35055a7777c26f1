using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace WelteLin
{
    /// <summary>
    /// Editor for a custom logging group: a name and the parameters checked from the pool the
    /// Logging tab hands over. The tab calls NewGroup or EditGroup through
    /// NavigationHelper.FinishedNavigating once the activity exists.
    /// </summary>
    [Activity(Label = "Logging Group")]
    public class GroupActivity : Activity
    {
        public MainActivity ma;
        public APRMIWrapper mi;

        /// <summary>
        /// The group being edited, null for a new group.
        /// </summary>
        LoggingGroup group;
        List<LoggingTableItem> items;

        EditText txtName;
        ListView lstCParams;
        Button btnSave;
        Button btnCancel;
        GroupParameterAdapter adapter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.CustomGroups);

            txtName = FindViewById<EditText>(Resource.Id.txtName);
            lstCParams = FindViewById<ListView>(Resource.Id.lstCParams);
            btnSave = FindViewById<Button>(Resource.Id.btnSave);
            btnCancel = FindViewById<Button>(Resource.Id.btnCancel);

            btnSave.Click += ClickSave;
            btnCancel.Click += ClickCancel;

            // The items are the tab's own pool; Selected is what NewGroup and UpdateGroup read.
            lstCParams.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
            {
                items[e.Position].Selected = !items[e.Position].Selected;
                adapter.NotifyDataSetChanged();
            };

            if (NavigationHelper.FinishedNavigating != null)
            {
                NavigationHelper.FinishedNavigating(this);
                NavigationHelper.FinishedNavigating = null;
            }
        }

        public void NewGroup(List<LoggingTableItem> p)
        {
            group = null;
            items = p;

            foreach (LoggingTableItem lti in items)
            {
                lti.Selected = false;
            }

            adapter = new GroupParameterAdapter(this, items);
            lstCParams.Adapter = adapter;
        }

        /// <summary>
        /// A pool item is checked when one of the group's parameters has the same Name,
        /// ConversionID and Address, the match LoggingTabFragment uses for duplicates.
        /// </summary>
        public void EditGroup(LoggingGroup grp, List<LoggingTableItem> p)
        {
            group = grp;
            items = p;

            txtName.Text = grp.Group.Description;

            foreach (LoggingTableItem lti in items)
            {
                lti.Selected = false;
                foreach (DBLoggingParameter prm in grp.Parameters)
                {
                    if (lti.Parameter.Name == prm.Name && lti.Parameter.ConversionID == prm.ConversionID && lti.Parameter.Address == prm.Address)
                        lti.Selected = true;
                }
            }

            adapter = new GroupParameterAdapter(this, items);
            lstCParams.Adapter = adapter;
        }

        void ClickSave(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                new TALDANOAlertDialog("Group name", "Please enter a name for the group", this);
                return;
            }

            if (!items.Exists(lti => lti.Selected))
            {
                new TALDANOAlertDialog("No parameters", "Please select at least one parameter", this);
                return;
            }

            if (group == null)
                ma.loggingtab.NewGroup(txtName.Text, items);
            else
                ma.loggingtab.UpdateGroup(group, txtName.Text, items);

            ma.loggingtab.RefreshData();
            Finish();
        }

        void ClickCancel(object sender, EventArgs e)
        {
            Finish();
        }
    }

    /// <summary>
    /// Rows of the parameter pool: the description with a check mark showing Selected, and the
    /// limits below it.
    /// </summary>
    public class GroupParameterAdapter : BaseAdapter<LoggingTableItem>
    {
        List<LoggingTableItem> items;
        Activity context;

        public GroupParameterAdapter(Activity context, List<LoggingTableItem> items) : base()
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override LoggingTableItem this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.CustomGroupsItem, null);

            CheckedTextView title = view.FindViewById<CheckedTextView>(Resource.Id.tcell_title);
            title.Text = items[position].Name;
            title.Checked = items[position].Selected;
            view.FindViewById<TextView>(Resource.Id.tcell_subheading).Text = items[position].SubHeading;

            return view;
        }
    }
}
