// Stand-in for the phone's display: prints the top window (activity, action bar, view tree, list rows, dialog or menu on top) as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Views;
using Android.Widget;

namespace StandIn.Host
{
	internal static class Screen
	{
		// The options menu is made once per activity (again after InvalidateOptionsMenu), as Android does.
		internal static Menu OptionsMenu(Activity act)
		{
			if (act.optionsMenu == null) {
				var m = new Menu();
				act.PerformCreateOptionsMenu(m);
				act.optionsMenu = m;
			}
			return act.optionsMenu;
		}

		static string IdName(View v)
		{
			return v.Id == 0 ? null : AppResources.Name("Id", v.Id);
		}

		static string Quote(string s)
		{
			return "\"" + s.Replace("\r", "").Replace("\n", "\\n") + "\"";
		}

		internal static string Describe(View v)
		{
			var sb = new StringBuilder();
			var id = IdName(v);
			if (id != null)
				sb.Append(id).Append(' ');
			sb.Append(v.GetType().Name);
			var tv = v as TextView;
			if (tv != null && tv.Text.Length > 0)
				sb.Append(' ').Append(Quote(tv.Text));
			var ct = v as CheckedTextView;
			if (ct != null && ct.Checked)
				sb.Append(" checked");
			var pb = v as ProgressBar;
			if (pb != null)
				sb.Append(pb.Indeterminate && !pb.horizontal ? " (spinning)" : " " + pb.Progress + "/" + pb.Max);
			var iv = v as ImageView;
			if (iv != null && iv.imageName != null)
				sb.Append(" image=").Append(iv.imageName);
			var srl = v as Android.Support.V4.Widget.SwipeRefreshLayout;
			if (srl != null && srl.Refreshing)
				sb.Append(" (refreshing)");
			if (v.backgroundName != null)
				sb.Append(" bg=").Append(v.backgroundName);
			if (!v.Enabled)
				sb.Append(" disabled");
			// A chart's size shows how the layout weights share the screen (a dragged splitter).
			if (v is OpenTK.Platform.Android.AndroidGameView)
				sb.Append(' ').Append(v.Width).Append('x').Append(v.Height);
			string extra = null;
			try {
				extra = v.HostDescribe();
			} catch (Exception e) {
				extra = "(" + e.GetType().Name + ")";
			}
			if (!string.IsNullOrEmpty(extra))
				sb.Append(' ').Append(extra);
			return sb.ToString();
		}

		static IEnumerable<string> Texts(View v)
		{
			if (v.Visibility != ViewStates.Visible)
				yield break;
			var tv = v as TextView;
			if (tv != null && tv.Text.Length > 0)
				yield return tv.Text.Replace("\r", "").Replace("\n", " ") + (v is CheckedTextView && ((CheckedTextView)v).Checked ? " (checked)" : "");
			foreach (var c in v.HostChildren)
				foreach (var t in Texts(c))
					yield return t;
		}

		static void Tree(View v, int depth, Action<string> say)
		{
			if (v.Visibility != ViewStates.Visible)
				return;
			var pad = new string(' ', depth * 2);
			var lv = v as ListView;
			if (lv != null) {
				var rows = lv.Rows;
				say(pad + Describe(v) + " (" + rows.Length + " rows)");
				for (int i = 0; i < rows.Length; i++)
					if (rows[i] != null && rows[i].Visibility == ViewStates.Visible)
						say(pad + "  " + i + ": " + string.Join(" | ", Texts(rows[i])));
				return;
			}
			say(pad + Describe(v));
			foreach (var c in v.HostChildren)
				Tree(c, depth + 1, say);
		}

		internal static void Print(Activity act, Action<string> say)
		{
			ActivityStack.Layout(act.content, ActivityStack.WindowWidth(act), ActivityStack.WindowHeight(act));
			say("== " + act.GetType().Name);
			var bar = act.actionBar;
			if (!bar.hidden && (bar.tabs.Count > 0 || bar.customView != null || bar.homeAsUp)) {
				var sb = new StringBuilder("action bar:");
				if (bar.homeAsUp)
					sb.Append(" [<- up]");
				foreach (var t in bar.tabs)
					sb.Append(' ').Append(t == bar.selected ? "*[" + t.Text + "]" : "[" + t.Text + "]");
				say(sb.ToString());
				if (bar.customView != null && bar.showCustom)
					CustomView(bar.customView, 1, say);
			} else if (bar.hidden && bar.tabs.Count > 0)
				say("action bar: hidden");
			foreach (var c in act.content.HostChildren)
				Tree(c, 0, say);
			var menu = ActivityStack.OpenMenu(act);
			if (menu != null)
				say("context menu: " + (menu.header != null ? menu.header + " " : "") + menu.Describe());
			else {
				var options = OptionsMenu(act);
				if (options.items.Any(i => i.IsVisible))
					say("options menu: " + options.Describe());
			}
			var d = ActivityStack.TopDialog(act);
			if (d != null)
				say("dialog: " + d.Describe() + " " + string.Join(" ", d.ButtonTexts().Select(b => "[" + b + "]")));
		}

		// The custom view's buttons with their background and visibility (gone ones too).
		static void CustomView(View v, int depth, Action<string> say)
		{
			var pad = new string(' ', depth * 2);
			var vis = v.Visibility == ViewStates.Visible ? "" : " (" + v.Visibility.ToString().ToLowerInvariant() + ")";
			if (!(v is ViewGroup) || depth > 1)
				say(pad + Describe(v) + vis);
			foreach (var c in v.HostChildren)
				CustomView(c, depth + 1, say);
		}
	}
}
