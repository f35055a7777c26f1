using System;
using Android.OS;
using Android.Util;
using Android.Content;

namespace WelteLin
{
	/// <summary>
	/// Single-request sequence that opens a logging session on the dongle: A8 00 with the group's
	/// protocol, security and logging type; the reply 08 00 carries a status, 00 meaning the
	/// session is open.
	/// </summary>
	public class APRLInitSequence : APRMISequenceInterface
	{
		APRMIWrapper Interface;
		APRMISequenceResult Output = new APRMISequenceResult("Logging init");
		string Device;
		byte Protocol;
		byte Security;
		byte LoggingType;

		byte[] packet5 = new byte[5];

		public event SequenceComplete onSequenceComplete;

		public APRLInitSequence(APRMIWrapper mi, byte protocol, byte security, byte loggingType)
		{
			Interface = mi;
			Protocol = protocol;
			Security = security;
			LoggingType = loggingType;
		}

		void SendRequest()
		{
			Log.Error("APRLInitSequence", "Logging session request");
			packet5 [0] = 0xA8;
			packet5 [1] = 0x00;
			packet5 [2] = Protocol;
			packet5 [3] = Security;
			packet5 [4] = LoggingType;
			Interface.SendDataWithResponse(packet5, 3000);
		}

		void ProcessResponse08(byte[] response)
		{
			byte temp = response[1];
			switch(temp)
			{
				case 0x00:
					Log.Error("APRLInitSequence", "Logging session status received");
					if (response[2] == 0x00)
						Output.Result = APRMISequenceResult.SequenceResult.RESULT_OK;
					else
						Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
					EndSequence();
					break;
				default:
					break;
			}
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
			Log.Error("APRLInitSequence", "Connecting");
		}

		public void onConnectionFailed()
		{
			Log.Error("APRLInitSequence", "Connection failed");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence();
		}

		/// <summary>
		/// The request is sent at once by StartSequence, so the connection is expected to be open
		/// already.
		/// </summary>
		public void onConnected()
		{
			Log.Error("APRLInitSequence", "Connected");
		}

		public void onConnectionLost()
		{
			Log.Error("APRLInitSequence", "Connection Lost");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_LOST;
			EndSequence();
		}

		public void onDataSent(byte[] data)
		{
			Log.Error("APRLInitSequence", "Packet sent: " + ByteArrayToString(data));
		}

		public void onDataReceived(byte[] data)
		{
			Log.Error("APRLInitSequence", "Packet received: " + ByteArrayToString(data));
			if(data[0] == 0x08)
			{
				ProcessResponse08(data);
			}
		}

		public void onDataTimeOut()
		{
			Log.Error("APRLInitSequence", "Request timeout");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence();
		}

		public void StartSequence()
		{
			SendRequest();
		}

		/// <summary>
		/// The wrapper lets go of this sequence before the subscriber hears of the result, which may
		/// start the next sequence.
		/// </summary>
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
