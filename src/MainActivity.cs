/*
 * Hosts a five-tab pager with a custom action bar and manages a Bluetooth link to a dongle. The
 * action bar holds a status button whose background goes red, connecting or green, plus one button
 * per tab. On start a wrapper object is created and, after a 5 s wait on a background thread,
 * Connect either opens a device picker or runs a connection sequence. Sequence completions chain
 * through ProcessConnect, GetDTCs, ProcessDTCs, RunUpdates and ProcessUpdates, each changing the
 * wrapper's status and the button. Pulling down past the top of a tab's list fills two progress
 * bars and reloads that tab. The tab's ReloadFinished event then clears the static reloading flag
 * and hides the bars.
 */
using System;
using System.IO;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;
using Android.Content.PM;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using Android.Graphics.Drawables;
using Android.Graphics;
using RowTg.EasyPagerAdapter;
using Android.Views;
using Android.Animation;
using System.Threading;
using ValdeNo_Common;
using System.Collections.Generic;

namespace WelteLin
{
	
	[Activity(Label = "TALDANO Mobile", MainLauncher = true, Theme = "@style/Theme.AppCompat", ConfigurationChanges = ConfigChanges.ScreenLayout | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
	public class MainActivity : ActionBarActivity
	{
		/// <summary>
		/// Stays true until the Home, EMCS, Logging or Fault Codes tab first raises ReloadFinished.
		/// Until then the Dealers tab's ReloadFinished does not hide the pull-down indicator.
		/// </summary>
		private bool initreloading = true;
		/// <summary>
		/// Decides whether a successful DTC read in ProcessDTCs goes on to RunUpdates. GetDTCs sets
		/// it from its argument, and the re-read after clearing codes sets it to false.
		/// </summary>
		private bool update_after_dtc = true;
		public HomeTabFragment hometab;
		public DTCTabFragment dtctab;
		public EMCSTabFragment emcstab;
		public LoggingTabFragment loggingtab;
		static List<TabContentFragment> screens = new List<TabContentFragment>();
		/// <summary>
		/// Static, so it is shared by every instance of this activity. While true, overscroll
		/// events are ignored and HideSwipeDown does nothing. A tab's ReloadFinished handler clears
		/// it.
		/// </summary>
		static bool reloading = false;

		/// <summary>
		/// Null until StartConnecting runs, and replaced on each call to it. It is set back to null
		/// when Bluetooth is unavailable or the user declines to reconnect.
		/// </summary>
		public APRMIWrapper mi;

		private const int REQUEST_CONNECT_DEVICE = 1;
		private const int REQUEST_ENABLE_BT = 2;

		/// <summary>
		/// Set only by a RESULT_OK connection result. Connect, RESULT_FAIL and RESULT_LOST clear
		/// it, so the properties below return null or false whenever no connection has succeeded.
		/// </summary>
		private APRMISequenceResult ConnectResults;

		/// <summary>
		/// Casts the "VIN" entry of the last successful connection result to a string, or gives
		/// null if there is none.
		/// </summary>
		public String VIN {
			get {
				if (ConnectResults != null) {
					return (String)ConnectResults.Data ["VIN"];
				} else {
					return null;
				}
			}
		}

		public String Boxcode {
			get {
				if (ConnectResults != null) {
					return (String)ConnectResults.Data ["Boxcode"];
				} else {
					return null;
				}
			}
		}

		public String Version {
			get {
				if (ConnectResults != null) {
					return (String)ConnectResults.Data ["Version"];
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// True only when the "Bound" entry is exactly the string "True". Any other value, or no
		/// result, gives false.
		/// </summary>
		public bool IsBound {
			get {
				if (ConnectResults != null) {
					return ((String)ConnectResults.Data ["Bound"] == "True");
				}
				return false;
			}
		}

		public bool IsAtHome {
			get {
				if (ConnectResults != null) {
					return ((String)ConnectResults.Data ["AtHome"] == "True");
				}
				return false;
			}
		}

		/// <summary>
		/// Null until the first successful DTC read. Callers show "FAULT CODES NOT READY" in that
		/// case and still pass the null to dtctab.LoadDTC.
		/// </summary>
		public List<DiagnosticTroubleCode> DTCCodes;

		public Button CommsButton;
		public Button SecurityButton;
		public Button AddButton;
		public Button RefreshButton;

		Android.Support.V7.App.ActionBar.LayoutParams CommsButtonLayoutParams;

		LinearLayout loadingBars;
		ProgressBar pbReload;
		ProgressBar bar1;
		ProgressBar bar2;
		TextView swipeText;
		/// <summary>
		/// True while the pull-down indicator is shown. It keeps ShowSwipeDown from setting up
		/// again until HideSwipeDown's animation ends and clears it.
		/// </summary>
		bool setup;

		/// <summary>
		/// Running pull distance, copied into the Progress of both bars.
		/// </summary>
		int accumulatedDeltaY;

        /// <summary>
        /// Path of the text file that ExportAndSend copies into the document the user picks.
        /// </summary>
        public string origPath = "";

		ObjectAnimator bar1Fade;
		ObjectAnimator bar2Fade;

		Android.Support.V7.App.ActionBar bar;
		public static TabContentFragment currFragment;
		ViewPager pager;

		public static int WRITE_REQUEST_CODE = 43;

        /// <summary>
        /// Null until the user picks a device in DeviceList. After that, Connect skips the picker
        /// and connects to this address directly.
        /// </summary>
        string address;

		/// <summary>
		/// Builds the UI in order: permissions, transparent overlay action bar, five fragments and
		/// their events, pager tabs, custom action bar buttons, then the progress bars. Connecting
		/// starts later, in OnStart.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			RequestWindowFeature(WindowFeatures.ActionBarOverlay);
			SetContentView(Resource.Layout.Main);

            // If any one of the four permissions is missing, all four are requested together. The
            // answer arrives in OnRequestPermissionsResult.
            if ((PackageManager.CheckPermission("android.permission.READ_EXTERNAL_STORAGE", this.PackageName) != Permission.Granted) ||
                (PackageManager.CheckPermission("android.permission.WRITE_EXTERNAL_STORAGE", this.PackageName) != Permission.Granted) ||
                (PackageManager.CheckPermission("android.permission.ACCESS_COARSE_LOCATION", this.PackageName) != Permission.Granted) ||
                (PackageManager.CheckPermission("android.permission.ACCESS_FINE_LOCATION", this.PackageName) != Permission.Granted))
            {
                string[] perms = new string[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE", "android.permission.ACCESS_COARSE_LOCATION", "android.permission.ACCESS_FINE_LOCATION" };
                RequestPermissions(perms, 1);
            }
            RequestedOrientation = ScreenOrientation.SensorPortrait;
            ValdeNo_Common.Log.Init();


            bar = SupportActionBar;
			bar.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

			
			pager = FindViewById<ViewPager>(Resource.Id.pager);
			// With five pages, a limit of 5 keeps every tab's fragment alive while the user moves
			// between pages.
			pager.OffscreenPageLimit = 5;

			var adapter = new TALDANOFragmentPagerAdapter(this.SupportFragmentManager);
			hometab = new HomeTabFragment ("Home",this);

			// Clearing both flags before calling HideSwipeDown matters, because HideSwipeDown does
			// nothing while reloading is true.
			hometab.ReloadFinished += delegate {
				initreloading = false;
				reloading = false;
				HideSwipeDown ();
			};

			emcstab = new EMCSTabFragment ("EMCS",mi,this);
// add the event listener for when the list is available
			emcstab.ListReady += delegate(OverscrollListView lst) {
				SetupList(lst);
			};
			emcstab.ReloadFinished += delegate {
				initreloading = false;
				reloading = false;
				HideSwipeDown ();
			};

            loggingtab = new LoggingTabFragment("Logging",this);
			loggingtab.ReloadFinished += delegate {
				initreloading = false;
				reloading = false;
				HideSwipeDown ();
			};

			dtctab = new DTCTabFragment ("Fault Codes", this);
			dtctab.ReloadFinished += delegate {
				initreloading = false;
				reloading = false;
				HideSwipeDown ();
			};

			var dealerstab = new DealerTabFragment ("Dealers");
			dealerstab.ListReady += delegate(OverscrollListView lst) {
				SetupList(lst);
			};

			// The Dealers tab ends a reload only after some other tab has finished its first
			// reload. Before that, its completion leaves the indicator in place.
			dealerstab.ReloadFinished += delegate {
				if (!initreloading) {
					reloading = false;
					HideSwipeDown ();
				}
			};

			// The order added here sets page positions 0 to 4. It must match the tab order below
			// and the index given to SwitchTo. SetupList uses the selected tab's position to find
			// the fragment to reload.
			adapter.AddFragment (hometab);
			adapter.AddFragment (emcstab);
			adapter.AddFragment (loggingtab);
			adapter.AddFragment (dtctab);
			adapter.AddFragment (dealerstab);
			pager.Adapter = adapter;

			// Each page event sets all three action bar buttons, so only the button for the
			// visible page shows. It also keeps emcstab.Selected true only on the EMCS page.
			var pagerListener = new ViewPageListenerForActionBar (ActionBar);

			pagerListener.DTCPageSelected += (sender, e) => {
				emcstab.Selected = false;
				// Opening the Fault Codes page asks the tab to check for DTC updates every time it
				// is selected.
				dtctab.CheckDTCUpdates();
				SecurityButton.Visibility = ViewStates.Gone;
				AddButton.Visibility = ViewStates.Gone;
				RefreshButton.Visibility = ViewStates.Visible;
            };

			pagerListener.EMCSPageSelected += (sender, e) => {
				emcstab.Selected = true;
				SecurityButton.Visibility = ViewStates.Visible;
				AddButton.Visibility = ViewStates.Gone;
				RefreshButton.Visibility = ViewStates.Gone;
				emcstab.UpdateUI();
            };

			pagerListener.LogPageSelected += (sender, e) => {
				emcstab.Selected = false;
				SecurityButton.Visibility = ViewStates.Gone;
				AddButton.Visibility = ViewStates.Visible;
				RefreshButton.Visibility = ViewStates.Gone;
            };

            pagerListener.OtherPageSelected += (sender, e) => {
				emcstab.Selected = false;
				AddButton.Visibility = ViewStates.Gone;
				SecurityButton.Visibility = ViewStates.Gone;
				RefreshButton.Visibility = ViewStates.Gone;
            };
			pager.AddOnPageChangeListener (pagerListener);

			//add five tabs into actionbar
			ActionBar.AddTab(pager.GetViewPageTab(ActionBar, "Home").SetIcon(Resources.GetDrawable(Resource.Drawable.HomeIcon)));
			ActionBar.AddTab(pager.GetViewPageTab(ActionBar, "EMCS").SetIcon(Resources.GetDrawable(Resource.Drawable.EMCSicon)));
			ActionBar.AddTab(pager.GetViewPageTab(ActionBar, "Logging").SetIcon(Resources.GetDrawable(Resource.Drawable.LoggingIcon)));
			ActionBar.AddTab(pager.GetViewPageTab(ActionBar, "Fault Codes").SetIcon(Resources.GetDrawable(Resource.Drawable.FaultIcon)));
			ActionBar.AddTab(pager.GetViewPageTab(ActionBar, "Dealers").SetIcon(Resources.GetDrawable(Resource.Drawable.DealerIcon)));
				
			View mView = LayoutInflater.Inflate(Resource.Layout.ActionBarView, null);
			CommsButton = mView.FindViewById<Button>(Resource.Id.commsButton);
            CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
			CommsButtonLayoutParams = new Android.Support.V7.App.ActionBar.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			// The next line clears the vertical gravity bits and ORs in Center, so the custom view
			// is centred.
			CommsButtonLayoutParams.Gravity = -3;
			CommsButtonLayoutParams.Gravity = CommsButtonLayoutParams.Gravity & ~(int)Android.Views.GravityFlags.VerticalGravityMask | (int)Android.Views.GravityFlags.Center;
			bar.SetCustomView(mView, CommsButtonLayoutParams);

			CommsButton.Click += HandleCommButtonClick;
			AddButton = mView.FindViewById<Button>(Resource.Id.addButton);
			SecurityButton = mView.FindViewById<Button>(Resource.Id.securityButton);
			RefreshButton = mView.FindViewById<Button>(Resource.Id.refreshButton);
			// All three page buttons start hidden, because the first page, Home, uses none of
			// them.
			RefreshButton.Visibility = AddButton.Visibility = SecurityButton.Visibility = ViewStates.Gone;
			AddButton.Click += ((object sender, EventArgs e) => {
				loggingtab.AddGroup();
			});
			SecurityButton.Click += ((object sender, EventArgs e) => {
				emcstab.SecurityTapped();
			});
			RefreshButton.Click += ((object sender, EventArgs e) => {
				dtctab.ReloadDefs();
			});

			//custom actionbar
			bar.SetDisplayShowTitleEnabled(false);
			bar.SetDisplayUseLogoEnabled(true);
			bar.SetDisplayShowCustomEnabled(true);
			bar.NavigationMode = Android.Support.V7.App.ActionBar.NavigationModeTabs;
			var options = bar.DisplayOptions;

			loadingBars = FindViewById<LinearLayout>(Resource.Id.loadingBars);
			pbReload = FindViewById<ProgressBar>(Resource.Id.pbReload);

			bar1 = FindViewById<ProgressBar>(Resource.Id.bar1);
			bar2 = FindViewById<ProgressBar>(Resource.Id.bar2);
			swipeText = FindViewById<TextView>(Resource.Id.SwipeText);
			// Replaces the background layer of each bar with a transparent colour, so only the
			// progress fill can be seen.
			foreach (ProgressBar x in new ProgressBar[] { bar1, bar2 })
			{
				LayerDrawable background = x.ProgressDrawable as LayerDrawable;
				if (background != null)
				{
					background.SetDrawableByLayerId(Android.Resource.Id.Background, new ColorDrawable(Color.Transparent));
				}
			}

			if (bar1Fade != null)
			{
				bar1Fade.Cancel();
				bar1Fade = null;
			}
			if (bar2Fade != null)
			{
				bar2Fade.Cancel();
				bar2Fade = null;
			}

		}

		/// <summary>
		/// The grant results are not checked. Logging is started again whatever the user chose.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			ValdeNo_Common.Log.Init();
		}

        public void RefreshLoggingTab()
        {
            loggingtab.RefreshData();
        }

        /// <summary>
        /// The tab index follows the AddFragment order: 0 Home, 1 EMCS, 2 Logging, 3 Fault Codes, 4
        /// Dealers.
        /// </summary>
        public void SwitchTo(int tab)
        {
            pager.CurrentItem = tab;
        }

		/// <summary>
		/// With no wrapper or a disconnected one, it asks whether to reconnect. "No" stops and
		/// drops the wrapper. Connected or Connecting shows a wait message, and Validated shows the
		/// stored connection details. Any other status shows nothing.
		/// </summary>
		void HandleCommButtonClick(object sender, EventArgs e){
			if (mi == null || mi.Status == APRMIWrapper.ConnectionStatus.Disconnected) {
                var alert = new Android.App.AlertDialog.Builder(this).Create();
                alert.SetTitle ("TALDANO Mobile Dongle Status");
                alert.SetMessage ("Dongle is offline" + System.Environment.NewLine + System.Environment.NewLine + "Reconnect?");
                alert.SetCancelable(false);
				alert.SetButton ("Yes", (s, ev) => {
					StartConnecting();
				});
				alert.SetButton2 ("No", (s, ev) => {
					if (mi != null) {
						mi.Stop ();
						mi = null;
					}
				});
				alert.Show ();
			} else {
				if (mi.Status == APRMIWrapper.ConnectionStatus.Connected || mi.Status == APRMIWrapper.ConnectionStatus.Connecting) {
					new TALDANOAlertDialog("TALDANO Mobile Dongle Status", "Communicating with dongle. It can take up to couple minutes, please wait", this);
				} else if (mi.Status == APRMIWrapper.ConnectionStatus.Validated) {
					// For example, a bound dongle at home ends the message with "Bound, At home".
					// An unbound one not at home ends with "Unknown Car".
					new TALDANOAlertDialog ("TALDANO Mobile Dongle Status", "Dongle online" + System.Environment.NewLine +
						"VIN: " + VIN + System.Environment.NewLine +
						"Boxcode: " + Boxcode + " S" + Version + System.Environment.NewLine +
						(IsBound ? "Bound, " : "") + (IsAtHome ? "At home" : "Unknown Car"), this);
				}
			}
		}

		/// <summary>
		/// Stops any previous wrapper first, so at most one is live. When Bluetooth is missing, mi
		/// becomes null and the delayed Connect does nothing. When Bluetooth is disabled, it
		/// returns before starting the delayed thread.
		/// </summary>
		void StartConnecting() {
			if (mi != null) {
				mi.Stop ();
				mi = null;
			}
				mi = new APRMIWrapper (this);
				// The lost-connection handler turns the button red by posting to the UI thread.
				mi.ConnectionLost += () => {
					RunOnUiThread(() => 
						{
                    CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
						});
				};
                if (!mi.IsBTAvailable)
                {
                    new TALDANOAlertDialog("No Bluetooth", "Bluetooth is not available on this device. To experience TALDANO Mobile in full you need a Bluetooth-capable device", this);
                    mi = null;
                }
                else if (mi.isBTEnabled)
                {
                    mi.Init();
                }
                else
                {
                    new TALDANOAlertDialog("Bluetooth not enabled", "Bluetooth is not enabled on this device. Please enable Bluetooth in your device settings and restart TALDANO Mobile", this);
                    return;
                }

				// Waits 5 s on a background thread so the UI thread is not blocked, then calls
				// Connect.
				new Thread(new ThreadStart (() => {
					Thread.Sleep(5000);
					Connect();
				})).Start();
		}
        /// <summary>
        /// Starts connecting every time the activity becomes visible without a live connection,
        /// including the first launch.
        /// </summary>
        protected override void OnStart()
		{
			base.OnStart();
			if ((mi == null) || !mi.IsConnected()) {
				StartConnecting();
			}
		}
	
		protected override void OnPause()
		{
			base.OnPause();
		}

		/// <summary>
		/// Stops the wrapper, if one exists, when the activity is destroyed.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (mi != null)
				mi.Stop();
		}

		/// <summary>
		/// Back asks for confirmation and finishes the activity only on "Yes".
		/// </summary>
		public override void OnBackPressed ()
		{
			var alert = new Android.App.AlertDialog.Builder(this).Create();
			alert.SetTitle("TALDANO Mobile");
            alert.SetCancelable(false);
			alert.SetMessage ("Do you want to quit TALDANO Mobile?");
			alert.SetButton ("Yes", (s, ev) => {
				this.Finish();
			});
			alert.SetButton2 ("No", (s, ev) => {
				//close dialog
			});
			alert.Show ();
		}

		/// <summary>
		/// Each overscroll adds the pull, scaled down by 1.5 and with its sign flipped, to the
		/// running total. For example, deltaY −30 adds 20. When bar1 reaches Max, reloading is set
		/// and the fragment at the selected tab's position is told to Reload. The swipe text is
		/// then replaced by the spinner.
		/// </summary>
		public void SetupList (OverscrollListView list) {

			list.OverScrolled += delegate(int deltaY) {
				if (!reloading) {
					ShowSwipeDown ();
					accumulatedDeltaY += (int)(-deltaY / 1.5f); //dampen the linear scrolling a bit
					bar1.Progress = bar2.Progress = accumulatedDeltaY;
					// A pull brought back to exactly zero hides the indicator again.
					if (accumulatedDeltaY == 0) {
						HideSwipeDown ();
					}
					// ProgressBar clamps Progress to Max, so this fires once the total reaches or
					// passes Max.
					if (bar1.Progress == bar1.Max) {
						reloading = true;
						((TabContentFragment)(((TALDANOFragmentPagerAdapter)pager.Adapter).GetItem(ActionBar.SelectedTab.Position))).Reload();
						swipeText.Visibility = Android.Views.ViewStates.Invisible;
						pbReload.Visibility = Android.Views.ViewStates.Visible;
					}
				}
			};

			list.OverScrollCanceled += delegate {HideSwipeDown ();};
		}
			
		/// <summary>
		/// Runs its setup once per gesture. It hides the action bar and cancels any running fade,
		/// then shows the bars. The swipe text starts above the screen by the action bar height
		/// plus its own height plus 4 and slides down to 0 after 50 ms. The pull total is reset to
		/// 0.
		/// </summary>
		public void ShowSwipeDown()
		{
			if (!setup) {
				swipeText.Visibility = ViewStates.Visible;
				pbReload.Visibility = ViewStates.Invisible;
				bar.Hide ();

				if (bar1Fade != null)
				{
					bar1Fade.Cancel();
					bar1Fade = null;
				}
				if (bar2Fade != null)
				{
					bar2Fade.Cancel();
					bar2Fade = null;
				}
				loadingBars.Visibility = ViewStates.Visible;
				swipeText.TranslationY = -(ActionBar.Height + swipeText.Height + 4);

				swipeText.Visibility = ViewStates.Visible;
				swipeText.Animate().TranslationY(0.0f).SetStartDelay(50).Start();

				accumulatedDeltaY = 0;
				setup = true;
			}
		}

		/// <summary>
		/// Animates both bars back to 0 over 250 ms. When bar2's animation ends, the bars are
		/// hidden, the action bar returns and setup is cleared so the next pull can set up again.
		/// While reloading it does nothing, so the spinner stays until ReloadFinished.
		/// </summary>
		public void HideSwipeDown()
		{
			if (!reloading) {
				swipeText.Visibility = ViewStates.Invisible;
				pbReload.Visibility = ViewStates.Invisible;
				bar1Fade = ObjectAnimator.OfInt (bar1, "progress", bar1.Progress, 0);
				bar1Fade.SetDuration (250);
				bar1Fade.Start ();
				bar2Fade = ObjectAnimator.OfInt (bar2, "progress", bar2.Progress, 0);
				bar2Fade.SetDuration (250);
				bar2Fade.Start ();
				bar2Fade.AnimationEnd += ((object sender, EventArgs e) => {
					loadingBars.Visibility = ViewStates.Gone;
					bar.Show ();
					setup = false;
				});
			}
		}

		/// <summary>
		/// Shows the reload state as if a pull had completed. It sets reloading, shows the bars and
		/// the spinner instead of the swipe text, and relies on a later ReloadFinished to hide
		/// them.
		/// </summary>
		public void ReloadAction()
		{
			reloading = true;
			swipeText.Visibility = ViewStates.Visible;
			pbReload.Visibility = ViewStates.Invisible;
			bar.Hide ();


			loadingBars.Visibility = ViewStates.Visible;
			swipeText.TranslationY = -(ActionBar.Height + swipeText.Height + 4);

			swipeText.Visibility = ViewStates.Visible;
			swipeText.Animate().TranslationY(0.0f).SetStartDelay(50).Start();

			accumulatedDeltaY = 0;
			setup = true;
			swipeText.Visibility = ViewStates.Invisible;
			pbReload.Visibility = ViewStates.Visible;
		}

        /// <summary>
        /// Only acts when a wrapper exists and Bluetooth is available. It resets the status to
        /// Disconnected and clears earlier results. Without an address it opens DeviceList, and the
        /// answer comes back in OnActivityResult. Otherwise it runs the connection sequence on a
        /// new thread and passes the result to ProcessConnect.
        /// </summary>
        public void Connect()
        {
            if (mi != null && mi.IsBTAvailable)
            {
                if (mi.isBTEnabled)
                {
                    mi.Status = APRMIWrapper.ConnectionStatus.Disconnected;
                    ConnectResults = null;
                    if (address == null)
                    {
                        Intent serverIntent = new Intent(this, typeof(DeviceList));
                        StartActivityForResult(serverIntent, REQUEST_CONNECT_DEVICE);
                    }
                    else
                    {
                        TALDANOConnectionSequence cseq = new TALDANOConnectionSequence(mi);
                        cseq.onSequenceComplete += (APRMISequenceResult result) =>
                        {
                            ProcessConnect(result);
                        };
                        mi.DeviceAddress = address;
                        new Thread(new ThreadStart(delegate
                        {
                            mi.PerformSequence(cseq);
                        })).Start();
                    }
                }
                else
                {
                    new TALDANOAlertDialog("Bluetooth", "Bluetooth is disabled on this device. Please enable Bluetooth to connect to dongle.", this);
                }
            }
        }

        /// <summary>
        /// RESULT_FAIL schedules another Connect after 1 s, so attempts repeat until some other
        /// result arrives. RESULT_LOST only turns the button red. RESULT_OK keeps the result and
        /// checks the "AtHome" and "Bound" entries before reading fault codes.
        /// </summary>
        void ProcessConnect(APRMISequenceResult result)
        {
            switch (result.Result)
            {
                case APRMISequenceResult.SequenceResult.RESULT_FAIL:
                    CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
                    ConnectResults = null;
                    new Thread(new ThreadStart(delegate
                    {
                        Thread.Sleep(1000);
                        Connect();
                    })).Start();
                    break;
                case APRMISequenceResult.SequenceResult.RESULT_LOST:
                    CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
                    ConnectResults = null;
                    break;
                case APRMISequenceResult.SequenceResult.RESULT_OK:
                    //render dongle status dialog
                    ConnectResults = result;
                    // Only the exact string "False" counts as not at home. Any other value takes
                    // the branch that reads fault codes straight away.
                    if ((String)result.Data["AtHome"] == "False")
                    {
                        // Not at home and already bound means the wrapper is stopped. If it is
                        // unbound, the user is asked whether to bind.
                        if ((String)result.Data["Bound"] == "True")
                        {
                            new TALDANOAlertDialog("Unable to Operate", "Dongle Bound to another car", this);
                            mi.Stop();
                        }
                        else
                        {
                            var alert = new Android.App.AlertDialog.Builder(this).Create();
                            alert.SetTitle("Dongle Unbound");
                            alert.SetMessage("Would you like to bind your dongle to this car?" + System.Environment.NewLine + " WARNING: CANNOT UNDO BINDING");
                            alert.SetButton("Yes", (s, ev) =>
                            {
                                // "Yes" sends this fixed two-byte command and then starts the
                                // first DTC read, which also runs updates.
                                byte[] d = new byte[2];
                                d[0] = 0xE6;
                                d[1] = 0x01;
                                mi.SendData(d);
                                GetDTCs(true);
                            });
                            alert.SetButton2("No", (s, ev) =>
                            {
                                new TALDANOAlertDialog("Unable to Operate", "Dongle Bound to another car", this);
                                mi.Stop();
                            });
                            alert.Show();

                        }
                    }
                    else
                    {
                        mi.Status = APRMIWrapper.ConnectionStatus.Connecting;
                        CommsButton.SetBackgroundResource(Resource.Drawable.redbutton_connecting);
                        GetDTCs(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// With init true, the status becomes Connected, the button shows connecting, and a
        /// successful read goes on to RunUpdates. The read runs on a new thread. With no
        /// connection, it shows a summary of the cached codes and warns.
        /// </summary>
        public void GetDTCs(bool init)
        {
            if (mi.IsConnected())
            {
                update_after_dtc = init;
                if (update_after_dtc)
                {
                    mi.Status = APRMIWrapper.ConnectionStatus.Connected;
                    CommsButton.SetBackgroundResource(Resource.Drawable.redbutton_connecting);
                }
                new Thread(new ThreadStart(delegate
                {
                    APRDTCSequence seq = new APRDTCSequence(mi, APRDTCSequence.DTCRequest.RequestCodes);
                    seq.onSequenceComplete += (APRMISequenceResult result) =>
                    {
                        ProcessDTCs(result);
                    };
                    mi.PerformSequence(seq);
                })).Start();
            }
            else
            {
                if (DTCCodes == null)
                {
                    hometab.SetDTCText("FAULT CODES NOT READY");
                }
                else
                {
                    if (DTCCodes.Count == 0)
                    {
                        hometab.SetDTCText("NO FAULTS");
                    }
                    else
                    {
                        // For example, three cached codes show "3" and "FAULTS" on two lines.
                        hometab.SetDTCText(DTCCodes.Count.ToString() + "\nFAULTS");
                    }
                }
                dtctab.LoadDTC(DTCCodes);
                CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
                new TALDANOAlertDialog("Dongle not connected", "Please connect your device to dongle to refresh fault codes from car", this);
            }
        }

        /// <summary>
        /// RESULT_FAIL and RESULT_LOST keep the previous DTCCodes and show their summary. RESULT_OK
        /// builds a new list from every result entry whose key starts with "DTC".
        /// </summary>
        void ProcessDTCs(APRMISequenceResult result)
        {
            switch (result.Result)
            {
                case APRMISequenceResult.SequenceResult.RESULT_FAIL:
                case APRMISequenceResult.SequenceResult.RESULT_LOST:
                    CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
                    if (DTCCodes == null)
                    {
                        hometab.SetDTCText("FAULT CODES NOT READY");
                    }
                    else
                    {
                        if (DTCCodes.Count == 0)
                        {
                            hometab.SetDTCText("NO FAULTS");
                        }
                        else
                        {
                            hometab.SetDTCText(DTCCodes.Count.ToString() + "\nFAULTS");
                        }
                    }
                    dtctab.LoadDTC(DTCCodes);
                    new TALDANOAlertDialog("Dongle not connected", "Please connect your device to dongle to refresh fault codes from car", this);
                    break;
                case APRMISequenceResult.SequenceResult.RESULT_OK:
                    DTCCodes = new List<DiagnosticTroubleCode>();
                    foreach (String k in result.Data.Keys)
                    {
                        if (k.StartsWith("DTC"))
                        {
                            DTCCodes.Add((DiagnosticTroubleCode)result.Data[k]);
                        }
                    }
                    if (DTCCodes.Count == 0)
                    {
                        hometab.SetDTCText("NO FAULTS");
                    }
                    else
                    {
                        hometab.SetDTCText(DTCCodes.Count.ToString() + "\nFAULTS");
                    }
                    dtctab.LoadDTC(DTCCodes);
                    // Updates run only after a read started with init true.
                    if (update_after_dtc)
                    {
                        update_after_dtc = true;
                        RunUpdates();
                    }
                    break;
            }
        }

        /// <summary>
        /// Needs a live connection. It marks the wrapper Connected, shows the connecting button,
        /// and runs the update sequence on a new thread.
        /// </summary>
        public void RunUpdates()
        {
            if (mi.IsConnected())
            {
                mi.Status = APRMIWrapper.ConnectionStatus.Connected;
                CommsButton.SetBackgroundResource(Resource.Drawable.redbutton_connecting);
                new Thread(new ThreadStart(delegate
                {
                    TALDANOUpdateSequence seq = new TALDANOUpdateSequence(mi, this);
                    seq.onSequenceComplete += (APRMISequenceResult result) =>
                    {
                        ProcessUpdates(result);
                    };
                    mi.PerformSequence(seq);
                })).Start();
            }
            else
            {
                CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
            }
        }

        /// <summary>
        /// Button and status changes are posted to the UI thread. On RESULT_OK the status becomes
        /// Validated, the button turns green and the logging tab refreshes. EMCS then starts after
        /// 3 s on its own thread, so the wait does not block the UI.
        /// </summary>
        void ProcessUpdates(APRMISequenceResult result)
        {
            switch (result.Result)
            {
                case APRMISequenceResult.SequenceResult.RESULT_FAIL:
                case APRMISequenceResult.SequenceResult.RESULT_LOST:
                    RunOnUiThread(() =>
                    {
                        CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
                    });
                    break;
                case APRMISequenceResult.SequenceResult.RESULT_OK:
                    RunOnUiThread(() =>
                    {
                        mi.Status = APRMIWrapper.ConnectionStatus.Validated;
                        CommsButton.SetBackgroundResource(Resource.Drawable.greenbutton);
						Log.Error ("UPDATE", "OK RECEIVED");
                        loggingtab.RefreshData();
                        new Thread(new ThreadStart(delegate
                        {
                            Thread.Sleep(3000);
                            mi.StartEMCS();
                        })).Start();
                    });
                    break;
            }
        }

        /// <summary>
        /// Sends the clear request on a new thread only when a wrapper exists and is connected.
        /// Otherwise it shows the red button and a warning.
        /// </summary>
        public void ClearDTC()
        {
            if (mi != null && mi.IsConnected())
            {
                new Thread(new ThreadStart(delegate
                {
                    APRDTCSequence seq = new APRDTCSequence(mi, APRDTCSequence.DTCRequest.ClearCodes);
                    seq.onSequenceComplete += (APRMISequenceResult result) =>
                    {
                        ProcessClearDTC(result);
                    };
                    mi.PerformSequence(seq);
                })).Start();
            }
            else
            {
                CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
                new TALDANOAlertDialog("Dongle not connected", "Please connect your device to dongle to clear fault codes", this);
            }
        }

        /// <summary>
        /// After a successful clear, codes are read again. update_after_dtc is set to false first,
        /// so this read does not start the update sequence. The completion handler waits 1 s before
        /// processing.
        /// </summary>
        void ProcessClearDTC(APRMISequenceResult result)
        {
            switch (result.Result)
            {
                case APRMISequenceResult.SequenceResult.RESULT_FAIL:
                case APRMISequenceResult.SequenceResult.RESULT_LOST:
                    CommsButton.SetBackgroundResource(Resource.Drawable.redbutton);
                    new TALDANOAlertDialog("Dongle not connected", "Please connect your device to dongle to clear fault codes", this);
                    break;
                case APRMISequenceResult.SequenceResult.RESULT_OK:
                    new TALDANOAlertDialog("Fault codes", "Fault codes cleared", this);
                    new Thread(new ThreadStart(delegate
                    {
                        APRDTCSequence seq = new APRDTCSequence(mi, APRDTCSequence.DTCRequest.RequestCodes);
                        seq.onSequenceComplete += (APRMISequenceResult result2) =>
                        {
                            Thread.Sleep(1000);
                            update_after_dtc = false;
                            ProcessDTCs(result2);
                        };
                        mi.PerformSequence(seq);
                    })).Start();
                    break;
            }
        }
        /// <summary>
        /// Copies the text at origPath, encoded as UTF-8, into the document at the given URI. It
        /// then opens a send chooser with the URI attached as the stream and "message/rfc822" as
        /// the type.
        /// </summary>
        private void ExportAndSend(Android.Net.Uri uri)
        {
            using (var outputStream = ContentResolver.OpenOutputStream(uri))            {

                string content = File.ReadAllText(origPath);
                byte[] data = System.Text.Encoding.UTF8.GetBytes(content);
                outputStream.Write(data, 0, data.Length);
            }

            Intent i = new Intent(Intent.ActionSend);
            i.PutExtra(Android.Content.Intent.ExtraSubject, "Logging Session Export");
            i.PutExtra(Android.Content.Intent.ExtraText, "Sent from TALDANO Mobile Android");
            i.PutExtra(Android.Content.Intent.ExtraStream, uri);
            i.SetType("message/rfc822");
            StartActivity(i);
        }

        /// <summary>
        /// Handles two requests. The export request passes the chosen document URI to
        /// ExportAndSend. The device picker result stores the address, so later Connect calls skip
        /// the picker, and then runs the connection sequence on a new thread.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok && data != null && requestCode == 196651)
            {
                ExportAndSend(data.Data);
            }
            if (requestCode == REQUEST_CONNECT_DEVICE)
            {
                if (resultCode == Result.Ok)
                {
                    // Extras are read only when the picker returns Ok.
                    address = data.Extras.GetString("device_address");
                    // Attempt to connect to the device
                    TALDANOConnectionSequence cseq = new TALDANOConnectionSequence(mi);
                    cseq.onSequenceComplete += (APRMISequenceResult result) =>
                    {
                        ProcessConnect(result);
                    };
                    mi.DeviceAddress = address;
                    new Thread(new ThreadStart(delegate
                    {
                        mi.PerformSequence(cseq);
                    })).Start();
                }
                else
                {
                    // Any result other than Ok from the picker is reported as no paired devices.
                    new TALDANOAlertDialog("No devices", "No TALDANO devices have beed paired", this);
                }
            }
        }
	}
}
