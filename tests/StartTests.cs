/*
 * Checks that the app, started in its own application domain with no web server, shows five tabs
 * with Home selected and a red comms button.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TaldanoTests
{
	public class StartTests
	{
		[Fact]
		public void MainActivityStartsWithItsFiveTabsAndHomeSelected()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: false))
				{
					var screen = app.Run("screen");
					Assert.Contains("action bar: *[Home] [EMCS] [Logging] [Fault Codes] [Dealers]", screen);
					Assert.Contains("commsButton Button bg=redbutton", screen);
				}
			});
		}
	}
}
