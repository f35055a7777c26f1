// Stand-in for the Android resource system: names from the app's Resource class (reflection), layouts and menus inflated from the app's Resources/*.xml, the manifest's package and permissions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace StandIn.Host
{
	// The app's Resource.Layout, Id, Drawable... constants, by name and by value.
	public static class AppResources
	{
		static readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
		static readonly Dictionary<string, Dictionary<string, int>> values = new Dictionary<string, Dictionary<string, int>>();
		static Assembly app;

		internal static Assembly App {
			get { return app; }
		}

		internal static void Load(Assembly assembly)
		{
			app = assembly;
			Type res = null;
			foreach (var t in assembly.GetTypes())
				if (t.Name == "Resource" && t.GetNestedType("Id") != null && t.GetNestedType("Layout") != null) {
					res = t;
					break;
				}
			if (res == null)
				return;
			foreach (var nested in res.GetNestedTypes()) {
				var byValue = new Dictionary<int, string>();
				var byName = new Dictionary<string, int>();
				foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static)) {
					if (f.FieldType != typeof(int))
						continue;
					int v = (int)f.GetValue(null);
					byName[f.Name] = v;
					if (!byValue.ContainsKey(v))
						byValue[v] = f.Name;
				}
				names[nested.Name] = byValue;
				values[nested.Name] = byName;
			}
		}

		public static string Name(string kind, int value)
		{
			Dictionary<int, string> d;
			string n;
			if (names.TryGetValue(kind, out d) && d.TryGetValue(value, out n))
				return n;
			return null;
		}

		public static int Value(string kind, string name)
		{
			Dictionary<string, int> d;
			int v;
			if (values.TryGetValue(kind, out d) && d.TryGetValue(name, out v))
				return v;
			return 0;
		}

		/// <summary>
		/// An unknown id gives an empty string, and a name missing from values/Strings.xml gives
		/// the name itself, where Android's Resources throw NotFoundException; no other values file
		/// or qualified folder is read.
		/// </summary>
		internal static string StringValue(int id)
		{
			var n = Name("String", id);
			if (n == null)
				return "";
			var p = Path.Combine(AndroidHost.AppDir, "Resources", "values", "Strings.xml");
			if (File.Exists(p))
				foreach (var e in XDocument.Load(p).Root.Elements("string"))
					if ((string)e.Attribute("name") == n)
						return e.Value;
			return n;
		}
	}

	// Properties/AndroidManifest.xml beside the app.
	public static class Manifest
	{
		static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
		internal static string Package = "app";
		internal static string VersionName = "1.0";
		internal static int VersionCode = 1;
		internal static string Label;
		internal static readonly HashSet<string> Permissions = new HashSet<string>();

		internal static void Load(string appDir)
		{
			var p = Path.Combine(appDir, "Properties", "AndroidManifest.xml");
			if (!File.Exists(p))
				return;
			var root = XDocument.Load(p).Root;
			Package = (string)root.Attribute("package") ?? Package;
			VersionName = (string)root.Attribute(A + "versionName") ?? VersionName;
			int code;
			if (int.TryParse((string)root.Attribute(A + "versionCode"), out code))
				VersionCode = code;
			foreach (var e in root.Elements("uses-permission"))
				Permissions.Add((string)e.Attribute(A + "name"));
			var appEl = root.Element("application");
			if (appEl != null)
				Label = (string)appEl.Attribute(A + "label");
		}
	}

	// The attributes of one layout element (android: names without the prefix).
	sealed class AttributeSet : Java.Lang.Object, IAttributeSet
	{
		internal readonly List<KeyValuePair<string, string>> attrs = new List<KeyValuePair<string, string>>();

		internal AttributeSet(XElement e)
		{
			foreach (var a in e.Attributes())
				if (!a.IsNamespaceDeclaration)
					attrs.Add(new KeyValuePair<string, string>(a.Name.LocalName, a.Value));
		}

		public int AttributeCount {
			get { return attrs.Count; }
		}

		public string GetAttributeName(int index)
		{
			return attrs[index].Key;
		}

		public string GetAttributeValue(int index)
		{
			return attrs[index].Value;
		}

		/// <summary>
		/// Matches the local name only and ignores namespaceURI, so android:text and app:text are
		/// not told apart, unlike Android, which also compares the namespace.
		/// </summary>
		public string GetAttributeValue(string namespaceURI, string name)
		{
			foreach (var kv in attrs)
				if (kv.Key == name)
					return kv.Value;
			return null;
		}

		internal string this[string name] {
			get { return GetAttributeValue(null, name); }
		}
	}

	public static class Inflater
	{
		static readonly string[] plainNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };

		static string ResourcePath(string folder, string name)
		{
			return Path.Combine(AndroidHost.AppDir, "Resources", folder, name + ".xml");
		}

		internal static View InflateLayout(Context context, int layoutId)
		{
			var name = AppResources.Name("Layout", layoutId);
			if (name == null)
				throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x"));
			var p = ResourcePath("layout", name);
			if (!File.Exists(p))
				throw new Android.Content.Res.Resources.NotFoundException("layout/" + name + ".xml");
			return Build(context, XDocument.Load(p).Root, null);
		}

		static Type ViewType(string element)
		{
			var own = typeof(View).Assembly;
			if (element.IndexOf('.') < 0) {
				foreach (var ns in plainNamespaces) {
					var t = own.GetType(ns + "." + element);
					if (t != null)
						return t;
				}
				return null;
			}
			var app = AppResources.App;
			if (app != null) {
				var t = app.GetType(element);
				if (t != null)
					return t;
			}
			foreach (var asm in new[] { own, app })
				if (asm != null)
					foreach (var t in asm.GetTypes())
						if (string.Equals(t.FullName, element, StringComparison.OrdinalIgnoreCase))
							return t;
			return null;
		}

		/// <summary>
		/// Tags such as include and merge name no view type here and throw InflateException, where
		/// Android's inflater handles them itself.
		/// </summary>
		static View Build(Context context, XElement e, ViewGroup parent)
		{
			var type = ViewType(e.Name.LocalName);
			if (type == null)
				throw new Android.Views.InflateException("Binary XML file: Error inflating class " + e.Name.LocalName);
			var attrs = new AttributeSet(e);
			View v;
			var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
			try {
				if (ctor != null)
					v = (View)ctor.Invoke(new object[] { context, attrs });
				else {
					v = (View)Activator.CreateInstance(type, context);
					Apply(v, attrs);
				}
			} catch (TargetInvocationException ex) {
				throw ex.InnerException;
			}
			v.LayoutParameters = LayoutParamsFor(parent, attrs);
			var group = v as ViewGroup;
			if (group != null)
				foreach (var c in e.Elements())
					group.AddView(Build(context, c, group));
			return v;
		}

		static int Size(string s)
		{
			if (s == null || s == "wrap_content")
				return ViewGroup.LayoutParams.WrapContent;
			if (s == "match_parent" || s == "fill_parent")
				return ViewGroup.LayoutParams.MatchParent;
			var digits = new string(s.TakeWhile(char.IsDigit).ToArray());
			int n;
			return int.TryParse(digits, out n) ? n : ViewGroup.LayoutParams.WrapContent;
		}

		/// <summary>
		/// Only a LinearLayout parent gets its own params, with the weight; any other parent gets
		/// plain ViewGroup.LayoutParams, so margins are dropped, where Android has each parent
		/// build its own params.
		/// </summary>
		static ViewGroup.LayoutParams LayoutParamsFor(ViewGroup parent, AttributeSet a)
		{
			int w = Size(a["layout_width"]), h = Size(a["layout_height"]);
			if (parent is LinearLayout) {
				float weight;
				float.TryParse(a["layout_weight"] ?? "0", System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out weight);
				return new LinearLayout.LayoutParams(w, h, weight);
			}
			return new ViewGroup.LayoutParams(w, h);
		}

		static string Text(string value)
		{
			if (value != null && value.StartsWith("@string/"))
				return AppResources.StringValue(AppResources.Value("String", value.Substring(8)));
			return value;
		}

		// id, text, visibility, orientation, background and the widget attributes the layouts use.
		internal static void Apply(View v, IAttributeSet set)
		{
			var a = set as AttributeSet;
			if (a == null)
				return;
			foreach (var kv in a.attrs) {
				var value = kv.Value;
				switch (kv.Key) {
				case "id":
					v.Id = AppResources.Value("Id", value.Substring(value.IndexOf('/') + 1));
					break;
				case "text":
					if (v is TextView)
						((TextView)v).Text = Text(value);
					break;
				case "visibility":
					v.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
					break;
				case "orientation":
					if (v is LinearLayout)
						((LinearLayout)v).Orientation = value == "vertical" ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;
					break;
				case "background":
					if (value.StartsWith("@drawable/"))
						v.backgroundName = value.Substring(10);
					else
						v.backgroundName = value;
					break;
				case "src":
					if (v is ImageView && value.StartsWith("@drawable/"))
						((ImageView)v).imageName = value.Substring(10);
					break;
				case "max":
					if (v is ProgressBar)
						((ProgressBar)v).Max = int.Parse(value);
					break;
				case "progress":
					if (v is ProgressBar)
						((ProgressBar)v).Progress = int.Parse(value);
					break;
				case "indeterminate":
					if (v is ProgressBar)
						((ProgressBar)v).Indeterminate = value == "true";
					break;
				case "style":
					if (v is ProgressBar)
						((ProgressBar)v).horizontal = value.Contains("Horizontal");
					break;
				case "checked":
					if (v is CheckedTextView)
						((CheckedTextView)v).Checked = value == "true";
					break;
				}
			}
			var pb = v as ProgressBar;
			if (pb != null && !pb.horizontal && a["indeterminate"] == null)
				pb.Indeterminate = true;
		}

		internal static TextView FirstTextView(View v)
		{
			var t = v as TextView;
			if (t != null)
				return t;
			foreach (var c in v.HostChildren) {
				t = FirstTextView(c);
				if (t != null)
					return t;
			}
			return null;
		}

		/// <summary>
		/// Items in nested submenus land in this one menu, since Descendants walks the whole tree,
		/// where Android builds a submenu for them.
		/// </summary>
		internal static void InflateMenu(int menuRes, IMenu menu)
		{
			var name = AppResources.Name("Menu", menuRes);
			var p = name == null ? null : ResourcePath("menu", name);
			if (p == null || !File.Exists(p))
				throw new Android.Content.Res.Resources.NotFoundException("menu #0x" + menuRes.ToString("x"));
			var m = (Menu)menu;
			foreach (var e in XDocument.Load(p).Root.Descendants().Where(x => x.Name.LocalName == "item")) {
				var a = new AttributeSet(e);
				var id = a["id"];
				var item = (MenuItem)m.Add(0, id == null ? 0 : AppResources.Value("Id", id.Substring(id.IndexOf('/') + 1)), 0, Text(a["title"]));
				if (a["visible"] == "false")
					item.SetVisible(false);
			}
		}
	}

	// An options or context menu.
	public class Menu : Java.Lang.Object, IContextMenu
	{
		internal readonly List<MenuItem> items = new List<MenuItem>();
		internal string header;
		internal IContextMenuContextMenuInfo info;

		/// <summary>
		/// groupId and order are ignored and items keep the order they were added in, where Android
		/// sorts them by order.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var i = new MenuItem(itemId, title, info);
			items.Add(i);
			return i;
		}

		public IMenuItem FindItem(int id)
		{
			return items.Find(i => i.ItemId == id);
		}

		public int Size()
		{
			return items.Count;
		}

		public IContextMenu SetHeaderTitle(string title)
		{
			header = title;
			return this;
		}

		internal string Describe()
		{
			return string.Join(" ", items.Where(i => i.IsVisible).Select(i => "[" + (AppResources.Name("Id", i.ItemId) ?? i.ItemId.ToString()) + " \"" + i.TitleFormatted + "\"]"));
		}
	}

	public class MenuItem : Java.Lang.Object, IMenuItem
	{
		bool visible = true;
		string title;

		internal MenuItem(int id, string title, IContextMenuContextMenuInfo info)
		{
			ItemId = id;
			this.title = title;
			MenuInfo = info;
		}

		public int ItemId { get; private set; }
		public IContextMenuContextMenuInfo MenuInfo { get; private set; }

		public string TitleFormatted {
			get { return title; }
		}

		public bool IsVisible {
			get { return visible; }
		}

		public IMenuItem SetVisible(bool visible)
		{
			this.visible = visible;
			return this;
		}
	}
}

namespace Android.Views
{
	public class InflateException : Java.Lang.RuntimeException
	{
		public InflateException(string message) : base(message)
		{
		}
	}
}
