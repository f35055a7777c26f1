// Stand-in for Xamarin.Android's Android.Net: a connectivity manager that reports a connected Wi-Fi
// network (the host reaches the web through http_proxy), or none while the host is offline, NetworkInfo, and Uri.
using System;

namespace Android.Net
{
	public enum ConnectivityType
	{
		Mobile = 0,
		Wifi = 1
	}

	/// <summary>What Context.GetSystemService("connectivity") returns.</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		internal ConnectivityManager()
		{
		}

		internal static bool Offline;

		public NetworkInfo ActiveNetworkInfo
		{
			get { return Offline ? null : new NetworkInfo(); }
		}
	}

	public class NetworkInfo : Java.Lang.Object
	{
		internal NetworkInfo()
		{
		}

		public bool IsConnected
		{
			get { return true; }
		}

		public ConnectivityType Type
		{
			get { return ConnectivityType.Wifi; }
		}
	}

	public class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly string text;

		Uri(string text)
		{
			this.text = text;
		}

		public static Uri Parse(string uriString)
		{
			return new Uri(uriString);
		}

		public static Uri FromFile(Java.IO.File file)
		{
			return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
		}

		/// <summary>The decoded path, e.g. "/data/Documents/a.csv" of "file:///data/Documents/a.csv".</summary>
		public string Path
		{
			get
			{
				System.Uri u;
				return System.Uri.TryCreate(text, UriKind.Absolute, out u) ? System.Uri.UnescapeDataString(u.AbsolutePath) : text;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
