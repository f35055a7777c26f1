/*
 * Shows the home tab: a news list filled from an RSS feed and three digital-font readouts that
 * switch the parent activity to other tabs when tapped. OnCreateView inflates the layout, wires
 * swipe-to-refresh to Reload, raises ListReady and starts LoadNews. LoadNews raises ReloadStarted
 * and fetches the feed on a new thread. On success, on error, or when no network is available, it
 * returns to the UI thread to raise ReloadFinished and hide both spinners. Tapping a news row
 * opens RSSViewerActivity with the link stored in that row's Tag.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Support.V4.App;
using Android.Graphics;

namespace WelteLin
{
	public class HomeTabFragment : TabContentFragment
	{
		/// <summary>
		/// Only the two-argument constructor sets this, so the readout taps and SetEMCSText need a
		/// fragment built with a parent.
		/// </summary>
		MainActivity Parent = null;
		/// <summary>
		/// Static, so every instance shares it and the last OnCreateView to run decides which
		/// activity the feed callbacks post to.
		/// </summary>
		private static FragmentActivity Ctext;
		View fragView;
		OverscrollListView lv;
		TextView emcs1;
		TextView emcs2;
		TextView dtc1;
		Android.Support.V4.Widget.SwipeRefreshLayout SwipeRefresh;
		ProgressBar pbNews;

		public override event System.Action<OverscrollListView> ListReady;
		public override event System.Action ReloadStarted;
		public override event System.Action ReloadFinished;

		/// <summary>
		/// A field of its own that hides TabContentFragment.Reloadable, so code reading it through
		/// a base reference sees the base value false.
		/// </summary>
		public bool Reloadable = true;

		public string Tag
		{
			// Always "Home", whatever text the constructors receive.
			get { return "Home"; }    
		}

		/// <summary>
		/// The text is ignored here and Parent stays null.
		/// </summary>
		public HomeTabFragment (string text) : base()
		{
		}

		public HomeTabFragment (string text, MainActivity parent) : base(text, parent)
		{
			Parent = parent;
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			HasOptionsMenu = true;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Keeps this fragment instance across configuration changes instead of recreating it.
			RetainInstance = true;
			HasOptionsMenu = true;
			fragView = inflater.Inflate (Resource.Layout.HomeFragment, container, false);

			lv = fragView.FindViewById<OverscrollListView>(Resource.Id.overscroll_list);

            pbNews = fragView.FindViewById<ProgressBar>(Resource.Id.pbNews);
            SwipeRefresh = fragView.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipeRefresh);
            // Each pull starts a fresh LoadNews; the spinner is cleared only by the feed
            // callbacks.
            SwipeRefresh.Refresh += async delegate { Reload(); };

			// Raised only here, after lv is found, so subscribers must attach before the view is
			// created.
			if(ListReady != null)
				ListReady(lv);

			// The row's Tag holds the item's link set by RSSListAdapter.GetView; it becomes the
			// "openurl" extra that RSSViewerActivity appends to its page address.
			lv.ItemClick += (sender, e) => 
			{
                Console.WriteLine(e.View.Tag.ToString());
                Intent rssView = new Intent(Activity,typeof(RSSViewerActivity));                
                rssView.PutExtra("openurl",e.View.Tag.ToString());
                StartActivity(rssView);
			};

			emcs1 = fragView.FindViewById<TextView> (Resource.Id.txtEMCS1);
			emcs2 = fragView.FindViewById<TextView> (Resource.Id.txtEMCS2);
			dtc1 = fragView.FindViewById<TextView> (Resource.Id.txtDTCs);

			// Tab index 3 for the DTC readout and 1 for both EMCS readouts, as understood by
			// MainActivity.SwitchTo.
			dtc1.Click += (sender, e) => {Parent.SwitchTo(3); };
			emcs1.Click += (sender, e) => {Parent.SwitchTo(1); };
			emcs2.Click += (sender, e) => {Parent.SwitchTo(1); };

			Typeface digital = Typeface.CreateFromAsset (this.Activity.Assets, "Fonts/digital-7.ttf");
			emcs1.Typeface = emcs2.Typeface = dtc1.Typeface = digital;

			// Must be set before LoadNews, because every feed callback posts through Ctext.
			Ctext = this.Activity;

			LoadNews ();

			return fragView;
		}

		/// <summary>
		/// Looks the list up again instead of returning lv, so it needs OnCreateView to have run
		/// and set fragView.
		/// </summary>
		public override OverscrollListView GetOverscrollList()
		{
			return fragView.FindViewById<OverscrollListView> (Resource.Id.overscroll_list);
		}

		void LoadNews()
		{
			if(ReloadStarted != null)
				ReloadStarted();

			var bgThread = new System.Threading.Thread(() =>
			{
				// A new manager per load, so each reload starts with an empty list and replaces
				// the adapter instead of adding to it.
				RSSFeedManager feed = new RSSFeedManager();
				feed.FeedFetched += () => 
				{
					// FeedFetched fires on this background thread, so all view changes are posted
					// to the UI thread.
					Ctext.RunOnUiThread(() => 
					{
						lv.Adapter = new RSSListAdapter(Ctext, feed.feedItemsList); 
						if(ReloadFinished != null)
							ReloadFinished();
						SwipeRefresh.Refreshing = false;
                        pbNews.Visibility = ViewStates.Gone;
					});							
				};

				// The error path clears the spinners but keeps the adapter, so the old news stays
				// visible.
				feed.ErrorIssued += (string obj) => 
				{
					Ctext.RunOnUiThread(() => 
					{
						if(ReloadFinished != null)
							ReloadFinished();
						SwipeRefresh.Refreshing = false;
						pbNews.Visibility = ViewStates.Gone;
					});
				};

                try
                {
                    if (Reachability.IsNetworkAvailable())
                    {
                        feed.GetFeedItems("http://www.vendor.example/news/feed/");
                    }
                    else
                    {
                        // Without a network no fetch is attempted, but the same cleanup still runs
                        // so the refresh indicator stops.
                        Ctext.RunOnUiThread(() => 
                        {
                            if(ReloadFinished != null)
                                ReloadFinished();
                            SwipeRefresh.Refreshing = false;
                            pbNews.Visibility = ViewStates.Gone;
                        });
                    }
                }
                catch(Exception)
                {
                    //there was an issue with the feed;
                }
			});
			bgThread.Start();
		}

		public override void Reload()
		{
			LoadNews ();
		}

		public void SetDTCText(string txt)
		{
			// Sets the text directly, so unlike SetEMCSText it must be called on the UI thread.
			dtc1.Text = txt;
		}

		public void SetEMCSText(string txt1, string txt2)
		{
			Parent.RunOnUiThread (new System.Action (() => 
			{
				emcs1.Text = txt1;
				emcs2.Text = txt2;
			}));

		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) 
		{
			inflater.Inflate(Resource.Menu.homemenu, menu);
			base.OnCreateOptionsMenu(menu, inflater);
		}

		public override bool OnOptionsItemSelected(IMenuItem item) 
		{
			switch (item.ItemId) 
			{
			case Resource.Id.actionLog:
				Log.Send (Activity);
				break;
			}

			// Returns true for every item, including ones the switch does not handle.
			return true;
		}
	}
}
