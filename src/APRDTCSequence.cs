/*
 * Reads or clears the stored trouble codes through the wrapper in a single request and reply.
 * StartSequence sends the request straight away without calling Connect, and onDataReceived hands
 * replies whose first byte is 0x04 to ProcessResponseE4, which fills Output. Every ending path
 * (success, failure, timeout or lost link) sets Output.Result and then goes through EndSequence,
 * which closes the wrapper's sequence and raises onSequenceComplete.
 */
using System;
using Android.OS;
using Android.Util;
using Android.Content;

namespace WelteLin
{
	public class APRDTCSequence : APRMISequenceInterface
	{
		/// <summary>
		/// Chosen at construction; decides which second byte SendRequest puts after 0xE4.
		/// </summary>
		public enum DTCRequest {RequestCodes, ClearCodes};

		APRMIWrapper Interface;
		APRMISequenceResult Output = new APRMISequenceResult("DTC");
		string Device;
		DTCRequest Mode;
		int stage;

		byte[] packet2 = new byte[2];
		byte[] packet3 = new byte[3];

		public event SequenceComplete onSequenceComplete;

		public APRDTCSequence(APRMIWrapper mi, DTCRequest request)
		{
			Interface = mi;
			Mode = request;
		}

		/// <summary>
		/// Both modes send a two-byte packet with a 3000 timeout argument; the second byte, 0x06 to
		/// read or 0x07 to clear, is the one ProcessResponseE4 matches in the reply.
		/// </summary>
		void SendRequest()
		{
			switch(Mode)
			{
				case DTCRequest.RequestCodes:
					Log.Error("APRDTCSequence", "DTC request");
					packet2 [0] = 0xE4;
					packet2 [1] = 0x06;
					Interface.SendDataWithResponse(packet2, 3000);
					break;
				case DTCRequest.ClearCodes:
					Log.Error("APRDTCSequence", "DTC clear request");
					packet2 [0] = 0xE4;
					packet2 [1] = 0x07;
					Interface.SendDataWithResponse(packet2, 3000);
					break;
			}
		}

		void ProcessResponseE4(byte[] response)
		{
			byte temp = response[1];
			int code;
			uint protocol;
			switch(temp)
			{
				case 0x06:
					Log.Error("APRDTCSequence", "DTC received");
					// Needs four header bytes plus six per code; for a count of 2 the reply must
					// be at least 16 bytes, otherwise it is ignored and the sequence is not ended
					// here.
					if (response.Length >= (response[2] * 6) + 4)
					{
						int DTCcount = response[2];
						protocol = response[3];

						int position = 4;
						for (int i = 0; i < DTCcount; i++)
						{
							// Entry i starts at 4 + 6*i, and its first four bytes form the code
							// big-endian, so 00 00 12 34 gives 0x1234.
							code = (response[position + (6 * i)] << 24) | (response[position + (6 * i) + 1] << 16) | (response[position + (6 * i) + 2] << 8) | response[position + (6 * i) + 3];
							// The next two bytes give the status high byte first, so 00 08 gives
							// 8; codes are stored under keys DTC0, DTC1 and so on.
							ushort status = (ushort)(response[position + (6 * i) + 4] << 8);
							status |= response[position + (6 * i) + 5];
							DiagnosticTroubleCode DTC = new DiagnosticTroubleCode((uint)code, status, (DiagnosticTroubleCode.StateProtocol)protocol);
							Output.Data.Add("DTC" + i, DTC);
						}
						Output.Result = APRMISequenceResult.SequenceResult.RESULT_OK;
						EndSequence();
					}
					break;
				case 0x07:
					Log.Error("APRDTCSequence", "DTC clear confirmation received");
					Output.Result = APRMISequenceResult.SequenceResult.RESULT_OK;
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
			Log.Error("APRDTCSequence", "Connecting");
		}

		public void onConnectionFailed()
		{
			Log.Error("APRDTCSequence", "Connection failed");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence();
		}

		public void onConnected()
		{
			Log.Error("APRDTCSequence", "Connected");
		}

		public void onConnectionLost()
		{
			Log.Error("APRDTCSequence", "Connection Lost");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_LOST;
			EndSequence();
		}

		public void onDataSent(byte[] data)
		{
			Log.Error("APRDTCSequence", "Packet sent: " + ByteArrayToString(data));
		}

		public void onDataReceived(byte[] data)
		{
			Log.Error("APRDTCSequence", "Packet received: " + ByteArrayToString(data));
			// Packets with any other first byte are only logged.
			if(data[0] == 0x04)
			{
				ProcessResponseE4(data);
			}
		}

		public void onDataTimeOut()
		{
			Log.Error("APRDTCSequence", "Request timeout");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence();
		}

		public void StartSequence()
		{
			SendRequest();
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
