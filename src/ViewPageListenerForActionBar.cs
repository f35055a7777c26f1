using System;
using Android.App;
using Android.Support.V4.View;

namespace WelteLin
{
	/// <summary>
	/// Selects the action bar tab of the page the pager shows and raises the event of that page:
	/// EMCS at 1, Logging at 2, Fault Codes at 3, any other page Other.
	/// </summary>
	public class ViewPageListenerForActionBar : Java.Lang.Object, ViewPager.IOnPageChangeListener
	{
		ActionBar bar;

		public event EventHandler DTCPageSelected;
		public event EventHandler EMCSPageSelected;
		public event EventHandler LogPageSelected;
		public event EventHandler OtherPageSelected;

		public ViewPageListenerForActionBar(ActionBar bar)
		{
			this.bar = bar;
		}

		public void OnPageSelected(int position)
		{
			bar.SetSelectedNavigationItem(position);
			EventHandler handler;
			switch (position)
			{
			case 1:
				handler = EMCSPageSelected;
				break;
			case 2:
				handler = LogPageSelected;
				break;
			case 3:
				handler = DTCPageSelected;
				break;
			default:
				handler = OtherPageSelected;
				break;
			}
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{
		}

		public void OnPageScrollStateChanged(int state)
		{
		}
	}
}
