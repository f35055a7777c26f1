/*
 * Every test but the last starts a TestApp from a dongle description file with web: true and calls
 * NoFirmwareUpdate. It then waits for the connection wrapper mi to reach a status, for a dialog or
 * for a screen, and checks Main's fields and the screen dump, where the comms button's bg reads
 * green or red. The last test feeds a hand-made frame straight into APRMI.ProcessPacket and
 * records the result with a Recorder handler.
 */
using System.IO;
using System.Linq;
using Android.Bluetooth;
using WelteLin;
using Xunit;

namespace TaldanoTests
{
	/// <summary>Issue 4: the dongle stand-in, and connecting to it: device list, connection sequence, binding, status.</summary>
	public class ConnectTests
	{
		[Fact]
		public void OnePairedDongleConnectsAndShowsItsStatus()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					app.NoFirmwareUpdate();
					// mi can be null, as the offline theory also allows, so the wait checks it
					// before reading Status.
					Assert.True(app.Host.WaitFor(() => app.Main.mi != null && app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 20));
					Assert.Equal("WVWHV7AJ4AW420590", app.Main.VIN);
					Assert.Equal("5K0907115M", app.Main.Boxcode);
					Assert.Equal("0030", app.Main.Version);
					Assert.Contains("commsButton Button bg=greenbutton", app.Run("screen"));
					// The dialog prints as title | text, with the status parts separated by
					// slashes.
					Assert.Contains("dialog: TALDANO Mobile Dongle Status | Dongle online / VIN: WVWHV7AJ4AW420590 / Boxcode: 5K0907115M S0030 / Bound, At home",
						app.Run("tap commsButton"));
				}
			});
		}

		[Fact]
		public void BindingIsReportedOnTheNextConnect()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "descriptions/unbound.xml", web: true))
				{
					app.NoFirmwareUpdate();
					// The unbound dongle first raises this dialog while IsBound is still false;
					// after Yes the connection must still reach Validated.
					Assert.True(app.WaitForOutput("dialog: Dongle Unbound", 20));
					Assert.False(app.Main.IsBound);
					app.Run("press Yes");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 20));

					// The dongle loses power: the button turns red, and Reconnect brings it back once it is on.
					app.Run("dongle off");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Disconnected, 5));
					Assert.Contains("commsButton Button bg=redbutton", app.Run("screen"));
					Assert.Contains("Reconnect? [No] [Yes]", app.Run("dongle on", "tap commsButton"));
					app.Run("press Yes");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 20));
					Assert.True(app.Main.IsBound && app.Main.IsAtHome);
				}
			});
		}

		[Fact]
		public void SeveralPairedDonglesAreListedAndTheChosenOneConnects()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "descriptions/two-dongles.xml", web: true))
				{
					app.NoFirmwareUpdate();
					var screen = app.WaitForScreen("== DeviceList", 10);
					Assert.Contains("paireddevs ListView (2 rows)\n    0: TALDANO-MOBILE-0001 00:12:6F:7A:00:01\n    1: TALDANO-MOBILE-0002 00:12:6F:7A:00:02", screen);
					app.Run("tap btn_scan");
					Assert.Contains("0: TALDANO-MOBILE-0003 00:12:6F:7A:00:03", app.WaitForScreen("newdevs ListView (1 rows)", 5));
					app.Run("item paireddevs 1");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 20));
					// Row 1 of the paired list is the second dongle, so its address must be the
					// one in use.
					Assert.Equal("00:12:6F:7A:00:02", app.Main.mi.DeviceAddress);
				}
			});
		}

		/// <summary>A scan that finds nothing lists "No devices found"; tapping it leaves the list open.</summary>
		[Fact]
		public void TappingNoDevicesFoundKeepsTheListOpen()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "descriptions/two-dongles.xml", web: true))
				{
					app.NoFirmwareUpdate();
					// With the only unpaired dongle out of range, the scan finds nothing and the
					// list gets a single placeholder row.
					BluetoothAdapter.World.Devices.First(d => d.Name == "TALDANO-MOBILE-0003").InRange = false;
					app.WaitForScreen("== DeviceList", 10);
					app.Run("tap btn_scan");
					Assert.Contains("0: No devices found", app.WaitForScreen("newdevs ListView (1 rows)", 5));
					var shown = app.Run("item newdevs 0", "screen");
					Assert.DoesNotContain("exception", shown);
					Assert.Contains("== DeviceList", shown);
				}
			});
		}

		/// <summary>Each connect attempt takes the next way of making the socket: the third uses the second way.</summary>
		[Fact]
		public void RetriesAfterAFailedConnectTryTheNextSocketMethod()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "descriptions/out-of-range.xml", web: true))
				{
					app.NoFirmwareUpdate();
					var log = Path.Combine(app.DataDir, "external", "TALDANO", "log.txt");
					// The log may be missing or busy, so an IOException, which also covers a
					// missing file or folder, counts as not yet. The wait ends once the log holds
					// Method: 2.
					Assert.True(app.Host.WaitFor(() => { try { return File.ReadAllText(log).Contains("Method: 2"); } catch (IOException) { return false; } }, 20));
					BluetoothAdapter.World.Devices.First(d => d.IsDongle).InRange = true;
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 20));
				}
			});
		}

		[Theory]
		[InlineData("descriptions/no-bt.xml|No Bluetooth")]
		[InlineData("descriptions/bt-off.xml|Bluetooth not enabled")]
		[InlineData("descriptions/no-dongle.xml|No devices")]
		[InlineData("descriptions/other-car.xml|Unable to Operate")]
		public void WithoutAUsableDongleTheAppSaysWhyAndStaysOffline(string dongleAndDialog)
		{
			TestApp.Isolated(() =>
			{
				// The theory's value is passed to Isolated and read back inside through
				// TestApp.Arg. Splitting at | gives the file and the title:
				// descriptions/bt-off.xml|Bluetooth not enabled gives descriptions/bt-off.xml and
				// Bluetooth not enabled.
				var c = TestApp.Arg.Split('|');
				using (var app = new TestApp(dongle: c[0], web: true))
				{
					app.NoFirmwareUpdate();
					// The trailing " |" makes the title match whole, so a longer title that begins
					// with No devices cannot satisfy it.
					Assert.True(app.WaitForOutput("dialog: " + c[1] + " |", 15));
					// mi may be null if no connection object was made, or present but not
					// connected.
					Assert.True(app.Main.mi == null || !app.Main.mi.IsConnected());
					Assert.Contains("commsButton Button bg=redbutton", app.Run("screen"));
				}
			}, dongleAndDialog);
		}

		/// <summary>A reply payload of 254 bytes has FE as its length's low byte, which is not escaped.</summary>
		[Fact]
		public void AReplyOf254BytesIsReceived()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: false))
				{
					var handler = new Recorder();
					// The payload is bytes 0 to 253. The FE after the first byte is the length's
					// low byte, with 00 after it. The frame ends with FE and the low byte of the
					// payload sum: 32131 gives 131.
					var payload = Enumerable.Range(0, 254).Select(i => (byte)i).ToArray();
					var frame = new byte[] { 0xFE, 0xFE, 0x00 }.Concat(payload)
						.Concat(new byte[] { 0xFE, (byte)payload.Sum(b => b) }).ToArray();
					new APRMI(handler).ProcessPacket(frame, frame.Length);
					// The data message's Arg1 must equal the whole frame, 3 + 254 + 2 = 259 bytes.
					Assert.True(app.Host.WaitFor(() => handler.Received == frame.Length, 2));
				}
			});
		}

		/// <summary>
		/// Keeps the Arg1 of the latest MSG_DATA_RECEIVED message and ignores all other messages,
		/// while the test polls Received.
		/// </summary>
		class Recorder : Android.OS.Handler
		{
			public int Received;

			public override void HandleMessage(Android.OS.Message msg)
			{
				if (msg.What == (int)APRMI.ConnectionMessage.MSG_DATA_RECEIVED)
					Received = msg.Arg1;
			}
		}
	}
}
