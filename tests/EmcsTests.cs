/*
 * Drives the app against a simulated dongle and web service, and checks how the car's ECU programs
 * and security state appear on Home and on the EMCS tab. Each test runs inside TestApp.Isolated
 * and scripts the app through text commands passed to Run. It then reads back either rendered
 * screen text or view properties on the main activity. The web data files are edited while the app
 * runs, and the server is stopped, so the tests can follow fetches, re-fetches and failed fetches.
 * The security test starts the app twice on one data directory to show that stored state survives
 * a restart.
 */
using System.IO;
using Android.Views;
using Android.Widget;
using WelteLin;
using Xunit;

namespace TaldanoTests
{
	/// <summary>Issue 7: the car's ECU programs on the EMCS tab and Home, switching them, security.</summary>
	public class EmcsTests
	{
		/// <summary>
		/// Polls Home until its program line equals program and, unless security is null, its
		/// security line equals security. It returns false if that never happens within seconds;
		/// passing "" demands an empty security line rather than skipping the check.
		/// </summary>
		static bool HomeSays(TestApp app, string program, string security, double seconds)
		{
			return app.Host.WaitFor(() => app.Main.FindViewById<TextView>(Resource.Id.txtEMCS1).Text == program
				&& (security == null || app.Main.FindViewById<TextView>(Resource.Id.txtEMCS2).Text == security), seconds);
		}

		/// <summary>
		/// LookupVIN's programs, listed out of order and without security, reach the tab by
		/// position; a pull fetches them again, and a failed pull says so and keeps them.
		/// </summary>
		[Fact]
		public void ProgramsFromLookupVinReachTheTabInPositionOrder()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					app.NoFirmwareUpdate();
					var cars = Path.Combine(app.WebData, "cars.xml");
					// The programs are written in the order 2, 0, 1 with security absent, so the
					// tab's order can only come from ProgramPosition.
					File.WriteAllText(cars, "<cars><car VIN=\"WVWHV7AJ4AW420590\" SecurityInstalled=\"false\" AntiTheftInstalled=\"false\">"
						+ "<program ProgramPosition=\"2\" ProgramName=\"Sport\" ProgramType=\"2\"/>"
						+ "<program ProgramPosition=\"0\" ProgramName=\"Stock\" ProgramType=\"0\"/>"
						+ "<program ProgramPosition=\"1\" ProgramName=\"Economy\" ProgramType=\"1\"/></car></cars>");
					// Home already reports Stock before the tab is opened, so the program name
					// comes from the dongle's report and not from the tab's list.
					Assert.True(HomeSays(app, "Stock", "SECURITY OFF", 30), "Home names the dongle's current program");
					app.Run("tab 1");
					var screen = app.WaitForScreen("emcslist OverscrollListView (3 rows)", 5);
					// The trailing newline after Economy and Sport shows those rows carry no
					// CURRENT marker; only position 0 does.
					Assert.Contains("0: Stock | CURRENT", screen);
					Assert.Contains("1: Economy\n", screen);
					Assert.Contains("2: Sport\n", screen);
					Assert.Contains("txtSecurity TextView \"Security not installed\"", screen);
					Assert.Contains("dialog: Security | Security is not installed on this car", app.Run("tap securityButton", "press OK"));

					// The quotes are part of the search text, so only the ProgramName attribute is
					// renamed.
					File.WriteAllText(cars, File.ReadAllText(cars).Replace("\"Sport\"", "\"Sport Plus\""));
					app.Run("pull emcslist");
					Assert.Contains("2: Sport Plus", app.WaitForScreen("2: Sport Plus", 10));
					Assert.True(app.Host.WaitFor(() => app.Main.FindViewById(Resource.Id.loadingBars).Visibility == ViewStates.Gone, 5));

					// With the server stopped, the next pull must fail and show a dialog. The list
					// built by the previous pull still holds 3 rows, including the renamed
					// program.
					app.StopWeb();
					app.Run("pull emcslist");
					Assert.True(app.WaitForOutput("dialog: Connection error", 10));
					screen = app.Run("press OK", "screen");
					Assert.Contains("emcslist OverscrollListView (3 rows)", screen);
					Assert.Contains("2: Sport Plus", screen);
				}
			});
		}

		[Fact]
		public void ASwitchChangesTheProgramTheTabAndHomeShowUntilTheDongleGoesOff()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					app.NoFirmwareUpdate();
					// null skips the security check, because only the program switch matters here.
					Assert.True(HomeSays(app, "Stock", null, 30));
					// Row 2 of the position-ordered list is Sport, so selecting it asks the dongle
					// to switch to that program.
					app.Run("tab 1", "item emcslist 2");
					// Tab and Home follow the dongle's report of its new program.
					Assert.True(HomeSays(app, "Sport", null, 10), "Home names the new program");
					var screen = app.WaitForScreen("2: Sport | CURRENT", 5);
					Assert.Contains("2: Sport | CURRENT", screen);
					Assert.DoesNotContain("0: Stock | CURRENT", screen);

					app.Run("dongle off");
					// Once the dongle is off, Home shows the offline text and an empty security
					// line, and the tab says no dongle is connected.
					Assert.True(HomeSays(app, "ECU OFFLINE", "", 10));
					Assert.Contains("txtEMCSStatus TextView \"No dongle connected\"", app.WaitForScreen("No dongle connected", 5));
				}
			});
		}

		/// <summary>
		/// The security button turns security on and off; the car's security being installed is
		/// kept with its programs, so after a restart (no new fetch) the button still works.
		/// </summary>
		[Fact]
		public void SecurityTogglesAndStaysInstalledAfterARestart()
		{
			// One directory is created outside both runs and handed to each of them, so the second
			// run starts on whatever the first run stored.
			string data = TestApp.NewDir();
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true, data: TestApp.Arg))
				{
					app.NoFirmwareUpdate();
					Assert.True(HomeSays(app, "Stock", "SECURITY OFF", 30));
					app.Run("tab 1", "tap securityButton");
					Assert.True(HomeSays(app, "Stock", "SECURITY ON", 10));
					Assert.Contains("txtSecurity TextView \"Security: ON\"", app.WaitForScreen("Security: ON", 5));
					app.Run("tap securityButton");
					Assert.True(HomeSays(app, "Stock", "SECURITY OFF", 10));
				}
			}, data);
			// The second run does not edit the server data before starting. Security is OFF, as
			// the first run left it, and the button still toggles it, so the installed flag must
			// have come from stored data.
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true, data: TestApp.Arg))
				{
					app.NoFirmwareUpdate();
					Assert.True(HomeSays(app, "Stock", "SECURITY OFF", 30));
					app.Run("tab 1");
					Assert.Contains("txtSecurity TextView \"Security: OFF\"", app.WaitForScreen("Security: OFF", 5));
					app.Run("tap securityButton");
					Assert.True(HomeSays(app, "Stock", "SECURITY ON", 10), "security still installed after the restart");
				}
			}, data);
		}
	}
}
