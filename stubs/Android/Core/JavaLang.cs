// Stand-in for Xamarin.Android's Java.Lang binding: Object (peers with handles), Thread, IRunnable and the exception types.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Java.Lang
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public class Object : IJavaObject
	{
		static long nextHandle = 0x1000;
		static readonly Dictionary<IntPtr, WeakReference> peers = new Dictionary<IntPtr, WeakReference>();
		IntPtr handle;
		internal object boxed;

		public Object()
		{
		}

		/// <summary>
		/// The handle and transfer are ignored; Xamarin.Android wraps the given JNI handle, while
		/// here the object gets a new handle when Handle is first read.
		/// </summary>
		public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		{
		}

		// The handle is made when first asked for; GetObject finds the peer by it.
		public IntPtr Handle {
			get {
				lock (peers) {
					if (handle == IntPtr.Zero) {
						handle = new IntPtr(Interlocked.Increment(ref nextHandle));
						peers[handle] = new WeakReference(this);
					}
					return handle;
				}
			}
		}

		public Class Class {
			get { return new Class(GetType()); }
		}

		/// <summary>
		/// Finds only objects whose Handle was read and which are still alive, else null;
		/// Xamarin.Android makes a new managed wrapper for a Java object that has none.
		/// </summary>
		public static T GetObject<T>(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) where T : class
		{
			lock (peers) {
				WeakReference w;
				if (handle != IntPtr.Zero && peers.TryGetValue(handle, out w))
					return w.Target as T;
			}
			return null;
		}

		/// <summary>
		/// Releases nothing; Xamarin.Android frees the JNI reference here.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public override string ToString()
		{
			return boxed != null ? boxed.ToString() : base.ToString();
		}

		public override bool Equals(object obj)
		{
			var o = obj as Object;
			if (boxed != null && o != null)
				return Equals(boxed, o.boxed);
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return boxed != null ? boxed.GetHashCode() : base.GetHashCode();
		}

		static Object Box(object v)
		{
			return v == null ? null : new Object { boxed = v };
		}

		static T Unbox<T>(Object o)
		{
			return o == null ? default(T) : (T)o.boxed;
		}

		public static implicit operator Object(string value) { return value == null ? null : new Java.Lang.String(value); }
		public static implicit operator Object(int value) { return Box(value); }
		public static implicit operator Object(byte[] value) { return Box(value); }
		public static explicit operator string(Object value) { return value == null ? null : value.ToString(); }
		public static explicit operator int(Object value) { return Unbox<int>(value); }
		public static explicit operator byte[](Object value) { return Unbox<byte[]>(value); }
	}

	public interface ICharSequence : IJavaObject
	{
	}

	public sealed class String : Object, ICharSequence
	{
		public String(string value)
		{
			boxed = value;
		}
	}

	public interface IRunnable : IJavaObject
	{
		void Run();
	}

	public class Thread : Object, IRunnable
	{
		System.Threading.Thread thread;
		string name;

		public Thread()
		{
		}

		public string Name {
			get { return name ?? "Thread"; }
			set {
				name = value;
				if (thread != null && thread.Name == null)
					thread.Name = value;
			}
		}

		public virtual void Run()
		{
		}

		public virtual void Start()
		{
			thread = new System.Threading.Thread(() => {
				try {
					Run();
				} catch (System.Exception e) {
					StandIn.Host.AndroidHost.Uncaught(e);
				}
			});
			thread.IsBackground = true;
			if (name != null)
				thread.Name = name;
			thread.Start();
		}
	}

	public class Throwable : System.Exception, IJavaObject
	{
		readonly Object peer = new Object();

		public Throwable()
		{
		}

		public Throwable(string message) : base(message)
		{
		}

		public Throwable(string message, System.Exception inner) : base(message, inner)
		{
		}

		public IntPtr Handle {
			get { return peer.Handle; }
		}

		public void Dispose()
		{
		}
	}

	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException() { }
		public RuntimeException(string message) : base(message) { }
	}

	public class SecurityException : RuntimeException
	{
		public SecurityException() { }
		public SecurityException(string message) : base(message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException() { }
		public IllegalArgumentException(string message) : base(message) { }
	}

	public class ReflectiveOperationException : Exception
	{
		public ReflectiveOperationException() { }
		public ReflectiveOperationException(string message) : base(message) { }
	}

	public class NoSuchMethodException : ReflectiveOperationException
	{
		public NoSuchMethodException() { }
		public NoSuchMethodException(string message) : base(message) { }
	}

	public class IllegalAccessException : ReflectiveOperationException
	{
		public IllegalAccessException() { }
		public IllegalAccessException(string message) : base(message) { }
	}
}
