// Stand-in for Xamarin.Android's Android.Runtime JNI access (JNIEnv, JValue, JniHandleOwnership) over the
// peers' handles (Java.Lang.Object.Handle / GetObject), and for Android.Resource (android.R) ids.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2
	}

	public struct JValue
	{
		internal readonly object value;

		public JValue(int value)
		{
			this.value = value;
		}
	}

	public static class JNIEnv
	{
		// What a handle given out here stands for stays alive, as a JNI reference keeps its object.
		static readonly List<Java.Lang.Object> refs = new List<Java.Lang.Object>();

		static IntPtr Ref(Java.Lang.Object o)
		{
			if (o == null)
				return IntPtr.Zero;
			lock (refs)
				refs.Add(o);
			return o.Handle;
		}

		/// <summary>The method by name and the parameter count of the signature, e.g. "(I)Landroid/bluetooth/BluetoothSocket;".</summary>
		public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
		{
			var c = Java.Lang.Object.GetObject<Java.Lang.Class>(kls, JniHandleOwnership.DoNotTransfer);
			string p = signature.Substring(1, signature.IndexOf(')') - 1);
			int count = System.Text.RegularExpressions.Regex.Matches(p, @"\[*(L[^;]*;|[ZBCSIJFD])").Count;
			return Ref(c.Find(name, count));
		}

		public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
		{
			var o = Java.Lang.Object.GetObject<Java.Lang.Object>(jobject, JniHandleOwnership.DoNotTransfer);
			var m = Java.Lang.Object.GetObject<Java.Lang.Reflect.Method>(jmethod, JniHandleOwnership.DoNotTransfer);
			return Ref(m.Call(o, parms.Select(v => v.value).ToArray()));
		}
	}
}

namespace Android
{
	public sealed partial class Resource
	{
		public sealed partial class Id
		{
			public const int Background = 16908288;
			public const int Home = 16908332;
		}
	}
}
