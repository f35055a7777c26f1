using System;
using Android.OS;
using Android.Util;
using Android.Content;

namespace WelteLin
{
	/// <summary>
	/// Streaming sequence: StartSequence asks the dongle to start streaming the memory blocks
	/// defined before (A8 03 01), and every stream packet (payload starting A8: timestamp, then
	/// the blocks) goes to PacketReceived. It stays the wrapper's sequence until the link fails;
	/// the stream is stopped with A8 03 00 by whoever started it.
	/// </summary>
	public class TALDANOLogSequence : APRMISequenceInterface
	{
		APRMIWrapper Interface;
		APRMISequenceResult Output = new APRMISequenceResult("Logging");
		string Device;

		byte[] packet3 = new byte[3];

		public event SequenceComplete onSequenceComplete;

		public event Action<byte[]> PacketReceived;

		public TALDANOLogSequence(APRMIWrapper mi)
		{
			Interface = mi;
		}

		static string ByteArrayToString(byte[] ba)
		{
			return BitConverter.ToString(ba);
		}

		public void SetDeviceData(string device)
		{
			Device = device;
		}

		public void onConnection()
		{
			Log.Error("TALDANOLogSequence", "Connecting");
		}

		public void onConnectionFailed()
		{
			Log.Error("TALDANOLogSequence", "Connection failed");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence();
		}

		public void onConnected()
		{
			Log.Error("TALDANOLogSequence", "Connected");
		}

		public void onConnectionLost()
		{
			Log.Error("TALDANOLogSequence", "Connection Lost");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_LOST;
			EndSequence();
		}

		public void onDataSent(byte[] data)
		{
			Log.Error("TALDANOLogSequence", "Packet sent: " + ByteArrayToString(data));
		}

		public void onDataReceived(byte[] data)
		{
			if(data[0] == 0xA8 && PacketReceived != null)
			{
				PacketReceived(data);
			}
		}

		public void onDataTimeOut()
		{
			Log.Error("TALDANOLogSequence", "Request timeout");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence();
		}

		/// <summary>
		/// The stream has no reply of its own, so the request is sent without a timeout.
		/// </summary>
		public void StartSequence()
		{
			Log.Error("TALDANOLogSequence", "Logging stream request");
			packet3 [0] = 0xA8;
			packet3 [1] = 0x03;
			packet3 [2] = 0x01;
			Interface.SendData(packet3);
		}

		public void EndSequence()
		{
			Interface.EndSequence();
			if (onSequenceComplete != null)
			{
				onSequenceComplete(Output);
			}
		}
	}
}
