/*
 * Tests live logging from a simulated dongle and the handling of saved sessions. StartLogging
 * takes the app from connection to a running chart. The tests then read the session's CSV and data
 * files under the app's external directory and the chart's memory managers. One test rebuilds the
 * dongle's signals from their formulas and conversions and matches them against every CSV row.
 * Another replays, exports and deletes a saved session, and the last checks that a failed dongle
 * initialisation records no data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using WelteLin;
using Xunit;

namespace TaldanoTests
{
	/// <summary>Issue 10: live logging from the dongle, and saved sessions: view, delete, export.</summary>
	public class SessionTests
	{
		/// <summary>Connects the dongle, loads its box code's groups and starts the chart of row `row`, split half and half.</summary>
		static void StartLogging(TestApp app, int row)
		{
			app.NoFirmwareUpdate();
			Assert.True(app.Host.WaitFor(() => app.Main.mi != null && app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 20));
			app.Run("tab 2", "pull swiperefresh");
			app.WaitForScreen("2: Boost control | 2 parameters", 10);
			// Selects the group row, confirms splitting the display into two charts, and starts
			// logging; the caller then waits on the CSV.
			app.Run("item loggingList " + row, "tap btnSplit", "press Yes", "tap btnStart");
		}

		static string[] Lines(string file)
		{
			// Returns no lines while the file does not exist yet, so polling before logging has
			// begun does not throw.
			return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
		}

		[Fact]
		public void LiveSessionCsvRowsEqualTheConvertedSignals()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					StartLogging(app, 1);
					string dir = Path.Combine(app.DataDir, "external", "TALDANO"), csv = Path.Combine(dir, "session.1.csv");
					// At least 25 lines means the 5 header lines plus 20 data rows.
					Assert.True(app.Host.WaitFor(() => Lines(csv).Length >= 25, 10));
					var screen = app.Run("screen");
					// Each chart must draw two line strips, and the first strip's count must start
					// with a nonzero digit.
					Assert.Matches(@"oglGraph1 OGLCharting \d+x\d+ frame: 2 line strips \[strip 1: [1-9]", screen);
					Assert.Matches(@"oglGraph2 OGLCharting \d+x\d+ frame: 2 line strips \[strip 1: [1-9]", screen);
					// Leaving the chart stops logging: the line count read after returning must
					// not change over half a second.
					app.Run("back");
					Assert.True(app.Host.WaitFor(() => app.Host.TopActivity is MainActivity, 5));
					int n = Lines(csv).Length;
					app.Run("wait 0.5");
					Assert.Equal(n, Lines(csv).Length);

					var lines = Lines(csv);
					Assert.Equal("Logging Session,1", lines[0]);
					Assert.Equal("VIN, WVWHV7AJ4AW420590,Boxcode,5K0907115M,S0030", lines[1]);
					Assert.Equal("timestamp(ms),Engine speed,Coolant temperature,Boost pressure,Lambda", lines[4]);
					var rows = lines.Skip(5).Select(l => l.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToList();
					// dongle.xml's signals at t = stream ms / 1000, raw integers rounded, through logging_groups.xml's
					// RAT_FUNC conversions: RPM raw / 4, TEMP raw * 0.75 - 48, KPA raw / 10, IDENT.
					Func<double, double, double, double, double> sig = (t, o, a, p) => o + a * Math.Sin(2 * Math.PI * t / p);
					Func<double, double[]> expected = t => new[] {
						Math.Round(sig(t, 12000, 8000, 10)) / 4, Math.Round(sig(t, 150, 30, 20)) * 0.75 - 48,
						Math.Round(sig(t, 500, 600, 8)) / 10, (float)sig(t, 1.0, 0.1, 5) };
					// The CSV's time starts at the first packet: find the stream time of that packet.
					int first = Enumerable.Range(0, 2000).FirstOrDefault(ms0 => rows.All(r =>
						expected((r[0] + ms0) / 1000).Zip(r.Skip(1), (e, v) => Math.Abs(e - v) < 1e-3).All(ok => ok)));
					Assert.True(first > 0, "no stream time matches the rows: " + string.Join(" / ", lines.Skip(5).Take(3)));

					// The charts' datapoints also went to the session's own database.
					using (var sdb = new SessionDataBaseConnection(Path.Combine(dir, "session.1.data")))
						Assert.Equal(rows.Count, sdb.Table<DBSessionDatapoint>().Count(d => d.Graph == 0));
				}
			});
		}

		[Fact]
		public void SavedSessionReplaysEveryRowExportsAndDeletesItsFiles()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					StartLogging(app, 2);
					string dir = Path.Combine(app.DataDir, "external", "TALDANO"), csv = Path.Combine(dir, "session.1.csv");
					// At least 15 lines means the 5 header lines plus 10 data rows. The group in
					// row 2 has 2 parameters, so each row holds a time and two values.
					Assert.True(app.Host.WaitFor(() => Lines(csv).Length >= 15, 10));
					app.Run("back");
					// Once back on the tab, a Previous Logging Sessions header appears at row 3
					// and the saved session at row 4.
					Assert.Contains("3: Previous Logging Sessions", app.WaitForScreen("/ 2 parameters", 5));
					var rows = Lines(csv).Skip(5).Select(l => l.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToArray();

					// Replay: graph 2 gets Engine speed, graph 1 Boost pressure, every row.
					app.Run("item loggingList 4", "tap btnStart");
					var g1 = app.Host.TopActivity.FindViewById<OGLCharting>(Resource.Id.oglGraph1).MemoryManager;
					var g2 = app.Host.TopActivity.FindViewById<OGLCharting>(Resource.Id.oglGraph2).MemoryManager;
					// Replay is done when both charts hold one datapoint per CSV row and the first
					// chart has left dump mode.
					Assert.True(app.Host.WaitFor(() => g1.Datapoint == rows.Length && g2.Datapoint == rows.Length && !g1.DumpMode, 5));
					for (int k = 0; k < rows.Length; k++)
					{
						// Each chart stores a pair per row: index 2k against the row's time and
						// 2k+1 against a value. The first chart gets the second value column and
						// the second chart the first.
						Assert.Equal(rows[k][0], g1.GetValue(0, 2 * k));
						Assert.Equal(rows[k][2], g1.GetValue(0, 2 * k + 1));
						Assert.Equal(rows[k][1], g2.GetValue(0, 2 * k + 1));
					}
					app.Run("back");

					app.Run("longitem loggingList 4", "menu exportsession");
					Assert.True(app.WaitForOutput("intent sent: ACTION_SEND", 5));
					// The export is a byte-for-byte copy of the session's CSV in the Documents
					// folder.
					Assert.Equal(File.ReadAllBytes(csv), File.ReadAllBytes(Path.Combine(app.DataDir, "Documents", "Session1 Export")));

					app.Run("longitem loggingList 4", "menu deletesession");
					Assert.DoesNotContain("Previous Logging Sessions", app.WaitForScreen("(3 rows)", 5));
					// Deletion removes every session.* file, the session's database record and its
					// list rows.
					Assert.Empty(Directory.GetFiles(dir, "session.*"));
					Assert.Empty(app.Main.loggingtab.db.GetSessions());
				}
			});
		}

		[Fact]
		public void FailedDongleInitClosesTheProgressAndStreamsNothing()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "descriptions/log-init-fails.xml", web: true))
				{
					StartLogging(app, 2);
					Assert.True(app.WaitForOutput("dialog: Please wait | Initializing dongle...", 5));
					string screen = null;
					// Polls the screen up to 30 times, 0.1 s apart, until the initialisation
					// dialog has closed.
					for (int i = 0; i < 30 && (screen = app.Run("screen")).Contains("Initializing dongle"); i++)
						app.Run("wait 0.1");
					Assert.DoesNotContain("Initializing dongle", screen);
					app.Run("wait 0.5");
					Assert.Equal(0, app.Host.TopActivity.FindViewById<OGLCharting>(Resource.Id.oglGraph1).MemoryManager.Datapoint);
					// Only the 5 header lines were written, so no data reached the CSV.
					Assert.Equal(5, Lines(Path.Combine(app.DataDir, "external", "TALDANO", "session.1.csv")).Length);
				}
			});
		}
	}
}
