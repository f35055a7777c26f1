// Stand-in for Android.Widget: text views, buttons, progress bars, layouts, and lists with their adapters.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using StandIn.Host;

namespace Android.Widget
{
	/// <summary>
	/// Imitates Android.Widget views as plain property holders, plus adapters and a ListView. The
	/// ListView rebuilds its rows from the adapter on the main looper whenever the adapter reports
	/// a change, and it exposes those rows to the host as children.
	/// </summary>
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1
	}

	public class TextView : View
	{
		string text = "";

		public TextView(Context context) : base(context)
		{
		}

		public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public string Text {
			get { return text; }
			set { text = value ?? ""; }
		}

		public Java.Lang.ICharSequence TextFormatted {
			get { return new Java.Lang.String(text); }
			set { text = value == null ? "" : value.ToString(); }
		}

		public Typeface Typeface { get; set; }

		internal void HostType(string value)
		{
			Text = value;
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}

		public Button(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}

		public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context)
		{
		}

		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		internal string imageName;
	}

	public class ProgressBar : View
	{
		int progress, max = 100;

		public ProgressBar(Context context) : base(context)
		{
		}

		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		internal bool horizontal;

		// Clamped to 0..Max, as Android does.
		public int Progress {
			get { return progress; }
			set { progress = Math.Max(0, Math.Min(value, max)); }
		}

		public int Max {
			get { return max; }
			set {
				max = Math.Max(0, value);
				if (progress > max)
					progress = max;
			}
		}

		public bool Indeterminate { get; set; }

		public Android.Graphics.Drawables.Drawable ProgressDrawable { get; set; }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context)
		{
		}

		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context)
		{
		}

		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public Orientation Orientation { get; set; }

		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}

			public LayoutParams(int width, int height, float weight) : base(width, height)
			{
				Weight = weight;
			}

			public float Weight { get; set; }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context)
		{
		}

		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public interface IAdapter : Java.Lang.IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter
	{
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		internal event Action Changed;

		public abstract int Count { get; }

		public abstract Java.Lang.Object GetItem(int position);

		public abstract long GetItemId(int position);

		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public virtual int ViewTypeCount {
			get { return 1; }
		}

		public virtual int GetItemViewType(int position)
		{
			return 0;
		}

		public virtual bool AreAllItemsEnabled()
		{
			return true;
		}

		public virtual void NotifyDataSetChanged()
		{
			var c = Changed;
			if (c != null)
				c();
		}
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }

		public override Java.Lang.Object GetItem(int position)
		{
			return (object)this[position] as Java.Lang.Object;
		}
	}

	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly Context context;
		readonly int resource;
		readonly List<T> items;

		public ArrayAdapter(Context context, int textViewResourceId)
		{
			this.context = context;
			resource = textViewResourceId;
			items = new List<T>();
		}

		public override int Count {
			get { lock (items) return items.Count; }
		}

		public override T this[int position] {
			get { lock (items) return items[position]; }
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public void Add(T item)
		{
			lock (items)
				items.Add(item);
			NotifyDataSetChanged();
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var v = convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false);
			// With no text view field id, Android casts the row itself to TextView and throws when
			// it is not one. This stub falls back to the first TextView inside the row, and it
			// leaves the row unchanged when there is none.
			var tv = v as TextView ?? Inflater.FirstTextView(v);
			if (tv != null)
				tv.Text = this[position] == null ? "" : this[position].ToString();
			return v;
		}
	}

	public class AdapterView : ViewGroup
	{
		public AdapterView(Context context) : base(context)
		{
		}

		public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

		internal AdapterContextMenuInfo pressedInfo;

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class ItemLongClickEventArgs : EventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
			{
				Handled = handled;
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public bool Handled { get; set; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
		{
			public AdapterContextMenuInfo(View targetView, int position, long id)
			{
				TargetView = targetView;
				Position = position;
				Id = id;
			}

			public View TargetView { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		internal bool HostItemClick(View row, int position, long id)
		{
			if (ItemClick == null)
				return false;
			ItemClick(this, new ItemClickEventArgs(this, row, position, id));
			return true;
		}

		// As Android: the long press's context menu info is the pressed row; the listener first, then the context menu.
		internal bool HostItemLongClick(View row, int position, long id)
		{
			pressedInfo = new AdapterContextMenuInfo(row, position, id);
			bool handled = false;
			if (ItemLongClick != null) {
				var e = new ItemLongClickEventArgs(true, this, row, position, id);
				ItemLongClick(this, e);
				handled = e.Handled;
			}
			if (!handled)
				handled = ActivityStack.ShowContextMenu(this, pressedInfo);
			return handled;
		}
	}

	public class ListView : AdapterView
	{
		IListAdapter adapter;
		readonly List<View> rows = new List<View>();

		public ListView(Context context) : base(context)
		{
		}

		public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public IListAdapter Adapter {
			get { return adapter; }
			set {
				var old = adapter as BaseAdapter;
				if (old != null)
					old.Changed -= Rebuild;
				adapter = value;
				var b = adapter as BaseAdapter;
				if (b != null)
					b.Changed += Rebuild;
				Rebuild();
			}
		}

		// Rows from the adapter's GetView (old rows offered back as convert views of the same type), as a shown list makes them.
		internal void Rebuild()
		{
			var a = adapter;
			if (a == null) {
				lock (rows)
					rows.Clear();
				return;
			}
			Action build = () => {
				var fresh = new List<View>();
				View[] old;
				lock (rows)
					old = rows.ToArray();
				var b = a as BaseAdapter;
				int n = a.Count;
				// A row is built for every item, not only the visible ones as Android does.
				for (int i = 0; i < n; i++) {
					View convert = null;
					// A row is reused only for the same position and view type; Android recycles
					// scrapped rows of that type regardless of position.
					if (i < old.Length && b != null && b.GetItemViewType(i) >= 0 && old[i] != null && rowTypes.Count > i && rowTypes[i] == b.GetItemViewType(i))
						convert = old[i];
					var v = a.GetView(i, convert, this);
					if (v != null) {
						v.parent = this;
						ActivityStack.Layout(v, Width, 150);
					}
					fresh.Add(v);
				}
				lock (rows) {
					rows.Clear();
					rows.AddRange(fresh);
					rowTypes.Clear();
					for (int i = 0; i < fresh.Count; i++)
						rowTypes.Add(b == null ? 0 : b.GetItemViewType(i));
				}
				if (hostShown)
					foreach (var v in fresh)
						if (v != null)
							ActivityStack.Shown(v);
			};
			var l = Android.OS.Looper.MainLooper;
			if (l == null || l.IsCurrent)
				build();
			else
				l.Enqueue(build, 0, null);
		}

		readonly List<int> rowTypes = new List<int>();

		internal View[] Rows {
			get {
				lock (rows)
					return rows.ToArray();
			}
		}

		internal override IEnumerable<View> HostChildren {
			get {
				var l = new List<View>(base.HostChildren);
				foreach (var r in Rows)
					if (r != null)
						l.Add(r);
				return l;
			}
		}
	}
}

namespace Android.Widget
{
	public class CheckedTextView : TextView
	{
		public CheckedTextView(Context context) : base(context)
		{
		}

		public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public bool Checked { get; set; }
	}
}
