/*
 * Each test runs in TestApp.Isolated with a TestApp made with web: true, refreshes the logging
 * list on tab 2 and waits for the demo groups before opening one. Steps are text commands whose
 * output is a screen dump for the asserts to search. The OGLCharting views are also read directly:
 * their MemoryManager samples, their following and picker flags and their XLeft to XRight window.
 * The charts fill and redraw while the test goes on, so each check on them waits with a timeout.
 */
using System;
using System.Text.RegularExpressions;
using WelteLin;
using Xunit;

namespace TaldanoTests
{
	/// <summary>Issue 9: the chart screen, demo data, graph assignment, touch.</summary>
	public class ChartTests
	{
		[Fact]
		public void DemoDataReachesBothChartsForTheAssignedParametersOnly()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: true))
				{
					app.Run("tab 2", "pull swiperefresh");
					app.WaitForScreen("1: Demo engine | 4 parameters", 10);
					app.Run("item loggingList 1");
					Assert.True(app.Host.WaitFor(() => app.Host.TopActivity is ChartingActivity, 5));
					// Touches before Start, with no data yet, do nothing.
					Assert.DoesNotContain("exception", app.Run("touch oglGraph1 300 100", "swipe oglGraph1 -200 0", "wait 1"));
					// With no parameter assigned yet, Start refuses with this message, and OK
					// closes it before the split is set up.
					Assert.Contains("Please assign at least one parameter to each logging graph.", app.Run("tap btnStart"));
					app.Run("press OK", "tap btnSplit", "press Yes", "item lstVars 0");
					// Graph 1 ends with two parameters and graph 2 with one, which the series
					// counts checked below rely on.
					Assert.Contains("0: Engine speed | No graph\n      1: Coolant temperature | Graph 2\n      2: Boost pressure | Graph 1\n      3: Accelerator pedal | Graph 1", app.Run("screen"));

					app.Run("tap btnStart");
					var g1 = app.Host.TopActivity.FindViewById<OGLCharting>(Resource.Id.oglGraph1).MemoryManager;
					var g2 = app.Host.TopActivity.FindViewById<OGLCharting>(Resource.Id.oglGraph2).MemoryManager;
					Assert.True(app.Host.WaitFor(() => g1.Datapoint >= 3 && g2.Datapoint >= 3, 5));
					// session.demo.csv's first rows: graph 1 Boost pressure and Accelerator pedal, graph 2 Coolant temperature.
					Assert.Equal(2, g1.currBlock.Data.Length);
					Assert.Single(g2.currBlock.Data);
					// GetValue takes the series first, since graph 2, with one series, only uses
					// 0; each row checks samples 1, 3 and 5 of one series.
					Assert.Equal(new[] { 61.6f, 66.1f, 70.7f }, new[] { g1.GetValue(0, 1), g1.GetValue(0, 3), g1.GetValue(0, 5) });
					Assert.Equal(new[] { 61.8f, 64.2f, 66.5f }, new[] { g1.GetValue(1, 1), g1.GetValue(1, 3), g1.GetValue(1, 5) });
					Assert.Equal(new[] { 80.0f, 80.0f, 80.1f }, new[] { g2.GetValue(0, 1), g2.GetValue(0, 3), g2.GetValue(0, 5) });

					// Both charts render their series.
					var screen = app.WaitForScreen("frame: 1 line strips [strip 1:", 5);
					Assert.Matches(@"oglGraph1 OGLCharting \d+x\d+ frame: 2 line strips \[strip 1: [1-9]", screen);
					Assert.Matches(@"oglGraph2 OGLCharting \d+x\d+ frame: 1 line strips \[strip 1: [1-9]\d* points, x [\d.]+\.\.[\d.]+, y 80\.", screen);
				}
			});
		}

		[Fact]
		public void SplitterResizesAndTouchesPanZoomAndPickBothCharts()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: true))
				{
					app.Run("tab 2", "pull swiperefresh");
					app.WaitForScreen("1: Demo engine | 4 parameters", 10);
					app.Run("item loggingList 1", "tap btnSplit", "press Yes", "tap btnStart");
					var c1 = app.Host.TopActivity.FindViewById<OGLCharting>(Resource.Id.oglGraph1);
					var c2 = app.Host.TopActivity.FindViewById<OGLCharting>(Resource.Id.oglGraph2);
					Assert.True(app.Host.WaitFor(() => c1.MemoryManager.Datapoint >= 30, 6));

					// Dragging the splitter down grows graph 1 at graph 2's cost.
					var m = Regex.Match(app.Run("swipe graphSplit 0 100", "screen"), @"oglGraph1 OGLCharting \d+x(\d+)[^\n]*\n.*\n.*\n\s*oglGraph2 OGLCharting \d+x(\d+)");
					Assert.True(m.Success);
					// Graph 1 must end more than 50 taller than graph 2: 380 against 300 passes,
					// while 340 against 300 fails.
					Assert.True(int.Parse(m.Groups[1].Value) > int.Parse(m.Groups[2].Value) + 50);

					// A pan stops both charts following and moves them together.
					app.Run("swipe oglGraph1 -200 0");
					Assert.True(app.Host.WaitFor(() => !c1.isFollowing && !c2.isFollowing && c1.XRight == c2.XRight && c1.XLeft == c2.XLeft, 2));
					// The span is taken after the pan. The pinch on graph 1 must bring graph 2's
					// span to half of it, within a tenth: a span of 10 must become between 4 and
					// 6.
					float span = c1.XRight - c1.XLeft;
					app.Run("pinch oglGraph1 2");
					Assert.True(app.Host.WaitFor(() => Math.Abs(c2.XRight - c2.XLeft - span / 2) < span / 10, 2));
					app.Run("wait 0.5");
					Assert.False(c1.isPickerShown || c2.isPickerShown, "a pinch is no tap");
					app.Run("touch oglGraph1 300 100");
					Assert.True(app.Host.WaitFor(() => c1.isPickerShown && c2.isPickerShown, 2));
				}
			});
		}

		[Fact]
		public void TapLeftOfTheFirstSamplePutsThePickerOnIt()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: true))
				{
					app.Run("tab 2", "pull swiperefresh");
					app.WaitForScreen("1: Demo engine | 4 parameters", 10);
					app.Run("item loggingList 1", "tap btnSplit", "press Yes", "tap btnStart");
					var c1 = app.Host.TopActivity.FindViewById<OGLCharting>(Resource.Id.oglGraph1);
					Assert.True(app.Host.WaitFor(() => c1.MemoryManager.Datapoint >= 3, 5));
					// The window starts at 0; a tap in the label strip asks for a time before it.
					app.Run("touch oglGraph1 20 100");
					Assert.True(app.Host.WaitFor(() => c1.isPickerShown, 2));
					// The marks sit at the first sample's values (Boost pressure 61.6, Accelerator pedal 61.8).
					Assert.Matches(@"oglGraph1 OGLCharting \d+x\d+ frame: [^\n]*\[lines 5: 4 points, x [-\d.]+\.\.[\d.]+, y 61\.6\.\.61\.8\]", app.WaitForScreen("[lines 5:", 5));
				}
			});
		}

		[Fact]
		public void AssignmentSavedOnStartComesBackWhenTheGroupOpensAgain()
		{
			TestApp.Isolated(() =>
			{
				using (var app = new TestApp(web: true))
				{
					app.Run("tab 2", "pull swiperefresh");
					app.WaitForScreen("2: Demo intake | 2 parameters", 10);
					// The section header opens nothing.
					Assert.DoesNotContain("activity started: ChartingActivity", app.Run("item loggingList 0", "wait 0.3"));

					// Group 2's assignment is set through btnLeft, the confirmation and row 1, and
					// Start stores it. Back then returns to MainActivity before the group is
					// reopened.
					app.Run("item loggingList 2", "tap btnLeft", "press Yes", "item lstVars 1", "tap btnStart");
					Assert.True(app.Host.WaitFor(() => app.Host.TopActivity is ChartingActivity, 5));
					app.Run("back");
					Assert.True(app.Host.WaitFor(() => app.Host.TopActivity is MainActivity, 5));
					app.Run("item loggingList 2");
					Assert.Contains("0: Boost pressure | Graph 1\n      1: Intake air temperature | Graph 2", app.WaitForScreen("lstVars", 5));
				}
			});
		}
	}
}
