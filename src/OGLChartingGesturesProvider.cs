/*
 * Turns Android gesture callbacks into chart navigation. Three nested listeners handle scroll, tap
 * and double tap, and pinch against one OGLCharting. They compute a new visible time range or a
 * tap position and pass it to a shared GraphViews master. The provider builds the listeners and
 * registers itself with the chart through SetGestureRecognizer. Assigning Master afterwards pushes
 * the same GraphViews into all three listeners. Scroll and pinch both shift the window back inside
 * 0..MemoryManager.MaxTimestamp before handing it on.
 */
using System;
using Android.Views;
using Java.Lang;

namespace WelteLin
{
	public class OGLChartingGesturesProvider
	{
		private OGLCharting Graph;
		private GraphViews _master;
		/// <summary>
		/// The setter keeps the three listeners in step, because the constructor builds them while
		/// _master is still null.
		/// </summary>
		public GraphViews Master
		{ 
			get{ return _master; } 
			set { 
				_master = value;
				ScrollGesture.Master = _master;
				TapGesture.Master = _master;
				ScaleGesture.Master = _master;
			} 
		}
		private int maxWidth;

		public ScrollGestures ScrollGesture;
		public TapGestures TapGesture;
		public ScaleGestures ScaleGesture;

		public OGLChartingGesturesProvider(OGLCharting graph, int max_width)
		{
			Graph = graph;
			maxWidth = max_width * 100;

			ScrollGesture = new ScrollGestures (Master, Graph);
			TapGesture = new TapGestures (Master, Graph);
			ScaleGesture = new ScaleGestures (Master, Graph);

			graph.SetGestureRecognizer (this);
		}

		/// <summary>
		/// Leaves the graph and all three listeners unset.
		/// </summary>
		public OGLChartingGesturesProvider()
		{
		}

		public class ScrollGestures : Java.Lang.Object, GestureDetector.IOnGestureListener
		{
			public GraphViews Master;
			private OGLCharting Graph;

			public ScrollGestures(GraphViews graphs, OGLCharting graph)
			{
				Master = graphs;
				Graph = graph;
			}

			public bool OnDown(MotionEvent e)
			{
				return true;
			}

			public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
			{
				return true;
			}

			public void OnLongPress(MotionEvent e)
			{
			}

			/// <summary>
			/// Converts pixels to chart units: the visible x span divided by the plot width, which
			/// is Width minus its Width / TEXT_PADDING share.
			/// </summary>
			float CalculateGestureScale()
			{
				return (Graph.XRight - Graph.XLeft) / (Graph.Width - (Graph.Width / OGLCharting.TEXT_PADDING));
			}

			/// <summary>
			/// Android reports distanceX as previous minus current position, so dragging left gives
			/// a positive value and moves the window toward later times.
			/// </summary>
			public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
			{
				float gs = CalculateGestureScale();

				float tXLeft = Graph.XLeft + distanceX * gs;
				float tXRight = Graph.XRight + distanceX * gs;

				// Clamping slides the window rather than shrinking it, then clips the left edge
				// only if the span is longer than the data; left -200, right 9800, max 9000 gives
				// 0..10000, then -1000..9000, then 0..9000.
				if (tXLeft < 0)
				{
					tXRight += -tXLeft;
					tXLeft = 0;
				}

				if (tXRight > Graph.MemoryManager.MaxTimestamp)
				{
					tXLeft -= tXRight - Graph.MemoryManager.MaxTimestamp;
					tXRight = Graph.MemoryManager.MaxTimestamp;
				}

				if (tXLeft < 0)
					tXLeft = 0;
					
				Master.ProcessPan(tXLeft, tXRight, false);
				return true;
			}

			public void OnShowPress(MotionEvent e)
			{
			}

			public bool OnSingleTapUp(MotionEvent e)
			{
				return true;
			}
		}

		public class TapGestures : Java.Lang.Object, GestureDetector.IOnDoubleTapListener
		{
			public GraphViews Master;
			private OGLCharting Graph;

			public TapGestures(GraphViews graphs, OGLCharting graph)
			{
				Master = graphs;
				Graph = graph;
			}

			public bool OnDoubleTap(MotionEvent e)
			{
				Master.ProcessDoubleTap();
				return true;
			}

			public bool OnDoubleTapEvent(MotionEvent e)
			{
				return true;
			}

			/// <summary>
			/// While supressPicker is set, one confirmed tap is swallowed and the flag is cleared.
			/// </summary>
			public bool OnSingleTapConfirmed(MotionEvent e)
			{
				if (!Graph.supressPicker) {
					// The tap's x is expressed as a fraction of the plot width, using the same
					// width as the scroll scale.
					float scaleX = e.GetX () / (Graph.Width - (Graph.Width / OGLCharting.TEXT_PADDING));
					
					Master.ProcessTap (scaleX);
				} else {
					Graph.supressPicker = false;
				}
				return true;
			}
		}

		public class ScaleGestures : Java.Lang.Object, ScaleGestureDetector.IOnScaleGestureListener
		{
			public GraphViews Master;
			private OGLCharting Graph;

			public ScaleGestures(GraphViews graphs, OGLCharting graph)
			{
				Master = graphs;
				Graph = graph;
			}

			public bool OnScale(ScaleGestureDetector detector)
			{
				Log.Error ("Scale factor:", detector.ScaleFactor.ToString ());

				// The focus fraction is taken against the full Width, not the plot width.
				float focusFraction = detector.FocusX / Graph.Width;

				float tWidthSpan = Graph.XRight - Graph.XLeft;
				float tXLeft = Graph.XLeft;
				float tXRight = Graph.XRight;

				// A factor above 1 (fingers spreading) shrinks the span, which zooms in; the
				// result is then held within 1000..60000 chart units.
				float newSpan = tWidthSpan / detector.ScaleFactor;

				if (newSpan > 60000) {
					newSpan = 60000;
				}
				if (newSpan < 1000) {
					newSpan = 1000;
				}

				float diff = newSpan - tWidthSpan;

				// The change in span is split around the focus so the point under the fingers
				// stays put; span 10000 at 5000..15000 with factor 2 and focus 0.5 gives
				// 7500..12500.
				float nXLeft = tXLeft - diff * focusFraction;
				float nXRight = tXRight + diff * (1.0f - focusFraction);

				// The same slide-then-clip clamping as scrolling.
				if (nXLeft < 0)
				{
					nXRight += -nXLeft;
					nXLeft = 0;
				}

				if (nXRight > Graph.MemoryManager.MaxTimestamp)
				{
					nXLeft -= nXRight - Graph.MemoryManager.MaxTimestamp;
					nXRight = Graph.MemoryManager.MaxTimestamp;
				}

				if (nXLeft < 0)
					nXLeft = 0;

				Master.ProcessPinch (nXLeft, nXRight, false, true);
				return true;
			}

			public bool OnScaleBegin(ScaleGestureDetector detector)
			{
				return true;
			}

			public void OnScaleEnd(ScaleGestureDetector detector)
			{
			}
		}
	}
}
