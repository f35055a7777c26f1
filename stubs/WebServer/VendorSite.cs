// Stand-in for the vendor's web site www.vendor.example: the news feed (/news/feed/), the article
// pages the app's RSS viewer opens (/temp/iphone/news.php?post=GUID), the dealers feed
// (/dealers/feed/) and the firmware images CheckDongleUpdate points at (/firmware/NAME). Built from
// the data files on every request.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace StandIn.Web
{
    /// <summary>
    /// Answers paths on the vendor host by building each reply from files under the data directory.
    /// news.xml becomes an RSS 2.0 feed with items sorted newest first and content:encoded bodies.
    /// dealers.xml becomes a feed whose item text is built from address and phone attributes. An
    /// article id is looked up in the same sorted news items to render a small HTML page. A
    /// firmware name is served from the firmware folder with any directory part stripped. Any other
    /// path, an unknown id or a firmware file that isn't there gives 404.
    /// </summary>
    public class VendorSite
    {
        public const string Host = "www.vendor.example";
        const string ContentNs = "http://purl.org/rss/1.0/modules/content/";
        const string ArticlePage = "/temp/iphone/news.php";

        readonly string dataDir;

        public VendorSite(string dataDir)
        {
            this.dataDir = dataDir;
        }

        public static string FirmwareUrl(string file)
        {
            return "http://" + Host + "/firmware/" + Uri.EscapeDataString(file);
        }

        public Response Handle(string path, string query)
        {
            if (path == "/news/feed/" || path == "/news/feed")
                return NewsFeed();
            if (path == "/dealers/feed/" || path == "/dealers/feed")
                return DealersFeed();
            if (path == ArticlePage)
                return Article(QueryValue(query, "post"));
            if (path.StartsWith("/firmware/"))
            {
                string name = Path.GetFileName(Uri.UnescapeDataString(path.Substring("/firmware/".Length)));
                string file = Path.Combine(dataDir, "firmware", name);
                if (name.Length > 0 && File.Exists(file))
                    return new Response { ContentType = "application/octet-stream", Body = File.ReadAllBytes(file) };
            }
            return Response.NotFound();
        }

        static string QueryValue(string query, string key)
        {
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && Uri.UnescapeDataString(pair.Substring(0, eq)) == key)
                    return Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return null;
        }

        /// <summary>News items from data/news.xml, newest first.</summary>
        XElement[] NewsItems(out XElement root)
        {
            root = XDocument.Load(Path.Combine(dataDir, "news.xml")).Root;
            return root.Elements("item").OrderByDescending(Date).ToArray();
        }

        /// <summary>A date in no known form counts as the earliest: it sorts last.</summary>
        static DateTime Date(XElement item)
        {
            DateTimeOffset d;
            if (!DateTimeOffset.TryParse((string)item.Attribute("date"), CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return DateTime.MinValue;
            return d.UtcDateTime;
        }

        /// <summary>The item's pubDate: its date in RFC-822, or, in no known form, its text as it is (a bad date).</summary>
        static string PubDate(XElement item)
        {
            DateTimeOffset d;
            if (!DateTimeOffset.TryParse((string)item.Attribute("date"), CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return (string)item.Attribute("date");
            return Rfc822(d.UtcDateTime);
        }

        /// <summary>RFC-822 date, e.g. "Tue, 14 May 2024 09:00:00 +0000".</summary>
        static string Rfc822(DateTime utc)
        {
            return utc.ToString("ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " +0000";
        }

        static string ArticleUrl(string guid)
        {
            return "https://" + Host + ArticlePage + "?post=" + Uri.EscapeDataString(guid);
        }

        Response NewsFeed()
        {
            XElement root;
            XElement[] items = NewsItems(out root);
            return Rss((string)root.Attribute("title"), "http://" + Host + "/news/", (string)root.Attribute("description"),
                items.Length > 0 ? Date(items[0]) : (DateTime?)null,
                items.Select(i => new FeedItem
                {
                    Title = (string)i.Element("title"),
                    Guid = (string)i.Attribute("id"),
                    Link = ArticleUrl((string)i.Attribute("id")),
                    PubDate = PubDate(i),
                    Description = (string)i.Element("summary"),
                    Content = (string)i.Element("content"),
                }).ToArray());
        }

        Response DealersFeed()
        {
            XElement root = XDocument.Load(Path.Combine(dataDir, "dealers.xml")).Root;
            return Rss((string)root.Attribute("title"), "http://" + Host + "/dealers/", (string)root.Attribute("description"), null,
                root.Elements("dealer").Select(d =>
                {
                    string[] address = { (string)d.Attribute("street"), ((string)d.Attribute("postcode") + " " + (string)d.Attribute("city")).Trim(), (string)d.Attribute("country") };
                    string phone = (string)d.Attribute("phone");
                    address = address.Where(a => !string.IsNullOrEmpty(a)).ToArray();
                    return new FeedItem
                    {
                        Title = (string)d.Attribute("name"),
                        Guid = (string)d.Attribute("id"),
                        Description = string.Join(", ", address) + (string.IsNullOrEmpty(phone) ? "" : ", Tel. " + phone),
                        Content = "<p>" + string.Join("<br/>", address.Select(WebUtility.HtmlEncode)) + "</p>"
                            + (string.IsNullOrEmpty(phone) ? "" : "<p>Tel. " + WebUtility.HtmlEncode(phone) + "</p>"),
                    };
                }).ToArray());
        }

        class FeedItem
        {
            public string Title, Link, Guid, Description, Content;
            public string PubDate;
        }

        static Response Rss(string title, string link, string description, DateTime? lastBuild, FeedItem[] items)
        {
            var ms = new MemoryStream();
            using (XmlWriter x = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
            {
                x.WriteStartDocument();
                x.WriteStartElement("rss");
                x.WriteAttributeString("version", "2.0");
                x.WriteAttributeString("xmlns", "content", null, ContentNs);
                x.WriteStartElement("channel");
                x.WriteElementString("title", title ?? "");
                x.WriteElementString("link", link);
                x.WriteElementString("description", description ?? "");
                if (lastBuild.HasValue)
                    x.WriteElementString("lastBuildDate", Rfc822(lastBuild.Value));
                foreach (FeedItem i in items)
                {
                    x.WriteStartElement("item");
                    x.WriteElementString("title", i.Title ?? "");
                    if (i.Link != null)
                        x.WriteElementString("link", i.Link);
                    x.WriteStartElement("guid");
                    x.WriteAttributeString("isPermaLink", "false");
                    x.WriteString(i.Guid ?? "");
                    x.WriteEndElement();
                    if (i.PubDate != null)
                        x.WriteElementString("pubDate", i.PubDate);
                    if (i.Description != null)
                        x.WriteElementString("description", i.Description.Trim());
                    x.WriteStartElement("encoded", ContentNs);
                    x.WriteCData((i.Content ?? "").Trim());
                    x.WriteEndElement();
                    x.WriteEndElement();
                }
                x.WriteEndElement();
                x.WriteEndElement();
            }
            return new Response { ContentType = "application/rss+xml; charset=utf-8", Body = ms.ToArray() };
        }

        Response Article(string guid)
        {
            XElement root;
            XElement item = NewsItems(out root).FirstOrDefault(i => (string)i.Attribute("id") == guid);
            if (item == null)
                return Response.NotFound();
            string title = WebUtility.HtmlEncode((string)item.Element("title"));
            string html = "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"/><title>" + title + "</title></head>\n<body>\n"
                + "<h1>" + title + "</h1>\n<p class=\"date\">" + Date(item).ToString("d MMMM yyyy", CultureInfo.InvariantCulture) + "</p>\n"
                + ((string)item.Element("content") ?? "").Trim() + "\n</body></html>\n";
            return Response.Text(200, "text/html; charset=utf-8", html);
        }
    }
}
