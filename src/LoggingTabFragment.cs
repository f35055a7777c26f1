/*
 * Shows a tab that lists logging groups and saved logging sessions, and lets the user chart, edit,
 * delete or export them. LoggingTabFragment loads server groups and custom groups from a local
 * LoggingDatabase, falling back to the "DEMO" box code when MainActivity has no Boxcode. A
 * pull-to-refresh fetches groups from a web service on a background thread, rewrites the database
 * tables and rebuilds the list. The list is a SectionedListAdapter built from one
 * LoggingListAdapter per section. Row taps and long presses are mapped back to a section type and
 * an index through GetRealPosition.
 */
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Views;

using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Content;

using System.Threading;
using System.Linq;


namespace WelteLin
{
    public class LoggingTabFragment : TabContentFragment
    {
        /// <summary>
        /// Groups holds the non-custom groups (custom flag 0) and CustomGroups the user-made ones
        /// (flag 1). Both are rebuilt wholesale by the load paths below, never patched in place.
        /// </summary>
        List<LoggingGroup> Groups = null;
        List<LoggingGroup> CustomGroups = null;
        /// <summary>
        /// Filled from db.GetSessions in RefreshGroupsTable, so session indexes from
        /// GetRealPosition only hold while this list and the adapter come from the same rebuild.
        /// </summary>
        List<DBLoggingSession> dbls = null;
        /// <summary>
        /// Deduplicated and Address-sorted parameter pool taken from every server group. It is
        /// handed to GroupActivity for building or editing custom groups, and it stays null until a
        /// server load has run.
        /// </summary>
        List<LoggingTableItem> Parameters = null;

        /// <summary>
        /// Static so the background reload thread can post back to the UI thread. It is reassigned
        /// on every OnCreateView.
        /// </summary>
        static FragmentActivity Ctext;
        View fragView;

        private OverscrollListView lv;

        public override event Action<OverscrollListView> ListReady;

        LinearLayout nodatalayout;
        TextView nodata1;
        TextView nodata2;
        ImageView nodataimg;

        public LoggingDatabase db = new LoggingDatabase();
        MainActivity ma;
        SwipeRefreshLayout SwipeRefresh;
        /// <summary>
        /// Holds {section type, index} of the last long-pressed row. The long-click handler writes
        /// it, OnCreateContextMenu reads item[0] and OnContextItemSelected reads item[1], so a
        /// context menu must always follow a long press that set it.
        /// </summary>
        int[] item;

        public LoggingTabFragment(string text, MainActivity parent)
            : base()
        {
            ma = parent;
        }

        public string Tag
        {
            get
            {
                return "Logging";
            }
        }

        /// <summary>
        /// Linear search on Group.Description. It returns the first match when descriptions repeat
        /// and null when none match. Row tags are set to the item Name, which RefreshGroupsTable
        /// fills from the same Description.
        /// </summary>
        private LoggingGroup GetGroupByName(string name)
        {
            foreach (LoggingGroup grp in Groups)
            {
                if (grp.Group.Description == name)
                    return grp;
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetGroupByName, but over the user-defined groups.
        /// </summary>
        private LoggingGroup GetCustomGroupByName(string name)
        {
            foreach (LoggingGroup grp in CustomGroups)
            {
                if (grp.Group.Description == name)
                    return grp;
            }
            return null;
        }

        public bool Reloadable = false;

        public override event Action ReloadStarted;

        public override event Action ReloadFinished;


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Typeface tf = Typeface.CreateFromAsset(Activity.Assets, "Fonts/Avenir.ttf");

            // Keeps this fragment instance, and with it the loaded lists, across configuration
            // changes such as rotation.
            RetainInstance = true;

            fragView = inflater.Inflate(Resource.Layout.logging_tab_fragment_layout, container, false);

            lv = fragView.FindViewById<OverscrollListView>(Resource.Id.loggingList);

            SwipeRefresh = fragView.FindViewById<SwipeRefreshLayout>(Resource.Id.swiperefresh);

            // A swipe only starts Reload. Every path in LoadGroupsFromService later sets
            // Refreshing back to false.
            SwipeRefresh.Refresh += async delegate
            {
                Reload();
            };

            // GetRealPosition returns {type, index}, where 1 is a server group, 2 a custom group,
            // 3 a session and 0 a header. Each branch stores a callback on NavigationHelper before
            // StartActivity. The callback casts the activity it is given and initialises it.
            lv.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
            {
                Console.WriteLine(sld.GetRealPosition(e.Position)[0].ToString());
                Console.WriteLine(sld.GetRealPosition(e.Position)[1].ToString());

                if (sld.GetRealPosition(e.Position)[0] == 1)
                {
                    NavigationHelper.FinishedNavigating = (activity) =>
                    {
                        ChartingActivity cha = (ChartingActivity)activity;
                        cha.ma = ma;
                        cha.mi = ma.mi;
                        // The tapped view's Tag carries the row name, so the group is found by
                        // description rather than by index.
                        cha.InitGraphing(GetGroupByName(e.View.Tag.ToString()));
                    };

                    var intent = new Intent(Activity, typeof(ChartingActivity));
                    StartActivity(intent);
                }

                if (sld.GetRealPosition(e.Position)[0] == 2)
                {
                    NavigationHelper.FinishedNavigating = (activity) =>
                    {
                        ChartingActivity cha = (ChartingActivity)activity;
                        cha.ma = ma;
                        cha.mi = ma.mi;
                        cha.InitGraphing(GetCustomGroupByName(e.View.Tag.ToString()));
                    };

                    var intent = new Intent(Activity, typeof(ChartingActivity));

                    StartActivity(intent);
                }

                if (sld.GetRealPosition(e.Position)[0] == 3)
                {
                    NavigationHelper.FinishedNavigating = (activity) =>
                    {
                        ChartingActivity cha = (ChartingActivity)activity;
                        cha.ma = ma;
                        cha.mi = ma.mi;
                        // Sessions are picked by index into dbls, so they open by SessionID even
                        // if names repeat.
                        cha.InitGraphing(dbls[sld.GetRealPosition(e.Position)[1]].SessionID);
                    };

                    var intent = new Intent(Activity, typeof(ChartingActivity));
                    StartActivity(intent);
                }
            };

            // Only custom-group and session rows open a context menu. Server groups cannot be
            // edited or deleted here.
            lv.ItemLongClick += (object sender, AdapterView.ItemLongClickEventArgs e) =>
            {
                if (sld.GetRealPosition(e.Position)[0] == 2)
                {
                    item = sld.GetRealPosition(e.Position);
                    RegisterForContextMenu((View)sender);
                    ((View)sender).ShowContextMenu();
                }

                if (sld.GetRealPosition(e.Position)[0] == 3)
                {
                    item = sld.GetRealPosition(e.Position);
                    RegisterForContextMenu((View)sender);
                    ((View)sender).ShowContextMenu();
                }
            };

            nodatalayout = fragView.FindViewById<LinearLayout>(Resource.Id.nodatalayout);
            nodata1 = fragView.FindViewById<TextView>(Resource.Id.nodatacontent1);
            nodata2 = fragView.FindViewById<TextView>(Resource.Id.nodatacontent2);
            nodataimg = fragView.FindViewById<ImageView>(Resource.Id.nodataimg);

            nodata1.Typeface = nodata2.Typeface = tf;

            // Raised once the list view exists, so listeners can attach to it before data is
            // bound.
            if (ListReady != null)
                ListReady(lv);

            Ctext = Activity;

            // Without a box code the demo groups are shown and custom groups are left empty. This
            // blocks custom-group rows from appearing.
            if (ma.Boxcode == null)
            {
                Groups = LoadTALDANOData("DEMO", 0);
                CustomGroups = new List<LoggingGroup>();
            }
            else
            {
                Groups = LoadTALDANOData(ma.Boxcode, 0);
                CustomGroups = LoadTALDANOData(ma.Boxcode, 1);
            }

            PerformUIChecks();

            return fragView;
        }
        /// <summary>
        /// Picks the group menu or the session menu from the section type stored by the last long
        /// press.
        /// </summary>
        public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
            base.OnCreateContextMenu(menu, v, menuInfo);

            MenuInflater inflater = new MenuInflater(Activity);

            if (item[0] == 2)
            {
                inflater.Inflate(Resource.Menu.context_menu_group, menu);
            } if (item[0] == 3)
            {
                inflater.Inflate(Resource.Menu.context_menu_session, menu);
            }
        }

        /// <summary>
        /// item[1] is an index into CustomGroups for group actions and into dbls for session
        /// actions. It returns true whatever the menu item is.
        /// </summary>
        public override bool OnContextItemSelected(IMenuItem it)
        {
            base.OnContextItemSelected(it);
            switch (it.ItemId)
            {
                case Resource.Id.deletegroup:
                    LoggingGroup grp = CustomGroups[item[1]];
                    // Removes the group row first and then every parameter that points at its
                    // LocalGroupID, so no orphan parameters remain.
                    db.RemoveGroup(grp.Group.LocalGroupID);
                    db.RemoveParametersByGroup(grp.Group.LocalGroupID);
                    RefreshData();
                    break;
                case Resource.Id.editgroup:
                    NavigationHelper.FinishedNavigating = (activity) =>
                    {
                        GroupActivity ga = (GroupActivity)activity;
                        ga.ma = ma;
                        ga.mi = ma.mi;
                        // Passes both the chosen custom group and the full parameter pool, so the
                        // editor can offer every known parameter.
                        ga.EditGroup(CustomGroups[item[1]], Parameters);
                    };

                    var intent = new Intent(Activity, typeof(GroupActivity));
                    StartActivity(intent);
                    break;
                case Resource.Id.deletesession:
                    DeleteSession(dbls[item[1]].SessionID);
                    RefreshData();
                    break;
                case Resource.Id.exportsession:
                    // On API 18 and lower the CSV is attached to a mail intent. Newer versions let
                    // the user pick a save location through a create-document intent.
                    if (Android.OS.Build.VERSION.SdkInt <= BuildVersionCodes.JellyBeanMr2)
                        ShareSession(dbls[item[1]].SessionID);
                    else
                        ShareSessionEx(dbls[item[1]].SessionID);
                    break;
            }
            return true;
        }
        /// <summary>
        /// Same steps as the delete-group menu case: the group, then its parameters, then a reload.
        /// </summary>
        private void DeleteGroup(LoggingGroup grp)
        {
            db.RemoveGroup(grp.Group.LocalGroupID);
            db.RemoveParametersByGroup(grp.Group.LocalGroupID);
            RefreshData();
        }

        private void EditGroup(LoggingGroup grp)
        {
            RefreshData();
        }

        /// <summary>
        /// Removes the session row and its two files, then reloads. For id 7 that means
        /// session.group.7.bin and session.7.csv in the app path. A file that is missing is
        /// skipped.
        /// </summary>
        void DeleteSession(int id)
        {
            db.RemoveSession(id);

            string path = StorageHelper.GetApplicationPath();

            if (File.Exists(Path.Combine(path, "session.group." + id.ToString() + ".bin")))
                File.Delete(Path.Combine(path, "session.group." + id.ToString() + ".bin"));

            if (File.Exists(Path.Combine(path, "session." + id.ToString() + ".csv")))
                File.Delete(Path.Combine(path, "session." + id.ToString() + ".csv"));

            RefreshData();
        }

        /// <summary>
        /// Sends the session CSV as a file URI in an ACTION_SEND intent with a mail MIME type. If
        /// starting the intent throws, an alert is shown instead.
        /// </summary>
        void ShareSession(int id)
        {
            string path = Path.Combine(StorageHelper.GetApplicationPath(), "session." + id.ToString() + ".csv");

            try
            {
                var uri = Android.Net.Uri.FromFile(new Java.IO.File(path));
                Intent emailIntent = new Intent(Intent.ActionSend);
                emailIntent.PutExtra(Intent.ExtraSubject, "Logging Session Export");
                emailIntent.PutExtra(Intent.ExtraText, "Sent from TALDANO Mobile Android");
                emailIntent.PutExtra(Intent.ExtraStream, uri);
                emailIntent.SetType("message/rfc822");
                Activity.StartActivity(emailIntent);
            }
            catch (Exception)
            {
                new TALDANOAlertDialog("Can't send mail", "Application wasn't able to send mail. Please check your mail settings and try again.", Activity);
            }
        }

        /// <summary>
        /// Keeps the source CSV path on ma.origPath and asks the user to create a text document.
        /// The request uses MainActivity.WRITE_REQUEST_CODE so the result can be matched to this
        /// export.
        /// </summary>
        void ShareSessionEx(int id)
        {
            string path = Path.Combine(StorageHelper.GetApplicationPath(), "session." + id.ToString() + ".csv");
            ma.origPath = path;
            Intent intent = new Intent(Intent.ActionCreateDocument);
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraTitle, "Session" + id.ToString() + " Export");
            StartActivityForResult(intent, MainActivity.WRITE_REQUEST_CODE);
        }

        /// <summary>
        /// Repeats the load done in OnCreateView, so lists and the table reflect the latest
        /// database contents.
        /// </summary>
        public void RefreshData()
        {
            if (ma.Boxcode == null)
            {
                Groups = LoadTALDANOData("DEMO", 0);
                CustomGroups = new List<LoggingGroup>();
            }
            else
            {
                Groups = LoadTALDANOData(ma.Boxcode, 0);
                CustomGroups = LoadTALDANOData(ma.Boxcode, 1);
            }

            PerformUIChecks();
        }

        /// <summary>
        /// fragView is only set in OnCreateView, so this needs the view to exist first.
        /// </summary>
        public override OverscrollListView GetOverscrollList()
        {
            return fragView.FindViewById<OverscrollListView>(Resource.Id.overscrollList);
        }

        /// <summary>
        /// With a network present it raises ReloadStarted, then downloads and stores on a worker
        /// thread. It returns to the UI thread through the static Ctext to rebuild the table and
        /// raise ReloadFinished.
        /// </summary>
        void LoadGroupsFromService()
        {
            if (Reachability.IsNetworkAvailable())
            {
                if (ReloadStarted != null)
                    ReloadStarted();
                
                Thread th = new Thread(() =>
                {
                    RefreshTALDANOData();
                    Ctext.RunOnUiThread(() =>
                    {
                        RefreshGroupsTable();
                        if (ReloadFinished != null)
                            ReloadFinished();

                        // Refreshing is cleared on every completed attempt. RefreshTALDANOData
                        // returns early on a connection error, but this callback still runs
                        // afterwards.
                        SwipeRefresh.Refreshing = false;
                    });
                });
                th.Start();
            } else
            {
                // Without a network no thread is started. The alert and the spinner reset run on
                // the UI thread at once.
                Activity.RunOnUiThread(() =>
                {
                    new TALDANOAlertDialog("No Internet connection", "Please check your Internet connection and try again", Activity);
                    SwipeRefresh.Refreshing = false;
                });
            }
        }


        public override void Reload()
        {
            LoadGroupsFromService();
        }

        /// <summary>
        /// Runs on the worker thread. It loads groups from the service, replaces the group,
        /// parameter and conversion tables, then reloads Groups and schedules a UI check.
        /// </summary>
        void RefreshTALDANOData()
        {
            WelteLin.mobiledev.pelvavan.com.ValdeNo aprm;
            WelteLin.mobiledev.pelvavan.com.logging_group[] grps;
            try
            {
                aprm = new WelteLin.mobiledev.pelvavan.com.ValdeNo();

                // A null VIN falls back to the demo identity, which matches the demo box code used
                // when storing.
                if (ma.VIN == null)
                    grps = aprm.LoadLoggingGroups("DEMO", "DEMO", "0001");
                else
                    grps = aprm.LoadLoggingGroups(ma.VIN, ma.Boxcode, ma.Version);
            }
            catch (Exception)
            {
                Activity.RunOnUiThread(() =>
                {
                    new TALDANOAlertDialog("Connection error", "Please check your Internet connection and try again", Activity);
                });
                // Returning here leaves the database untouched, so a failed download never empties
                // the stored groups.
                return;
            }

            // All three tables are cleared before reinserting, so stale server entries do not
            // linger next to the fresh ones.
            db.ClearGroups();
            db.ClearParameters();
            db.ClearConversions();

            for (int i = 0; i < grps.Length; i++)
            {
                int id;

                // The new local id from InsertGroup is what links each group's parameters and
                // conversions to it.
                if (ma.VIN == null)
                    id = db.InsertGroup(LoggingDataToDatabase.GetLoggingGroup(grps[i], "DEMO", 11));
                else
                    id = db.InsertGroup(LoggingDataToDatabase.GetLoggingGroup(grps[i], ma.Boxcode, 11));

                List<DBLoggingParameter> prms = LoggingDataToDatabase.GetLoggingParameters(grps[i], id);
                List<DBLoggingConversion> convs = LoggingDataToDatabase.GetLoggingConversions(grps[i], id);

                foreach (DBLoggingParameter prm in prms)
                {
                    db.InsertParameter(prm);
                }
                foreach (DBLoggingConversion conv in convs)
                {
                    db.InsertConversion(conv);
                }
            }

            // Only the server groups are reloaded here. CustomGroups keeps whatever the last full
            // load produced.
            if (ma.Boxcode == null)
                Groups = LoadTALDANOData("DEMO", 0);
            else
                Groups = LoadTALDANOData(ma.Boxcode, 0);

            PerformUIChecks();
        }

        /// <summary>
        /// Reads groups for a box code and flag (0 server, 1 custom) and attaches each group's
        /// parameters and conversions. A flag-0 call also rebuilds the shared Parameters pool.
        /// </summary>
        List<LoggingGroup> LoadTALDANOData(string Boxcode, int custom)
        {
            // A custom load (1) leaves the pool as it is, so the server load must run first for
            // the pool to be filled.
            if (custom == 0)
                Parameters = new List<LoggingTableItem>();

            List<LoggingGroup> grps = new List<LoggingGroup>();
            
            List<DBLoggingGroup> dbgrps = db.GetGroups(Boxcode, custom);

            foreach (DBLoggingGroup dbgrp in dbgrps)
            {
                List<DBLoggingParameter> prms = db.GetParameters(dbgrp.LocalGroupID, custom);

                if (custom == 0)
                {
                    foreach (DBLoggingParameter prm in prms)
                    {
                        // The subheading shows both limits with two decimals. For example, limits
                        // 0 and 100 appear as "Limits: 0.00 ... 100.00".
                        LoggingTableItem lti = new LoggingTableItem(prm.Description_Eng, "Limits: " + prm.Lowerlimit.ToString("n2") + " ... " + prm.Upperlimit.ToString("n2"), prm);
                        
                        // Duplicates across groups are dropped by Name, ConversionID and Address.
                        // The first group that lists a parameter supplies its table item.
                        if (!ParametersContain(lti))
                        {
                            Parameters.Add(lti);
                        }
                    }

                    // The pool is re-sorted by Address after each group, so it stays ordered
                    // however groups list their parameters.
                    Parameters.Sort((c1, c2) => c1.Parameter.Address.CompareTo(c2.Parameter.Address));
                }

                List<DBLoggingConversion> conversions = new List<DBLoggingConversion>();

                // Takes only the first conversion for each parameter's ConversionID and skips
                // parameters with none. The conversion list can therefore be shorter than the
                // parameter list.
                foreach (DBLoggingParameter prm in prms)
                {
                    List<DBLoggingConversion> convs = db.GetConversionsByID(prm.ConversionID);
                    if (convs.Count > 0)
                        conversions.Add(convs[0]);
                }

                LoggingGroup newGroup = new LoggingGroup(dbgrp, prms, conversions);

                grps.Add(newGroup);
            }

            return grps;
        }
        /// <summary>
        /// Posts to the UI thread because it is also called from the worker thread. With no server
        /// groups it only shows the empty-state layout and leaves the list adapter as it was.
        /// </summary>
        void PerformUIChecks()
        {
            Activity.RunOnUiThread(() =>
            {
                if (Groups.Count == 0)
                {
                    nodatalayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    nodatalayout.Visibility = ViewStates.Gone;
                    RefreshGroupsTable();
                }
            });
        }

        /// <summary>
        /// Replaced on every RefreshGroupsTable. The click and long-click handlers read whichever
        /// adapter is current.
        /// </summary>
        private SectionedListAdapter sld;

        /// <summary>
        /// Builds a new SectionedListAdapter with the sections server groups, custom groups and
        /// sessions, each added only when it has rows. Custom and session sections also need a box
        /// code. This order fixes what GetRealPosition reports.
        /// </summary>
        void RefreshGroupsTable()
        {
            List<LoggingTableGroup> tbgroups = new List<LoggingTableGroup>();
            LoggingTableGroup tbp = new LoggingTableGroup() { Name = "TALDANO Logging Groups", Footer = "Logging groups defined by TALDANO" };

            foreach (LoggingGroup grp in Groups)
            {
                tbp.Items.Add(new LoggingTableItem() { Name = grp.Group.Description, SubHeading = grp.Group.Description, Group = grp, Parameter = null, Conversion = null });
            }

            // With no server groups both later blocks are skipped, and tbp still points at this
            // empty group. Neither later AddSection call then fires.
            if (Groups.Count == 0)
                tbp.Name = tbp.Footer = "";

            tbgroups.Add(tbp);

            sld = new SectionedListAdapter(Activity);

            LoggingListAdapter aTable = new LoggingListAdapter(Activity, tbp.Items);

            // Empty sections are never added, so a header never stands alone.
            if (tbp.Items.Count > 0)
                sld.AddSection("TALDANO Logging Groups", "Logging groups defined by TALDANO. Swipe down to refresh.", aTable);

            if (Groups.Count != 0)
            {
                tbp = new LoggingTableGroup() { Name = "Custom Logging Groups", Footer = "User-defined logging groups. Long tap to delete or edit group." };

                foreach (LoggingGroup grp in CustomGroups)
                {
                    tbp.Items.Add(new LoggingTableItem() { Name = grp.Group.Description, SubHeading = grp.Group.Description, Group = grp, Parameter = null, Conversion = null });
                }

                if (CustomGroups.Count == 0)
                    tbp.Name = tbp.Footer = "";

                if (tbp.Items.Count > 0)
                    tbgroups.Add(tbp);
            }


            LoggingListAdapter aTable2 = new LoggingListAdapter(Activity, tbp.Items);

            // Without a box code, custom rows are never shown even if the database holds some.
            if (tbp.Items.Count > 0 && ma.Boxcode != null)
                sld.AddSection("Custom Logging Groups", "User-defined logging groups. Long tap to delete or edit group.", aTable2);

            // Sessions are reread here, which keeps dbls in step with the rows that are about to
            // be shown.
            dbls = db.GetSessions();

            if (Groups.Count != 0)
            {
                tbp = new LoggingTableGroup() { Name = "Previous Logging Sessions", Footer = "Saved logging sessions. Long tap to delete or export session." };

                foreach (DBLoggingSession sess in dbls)
                {
                    tbp.Items.Add(new LoggingTableItem() { Name = sess.Name, SubHeading = sess.Description, Session = true, SessionID = sess.SessionID });
                }

                if (dbls.Count == 0)
                    tbp.Name = tbp.Footer = "";

                if (tbp.Items.Count > 0)
                    tbgroups.Add(tbp);
            }

            LoggingListAdapter aTable3 = new LoggingListAdapter(Activity, tbp.Items);

            // When the custom section is absent, sessions become the second section.
            // GetRealPosition then tells them apart by the missing "Custom" in the name.
            if (tbp.Items.Count > 0 && ma.Boxcode != null)
                sld.AddSection("Previous Logging Sessions", "Saved logging sessions. Long tap to delete or export session.", aTable3);

            lv.Adapter = sld;
        }

        /// <summary>
        /// Custom groups need a box code, and at least one server load must have filled the
        /// parameter pool before GroupActivity opens.
        /// </summary>
        public void AddGroup()
        {
            if (ma.Boxcode == null)
            {
                new TALDANOAlertDialog("Demo mode", "Can't create custom groups when not connected to a dongle", Activity);
                return;
            }

            // The callback is stored before the parameter check, but the activity only starts when
            // the pool is non-empty.
            NavigationHelper.FinishedNavigating = (activity) =>
            {
                GroupActivity ga = (GroupActivity)activity;
                ga.ma = ma;
                ga.mi = ma.mi;
                ga.NewGroup(Parameters);
            };

            if (Parameters == null || Parameters.Count == 0)
            {
                new TALDANOAlertDialog("No parameters", "Please refresh groups list first", Activity);
                return;
            }

            var intent = new Intent(Activity, typeof(GroupActivity));

            StartActivity(intent);
        }

        /// <summary>
        /// Stores a custom group (Custom = 1, ServerGroupID 0) under the current box code, then
        /// clones every selected parameter into it. It does not refresh the list itself.
        /// </summary>
        public void NewGroup(string groupname, List<LoggingTableItem> p)
        {
            DBLoggingGroup dblg = new DBLoggingGroup();

            dblg.Added = DateTime.Now;
            dblg.Boxcode = ma.Boxcode;
            dblg.Custom = 1;
            dblg.Description = groupname;
            dblg.ServerGroupID = 0;
            // Protocol, logging type and security type are copied from the last server group, so
            // Groups must not be empty here.
            dblg.LoggingProtocol = Groups[Groups.Count - 1].Group.LoggingProtocol;
            dblg.LoggingType = Groups[Groups.Count - 1].Group.LoggingType;
            dblg.SecurityType = Groups[Groups.Count - 1].Group.SecurityType;
            int groupid = db.InsertGroup(dblg);

            foreach (LoggingTableItem l in p)
            {
                if (l.Selected)
                {
                    // Cloned parameters are tied to the new local group id and marked with flag 1,
                    // so they load with the custom groups.
                    DBLoggingParameter prm = LoggingDataToDatabase.CloneParameter(l.Parameter, groupid, 1);
                    db.InsertParameter(prm);
                }
            }
        }

        /// <summary>
        /// Renames the group and replaces its whole parameter set. All parameters are deleted
        /// first, then the selected ones are cloned back in, so deselected ones disappear.
        /// </summary>
        public void UpdateGroup(LoggingGroup grp, string groupname, List<LoggingTableItem> p)
        {
            grp.Group.Description = groupname;
            db.UpdateGroup(grp.Group);
            db.RemoveParametersByGroup(grp.Group.LocalGroupID);

            foreach (LoggingTableItem l in p)
            {
                if (l.Selected)
                {
                    DBLoggingParameter prm = LoggingDataToDatabase.CloneParameter(l.Parameter, grp.Group.LocalGroupID, 1);
                    db.InsertParameter(prm);
                }
            }
        }

        /// <summary>
        /// Linear scan of the pool using ParametersEqual, which makes each insert O(n) in the pool
        /// size.
        /// </summary>
        bool ParametersContain(LoggingTableItem lti)
        {
            foreach (LoggingTableItem p in Parameters)
            {
                if (ParametersEqual(lti.Parameter, p.Parameter))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Description and limits are ignored. Two parameters match only when Name, ConversionID
        /// and Address all agree.
        /// </summary>
        bool ParametersEqual(DBLoggingParameter prm1, DBLoggingParameter prm2)
        {
            if (prm1.Name == prm2.Name && prm1.ConversionID == prm2.ConversionID && prm1.Address == prm2.Address)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Collects the DBLoggingParameter of every selected table item in list order and passes
        /// them to ParameterCompressor.PackLight.
        /// </summary>
        void UpdateLimits(List<LoggingTableItem> tableItems)
        {
            List<DBLoggingParameter> p = new List<DBLoggingParameter>();

            foreach (LoggingTableItem lti in tableItems)
            {
                if (lti.Selected)
                {
                    p.Add(lti.Parameter);
                }
            }

            ParameterCompressor.PackLight(p);
        }
    }

    /// <summary>
    /// A row model that can stand for a group, a parameter, a program or a session. Session and
    /// SessionID are set only for session rows, and SessionID stays -1 otherwise.
    /// </summary>
    public class LoggingTableItem
    {
        public string Name { get; set; }
        public string SubHeading { get; set; }

        public LoggingGroup Group { get; set; }

        public DBLoggingParameter Parameter { get; set; }
        public DBLoggingConversion Conversion { get; set; }
        public DBProgram Program { get; set; }

        public int SessionID = -1;

        public bool Session = false;

        /// <summary>
        /// Marks a parameter as chosen in the group editor. NewGroup, UpdateGroup and UpdateLimits
        /// act only on selected items.
        /// </summary>
        public bool Selected { get; set; }

        public LoggingTableItem()
        {
            Group = null;

            Selected = false;
        }

        public LoggingTableItem(string name, string subheading, DBLoggingParameter param)
        {
            Group = null;

            Name = name;
            SubHeading = subheading;
            Parameter = param;

            Selected = false;
        }

        public LoggingTableItem(string name, string subheading, DBProgram prog)
        {
            Group = null;
            Parameter = null;

            Name = name;
            SubHeading = subheading;

            Program = prog;

            Selected = false;
        }
    }

    /// <summary>
    /// Renders one section's rows. It reuses convertView when given one and tags each view with the
    /// row Name, which the fragment's click handler uses to find the group.
    /// </summary>
    public class LoggingListAdapter : BaseAdapter<LoggingTableItem>
    {
        List<LoggingTableItem> items;
        Activity context;
        public LoggingListAdapter(Activity context, List<LoggingTableItem> items) : base()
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
            View view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.logging_tab_fragment_layout_item, null);

            Typeface tf = Typeface.CreateFromAsset(context.Assets, "Fonts/Avenir.ttf");

            view.FindViewById<TextView>(Resource.Id.tcell_title).Text = items[position].Name;
            // Group rows show their parameter count instead of the stored subheading. A group with
            // 12 parameters reads "12 parameters".
            if (items[position].Group != null)
            {
                view.FindViewById<TextView>(Resource.Id.tcell_subheading).Text = items[position].Group.Parameters.Count.ToString() + " parameters";
            } else
            {
                view.FindViewById<TextView>(Resource.Id.tcell_subheading).Text = items[position].SubHeading;
            }

            view.FindViewById<TextView>(Resource.Id.tcell_title).Typeface = tf;
            view.FindViewById<TextView>(Resource.Id.tcell_subheading).Typeface = tf;

            view.Tag = items[position].Name;

            return view;
        }
    }

    /// <summary>
    /// Joins several child adapters into one list. Each section contributes one header row followed
    /// by its child rows. The header and child positions are worked out by walking the sections in
    /// order and subtracting each section's size.
    /// </summary>
    public class SectionedListAdapter : BaseAdapter<LoggingTableGroup>
    {
        private const int TYPE_SECTION_HEADER = 0;
        Context _context;
        LayoutInflater _inflater;
        List<LoggingTableGroup> _sections;

        public SectionedListAdapter(Context context)
        {
            _context = context;
            _inflater = LayoutInflater.From(_context);
            _sections = new List<LoggingTableGroup>();
        }

        public List<LoggingTableGroup> Sections
        {
            get { return _sections; }
            set { _sections = value; }
        }

        /// <summary>
        /// Returns {type, index}. Type 1 is the first section, type 2 or 3 the second depending on
        /// its name, type 3 the third, and {0, 0} is a header or a position past the end. With
        /// section sizes 3 and 2, position 5 gives 5 - 2 - 3 = 0, the first row of the second
        /// section.
        /// </summary>
        public int[] GetRealPosition(int position)
        {
            int[] item = new int[2];

            if (Sections.Count > 0 && position - 1 >= 0 && position - 1 < Sections[0].Adapter.Count)
            {
                item[0] = 1;
                item[1] = position - 1;
            }
            if (Sections.Count > 1 && position - 2 - Sections[0].Adapter.Count >= 0 && position - 2 - Sections[0].Adapter.Count < Sections[1].Adapter.Count)
            {
                // The second section is either the custom groups or, when those are absent, the
                // sessions. The caption decides which type is reported.
                if (Sections[1].Name.Contains("Custom")) {
                    item[0] = 2;
                    item[1] = position - 2 - Sections[0].Adapter.Count;
                }
                else {
                    item[0] = 3;
                    item[1] = position - 2 - Sections[0].Adapter.Count;
                }
            }

            // The subtraction of 3 covers the three headers before these rows. With sizes 3, 2 and
            // 4, position 8 gives 8 - 3 - 3 - 2 = 0.
            if (Sections.Count > 2 && position - 3 - Sections[0].Adapter.Count - Sections[1].Adapter.Count >= 0 && position - 3 - Sections[0].Adapter.Count - Sections[1].Adapter.Count < Sections[2].Adapter.Count)
            {
                item[0] = 3;
                item[1] = position - 3 - Sections[0].Adapter.Count - Sections[1].Adapter.Count;
            }

            return item;
        }

        /// <summary>
        /// With sections of 3 and 2 rows the count is (3 + 1) + (2 + 1) = 7.
        /// </summary>
        public override int Count
        {
            get
            {
                // total together all sections, plus one for each section header
                int total = 0;
                foreach (LoggingTableGroup section in _sections)
                    total += section.Adapter.Count + 1;
                return total;
            }
        }

        /// <summary>
        /// Each child's view types are given their own range after type 0, the header type.
        /// </summary>
        public override int ViewTypeCount
        {
            get {
                int total = 1; // one for the header, plus those from sections
                foreach (LoggingTableGroup section in _sections)
                    total += section.Adapter.ViewTypeCount;

                return total;
            }
        }

        public override LoggingTableGroup this[int index]
        {
            get { return _sections[index]; }
        }

        // maps a position in the data set to a view type
        // basically this just means telling which child adapter (or self) is responsible for rendering view
        public override int GetItemViewType(int position)
        {
            int typeOffset = TYPE_SECTION_HEADER + 1; // start counting from here

            foreach (LoggingTableGroup section in _sections)
            {
                // if it's the first element of that section we are looking at, we want to render it
                if (position == 0) return TYPE_SECTION_HEADER;

                int size = section.Adapter.Count + 1;
                if (position < size)
                {
                    // position displayed is in child adapter, so forward to it
                    return typeOffset + section.Adapter.GetItemViewType(position - 1);
                }

                // otherwise skip to next apdater, remembering how child view types we skipped
                position -= size;
                typeOffset += section.Adapter.ViewTypeCount;
            }

            // Reached only for positions past the last row.
            return -1;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Sections are appended in call order, and that order is what every position calculation
        /// here depends on.
        /// </summary>
        public void AddSection(string caption, string subheading, BaseAdapter adapter)
        {
            LoggingTableGroup section = new LoggingTableGroup();
            section.Name = caption;
            section.Footer = subheading;
            section.Adapter = adapter;
            _sections.Add(section);
        }

        /// <summary>
        /// Headers are drawn here from the section's Name and Footer. Child rows are handed to
        /// their adapter with the position shifted past the header.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;

            foreach (LoggingTableGroup section in _sections)
            {
                if (position == 0)
                { // we are asked for the section header, which we render ourselves
                    // A recycled view is reused as a header only if it is a LinearLayout. Anything
                    // else is replaced by a freshly inflated header layout.
                    if (v == null || !(v is LinearLayout))
                        v = _inflater.Inflate(Resource.Layout.header, parent, false);

                    TextView headerView = v.FindViewById<TextView>(Resource.Id.header);
                    headerView.Text = section.Name;
                    TextView footerView = v.FindViewById<TextView>(Resource.Id.footer);
                    footerView.Text = section.Footer;

                    Typeface tf = Typeface.CreateFromAsset(_context.Assets, "Fonts/Avenir.ttf");

                    headerView.Typeface = footerView.Typeface = tf;

                    return v;
                }

                int size = section.Adapter.Count + 1;

                if (position < size) // asked for child adapter
                    return section.Adapter.GetView(position - 1, convertView, parent);

                position -= size; // skip to next adapter
            }

            return null;
        }

        /// <summary>
        /// Uses the same walk as GetView. Header positions and positions past the end give null.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            foreach (LoggingTableGroup section in _sections)
            {
                if (position == 0) return null; // we are asked for sectio nheader, which has null item
                int size = section.Adapter.Count + 1;
                if (position < size) return section.Adapter.GetItem(position - 1);
                position -= size;
            }

            return null;
        }

        /// <summary>
        /// Returning false tells the ListView that not every row is enabled, so it asks about each
        /// position separately.
        /// </summary>
        public override bool AreAllItemsEnabled()
        {
            return false;
        }
    }
}
