// Stand-in for Android.Util (Log into the data folder's logcat.txt, IAttributeSet), Android.Runtime.ResourceIdManager, Android.Text (Html) and Android.Animation (animations end at once).
using System;
using System.Collections.Generic;
using System.IO;
using StandIn.Host;

namespace Android.Util
{
	public static class Log
	{
		static readonly object gate = new object();

		static int Write(string level, string tag, string msg)
		{
			lock (gate) {
				try {
					File.AppendAllText(Path.Combine(AndroidHost.DataDir, "logcat.txt"),
						DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + "/" + tag + ": " + msg + System.Environment.NewLine);
				} catch (Exception) {
				}
			}
			return 0;
		}

		public static int Verbose(string tag, string format, params object[] args) { return Write("V", tag, string.Format(format, args)); }
		public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
		public static int Error(string tag, string msg) { return Write("E", tag, msg); }
	}

	public interface IAttributeSet : Java.Lang.IJavaObject
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceURI, string name);
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Text
{
	public interface ISpanned : Java.Lang.ICharSequence
	{
	}

	sealed class Spanned : Java.Lang.Object, ISpanned
	{
		readonly string text;

		internal Spanned(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			return text;
		}
	}

	public static class Html
	{
		// The text as Android shows it: line breaks for <br> and paragraphs, other tags dropped, entities decoded.
		public static ISpanned FromHtml(string source)
		{
			var s = System.Text.RegularExpressions.Regex.Replace(source ?? "", @"<\s*br\s*/?\s*>|</\s*p\s*>|</\s*div\s*>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			s = System.Text.RegularExpressions.Regex.Replace(s, "<[^>]*>", "");
			s = System.Text.RegularExpressions.Regex.Replace(s, "[ \t\r\n]*\n[ \t\r\n]*", "\n");
			return new Spanned(System.Net.WebUtility.HtmlDecode(s).Trim());
		}
	}
}

namespace Android.Animation
{
	public class Animator : Java.Lang.Object
	{
		public event EventHandler AnimationEnd;

		internal bool running;

		// The final value is set at once; the end is raised on the main looper's next turn, as a
		// real animation ends after its caller has added its listeners.
		public virtual void Start()
		{
			running = true;
			Apply();
			Android.OS.Looper.MainLooper.Enqueue(() => {
				if (!running)
					return;
				running = false;
				if (AnimationEnd != null)
					AnimationEnd(this, EventArgs.Empty);
			}, 0, null);
		}

		internal virtual void Apply()
		{
		}

		public virtual void Cancel()
		{
			if (!running)
				return;
			running = false;
			if (AnimationEnd != null)
				AnimationEnd(this, EventArgs.Empty);
		}
	}

	public class ValueAnimator : Animator
	{
		public long Duration { get; set; }

		public ValueAnimator SetDuration(long duration)
		{
			Duration = duration;
			return this;
		}
	}

	// Ends at once: Start sets the final value and raises AnimationEnd.
	public sealed class ObjectAnimator : ValueAnimator
	{
		Java.Lang.Object target;
		string property;
		object final;

		public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
		{
			return new ObjectAnimator { target = target, property = propertyName, final = values[values.Length - 1] };
		}

		public new ObjectAnimator SetDuration(long duration)
		{
			Duration = duration;
			return this;
		}

		// The Java property name ("progress", "translationY") names the C# property.
		internal override void Apply()
		{
			var name = char.ToUpperInvariant(property[0]) + property.Substring(1);
			var p = target.GetType().GetProperty(name);
			if (p != null && p.CanWrite)
				p.SetValue(target, Convert.ChangeType(final, p.PropertyType));
		}
	}
}
