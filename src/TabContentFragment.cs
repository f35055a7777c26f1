/*
 * Base class for tab pages: it keeps the text returned by Tag and inflates content_view. Its list,
 * reload and event hooks do nothing unless a subclass such as HomeTabFragment overrides them.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Content;
using Android.Support.V4.App;

namespace WelteLin
{
	public class TabContentFragment : Android.Support.V4.App.Fragment
	{
		string mText;
		public bool Reloadable = false;

		public TabContentFragment() : base()
		{
		}

		public TabContentFragment(string text) : base()
		{
			this.mText = text;
		}

		public TabContentFragment(string text, MainActivity parent) : base()
		{
			// The parent is not stored here; subclasses keep it themselves.
			this.mText = text;
		}

		public string Tag
		{
			get { return mText; }    
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			RetainInstance = true;
			return inflater.Inflate(Resource.Layout.content_view, container, false);
		}

		public virtual OverscrollListView GetOverscrollList()
		{
			// No list by default; HomeTabFragment returns its news list.
			return null;
		}
		/// <summary>
		/// Never raised in this class; only overriding subclasses raise these events.
		/// </summary>
		public virtual event Action<OverscrollListView> ListReady;

		public virtual event Action ReloadStarted;

		public virtual event Action ReloadFinished;

		public virtual void Reload()
		{

		}
	}
}
