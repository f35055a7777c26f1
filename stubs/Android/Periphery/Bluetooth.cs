// Stand-in for Xamarin.Android's Android.Bluetooth: adapter, device and RFCOMM socket over the simulated
// dongle (stubs/Dongle, StandIn.Dongle.DongleWorld), which the host loads from the dongle description file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using StandIn.Dongle;

namespace Android.Bluetooth
{
	/// <summary>
	/// A BluetoothDevice holds only an upper-cased address, and its name and bond state are looked
	/// up in World's device list on each call. Discovery runs on a background thread that
	/// broadcasts the found and finished intents. A socket's streams go through the DongleLink that
	/// Connect opens.
	/// </summary>
	public enum Bond
	{
		None = 10,
		Bonding = 11,
		Bonded = 12
	}

	public sealed class BluetoothAdapter : Java.Lang.Object
	{
		public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";

		/// <summary>Set by the host; when null, Bluetooth is present and on with no devices around.</summary>
		public static DongleWorld World;

		static readonly BluetoothAdapter adapter = new BluetoothAdapter();
		int discoveryRun;
		bool discovering;

		BluetoothAdapter()
		{
		}

		public static BluetoothAdapter DefaultAdapter
		{
			get { return World == null || World.BluetoothPresent ? adapter : null; }
		}

		public bool IsEnabled
		{
			get { return World == null || World.BluetoothEnabled; }
		}

		internal static List<DeviceEntry> Devices
		{
			get { return World == null ? new List<DeviceEntry>() : World.Devices; }
		}

		public ICollection<BluetoothDevice> BondedDevices
		{
			get { return Devices.Where(d => d.Paired).Select(d => new BluetoothDevice(d.Address)).ToList(); }
		}

		public BluetoothDevice GetRemoteDevice(string address)
		{
			return new BluetoothDevice(address);
		}

		public bool IsDiscovering
		{
			get { return discovering; }
		}

		/// <summary>Finds every unpaired device in range (ActionFound each), then sends ActionDiscoveryFinished.</summary>
		public bool StartDiscovery()
		{
			if (!IsEnabled)
				return false;
			int run = Interlocked.Increment(ref discoveryRun);
			discovering = true;
			new System.Threading.Thread(() => Discover(run)) { IsBackground = true, Name = "bt discovery" }.Start();
			return true;
		}

		public bool CancelDiscovery()
		{
			Interlocked.Increment(ref discoveryRun);
			discovering = false;
			return true;
		}

		void Discover(int run)
		{
			foreach (DeviceEntry d in Devices.Where(x => !x.Paired && x.InRange).ToList())
			{
				System.Threading.Thread.Sleep(700);
				if (run != discoveryRun)
					break;
				var found = new Intent(BluetoothDevice.ActionFound);
				found.PutExtra(BluetoothDevice.ExtraDevice, new BluetoothDevice(d.Address));
				Android.App.Application.Context.SendBroadcast(found);
			}
			if (run == discoveryRun)
			{
				System.Threading.Thread.Sleep(700);
				discovering = false;
			}
			Android.App.Application.Context.SendBroadcast(new Intent(ActionDiscoveryFinished));
		}
	}

	public sealed class BluetoothDevice : Java.Lang.Object, Android.OS.IParcelable
	{
		public const string ActionFound = "android.bluetooth.device.action.FOUND";
		public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";

		readonly string address;

		internal BluetoothDevice(string address)
		{
			this.address = address.ToUpperInvariant();
		}

		DeviceEntry Entry
		{
			get { return BluetoothAdapter.Devices.FirstOrDefault(d => d.Address == address); }
		}

		public string Address
		{
			get { return address; }
		}

		public string Name
		{
			get { return Entry == null ? null : Entry.Name; }
		}

		public Bond BondState
		{
			// This never reports Bonding: a paired entry gives Bonded and anything else gives
			// None, unlike Android, where a device that is still pairing reports Bonding.
			get { return Entry != null && Entry.Paired ? Bond.Bonded : Bond.None; }
		}

		public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
		{
			// The UUID is ignored here, unlike Android, which uses it to find the service's
			// channel, so every socket reaches the device's dongle.
			return new BluetoothSocket(this);
		}

		/// <summary>The hidden createRfcommSocket(int channel), reached through reflection and JNI.</summary>
		internal BluetoothSocket CreateRfcommSocket(int channel)
		{
			// The channel is ignored, unlike Android, which connects on that RFCOMM channel.
			return new BluetoothSocket(this);
		}

		public override string ToString()
		{
			return address;
		}
	}

	public sealed class BluetoothSocket : Java.Lang.Object
	{
		readonly BluetoothDevice device;
		DongleLink link;
		bool closed;

		internal BluetoothSocket(BluetoothDevice device)
		{
			this.device = device;
			InputStream = new LinkStream(this, true);
			OutputStream = new LinkStream(this, false);
		}

		public BluetoothDevice RemoteDevice
		{
			get { return device; }
		}

		public bool IsConnected
		{
			get { lock (this) return link != null && !closed; }
		}

		public Stream InputStream { get; private set; }

		public Stream OutputStream { get; private set; }

		public Task ConnectAsync()
		{
			return Task.Run(() => Connect());
		}

		public void Connect()
		{
			DongleLink l;
			try
			{
				if (BluetoothAdapter.World == null)
					throw new IOException("read failed, socket might closed or timeout: no service at " + device.Address);
				l = BluetoothAdapter.World.Connect(device.Address);
			}
			catch (IOException e)
			{
				throw new Java.IO.IOException(e.Message);
			}
			lock (this)
			{
				if (!closed)
				{
					link = l;
					return;
				}
			}
			l.Close();
			throw new Java.IO.IOException("socket closed");
		}

		public void Close()
		{
			DongleLink l;
			lock (this)
			{
				closed = true;
				l = link;
			}
			if (l != null)
				l.Close();
		}

		DongleLink Link
		{
			get
			{
				lock (this)
				{
					if (link == null || closed)
						throw new Java.IO.IOException("socket closed");
					return link;
				}
			}
		}

		/// <summary>InputStream / OutputStream: the link's IOException surfaces as Java.IO.IOException.</summary>
		class LinkStream : Stream
		{
			readonly BluetoothSocket socket;
			readonly bool input;

			public LinkStream(BluetoothSocket socket, bool input)
			{
				this.socket = socket;
				this.input = input;
			}

			public override bool CanRead { get { return input; } }
			public override bool CanWrite { get { return !input; } }
			public override bool CanSeek { get { return false; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

			public override int Read(byte[] buffer, int offset, int count)
			{
				try
				{
					return socket.Link.Read(buffer, offset, count);
				}
				catch (IOException e)
				{
					throw new Java.IO.IOException(e.Message);
				}
			}

			public override void Write(byte[] buffer, int offset, int count)
			{
				try
				{
					socket.Link.Write(buffer, offset, count);
				}
				catch (IOException e)
				{
					throw new Java.IO.IOException(e.Message);
				}
			}

			public override void Flush()
			{
			}

			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
		}
	}
}
