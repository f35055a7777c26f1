using System;
using System.Timers;

using Android.OS;
using Android.Bluetooth;
using Android.App;
using Android.Widget;
using Android.Util;

namespace WelteLin
{
	/// <summary>
	/// Handles communications with the TALDANO-MI
	/// </summary>
	public class APRMIWrapper
	{
		public enum ConnectionStatus
		{
			Connecting,
			Connected,
			Disconnected,
			Validated
		}

		public ConnectionStatus Status = ConnectionStatus.Disconnected;

		public EMCSConfiguration EMCS;

		private const string TAG = "TALDANO MI Wrapper";

		protected string connectedDeviceName = null;
		private BluetoothAdapter bluetoothAdapter;

		/// <summary>
		/// Gets or sets the device via its address.
		/// </summary>
		/// <value>Device Address</value>
		public string DeviceAddress
		{
			get
			{
				// device is null until Connect or this setter has run.
				return device.Address;
			}
			set { device = bluetoothAdapter.GetRemoteDevice(value); }
		}

		/// <summary>
		/// Wrapped class
		/// </summary>
		private APRMI MI;

		/// <summary>
		/// Current sequence
		/// </summary>
		private APRMISequenceInterface currSeq = null;

		/// <summary>
		/// My message handler.
		/// </summary>
		private MyHandler handler;

		/// <summary>
		/// Gets whether the Bluetooth device is available
		/// </summary>
		/// <value><c>true</c> if bt available; otherwise, <c>false</c>.</value>
		public bool IsBTAvailable
		{
			get
			{
				// DefaultAdapter is null without Bluetooth hardware; isBTEnabled and Connect
				// dereference it.
				if (bluetoothAdapter == null)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Checks whether Bluetooth is enabled
		/// </summary>
		public bool isBTEnabled
		{
			get
			{
				return bluetoothAdapter.IsEnabled;
			}
		}

		/// <summary>
		/// The connected bluetooth device
		/// </summary>
		private BluetoothDevice device;

		/// <summary>
		/// Timeout timer
		/// </summary>
		private System.Timers.Timer timeout;

		/// <summary>
		/// Parent App
		/// </summary>
		private MainActivity Parent;

		public event Action ConnectionLost;

		/// <summary>
		/// Constructor
		/// </summary>
		public APRMIWrapper (MainActivity parent)
		{
			Parent = parent;
			bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
		}

		/// <summary>
		/// Initialize
		/// </summary>
		public void Init ()
		{
			// A parameterless Handler binds to the calling thread's Looper, so this must run on a
			// thread with one; all APRMI messages are handled there. Must precede Connect and
			// SendDataWithResponse.
			handler = new MyHandler (Parent, this);
			MI = new APRMI (handler);
		}

		/// <summary>
		/// Connect to the specified MAC
		/// </summary>
		/// <param name="mac">MAC Address</param>
		public void Connect (string mac)
		{
			device = bluetoothAdapter.GetRemoteDevice (mac);
			MI.Connect (device);
		}

		public bool IsConnected ()
		{
			if (MI != null && MI.State == APRMI.ConnectionState.State_Connected)
				return true;
			return false;
		}

		/// <summary>
		/// Stops this instance.
		/// </summary>
		public void Stop ()
		{
			if (EMCS != null) EMCS.StopCurrentProgramPoll ();
			if (MI != null)
			{
				MI.Stop ();
			}
		}

		/// <summary>
		/// Starts the EMS.
		/// </summary>
		public void StartEMCS ()
		{
			Log.Error ("EMCS", "StartEMCS()");
			EMCS = new EMCSConfiguration (this, Parent);
			Parent.emcstab.SetUpEMCS (this);
			Log.Error ("EMCS", IsConnected ().ToString ());
			// When already connected, MSG_CONNECTED has passed, so online handling is started here
			// instead of by MyHandler.
			if (IsConnected ()) EMCS.HandleonDeviceOnline ();
		}


		/// <summary>
		/// Starts a sequence
		/// </summary>
		/// <param name="seq">Sequence</param>
		public void PerformSequence (APRMISequenceInterface seq)
		{
			currSeq = seq;
			// Set before StartSequence so that replies to packets sent from StartSequence reach
			// this sequence. Requires device to be set.
			handler.Sequence = seq;
			seq.SetDeviceData (device.Address);
			seq.StartSequence ();
		}

		/// <summary>
		/// Ends the current sequence if any
		/// </summary>
		public void EndSequence ()
		{
			handler.Sequence = null;
			currSeq = null;
		}

		/// <summary>
		/// Handler for the APRMI implementation
		/// </summary>
		private class MyHandler : Handler
		{
			private Activity parent;
			private APRMIWrapper pwrap;
			public Timer Timeout;
			public APRMISequenceInterface Sequence;

			public MyHandler (Activity chat, APRMIWrapper wrap)
			{
				parent = chat;
				pwrap = wrap;
			}
            
			public override void HandleMessage (Android.OS.Message msg)
			{
				// MSG_NOT_CONNECTED, posted by APRMI.Stop, has no case and is ignored.
				switch (msg.What)
				{
				case (int)APRMI.ConnectionMessage.MSG_CONNECTING:
					// Connecting
					Log.Error (TAG, "Connecting");
					if (this.Sequence != null) this.Sequence.onConnection ();
                    
					break;
				case (int)APRMI.ConnectionMessage.MSG_CONNECTED:
					// Connected
					Log.Error (TAG, "Connected");
					if (this.Sequence != null) this.Sequence.onConnected ();
					if (pwrap.EMCS != null) pwrap.EMCS.HandleonDeviceOnline ();
					break;
				case (int)APRMI.ConnectionMessage.MSG_CONNECTION_FAILED:
					// Connection failed
					Log.Error (TAG, "Conenction failed");
					if (this.Sequence != null) this.Sequence.onConnectionFailed ();
					pwrap.Status = ConnectionStatus.Disconnected;
					break;
				case (int)APRMI.ConnectionMessage.MSG_CONNECTION_LOST:
					// Connection lost
					Log.Error (TAG, "Conenction lost");
					if (this.pwrap.ConnectionLost != null) this.pwrap.ConnectionLost ();

					if (this.pwrap.EMCS != null) this.pwrap.EMCS.HandleonDeviceDisconnected ();

					pwrap.Status = ConnectionStatus.Disconnected;
					if (this.Sequence != null) this.Sequence.onConnectionLost ();
					break;
				case (int)APRMI.ConnectionMessage.MSG_DATA_SENT:
					// Data sent, let's track the progress
					Log.Error (TAG, "Sent data");

					byte[] writeBuf = (byte[])msg.Obj;
					if (this.Sequence != null) this.Sequence.onDataSent (writeBuf);
					break;
				case (int)APRMI.ConnectionMessage.MSG_DATA_RECEIVED:
					// Data recieved, we need to respond
					if (Timeout != null)
					{
						// Any received frame cancels the pending response timeout, whether or not
						// a sequence claims it.
						Log.Error (TAG, "Timeout reset");
						Timeout.Stop ();
						Timeout.Dispose ();
						Timeout = null;
					}
                    
                    
					Log.Error (TAG, "Received data");
					byte[] readBuf = (byte[])msg.Obj;
					// Arg1 is the whole frame length; the payload is bytes 3 through Arg1 - 3, so
					// an 8-byte frame yields 3 bytes.
					byte[] data = new byte[msg.Arg1 - 5];
					int ctr = 0;
					for (int i = 3; i < msg.Arg1 - 2; i++)
					{
						data[ctr++] = readBuf[i];
					}
					if (Sequence != null)
					{
						this.Sequence.onDataReceived (data);
					}
					else
					{
						Log.Error ("No one claimed this packet", ByteArrayToString (data));
					}
					// Packets whose first byte is 0x09 go to EMCS as well as to the current
					// sequence.
					if (data.Length > 0 && data[0] == 0x09 && pwrap.EMCS != null)
					{
						Log.Error ("Received EMCS packet", ByteArrayToString (data));
						pwrap.EMCS.HandleonIncomingPacket (data);
					}

					break;
                
				}
			}
		}

		/// <summary>
		/// Sends the data to the device
		/// </summary>
		/// <param name="packet">Packet data.</param>
		public void SendData (byte[] packet)
		{ 
			if (MI != null) MI.SendPacket (packet);
		}

		/// <summary>
		/// Sends the data with a pre-set timeout
		/// </summary>
		/// <param name="packet">Packet data.</param>
		/// <param name="tout">Time-out in milliseconds.</param>
		public void SendDataWithResponse (byte[] packet, double tout)
		{
			MI.SendPacket (packet);
			if (timeout != null)
			{
				timeout.Stop ();
				timeout.Dispose ();
			}
			// Fires at most once; an incoming frame stops it through handler.Timeout first.
			timeout = new Timer ();
			timeout.AutoReset = false;
			timeout.Interval = tout;
			timeout.Elapsed += t_Elapsed;
			handler.Timeout = timeout;
			timeout.Start ();
		}

		protected void t_Elapsed (object sender, ElapsedEventArgs e)
		{
			// Raised on a thread-pool thread, not the handler's thread. A timeout counts as a lost
			// connection here, while APRMI's own state is left unchanged.
			Log.Error (TAG, "Timeout");
			timeout.Stop ();
			timeout.Dispose ();
			timeout = null;
			handler.Timeout = null;

			currSeq.onDataTimeOut ();
			Status = ConnectionStatus.Disconnected;
			if (ConnectionLost != null) ConnectionLost.Invoke ();
		}

		/// <summary>
		/// Converts byte array to string
		/// </summary>
		/// <returns>Byte-String</returns>
		/// <param name="ba">Byte array</param>
		private static string ByteArrayToString (byte[] ba)
		{
			return BitConverter.ToString (ba);
		}
	}
}
