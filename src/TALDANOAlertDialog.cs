using System;
using Android.App;

namespace WelteLin
{
	/// <summary>
	/// Shows a message with an OK button. Callers are on any thread, so the dialog is shown on the
	/// UI thread.
	/// </summary>
	public class TALDANOAlertDialog
	{
		public TALDANOAlertDialog(string title, string message, Activity activity)
		{
			activity.RunOnUiThread(() =>
			{
				var alert = new AlertDialog.Builder(activity).Create();
				alert.SetTitle(title);
				alert.SetMessage(message);
				alert.SetButton("OK", (s, ev) => { });
				alert.Show();
			});
		}
	}
}
