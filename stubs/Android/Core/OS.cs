// Stand-in for Android.OS: the main looper (a real message loop on the host's main thread), Handler, Message, Bundle, Build and Environment.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	public class Looper : Java.Lang.Object
	{
		class Entry
		{
			public long Due;
			public long Seq;
			public Action Run;
			public object Token;
		}

		static Looper main;
		[ThreadStatic] static Looper current;
		readonly List<Entry> queue = new List<Entry>();
		long seq;
		bool quit;
		internal System.Threading.Thread thread;

		public static Looper MainLooper {
			get { return main; }
		}

		public static Looper MyLooper()
		{
			return current;
		}

		internal bool IsCurrent {
			get { return System.Threading.Thread.CurrentThread == thread; }
		}

		// Starts the main looper's thread; returns when it runs.
		internal static Looper StartMain()
		{
			var l = new Looper();
			var ready = new ManualResetEvent(false);
			l.thread = new System.Threading.Thread(() => {
				current = l;
				ready.Set();
				l.Loop();
			});
			l.thread.Name = "main";
			l.thread.IsBackground = true;
			main = l;
			l.thread.Start();
			ready.WaitOne();
			return l;
		}

		static long Now {
			get { return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond; }
		}

		internal void Enqueue(Action run, long delayMillis, object token)
		{
			lock (queue) {
				var e = new Entry { Due = Now + Math.Max(0, delayMillis), Seq = seq++, Run = run, Token = token };
				int i = queue.Count;
				while (i > 0 && queue[i - 1].Due > e.Due)
					i--;
				queue.Insert(i, e);
				Monitor.PulseAll(queue);
			}
		}

		// Runs an action on this looper and waits for it (at once when already on it).
		internal void Invoke(Action run)
		{
			if (IsCurrent) {
				run();
				return;
			}
			System.Exception error = null;
			var done = new ManualResetEvent(false);
			Enqueue(() => {
				try {
					run();
				} catch (System.Exception e) {
					error = e;
				} finally {
					done.Set();
				}
			}, 0, null);
			done.WaitOne();
			if (error != null)
				StandIn.Host.AndroidHost.Uncaught(error);
		}

		internal void Quit()
		{
			lock (queue) {
				quit = true;
				Monitor.PulseAll(queue);
			}
		}

		void Loop()
		{
			while (true) {
				Entry next = null;
				lock (queue) {
					while (next == null) {
						if (quit)
							return;
						if (queue.Count > 0) {
							long wait = queue[0].Due - Now;
							if (wait <= 0) {
								next = queue[0];
								queue.RemoveAt(0);
								break;
							}
							Monitor.Wait(queue, (int)Math.Min(wait, 1000));
						} else
							Monitor.Wait(queue, 1000);
					}
				}
				try {
					next.Run();
				} catch (System.Exception e) {
					StandIn.Host.AndroidHost.Uncaught(e);
				}
			}
		}
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;

		/// <summary>
		/// With no looper on the calling thread, this falls back to the main looper, where Android
		/// throws a RuntimeException instead.
		/// </summary>
		public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper)
		{
		}

		public Handler(Looper looper)
		{
			this.looper = looper;
		}

		public virtual void HandleMessage(Message msg)
		{
		}

		public bool Post(Action action)
		{
			// Always returns true, even after Quit, where Android returns false once the looper is
			// exiting; SendMessage below does the same.
			looper.Enqueue(action, 0, this);
			return true;
		}

		public Message ObtainMessage(int what)
		{
			return new Message { Target = this, What = what };
		}

		public Message ObtainMessage(int what, int arg1, int arg2, Java.Lang.Object obj)
		{
			return new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj };
		}

		public bool SendMessage(Message msg)
		{
			msg.Target = this;
			looper.Enqueue(() => HandleMessage(msg), 0, this);
			return true;
		}
	}

	public sealed class Message : Java.Lang.Object
	{
		public int What { get; set; }
		public int Arg1 { get; set; }
		public int Arg2 { get; set; }
		public Java.Lang.Object Obj { get; set; }
		public Handler Target { get; set; }

		public void SendToTarget()
		{
			Target.SendMessage(this);
		}
	}

	public class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Bundle()
		{
		}

		internal Bundle(Bundle other)
		{
			foreach (var kv in other.values)
				values[kv.Key] = kv.Value;
		}

		object Get(string key)
		{
			object v;
			values.TryGetValue(key, out v);
			return v;
		}

		public string GetString(string key) { return Get(key) as string; }
		internal object GetRaw(string key) { return Get(key); }
		internal void PutRaw(string key, object value) { values[key] = value; }
	}

	public interface IParcelable : Java.Lang.IJavaObject
	{
	}

	public enum BuildVersionCodes
	{
		JellyBeanMr2 = 18,
		Lollipop = 21
	}

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt {
				// Always reports Lollipop (21), unlike Android, which reports the device's own API
				// level.
				get { return BuildVersionCodes.Lollipop; }
			}
		}
	}

	public static class Environment
	{
		public static Java.IO.File ExternalStorageDirectory {
			get { return new Java.IO.File(StandIn.Host.AndroidHost.ExternalDir); }
		}
	}
}
