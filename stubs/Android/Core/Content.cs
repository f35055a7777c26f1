// Stand-in for Android.Content (Context, Intent, IntentFilter, BroadcastReceiver, ContentResolver), Android.Content.PM and Android.Content.Res.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using StandIn.Host;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string ConnectivityService = "connectivity";

		public virtual AssetManager Assets {
			get { return AssetManager.Instance; }
		}

		public virtual Resources Resources {
			get { return Resources.Instance; }
		}

		public virtual Java.IO.File FilesDir {
			get {
				Directory.CreateDirectory(AndroidHost.FilesPath);
				return new Java.IO.File(AndroidHost.FilesPath);
			}
		}

		public virtual PackageManager PackageManager {
			get { return PackageManager.Instance; }
		}

		public virtual string PackageName {
			get { return Manifest.Package; }
		}

		public virtual ContentResolver ContentResolver {
			get { return ContentResolver.Instance; }
		}

		/// <summary>
		/// Only the connectivity name gives a service here, a new ConnectivityManager on each call;
		/// Android also gives many other system services.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name) {
			case ConnectivityService:
				return new Android.Net.ConnectivityManager();
			}
			return null;
		}

		/// <summary>
		/// Always returns null; Android returns the sticky intent that matches the filter, if there
		/// is one.
		/// </summary>
		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			Broadcasts.Register(this, receiver, filter);
			return null;
		}

		public virtual void UnregisterReceiver(BroadcastReceiver receiver)
		{
			Broadcasts.Unregister(receiver);
		}

		public virtual void SendBroadcast(Intent intent)
		{
			Broadcasts.Send(intent);
		}

		public virtual void StartActivity(Intent intent)
		{
			ActivityStack.Start(null, intent, -1);
		}
	}

	public class ContextWrapper : Context
	{
	}

	public class BroadcastReceiver : Java.Lang.Object
	{
		public virtual void OnReceive(Context context, Intent intent)
		{
		}
	}

	public class IntentFilter : Java.Lang.Object
	{
		internal readonly List<string> actions = new List<string>();

		public IntentFilter()
		{
		}

		public IntentFilter(string action)
		{
			actions.Add(action);
		}

		public void AddAction(string action)
		{
			actions.Add(action);
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
		public const string CategoryOpenable = "android.intent.category.OPENABLE";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		Bundle extras;
		internal Type component;

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		/// <summary>
		/// The context is ignored and only the type is kept; Android takes the package from it for
		/// the component name.
		/// </summary>
		public Intent(Context packageContext, Type type)
		{
			component = type;
		}

		public string Action { get; set; }

		public Android.Net.Uri Data { get; set; }

		public string Type { get; private set; }

		public Bundle Extras {
			get { return extras == null ? null : new Bundle(extras); }
		}

		internal Type Component {
			get { return component; }
		}

		Intent Put(string name, object value)
		{
			if (extras == null)
				extras = new Bundle();
			extras.PutRaw(name, value);
			return this;
		}

		internal object GetExtra(string name)
		{
			return extras == null ? null : extras.GetRaw(name);
		}

		public Intent PutExtra(string name, string value) { return Put(name, value); }
		public Intent PutExtra(string name, int value) { return Put(name, value); }
		public Intent PutExtra(string name, IParcelable value) { return Put(name, value); }

		public Java.Lang.Object GetParcelableExtra(string name) { return GetExtra(name) as Java.Lang.Object; }

		/// <summary>
		/// Only sets the type; Android's SetType also clears any Data set before, which this does
		/// not.
		/// </summary>
		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		/// <summary>
		/// The category is dropped; Android adds it to the intent's categories.
		/// </summary>
		public Intent AddCategory(string category)
		{
			return this;
		}
	}

	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver();

		// The Uri of a file (file:// or a plain path, as ACTION_CREATE_DOCUMENT returns them).
		static string PathOf(Android.Net.Uri uri)
		{
			var s = uri.ToString();
			if (s.StartsWith("file://"))
				s = Uri.UnescapeDataString(s.Substring(7));
			return s;
		}

		/// <summary>
		/// Takes only file paths and creates missing parent folders, which Android does not do.
		/// </summary>
		public Stream OpenOutputStream(Android.Net.Uri uri)
		{
			var p = PathOf(uri);
			Directory.CreateDirectory(Path.GetDirectoryName(p));
			return new FileStream(p, FileMode.Create, FileAccess.Write);
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; private set; }
	}
}

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0
	}

	[Flags]
	public enum ConfigChanges
	{
		Mcc = 1,
		Mnc = 2,
		Locale = 4,
		Touchscreen = 8,
		Keyboard = 16,
		KeyboardHidden = 32,
		Navigation = 64,
		Orientation = 128,
		ScreenLayout = 256,
		UiMode = 512,
		ScreenSize = 1024,
		SmallestScreenSize = 2048,
		LayoutDirection = 8192,
		FontScale = 1073741824
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
		User = 2,
		Behind = 3,
		Sensor = 4,
		Nosensor = 5,
		SensorLandscape = 6,
		SensorPortrait = 7,
		ReverseLandscape = 8,
		ReversePortrait = 9,
		FullSensor = 10
	}

	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager();

		// Grants what the manifest's uses-permission elements list.
		public Permission CheckPermission(string permName, string pkgName)
		{
			return Manifest.Permissions.Contains(permName) ? Permission.Granted : Permission.Denied;
		}
	}
}

namespace Android.Content.Res
{
	public class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager();

		internal static string PathOf(string fileName)
		{
			return Path.Combine(AndroidHost.AppDir, "Assets", fileName.Replace('\\', '/'));
		}

		public Stream Open(string fileName)
		{
			var p = PathOf(fileName);
			if (!File.Exists(p))
				throw new Java.IO.FileNotFoundException(fileName);
			return new FileStream(p, FileMode.Open, FileAccess.Read);
		}

		public string[] List(string path)
		{
			var d = PathOf(path);
			if (!Directory.Exists(d))
				return new string[0];
			var names = new List<string>();
			foreach (var e in Directory.GetFileSystemEntries(d))
				names.Add(Path.GetFileName(e));
			names.Sort(StringComparer.Ordinal);
			return names.ToArray();
		}
	}

	public partial class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources();

		public Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			return new Android.Graphics.Drawables.Drawable { Name = AppResources.Name("Drawable", id) };
		}
	}

	public partial class Resources
	{
		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException(string message) : base(message)
			{
			}
		}
	}
}
