using System;
using System.IO;
using System.Runtime.CompilerServices;

using Android.Content;
using Android.OS;
using Android.Util;
using Android.Bluetooth;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Runtime;

using Java.Lang.Reflect;
using Java.Util;
namespace WelteLin
{
	/// <summary>
	/// Handles Bluetooth connection, separation and allows sending data, raising events on every action.
	/// Protocol framework for TALDANO-MI.
	/// </summary>
	public class APRMI
	{
		/// <summary>
		/// Reassembly buffer for one incoming frame; a frame reaching 1024 bytes is dropped by
		/// ProcessPacket.
		/// </summary>
		private byte[] PacketBuffer = new byte[1024];
		private TimeSpan PacketTimeout = new TimeSpan(0, 0, 0, 0, 200);
		private DateTime PreviousPacketDateTime = DateTime.Now;

		// Protocol specific
		public enum ConnectionMessage
		{
			MSG_NOT_CONNECTED,
			MSG_CONNECTING,
			MSG_CONNECTED,
			MSG_CONNECTION_FAILED,
			MSG_CONNECTION_LOST,
			MSG_DATA_RECEIVED,
			MSG_DATA_SENT
		}

		// State machine
		public enum ConnectionState
		{
			State_None,
			State_Connecting,
			State_Connected
		}

		// Local bluetooth API and connection members
		protected BluetoothAdapter mAdapter;
		protected Android.OS.Handler mHandler = null;

		// Bluetooth connection threads
		protected ConnectThread mConnectThread;
		private ConnectedThread mConnectedThread;

		// Current state. Call mutators to alert system of state change.
		private ConnectionState mState;

		/// <summary>
		/// Opens an RFCOMM socket to one device. On success it hands the socket to Connected; on
		/// failure it closes the socket and reports MSG_CONNECTION_FAILED.
		/// </summary>
		protected class ConnectThread : Java.Lang.Thread
		{
			private BluetoothSocket mSocket; 
			private BluetoothDevice mDevice; 
			private APRMI mService; 
			/// <summary>
			/// Static, so every ConnectThread shares it and successive connection attempts move
			/// through the socket techniques in CreateSocket.
			/// </summary>
			private static int method = 0;
			public ConnectThread(BluetoothDevice device, APRMI service)
			{
				mDevice = device;
				mService = service;
				BluetoothSocket tmp = null;

				// Get a BluetoothSocket foer a connection with the given BluetoothDevice
				try
				{
					tmp = CreateSocket(device);
				}
				catch (Java.IO.IOException e)
				{
					Log.Error("ConnectThread", "constructor failed", e);
				}

				mSocket = tmp;
			}

            public override async void Run()
			{
				Name = "ConnectThread";

				// Always cancel discovery because it will slow down a connection
				mService.mAdapter.CancelDiscovery();
				Log.Error("Discovering", mService.mAdapter.IsDiscovering.ToString());
				// A null socket means CreateSocket threw an IOException, so failure is reported
				// without trying to connect.
				if (mSocket == null)
				{
					mService.ConnectionFailed();
					return;
				}
				// Make a connection to the BluetoothSocket
				try
				{
					// This is a blocking call and will only return on a successful connection or an exception
					await mSocket.ConnectAsync();
				}
				catch (Java.IO.IOException e)
				{
					try
					{
						mSocket.Close();
					}
					catch (Java.IO.IOException e2)
					{
						Log.Error("ConnectThread", "unable to Close() socket during connection failure", e2);
					}

					Log.Error("ConnectThread", e.Message);

					mService.ConnectionFailed();

					return;
				}

				// Reset the ConnectThread because we're done
				lock (mService)
				{
					// Same monitor as the [MethodImpl(Synchronized)] methods, which lock this
					// instance. Clearing the field before Connected runs keeps Connected from
					// calling Cancel here, which would close the socket being handed over.
					mService.mConnectThread = null;
				}

				// Start connected thread
				mService.Connected(mSocket, mDevice);
			}

			public void Cancel()
			{
				try
				{
					if (mSocket != null)
						mSocket.Close();
				}
				catch (Java.IO.IOException e)
				{
					Log.Error("ConnectThread", "Close() of connect socket failed", e);
				}
			}

			private BluetoothSocket CreateSocket(BluetoothDevice device)
			{

				// The counter runs 1..8 and then wraps, and each technique gets two consecutive
				// attempts: 1-2 service record, 3-4 reflection, 5-6 JNI, 7-8 JNI after a discarded
				// service-record socket. The "Method" log tags number the techniques, not the
				// counter.
				method++;
				if (method >= 9) method = 1;
                
				switch (method)
				{
					case 1:
					case 2:
						Log.Error("Method", "1");
						// Standard Serial Port Profile UUID.
						return device.CreateRfcommSocketToServiceRecord(UUID.FromString("00001101-0000-1000-8000-00805F9B34FB"));
					case 3:
					case 4:
						Log.Error("Method", "2");
						// Calls the non-public createRfcommSocket(int) on RFCOMM channel 1.
						// Reflection exceptions leave the constructor and reach the catch blocks
						// in Connect.
						Method createSocketMethod = device.Class.GetMethod("createRfcommSocket",
													new Java.Lang.Class[] { Java.Lang.Integer.Type });
						return (BluetoothSocket)createSocketMethod.Invoke(device, 1);
					case 5:
					case 6:
						Log.Error("Method", "3");
						// Same call as the reflection case, made through JNI.
						var m = Android.Runtime.JNIEnv.GetMethodID(device.Class.Handle,
							"createRfcommSocket", "(I)Landroid/bluetooth/BluetoothSocket;");
						return Java.Lang.Object.GetObject<BluetoothSocket>(
							Android.Runtime.JNIEnv.CallObjectMethod(device.Handle, m,
								new Android.Runtime.JValue(1)), JniHandleOwnership.TransferLocalRef);
					case 7:
					case 8:
						Log.Error("Method", "4");
						// This service-record socket is discarded; only the JNI socket is
						// returned.
						device.CreateRfcommSocketToServiceRecord(UUID.FromString("00001101-0000-1000-8000-00805F9B34FB"));
						var m2 = Android.Runtime.JNIEnv.GetMethodID(device.Class.Handle,
							"createRfcommSocket", "(I)Landroid/bluetooth/BluetoothSocket;");
						return Java.Lang.Object.GetObject<BluetoothSocket>(
							Android.Runtime.JNIEnv.CallObjectMethod(device.Handle, m2,
								new Android.Runtime.JValue(1)), JniHandleOwnership.TransferLocalRef);
				}
				return null;
			}
		}

		/// <summary>
		/// Reads from a connected socket until a read fails, and writes framed packets to it.
		/// </summary>
		private class ConnectedThread : Java.Lang.Thread
		{
			private BluetoothSocket mSocket;
			private Stream mInStream;
			private Stream mOutStream;
			private APRMI mService;

			public ConnectedThread(BluetoothSocket socket, APRMI service)
			{
				mSocket = socket;
				mService = service;
				Stream tmpIn = null;
				Stream tmpOut = null;

				// Get the BluetoothSocket input and output streams
				try
				{
					tmpIn = socket.InputStream;
					tmpOut = socket.OutputStream;
				}
				catch (Java.IO.IOException e)
				{
					Log.Error("ConnectedThread", "temp sockets not created", e);
				}

				mInStream = tmpIn;
				mOutStream = tmpOut;
			}
			public override void Run()
			{
				// Reused for every read; ProcessPacket copies each byte into PacketBuffer before
				// the next read overwrites it.
				byte[] buffer = new byte[1024];
				int bytes;
				mInStream = mSocket.InputStream;

				// Keep listening to the InputStream while connected
				while (true)
				{
					try
					{
						Log.Error("ConnectedThread", "reading");
						// read the InputStream
						bytes = mInStream.Read(buffer, 0, buffer.Length);

						Log.Error("ConnectedThread", "read " + bytes + " " + BitConverter.ToString(buffer));

						// Broadcast the serial message read to the activity
						mService.ProcessPacket(buffer, bytes);
					}
					catch (Java.IO.IOException e)
					{
						Log.Error("ConnectedThread", "disconnected", e);

						// The loop ends after a read error; state returns to State_None and the
						// handler gets MSG_CONNECTION_LOST.
						mService.ConnectionLost();
						break;
					}
				}
			}

			/// <summary>
			/// Write errors are only logged: state is unchanged and no MSG_DATA_SENT is posted.
			/// </summary>
			public void Write(byte[] buffer)
			{
				try
				{
					
					mOutStream.Write(buffer, 0, buffer.Length);

					// Share the sent message back to the UI Activity
					mService.mHandler.ObtainMessage((int)ConnectionMessage.MSG_DATA_SENT, -1, -1, buffer).SendToTarget();
				}
				catch (Java.IO.IOException e)
				{
					Log.Error("ConnectedThread", "Exception during write", e);
				}
			}

			public void Cancel()
			{
				try
				{
					mSocket.Close();
				}
				catch (Java.IO.IOException e)
				{
					Log.Error("ConnectedThread", "close() of connect socket failed", e);
				}
			}
		}

		public APRMI(Android.OS.Handler handler)
		{
			// Requires Bluetooth hardware; without it DefaultAdapter is null and ConnectThread.Run
			// dereferences it.
			mAdapter = BluetoothAdapter.DefaultAdapter;
			mState = ConnectionState.State_None;
			mHandler = handler;
		}
		/// <summary>
		/// Gets or sets the state
		/// </summary>
		/// <value>The state</value>
		public ConnectionState State
		{
			set
			{
				mState = value;
			}
			get
			{
				return mState;
			}
		}

		#region Connections
		/// <summary>
		/// Connect to the specified device
		/// </summary>
		/// <param name="device">Device.</param>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Connect(BluetoothDevice device)
		{

			// Cancel any thread attempting to make a connection
			if (mState == ConnectionState.State_Connecting)
			{
				// An earlier connect thread is cancelled only while State is State_Connecting.
				if (mConnectThread != null)
				{
					mConnectThread.Cancel();
					mConnectThread = null;
				}
			}

			// Cancel any thread currently running a connection
			if (mConnectedThread != null)
			{
				mConnectedThread.Cancel();
				mConnectedThread = null;
			}

			// Start the thread to connect with the given device
			try
			{
				// If the constructor throws, the exception is only logged: State stays as it was
				// and no MSG_CONNECTING is posted.
				mConnectThread = new ConnectThread(device, this);
				mConnectThread.Start();
				State = ConnectionState.State_Connecting;
				sendMessage(ConnectionMessage.MSG_CONNECTING, device.Name);
			}
			catch (Java.Lang.SecurityException ex)
			{
				Console.WriteLine(ex.Message);
			}
			catch (Java.Lang.IllegalArgumentException ex)
			{
				Console.WriteLine(ex.Message);
			}
			catch (Java.Lang.NoSuchMethodException ex)
			{
				Console.WriteLine(ex.Message);
			}
			catch (Java.Lang.IllegalAccessException ex)
			{
				Console.WriteLine(ex.Message);
			}
			catch (Java.Lang.Reflect.InvocationTargetException ex)
			{
				Console.WriteLine(ex.Message);
			}
		}


		/// <summary>
		/// Handle actions upon successful connection
		/// </summary>
		/// <param name="socket">Bluetooth socket</param>
		/// <param name="device">Bluetooth deivce</param>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Connected(BluetoothSocket socket, BluetoothDevice device)
		{

			// Cancel the thread that completed the connection
			if (mConnectThread != null)
			{
				mConnectThread.Cancel();
				mConnectThread = null;
			}

			// Cancel any thread currently running a connection
			if (mConnectedThread != null)
			{
				mConnectedThread.Cancel();
				mConnectedThread = null;
			}

			// Start the thread to manage the connection and perform transmissions
			mConnectedThread = new ConnectedThread(socket, this);
			mConnectedThread.Start();

			State = ConnectionState.State_Connected;

			sendMessage(ConnectionMessage.MSG_CONNECTED, device.Name);
		}

		/// <summary>
		/// Stop all threads
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Stop()
		{
			Log.Error("APRMI", "Stop()");
			if (mConnectThread != null)
			{
				mConnectThread.Cancel();
				mConnectThread = null;
			}

			if (mConnectedThread != null)
			{
				mConnectedThread.Cancel();
				mConnectedThread = null;
			}

			State = ConnectionState.State_None;

			// This message carries no device name.
			sendMessage(ConnectionMessage.MSG_NOT_CONNECTED);
		}
		#endregion

		public void SendPacket(byte[] packet)
		{
			// Frame: 0xFE, payload length low byte, high byte, payload with each 0xFE doubled,
			// 0xFE, checksum. That is 5 bytes of overhead plus one per escape. Length and checksum
			// count the payload before escaping; payload {01 FE} becomes FE 02 00 01 FE FE FE FF,
			// 8 bytes.
			byte[] sendPacket = new byte[packet.Length + 5];

			ushort packetLength = (ushort)packet.Length;
			byte packetChecksum = 0;
			ushort extraBytes = 0;

			sendPacket[0] = 0xFE;
			sendPacket[1] = (byte)packetLength;
			sendPacket[2] = (byte)(packetLength >> 8);

			for (ushort i = 0; i < packetLength; i++)
			{
				// Byte sum wrapping at 256, e.g. 0xFF + 0x02 gives 0x01.
				packetChecksum += packet[i];

				if (packet[i] == 0xFE)
				{
					// The 512-byte cap is checked only when an escape must be added; reaching it
					// drops the packet without sending or reporting anything.
					if (sendPacket.Length + 1 > 512) return; // FAIL
					System.Array.Resize<byte>(ref sendPacket, sendPacket.Length + 1);
					// extraBytes counts the escapes so far and shifts every later payload byte
					// right by one.
					sendPacket[i + 3 + extraBytes] = 0xFE;
					extraBytes++;
				}
				sendPacket[i + 3 + extraBytes] = packet[i];
			}

			// Indexed from the end because the array has grown by extraBytes.
			sendPacket[sendPacket.Length - 2] = 0xFE;
			sendPacket[sendPacket.Length - 1] = packetChecksum;

			Write(sendPacket);
		}

		/// <summary>
		/// Writes the packet to the device
		/// </summary>
		/// <param name="packet">Packet data.</param>
		public void Write(byte[] packet)
		{
			// Packets written while not connected are dropped silently.
			if (State != ConnectionState.State_Connected)
				return;
			mConnectedThread.Write(packet);
		}


		#region Message sending handlers
		private void sendLineRead(string line)
		{
			mHandler.ObtainMessage((int)ConnectionMessage.MSG_DATA_RECEIVED, -1, -1, line).SendToTarget();
		}

		/// <summary>
		/// Sends the bytes to the owner to be graphically represented
		/// </summary>
		/// <param name="bytes">Bytes.</param>
		private void sendBytesWritten(byte[] bytes)
		{
			mHandler.ObtainMessage((int)ConnectionMessage.MSG_DATA_SENT, -1, -1, bytes).SendToTarget();
		}

		/// <summary>
		/// Sends a message to the handler.
		/// </summary>
		/// <param name="message">Message.</param>
		private void sendMessage(ConnectionMessage message, string deviceName)
		{
			mHandler.ObtainMessage((int)message, -1, -1, deviceName).SendToTarget();

		}

		/// <summary>
		/// Sends a message to the handler.
		/// </summary>
		/// <param name="message">Message.</param>
		private void sendMessage(ConnectionMessage message)
		{
			mHandler.ObtainMessage((int)message).SendToTarget();
		}
		#endregion

		#region Connection failed/lost
		private void ConnectionFailed()
		{
			State = ConnectionState.State_None;

			// Send failed message back to the UI Activity
			sendMessage(ConnectionMessage.MSG_CONNECTION_FAILED);

		}

		private void ConnectionLost()
		{
			State = ConnectionState.State_None;
            
			// Send failed message back to the UI Activity
			sendMessage(ConnectionMessage.MSG_CONNECTION_LOST);
		}
		#endregion

		private bool packetStarted = false;
		private bool packetEnding = false;
		private bool packedByte = false;
		private byte DataChecksum = 0;
		private byte checkCount = 3;
		private int packetFail = 7;

		private int pos = 0;

		/// <summary>
		/// Processes a packet, delegating to the specified delegate
		/// </summary>
		/// <param name="packet">Packet data</param>
		/// <param name="length">Array length</param>
		public void ProcessPacket(byte[] packet, int length) {
			// Called on the reader thread once per chunk read. A frame may span chunks, so all
			// parsing state lives in fields. Bytes before a 0xFE start marker are ignored, and a
			// doubled payload 0xFE is stored once.
			PreviousPacketDateTime = DateTime.Now;
			for (int i = 0; i < length; i++) {
				if (packetStarted && pos >= PacketBuffer.Length) {
					// Frame does not fit into the packet buffer, discard it
					packetStarted = false;
					packetEnding = false;
					packedByte = false;
					pos = 0;
				}
				if (!packetStarted) {
					if (packet[i] == 0xFE) {
						packetStarted = true;
						packedByte = false;
						DataChecksum = 0;
						checkCount = 3;
					}
				} else {
					if (packet[i] == 0xFE && pos > 2) { // the length bytes are not escaped
						// After the header, a 0xFE either ends the payload or starts an escaped
						// pair; the next byte decides.
						if (!packetEnding) {
							packetEnding = true;
						} else {
							// Second 0xFE of a pair: the first is already stored and this one is
							// dropped, unless the check below takes it as the checksum.
							packetEnding = false;
							packedByte = true;
						}
					} else {
						// 0xFE followed by a non-0xFE byte: that byte is the checksum and the
						// frame is complete.
						if (packetEnding && packet[i] != 0xFE) {
							packetStarted = false;
							packetEnding = false;

							PacketBuffer[pos] = packet[i];

							// A copy is posted so that PacketBuffer can take the next frame while
							// the handler reads this one. Arg1 holds the whole frame length, and
							// frames that fail the integrity check are dropped without notice.
							byte[] pkt = new byte[pos + 1];
							for (int x = 0; x <= pos; x++)
								pkt[x] = PacketBuffer[x];

							if (CheckPacketIntegrity(pkt, DataChecksum))
								mHandler.ObtainMessage((int)ConnectionMessage.MSG_DATA_RECEIVED, pos + 1, -1, pkt).SendToTarget();

							pos = 0;
						}
					}
				}

				if (packetStarted) {
					if (!packedByte) {
						PacketBuffer[pos] = packet[i];
						pos++;
					} else {
						// FE FE is ambiguous when the checksum is itself 0xFE. It counts as end
						// marker plus checksum only if the stored payload sums to 0xFE and the
						// length field equals pos - 4. For FE 02 00 FD 01 FE FE, pos is 6 and FD +
						// 01 = FE.
						DataChecksum = 0;
						for (int x = 3; x < pos - 1; x++) DataChecksum += PacketBuffer[x];

						if (DataChecksum == 0xFE) {
							if (BitConverter.ToUInt16(PacketBuffer, 1) == pos - 4) {
								packetStarted = false;
								packetEnding = false;

								PacketBuffer[pos] = packet[i];

								byte[] pkt = new byte[pos + 1];
								for (int x = 0; x <= pos; x++)
									pkt[x] = PacketBuffer[x];

								if (CheckPacketIntegrity(pkt, DataChecksum))
									mHandler.ObtainMessage((int)ConnectionMessage.MSG_DATA_RECEIVED, pos + 1, -1, pkt).SendToTarget();

								pos = 0;
							}
							packedByte = false;
						} else {
							packedByte = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Expects a whole frame: the length field must equal size minus 5, and the payload byte
		/// sum must equal the last byte. FE 02 00 01 02 FE 03 passes, since 7 - 5 = 2 and 01 + 02 =
		/// 03.
		/// </summary>
		public bool CheckPacketIntegrity(byte[] packet, byte chk) {
			ushort calcLength = BitConverter.ToUInt16(packet, 1);
			byte calcChk = 0;
			for (int i = 3; i < packet.Length - 2; i++)
				calcChk += packet[i];
			if (calcLength == (packet.Length - 5) && calcChk == packet[packet.Length - 1]) return true;
			return false;
		}
	}
}
