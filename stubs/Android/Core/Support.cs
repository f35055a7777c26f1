// Stand-in for the Android support libraries: V4 fragments and their manager, ViewPager with pager adapters, SwipeRefreshLayout, and V7 ActionBarActivity with its action bar.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using StandIn.Host;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class Fragment : Java.Lang.Object
	{
		internal FragmentActivity activity;
		internal View view;
		internal int index = -1;
		internal bool created, menuVisible = true;

		public Fragment()
		{
		}

		public FragmentActivity Activity {
			get { return activity; }
		}

		public View View {
			get { return view; }
		}

		public string Tag { get; internal set; }

		public Bundle Arguments { get; set; }

		public bool RetainInstance { get; set; }

		public bool HasOptionsMenu { get; set; }

		public FragmentManager FragmentManager {
			get { return activity == null ? null : activity.SupportFragmentManager; }
		}

		public void SetMenuVisibility(bool menuVisible)
		{
			this.menuVisible = menuVisible;
			if (activity != null)
				activity.InvalidateOptionsMenu();
		}

		public virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return null;
		}

		public virtual void OnResume()
		{
		}

		public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}

		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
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

		public void RegisterForContextMenu(View view)
		{
			view.contextMenuOwner = this;
		}

		public void StartActivity(Intent intent)
		{
			activity.StartActivity(intent);
		}

		// As the support library: the fragment's index rides in the request code's upper 16 bits.
		public void StartActivityForResult(Intent intent, int requestCode)
		{
			// Bits of requestCode above the lower 16 are dropped by the mask, where the support
			// library throws IllegalArgumentException; index 2 with code 5 gives (3 << 16) | 5 =
			// 196613.
			ActivityStack.Start(activity, intent, ((index + 1) << 16) | (requestCode & 0xffff));
		}

		// Create, view, resume: the steps the app's fragments override.
		internal void HostCreate(FragmentActivity owner, ViewGroup container)
		{
			if (created)
				return;
			created = true;
			activity = owner;
			OnCreate(null);
			view = OnCreateView(owner.LayoutInflater, container, null);
			OnResume();
		}
	}

	public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
	{
		readonly FragmentManager fm;

		public FragmentPagerAdapter(FragmentManager fm)
		{
			this.fm = fm;
		}

		internal FragmentManager Manager {
			get { return fm; }
		}

		public abstract Fragment GetItem(int position);
	}

	public class FragmentActivity : Android.App.Activity
	{
		readonly FragmentManager fragments;

		public FragmentActivity()
		{
			fragments = new FragmentManager(this);
		}

		public FragmentManager SupportFragmentManager {
			get { return fragments; }
		}

		// Results for a fragment (request code with the fragment's index above 16 bits) go to that fragment.
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			int index = (requestCode >> 16) - 1;
			var f = fragments.ByIndex(index);
			if (f != null)
				f.OnActivityResult(requestCode & 0xffff, resultCode, data);
		}

		internal override void PerformCreateOptionsMenu(IMenu menu)
		{
			OnCreateOptionsMenu(menu);
			var inflater = MenuInflater;
			foreach (var f in fragments.Shown())
				if (f.HasOptionsMenu && f.menuVisible)
					f.OnCreateOptionsMenu(menu, inflater);
		}

		internal override bool PerformOptionsItemSelected(IMenuItem item)
		{
			if (OnOptionsItemSelected(item))
				return true;
			foreach (var f in fragments.Shown())
				if (f.HasOptionsMenu && f.menuVisible && f.OnOptionsItemSelected(item))
					return true;
			return false;
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity activity;
		readonly List<Fragment> added = new List<Fragment>();

		internal FragmentManager(FragmentActivity activity)
		{
			this.activity = activity;
		}

		public IList<Fragment> Fragments {
			get { lock (added) return added.ToArray(); }
		}

		// The order of adding gives the fragment's index.
		internal void Add(Fragment f, ViewGroup container)
		{
			lock (added) {
				if (added.Contains(f))
					return;
				f.index = added.Count;
				added.Add(f);
			}
			f.HostCreate(activity, container);
		}

		internal Fragment ByIndex(int index)
		{
			lock (added)
				return index >= 0 && index < added.Count ? added[index] : null;
		}

		internal Fragment[] Shown()
		{
			lock (added)
				return added.ToArray();
		}
	}
}

namespace Android.Support.V4.View
{
	using Android.Support.V4.App;
	using View = Android.Views.View;

	public abstract class PagerAdapter : Java.Lang.Object
	{
		internal event Action Changed;

		public abstract int Count { get; }

		public virtual void NotifyDataSetChanged()
		{
			var c = Changed;
			if (c != null)
				c();
		}
	}

	public class ViewPager : ViewGroup
	{

		public interface IOnPageChangeListener : Java.Lang.IJavaObject
		{
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageScrollStateChanged(int state);
			void OnPageSelected(int position);
		}

		PagerAdapter adapter;
		int current;
		readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
		readonly Dictionary<int, View> pages = new Dictionary<int, View>();

		public ViewPager(Android.Content.Context context) : base(context)
		{
		}

		public ViewPager(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public int OffscreenPageLimit { get; set; } = 1;

		public PagerAdapter Adapter {
			get { return adapter; }
			set {
				adapter = value;
				current = 0;
				if (hostShown)
					HostShown();
			}
		}

		public int CurrentItem {
			get { return current; }
			set { SetCurrentItem(value, true); }
		}

		public void SetCurrentItem(int item, bool smoothScroll)
		{
			// An out-of-range item is ignored, where Android clamps it to the first or last page;
			// smoothScroll is ignored, and no listener ever gets OnPageScrolled or
			// OnPageScrollStateChanged.
			if (adapter == null || item < 0 || item >= adapter.Count)
				return;
			bool changed = item != current;
			current = item;
			MakePages();
			PrimaryItem();
			if (changed)
				foreach (var l in listeners.ToArray())
					l.OnPageSelected(item);
		}

		public void AddOnPageChangeListener(IOnPageChangeListener listener)
		{
			listeners.Add(listener);
		}

		// When shown, the pages within OffscreenPageLimit of the current one get their fragments made.
		public override void HostShown()
		{
			MakePages();
			PrimaryItem();
		}

		// As FragmentPagerAdapter: only the current page's fragment shows its options menu.
		void PrimaryItem()
		{
			var fpa = adapter as FragmentPagerAdapter;
			if (fpa == null || !hostShown)
				return;
			for (int i = 0; i < fpa.Count; i++) {
				var f = fpa.GetItem(i);
				bool primary = i == current;
				if (f.menuVisible != primary)
					f.SetMenuVisibility(primary);
			}
		}

		void MakePages()
		{
			var fpa = adapter as FragmentPagerAdapter;
			if (fpa == null || !hostShown)
				return;
			int n = fpa.Count;
			// Made pages stay in pages once out of range, where Android's ViewPager destroys items
			// beyond OffscreenPageLimit on each side; with limit 1 and current 3 of 6 pages, pages
			// 2 to 4 are made.
			for (int i = Math.Max(0, current - OffscreenPageLimit); i <= Math.Min(n - 1, current + OffscreenPageLimit); i++) {
				if (pages.ContainsKey(i))
					continue;
				var f = fpa.GetItem(i);
				pages[i] = null;
				fpa.Manager.Add(f, this);
				if (f.View != null) {
					pages[i] = f.View;
					f.View.parent = this;
					ActivityStack.Layout(f.View, Width, Height);
					ActivityStack.Shown(f.View);
				}
			}
		}

		internal View CurrentPage {
			get {
				View v;
				pages.TryGetValue(current, out v);
				return v;
			}
		}

		// Only the current page is on screen; finding ids looks in every made page, as fragments' views are all in the pager.
		internal override IEnumerable<View> HostChildren {
			get {
				var l = new List<View>();
				var c = CurrentPage;
				if (c != null)
					l.Add(c);
				return l;
			}
		}

		internal override View FindById(int id)
		{
			if (Id == id)
				return this;
			foreach (var p in pages.Values) {
				var v = p == null ? null : p.FindViewById(id);
				if (v != null)
					return v;
			}
			return null;
		}
	}
}

namespace Android.Support.V4.Widget
{
	public class SwipeRefreshLayout : ViewGroup
	{
		public SwipeRefreshLayout(Context context) : base(context)
		{
		}

		public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		bool refreshing;

		public bool Refreshing {
			get { return refreshing; }
			set {
				if (value != refreshing)
					CheckThread();
				refreshing = value;
			}
		}

		public event EventHandler Refresh;

		internal void HostPull()
		{
			Refreshing = true;
			if (Refresh != null)
				Refresh(this, EventArgs.Empty);
		}
	}
}

namespace Android.Support.V7.App
{
	public class ActionBarActivity : Android.Support.V4.App.FragmentActivity
	{
		ActionBar supportBar;

		public ActionBar SupportActionBar {
			get { return supportBar ?? (supportBar = new ActionBar(actionBar)); }
		}

		/// <summary>
		/// Returns false by default, where the support library's version starts the manifest's
		/// parent activity, when one is declared, and returns true.
		/// </summary>
		public virtual bool OnSupportNavigateUp()
		{
			return false;
		}

		internal override bool PerformNavigateUp()
		{
			return OnSupportNavigateUp();
		}
	}

	// The support action bar: the same bar the activity shows.
	public class ActionBar : Java.Lang.Object
	{
		public const int NavigationModeTabs = 2;

		readonly Android.App.ActionBar bar;

		internal ActionBar(Android.App.ActionBar bar)
		{
			this.bar = bar;
		}

		public int NavigationMode {
			get { return bar.NavigationMode; }
			set { bar.NavigationMode = value; }
		}

		public int DisplayOptions {
			get { return bar.DisplayOptions; }
			set { bar.DisplayOptions = value; }
		}

		public void Hide() { bar.Hide(); }
		public void Show() { bar.Show(); }
		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { bar.SetBackgroundDrawable(d); }
		public void SetDisplayShowTitleEnabled(bool showTitle) { bar.SetDisplayShowTitleEnabled(showTitle); }
		public void SetDisplayUseLogoEnabled(bool useLogo) { bar.SetDisplayUseLogoEnabled(useLogo); }
		public void SetDisplayShowCustomEnabled(bool showCustom) { bar.SetDisplayShowCustomEnabled(showCustom); }

		public void SetCustomView(Android.Views.View view, LayoutParams layoutParams)
		{
			view.LayoutParameters = layoutParams;
			bar.SetCustomView(view);
		}

		public class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}

			public int Gravity { get; set; }
		}
	}
}

namespace Android.Support.V7.Widget
{
	public class Toolbar : ViewGroup
	{
		public Toolbar(Context context) : base(context)
		{
		}

		public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}

namespace RowTg.EasyPagerAdapter
{
	using Android.Support.V4.View;

	public static class ViewPagerExtensions
	{
		// A tab whose selection moves the pager to the tab's position.
		public static Android.App.ActionBar.Tab GetViewPageTab(this ViewPager viewPager, Android.App.ActionBar actionBar, string name)
		{
			var tab = actionBar.NewTab().SetText(name);
			tab.TabSelected += (sender, e) => viewPager.CurrentItem = e.Tab.Position;
			return tab;
		}
	}
}
