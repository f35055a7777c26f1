using System;
using System.Collections.Generic;
using Android.Support.V4.App;

namespace WelteLin
{
	/// <summary>
	/// Pager adapter over the tab fragments, in the order they were added.
	/// </summary>
	public class TALDANOFragmentPagerAdapter : FragmentPagerAdapter
	{
		List<Fragment> fragments = new List<Fragment>();

		public TALDANOFragmentPagerAdapter(FragmentManager fm) : base(fm)
		{
		}

		public void AddFragment(Fragment fragment)
		{
			fragments.Add(fragment);
		}

		public override Fragment GetItem(int position)
		{
			return fragments[position];
		}

		public override int Count
		{
			get { return fragments.Count; }
		}
	}
}
