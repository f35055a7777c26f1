/*
 * Checks fault codes read from a simulated dongle: the count on Home, the rows and definitions on
 * the Fault Codes tab (tab 3), clearing, and refreshing definitions from the web service.
 * Definitions come from the service's dtc.xml, which tests rewrite while the app runs. RowOf finds
 * a row index in screen text so later commands can tap that row. HomeSays polls the Home fault
 * text until it matches.
 */
using System.IO;
using System.Linq;
using Android.Widget;
using WelteLin;
using Xunit;

namespace TaldanoTests
{
	/// <summary>Issue 5: the car's fault codes on Home and the Fault Codes tab, their definitions, clearing.</summary>
	public class FaultCodeTests
	{
		/// <summary>The row number the screen gives the row holding text.</summary>
		static string RowOf(string screen, string text)
		{
			// Takes the first screen line that contains text; First throws if no line does.
			// Trimming and cutting at the first ':' leaves the row index, so "  1: C0300 | ..."
			// gives "1".
			string line = screen.Split('\n').First(l => l.Contains(text));
			return line.Trim().Split(':')[0];
		}

		static bool HomeSays(TestApp app, string text, double seconds)
		{
			return app.Host.WaitFor(() => app.Main.FindViewById<TextView>(Resource.Id.txtDTCs).Text == text, seconds);
		}

		[Fact]
		public void TheCarsCodesReachTheTabWithTheirDefinitions()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					app.NoFirmwareUpdate();
					// Home writes the count and the word on two lines, here 3 codes. After
					// clearing it shows "NO FAULTS" instead.
					Assert.True(HomeSays(app, "3\nFAULTS", 25), "Home counts the three codes");
					app.Run("tab 3");
					var screen = app.WaitForScreen("P0171 | System too lean (bank 1)", 10);
					Assert.Contains("dtcList ListView (3 rows)", screen);
					Assert.Contains("C0300 | Vehicle speed signal implausible", screen);
					// A code without a definition still gets a row, shown by its numeric form with
					// a generic description.
					Assert.Contains("0x1234 | Unknown fault code", screen);

					// The row is looked up by text rather than by a fixed index, so the test does
					// not depend on row order. Tapping it shows the full meaning and diagnostic
					// text in a dialog.
					var shown = app.Run("item dtcList " + RowOf(screen, "C0300 |"));
					Assert.Contains("dialog: C0300 | The speed signal received over the CAN bus does not match the wheel speed sensors.", shown);
					Assert.Contains("Check the ABS control unit", shown);
				}
			});
		}

		[Fact]
		public void ClearingEmptiesTheCodesOnTheTabAndHome()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					app.NoFirmwareUpdate();
					Assert.True(HomeSays(app, "3\nFAULTS", 25));
					app.Run("tab 3");
					Assert.Contains("Do you want to clear the fault codes?", app.Run("tap btnClearDTC"));
					// Clearing is confirmed with Yes. The codes are then read again, and both the
					// tab and Home must reach zero.
					app.Run("press Yes");
					Assert.True(app.WaitForOutput("dialog: Fault codes | Fault codes cleared", 10));
					// The codes are read again from the dongle, which has forgotten them.
					Assert.True(HomeSays(app, "NO FAULTS", 10));
					var screen = app.WaitForScreen("dtcList ListView (0 rows)", 5);
					Assert.Contains("txtDTCStatus TextView \"No faults\"", screen);
					Assert.Contains("dtcList ListView (0 rows)", screen);
				}
			});
		}

		[Fact]
		public void ClearingWithoutBluetoothSaysTheDongleIsNotConnected()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "descriptions/no-bt.xml", web: true))
				{
					// The no-bt dongle description leaves Bluetooth unavailable. Clearing is
					// refused with a not-connected dialog instead of being attempted.
					Assert.True(app.WaitForOutput("dialog: No Bluetooth", 10));
					app.Run("press OK", "tab 3", "tap btnClearDTC");
					Assert.Contains("dialog: Dongle not connected | Please connect your device to dongle to clear fault codes", app.Run("press Yes"));
				}
			});
		}

		/// <summary>
		/// A definition matches code and protocol; the refresh button fetches them again; selecting
		/// the tab with definitions kept fetches nothing; a failed fetch says so and keeps them.
		/// </summary>
		[Fact]
		public void DefinitionsMatchCodeAndProtocolAndAFailedRefreshKeepsThem()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					app.NoFirmwareUpdate();
					var dtc = Path.Combine(app.WebData, "dtc.xml");
					// Appends a definition whose numeric code equals the unknown code's but whose
					// Protocol differs. Because the row must still read Unknown and P1234 must
					// never appear, a matching code alone is not enough.
					File.WriteAllText(dtc, File.ReadAllText(dtc).Replace("</dtcs>",
						"<dtc PCode=\"P1234\" PCode_Numeric=\"0x1234\" Protocol=\"2\" Description=\"Other protocol\" Meaning=\"m\" Diagnostic=\"d\"/></dtcs>"));
					Assert.True(HomeSays(app, "3\nFAULTS", 25));
					app.Run("tab 3");
					var screen = app.WaitForScreen("P0171 | System too lean (bank 1)", 10);
					Assert.Contains("0x1234 | Unknown fault code", screen);
					Assert.DoesNotContain("P1234", screen);

					File.WriteAllText(dtc, File.ReadAllText(dtc).Replace("Vehicle speed signal implausible", "Vehicle speed signal lost"));
					app.Run("tap refreshButton");
					Assert.Contains("C0300 | Vehicle speed signal lost", app.WaitForScreen("C0300 | Vehicle speed signal lost", 10));

					app.StopWeb();
					// Switching to tab 0 and back to tab 3 must not fetch. Only the refresh button
					// does, so exactly one Connection error dialog is expected.
					app.Run("tab 0", "tab 3", "tap refreshButton");
					Assert.True(app.WaitForOutput("dialog: Connection error", 10));
					// Splitting the output on the dialog text gives more than 2 pieces only if the
					// dialog appeared twice. That must not happen within a second.
					Assert.False(app.Host.WaitFor(() => app.Output.Split(new[] { "dialog: Connection error" }, System.StringSplitOptions.None).Length > 2, 1),
						"only the refresh button fetched");
					screen = app.Run("press OK", "screen");
					Assert.Contains("dtcList ListView (3 rows)", screen);
					Assert.Contains("C0300 | Vehicle speed signal lost", screen);
				}
			});
		}
	}
}
