// Stand-in for OpenTK-1.0 on Xamarin.Android: AndroidGameView (a view with a steady render loop) and GL ES 1.1
// as a recorder, not a renderer: each view keeps the line strips and line draws of its last finished frame for the host's screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Util;
using OpenTK.Graphics;

namespace OpenTK
{
	public class FrameEventArgs : EventArgs
	{
		public FrameEventArgs(double elapsed)
		{
			Time = elapsed;
		}

		public double Time { get; private set; }
	}
}

namespace OpenTK.Graphics
{
	public enum GLContextVersion
	{
		None,
		Gles1_0,
		Gles1_1,
		Gles2_0,
		Gles3_0
	}
}

namespace OpenTK.Platform.Android
{
	public class AndroidGraphicsMode
	{
		public AndroidGraphicsMode(int color, int depth, int stencil, int samples, int buffers, bool stereo)
		{
		}
	}

	public class AndroidGameView : global::Android.Views.View
	{
		/// <summary>The view whose frame the GL calls of this thread draw into.</summary>
		[ThreadStatic] internal static AndroidGameView Current;

		internal List<float[]> frame = new List<float[]>();   // per draw: points, min x, max x, min y, max y, mode
		List<float[]> shown;
		bool loaded, paused;
		int loopRun;

		public AndroidGameView(Context context) : base(context)
		{
		}

		public AndroidGameView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public GLContextVersion GLContextVersion { get; set; }

		public AndroidGraphicsMode GraphicsMode { get; set; }

		protected virtual void CreateFrameBuffer()
		{
		}

		protected virtual void DestroyFrameBuffer()
		{
		}

		protected virtual void OnLoad(EventArgs e)
		{
		}

		protected virtual void OnResize(EventArgs e)
		{
		}

		protected virtual void OnUpdateFrame(FrameEventArgs e)
		{
		}

		protected virtual void OnRenderFrame(FrameEventArgs e)
		{
		}

		public void MakeCurrent()
		{
			Current = this;
		}

		public void SwapBuffers()
		{
			shown = frame;
			frame = new List<float[]>();
		}

		/// <summary>The surface exists: frame buffer, OnLoad and OnResize, once; the render loop runs from now on.</summary>
		public override void HostShown()
		{
			base.HostShown();
			if (width == 0 || height == 0)
			{
				// No layout pass sized the view: the surface gets the screen's width and a chart's height.
				width = 1080;
				height = 700;
			}
			MakeCurrent();
			CreateFrameBuffer();
			OnLoad(EventArgs.Empty);
			OnResize(EventArgs.Empty);
			loaded = true;
		}

		public void Run()
		{
			Run(20);
		}

		/// <summary>Starts the render loop: OnUpdateFrame then OnRenderFrame on a render thread, at a steady
		/// 20 frames a second at most.</summary>
		public void Run(double updatesPerSecond)
		{
			int run = ++loopRun;
			int period = (int)(1000 / Math.Min(updatesPerSecond > 0 ? updatesPerSecond : 20, 20));
			paused = false;
			var t = new System.Threading.Thread(() => {
				try
				{
					var clock = Stopwatch.StartNew();
					double last = 0;
					while (run == loopRun)
					{
						System.Threading.Thread.Sleep(period);
						if (!loaded || paused || run != loopRun)
							continue;
						double now = clock.Elapsed.TotalSeconds;
						MakeCurrent();
						OnUpdateFrame(new FrameEventArgs(now - last));
						OnRenderFrame(new FrameEventArgs(now - last));
						last = now;
					}
				}
				catch (Exception e)
				{
					StandIn.Host.AndroidHost.Uncaught(e);
				}
			});
			t.IsBackground = true;
			t.Name = "render";
			t.Start();
		}

		public void Stop()
		{
			loopRun++;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Resume()
		{
			paused = false;
		}

		/// <summary>e.g. "frame: 2 line strips [strip 1: 120 points, x 0.0..1.0, y 12.3..45.6] ..., 3 line draws [lines 1: 4 points, ...] ..."
		/// (line draws are the axes, ticks and the picker: a picker is a draw whose x range is one value)</summary>
		public override string HostDescribe()
		{
			List<float[]> f = shown;
			if (f == null)
				return "frame: none";
			var strips = f.Where(s => s[5] == (float)OpenTK.Graphics.ES11.All.LineStrip).ToList();
			var lines = f.Where(s => s[5] == (float)OpenTK.Graphics.ES11.All.Lines).ToList();
			return "frame: " + strips.Count + " line strips" + Describe(strips, "strip") + ", " + lines.Count + " line draws" + Describe(lines, "lines");
		}

		static string Describe(List<float[]> draws, string name)
		{
			var c = CultureInfo.InvariantCulture;
			return string.Concat(draws.Select((s, i) => s[0] == 0
				? string.Format(c, " [{0} {1}: 0 points]", name, i + 1)
				: string.Format(c, " [{0} {1}: {2} points, x {3:0.0##}..{4:0.0##}, y {5:0.0##}..{6:0.0##}]", name, i + 1, s[0], s[1], s[2], s[3], s[4])));
		}
	}
}

namespace OpenTK.Graphics.ES11
{
	public enum All
	{
		Lines = 0x0001,
		LineStrip = 0x0003,
		Triangles = 0x0004,
		TriangleStrip = 0x0005,
		SrcAlpha = 0x0302,
		OneMinusSrcAlpha = 0x0303,
		CullFace = 0x0B44,
		DepthTest = 0x0B71,
		Blend = 0x0BE2,
		Texture2D = 0x0DE1,
		UnsignedByte = 0x1401,
		Float = 0x1406,
		Modelview = 0x1700,
		Projection = 0x1701,
		Rgba = 0x1908,
		Linear = 0x2601,
		TextureMagFilter = 0x2800,
		TextureMinFilter = 0x2801,
		TextureWrapS = 0x2802,
		TextureWrapT = 0x2803,
		VertexArray = 0x8074,
		ColorArray = 0x8076,
		TextureCoordArray = 0x8078,
		ClampToEdge = 0x812F
	}

	[Flags]
	public enum ClearBufferMask
	{
		DepthBufferBit = 0x0100,
		StencilBufferBit = 0x0400,
		ColorBufferBit = 0x4000
	}

	/// <summary>Only what the app calls. Draw state is per thread (the thread's current view); a LineStrip
	/// draw records its points, taken from the last VertexPointer array.</summary>
	public static class GL
	{
		[ThreadStatic] static float[] vertices;
		[ThreadStatic] static int vertexSize;
		static int nextTexture;

		public static void ClearColor(float red, float green, float blue, float alpha) { }
		public static void ClearDepth(float depth) { }
		public static void Clear(int mask) { }
		public static void Enable(All cap) { }
		public static void Disable(All cap) { }
		public static void EnableClientState(All array) { }
		public static void DisableClientState(All array) { }
		public static void MatrixMode(All mode) { }
		public static void LoadIdentity() { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void Ortho(float left, float right, float bottom, float top, float zNear, float zFar) { }
		public static void Translate(float x, float y, float z) { }
		public static void Scale(float x, float y, float z) { }
		public static void Viewport(int x, int y, int width, int height) { }
		public static void LineWidth(float width) { }
		public static void Color4(byte red, byte green, byte blue, byte alpha) { }
		public static void BlendFunc(All sfactor, All dfactor) { }
		public static void BindTexture(All target, int texture) { }
		public static void TexParameterx(All target, All pname, int param) { }
		public static void TexImage2D<T>(All target, int level, int internalformat, int width, int height, int border, All format, All type, T[] pixels) where T : struct { }
		public static void TexCoordPointer<T>(int size, All type, int stride, T[] pointer) where T : struct { }

		public static void GenTextures(int n, ref int textures)
		{
			textures = System.Threading.Interlocked.Increment(ref nextTexture);
		}

		public static void VertexPointer<T>(int size, All type, int stride, T[] pointer) where T : struct
		{
			vertices = pointer as float[];
			vertexSize = size;
		}

		public static void DrawArrays(All mode, int first, int count)
		{
			var view = OpenTK.Platform.Android.AndroidGameView.Current;
			if ((mode != All.LineStrip && mode != All.Lines) || view == null || vertices == null)
				return;
			// A draw: its point count, x / y ranges (stops at the array's end, where real GL would read past it) and mode.
			var s = new float[] { 0, float.MaxValue, float.MinValue, float.MaxValue, float.MinValue, (float)mode };
			for (int i = first; i < first + count && (i + 1) * vertexSize <= vertices.Length; i++)
			{
				float x = vertices[i * vertexSize], y = vertices[i * vertexSize + 1];
				s[0]++;
				s[1] = Math.Min(s[1], x);
				s[2] = Math.Max(s[2], x);
				s[3] = Math.Min(s[3], y);
				s[4] = Math.Max(s[4], y);
			}
			view.frame.Add(s);
		}
	}
}

namespace OpenTK.Graphics.ES20
{
	/// <summary>Only imported (the fake data sources' using); the app calls nothing in ES 2.0.</summary>
	public static class GL
	{
	}
}
