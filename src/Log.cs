using System;
using System.IO;
using Android.App;
using Android.Content;

namespace ValdeNo_Common
{
	/// <summary>
	/// The app's log: every error goes to the Android log and, once Init has opened it, to the log file
	/// in the app folder, which Send hands to a mail app.
	/// </summary>
	public class Log
	{
		static string logFile;
		static object fileLock = new object();

		public static void Init()
		{
			logFile = Path.Combine(WelteLin.StorageHelper.GetApplicationPath(), "log.txt");
			File.AppendAllText(logFile, "");
		}

		public static void Error(string tag, string msg)
		{
			Android.Util.Log.Error(tag, msg);
			if (logFile == null)
				return;
			lock (fileLock)
			{
				File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + tag + ": " + msg + System.Environment.NewLine);
			}
		}

		public static void Error(string tag, string msg, Exception e)
		{
			Error(tag, msg + " " + e);
		}

		public static void Send(Activity activity)
		{
			Intent i = new Intent(Intent.ActionSend);
			i.SetType("message/rfc822");
			i.PutExtra(Intent.ExtraSubject, "TALDANO Mobile log");
			i.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(new Java.IO.File(logFile)));
			activity.StartActivity(i);
		}
	}
}

namespace WelteLin
{
	/// <summary>
	/// The app's log under the app's namespace, so that it is the Log its files call.
	/// </summary>
	public class Log : ValdeNo_Common.Log
	{
	}
}
