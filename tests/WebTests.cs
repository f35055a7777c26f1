using System.IO;
using System.Linq;
using WelteLin.mobiledev.pelvavan.com;
using Xunit;

namespace TaldanoTests
{
	/// <summary>Issue 3: the web service and vendor site stand-in, reached through the proxy setting
	/// (the news feed on the Home tab: HomeTests).</summary>
	public class WebTests
	{
		[Fact]
		public void PullingTheLoggingTabLoadsTheGroupsOfTheDataFile()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: true))
				{
					app.Run("tab 2", "pull swiperefresh");
					var screen = app.WaitForScreen("2: Demo intake | 2 parameters", 10);
					Assert.Contains("1: Demo engine | 4 parameters", screen);

					var f = Path.Combine(app.WebData, "logging_groups.xml");
					File.WriteAllText(f, File.ReadAllText(f).Replace("  </box>\n</logging>",
						"    <group Description=\"Demo pedal\" GroupType=\"X\" SecurityType=\"0\" LoggingType=\"0\" LoggingProtocol=\"1\">\n" +
						"      <parameter Name=\"wped\" Description=\"Pedal\" DataType=\"UBYTE\" Address=\"0x00010006\" Endianness=\"true\" Lowerlimit=\"0\" Upperlimit=\"100\" EventChannelType=\"0\" ConversionID=\"PCT\"/>\n" +
						"    </group>\n  </box>\n</logging>"));
					app.Run("pull swiperefresh");
					Assert.Contains("3: Demo pedal | 1 parameters", app.WaitForScreen("3: Demo pedal", 10));
				}
			});
		}

		[Fact]
		public void TheAppsClientReadsLoggingGroupsAndDongleUpdates()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: true, start: false))
				{
					var ws = new ValdeNo();
					var groups = ws.LoadLoggingGroups("DEMO", "DEMO", "0001");
					Assert.Equal(new[] { "Demo engine", "Demo intake" }, groups.Select(g => g.Description));
					Assert.Equal(new uint[] { 0x10000, 0x10002, 0x10004, 0x10006 }, groups[0].Parameters.Select(p => p.Address));
					Assert.Equal(new[] { "RPM", "TEMP", "KPA", "PCT" }, groups[0].Conversions.Select(c => c.ConversionID));
					Assert.Equal(5, groups[1].Conversions.Single(c => c.ConversionID == "IAT").Lookup_Table.Length);

					var old = ws.CheckDongleUpdate(new DongleVersionData { AppVersion = 0x0100, BootLoaderVersion = 0x0100 });
					Assert.True(old.AppAvailable);
					Assert.False(old.BootLoaderAvailable);
					Assert.Equal(0x0102, old.AppNewVersion);
					Assert.Equal("http://www.vendor.example/firmware/app_0102.bin", old.AppData);
					var image = new System.Net.WebClient().DownloadData(old.AppData);
					Assert.Equal((long)StandIn.Web.SoapService.Crc32(image), old.AppCRC);

					var current = ws.CheckDongleUpdate(new DongleVersionData { AppVersion = 0x0102, BootLoaderVersion = 0x0100 });
					Assert.False(current.AppAvailable || current.BootLoaderAvailable);
				}
			});
		}
	}
}
