using System;
using Android.App;

namespace WelteLin
{
	/// <summary>
	/// Set by the caller before starting an activity; the started activity runs it once from its
	/// OnCreate and clears it.
	/// </summary>
	public static class NavigationHelper
	{
		public static Action<Activity> FinishedNavigating;
	}
}
