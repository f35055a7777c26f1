// Stand-in for the phone: starts the app's launcher activity and runs the typed commands of shared/HOST.md on the main thread, printing the screen and events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace StandIn.Host
{
	public class AndroidHost
	{
		static TextWriter output = Console.Out;
		static readonly object outputGate = new object();
		internal static string AppDir = AppDomain.CurrentDomain.BaseDirectory;
		internal static string DataDir = Path.GetTempPath();
		static AndroidHost current;
		Looper looper;
		volatile bool finished;

		internal static string FilesPath {
			get { return Path.Combine(DataDir, "files"); }
		}

		internal static string ExternalDir {
			get {
				var p = Path.Combine(DataDir, "external");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		// One line per event, as it happens.
		internal static void Event(string line)
		{
			lock (outputGate) {
				output.WriteLine(line);
				output.Flush();
			}
		}

		internal static void Uncaught(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			if (e is ThreadAbortException)
				return;
			Event("exception on thread " + (Thread.CurrentThread.Name ?? Thread.CurrentThread.ManagedThreadId.ToString()) + ": " + e.GetType().FullName + ": " + e.Message);
			foreach (var l in (e.StackTrace ?? "").Split('\n').Take(6))
				Event("    " + l.Trim());
		}

		public bool Finished {
			get { return finished; }
		}

		public Activity TopActivity {
			get { return ActivityStack.Top; }
		}

		// The phone has no active network: ConnectivityManager.ActiveNetworkInfo is null.
		public bool Offline {
			get { return Android.Net.ConnectivityManager.Offline; }
			set { Android.Net.ConnectivityManager.Offline = value; }
		}

		public static AndroidHost Start(string appAssemblyPath, string dataDir, string dongleFile, TextWriter output)
		{
			AndroidHost.output = output ?? Console.Out;
			AppDir = Path.GetDirectoryName(Path.GetFullPath(appAssemblyPath));
			DataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(DataDir);
			var app = Assembly.LoadFrom(appAssemblyPath);
			AppResources.Load(app);
			Manifest.Load(AppDir);
			var host = new AndroidHost();
			current = host;
			ActivityStack.Emptied += () => {
				host.finished = true;
				Event("app finished");
			};
			Android.Bluetooth.BluetoothAdapter.World = dongleFile != null
				? StandIn.Dongle.DongleWorld.Load(dongleFile)
				: new StandIn.Dongle.DongleWorld { BluetoothPresent = true, BluetoothEnabled = true, Devices = new List<StandIn.Dongle.DeviceEntry>() };
			host.looper = Looper.StartMain();
			Type launcher = null;
			foreach (var t in app.GetTypes()) {
				var a = t.GetCustomAttribute<ActivityAttribute>();
				if (a != null && a.MainLauncher && typeof(Activity).IsAssignableFrom(t))
					launcher = t;
			}
			if (launcher == null)
				throw new InvalidOperationException("no activity with MainLauncher = true in " + appAssemblyPath);
			host.looper.Invoke(() => {
				Android.App.Application.Context = new Android.App.Application();
				ActivityStack.Start(null, new Intent(Android.App.Application.Context, launcher), -1);
			});
			host.Settle();
			return host;
		}

		// Lets the main looper run what is already due.
		void Settle()
		{
			for (int i = 0; i < 3; i++)
				looper.Invoke(() => { });
		}

		public bool WaitFor(Func<bool> condition, double seconds)
		{
			var end = DateTime.UtcNow.AddSeconds(seconds);
			while (true) {
				bool ok = false;
				looper.Invoke(() => ok = condition());
				if (ok)
					return true;
				if (DateTime.UtcNow >= end)
					return false;
				Thread.Sleep(50);
			}
		}

		public void Stop()
		{
			if (looper != null)
				looper.Quit();
		}

		static void Say(string line)
		{
			Event(line);
		}

		// One command line, synchronously.
		public void Run(string command)
		{
			var line = command.Trim();
			int hash = line.IndexOf('#');
			if (hash == 0)
				return;
			if (line.Length == 0)
				return;
			var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			var verb = parts[0].ToLowerInvariant();
			var rest = line.Substring(parts[0].Length).Trim();
			if (verb == "wait") {
				double s;
				if (parts.Length < 2 || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s)) {
					Say("wait: seconds?");
					return;
				}
				Thread.Sleep(TimeSpan.FromSeconds(s));
				Settle();
				return;
			}
			if (verb == "quit") {
				Stop();
				finished = true;
				return;
			}
			if (verb == "dongle") {
				var w = Android.Bluetooth.BluetoothAdapter.World;
				if (parts.Length > 1 && parts[1] == "off" && w != null)
					w.PowerOff();
				else if (parts.Length > 1 && parts[1] == "on" && w != null)
					w.PowerOn();
				else
					Say("dongle: off or on");
				Settle();
				return;
			}
			looper.Invoke(() => {
				try {
					Command(verb, parts, rest);
				} catch (Exception e) {
					Uncaught(e);
				}
			});
			Settle();
		}

		void Command(string verb, string[] parts, string rest)
		{
			var act = ActivityStack.Top;
			if (act == null) {
				Say("no activity");
				return;
			}
			switch (verb) {
			case "screen":
				Screen.Print(act, Say);
				break;
			case "tap":
				Tap(act, Arg(parts, 1));
				break;
			case "press":
				Press(act, rest);
				break;
			case "item":
			case "longitem":
				Item(act, Arg(parts, 1), Arg(parts, 2), verb == "longitem");
				break;
			case "tab":
				int n;
				if (!int.TryParse(Arg(parts, 1), out n) || n < 0 || n >= act.actionBar.tabs.Count) {
					Say("tab: no tab " + Arg(parts, 1));
					break;
				}
				act.actionBar.SelectTab(act.actionBar.tabs[n]);
				break;
			case "menu":
				MenuCommand(act, Arg(parts, 1));
				break;
			case "pull":
				Pull(act, Arg(parts, 1));
				break;
			case "type":
				var tv = Find(act, Arg(parts, 1)) as TextView;
				if (tv == null) {
					Say("type: no text view " + Arg(parts, 1));
					break;
				}
				tv.HostType(rest.Length > parts[1].Length ? rest.Substring(parts[1].Length).Trim() : "");
				break;
			case "swipe":
			case "touch":
			case "pinch":
				Gesture(act, verb, parts);
				break;
			case "back":
				Back(act);
				break;
			case "up":
				var home = new MenuItem(Android.Resource.Id.Home, "Up", null);
				if (!act.PerformOptionsItemSelected(home))
					act.PerformNavigateUp();
				break;
			default:
				Say("unknown command: " + verb);
				break;
			}
		}

		static string Arg(string[] parts, int i)
		{
			return i < parts.Length ? parts[i] : "";
		}

		// The view with that id name in the top window: the action bar's custom view, then the content.
		static View Find(Activity act, string idName)
		{
			int id = AppResources.Value("Id", idName);
			if (id == 0)
				return null;
			View v = null;
			if (act.actionBar.customView != null)
				v = act.actionBar.customView.FindViewById(id);
			return v ?? act.content.FindViewById(id);
		}

		void Tap(Activity act, string idName)
		{
			var v = Find(act, idName);
			if (v == null) {
				Say("tap: no view " + idName);
				return;
			}
			if (v.Visibility != ViewStates.Visible)
				Say("tap: " + idName + " is " + v.Visibility.ToString().ToLowerInvariant());
			if (!v.PerformClick())
				Say("tap: " + idName + " does nothing");
		}

		void Press(Activity act, string text)
		{
			var d = ActivityStack.TopDialog(act);
			if (d == null) {
				Say("press: no dialog");
				return;
			}
			if (!d.Press(text))
				Say("press: no button " + text);
		}

		void Item(Activity act, string idName, string nText, bool longClick)
		{
			var lv = Find(act, idName) as ListView;
			int n;
			if (lv == null) {
				Say((longClick ? "longitem" : "item") + ": no list " + idName);
				return;
			}
			var rows = lv.Rows;
			if (!int.TryParse(nText, out n) || n < 0 || n >= rows.Length) {
				Say((longClick ? "longitem" : "item") + ": " + idName + " has no row " + nText + " (" + rows.Length + " rows)");
				return;
			}
			long itemId = lv.Adapter.GetItemId(n);
			// A row with its own click listener takes the tap, as on Android; else the list's item click.
			if (longClick)
				lv.HostItemLongClick(rows[n], n, itemId);
			else if (rows[n].HasClick)
				rows[n].PerformClick();
			else if (!lv.HostItemClick(rows[n], n, itemId))
				Say("item: " + idName + " does nothing");
		}

		void MenuCommand(Activity act, string idName)
		{
			int id = AppResources.Value("Id", idName);
			var open = ActivityStack.OpenMenu(act);
			if (open != null) {
				var item = open.FindItem(id);
				if (item == null || !item.IsVisible) {
					Say("menu: no item " + idName);
					return;
				}
				ActivityStack.ChooseContextItem(act, open, item);
				return;
			}
			var menu = Screen.OptionsMenu(act);
			var opt = menu.FindItem(id);
			if (opt == null || !opt.IsVisible) {
				Say("menu: no item " + idName);
				return;
			}
			act.PerformOptionsItemSelected(opt);
		}

		void Pull(Activity act, string idName)
		{
			var v = Find(act, idName);
			// A list inside a SwipeRefreshLayout: on a phone the layout takes the pull at the list's top.
			var srl = (v as Android.Support.V4.Widget.SwipeRefreshLayout) ?? (v is ListView ? v.Parent as Android.Support.V4.Widget.SwipeRefreshLayout : null);
			if (srl != null) {
				srl.HostPull();
				return;
			}
			if (v is ListView) {
				// As a finger pulls the list down past its top: overscroll steps until a pull bar (a
				// horizontal progress bar of the window) is full, which is when the app starts its reload; then the release.
				for (int i = 0; i < 40; i++) {
					v.HostOverScrollBy(0, -30, 0, 0, 0, 0, 0, 200, true);
					if (PullBarFull(act.content))
						break;
				}
				long t = Now;
				var up = MotionEvent.Obtain(t, t, MotionEventActions.Up, v.Width / 2f, v.Height / 2f, MetaKeyStates.None);
				v.OnTouchEvent(up);
				return;
			}
			Say("pull: no list or refresh layout " + idName);
		}

		static bool PullBarFull(View v)
		{
			var pb = v as ProgressBar;
			if (pb != null && pb.horizontal && pb.Max > 0 && pb.Progress >= pb.Max)
				return true;
			foreach (var c in v.HostChildren)
				if (PullBarFull(c))
					return true;
			return false;
		}

		static long Now {
			get { return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond; }
		}

		void Gesture(Activity act, string verb, string[] parts)
		{
			var v = Find(act, Arg(parts, 1));
			if (v == null) {
				Say(verb + ": no view " + Arg(parts, 1));
				return;
			}
			var inv = CultureInfo.InvariantCulture;
			float a, b = 0;
			if (!float.TryParse(Arg(parts, 2), NumberStyles.Float, inv, out a) || (verb != "pinch" && !float.TryParse(Arg(parts, 3), NumberStyles.Float, inv, out b))) {
				Say(verb + ": numbers?");
				return;
			}
			long down = Now;
			float cx = v.Width / 2f, cy = v.Height / 2f;
			Func<long, MotionEventActions, float[], float[], int, MotionEvent> ev = (t, action, xs, ys, index) => new MotionEvent(down, t, action, xs, ys, index);
			if (verb == "touch") {
				v.DispatchTouchEvent(ev(down, MotionEventActions.Down, new[] { a }, new[] { b }, 0));
				v.DispatchTouchEvent(ev(down + 50, MotionEventActions.Up, new[] { a }, new[] { b }, 0));
				return;
			}
			if (verb == "swipe") {
				v.DispatchTouchEvent(ev(down, MotionEventActions.Down, new[] { cx }, new[] { cy }, 0));
				for (int i = 1; i <= 10; i++)
					v.DispatchTouchEvent(ev(down + i * 16, MotionEventActions.Move, new[] { cx + a * i / 10 }, new[] { cy + b * i / 10 }, 0));
				v.DispatchTouchEvent(ev(down + 200, MotionEventActions.Up, new[] { cx + a }, new[] { cy + b }, 0));
				return;
			}
			// pinch: two fingers around the centre, their distance multiplied by FACTOR.
			float s0 = Math.Min(v.Width, v.Height) / 8f;
			Func<float, float[]> xsAt = s => new[] { cx - s, cx + s };
			var ys2 = new[] { cy, cy };
			v.DispatchTouchEvent(ev(down, MotionEventActions.Down, new[] { cx - s0 }, new[] { cy }, 0));
			v.DispatchTouchEvent(ev(down + 10, MotionEventActions.PointerDown, xsAt(s0), ys2, 1));
			for (int i = 1; i <= 10; i++)
				v.DispatchTouchEvent(ev(down + 10 + i * 16, MotionEventActions.Move, xsAt(s0 * (1 + (a - 1) * i / 10)), ys2, 0));
			v.DispatchTouchEvent(ev(down + 200, MotionEventActions.PointerUp, xsAt(s0 * a), ys2, 1));
			v.DispatchTouchEvent(ev(down + 210, MotionEventActions.Up, new[] { cx - s0 * a }, new[] { cy }, 0));
		}

		void Back(Activity act)
		{
			if (ActivityStack.OpenMenu(act) != null) {
				ActivityStack.CloseMenu(act);
				return;
			}
			var d = ActivityStack.TopDialog(act);
			if (d != null) {
				if (d.cancelable)
					d.Cancel();
				else
					Say("back: the dialog is not cancelable");
				return;
			}
			act.OnBackPressed();
		}
	}
}
