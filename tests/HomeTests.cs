/*
 * Exercises Home's news list and article viewer, the Dealers tab, sending the log and the quit
 * prompt, all with no dongle attached. Rows and Day build expectations: Rows polls a ListView's
 * adapter count, and Day turns a UTC feed time into the date text the phone's culture and time
 * zone would show. Tests toggle the web server, the host's Offline flag and the culture, and edit
 * the feed files to drive success and failure paths. Results are read from rendered screen text,
 * from view state, or from files the app writes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Android.Views;
using Android.Widget;
using WelteLin;
using Xunit;

namespace TaldanoTests
{
	/// <summary>Issue 11 (and issue 2's end): Home's news and articles, the Dealers tab, sending the log, quitting.</summary>
	public class HomeTests
	{
		/// <summary>
		/// The adapter is null until data is bound, so that case counts as not yet matching instead
		/// of throwing.
		/// </summary>
		static bool Rows(TestApp app, int list, int count, double seconds)
		{
			return app.Host.WaitFor(() =>
			{
				var lv = app.Main.FindViewById<ListView>(list);
				return lv.Adapter != null && lv.Adapter.Count == count;
			}, seconds);
		}

		/// <summary>The date a row shows for an item of the feed's data (UTC), in the phone's time zone.</summary>
		static string Day(int month, int day, int hour, int minute)
		{
			// Converting to local time before formatting means an item near midnight UTC is
			// expected on the day the phone's time zone gives. The short date format follows the
			// current culture.
			return new DateTimeOffset(2024, month, day, hour, minute, 0, TimeSpan.Zero).LocalDateTime.ToShortDateString();
		}

		[Fact]
		public void FeedItemsReachTheHomeListWithTitleAndDate()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: null, web: true))
				{
					Assert.True(Rows(app, Resource.Id.overscroll_list, 3, 10));
					var screen = app.Run("screen");
					Assert.Contains("0: Dongle firmware 1.02 available | " + Day(5, 14, 9, 0), screen);
					Assert.Contains("1: New dealers in the network | " + Day(4, 2, 14, 15), screen);
					Assert.Contains("2: TALDANO Mobile 2.0 released | " + Day(3, 5, 10, 30), screen);
				}
			});
		}

		/// <summary>The feed's English dates are read on a phone set to Thai (Buddhist calendar) too.</summary>
		[Fact]
		public void FeedItemsReachTheHomeListOnAThaiPhone()
		{
			TestApp.Isolated(() =>
			{
				// Both the thread's culture and the default for new threads are set, so work the
				// app starts on other threads also runs under th-TH. Day, called later inside this
				// lambda, then formats with the Thai calendar as well.
				CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("th-TH");
				using (var app = new TestApp(dongle: null, web: true))
				{
					Assert.True(Rows(app, Resource.Id.overscroll_list, 3, 10));
					Assert.Contains("0: Dongle firmware 1.02 available | " + Day(5, 14, 9, 0), app.Run("screen"));
				}
			});
		}

		/// <summary>With the server away, the failed fetch hides the news spinner.</summary>
		[Fact]
		public void AFailedFetchHidesTheNewsSpinner()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: null, web: false))
				{
					var pbNews = app.Main.FindViewById<ProgressBar>(Resource.Id.pbNews);
					// With web false no server answers, so the news fetch fails. The spinner must
					// still reach Gone.
					Assert.True(app.Host.WaitFor(() => pbNews.Visibility == ViewStates.Gone, 10));
				}
			});
		}

		/// <summary>Offline, a pull ends at once and the list stays.</summary>
		[Fact]
		public void AnOfflinePullEnds()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: null, web: true))
				{
					Assert.True(Rows(app, Resource.Id.overscroll_list, 3, 10));
					var refresh = app.Main.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipeRefresh);
					// The host reports no connection, so the pull has to end by itself; the 3 rows
					// loaded before must remain.
					app.Host.Offline = true;
					app.Run("pull swipeRefresh");
					Assert.True(app.Host.WaitFor(() => !refresh.Refreshing, 5), "the pull spinner stops");
					Assert.True(Rows(app, Resource.Id.overscroll_list, 3, 0));
				}
			});
		}

		[Fact]
		public void ATappedItemOpensItsArticleAndUpClosesIt()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: null, web: true))
				{
					Assert.True(Rows(app, Resource.Id.overscroll_list, 3, 10));
					app.Run("item overscroll_list 1");
					// Item 1 opens its article in a separate activity whose WebView holds the
					// item's link. Its progress bar is gone once loading ends.
					var screen = app.WaitForScreen("rssView WebView https://www.vendor.example/temp/iphone/news.php?post=1049", 5);
					Assert.Contains("== RSSViewerActivity", screen);
					Assert.Contains("rssView WebView https://www.vendor.example/temp/iphone/news.php?post=1049", screen);
					Assert.DoesNotContain("webProgressBar", screen);
					Assert.Contains("activity finished: RSSViewerActivity", app.Run("up"));
					Assert.Same(app.Main, app.Host.TopActivity);
				}
			});
		}

		/// <summary>One unreadable date fails the whole feed: the list stays empty and the pull ends; mended, a pull shows it.</summary>
		[Fact]
		public void AFeedWithABadDateStaysEmptyUntilMendedAndPulled()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: null, web: false))
				{
					var news = Path.Combine(app.WebData, "news.xml");
					var good = File.ReadAllText(news);
					// Only the date of one item is made unparseable. The server is started after
					// the edit, so the first fetch already sees the bad file.
					File.WriteAllText(news, good.Replace("date=\"2024-04-02T14:15:00Z\"", "date=\"2nd of April\""));
					app.StartWeb();
					var refresh = app.Main.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.swipeRefresh);
					app.Run("pull swipeRefresh");
					Assert.True(app.Host.WaitFor(() => !refresh.Refreshing, 10), "the pull spinner stops");
					// Over half a second the list must not reach 3 rows, showing the other, valid
					// items were not shown either.
					Assert.False(Rows(app, Resource.Id.overscroll_list, 3, 0.5));

					File.WriteAllText(news, good);
					// The repaired feed is fetched by pulling the list itself rather than the
					// refresh layout, and both the rows and the stopped spinner are expected.
					app.Run("pull overscroll_list");
					Assert.True(Rows(app, Resource.Id.overscroll_list, 3, 10));
					Assert.True(app.Host.WaitFor(() => !refresh.Refreshing, 5));
				}
			});
		}

		[Fact]
		public void DealersReachTheDealersListAndAPullReloadsThem()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: null, web: true))
				{
					// The dealer list is filled before its tab is ever selected.
					Assert.True(Rows(app, Resource.Id.dealerList, 3, 10));
					var screen = app.Run("tab 4", "screen");
					Assert.Contains("0: Nordwerk Motorsport | Hafenstrasse 12", screen);
					Assert.Contains("Tel. +49 40 1234567", screen);
					Assert.Contains("2: Northside Performance | 14 Mill Lane", screen);

					var dealers = Path.Combine(app.WebData, "dealers.xml");
					// The first dealer's name is changed on the server; the pull must show the new
					// name in row 0 with the same address.
					File.WriteAllText(dealers, File.ReadAllText(dealers).Replace("Nordwerk Motorsport", "Nordwerk Racing"));
					app.Run("pull dealerList");
					Assert.Contains("0: Nordwerk Racing | Hafenstrasse 12", app.WaitForScreen("Nordwerk Racing", 10));
				}
			});
		}

		/// <summary>Send log hands on the log file, there from the start; with the server away, the Fault Codes tab's failed fetch is in it.</summary>
		[Fact]
		public void SendLogHandsOnTheLogFileWithTheAppsLines()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: null, web: false))
				{
					var sent = app.Run("menu actionLog");
					var m = Regex.Match(sent, "intent sent: ACTION_SEND type=message/rfc822 .*stream=file://(\\S+)");
					Assert.True(m.Success, sent);
					Assert.StartsWith(app.DataDir, m.Groups[1].Value);
					Assert.True(File.Exists(m.Groups[1].Value));

					app.Run("tab 3");
					Assert.True(app.WaitForOutput("dialog: Connection error", 10));
					// Opening tab 3 without a server makes that tab's fetch fail. The same file
					// then contains a line tagged with the tab's class name, so the app keeps
					// writing to the handed-on file.
					Assert.Contains(" DTCTabFragment: ", File.ReadAllText(m.Groups[1].Value));
				}
			});
		}

		[Fact]
		public void BackAsksBeforeQuitting()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: null, web: false))
				{
					// Back first asks: No leaves the main activity on top and the app running; Yes
					// finishes the app.
					Assert.Contains("dialog: TALDANO Mobile | Do you want to quit TALDANO Mobile? [No] [Yes]", app.Run("back"));
					app.Run("press No");
					Assert.False(app.Host.Finished);
					Assert.Same(app.Main, app.Host.TopActivity);
					Assert.Contains("app finished", app.Run("back", "press Yes"));
					Assert.True(app.Host.Finished);
				}
			});
		}
	}
}
