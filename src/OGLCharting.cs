/*
 * Draws a scrolling line chart of logged parameters with OpenGL ES 1.1 on Android, reading samples
 * from a sliding-window memory manager. Reset takes the parameter list, subscribes to the
 * manager's DataAdded event and builds axis labels and line colours. After that, each new sample
 * can slide the visible time window and refresh the axes and the legend. OnRenderFrame draws the
 * axes and grid, then the data lines and the picker under orthographic projections, then overlays
 * text in pixel coordinates. The Min/Max ranges and their prev* copies are shared by the update
 * methods and rendering. Reset should run before the first frame, because rendering reads the
 * parameter list and the labels it sets up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Android.Content;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.ES11;
using OpenTK.Platform.Android;
using Log = Android.Util.Log;

namespace WelteLin {
	/// <summary>
	/// A logged parameter together with its memory block, parameter and dataset indexes, where -1
	/// means not set. Only Parameter is read in this file, for the legend name.
	/// </summary>
	public class GraphParameter {
		public DBLoggingParameter Parameter;
		public int MemoryBlockIndex = -1;
		public int ParameterIndex = -1;
		public int DatasetIndex = -1;
		public CellAssigned State = CellAssigned.No;
		public GraphParameter (DBLoggingParameter param, int memblock, int index, int dataset)
		{
			Parameter = param; 
			MemoryBlockIndex = memblock;
			ParameterIndex = index;
			DatasetIndex = dataset;
		}
	}

	public class OGLCharting : AndroidGameView {
		/// <summary>
		/// One text label placed in pixels. Rendering reads only Text, Position and Visible, and
		/// draws axis and picker labels in fixed colours.
		/// </summary>
		class AxisLabels {
			public string Text;
			public Color ForeColor;
			public Color BackColor;
			public Point Position;			
			public bool Visible;
			public AxisLabels ()
			{
				
			}
		}
		/// <summary>
		/// A legend entry. The name and the current value are drawn in ForeColor, with the value
		/// ValueShift pixels to the right of the name.
		/// </summary>
		class LegendLabels {
			public string Name;
			public string Value;
			public Color ForeColor;
			public Color BackColor = Color.FromArgb (0, 0, 0, 0); 
			public Point Position;
			public bool Visible = true;
			public int ValueShift;
			public LegendLabels ()
			{
				
			}
		}


		/// <summary>
		/// The projection extends the left and bottom edges by range / OPENGL_PADDING; an X range
		/// of 6000 gives 1000. Width / TEXT_PADDING and Height / TEXT_PADDING are the pixel margins
		/// kept for labels.
		/// </summary>
		public static float OPENGL_PADDING = 6;
		public static float TEXT_PADDING = 7;
		/// <summary>
		/// Two line segments as four x,y vertices: the vertical Y axis, then the horizontal X axis.
		/// </summary>
		float[] Axis = new float[8];
		/// <summary>
		/// Ten Y labels match MAX_Y_TICKS. The time axis fills only indexes below MAX_X_TICKS - 1,
		/// which is four labels.
		/// </summary>
		AxisLabels[] AxisYLabels = new AxisLabels[10];
		AxisLabels[] AxisXLabels = new AxisLabels[4];
		AxisLabels PickerLabel = new AxisLabels ();
		float maxNameLen = -1;
		float[] AxisYTicks;
		float[] AxisXTicks;
		/// <summary>
		/// The vertical cursor as two vertices, then a short horizontal marker of two vertices per
		/// parameter. That gives 4 + 4 * count floats, allocated in Reset.
		/// </summary>
		float[] Picker;
		OGLChartingMMSlidingWindow memMgr;

		/// <summary>
		/// The visible time window in milliseconds. MinY starts very large, so the first Math.Min
		/// in HandleDataAdded takes the manager's minimum.
		/// </summary>
		float MaxX = 6000;
		float MaxY;
		float MinX;
		float MinY = 200000000;
		/// <summary>
		/// The ranges the axis geometry was last built for, with -1 meaning not built yet.
		/// UpdateValueAxis compares against them, and the first projection in OnRenderFrame uses
		/// them.
		/// </summary>
		float prevMinY = -1;
		float prevMaxY = -1;
		float prevMinX = -1;
		float prevMaxX = -1;
		/// <summary>
		/// The last fraction of the width given to PutPicker. UpdatePicker and UpdateValueAxis
		/// reuse it to reposition the cursor.
		/// </summary>
		float pickerX = -1;

		int expanded;

		Context Ctx;
		List<GraphParameter> Parameters;
		List<Color> LineColors;
		List<LegendLabels> Legend = new List<LegendLabels> ();



		public OGLChartingMMSlidingWindow MemoryManager {
			get {
				return memMgr;
			}
			set {
				memMgr = value;
			}
		}

		bool pickerShown = false;

		/// <summary>
		/// Besides capping the number of Y ticks, this is also a value margin of 10 around the Y
		/// range and a 10-pixel offset for labels.
		/// </summary>
		const float MAX_Y_TICKS = 10;
		const float MAX_X_TICKS = 5;
		public bool supressPicker = false;
		/// <summary>
		/// Turning the picker off hides its label. The Picker geometry stays, but rendering skips
		/// it while this is false.
		/// </summary>
		public bool isPickerShown {
			get {
				return pickerShown;
			}
			set {
				pickerShown = value;
				if (value == false)
					PickerLabel.Visible = false; 
			}
		}


		/// <summary>
		/// While true, HandleDataAdded slides the window to the newest sample and shows live legend
		/// values. PutPicker sets it to false.
		/// </summary>
		public bool isFollowing = true;
		/// <summary>
		/// Setting XLeft or XRight changes the window used by the next frame. The time axis is
		/// rebuilt only when UpdateTimeAxis runs.
		/// </summary>
		public float XLeft {
			get {
				return MinX;
			}
			set {
				MinX = value;
			}
		}
		public float XRight {
			get {
				return MaxX;
			}
			set {
				MaxX = value;
			}
		}

		Android.Views.GestureDetector _gestureDetector;
		Android.Views.ScaleGestureDetector _scaleGestureDetector;

		public OGLCharting(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
		{
			Ctx = context;
		}

		public OGLCharting (Context ctx, OGLChartingMMSlidingWindow mem) : base(ctx)
		{
			Ctx = ctx;
			memMgr = mem;
		}



		void InitGL ()
		{

		}


		/// <summary>
		/// Runs for each sample the manager adds. Sample times are read as the even indexes of
		/// series 0, so Datapoint * 2 - 2 is the newest time. The value belonging to a time is at
		/// the next odd index.
		/// </summary>
		void HandleDataAdded (object sender, EventArgs e)
		{
			if (isFollowing) {
				// The window keeps width d, and its right edge jumps to the newest time only if
				// the new left edge stays above zero. Example: window 0..6000 and newest 6500 give
				// 500 > 0, so the window becomes 500..6500. With newest 3000, the left edge would
				// be -3000, so the window stays at 0..6000 until the data fills it.
				float d = MaxX - MinX;
				if (MaxX != memMgr.GetValue (0, memMgr.Datapoint * 2 - 2) && (MinX + (memMgr.GetValue (0, memMgr.Datapoint * 2 - 2) - MaxX)) > 0) {
					MaxX += memMgr.GetValue (0, memMgr.Datapoint * 2 - 2) - MaxX;
					MinX = MaxX - d;
				}
				if (memMgr.DumpMode == false) {
					UpdateTimeAxis ();
				}
				// Index (Datapoint - 1) * 2 + 1 is the value of the newest sample.
				UpdateVisibleLegend ((memMgr.Datapoint - 1) * 2 + 1);
			}
			// Here the Y range can only grow. UpdateValueAxis then replaces it with the manager's
			// range snapped to ticks. In DumpMode no axis is rebuilt per sample.
			MinY = Math.Min (memMgr.MinY, MinY);
			MaxY = Math.Max (memMgr.MaxY, MaxY);
			if (memMgr.DumpMode == false) {
				UpdateValueAxis ();
			}

		}

		protected override void OnLoad (EventArgs e)
		{
			base.OnLoad (e);
			GL.ClearColor (0.6f, 0.6f, 0.6f, 1.0f);
			GL.ClearDepth (1.0f);
			GL.Disable (All.DepthTest);
			GL.Disable (All.CullFace);
			GL.Enable (All.Texture2D);

			GL.MatrixMode (All.Projection);
			GL.LoadIdentity ();
			GL.Viewport (0, 0, Width, Height);

			GL.MatrixMode (All.Modelview);
			// Creates the text renderer that label sizing and every frame depend on. Until it
			// exists, UpdateTimeAxis leaves X label positions unchanged.
			txt = new RenderText (Context, "segoe.xml");
		}

		protected override void OnResize (EventArgs e)
		{
			base.OnResize (e);
			// Labels are placed in pixels, so they are rebuilt on a size change. The null check
			// skips this until InitAxisLabels has created the labels.
			if (AxisXLabels [0] != null) {
				UpdateValueAxis (true);
				UpdateTimeAxis ();
			}
			Log.Error ("Graph", "Resize");

		}

		/// <summary>
		/// Tries a GLES 1.1 context, which the fixed-function drawing needs, first, then a 32-bit
		/// colour mode with no depth or stencil; throws if both fail.
		/// </summary>
		protected override void CreateFrameBuffer ()
		{
			this.GLContextVersion = GLContextVersion.Gles1_1;
			try {
				base.CreateFrameBuffer ();
				GL.Viewport (0, 0, this.Width, this.Height);
				return;
			} catch (Exception ex) {
				Android.Util.Log.Verbose ("TextRenderer", "{0}", ex);
			}

			try {
				this.GraphicsMode = new AndroidGraphicsMode (32, 0, 0, 0, 0, false);
				base.CreateFrameBuffer ();
				GL.Viewport (0, 0, this.Width, this.Height);
				return;
			} catch (Exception ex) {
				Android.Util.Log.Verbose ("TextRenderer", "{0}", ex);
			}
            
			throw new Exception ("Can't load egl, aborting");
		}

		protected override void DestroyFrameBuffer ()
		{
			base.DestroyFrameBuffer ();
		}

		protected override void OnUpdateFrame (OpenTK.FrameEventArgs e)
		{
			base.OnUpdateFrame (e);
		}

		int FrameTicks = 0;
		public int FrameTicksElapsed;
		RenderText txt;

		protected override void OnRenderFrame (OpenTK.FrameEventArgs e)
		{
			base.OnRenderFrame (e);
			// The milliseconds between the starts of this frame and the previous one.
			FrameTicksElapsed = Environment.TickCount - FrameTicks;
			FrameTicks = Environment.TickCount;
			MakeCurrent ();
			GL.ClearColor (1f, 1f, 1f, 1f);
			GL.Clear ((int)ClearBufferMask.ColorBufferBit);

			// Padding comes from the prev* ranges, so both projections share one padding even when
			// the current window has moved.
			float PaddingX = (prevMaxX - prevMinX) / OPENGL_PADDING;
			float PaddingY = (prevMaxY - prevMinY) / OPENGL_PADDING;
			UpdateValueAxis ();
			GL.Viewport (0, 0, Width, Height);
			GL.MatrixMode (All.Projection);
			// This push is matched by the PopMatrix after the picker, so the projection stack ends
			// each frame as it began.
			GL.PushMatrix ();
			GL.LoadIdentity ();
			// The axes and Y grid were built from the prev* X range, so they are drawn in that
			// projection. Only the left and bottom edges get padding, which leaves room for
			// labels; a Y range of 0..60 gets a bottom edge at -10.
			GL.Ortho (prevMinX - PaddingX, prevMaxX, prevMinY - PaddingY, prevMaxY, -1, 1);
			GL.MatrixMode (All.Modelview);
			GL.LoadIdentity ();
			GL.LineWidth (5.0f);
			GL.EnableClientState (All.VertexArray);

			GL.Color4 ((byte)170, (byte)170, (byte)170, (byte)(255));			
			GL.VertexPointer (2, All.Float, 0, Axis);
			GL.DrawArrays (All.Lines, 0, 4);

			if (AxisYTicks != null) {
				GL.Color4 ((byte)230, (byte)230, (byte)230, (byte)(255));			
				GL.LineWidth (3.0f);
				GL.VertexPointer (2, All.Float, 0, AxisYTicks);
				GL.DrawArrays (All.Lines, 0, AxisYTicks.Length / 2);
			}

			GL.MatrixMode (All.Projection);
			GL.LoadIdentity ();
			// The X grid, the data and the picker use the current window, so they follow MinX and
			// MaxX even if the axes were not rebuilt.
			GL.Ortho (MinX - PaddingX, MaxX, MinY - PaddingY, MaxY, -1, 1);
			GL.MatrixMode (All.Modelview);
			GL.LoadIdentity ();

			if (AxisXTicks != null) {
				GL.Color4 ((byte)230, (byte)230, (byte)230, (byte)(255));			
				GL.LineWidth (3.0f);
				GL.VertexPointer (2, All.Float, 0, AxisXTicks);
				GL.DrawArrays (All.Lines, 0, AxisXTicks.Length / 2);

			}
			GL.LineWidth (2.0f);
			// GetData returns the vertex array for chunk k of parameter i. Through the ref
			// arguments it also returns the first vertex and the vertex count that DrawArrays
			// uses.
			int linesNumber = memMgr.GetNumberOfDrawCalls (MinX, MaxX);
			for (int i = 0; i < Parameters.Count; i++) {
				// Parameters beyond the colour list are drawn in whatever colour was set last.
				if (i < LineColors.Count) {
					GL.Color4 (LineColors [i].R, LineColors [i].G, LineColors [i].B, (byte)(255));
				}

				for (int k = 0; k < linesNumber; k++) {
					float tmp1 = MinX;
					float tmp2 = MaxX;
					float[] drawdata = memMgr.GetData (ref tmp1, ref tmp2, k, i);
					GL.VertexPointer (2, All.Float, 0, drawdata);
					GL.EnableClientState (All.VertexArray);
					GL.DrawArrays (All.LineStrip, (int)tmp1, (int)tmp2);
				}
			}

			if (isPickerShown) {   
				GL.MatrixMode (All.Projection);
				GL.LoadIdentity ();
				GL.Ortho (MinX - PaddingX, MaxX, MinY - PaddingY, MaxY, -1, 1);
				GL.MatrixMode (All.Modelview);
				GL.LoadIdentity ();
				GL.LineWidth (6.0f);
				GL.EnableClientState (All.VertexArray);
				GL.Color4 ((byte)60, (byte)60, (byte)210, (byte)(255));			
				GL.VertexPointer (2, All.Float, 0, Picker);
				// The first two vertices are the cursor, drawn 6 wide. The markers follow, drawn 2
				// wide, with Picker.Length / 2 - 2 vertices.
				GL.DrawArrays (All.Lines, 0, 2);
				GL.LineWidth (2.0f);
				GL.DrawArrays (All.Lines, 2, Picker.Length / 2 - 2);
			}

			GL.MatrixMode (All.Projection);
			GL.PopMatrix ();
			GL.MatrixMode (All.Modelview);
			GL.DisableClientState (All.ColorArray);
			GL.DisableClientState (All.TextureCoordArray);
			GL.DisableClientState (All.VertexArray);

			// Text is drawn in pixel coordinates between PrepareText and EndText, after the
			// geometry, so the labels sit on top.
			txt.PrepareText (this.Width, this.Height);


			for (int i = 0; i < AxisYLabels.Length; i++) {
				if (AxisYLabels [i].Visible) {
					txt.DrawDynamicText (AxisYLabels [i].Text, 0, 0, 0, 255, AxisYLabels [i].Position.X, AxisYLabels [i].Position.Y, .6f);
				}

			}

			for (int i = 0; i < AxisXLabels.Length; i++) {
				if (AxisXLabels [i].Visible) {
					txt.DrawDynamicText (AxisXLabels [i].Text, 0, 0, 0, 255, AxisXLabels [i].Position.X, AxisXLabels [i].Position.Y, .6f);
				}
			}

			for (int i = 0; i < Legend.Count; i++) {
				if (Legend [i].Visible) {
					txt.DrawDynamicText (Legend [i].Name, Legend [i].ForeColor.R, Legend [i].ForeColor.G, Legend [i].ForeColor.B, 255, Legend [i].Position.X, Legend [i].Position.Y, .6f);
					txt.DrawDynamicText (Legend [i].Value, Legend [i].ForeColor.R, Legend [i].ForeColor.G, Legend [i].ForeColor.B, 255, Legend [i].Position.X + Legend [i].ValueShift, Legend [i].Position.Y, .6f);
				}
			}

			if (isPickerShown && PickerLabel.Visible) {
				txt.DrawDynamicText (PickerLabel.Text, 125, 125, 125, 255, 0, 0, 255, 255, PickerLabel.Position.X, PickerLabel.Position.Y, .6f);
			}
			txt.EndText ();


			SwapBuffers ();
		}

		public void DataUpdate ()
		{
			UpdateValueAxis (false);

		}

		/// <summary>
		/// Sets a 0..100 box for both ranges. The axes change only when they are next rebuilt.
		/// </summary>
		public void Clear ()
		{
			MaxX = 100;
			MaxY = 0;
			MinX = 0;
			MinY = 100;

		}

		public void Reset (List<GraphParameter> param)
		{
			HideLegend ();
			Parameters = param;
			Picker = new float[4 + Parameters.Count * 4];
			MaxY = 0;
			MinY = 100;
			// Restarts the manager's sample count, so the next sample becomes the first pair
			// again.
			memMgr.Datapoint = 0;
			// Unsubscribing first keeps HandleDataAdded at one run per sample when Reset is called
			// again on the same memory manager.
			memMgr.DataAdded -= new EventHandler (HandleDataAdded);
			memMgr.DataAdded += new EventHandler (HandleDataAdded);

			if (!memMgr.DumpMode) {
				InitAxisLabels ();
				UpdateValueAxis (true);
				UpdateTimeAxis ();
				// Colours are made only outside DumpMode. FillLegend and rendering index
				// LineColors by parameter.
				LineColors = OGLChartingColorGenerator.GetColors (param.Count);
			}
		}

		/// <summary>
		/// x is a fraction of the view width. With MinX 0, MaxX 6000 and equal prev values, x = 0.5
		/// maps to 3000 - 1000 padding = 2000 ms.
		/// </summary>
		public void PutPicker (float x)
		{
			pickerX = x;
			float X = (MaxX - MinX) * x - ((prevMaxX - prevMinX) / OPENGL_PADDING) + MinX;
			// Returns a pair index for the time, or -1, which leaves the picker as it was. The
			// time is read at Xt and each parameter's value at Xt + 1.
			float Xt = memMgr.GetTimeIndexByValue (X, false);
			if (Xt == -1 || Xt == -1) {
				return;
			} 

			UpdateLegend (Xt);
			Picker [0] = memMgr.GetValue (0, (int)Xt);
			Picker [1] = MinY;
			Picker [2] = memMgr.GetValue (0, (int)Xt);
			Picker [3] = MaxY;

			int j = 4;
			// Half of 3% of the window. A 6000 ms window gives 90, so each marker spans 180 ms
			// around its sample.
			float h = (MaxX - MinX) * 0.03f / 2;
			for (int i = 0; i < Parameters.Count; i++) {
				Picker [j++] = memMgr.GetValue (i, (int)Xt) - h;
				Picker [j++] = memMgr.GetValue (i, (int)Xt + 1);
				Picker [j++] = memMgr.GetValue (i, (int)Xt) + h;
				Picker [j++] = memMgr.GetValue (i, (int)Xt + 1);
			}

			// Maps the time to a pixel x inside the plot area, which starts at Width / 7. With
			// Width 700 and time 2000 in 0..6000, this gives 600 * 1/3 + 100 = 300 px, and the
			// label is centred there.
			float w = MaxX - MinX;
			float wnew = this.Width - this.Width / TEXT_PADDING;
			float w1 = (X - MinX) / w;
			float qw1 = wnew * w1 + this.Width / TEXT_PADDING;
			float qh1 = (float)Math.Floor ((double)(this.Height / TEXT_PADDING) + 5);

			PickerLabel.Visible = true;


			var t = TimeSpan.FromMilliseconds (X);

			// Formats as mm:ss.fff; hours are not shown.
			PickerLabel.Text = t.Minutes.ToString ("00") + ":" + t.Seconds.ToString ("00") + "." + t.Milliseconds.ToString ("000");

			var Size = txt.GetStringSize (PickerLabel.Text, .6f);

			PickerLabel.Position = new Point ((int)(Math.Floor (qw1 - Size.Width / 2)), (int)(qh1 - Size.Height - MAX_Y_TICKS));

			if (Xt == 0 || Xt == 0) {
				PickerLabel.Visible = false;
			}

			isPickerShown = true;
			isFollowing = false;
		}

		public void UpdatePicker ()
		{
			PutPicker (pickerX);
		}



		void InitLegendPanel ()
		{
		}

		/// <summary>
		/// Shows live values only while the picker is off. d is an odd index, so it reads a value
		/// rather than a time.
		/// </summary>
		public void UpdateVisibleLegend (int d)
		{
			UpdateLegendPos ();
			if (!isPickerShown) {
				// The legend is rebuilt whenever its size no longer matches the parameter list,
				// for example after Reset.
				if (Legend.Count != Parameters.Count) {
					FillLegend ();
				}
				for (int i = 0; i < Parameters.Count; i++) {
			
					if (Legend.Count > 0) {
						Legend [i].Value = memMgr.GetValue (i, d).ToString ("F");
					}
				}
			}
		}

		/// <summary>
		/// rX is the picker's pair index, so rX + 1 reads the value at that time.
		/// </summary>
		void UpdateLegend (float rX)
		{
			UpdateLegendPos ();

			for (int i = 0; i < Parameters.Count; i++) {
				Legend [i].Value = memMgr.GetValue (i, (int)rX + 1).ToString ("F");
			}
		}

		/// <summary>
		/// Entries stack downward in 25-pixel steps from Height - 25.
		/// </summary>
		void UpdateLegendPos ()
		{
			for (int i = 0; i < Legend.Count; i++) {
				Legend [i].Position.X = 120;
				Legend [i].Position.Y = Height - 25 - 25 * i;
			}
		}

		/// <summary>
		/// Needs at least Parameters.Count colours in LineColors. The initial value comes from
		/// index 1, the first sample's value.
		/// </summary>
		void FillLegend ()
		{
			Legend = new List<LegendLabels> ();
			maxNameLen = -1;
			for (int i = 0; i < Parameters.Count; i++) {
				LegendLabels label = new LegendLabels ();
				label.Name = Parameters [i].Parameter.Description_Eng;
				label.Value = memMgr.GetValue (i, 1).ToString ("F");
				label.ForeColor = LineColors [i];
				label.Position.X = 150;
				label.Position.Y = (int)MaxY + 50;
				maxNameLen = Math.Max (maxNameLen, txt.GetStringSize2 (Parameters [i].Parameter.Description_Eng.Trim (), .6f).Width);
				Legend.Add (label);
			}
		

			for (int i = 0; i < Legend.Count; i++) {
				// Every value is shifted past the widest name plus 30 pixels, so the values line
				// up in one column.
				Legend [i].ValueShift = (int)maxNameLen + 30;
			}
		}


		/// <summary>
		/// Rebuilds only when the Y range differs from the last build, or when force is set. The
		/// prev* copies are stored before MinY and MaxY are replaced by the manager's range and
		/// snapped to ticks.
		/// </summary>
		public void UpdateValueAxis (bool force = false)
		{
			if ((prevMinY != MinY || prevMaxY != MaxY) || force) {

				prevMinY = MinY;
				prevMaxY = MaxY;
				prevMinX = MinX;
				prevMaxX = MaxX;

				// The cursor spans MinY..MaxY, so it is rebuilt along with the Y axis.
				if (isPickerShown) {
					PutPicker (pickerX);
				}

				// Aims for one tick per 10 pixels, capped at 10; a height of 60 gives 6.
				int MaxTicksNumber = (int)Math.Min (this.Height / MAX_Y_TICKS, MAX_Y_TICKS);

				if (memMgr != null) {
					MinY = memMgr.MinY;
					MaxY = memMgr.MaxY;
				}
				// A flat range is widened by 10 on each side. Tick generation takes the logarithm
				// of the span, so the span must not be zero.
				if (MinY == MaxY) {
					MinY = MaxY - MAX_Y_TICKS;
					MaxY = MaxY + MAX_Y_TICKS;
				}
				// Example: the manager range 3..47 becomes Generate(10, -7, 57). That gives a span
				// of 100, a step of 10 and ticks -10, 0, …, 60, so MinY becomes -10 and MaxY
				// becomes 60.
				List<double> ticks = OGLChartingAxis.Generate (MaxTicksNumber, MinY - MAX_Y_TICKS, MaxY + MAX_Y_TICKS);
				if (ticks.Count > 3) {
					MinY = (float)ticks [0];
				}
				if (ticks.Count > 1) {
					MaxY = (float)ticks [ticks.Count - 1];
				}
				// The axis lines overhang the plot by 1/15 of each range.
				float pXAxis = (MaxX - MinX) / 15.0f;
				float pYAxis = (MaxY - MinY) / 15.0f; 
				Axis [0] = MinX;
				Axis [1] = MinY - pYAxis;

				Axis [2] = MinX;
				Axis [3] = MaxY;

				Axis [4] = prevMinX - pXAxis;
				Axis [5] = MinY;

				Axis [6] = prevMaxX;
				Axis [7] = MinY;
				if (ticks.Count > 0) {
					// One horizontal grid line for each tick after the first, with two vertices
					// each.
					AxisYTicks = new float[(ticks.Count - 1) * 2 * 2];
					int j = 0;
					float dt = (float)(ticks [ticks.Count - 1] - ticks [0]);
					float dj = MaxY - MinY;
					float dc = this.Height - this.Height / TEXT_PADDING;
					for (int i = 0; i < ticks.Count - 1; i++) {
						float h = (float)ticks [i + 1] / dt * dj;
						AxisYTicks [j++] = prevMinX - pXAxis;
						AxisYTicks [j++] = h;
						AxisYTicks [j++] = prevMaxX;
						AxisYTicks [j++] = h;
					}

					for (int i = 0; i < AxisYLabels.Length; i++) {
						AxisYLabels [i].Visible = false;
					}

					for (int i = 0; i < ticks.Count; i++) {
						// Pixel height of a label: the tick's fraction of the tick span times the
						// plot height, plus the bottom margin. With Height 700 and tick 25 in
						// -10..60, this gives 35 / 70 * 600 + 100 = 400.
						float qh1 = (float)Math.Floor ((float)(ticks [i] - ticks [0]) / dt * dc + this.Height / TEXT_PADDING);
						if (i < MAX_Y_TICKS) {


							if (qh1 > 0) {
								AxisYLabels [i].Visible = true;	
								AxisYLabels [i].Text = ticks [i].ToString ();
		
								var Size = txt.GetStringSize (ticks [i].ToString (), .6f);

								// Right-aligns each label 5 pixels left of a point inside the left
								// margin.
								AxisYLabels [i].Position = new Point (
									(int)Math.Floor ((double)this.Width / TEXT_PADDING / 1.2 - Size.Width - 5), 
									(int)qh1); 
							} else {
								AxisYLabels [i].Visible = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Works in seconds and aims for at most 5 ticks. Tick values are turned back into
		/// milliseconds for vertices and labels.
		/// </summary>
		public void UpdateTimeAxis ()
		{
			List<double> ticks = OGLChartingAxis.Generate ((int)Math.Min (this.Width / MAX_X_TICKS, MAX_X_TICKS), MinX / 1000, MaxX / 1000);
			if (ticks.Count > 0) {

				// Ticks on or beyond the window edges are dropped, so no grid line lies on the Y
				// axis.
				if (ticks [0] <= MinX / 1000) {
					ticks.RemoveAt (0);
				}
				if (ticks [ticks.Count - 1] >= MaxX / 1000) {
					ticks.RemoveAt (ticks.Count - 1);
				}

				for (int i = 0; i < AxisXLabels.Length; i++) {
					AxisXLabels [i].Visible = false;
				}

				AxisXTicks = new float[ticks.Count * 2 * 2];
				int j = 0;

				for (int i = 0; i < ticks.Count; i++) {
					// Each tick is a vertical line from MinY to MaxY.
					AxisXTicks [j++] = (float)ticks [i] * 1000;
					AxisXTicks [j++] = MinY;
					AxisXTicks [j++] = (float)ticks [i] * 1000;
					AxisXTicks [j++] = MaxY; 

					// Only the first four ticks get labels, which matches the label array.
					if (i < MAX_X_TICKS - 1) {
						float w = MaxX - MinX;
						float wnew = this.Width - this.Width / TEXT_PADDING;
						float w1 = ((float)(ticks [i] * 1000) - MinX) / w;
						float qw1 = wnew * w1 + this.Width / TEXT_PADDING;
						float qh1 = (float)Math.Floor ((double)(this.Height / TEXT_PADDING) + 5);

						AxisXLabels [i].Visible = true;

						var t = TimeSpan.FromMilliseconds (ticks [i] * 1000);
						AxisXLabels [i].Text = t.Minutes.ToString ("00") + ":" + t.Seconds.ToString ("00");
						if (txt != null) {
							var Size = txt.GetStringSize (AxisXLabels [i].Text, .6f);
							AxisXLabels [i].Position = new Point ((int)(Math.Floor (qw1 - Size.Width / 2)), (int)(qh1 - Size.Height - MAX_Y_TICKS));
						}
					}
				}
			} else {
				this.AxisXTicks = new float[0];
				for (int i = 0; i < AxisXLabels.Length; i++) {
					AxisXLabels [i].Visible = false;
				}
			}
		}

		/// <summary>
		/// Creates the label objects that UpdateValueAxis and UpdateTimeAxis later fill and place.
		/// It must run before either of them.
		/// </summary>
		void InitAxisLabels ()
		{
			for (int i = 0; i < AxisYLabels.Length; i++) {
				AxisYLabels [i] = new AxisLabels ();
				AxisYLabels [i].Text = "Number";
				AxisYLabels [i].BackColor = Color.Transparent;
				AxisYLabels [i].ForeColor = Color.Black;
				
			}
			for (int i = 0; i < AxisXLabels.Length; i++) {
				AxisXLabels [i] = new AxisLabels ();
				AxisXLabels [i].Text = "Time";
				AxisXLabels [i].BackColor = Color.Transparent;
				AxisXLabels [i].ForeColor = Color.Black;
			}

			PickerLabel.Text = "Time";
			PickerLabel.BackColor = Color.LightGray;
			PickerLabel.ForeColor = Color.Blue;
			PickerLabel.Visible = false;
		}

		public void ShowLegend ()
		{
		}

		public void HideLegend ()
		{
		}

		/// <summary>
		/// Must run before touches arrive once a memory manager is set, because OnTouchEvent calls
		/// the scale detector directly.
		/// </summary>
		public void SetGestureRecognizer (OGLChartingGesturesProvider gprov)
		{
			

		    _gestureDetector = new Android.Views.GestureDetector(gprov.ScrollGesture);
            _gestureDetector.IsLongpressEnabled=true;
			_gestureDetector.SetOnDoubleTapListener (gprov.TapGesture);

			_scaleGestureDetector = new Android.Views.ScaleGestureDetector(Context, gprov.ScaleGesture);


		}

		public override bool OnTouchEvent (Android.Views.MotionEvent e)
		{
			// The scale detector sees every event; scroll and tap gestures are passed on only
			// while no pinch is in progress. Until Start gives the chart its memory manager there
			// is nothing to pan, zoom or pick, so touches are taken and dropped.
			if (memMgr == null)
				return true;
			_scaleGestureDetector.OnTouchEvent (e);
			if (_scaleGestureDetector.IsInProgress == false) {
				if (_gestureDetector != null) {
					_gestureDetector.OnTouchEvent (e);
				}
			}
			return true;
		}
	}
}
