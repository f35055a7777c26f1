using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace WelteLin
{
	/// <summary>
	/// ListView that raises OverScrolled with the delta while it is pulled past its top, and
	/// OverScrollCanceled when the touch ends.
	/// </summary>
	public class OverscrollListView : ListView
	{
		public event Action<int> OverScrolled;
		public event Action OverScrollCanceled;

		public OverscrollListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected override bool OverScrollBy(int deltaX, int deltaY, int scrollX, int scrollY, int scrollRangeX, int scrollRangeY, int maxOverScrollX, int maxOverScrollY, bool isTouchEvent)
		{
			if (isTouchEvent && scrollY + deltaY < 0 && OverScrolled != null)
				OverScrolled(deltaY);
			return base.OverScrollBy(deltaX, deltaY, scrollX, scrollY, scrollRangeX, scrollRangeY, maxOverScrollX, maxOverScrollY, isTouchEvent);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if ((e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel) && OverScrollCanceled != null)
				OverScrollCanceled();
			return base.OnTouchEvent(e);
		}
	}
}
