// Stand-in for Android.App: Activity (its lifecycle driven by the host's activity stack), Application, the action bar, dialogs and the attributes.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using StandIn.Host;
using Menu = StandIn.Host.Menu;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1,
		FirstUser = 1
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Theme { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	public class Application : ContextWrapper
	{
		static Context context;

		public static Context Context {
			get { return context; }
			internal set { context = value; }
		}
	}

	public class ContextThemeWrapper : ContextWrapper
	{
	}

	public class Activity : ContextThemeWrapper
	{
		internal Intent intent;
		internal Activity caller;
		internal int requestCode = -1;
		internal Result resultCode = Result.Canceled;
		internal Intent resultData;
		internal bool finishing, destroyed, stopped, resumed, created, shown;
		internal Menu optionsMenu;
		internal readonly List<Dialog> dialogs = new List<Dialog>();
		internal Android.Widget.FrameLayout content;
		internal readonly ActionBar actionBar;
		internal readonly List<View> contextMenuViews = new List<View>();
		Window window;

		public Activity()
		{
			actionBar = new ActionBar(this);
			content = new Android.Widget.FrameLayout(this);
			content.Id = 16908290;
		}

		public Intent Intent {
			get { return intent; }
			set { intent = value; }
		}

		public virtual ActionBar ActionBar {
			get { return actionBar; }
		}

		public Window Window {
			get { return window ?? (window = new Window(this)); }
		}

		public virtual LayoutInflater LayoutInflater {
			get { return new LayoutInflater(this); }
		}

		public virtual MenuInflater MenuInflater {
			get { return new MenuInflater(this); }
		}

		public ScreenOrientation RequestedOrientation { get; set; }

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnRestart()
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnStop()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
		}

		public virtual bool OnCreateOptionsMenu(IMenu menu)
		{
			return true;
		}

		public virtual bool OnOptionsItemSelected(IMenuItem item)
		{
			return false;
		}

		public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
		{
		}

		public virtual bool OnContextItemSelected(IMenuItem item)
		{
			return false;
		}

		public virtual void OnBackPressed()
		{
			Finish();
		}

		internal void PerformCreate() { created = true; OnCreate(null); }
		internal void PerformStart() { stopped = false; OnStart(); }
		internal void PerformRestart() { OnRestart(); }
		internal void PerformResume() { resumed = true; OnResume(); }
		internal void PerformPause() { resumed = false; OnPause(); }
		internal void PerformStop() { stopped = true; OnStop(); }
		internal void PerformDestroy() { destroyed = true; OnDestroy(); }
		internal virtual void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }
		internal virtual void PerformCreateOptionsMenu(IMenu menu) { OnCreateOptionsMenu(menu); }
		internal virtual bool PerformOptionsItemSelected(IMenuItem item) { return OnOptionsItemSelected(item); }
		internal virtual bool PerformContextItemSelected(IMenuItem item) { return OnContextItemSelected(item); }
		internal virtual bool PerformNavigateUp() { return false; }

		public void SetContentView(int layoutResId)
		{
			content.RemoveAllViews();
			LayoutInflater.Inflate(layoutResId, content, true);
			ActivityStack.ContentChanged(this);
		}

		public void SetContentView(View view)
		{
			content.RemoveAllViews();
			content.AddView(view);
			ActivityStack.ContentChanged(this);
		}

		public View FindViewById(int id)
		{
			return content.FindViewById(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return content.FindViewById(id) as T;
		}

		public bool RequestWindowFeature(WindowFeatures featureId)
		{
			return true;
		}

		/// <summary>
		/// This stub's body is empty, so no progress indicator appears, whereas on Android this
		/// shows or hides the indeterminate progress in the window's title area.
		/// </summary>
		public void SetProgressBarIndeterminateVisibility(bool visible)
		{
		}

		public void RunOnUiThread(Action action)
		{
			var l = Looper.MainLooper;
			if (l.IsCurrent)
				action();
			else
				l.Enqueue(action, 0, null);
		}

		public void RequestPermissions(string[] permissions, int requestCode)
		{
			// No permission prompt is shown here: each permission simply gets its current check
			// result, delivered later on the main looper. Android instead asks the user about any
			// permission that is not yet granted and reports the user's answer.
			var results = new Permission[permissions.Length];
			for (int i = 0; i < permissions.Length; i++)
				results[i] = PackageManager.CheckPermission(permissions[i], PackageName);
			Looper.MainLooper.Enqueue(() => OnRequestPermissionsResult(requestCode, permissions, results), 0, null);
		}

		public override void StartActivity(Intent intent)
		{
			ActivityStack.Start(this, intent, -1);
		}

		public virtual void StartActivityForResult(Intent intent, int requestCode)
		{
			ActivityStack.Start(this, intent, requestCode);
		}

		public void SetResult(Result resultCode)
		{
			this.resultCode = resultCode;
			resultData = null;
		}

		public void SetResult(Result resultCode, Intent data)
		{
			this.resultCode = resultCode;
			resultData = data;
		}

		public virtual void Finish()
		{
			if (finishing)
				return;
			finishing = true;
			ActivityStack.Finish(this);
		}

		public void RegisterForContextMenu(View view)
		{
			view.contextMenuOwner = this;
		}

		public void InvalidateOptionsMenu()
		{
			optionsMenu = null;
		}
	}

	public class Window : Java.Lang.Object
	{
		readonly Activity activity;

		internal Window(Activity activity)
		{
			this.activity = activity;
		}

		/// <summary>
		/// Window flags are ignored in this stub, so a flag such as keeping the screen on changes
		/// nothing, unlike Android, which applies the flags to the window.
		/// </summary>
		public void AddFlags(WindowManagerFlags flags)
		{
		}

		public void ClearFlags(WindowManagerFlags flags)
		{
		}
	}

	public class ActionBar : Java.Lang.Object
	{
		public const int NavigationModeTabs = 2;

		internal readonly Activity activity;
		internal readonly List<Tab> tabs = new List<Tab>();
		internal Tab selected;
		internal View customView;
		internal bool hidden, showTitle = true, showCustom, homeAsUp;

		internal ActionBar(Activity activity)
		{
			this.activity = activity;
		}

		public int NavigationMode { get; set; }

		public int DisplayOptions { get; set; }

		public int Height {
			// The height here is a fixed 168 while shown, whereas on Android it depends on the
			// theme and the screen density.
			get { return hidden ? 0 : 168; }
		}

		public Tab SelectedTab {
			get { return selected; }
		}

		public Tab NewTab()
		{
			return new Tab(this);
		}

		public void AddTab(Tab tab)
		{
			tab.Position = tabs.Count;
			tabs.Add(tab);
			if (selected == null)
				SelectTab(tab);
		}

		internal void SelectTab(Tab tab)
		{
			// Selecting the tab that is already selected raises no event here. Android raises
			// TabReselected in that case, and TabUnselected on the previous tab when the selection
			// changes; this stub has neither event.
			if (tab == selected)
				return;
			selected = tab;
			if (tab != null)
				tab.RaiseSelected();
		}

		public void SetSelectedNavigationItem(int position)
		{
			SelectTab(tabs[position]);
		}

		public void Hide()
		{
			hidden = true;
		}

		public void Show()
		{
			hidden = false;
		}

		public void SetDisplayShowTitleEnabled(bool showTitle)
		{
			this.showTitle = showTitle;
		}

		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
		{
			homeAsUp = showHomeAsUp;
		}

		public void SetDisplayUseLogoEnabled(bool useLogo)
		{
		}

		public void SetDisplayShowCustomEnabled(bool showCustom)
		{
			this.showCustom = showCustom;
		}

		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d)
		{
		}

		public void SetCustomView(View view)
		{
			customView = view;
			ActivityStack.ContentChanged(activity);
		}

		public class TabEventArgs : EventArgs
		{
			public TabEventArgs(Tab tab)
			{
				Tab = tab;
			}

			public Tab Tab { get; private set; }
		}

		public class Tab : Java.Lang.Object
		{
			readonly ActionBar bar;

			internal Tab(ActionBar bar)
			{
				this.bar = bar;
				Position = -1;
			}

			public int Position { get; internal set; }

			public string Text { get; set; }

			public Android.Graphics.Drawables.Drawable Icon { get; private set; }

			public event EventHandler<TabEventArgs> TabSelected;

			void Raise(EventHandler<TabEventArgs> e)
			{
				if (e != null)
					e(this, new TabEventArgs(this));
			}

			internal void RaiseSelected() { Raise(TabSelected); }

			public Tab SetText(string text)
			{
				Text = text;
				return this;
			}

			public Tab SetIcon(Android.Graphics.Drawables.Drawable icon)
			{
				Icon = icon;
				return this;
			}
		}
	}

	public class Dialog : Java.Lang.Object
	{
		internal readonly Context context;
		internal string title;
		internal bool cancelable = true;
		internal bool showing;

		public Dialog(Context context)
		{
			this.context = context;
		}

		public virtual void SetTitle(string title)
		{
			this.title = title;
		}

		public void SetCancelable(bool flag)
		{
			cancelable = flag;
		}

		public virtual void Show()
		{
			ActivityStack.ShowDialog(this);
		}

		public void Hide()
		{
			// Hide dismisses the dialog here, so it is closed for good. On Android, Hide only
			// makes the dialog invisible, and it can be shown again with Show.
			Dismiss();
		}

		public void Dismiss()
		{
			ActivityStack.CloseDialog(this);
		}

		public void Cancel()
		{
			// Cancel is only a dismiss in this stub, because it has no cancel listener to call
			// back.
			Dismiss();
		}

		internal virtual string Describe()
		{
			return title;
		}

		internal virtual List<string> ButtonTexts()
		{
			return new List<string>();
		}

		internal virtual bool Press(string text)
		{
			return false;
		}
	}

	public class AlertDialog : Dialog
	{
		internal string message;
		// BUTTON_POSITIVE (-1), BUTTON_NEGATIVE (-2), BUTTON_NEUTRAL (-3) in the order Android shows them.
		internal readonly SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

		public AlertDialog(Context context) : base(context)
		{
		}

		public virtual void SetMessage(string message)
		{
			this.message = message;
		}

		internal void Button(int which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			buttons[which] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
		}

		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
		{
			Button(-1, text, handler);
		}

		public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler)
		{
			Button(-2, text, handler);
		}

		static readonly int[] order = { -2, -3, -1 };

		internal override string Describe()
		{
			return (title ?? "") + (message != null ? " | " + message.Replace("\r", "").Replace("\n", " / ") : "");
		}

		internal override List<string> ButtonTexts()
		{
			var l = new List<string>();
			foreach (var w in order)
				if (buttons.ContainsKey(w))
					l.Add(buttons[w].Key);
			return l;
		}

		internal override bool Press(string text)
		{
			foreach (var kv in buttons) {
				if (string.Equals(kv.Value.Key, text, StringComparison.OrdinalIgnoreCase)) {
					Dismiss();
					if (kv.Value.Value != null)
						kv.Value.Value(this, new DialogClickEventArgs(kv.Key));
					return true;
				}
			}
			return false;
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			string title, message;
			bool cancelable = true;
			readonly List<Tuple<int, string, EventHandler<DialogClickEventArgs>>> buttons = new List<Tuple<int, string, EventHandler<DialogClickEventArgs>>>();

			public Builder(Context context)
			{
				this.context = context;
			}

			public Builder SetTitle(string title)
			{
				this.title = title;
				return this;
			}

			public Builder SetMessage(string message)
			{
				this.message = message;
				return this;
			}

			public Builder SetCancelable(bool cancelable)
			{
				this.cancelable = cancelable;
				return this;
			}

			public AlertDialog Create()
			{
				var d = new AlertDialog(context);
				d.title = title;
				d.message = message;
				d.cancelable = cancelable;
				foreach (var b in buttons)
					d.Button(b.Item1, b.Item2, b.Item3);
				return d;
			}
		}
	}

	public class ProgressDialog : AlertDialog
	{

		int progress, max = 100;
		bool indeterminate;

		public ProgressDialog(Context context) : base(context)
		{
		}

		public int Progress {
			get { return progress; }
			set { progress = Math.Min(value, max); }
		}

		public int Max {
			get { return max; }
			set { max = value; }
		}

		public bool Indeterminate {
			get { return indeterminate; }
			set { indeterminate = value; }
		}

		public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
		{
			var d = new ProgressDialog(context);
			d.SetTitle(title);
			d.SetMessage(message);
			d.indeterminate = indeterminate;
			d.Show();
			return d;
		}

		internal override string Describe()
		{
			return base.Describe() + (indeterminate ? " (progress)" : " (progress " + progress + "/" + max + ")");
		}
	}
}
