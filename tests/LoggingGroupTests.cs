/*
 * Covers the Logging tab (tab 2): fetching logging groups from the web service into the local
 * database, the memory map built from a group's parameters, failure and offline behaviour, and
 * custom groups. Without a dongle the groups are stored under DEMO, and with a validated dongle
 * under the dongle's box code. Tests read the database through the tab's db field as well as the
 * screen. The custom-group test moves between the tab and GroupActivity and then checks the stored
 * parameters after each save and delete.
 */
using System.IO;
using System.Linq;
using WelteLin;
using Xunit;

namespace TaldanoTests
{
	/// <summary>Issue 8: the Logging tab, refreshing groups, custom groups.</summary>
	public class LoggingGroupTests
	{
		[Fact]
		public void GroupsFromTheServiceLandInTheDatabaseWithTheirMemoryMap()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: true))
				{
					// A parameter far from the others needs a block of its own (a block is at most 255 bytes).
					var f = Path.Combine(app.WebData, "logging_groups.xml");
					// The new parameter is inserted right after the one using the PCT conversion,
					// and it sits 0x200 bytes past the group's first address. That distance is
					// beyond the 255-byte block limit.
					File.WriteAllText(f, File.ReadAllText(f).Replace("ConversionID=\"PCT\"/>",
						"ConversionID=\"PCT\"/>\n<parameter Name=\"far\" Description=\"Far\" DataType=\"UWORD\" Address=\"0x00010200\" Endianness=\"true\" Lowerlimit=\"0\" Upperlimit=\"1\" EventChannelType=\"0\" ConversionID=\"TEMP\"/>"));
					// Nothing is stored before the first pull, so the tab starts with its empty
					// text.
					Assert.Contains("nodatacontent1 TextView \"No logging groups\"", app.Run("tab 2", "screen"));
					app.Run("pull swiperefresh");
					// Demo engine now counts 5 parameters: its own 4 plus the inserted one.
					Assert.Contains("1: Demo engine | 5 parameters\n          2: Demo intake | 2 parameters", app.WaitForScreen("Demo intake", 10));

					var db = app.Main.loggingtab.db;
					var grp = db.GetGroups("DEMO", 0).Single(g => g.Description == "Demo engine");
					var prms = db.GetParameters(grp.LocalGroupID, 0);
					// Parameters come back from the database in their file order, with the
					// inserted one last.
					Assert.Equal(new[] { "nmot", "tmot", "pboost", "wped", "far" }, prms.Select(p => p.Name));
					Assert.Equal(0x00010004u, prms[2].Address);
					Assert.Equal("SWORD", prms[2].Datatype);
					var temp = db.GetConversionsByID("TEMP")[0];
					Assert.Equal(new[] { 4f, 192f, 3f }, new[] { temp.Rat_Coef_B, temp.Rat_Coef_C, temp.Rat_Coef_F });

					// A LoggingGroup is built from the stored group, its parameters, and the first
					// conversion stored for each parameter's conversion ID.
					var lg = new LoggingGroup(grp, prms, prms.Select(p => db.GetConversionsByID(p.ConversionID)[0]).ToList());
					Assert.Equal(5, lg.MemoryMap.paramCount);
					// The first block starts at 0x00010000 and spans 7 bytes for the four nearby
					// parameters. The far parameter gets a second block at its own address, 2
					// bytes long.
					Assert.Equal(new uint[] { 0x00010000, 0x00010200 }, lg.MemoryMap.memoryMap.Select(b => b.Address));
					Assert.Equal(new[] { 7, 2 }, lg.MemoryMap.memoryMap.Select(b => b.Length));
					// Every parameter must fall wholly inside exactly one block that also lists
					// it. GetVarLength supplies the byte size used for the end check.
					foreach (var p in prms)
						Assert.Single(lg.MemoryMap.memoryMap, b => b.Parameters.Contains(p)
							&& b.Address <= p.Address && p.Address + TimeStampConvert.GetVarLength(p) <= b.Address + b.Length);
				}
			});
		}

		[Fact]
		public void WithTheServerDownTheStoredGroupsStayAndDemoModeMakesNoCustomGroups()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: true))
				{
					app.Run("tab 2", "pull swiperefresh");
					app.WaitForScreen("2: Demo intake | 2 parameters", 10);
					app.StopWeb();
					app.Run("pull swiperefresh");
					Assert.True(app.WaitForOutput("dialog: Connection error", 10));
					// After the failed pull, the groups from the earlier pull stay on screen and
					// in the database: Demo engine still has 4 parameters, and there are 2 groups
					// in total.
					Assert.Contains("1: Demo engine | 4 parameters\n          2: Demo intake | 2 parameters", app.Run("screen"));
					Assert.Equal(2, app.Main.loggingtab.db.GetGroups("DEMO", 0).Count);
					// Without a dongle the add button refuses instead of opening the group editor.
					Assert.Contains("dialog: Demo mode | Can't create custom groups when not connected to a dongle", app.Run("tap addButton"));
				}
			});
		}

		[Fact]
		public void OfflinePullShowsTheAlertAndStopsTheSpinner()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: true))
				{
					app.Host.Offline = true;
					var screen = app.Run("tab 2", "pull swiperefresh", "screen");
					Assert.Contains("dialog: No Internet connection", screen);
					// The offline alert appears and the list is not left showing a refresh in
					// progress.
					Assert.DoesNotContain("(refreshing)", screen);
				}
			});
		}

		[Fact]
		public void CustomGroupIsMadeEditedAndDeletedThroughTheTab()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(dongle: "dongle.xml", web: true))
				{
					app.NoFirmwareUpdate();
					// Custom groups need the dongle's connection to be validated first.
					Assert.True(app.Host.WaitFor(() => app.Main.mi != null && app.Main.mi.Status == APRMIWrapper.ConnectionStatus.Validated, 20));
					Assert.Contains("dialog: No parameters | Please refresh groups list first", app.Run("tab 2", "tap addButton"));
					app.Run("press OK", "pull swiperefresh");
					app.WaitForScreen("2: Boost control | 2 parameters", 10);

					app.Run("tap addButton");
					Assert.True(app.Host.WaitFor(() => app.Host.TopActivity is GroupActivity, 5));
					// Saving is checked in order: a missing name is reported first, then, once a
					// name is typed, a missing parameter selection.
					Assert.Contains("dialog: Group name | Please enter a name for the group", app.Run("tap btnSave"));
					Assert.Contains("dialog: No parameters | Please select at least one parameter", app.Run("press OK", "type txtName Mine", "tap btnSave"));
					// Parameter rows 0 and 2 are selected, giving the group 2 parameters. It
					// appears as row 4, under a header row 3 for custom groups.
					app.Run("press OK", "item lstCParams 0", "item lstCParams 2", "tap btnSave");
					Assert.Contains("3: Custom Logging Groups | User-defined logging groups. Long tap to delete or edit group.\n          4: Mine | 2 parameters", app.WaitForScreen("4: Mine", 5));

					app.Run("longitem loggingList 4", "menu editgroup");
					var screen = app.WaitForScreen("== GroupActivity", 5);
					Assert.Contains("txtName EditText \"Mine\"", screen);
					// The editor reopens with the saved name, and with rows 0 and 2 checked
					// against the parameter list.
					Assert.Contains("0: Engine speed (checked) | Limits: 0.00 ... 7,000.00\n    1: Coolant temperature | Limits: -48.00 ... 143.00\n    2: Boost pressure (checked) | Limits: -100.00 ... 300.00\n    3: Lambda | Limits: 0.50 ... 1.50", screen);
					app.Run("item lstCParams 3", "tap btnSave");
					app.WaitForScreen("4: Mine | 3 parameters", 5);
					var db = app.Main.loggingtab.db;
					// The custom group is stored under the box code with 1 as the second argument.
					// There must be exactly one such group, now holding 3 parameters in list
					// order.
					int id = db.GetGroups("5K0907115M", 1).Single().LocalGroupID;
					Assert.Equal(new[] { "nmot", "pboost", "lambda" }, db.GetParameters(id, 1).Select(p => p.Name));

					app.Run("longitem loggingList 4", "menu deletegroup");
					// Deleting returns the list to 3 rows and removes the group and its parameters
					// from the database.
					Assert.DoesNotContain("Mine", app.WaitForScreen("(3 rows)", 5));
					Assert.Empty(db.GetGroups("5K0907115M", 1));
					Assert.Empty(db.GetParameters(id, 1));
				}
			});
		}
	}
}
