/*
 * Downloads an RSS document and reads each rss/channel/item into an RSSFeedItem holding its title,
 * guid, pubDate and content:encoded. Each item is appended to feedItemsList, and FeedFetched is
 * raised at the end. Any exception instead raises ErrorIssued with its message. Both events fire
 * on the thread that called GetFeedItems, so a background caller must post UI work itself. Items
 * are only ever appended, so reusing one manager adds to the earlier items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace WelteLin
{
	public class RSSFeedItem
	{
		public string Title { get; set; }
		public string Link { get; set; }
		public DateTime PubDate { get; set; }
		public string Content { get; set; }
	}

	public class RSSFeedManager
	{
        public event Action FeedFetched;
        public event Action<string> ErrorIssued;

		public List<RSSFeedItem> feedItemsList = new List<RSSFeedItem> ();

		public void GetFeedItems(string url)
		{
            try
            {
                Stream stream = System.Net.WebRequest.Create(url).GetResponse().GetResponseStream();
                XmlDocument document = new XmlDocument();
                // With no resolver, external resources referenced by the document are not fetched
                // while loading.
                document.XmlResolver = null;
                using (stream)
                    document.Load(stream);

                XmlNamespaceManager Manager = new XmlNamespaceManager(document.NameTable);
                Manager.AddNamespace("dc", document.DocumentElement.GetNamespaceOfPrefix("dc"));
                Manager.AddNamespace("content", document.DocumentElement.GetNamespaceOfPrefix("content"));

                // The path is relative to the document root, so only items under rss/channel are
                // read.
                XmlNodeList items = document.SelectNodes("rss/channel/item", Manager);

                for (int i = 0; i < items.Count; i++)
                {
                    RSSFeedItem feed = new RSSFeedItem();

                    if (items[i].SelectSingleNode("title") != null)
                    {
                        feed.Title = items[i].SelectSingleNode("title").InnerText;
                    }

                    if (items[i].SelectSingleNode("guid") != null)
                    {
                        // Link is taken from guid, not from the link element; RSSListAdapter puts
                        // it in each row's Tag.
                        feed.Link = items[i].SelectSingleNode("guid").InnerText;
                    }

                    // A missing element leaves the default: null for strings, DateTime.MinValue
                    // for the date. RSS dates are English, so they are read in the invariant
                    // culture; one unparseable date aborts the whole feed through ErrorIssued.
                    if (items[i].SelectSingleNode("pubDate") != null)
                    {
                        feed.PubDate = Convert.ToDateTime(items[i].SelectSingleNode("pubDate").InnerText, CultureInfo.InvariantCulture);
                    }

                    if (items[i].SelectSingleNode("content:encoded", Manager) != null)
                    {
                        feed.Content = items[i].SelectSingleNode("content:encoded", Manager).InnerText;
                    }

                    feedItemsList.Add(feed);

                }

                // Raised after all items are added, so handlers see the complete list.
                if(FeedFetched != null)
                    FeedFetched();
            }
            catch(Exception e)
            {
                if(ErrorIssued != null)
                    ErrorIssued(e.Message);
            }
		}
	}
}
