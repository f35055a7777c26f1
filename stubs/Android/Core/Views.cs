// Stand-in for Android.Views: View and ViewGroup (kept as a plain tree the host prints and drives), inflaters, menus, MotionEvent and the gesture detectors.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using StandIn.Host;

namespace Android.Views
{
	/// <summary>
	/// Imitates Android.Views as a plain managed tree of views that the host lays out, shows and
	/// walks. Inflaters hand layout and menu work to the host's Inflater, and the two gesture
	/// detectors turn MotionEvent sequences into listener callbacks.
	/// </summary>
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	public enum WindowFeatures
	{
		OptionsPanel = 0,
		NoTitle = 1,
		Progress = 2,
		LeftIcon = 3,
		RightIcon = 4,
		IndeterminateProgress = 5,
		ContextMenu = 6,
		CustomTitle = 7,
		ActionBar = 8,
		ActionBarOverlay = 9,
		ActionModeOverlay = 10
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 128,
		Fullscreen = 1024,
		ForceNotFullscreen = 2048
	}

	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		CenterHorizontal = 1,
		Left = 3,
		Right = 5,
		CenterVertical = 16,
		Center = 17,
		Top = 48,
		Bottom = 80,
		VerticalGravityMask = 112,
		HorizontalGravityMask = 7,
		Start = 8388611,
		End = 8388613
	}

	public interface IViewParent : Java.Lang.IJavaObject
	{
	}

	public class View : Java.Lang.Object
	{

		readonly Context context;
		internal ViewGroup parent;
		internal object contextMenuOwner;
		internal string backgroundName;
		internal int width, height;
		internal bool hostShown;
		ViewStates visibility = ViewStates.Visible;
		ViewGroup.LayoutParams layoutParams;
		Drawable background;

		public View(Context context)
		{
			this.context = context;
		}

		public View(Context context, IAttributeSet attrs) : this(context)
		{
			if (attrs != null)
				Inflater.Apply(this, attrs);
		}

		public Context Context {
			get { return context; }
		}

		/// <summary>
		/// Defaults to 0 here, so FindViewById(0) finds any view that was never given an id;
		/// Android starts at View.NO_ID (-1), and findViewById(NO_ID) gives null.
		/// </summary>
		public int Id { get; set; }

		public Java.Lang.Object Tag { get; set; }

		public virtual ViewStates Visibility {
			get { return visibility; }
			set {
				if (value != visibility)
					CheckThread();
				visibility = value;
			}
		}

		// As Android's view root: a shown view changes only on the main thread.
		internal void CheckThread()
		{
			if (hostShown && Android.OS.Looper.MainLooper != null && !Android.OS.Looper.MainLooper.IsCurrent)
				throw new Java.Lang.RuntimeException("Only the original thread that created a view hierarchy can touch its views.");
		}

		public IViewParent Parent {
			get { return parent; }
		}

		public ViewGroup.LayoutParams LayoutParameters {
			get { return layoutParams; }
			set { layoutParams = value; }
		}

		public int Width {
			get { return width; }
		}

		public int Height {
			get { return height; }
		}

		public float TranslationY { get; set; }
		public bool Enabled { get; set; } = true;
		public bool KeepScreenOn { get; set; }

		public Drawable Background {
			get { return background; }
			set { SetBackgroundDrawable(value); }
		}

		public event EventHandler Click;
		public event EventHandler<TouchEventArgs> Touch;

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }
			public MotionEvent Event { get; private set; }
		}

		internal bool HasClick {
			get { return Click != null; }
		}

		public bool PerformClick()
		{
			if (Click == null)
				return false;
			Click(this, EventArgs.Empty);
			return true;
		}

		// Touch listeners first, then OnTouchEvent, as Android dispatches.
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			// Android calls the touch listener only when the view is enabled; this stub calls it
			// whatever Enabled holds.
			if (Touch != null) {
				var a = new TouchEventArgs(true, e);
				Touch(this, a);
				if (a.Handled)
					return true;
			}
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			// Always false here, and Click is never raised from touches; Android's
			// View.onTouchEvent consumes events for clickable views and performs the click on
			// release.
			return false;
		}

		protected virtual bool OverScrollBy(int deltaX, int deltaY, int scrollX, int scrollY, int scrollRangeX, int scrollRangeY, int maxOverScrollX, int maxOverScrollY, bool isTouchEvent)
		{
			// Android's overScrollBy calls onOverScrolled and returns whether the scroll was
			// clamped; this stub does neither and always returns false.
			return false;
		}

		internal bool HostOverScrollBy(int deltaX, int deltaY, int scrollX, int scrollY, int scrollRangeX, int scrollRangeY, int maxOverScrollX, int maxOverScrollY, bool isTouchEvent)
		{
			return OverScrollBy(deltaX, deltaY, scrollX, scrollY, scrollRangeX, scrollRangeY, maxOverScrollX, maxOverScrollY, isTouchEvent);
		}

		/// <summary>Called by the host once, when the view first becomes part of a shown window.</summary>
		public virtual void HostShown()
		{
		}

		/// <summary>Extra text the host's screen print shows for this view.</summary>
		public virtual string HostDescribe()
		{
			return null;
		}

		public bool ShowContextMenu()
		{
			return ActivityStack.ShowContextMenu(this, null);
		}

		public void SetBackgroundResource(int resid)
		{
			backgroundName = AppResources.Name("Drawable", resid);
			// Android loads the drawable resource; here the Drawable carries only the resource
			// name.
			background = new Drawable { Name = backgroundName };
		}

		public void SetBackgroundDrawable(Drawable d)
		{
			background = d;
			backgroundName = d == null ? null : d.Describe();
		}

		public ViewPropertyAnimator Animate()
		{
			return new ViewPropertyAnimator(this);
		}

		internal virtual View FindById(int id)
		{
			return Id == id ? this : null;
		}

		public View FindViewById(int id)
		{
			return FindById(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return FindById(id) as T;
		}

		// The children the host prints and walks (ViewGroup children, list rows, pages).
		internal virtual IEnumerable<View> HostChildren {
			get { yield break; }
		}
	}

	public class ViewGroup : View, IViewParent
	{
		internal readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context)
		{
		}

		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public int ChildCount {
			get { lock (children) return children.Count; }
		}

		public View GetChildAt(int index)
		{
			lock (children)
				return index >= 0 && index < children.Count ? children[index] : null;
		}

		public virtual void AddView(View child)
		{
			AddView(child, -1);
		}

		public virtual void AddView(View child, int index)
		{
			lock (children) {
				// Android throws when the child already has a parent or the index is past the end;
				// this stub appends instead and never checks the old parent.
				if (index < 0 || index > children.Count)
					children.Add(child);
				else
					children.Insert(index, child);
			}
			child.parent = this;
			if (hostShown)
				ActivityStack.Shown(child);
		}

		public virtual void RemoveAllViews()
		{
			lock (children) {
				foreach (var c in children)
					c.parent = null;
				children.Clear();
			}
		}

		internal override View FindById(int id)
		{
			if (Id == id)
				return this;
			foreach (var c in HostChildren) {
				var v = c.FindById(id);
				if (v != null)
					return v;
			}
			return null;
		}

		internal override IEnumerable<View> HostChildren {
			get {
				lock (children)
					return children.ToArray();
			}
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}
	}

	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View view;

		internal ViewPropertyAnimator(View view)
		{
			this.view = view;
		}

		// Every animation ends at once: the final value is set when asked for.
		public ViewPropertyAnimator TranslationY(float value) { view.TranslationY = value; return this; }
		/// <summary>
		/// The delay is ignored, unlike Android, which waits before animating.
		/// </summary>
		public ViewPropertyAnimator SetStartDelay(long startDelay) { return this; }

		public void Start()
		{
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;

		internal LayoutInflater(Context context)
		{
			this.context = context;
		}

		public static LayoutInflater From(Context context)
		{
			return new LayoutInflater(context);
		}

		public Context Context {
			get { return context; }
		}

		public View Inflate(int resource, ViewGroup root)
		{
			return Inflate(resource, root, root != null);
		}

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			// When the view is not attached, Android still uses root to build the view's layout
			// params; this stub ignores root.
			var v = Inflater.InflateLayout(context, resource);
			if (root != null && attachToRoot) {
				root.AddView(v);
				return root;
			}
			return v;
		}
	}

	public class MenuInflater : Java.Lang.Object
	{
		readonly Context context;

		public MenuInflater(Context context)
		{
			this.context = context;
		}

		public void Inflate(int menuRes, IMenu menu)
		{
			Inflater.InflateMenu(menuRes, menu);
		}
	}

	public interface IMenuItem : Java.Lang.IJavaObject
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		bool IsVisible { get; }
		IContextMenuContextMenuInfo MenuInfo { get; }
		IMenuItem SetVisible(bool visible);
	}

	public interface IMenu : Java.Lang.IJavaObject
	{
		IMenuItem Add(int groupId, int itemId, int order, string title);
		IMenuItem FindItem(int id);
		int Size();
	}

	public interface IContextMenu : IMenu
	{
		IContextMenu SetHeaderTitle(string title);
	}

	public interface IContextMenuContextMenuInfo : Java.Lang.IJavaObject
	{
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		Outside = 4,
		PointerDown = 5,
		PointerUp = 6,
		Mask = 255,
		Pointer1Down = 5,
		Pointer2Down = 261,
		Pointer1Up = 6,
		Pointer2Up = 262
	}

	[Flags]
	public enum MetaKeyStates
	{
		None = 0
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		readonly float[] xs, ys;
		internal int actionIndex;

		internal MotionEvent(long downTime, long eventTime, MotionEventActions action, float[] xs, float[] ys, int actionIndex)
		{
			DownTime = downTime;
			EventTime = eventTime;
			ActionMasked = action;
			this.xs = xs;
			this.ys = ys;
			this.actionIndex = actionIndex;
		}

		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
		{
			return new MotionEvent(downTime, eventTime, action, new[] { x }, new[] { y }, 0);
		}

		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public MotionEventActions ActionMasked { get; private set; }

		public MotionEventActions Action {
			get {
				var a = ActionMasked;
				if (a == MotionEventActions.PointerDown || a == MotionEventActions.PointerUp)
					return (MotionEventActions)((int)a | (actionIndex << 8));
				return a;
			}
		}

		public int PointerCount {
			get { return xs.Length; }
		}

		public float GetX() { return xs[0]; }
		public float GetY() { return ys[0]; }
		public float GetX(int pointerIndex) { return xs[pointerIndex]; }
		public float GetY(int pointerIndex) { return ys[pointerIndex]; }
	}

	public class GestureDetector : Java.Lang.Object
	{
		const float TouchSlop = 16;
		const long DoubleTapTimeout = 300;

		public interface IOnGestureListener : Java.Lang.IJavaObject
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
		}

		public interface IOnDoubleTapListener : Java.Lang.IJavaObject
		{
			bool OnDoubleTap(MotionEvent e);
			bool OnDoubleTapEvent(MotionEvent e);
			bool OnSingleTapConfirmed(MotionEvent e);
		}

		readonly IOnGestureListener listener;
		IOnDoubleTapListener doubleTap;
		MotionEvent down, previousUp;
		float lastX, lastY;
		bool scrolling, inDoubleTap;
		int tapSerial;

		public GestureDetector(IOnGestureListener listener)
		{
			this.listener = listener;
			doubleTap = listener as IOnDoubleTapListener;
		}

		/// <summary>
		/// No timer is ever set here, so OnLongPress and OnShowPress are never called; Android
		/// raises both after their timeouts.
		/// </summary>
		public bool IsLongpressEnabled { get; set; } = true;

		public void SetOnDoubleTapListener(IOnDoubleTapListener onDoubleTapListener)
		{
			doubleTap = onDoubleTapListener;
		}

		public bool OnTouchEvent(MotionEvent e)
		{
			bool handled = false;
			if (e.PointerCount > 1) {   // a second finger ends any tap
				down = previousUp = null;
				tapSerial++;
				scrolling = inDoubleTap = false;
				return false;
			}
			switch (e.ActionMasked) {
			case MotionEventActions.Down:
				tapSerial++;
				inDoubleTap = false;
				if (doubleTap != null && previousUp != null && e.EventTime - previousUp.EventTime <= DoubleTapTimeout
					&& Math.Abs(e.GetX() - down.GetX()) < TouchSlop * 6 && Math.Abs(e.GetY() - down.GetY()) < TouchSlop * 6) {
					inDoubleTap = true;
					handled |= doubleTap.OnDoubleTap(down);
					handled |= doubleTap.OnDoubleTapEvent(e);
				}
				down = e;
				lastX = e.GetX();
				lastY = e.GetY();
				scrolling = false;
				handled |= listener.OnDown(e);
				break;
			case MotionEventActions.Move:
				if (down == null)
					break;
				if (inDoubleTap && doubleTap != null) {
					handled |= doubleTap.OnDoubleTapEvent(e);
					break;
				}
				float dx = lastX - e.GetX(), dy = lastY - e.GetY();
				if (!scrolling && Math.Abs(e.GetX() - down.GetX()) < TouchSlop && Math.Abs(e.GetY() - down.GetY()) < TouchSlop)
					break;
				scrolling = true;
				handled |= listener.OnScroll(down, e, dx, dy);
				lastX = e.GetX();
				lastY = e.GetY();
				break;
			case MotionEventActions.Up:
				if (down == null)
					break;
				if (inDoubleTap && doubleTap != null) {
					handled |= doubleTap.OnDoubleTapEvent(e);
					previousUp = null;
				} else if (!scrolling) {
					handled |= listener.OnSingleTapUp(e);
					if (doubleTap != null) {
						int serial = tapSerial;
						var tap = down;
						previousUp = e;
						Android.OS.Looper.MainLooper.Enqueue(() => {
							if (serial == tapSerial)
								doubleTap.OnSingleTapConfirmed(tap);
						}, DoubleTapTimeout, null);
					}
				} else {
					// Android measures velocity with a VelocityTracker and calls OnFling only
					// above a minimum fling speed. This stub always flings after a scroll, using
					// the average speed over the whole gesture: a 200 px move in 100 ms gives 2000
					// px/s.
					long dt = Math.Max(1, e.EventTime - down.EventTime);
					listener.OnFling(down, e, (e.GetX() - down.GetX()) * 1000 / dt, (e.GetY() - down.GetY()) * 1000 / dt);
					previousUp = null;
				}
				inDoubleTap = false;
				break;
			case MotionEventActions.Cancel:
				down = null;
				scrolling = inDoubleTap = false;
				break;
			}
			return handled;
		}
	}

	public class ScaleGestureDetector : Java.Lang.Object
	{
		public interface IOnScaleGestureListener : Java.Lang.IJavaObject
		{
			bool OnScale(ScaleGestureDetector detector);
			bool OnScaleBegin(ScaleGestureDetector detector);
			void OnScaleEnd(ScaleGestureDetector detector);
		}

		readonly IOnScaleGestureListener listener;
		float span, previousSpan;

		public ScaleGestureDetector(Context context, IOnScaleGestureListener listener)
		{
			this.listener = listener;
		}

		public bool IsInProgress { get; private set; }
		public float FocusX { get; private set; }

		public float ScaleFactor {
			get { return previousSpan > 0 ? span / previousSpan : 1f; }
		}

		void Measure(MotionEvent e)
		{
			float sx = 0, sy = 0;
			int n = e.PointerCount;
			for (int i = 0; i < n; i++) {
				sx += e.GetX(i);
				sy += e.GetY(i);
			}
			FocusX = sx / n;
			float focusY = sy / n;
			float dev = 0;
			for (int i = 0; i < n; i++)
				dev += (float)Math.Sqrt((e.GetX(i) - FocusX) * (e.GetX(i) - FocusX) + (e.GetY(i) - focusY) * (e.GetY(i) - focusY));
			span = dev / n * 2;
		}

		public bool OnTouchEvent(MotionEvent e)
		{
			var a = e.ActionMasked;
			// Scaling begins as soon as a second pointer goes down; Android first waits for the
			// span to pass a minimum.
			if (a == MotionEventActions.PointerDown && e.PointerCount >= 2) {
				Measure(e);
				previousSpan = span;
				IsInProgress = listener.OnScaleBegin(this);
			} else if (a == MotionEventActions.Move && IsInProgress && e.PointerCount >= 2) {
				previousSpan = span;
				Measure(e);
				if (!listener.OnScale(this))
					span = previousSpan;
			} else if ((a == MotionEventActions.PointerUp || a == MotionEventActions.Up || a == MotionEventActions.Cancel) && IsInProgress) {
				IsInProgress = false;
				listener.OnScaleEnd(this);
			}
			return true;
		}
	}
}
