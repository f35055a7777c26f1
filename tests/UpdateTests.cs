/*
 * Drives the dongle firmware update end to end. Each test starts the app in its own application
 * domain with a described dongle and a local web server serving a fresh copy of the test data. It
 * then waits for the Hardware update dialog, answers it, and checks the connection status and the
 * dongle's resulting app version. Some tests first edit the copied firmware.xml to change what is
 * offered, or change the dongle's behaviour through BluetoothAdapter.World.Dongle. Dialog text is
 * matched literally, so wording changes break these assertions.
 */
using System.IO;
using Android.Bluetooth;
using WelteLin;
using Xunit;

namespace TaldanoTests
{
	/// <summary>Issue 6: the dongle firmware update through the web and dongle stand-ins.</summary>
	public class UpdateTests
	{
		[Fact]
		public void AnOptionalUpdateIsFlashedAndLeavesTheDongleAtTheNewVersion()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					Assert.True(app.WaitForOutput("dialog: Hardware update | There is an update for your hardware. Do you wish to perform an update? [No] [Yes]", 20));
					Assert.Contains("dialog: Please wait | Updating hardware", app.Run("press Yes"));
					// Waits on the activity's connection status rather than on output, allowing up
					// to 30 seconds for the transfer to finish.
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 30));
					// Reads the version from the dongle object itself, confirming the image was
					// written and not only that the app reached Validated.
					Assert.Equal(0x0102, BluetoothAdapter.World.Dongle.AppVersion);
					Assert.Contains("commsButton Button bg=greenbutton", app.Run("screen"));
				}
			});
		}

		/// <summary>The dongle misses data packet 19, so its acknowledgement stays away and packets 10 to 19 go again.</summary>
		[Fact]
		public void ADataPacketTheDongleMissesIsSentAgain()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					// Set before the dialog appears, so the dropped packet falls in the first
					// transfer. The test passes only if the resend still ends at Validated and
					// 0x0102.
					BluetoothAdapter.World.Dongle.MissPacket = 19;
					Assert.True(app.WaitForOutput("dialog: Hardware update", 20));
					app.Run("press Yes");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 30));
					Assert.Equal(0x0102, BluetoothAdapter.World.Dongle.AppVersion);
				}
			});
		}

		[Fact]
		public void ACrcThatDoesNotFitTheImageEndsInUpErrAndTheOldVersion()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					var f = Path.Combine(app.WebData, "firmware.xml");
					// Adds a crc attribute whose value does not match app_0102.bin, so the image
					// is rejected after End.
					File.WriteAllText(f, File.ReadAllText(f).Replace("file=\"app_0102.bin\"", "file=\"app_0102.bin\" crc=\"0x12345678\""));
					Assert.True(app.WaitForOutput("dialog: Hardware update", 20));
					app.Run("press Yes");
					Assert.True(app.WaitForOutput("dialog: UP_ERR | Error received after End with code CRCMismatch", 30));
					Assert.Equal(0x0100, BluetoothAdapter.World.Dongle.AppVersion);
					// Gives the app half a second to react to the error before checking that it
					// did not go on to Validated.
					app.Run("wait 0.5");
					Assert.NotEqual(APRMIWrapper.ConnectionStatus.Validated, app.Main.mi.Status);
				}
			});
		}

		/// <summary>A dongle stuck in its bootloader reports app version 0, is offered the app and flashed.</summary>
		[Fact]
		public void ADongleInItsBootloaderIsRescuedByFlashingTheApp()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "descriptions/bootloader.xml", web: true))
				{
					Assert.True(app.WaitForOutput("dialog: Hardware update", 20));
					app.Run("press Yes");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 30));
					Assert.Equal(0x0102, BluetoothAdapter.World.Dongle.AppVersion);
					// Mode shows the dongle left its bootloader and runs the app, not only that
					// the version field changed.
					Assert.Equal(StandIn.Dongle.DongleMode.App, BluetoothAdapter.World.Dongle.Mode);
				}
			});
		}

		/// <summary>A required update offers only OK; an image shorter than one packet goes as packet 0.</summary>
		[Fact]
		public void ARequiredUpdateOfAShortImageIsFlashed()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					// Seven bytes are written into the copied firmware folder, and firmware.xml is
					// then pointed at them in place of app_0102.bin.
					File.WriteAllBytes(Path.Combine(app.WebData, "firmware", "short.bin"), new byte[] { 1, 2, 3, 0xFE, 5, 6, 7 });
					var f = Path.Combine(app.WebData, "firmware.xml");
					// The search text depends on required coming right before file. If
					// firmware.xml changes its layout, nothing is replaced and the test fails on
					// the dialog text.
					File.WriteAllText(f, File.ReadAllText(f).Replace("required=\"false\" file=\"app_0102.bin\"", "required=\"true\" file=\"short.bin\""));
					Assert.True(app.WaitForOutput("dialog: Hardware update | There is a required update for your hardware. Tap OK to update. [OK]", 20));
					app.Run("press OK");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 30));
					Assert.Equal(0x0102, BluetoothAdapter.World.Dongle.AppVersion);
				}
			});
		}

		/// <summary>Refused, or the server out of reach: the dongle is validated at its old version.</summary>
		[Fact]
		public void WithoutAnUpdateTheDongleIsValidatedAsItIs()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					Assert.True(app.WaitForOutput("dialog: Hardware update", 20));
					app.Run("press No");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 5));

					// With the server stopped, the reconnect cannot fetch update data, the second
					// case this test covers.
					app.StopWeb();
					app.Run("dongle off");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Disconnected, 5));
					app.Run("dongle on", "tap commsButton", "press Yes");
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 20));
					// Counts the dialog over the whole output. Exactly one, from the first
					// connect, means the reconnect without the server offered none.
					Assert.Single(System.Text.RegularExpressions.Regex.Matches(app.Output, "dialog: Hardware update"));
					Assert.Equal(0x0100, BluetoothAdapter.World.Dongle.AppVersion);
				}
			});
		}

		/// <summary>The service answers with no update data: the dongle is validated as it is.</summary>
		[Fact]
		public void WithNoUpdateDataTheDongleIsValidatedAsItIs()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					// Removed from the copied web data, so the app's request finds no firmware
					// description.
					File.Delete(Path.Combine(app.WebData, "firmware.xml"));
					Assert.True(app.Host.WaitFor(() => app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 20));
					// Searches the whole output, so no update dialog appeared at any point during
					// the connect.
					Assert.DoesNotContain("dialog: Hardware update", app.Output);
				}
			});
		}
	}
}
