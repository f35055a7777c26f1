// Stand-in for the Android system around the app: the activity stack, windows and dialogs, broadcasts, and the host that starts the app and runs typed commands (shared/HOST.md).
using System;
using System.Collections.Generic;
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
	internal static class Broadcasts
	{
		static readonly List<Tuple<Context, BroadcastReceiver, IntentFilter>> receivers = new List<Tuple<Context, BroadcastReceiver, IntentFilter>>();

		internal static void Register(Context context, BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (receivers)
				receivers.Add(Tuple.Create(context, receiver, filter));
		}

		internal static void Unregister(BroadcastReceiver receiver)
		{
			lock (receivers)
				receivers.RemoveAll(r => r.Item2 == receiver);
		}

		// Delivered on the main thread to each registered receiver whose filter has the action.
		internal static void Send(Intent intent)
		{
			// Matches on the action alone; Android also tests the filter's categories, data and
			// type, and sends to receivers of other apps too.
			Looper.MainLooper.Enqueue(() => {
				Tuple<Context, BroadcastReceiver, IntentFilter>[] match;
				lock (receivers)
					match = receivers.Where(r => r.Item3.actions.Contains(intent.Action)).ToArray();
				foreach (var r in match) {
					bool still;
					lock (receivers)
						still = receivers.Contains(r);
					if (still)
						r.Item2.OnReceive(r.Item1, intent);
				}
			}, 0, null);
		}
	}

	public static class ActivityStack
	{
		internal static readonly List<Activity> stack = new List<Activity>();
		internal static event Action Emptied;
		static readonly Dictionary<Activity, Menu> openMenus = new Dictionary<Activity, Menu>();
		static readonly Dictionary<Menu, Tuple<object, Activity>> menuOwners = new Dictionary<Menu, Tuple<object, Activity>>();

		internal static Activity Top {
			get {
				lock (stack)
					return stack.Count == 0 ? null : stack[stack.Count - 1];
			}
		}

		static bool IsDialogTheme(Type t)
		{
			var a = t.GetCustomAttribute<ActivityAttribute>();
			return a != null && a.Theme != null && a.Theme.Contains("Theme.Dialog");
		}

		internal static bool IsLandscape(Activity a)
		{
			var attr = a.GetType().GetCustomAttribute<ActivityAttribute>();
			return attr != null && (attr.ScreenOrientation == Android.Content.PM.ScreenOrientation.Landscape || attr.ScreenOrientation == Android.Content.PM.ScreenOrientation.SensorLandscape);
		}

		// From any thread: the start runs on the main looper, after the caller's current work.
		internal static void Start(Activity caller, Intent intent, int requestCode)
		{
			Looper.MainLooper.Enqueue(() => Launch(caller, intent, requestCode), 0, null);
		}

		static void Launch(Activity caller, Intent intent, int requestCode)
		{
			if (intent.Component == null) {
				OtherApp(caller, intent, requestCode);
				return;
			}
			var act = (Activity)Activator.CreateInstance(intent.Component);
			act.intent = intent;
			act.caller = caller;
			act.requestCode = requestCode;
			var below = Top;
			if (below != null && below.resumed)
				below.PerformPause();
			lock (stack)
				stack.Add(act);
			AndroidHost.Event("activity started: " + act.GetType().Name);
			act.PerformCreate();
			if (act.finishing) {
				// Finished in OnCreate: destroyed without being shown; the one below comes back.
				Remove(act);
				return;
			}
			act.PerformStart();
			act.PerformResume();
			ShowWindow(act);
			if (below != null && !IsDialogTheme(act.GetType()) && !below.stopped && !below.destroyed)
				below.PerformStop();
		}

		internal static void Finish(Activity act)
		{
			Looper.MainLooper.Enqueue(() => {
				if (act.destroyed || !act.created)
					return;
				lock (stack)
					if (!stack.Contains(act))
						return;
				Remove(act);
			}, 0, null);
		}

		/// <summary>
		/// Pauses, stops and destroys the finished activity before the one below restarts and
		/// resumes; Android resumes that one first and stops and destroys the finished one after.
		/// </summary>
		static void Remove(Activity act)
		{
			bool wasTop = Top == act;
			lock (stack)
				stack.Remove(act);
			lock (openMenus)
				openMenus.Remove(act);
			if (act.resumed)
				act.PerformPause();
			if (!act.stopped && act.created)
				act.PerformStop();
			act.PerformDestroy();
			lock (act.dialogs)
				act.dialogs.Clear();
			AndroidHost.Event("activity finished: " + act.GetType().Name);
			// The result comes before the caller's restart and start; Android calls
			// OnActivityResult after OnStart, just before OnResume.
			if (act.caller != null && act.requestCode >= 0 && !act.caller.destroyed)
				act.caller.PerformActivityResult(act.requestCode, act.resultCode, act.resultData);
			var top = Top;
			if (top == null) {
				var e = Emptied;
				if (e != null)
					e();
				return;
			}
			if (wasTop && !top.resumed) {
				if (top.stopped) {
					top.PerformRestart();
					top.PerformStart();
				}
				top.PerformResume();
			}
		}

		// Intents no activity of the app takes: another app's part, played here.
		static void OtherApp(Activity caller, Intent intent, int requestCode)
		{
			if (intent.Action == Intent.ActionSend) {
				var stream = intent.GetExtra(Intent.ExtraStream);
				AndroidHost.Event("intent sent: ACTION_SEND type=" + intent.Type + " subject=\"" + intent.GetExtra(Intent.ExtraSubject)
					+ "\" text=\"" + intent.GetExtra(Intent.ExtraText) + "\" stream=" + (stream == null ? "none" : stream.ToString()));
				return;
			}
			// No picker is shown: an empty file is made under the data directory and Result.Ok
			// with its file Uri comes back at once, where Android lets the user pick and returns a
			// content Uri.
			if (intent.Action == Intent.ActionCreateDocument) {
				var name = intent.GetExtra(Intent.ExtraTitle) as string ?? "document";
				var dir = Path.Combine(AndroidHost.DataDir, "Documents");
				Directory.CreateDirectory(dir);
				var path = Path.Combine(dir, name);
				File.WriteAllBytes(path, new byte[0]);
				AndroidHost.Event("intent sent: ACTION_CREATE_DOCUMENT type=" + intent.Type + " -> " + path);
				var data = new Intent();
				data.Data = Android.Net.Uri.FromFile(new Java.IO.File(path));
				if (caller != null && requestCode >= 0)
					caller.PerformActivityResult(requestCode, Result.Ok, data);
				return;
			}
			// Only logged; Android's StartActivity throws ActivityNotFoundException when no app
			// takes an implicit intent.
			AndroidHost.Event("intent sent: " + intent.Action + (intent.Data != null ? " " + intent.Data : "") + " (no app takes it)");
		}

		/// <summary>
		/// Window sizes are fixed at 1080 by 1920, turned only by the activity attribute's
		/// orientation; Android takes them from the device's screen.
		/// </summary>
		internal static int WindowWidth(Activity a)
		{
			return IsLandscape(a) ? 1920 : 1080;
		}

		internal static int WindowHeight(Activity a)
		{
			return IsLandscape(a) ? 1080 : 1920;
		}

		static void ShowWindow(Activity act)
		{
			act.shown = true;
			Layout(act.content, WindowWidth(act), WindowHeight(act));
			if (act.actionBar.customView != null) {
				Layout(act.actionBar.customView, WindowWidth(act), 168);
				Shown(act.actionBar.customView);
			}
			Shown(act.content);
		}

		internal static void ContentChanged(Activity act)
		{
			if (act.shown)
				ShowWindow(act);
		}

		// Marks the view and its children shown, each getting HostShown once.
		internal static void Shown(View v)
		{
			if (v == null)
				return;
			if (!v.hostShown) {
				v.hostShown = true;
				v.HostShown();
			}
			foreach (var c in v.HostChildren)
				Shown(c);
		}

		/// <summary>
		/// Wrapped content gets this fixed size; Android measures the content instead.
		/// </summary>
		const int WrapSize = 150;

		static float WeightOf(View v)
		{
			var lp = v.LayoutParameters as LinearLayout.LayoutParams;
			return lp == null ? 0 : lp.Weight;
		}

		// Plain sizes: a LinearLayout shares its length by weight after its fixed and wrapped children; other groups give each child their own size.
		internal static void Layout(View v, int w, int h)
		{
			if (v == null)
				return;
			v.width = w;
			v.height = h;
			var group = v as ViewGroup;
			if (group == null)
				return;
			var children = group.HostChildren.Where(c => c != null && c.Visibility != ViewStates.Gone).ToList();
			var ll = v as LinearLayout;
			if (ll != null) {
				bool vertical = ll.Orientation == Android.Widget.Orientation.Vertical;
				int total = vertical ? h : w, used = 0;
				float weights = 0;
				var fill = new List<View>();
				foreach (var c in children) {
					var lp = c.LayoutParameters;
					int along = lp == null ? ViewGroup.LayoutParams.WrapContent : vertical ? lp.Height : lp.Width;
					if (WeightOf(c) > 0)
						weights += WeightOf(c);
					else if (along == ViewGroup.LayoutParams.MatchParent)
						fill.Add(c);
					else
						used += along > 0 ? along : WrapSize;
				}
				int rest = Math.Max(0, total - used);
				foreach (var c in children) {
					var lp = c.LayoutParameters;
					int along = lp == null ? ViewGroup.LayoutParams.WrapContent : vertical ? lp.Height : lp.Width;
					int size;
					if (WeightOf(c) > 0)
						size = (int)(rest * WeightOf(c) / weights);
					else if (along == ViewGroup.LayoutParams.MatchParent)
						size = weights > 0 ? 0 : rest / Math.Max(1, fill.Count);
					else
						size = along > 0 ? along : WrapSize;
					if (vertical)
						Layout(c, w, size);
					else
						Layout(c, size, h);
				}
				return;
			}
			foreach (var c in children) {
				var lp = c.LayoutParameters;
				int cw = lp != null && lp.Width > 0 ? lp.Width : w;
				int ch = lp != null && lp.Height > 0 ? lp.Height : lp != null && lp.Height == ViewGroup.LayoutParams.WrapContent && !(c is ViewGroup) ? WrapSize : h;
				Layout(c, cw, ch);
			}
		}

		internal static Activity ActivityOf(Context context)
		{
			return context as Activity ?? Top;
		}

		internal static void ShowDialog(Dialog d)
		{
			var act = ActivityOf(d.context);
			if (act == null)
				return;
			lock (act.dialogs) {
				if (act.dialogs.Contains(d))
					return;
				act.dialogs.Add(d);
			}
			d.showing = true;
			AndroidHost.Event("dialog: " + d.Describe() + " " + string.Join(" ", d.ButtonTexts().Select(b => "[" + b + "]")));
		}

		internal static bool CloseDialog(Dialog d)
		{
			var act = ActivityOf(d.context);
			d.showing = false;
			if (act == null)
				return false;
			lock (act.dialogs)
				return act.dialogs.Remove(d);
		}

		internal static Dialog TopDialog(Activity act)
		{
			lock (act.dialogs)
				return act.dialogs.Count == 0 ? null : act.dialogs[act.dialogs.Count - 1];
		}

		// The registering activity or fragment makes the menu; it opens when it has items.
		internal static bool ShowContextMenu(View view, IContextMenuContextMenuInfo info)
		{
			var owner = view.contextMenuOwner;
			if (owner == null)
				return false;
			var adapterView = view as AdapterView;
			if (info == null && adapterView != null)
				info = adapterView.pressedInfo;
			var menu = new Menu { info = info };
			var frag = owner as Android.Support.V4.App.Fragment;
			Activity act;
			if (frag != null) {
				act = frag.Activity;
				frag.OnCreateContextMenu(menu, view, info);
			} else {
				act = (Activity)owner;
				act.OnCreateContextMenu(menu, view, info);
			}
			if (menu.Size() == 0 || act == null)
				return false;
			lock (openMenus) {
				openMenus[act] = menu;
				menuOwners[menu] = Tuple.Create(owner, act);
			}
			AndroidHost.Event("context menu: " + (menu.header != null ? menu.header + " " : "") + menu.Describe());
			return true;
		}

		internal static Menu OpenMenu(Activity act)
		{
			lock (openMenus) {
				Menu m;
				return openMenus.TryGetValue(act, out m) ? m : null;
			}
		}

		internal static void CloseMenu(Activity act)
		{
			lock (openMenus)
				openMenus.Remove(act);
		}

		// The activity first, then the registering fragment, as Android dispatches a context item.
		internal static bool ChooseContextItem(Activity act, Menu menu, IMenuItem item)
		{
			Tuple<object, Activity> owner;
			lock (openMenus) {
				openMenus.Remove(act);
				menuOwners.TryGetValue(menu, out owner);
				menuOwners.Remove(menu);
			}
			if (act.PerformContextItemSelected(item))
				return true;
			var frag = owner == null ? null : owner.Item1 as Android.Support.V4.App.Fragment;
			return frag != null && frag.OnContextItemSelected(item);
		}
	}
}
