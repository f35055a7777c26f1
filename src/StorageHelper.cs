using System;
using System.IO;

namespace WelteLin
{
	/// <summary>
	/// The app's folder on the device's external storage, created when missing.
	/// </summary>
	public static class StorageHelper
	{
		public static string GetApplicationPath()
		{
			string path = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "TALDANO");
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
