/*
 * Shows feed items as NewsItem rows with title and short publication date in the Avenir font. Each
 * row's Tag is set to the item's link, which HomeTabFragment reads when the row is tapped.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace WelteLin
{
	public class RSSListAdapter : BaseAdapter<RSSFeedItem>
	{
		List<RSSFeedItem> items;
		Activity context;

		public RSSListAdapter(Activity context, List<RSSFeedItem> items)
		{
			this.context = context;
			this.items = items;
		}

		public override long GetItemId(int position)
		{
			// The position serves as the id, since items carry no id of their own.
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
			// Recycled rows are reused and all their fields are overwritten below.
			if(view == null) // no view to re-use, create new
				view = context.LayoutInflater.Inflate(Resource.Layout.NewsItem, null);

			// The font is loaded from assets on every GetView call.
			Typeface tf = Typeface.CreateFromAsset (context.Assets, "Fonts/Avenir.ttf");

			view.FindViewById<TextView>(Resource.Id.title).Text = items[position].Title;
			// An item without pubDate keeps DateTime.MinValue, which is shown as that date.
			view.FindViewById<TextView>(Resource.Id.pubdate).Text = items[position].PubDate.ToShortDateString();

			view.FindViewById<TextView>(Resource.Id.title).Typeface = tf;
			view.FindViewById<TextView>(Resource.Id.pubdate).Typeface = tf;

			view.Tag = items[position].Link;

			return view;
		}
	}
}
