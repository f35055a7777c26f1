// Stand-in for Android.Util (Log into the data folder's logcat.txt, IAttributeSet, DisplayMetrics), Android.Runtime attributes, Android.Text and Android.Animation (animations end at once).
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

		public static int Verbose(string tag, string msg) { return Write("V", tag, msg); }
		public static int Verbose(string tag, string format, params object[] args) { return Write("V", tag, string.Format(format, args)); }
		public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
		public static int Debug(string tag, string format, params object[] args) { return Write("D", tag, string.Format(format, args)); }
		public static int Info(string tag, string msg) { return Write("I", tag, msg); }
		public static int Info(string tag, string format, params object[] args) { return Write("I", tag, string.Format(format, args)); }
		public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
		public static int Warn(string tag, string format, params object[] args) { return Write("W", tag, string.Format(format, args)); }
		public static int Error(string tag, string msg) { return Write("E", tag, msg); }
		public static int Error(string tag, string format, params object[] args) { return Write("E", tag, string.Format(format, args)); }
	}

	public interface IAttributeSet : Java.Lang.IJavaObject
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceURI, string name);
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels = 1080;
		public int HeightPixels = 1920;
		public float Density = 3f;
		public float ScaledDensity = 3f;
		public int DensityDpi = 480;
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
		Pt = 3,
		In = 4,
		Mm = 5
	}

	public static class TypedValue
	{
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			return unit == ComplexUnitType.Px ? value : value * metrics.Density;
		}
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name)
		{
			Name = name;
		}

		public RegisterAttribute(string name, string signature, string connector)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers { get; set; }
		public bool Conditional { get; set; }
	}

	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Text
{
	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after)
		{
			Text = text == null ? new char[0] : text.ToString().ToCharArray();
			Start = start;
			BeforeCount = before;
			AfterCount = after;
		}

		public IEnumerable<char> Text { get; private set; }
		public int Start { get; private set; }
		public int BeforeCount { get; private set; }
		public int AfterCount { get; private set; }
	}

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

	public enum InputTypes
	{
		ClassText = 1,
		ClassNumber = 2
	}
}

namespace Android.Animation
{
	public class Animator : Java.Lang.Object
	{
		public event EventHandler AnimationStart;
		public event EventHandler AnimationEnd;
		public event EventHandler AnimationCancel;

		internal bool running;

		// The final value is set at once; the end is raised on the main looper's next turn, as a
		// real animation ends after its caller has added its listeners.
		public virtual void Start()
		{
			running = true;
			if (AnimationStart != null)
				AnimationStart(this, EventArgs.Empty);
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
			if (AnimationCancel != null)
				AnimationCancel(this, EventArgs.Empty);
			if (AnimationEnd != null)
				AnimationEnd(this, EventArgs.Empty);
		}

		public virtual void End()
		{
		}

		public bool IsRunning {
			get { return running; }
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

		public long StartDelay { get; set; }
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

		public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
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
