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

		public Java.Lang.Thread Thread {
			get { return null; }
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

		internal void Remove(object token)
		{
			lock (queue)
				queue.RemoveAll(e => token == null || e.Token == token);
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
		readonly Action<Message> callback;

		public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper)
		{
		}

		public Handler(Looper looper)
		{
			this.looper = looper;
		}

		public Handler(Action<Message> handler) : this()
		{
			callback = handler;
		}

		public Looper Looper {
			get { return looper; }
		}

		public virtual void HandleMessage(Message msg)
		{
			if (callback != null)
				callback(msg);
		}

		public virtual void DispatchMessage(Message msg)
		{
			HandleMessage(msg);
		}

		public bool Post(Action action)
		{
			looper.Enqueue(action, 0, this);
			return true;
		}

		public bool Post(Java.Lang.IRunnable r)
		{
			return Post(r.Run);
		}

		public bool PostDelayed(Action action, long delayMillis)
		{
			looper.Enqueue(action, delayMillis, this);
			return true;
		}

		public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis)
		{
			return PostDelayed(r.Run, delayMillis);
		}

		public void RemoveCallbacksAndMessages(Java.Lang.Object token)
		{
			looper.Remove(this);
		}

		public Message ObtainMessage()
		{
			return new Message { Target = this };
		}

		public Message ObtainMessage(int what)
		{
			return new Message { Target = this, What = what };
		}

		public Message ObtainMessage(int what, Java.Lang.Object obj)
		{
			return new Message { Target = this, What = what, Obj = obj };
		}

		public Message ObtainMessage(int what, int arg1, int arg2)
		{
			return new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2 };
		}

		public Message ObtainMessage(int what, int arg1, int arg2, Java.Lang.Object obj)
		{
			return new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj };
		}

		public bool SendMessage(Message msg)
		{
			return SendMessageDelayed(msg, 0);
		}

		public bool SendMessageDelayed(Message msg, long delayMillis)
		{
			msg.Target = this;
			looper.Enqueue(() => DispatchMessage(msg), delayMillis, this);
			return true;
		}

		public bool SendEmptyMessage(int what)
		{
			return SendMessage(ObtainMessage(what));
		}
	}

	public sealed class Message : Java.Lang.Object
	{
		public int What { get; set; }
		public int Arg1 { get; set; }
		public int Arg2 { get; set; }
		public Java.Lang.Object Obj { get; set; }
		public Handler Target { get; set; }
		public Bundle Data { get; set; }

		public static Message Obtain()
		{
			return new Message();
		}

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

		public ICollection<string> KeySet()
		{
			return values.Keys;
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		object Get(string key)
		{
			object v;
			values.TryGetValue(key, out v);
			return v;
		}

		public void PutString(string key, string value) { values[key] = value; }
		public void PutInt(string key, int value) { values[key] = value; }
		public void PutLong(string key, long value) { values[key] = value; }
		public void PutBoolean(string key, bool value) { values[key] = value; }
		public void PutDouble(string key, double value) { values[key] = value; }
		public void PutFloat(string key, float value) { values[key] = value; }
		public void PutStringArray(string key, string[] value) { values[key] = value; }
		public void PutIntArray(string key, int[] value) { values[key] = value; }
		public void PutByteArray(string key, byte[] value) { values[key] = value; }
		public void PutParcelable(string key, IParcelable value) { values[key] = value; }

		public string GetString(string key) { return Get(key) as string; }
		public string GetString(string key, string defaultValue) { return Get(key) as string ?? defaultValue; }
		public int GetInt(string key) { return GetInt(key, 0); }
		public int GetInt(string key, int defaultValue) { var v = Get(key); return v is int ? (int)v : defaultValue; }
		public long GetLong(string key) { return GetLong(key, 0); }
		public long GetLong(string key, long defaultValue) { var v = Get(key); return v is long ? (long)v : v is int ? (int)v : defaultValue; }
		public bool GetBoolean(string key) { return GetBoolean(key, false); }
		public bool GetBoolean(string key, bool defaultValue) { var v = Get(key); return v is bool ? (bool)v : defaultValue; }
		public double GetDouble(string key) { var v = Get(key); return v is double ? (double)v : 0; }
		public float GetFloat(string key) { var v = Get(key); return v is float ? (float)v : 0; }
		public string[] GetStringArray(string key) { return Get(key) as string[]; }
		public int[] GetIntArray(string key) { return Get(key) as int[]; }
		public byte[] GetByteArray(string key) { return Get(key) as byte[]; }
		public Java.Lang.Object GetParcelable(string key) { return Get(key) as Java.Lang.Object; }
		internal object GetRaw(string key) { return Get(key); }
		internal void PutRaw(string key, object value) { values[key] = value; }
	}

	public interface IParcelable : Java.Lang.IJavaObject
	{
	}

	public enum BuildVersionCodes
	{
		Base = 1,
		Honeycomb = 11,
		IceCreamSandwich = 14,
		JellyBean = 16,
		Kitkat = 19,
		Lollipop = 21,
		M = 23,
		N = 24,
		O = 26,
		P = 28,
		Q = 29
	}

	public static class Build
	{
		public static string Model = "StandIn";
		public static string Manufacturer = "StandIn";

		public static class VERSION
		{
			public static BuildVersionCodes SdkInt {
				get { return BuildVersionCodes.Lollipop; }
			}

			public static string Release {
				get { return "5.0"; }
			}
		}
	}

	public static class Environment
	{
		public static string DirectoryDocuments = "Documents";
		public static string DirectoryDownloads = "Download";
		public static string MediaMounted = "mounted";

		public static Java.IO.File ExternalStorageDirectory {
			get { return new Java.IO.File(StandIn.Host.AndroidHost.ExternalDir); }
		}

		public static string ExternalStorageState {
			get { return MediaMounted; }
		}

		public static Java.IO.File GetExternalStoragePublicDirectory(string type)
		{
			return new Java.IO.File(System.IO.Path.Combine(StandIn.Host.AndroidHost.ExternalDir, type));
		}
	}
}
