/*
 * A dialog activity that lets the user pick a Bluetooth device and returns its address in the
 * EXTRA_DEVICE_ADDRESS extra of an Ok result. On creation it lists bonded devices whose name
 * contains "TALDANO-MOBILE-". If exactly one matches, that address is returned straight away, and
 * if none match the activity finishes as Canceled. The scan button starts discovery, and a
 * broadcast receiver adds each unbonded device it finds to a second list. Tapping an entry in
 * either list returns the last 17 characters of that entry as the address.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Bluetooth;
using Java.Lang;


namespace WelteLin
{
	[Activity (Label = "BT Device List", Theme = "@android:style/Theme.Dialog", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
	public class DeviceList : Activity
	{
		private const string TAG = "DeviceLis";
		private const bool Debug = true;

		public const string EXTRA_DEVICE_ADDRESS = "device_address";

		private BluetoothAdapter btAdapter;
		/// <summary>
		/// Static so the nested Receiver can reach them without a reference to the activity; each
		/// OnCreate replaces them with adapters bound to the new activity.
		/// </summary>
		private static ArrayAdapter<string> pairedDevicesArrayAdapter;
		private static ArrayAdapter<string> newDevicesArrayAdapter;

		public class Receiver : BroadcastReceiver
		{
			private Activity _chat;

			public Receiver (Activity chat)
			{
				_chat = chat;
			}

			public override void OnReceive (Context context, Intent intent)
			{
				string action = intent.Action;

				if (action == BluetoothDevice.ActionFound)
				{
					BluetoothDevice device = (BluetoothDevice)intent.GetParcelableExtra (BluetoothDevice.ExtraDevice);
					// Bonded devices are already in the paired list, so only unbonded ones are
					// added here, as name, newline, address.
					if (device.BondState != Bond.Bonded)
					{
						newDevicesArrayAdapter.Add (device.Name + "\n" + device.Address);
					}
				}
				else if (action == BluetoothAdapter.ActionDiscoveryFinished)
				{
					_chat.SetProgressBarIndeterminateVisibility (false);

					// The placeholder is 16 characters long, so DeviceListClick ignores it because
					// it is shorter than an address.
					if (newDevicesArrayAdapter.Count == 0)
					{
						string noDevices = "No devices found";
						newDevicesArrayAdapter.Add (noDevices);
					}
				}
			}
		}

		private Receiver receiver;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
            
			RequestWindowFeature (WindowFeatures.IndeterminateProgress);
			SetContentView (Resource.Layout.device_list);

			// Canceled is the default result, so closing the dialog without a choice reports
			// Canceled to the caller.
			SetResult (Android.App.Result.Canceled);

			Button scanButton = FindViewById<Button> (Resource.Id.btn_scan);
			scanButton.Click += delegate(object sender, System.EventArgs e) {
				DoDiscovery ();
				(sender as View).Visibility = ViewStates.Gone;
			};

			pairedDevicesArrayAdapter = new ArrayAdapter<string> (this, Resource.Layout.device_name);
			newDevicesArrayAdapter = new ArrayAdapter<string> (this, Resource.Layout.device_name);

			ListView pairedListView = FindViewById<ListView> (Resource.Id.paireddevs);
			pairedListView.Adapter = pairedDevicesArrayAdapter;
			pairedListView.ItemClick += new System.EventHandler<AdapterView.ItemClickEventArgs> (DeviceListClick);

			ListView newDevicesListView = FindViewById<ListView> (Resource.Id.newdevs);
			newDevicesListView.Adapter = newDevicesArrayAdapter;
			newDevicesListView.ItemClick += new System.EventHandler<AdapterView.ItemClickEventArgs> (DeviceListClick);

			receiver = new Receiver (this);
			IntentFilter f = new IntentFilter (BluetoothDevice.ActionFound);
			RegisterReceiver (receiver, f);

			f = new IntentFilter (BluetoothAdapter.ActionDiscoveryFinished);
			RegisterReceiver (receiver, f);

			btAdapter = BluetoothAdapter.DefaultAdapter;

			var pairedDevices = btAdapter.BondedDevices;
			var pairList = new List<BluetoothDevice> ();
			foreach (var pairedDev in pairedDevices)
			{
				if (pairedDev.Name.Contains ("TALDANO-MOBILE-"))
				{
					pairList.Add (pairedDev);
				}
			}
			// Finish only requests closing and does not stop this method, so the code below still
			// fills the list for the single device.
			if (pairList.Count == 1)
			{
				var returnIntent = 
					new Intent ();
				returnIntent.PutExtra (EXTRA_DEVICE_ADDRESS, pairList [0].Address);
				SetResult (Android.App.Result.Ok, returnIntent);
				Finish ();
			}
			if (pairList.Count > 0)
			{
				FindViewById<View> (Resource.Id.title_paired_devices).Visibility = ViewStates.Visible;
				foreach (BluetoothDevice device in pairList)
				{
					pairedDevicesArrayAdapter.Add (device.Name + "\n" + device.Address);
				}
			}
			else
			{
				// With no matching paired device the dialog closes at once, and the scan button is
				// never offered.
				SetResult (Android.App.Result.Canceled, null);
				Finish ();
			}

		}


		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			if (btAdapter != null)
				btAdapter.CancelDiscovery ();

			// Both filters were registered with this one receiver, so a single unregister removes
			// both.
			UnregisterReceiver (receiver);
		}

		private void DoDiscovery ()
		{
			Android.Util.Log.Debug (TAG, "doDiscovery()");

			SetProgressBarIndeterminateVisibility (true);

			FindViewById<View> (Resource.Id.title_new_devices).Visibility = ViewStates.Visible;

			// A scan already in progress is cancelled so that discovery starts afresh.
			if (btAdapter.IsDiscovering)
			{
				btAdapter.CancelDiscovery ();
			}
			btAdapter.StartDiscovery ();
		}

		private void DeviceListClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			btAdapter.CancelDiscovery ();

			string info = ((e.View as TextView).Text).ToString ();
			if (info.Length < 17) // the "No devices found" entry holds no address
				return;
			// A Bluetooth address in text form, "XX:XX:XX:XX:XX:XX", is 17 characters long, and
			// every list entry ends with one.
			string address = info.Substring (info.Length - 17);

			var returnIntent = new Intent ();
			returnIntent.PutExtra (EXTRA_DEVICE_ADDRESS, address);
			SetResult (Android.App.Result.Ok, returnIntent);
			Finish ();
		}
	}
}
