/*
 * Runs the connect-and-identify handshake: StartSequence connects to the device set by
 * SetDeviceData, and onConnected resets stage to 0 and sends the first request. Each reply
 * starting with 0x04 is parsed by ProcessResponseE4, which stores a value in Output, advances
 * stage and calls DoFSMCycle to send the next request, so the VIN, boxcode, version and binding
 * queries go out one at a time. The binding reply, starting with 0x06, finishes with RESULT_OK;
 * connection failure, lost link or timeout end it with a failure result instead.
 */
using System;
using System.Text;
using Android.OS;
using Android.Util;
using Android.Content;

namespace WelteLin
{
	public class TALDANOConnectionSequence : APRMISequenceInterface
	{
		APRMIWrapper Interface;
		APRMISequenceResult Output = new APRMISequenceResult("Connection");
		string Device;
		/// <summary>
		/// Index of the pending request: 0 VIN, 1 boxcode, 2 version, 3 binding; EndSequence sets
		/// it to -1 so DoFSMCycle sends nothing more.
		/// </summary>
		int stage;

		byte[] packet2 = new byte[2];
		byte[] packet3 = new byte[3];

		public event SequenceComplete onSequenceComplete;

		public TALDANOConnectionSequence(APRMIWrapper mi)
		{
			Interface = mi;
		}

		void DoFSMCycle()
		{
			switch(stage)
			{
				case 0:
					Log.Error("TALDANOConnectionSequence", "VIN request");
					packet2 [0] = 0xE4;
					packet2 [1] = 0x04;
					Interface.SendDataWithResponse(packet2, 3000);
					break;
				case 1:
					Log.Error("TALDANOConnectionSequence", "Boxcode request");
					packet3 [0] = 0xE4;
					packet3 [1] = 0x05;
					packet3 [2] = 0x01;
					Interface.SendDataWithResponse(packet3, 3000);
					break;
				case 2:
					Log.Error("TALDANOConnectionSequence", "Version request");
					packet3 [0] = 0xE4;
					packet3 [1] = 0x05;
					packet3 [2] = 0x02;
					Interface.SendDataWithResponse(packet3, 3000);
					break;
				case 3:
					Log.Error("TALDANOConnectionSequence", "Binding request");
					packet2 [0] = 0xE6;
					packet2 [1] = 0x00;
					Interface.SendDataWithResponse(packet2, 3000);
					break;
			default:
				break;
			}
		}

		void ProcessResponseE4(byte[] response)
		{
			byte temp = response[1];
			switch(temp)
			{
				case 0x04:
					Log.Error("TALDANOConnectionSequence", "VIN received");
					// Text starts after the two header bytes, and only its first 17 characters are
					// kept.
					Output.Data.Add("VIN", System.Text.Encoding.ASCII.GetString(response, 2, response.Length - 2).Substring(0, 17));
					stage++;
					break;
				case 0x05:
					temp = response[2];
					switch(temp)
					{
						case 0x01:
							Log.Error("TALDANOConnectionSequence", "Boxcode received");
							// Boxcode text runs from byte 3 up to but not including the last byte,
							// which instead selects the protocol name below.
							Output.Data.Add("Boxcode", System.Text.Encoding.ASCII.GetString(response, 3, response.Length - 4).Trim());
							temp = response[response.Length - 1];
							switch(temp)
							{
								case 0x00:
									Output.Data.Add("Protocol", "CCP");
									break;
								case 0x01:
									Output.Data.Add("Protocol", "KWP_TP20");
									break;
								case 0x02:
									Output.Data.Add("Protocol", "UDS_ISO");
									break;
								default:
									Output.Data.Add("Protocol", "NONE");
									break;
							}
							break;
						case 0x02:
							Log.Error("TALDANOConnectionSequence", "Version received");
							// Version text takes everything from byte 3 to the end of the packet.
							Output.Data.Add("Version", System.Text.Encoding.ASCII.GetString(response, 3, response.Length - 3));
							break;
					}
					// Runs for any 0x05 reply, even with an unknown third byte, so the sequence
					// still moves on.
					stage++;
					break;
				// An unknown second byte leaves stage unchanged, so the DoFSMCycle call below
				// sends the current request again.
				default:
					break;
			}
			DoFSMCycle();
		}

		void ProcessResponseE6(byte[] response)
		{
			byte temp = response[1];
			switch (temp) {
				case 0x00:
					Log.Error("TALDANOConnectionSequence", "Binding received");
					// Only the value 1 counts as true; any other byte is stored as False.
					if (response[2] == 1)
						Output.Data.Add("Bound", "True");
					else
						Output.Data.Add("Bound", "False");
					if (response[3] == 1)
						Output.Data.Add("AtHome", "True");
					else
						Output.Data.Add("AtHome", "False");
					stage++;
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
			Log.Error("TALDANOConnectionSequence", "Connecting");
		}

		public void onConnectionFailed()
		{
			Log.Error("TALDANOConnectionSequence", "Connection failed");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence();
		}

		public void onConnected()
		{
			Log.Error("TALDANOConnectionSequence", "Connected");
			stage = 0;
			DoFSMCycle();
		}

		public void onConnectionLost()
		{
			Log.Error("TALDANOConnectionSequence", "Connection Lost");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_LOST;
			EndSequence();
		}

		public void onDataSent(byte[] data)
		{
			Log.Error("TALDANOConnectionSequence", "Packet sent: " + ByteArrayToString(data));
		}

		public void onDataReceived(byte[] data)
		{
			Log.Error("TALDANOConnectionSequence", "Packet received: " + ByteArrayToString(data));
			if(data[0] == 0x04)
			{
				ProcessResponseE4(data);
			}
			if(data[0] == 0x06)
			{
				ProcessResponseE6(data);
			}
		}

		public void onDataTimeOut()
		{
			Log.Error("TALDANOConnectionSequence", "Request timeout");
			Output.Result = APRMISequenceResult.SequenceResult.RESULT_FAIL;
			EndSequence();
		}

		public void StartSequence()
		{
			// Device must be set through SetDeviceData beforehand, since it is passed to Connect
			// here.
			Interface.Connect(Device);
		}

		public void EndSequence()
		{
			stage = -1;
			Interface.EndSequence();
			if (onSequenceComplete != null)
			{
				onSequenceComplete(Output);
			}
		}
	}
}
