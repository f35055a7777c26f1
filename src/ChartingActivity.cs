/*
 * Runs a landscape screen that lets the user assign logged parameters to two stacked charts, then
 * feeds those charts from one of three sources: a dongle streaming packets, a demo generator, or a
 * replay of a saved session file. InitGraphing must run before the user presses Start. It builds
 * Params in memory-map order, so each DatasetIndex matches the slot a packet fills in Dataset and
 * the column a saved CSV row holds. PrepareGroups splits Params between the two GraphViews and
 * starts their sliding windows, then opens a database session and CSV file, starts the dongle
 * sequence, or starts a replay thread. The paused flag is shared with background threads and holds
 * back chart updates while windows are rebuilt or replayed.
 */
namespace WelteLin
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using Android.Graphics;
    using System.Threading;
    using Android.Content;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Globalization;
    using System.Text;

    using PointF = System.Drawing.PointF;
    using Path = System.IO.Path;

    [Activity(Label = "TALDANOLogging", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Landscape)]
    public class ChartingActivity : Activity
    {
        /// <summary>
        /// One entry per parameter in the group's memory map, built by InitGraphing; the user's
        /// graph choice is kept in each entry's State.
        /// </summary>
        List<GraphParameter> Params;
        GraphViews Graphs = new GraphViews();

        /// <summary>
        /// Stays -1 for demo runs, so Graphs.Reset registers no database writers; it is set from
        /// the database for live runs or by the caller when viewing a saved session.
        /// </summary>
        int SessionID = -1;

        LoggingGroup              graphGroup;
        GroupedParameters         GroupedVars;
        DBLoggingGroupAssignment  assign;

        /// <summary>
        /// Keyed by ConversionID; HandlePacketReceived looks up each parameter's converter here.
        /// </summary>
        Dictionary<string, LoggingConversion> LoggingConverters;

        OGLChartingFakeDataInterface fake;
        TALDANOLogSequence            logseq;


        bool initialized;

        /// <summary>
        /// Should charting be suspended?
        /// </summary>
        bool paused;

        /// <summary>
        /// True when showing a saved session: PrepareGroups then replays the CSV instead of talking
        /// to the dongle.
        /// </summary>
        bool    viewsession;

        /// <summary>
        /// Latest decoded values, one slot per parameter, in the same order as the DatasetIndex of
        /// Params and the CSV value columns.
        /// </summary>
        double[] Dataset;
        /// <summary>
        /// Raw timestamp of the first packet; zero means not yet captured, so the next packet sets
        /// it.
        /// </summary>
        uint    timeZero;

        /// <summary>
        /// Same role as timeZero, for the demo source's float timestamps.
        /// </summary>
        float    timez;

        // 200*about 20 parameters=4000 longs buffered in memory. A good chunk of
        // a 32-bit machine memory.
        const    int DATASET_LENGTH = 200;

        OGLCharting    ogl1;
        OGLCharting    ogl2;
        ImageView      splitter;
        RelativeLayout lay1;
        RelativeLayout lay2;
        LinearLayout   legend1;
        LinearLayout   legend2;
        ListView       lstVars;
        LoggingListGraphAdapter adapter;
        Button         btnCancel;
        Button         btnStart;
        Button         btnLeft;
        Button         btnSplit;
        Button         btnRight;
        LinearLayout   param;

        /// <summary>
        /// Must be set by the caller before use; OnDestroy, StartLogging and PrepareFileSystem
        /// dereference them without checks.
        /// </summary>
        public MainActivity ma;
        public APRMIWrapper mi;

        ProgressDialog progressDialog;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Window.AddFlags(WindowManagerFlags.Fullscreen);
            Window.ClearFlags(WindowManagerFlags.ForceNotFullscreen);
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            SetContentView(Resource.Layout.ChartingLayout);

            lstVars = FindViewById<ListView>(Resource.Id.lstVars);
            Typeface face = Typeface.CreateFromAsset(Assets, "Fonts/Avenir.ttf");
            btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
            btnStart = FindViewById<Button>(Resource.Id.btnStart);
            btnLeft = FindViewById<Button>(Resource.Id.btnLeft);
            btnRight = FindViewById<Button>(Resource.Id.btnRight);
            btnSplit = FindViewById<Button>(Resource.Id.btnSplit);
            btnCancel.Typeface = face;
            btnStart.Typeface = face;
            param = FindViewById<LinearLayout>(Resource.Id.layParameters);

            btnCancel.Click += ClickCancel;
            btnStart.Click += ClickStart;
            btnLeft.Click += ClickLeft;
            btnRight.Click += ClickRight;
            btnSplit.Click += ClickSplit;

            initGraphs();

            // Hands this activity to a pending navigation callback once, then clears the callback
            // so a later activity does not receive it.
            if(NavigationHelper.FinishedNavigating != null)
            {
                NavigationHelper.FinishedNavigating(this);
                NavigationHelper.FinishedNavigating = null;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Sends the same three-byte packet as StopLogging each time the activity is destroyed,
            // whether or not logging was started.
            byte[] packetOff = new byte[] {0xa8, 0x03, 0x00};
            mi.SendData(packetOff);

            ma.RefreshLoggingTab();
        }

        private void ClickSplit(object sender, EventArgs e)
        {
            SplitInHalf();
        }

        private void ClickRight(object sender, EventArgs e)
        {
            AllUnassignedTo(CellAssigned.Graph2);
        }

        private void ClickLeft(object sender, EventArgs e)
        {
            AllUnassignedTo(CellAssigned.Graph1);
        }

        void ClickStart(object sender, EventArgs e)
        {
            // Assignments are saved before they are checked, so an incomplete split is still
            // stored and reloaded next time.
            SaveAssignments();
            // The parameter panel is hidden only when each graph got at least one parameter;
            // otherwise it stays so the user can fix the choice.
            if(PrepareGroups())
            {
                param.Visibility = ViewStates.Gone;
            }
        }

        void ClickCancel(object sender, EventArgs e)
        {
            Finish();
        }

        void initGraphs()
        {
            // Warning: Mono cleans up any untracked local variables at the side of gods
            // Be explicit and store all constructed objects in tracked variables,
            // otherwise nasty bugs will occur.
            lay1 = FindViewById<RelativeLayout>(Resource.Id.layOGL1);
            lay2 = FindViewById<RelativeLayout>(Resource.Id.layOGL2);

            ogl1 = FindViewById<OGLCharting>(Resource.Id.oglGraph1);
            ogl2 = FindViewById<OGLCharting>(Resource.Id.oglGraph2);

            // Both charts use the same window length; the labels become the names of their sliding
            // windows in GraphView.Start.
            Graphs.Add(new GraphView(null, ogl1, 0f, 20f, null, DATASET_LENGTH, @"out1"));
            Graphs.Add(new GraphView(null, ogl2, 0f, 20f, null, DATASET_LENGTH, @"out2"));
            Graphs.Layout();

            splitter = FindViewById<ImageView>(Resource.Id.graphSplit);
            // The detector is captured by the touch lambda, which keeps it reachable as long as
            // the splitter's handler exists.
            GestureDetector gd = new GestureDetector(new DragGestures(splitter, lay1, lay2));
            splitter.Touch += (sender, e) => {
                gd.OnTouchEvent(e.Event);
            };
        }

        /// <summary>
        /// On a false return, paused is already set and both parameter lists have already been
        /// replaced.
        /// </summary>
        bool PrepareGroups()
        {
            // No data polling while reprepping the datasets
            paused = true;

            // The lists are rebuilt from scratch, so pressing Start again regroups every parameter
            // by its current State; unassigned parameters are charted nowhere.
            Graphs.Outputs[0].Parameters = new List<GraphParameter>();
            Graphs.Outputs[1].Parameters = new List<GraphParameter>();

            foreach(GraphParameter p in Params)
            {
                if (p.State == CellAssigned.Graph1)
                {
                    Graphs.Outputs[0].Parameters.Add(p);
                }
                if (p.State == CellAssigned.Graph2)
                {
                    Graphs.Outputs[1].Parameters.Add(p);
                }
            }

            if (Graphs.Outputs[0].Parameters.Count == 0 || Graphs.Outputs[1].Parameters.Count == 0)
            {
                new TALDANOAlertDialog("Parameter management", "Please assign at least one parameter to each logging graph.", this);
                return false;
            }

            // The sliding windows are made before the demo timer, the dongle or a replay feeds
            // them.
            Graphs.Start(30f);

            // Graphs.Start above has created each view's MemManager, which Graphs.Reset and every
            // data feeder below depend on.
            if (!viewsession)
            {
                if (!initialized)
                {
                    // Demo groups get no database session and no CSV file, so SessionID stays -1.
                    if (graphGroup.Group.Boxcode != "DEMO")
                    {
                        DBLoggingSession sess = new DBLoggingSession();
                        sess.Name = graphGroup.Group.Description;
                        sess.Description = DateTime.Now.ToString() + " / " + Params.Count.ToString() + " parameters";
                        // The returned id names the CSV and group files, so PrepareFileSystem has
                        // to run after it.
                        SessionID = db.InsertSession(sess);
                        Graphs.session = sess;

                        PrepareFileSystem(SessionID);
                    }

                    // Sizes Dataset and clears timeZero so the first packet of this session
                    // becomes time zero.
                    PrepareDatasets(DATASET_LENGTH);

                    if (graphGroup.Group.Boxcode != "DEMO")
                    {
						// Diagnostic session.
						// Failures here mean dongle underpowered/overloaded etc.

						progressDialog = ProgressDialog.Show(this, "Please wait", "Initializing dongle...", true);
						// Dongle initialization runs off the UI thread; its completion callback
						// starts logging only on RESULT_OK.
						ThreadStart ts = () =>
						{
							APRLInitSequence init = new APRLInitSequence(mi, graphGroup.Group.LoggingProtocol, 
								graphGroup.Group.SecurityType, graphGroup.Group.LoggingType);
							init.onSequenceComplete += result => {
								progressDialog.Hide();
								if (result.Result == APRMISequenceResult.SequenceResult.RESULT_OK)
								{
									StartLogging();
									return;
								}
								DongleFail();
							};

							mi.PerformSequence(init);
						};
						new Thread(ts).Start();
					}
                    if (graphGroup.Group.Boxcode == "DEMO")
                    {
                        // The demo source raises DataGenerated with a float array as sender: slot
                        // 0 is the timestamp and slot k+1 holds the parameter with DatasetIndex k.
                        fake = new OGLChartingFakeDataCSV(GroupedVars, Assets);
                        fake.DataGenerated += delegate(object sender, EventArgs e) {
                            IncomingDemoDataHandler(sender as float[]);
                        };
                    }
                }
            }
            else
            {
                initialized = true;
            }

            // Refresh the sliding windows etc.
			Graphs.Reset(SessionID);

            // Replay runs on a worker thread so the UI can show the loading dialog; ReloadFromCSV
            // ignores the argument.
            if(viewsession)
            {
				ThreadStart ts = () => { ReloadFromCSV(1); };
                new Thread(ts).Start();
            }

            return true;
        }

		private void DongleFail()
		{
		}

        private void StartLogging()
        {
            // Two short packets that differ only in their second byte are sent in this order
            // before the memory definitions.
            byte[] packetOn = new byte[] {0xa8, 0x01};
            mi.SendData(packetOn);

            packetOn[1] = 0x02;
            mi.SendData(packetOn);

            // Template for one memory definition; bytes 2 to 7 are overwritten for each block and
            // the last byte is sent unchanged.
            byte[] memDef = new byte[] {0xa8, 0x04, 0x01, 0x00,
                                        0x00, 0x01, 0x01, 0x04, 0x64};

            for(int i = 0; i < GroupedVars.memoryMap.Count; i++)
            {
                // Byte 2 holds the block's position in memoryMap, bytes 3 to 6 the address in
                // BitConverter's machine byte order, and byte 7 the block length cast to a byte,
                // so only its low eight bits are sent.
                memDef[2] = (byte)i;
                byte[] Addy = BitConverter.GetBytes(GroupedVars.memoryMap[i].Address);
                memDef[3] = Addy[0];
                memDef[4] = Addy[1];
                memDef[5] = Addy[2];
                memDef[6] = Addy[3];
                memDef[7] = (byte)GroupedVars.memoryMap[i].Length;
                mi.SendData(memDef);
            }

            // Charts stay paused until this thread clears the flag; the log sequence then delivers
            // each packet to HandlePacketReceived.
            ThreadStart ts2 = () => {
                paused = false;
                logseq = new TALDANOLogSequence(mi);
                logseq.PacketReceived += HandlePacketReceived;
                mi.PerformSequence(logseq);
            };

            new Thread(ts2).Start();
        }

        /// <summary>
        /// Handler for new data packets
        /// </summary>
        /// <param name="b"></param>
        void HandlePacketReceived(byte[] b)
        {
            // pointer walks Dataset in the same block-then-parameter order InitGraphing used to
            // assign DatasetIndex.
            int pointer = 0;
            uint tstamp = TimeStampConvert.TimeStamp32LE(b, 1);

            // The first packet defines time zero, e.g. raw stamps 5000 then 5250 are charted at 0
            // and 250.
            if(timeZero == 0) {
                timeZero = tstamp;
                tstamp = 0;
            } else {
                tstamp -= timeZero;
            }

            // Values start after the 4-byte stamp read at byte 1, and each block's values follow
            // two skipped bytes, so the first block's first value sits at byte 7.
            int offset = 5;
            for(int i = 0; i < GroupedVars.memoryMap.Count; i++)
            {
                offset += 2;
                for(int j = 0; j < GroupedVars.memoryMap[i].Parameters.Count; j++)
                {
                    DBLoggingParameter p1 = GroupedVars.memoryMap[i].Parameters[j];
                    Dataset[pointer++] = LoggingConverters[p1.ConversionID].Convert(b, offset, p1);
                    offset += TimeStampConvert.GetVarLength(p1);

                    // If the next param doesn't follow this DataID tightly, jump accordingly
                    if (j < GroupedVars.memoryMap[i].Parameters.Count - 1)
                    {
                        // Example: p1 at address 0x100 with length 2 and the next at 0x104; offset
                        // advances 2, then 4 - 2 = 2, landing 4 bytes after p1's start.
                        offset += (int)(GroupedVars.memoryMap[i].Parameters[j+1].Address - p1.Address) - TimeStampConvert.GetVarLength(p1);
                    }
                }
            }

            // Every packet is appended to the CSV even while paused; only the chart update is
            // skipped.
            WriteDataset(Dataset, tstamp);
            if(!paused) {
                for(int j = 0; j < Graphs.Outputs.Count; j++) {
                    for(int i = 0; i < Graphs.Outputs[j].Parameters.Count; i++) {
                        // Series i of a chart belongs to that chart's i-th parameter, whose
                        // DatasetIndex picks the value.
                        Graphs.Outputs[j].MemManager.AddValue(i, 
                            new PointF(tstamp, (float)Dataset[Graphs.Outputs[j].Parameters[i].DatasetIndex]));
                    }
                    Graphs.Outputs[j].MemManager.CommitData();
                }
            }
        }

        void StopLogging()
        {
            byte[] packetOff = new byte[] {0xa8, 0x03, 0x00};
            mi.SendData(packetOff);
        }

        void PrepareDatasets(int total)
        {
            // Dataset must hold at least as many slots as the memory map has parameters, or the
            // decoding loop runs past its end.
            Dataset = new double[GroupedVars.paramCount];
            timeZero = 0;
        }

        public void InitGraphing(int sessionid)
        {
            // Viewing mode: the group is rebuilt from the binary file written alongside the
            // session.
            btnStart.Text = "Show";
            viewsession = true;

            SessionID = sessionid;

            InitGraphing(ReadParams(sessionid));
        }

        public void InitGraphing(LoggingGroup grp)
        {
            this.graphGroup = grp;
            GroupedVars = graphGroup.MemoryMap;

            // Ready the converters
            LoggingConverters = new Dictionary<string, LoggingConversion>();
            // Only the first conversion for each ConversionID is kept; later duplicates are
            // skipped.
            foreach(DBLoggingConversion c in graphGroup.Conversions)
            {
                if(!LoggingConverters.ContainsKey(c.ConversionID))
                {
                    LoggingConverters.Add(c.ConversionID, new LoggingConversion(c));
                }
            }

            Params = new List<GraphParameter>();

            int index = 0;

            for(int i = 0; i < GroupedVars.memoryMap.Count; i++)
            {
                for(int j = 0; j < GroupedVars.memoryMap[i].Parameters.Count; j++)
                {
                    // index counts across blocks, so DatasetIndex is the position in the flattened
                    // memory map, e.g. blocks of 3 and 2 parameters give 0 to 2, then 3 and 4.
                    Params.Add(new GraphParameter(GroupedVars.memoryMap[i].Parameters[j], i, j, index++));
                }
            }
            adapter = new LoggingListGraphAdapter(this, Params);
            lstVars.Adapter = adapter;

            // LoadAssignments refreshes adapter, so the adapter has to be set before this call.
            LoadAssignments();
        }

        void IncomingDemoDataHandler(float[] data)
        {
            float tstamp = data[0];

            // A zero timez means no reference yet, so the first demo stamp becomes time 0.
            if(timez == 0) {
                timez = tstamp;
                tstamp = 0;
            } else {
                tstamp -= timez;
            }

            for(int j = 0; j < Graphs.Outputs.Count; j++) {
                for(int i = 0; i < Graphs.Outputs[j].Parameters.Count; i++) {
                    Graphs.Outputs[j].MemManager.AddValue(i, 
                        new PointF(tstamp, data[Graphs.Outputs[j].Parameters[i].DatasetIndex + 1]));
                }
                Graphs.Outputs[j].MemManager.CommitData();
            }
        }

        void PrepareFileSystem(int sessionid)
        {
            // Any earlier file for this id is replaced. The header takes exactly five lines:
            // session, VIN with boxcode and version, date, time, and column names. ReloadFromCSV
            // skips those lines.
            string fref = Path.Combine(StorageHelper.GetApplicationPath(), @"session." + sessionid.ToString() + @".csv");
            if(File.Exists(fref))
            {
                File.Delete(fref);
            }

            string head = "Logging Session," + sessionid.ToString() + System.Environment.NewLine;
            head += "VIN, " + ma.VIN + @",";
            head += @"Boxcode," + ma.Boxcode + @","
                + @"S" + ma.Version + System.Environment.NewLine;
            head += @"Date," + DateTime.Now.ToShortDateString() + System.Environment.NewLine;
            head += @"Time," + DateTime.Now.ToShortTimeString() + System.Environment.NewLine;
            File.AppendAllText(fref, head);

            // Column k+1 is named after the parameter with DatasetIndex k, matching the value
            // order WriteDataset uses.
            string parameters = "timestamp(ms)";
            for(int i=0; i<Params.Count; i++)
            {
                parameters += @"," + ParamByDatasetIndex(i);
            }
            File.AppendAllText(fref, parameters + "\n");

            WriteParams(graphGroup, sessionid);
        }

        void WriteParams(LoggingGroup grp, int sessionid)
        {
            // The group is stored beside the CSV so a later viewer can rebuild the same Params and
            // converters through ReadParams.
            byte[] grpb = ConvHlp.ToByteArray(grp);
            File.WriteAllBytes(Path.Combine(StorageHelper.GetApplicationPath(), @"session.group." + sessionid.ToString() + @".bin"), grpb);
        }

        LoggingGroup ReadParams(int sessionid)
        {
            // Reads back the file WriteParams produced; File.Open throws if it does not exist.
            FileStream fs = File.Open(Path.Combine(StorageHelper.GetApplicationPath(), @"session.group." + sessionid.ToString() + @".bin"), FileMode.Open);
            BinaryFormatter bf = new BinaryFormatter();
            LoggingGroup group = (LoggingGroup)bf.Deserialize(fs);
            fs.Close();

            return group;
       }

        void WriteDataset(double[] ds, uint tstamp)
        {
            // The file is reopened and appended for every packet; invariant culture keeps '.' as
            // the decimal mark, so values never add commas to the row.
            string fref = Path.Combine(StorageHelper.GetApplicationPath(), @"session." + SessionID.ToString() + @".csv");
            string line = tstamp.ToString(CultureInfo.InvariantCulture);
            for(int i=0; i<ds.Length; i++)
            {
                line += @"," + ds[i].ToString(CultureInfo.InvariantCulture);
            }
            File.AppendAllText(fref, line + "\n");
        }

        void ReloadFromCSV(object state)
        {
			RunOnUiThread (() => {
				progressDialog = ProgressDialog.Show (this, "Please wait", "Loading data...", true);
			});
			
			paused = true;
            string filepath = Path.Combine(StorageHelper.GetApplicationPath(), @"session." + SessionID.ToString() + @".csv");
            OGLChartingMMSlidingWindow mem = Graphs.Outputs[0].MemManager;
			string line;
			int ctr = 0;
			// FileShare.ReadWrite lets the file be opened while another handle may still be
			// writing to it.
			StreamReader sr = new StreamReader(new FileStream (filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

			// DumpMode is set on both windows for the duration of the replay and cleared
			// afterwards.
			Graphs.Outputs[1].MemManager.DumpMode = mem.DumpMode = true;

			// Read CSV and fudge an "add value/commit data" event...
			while ((line = sr.ReadLine ()) != null) {
				string[] spl = line.Split (new char[] { ',' });
				// The first five lines are the header from PrepareFileSystem; each later row
				// starts with the timestamp, and the value for DatasetIndex k sits in column k+1.
				if (ctr > 4) {
					float xstamp = Convert.ToSingle (spl [0], CultureInfo.InvariantCulture);
					for (int j = 0; j < Graphs.Outputs.Count; j++) {
						for (int i = 0; i < Graphs.Outputs [j].Parameters.Count; i++) {
							Graphs.Outputs [j].MemManager.AddValue (i, 
								new PointF (xstamp, Convert.ToSingle (spl [Graphs.Outputs [j].Parameters [i].DatasetIndex + 1], CultureInfo.InvariantCulture)));
						}
						Graphs.Outputs [j].MemManager.CommitData ();
					}
				}
				ctr++;
			}
			sr.Close ();
			Graphs.Outputs[0].MemManager.DumpMode = Graphs.Outputs[1].MemManager.DumpMode = false;

			paused = false;
			// Dialog and axis calls are marshalled back to the UI thread.
			RunOnUiThread (() => {
				if (viewsession) {
					Graphs.UpdateAxis();
				}
				progressDialog.Hide();
				if (viewsession) {
					Graphs.UpdateAxis();
				}
			});
        }

        string ParamByDatasetIndex(int index)
        {
            // Linear search; returns null when no parameter has that index, which string
            // concatenation in the CSV header writes as an empty name.
            for(int i = 0; i < Params.Count; i++)
            {
                if(Params[i].DatasetIndex == index) return Params[i].Parameter.Description_Eng;
            }
            return null;
        }

        LoggingDatabase db = new LoggingDatabase();
        /// <summary>
        /// Save assignments to database
        /// </summary>
        void SaveAssignments()
        {
            // One assignment object is reused; on every save the chart ranges are set to automatic
            // with zero limits.
            if(assign == null) assign = new DBLoggingGroupAssignment();
            assign.GroupID = graphGroup.Group.LocalGroupID;
            assign.Graph1Auto = true;
            assign.Graph2Auto = true;
            assign.Graph1Min = 0;
            assign.Graph1Max = 0;
            assign.Graph2Min = 0;
            assign.Graph2Max = 0;
            string s = "";
            for(int i = 0; i < Params.Count; i++)
            {
                // The format is Name*state entries separated by '?', e.g. A*1?B*2 once the
                // trailing '?' is cut; state is the enum's integer value.
                s += Params[i].Parameter.Name + "*" + Convert.ToInt32(Params[i].State).ToString() + "?";
            }

            assign.Assignments = s.Substring(0, s.Length - 1);
            db.InsertOrUpdateAssignment(assign);

            System.Console.WriteLine("Saved assignments: " + assign.Assignments);

            // Reloading replaces assign with the stored row and applies it to Params again.
            LoadAssignments();
        }

        void LoadAssignments()
        {
            List<DBLoggingGroupAssignment> assigns = db.GetAssignments(graphGroup.Group.LocalGroupID);
            // With nothing stored, assign is cleared and each State keeps its current value.
            if(assigns == null || assigns.Count == 0)
            {
                assign = null;
                return;
            }

            System.Console.WriteLine("Loaded " + assigns.Count + " assignments");

            // Only the first stored row is used.
            assign = assigns[0];

            string[] spl = assign.Assignments.Split(new char[] { '?' });
            for(int i=0; i < Params.Count; i++)
            {
                for (int j=0; j<spl.Length; j++)
                {
                    // A parameter missing from the string keeps its State; if a name appears
                    // twice, the later entry wins.
                    if(spl[j].Split(new char[] { '*' })[0] == Params[i].Parameter.Name)
                    {
                        Params[i].State = (CellAssigned)Convert.ToInt32(spl[j].Split(new char[] { '*' })[1]);
                    }
                }
            }

            adapter.NotifyDataSetChanged();
        }

        void AllUnassignedTo(CellAssigned state)
        {
            AlertDialog dialog = new AlertDialog.Builder(this).Create();
            dialog.SetTitle("Assign parameters");
            // The graph number shown is the enum value plus one.
            dialog.SetMessage("Assign all unassigned parameters to graph " + 
                ((int)(state + 1)).ToString() + "?");
            dialog.SetCancelable(false);
            dialog.SetButton("Yes", delegate(
                object s, DialogClickEventArgs ev)
            {
                foreach(GraphParameter p in Params) {
                    if(p.State == CellAssigned.No) p.State = state;
                }
                adapter.NotifyDataSetChanged();
            });
            dialog.SetButton2("No", delegate(
                object s, DialogClickEventArgs ev)
            {
            });
            dialog.Show();
        }

        void SplitInHalf()
        {
            AlertDialog dialog = new AlertDialog.Builder(this).Create();
            dialog.SetTitle("Split parameters");
            dialog.SetMessage("Split all parameters (both assigned and unassigned) 50/50 between two graphs?");
            dialog.SetCancelable(false);
            dialog.SetButton("Yes", delegate(
                object s, DialogClickEventArgs ev)
            {
                // Example with 5 parameters: mid is 2, so indices 0 and 1 go to Graph2 and indices
                // 2 to 4 go to Graph1.
                int mid = Params.Count / 2;
                for(int i = 0; i < Params.Count; i++) {
                    if(i >= mid) Params[i].State = CellAssigned.Graph1;
                    else Params[i].State = CellAssigned.Graph2;
                }
                adapter.NotifyDataSetChanged();
            });
            dialog.SetButton2("No", delegate(
                object s, DialogClickEventArgs ev)
            {
            });
            dialog.Show();
        }

        /// <summary>
        /// Resizes the two chart layouts when the splitter is dragged; deriving from
        /// Java.Lang.Object lets this C# class implement the Java listener interface.
        /// </summary>
        public class DragGestures : Java.Lang.Object, GestureDetector.IOnGestureListener
        {
            ImageView Splitter;
            RelativeLayout OGL1;
            RelativeLayout OGL2;
            public DragGestures(ImageView splitter, RelativeLayout graph1, RelativeLayout graph2)
            {
                Splitter = splitter;
                OGL1 = graph1;
                OGL2 = graph2;
            }

            public bool OnDown(MotionEvent e)
            {
                return true;
            }

            public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                return true;
            }

            public void OnLongPress(MotionEvent e)
            {
            }

            public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
            {
                // A 1280-pixel drag moves one weight unit; distanceY is the previous position
                // minus the current one, so dragging down makes d negative and the top chart
                // grows.
                float d = distanceY / 1280;
                LinearLayout.LayoutParams parms = (LinearLayout.LayoutParams)OGL1.LayoutParameters;
                // The top chart's weight is kept between 0.25 and 0.6; a step that would leave
                // that range is ignored, e.g. 0.58 with d = -0.05 changes nothing.
                if (parms.Weight - d >= .25 && parms.Weight - d <= .6)
                {
                    float gr1 = parms.Weight - d;
                    // The bottom chart gains exactly what the top one loses, so their combined
                    // weight stays constant.
                    float gr2 = ((LinearLayout.LayoutParams)OGL2.LayoutParameters).Weight + d;

                    OGL1.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                        0, gr1);
                    OGL2.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                        0, gr2);

                    // The splitter keeps a fixed weight of 0.04.
                    Splitter.LayoutParameters = new LinearLayout.LayoutParams(
                        LinearLayout.LayoutParams.MatchParent, 0, 0.04f);
                }
                return true;
            }

            public void OnShowPress(MotionEvent e)
            {
            }

            public bool OnSingleTapUp(MotionEvent e)
            {
                return true;
            }
        }
    }
}
