using System;

namespace WelteLin
{
	/// <summary>
	/// One fault code as the dongle reports it: the code, its status and the protocol the car
	/// talks, which together with the code picks the definition.
	/// </summary>
	public class DiagnosticTroubleCode
	{
		/// <summary>
		/// Values follow the protocol byte of the dongle's replies: 00 CCP, 01 KWP_TP20, 02 UDS_ISO.
		/// </summary>
		public enum StateProtocol {CCP = 0, KWP_TP20 = 1, UDS_ISO = 2};

		public uint Code { get; set; }
		public ushort Status { get; set; }
		public StateProtocol Protocol { get; set; }

		public DiagnosticTroubleCode(uint code, ushort status, StateProtocol protocol)
		{
			Code = code;
			Status = status;
			Protocol = protocol;
		}
	}
}
