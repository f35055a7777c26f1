using System;
using System.Timers;
using Android.Util;

namespace WelteLin
{
	/// <summary>
	/// Keeps track of the ECU's current program and security state. While the dongle is online the
	/// current program is polled (E9 01) every two seconds; the replies, packets starting 09, come
	/// in through HandleonIncomingPacket and update the EMCS tab and the Home readouts.
	/// </summary>
	public class EMCSConfiguration
	{
		APRMIWrapper Interface;
		MainActivity Parent;
		Timer poll;

		/// <summary>
		/// Position of the program the ECU runs, -1 until the ECU has said.
		/// </summary>
		public int CurrentProgram = -1;

		/// <summary>
		/// Security state as the ECU reports it: 1 on, 0 off, -1 not known yet.
		/// </summary>
		public int Security = -1;

		public EMCSConfiguration(APRMIWrapper mi, MainActivity parent)
		{
			Interface = mi;
			Parent = parent;
		}

		public void HandleonDeviceOnline()
		{
			Log.Error("EMCS", "Device online");
			StopPoll();
			poll = new Timer(2000);
			poll.AutoReset = true;
			poll.Elapsed += (sender, e) =>
			{
				Interface.SendData(new byte[] { 0xE9, 0x01 });
			};
			poll.Start();
			Interface.SendData(new byte[] { 0xE9, 0x01 });
			Interface.SendData(new byte[] { 0xE9, 0x03 });
		}

		public void HandleonDeviceDisconnected()
		{
			Log.Error("EMCS", "Device disconnected");
			StopCurrentProgramPoll();
		}

		/// <summary>
		/// Stops the poll and forgets the ECU's state, so the readouts say the ECU is offline.
		/// </summary>
		public void StopCurrentProgramPoll()
		{
			StopPoll();
			CurrentProgram = -1;
			Security = -1;
			Parent.hometab.SetEMCSText("ECU OFFLINE", "");
			Parent.emcstab.UpdateUI();
		}

		void StopPoll()
		{
			if (poll != null)
			{
				poll.Stop();
				poll.Dispose();
				poll = null;
			}
		}

		/// <summary>
		/// 09 01 position gives the current program, 09 03 state the security state. The tab is
		/// redrawn only when something changed and it is showing.
		/// </summary>
		public void HandleonIncomingPacket(byte[] data)
		{
			bool changed = false;
			switch (data[1])
			{
				case 0x01:
					changed = (CurrentProgram != data[2]);
					CurrentProgram = data[2];
					break;
				case 0x03:
					changed = (Security != data[2]);
					Security = data[2];
					break;
			}
			if (changed)
			{
				UpdateReadouts();
				if (Parent.emcstab.Selected)
					Parent.emcstab.UpdateUI();
			}
		}

		/// <summary>
		/// Home shows the current program's name and the security state.
		/// </summary>
		public void UpdateReadouts()
		{
			if (CurrentProgram < 0)
				return;
			string name = Parent.emcstab.GetProgramName(CurrentProgram);
			if (name == null)
				name = "PROGRAM " + (CurrentProgram + 1).ToString();
			string sec = "";
			if (Security == 1)
				sec = "SECURITY ON";
			else if (Security == 0)
				sec = "SECURITY OFF";
			Parent.hometab.SetEMCSText(name, sec);
		}

		public void SwitchProgram(int position)
		{
			Interface.SendData(new byte[] { 0xE9, 0x02, (byte)position });
		}

		public void SetSecurity(bool on)
		{
			Interface.SendData(new byte[] { 0xE9, 0x04, (byte)(on ? 0x01 : 0x00) });
		}
	}
}
