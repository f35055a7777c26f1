/*
 * Fetches the dealers feed on a background thread and shows it in a list. OnCreateView hands the
 * list to ListReady subscribers, then starts the first load; Reload starts another. Each load ends
 * on the UI thread by raising ReloadFinished, whether the feed arrived, failed or there was no
 * network, and only a fetched feed replaces the adapter.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace WelteLin
{
	/// <summary>
	/// Dealers tab: the vendor site's dealers feed, one dealer an item (title the name,
	/// content:encoded the address and phone).
	/// </summary>
	public class DealerTabFragment : TabContentFragment
	{
		View fragView;
		OverscrollListView lv;

		public override event Action<OverscrollListView> ListReady;
		public override event Action ReloadFinished;

		public DealerTabFragment(string text) : base(text)
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			RetainInstance = true;
			fragView = inflater.Inflate(Resource.Layout.DealerTabContent, container, false);

			lv = fragView.FindViewById<OverscrollListView>(Resource.Id.dealerList);

			// Raised before any adapter is set, so subscribers get the list while it is still
			// empty.
			if (ListReady != null)
				ListReady(lv);

			LoadDealers();

			return fragView;
		}

		/// <summary>
		/// Fetches the feed on a new thread; a finished fetch replaces the adapter, a failed one
		/// keeps the list shown.
		/// </summary>
		void LoadDealers()
		{
			// Read here on the calling thread, so the background thread and its callbacks use the
			// activity held when the load began.
			Activity ctext = Activity;

			var bgThread = new System.Threading.Thread(() =>
			{
				RSSFeedManager feed = new RSSFeedManager();
				feed.FeedFetched += () =>
				{
					// Views may only be touched on the UI thread, so both the adapter swap and the
					// event are posted there.
					ctext.RunOnUiThread(() =>
					{
						lv.Adapter = new DealerListAdapter(ctext, feed.feedItemsList);
						if (ReloadFinished != null)
							ReloadFinished();
					});
				};

				feed.ErrorIssued += (string obj) =>
				{
					ctext.RunOnUiThread(() =>
					{
						if (ReloadFinished != null)
							ReloadFinished();
					});
				};

				if (Reachability.IsNetworkAvailable())
				{
					feed.GetFeedItems("http://www.vendor.example/dealers/feed/");
				}
				else
				{
					ctext.RunOnUiThread(() =>
					{
						if (ReloadFinished != null)
							ReloadFinished();
					});
				}
			});
			bgThread.Start();
		}

		public override void Reload()
		{
			// Each call starts its own thread and feed manager; overlapping loads set the adapter
			// in the order they finish.
			LoadDealers();
		}

		class DealerListAdapter : BaseAdapter<RSSFeedItem>
		{
			List<RSSFeedItem> items;
			Activity context;

			public DealerListAdapter(Activity context, List<RSSFeedItem> items)
			{
				this.context = context;
				this.items = items;
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			public override RSSFeedItem this[int position]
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
					view = context.LayoutInflater.Inflate(Resource.Layout.DealerInfo, null);

				view.FindViewById<TextView>(Resource.Id.tvName).Text = items[position].Title;
				// Content holds HTML, so it is parsed into styled text rather than shown as raw
				// markup.
				view.FindViewById<TextView>(Resource.Id.tvAddress1).TextFormatted = Html.FromHtml(items[position].Content);

				return view;
			}
		}
	}
}
