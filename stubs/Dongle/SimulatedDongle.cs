// Stand-in for the TALDANO-MI Bluetooth dongle and the car: the state of the dongle and the car it is
// plugged into, and the answer to every request (shared/PROTOCOL.md), computed from that state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace StandIn.Dongle
{
	public enum DongleMode { App = 0, Bootloader = 1 }   // the value is the status reply's bootmode byte

	/// <summary>A value in ECU memory: offset + amplitude * sin(2 pi t / period), t in seconds since the stream start.</summary>
	public class Signal
	{
		public string Name;
		public uint Address;
		public string Type;        // SBYTE, UBYTE, SWORD, UWORD, FLOAT
		public bool BigEndian;
		public double Offset, Amplitude, Period;

		public int Length { get { return Type == "SBYTE" || Type == "UBYTE" ? 1 : Type == "SWORD" || Type == "UWORD" ? 2 : 4; } }

		public double Value(double t)
		{
			return Period == 0 ? Offset : Offset + Amplitude * Math.Sin(2 * Math.PI * t / Period);
		}

		/// <summary>The raw bytes as the app decodes them (LoggingConversion), integers rounded and clamped.</summary>
		public byte[] Bytes(double t)
		{
			double v = Value(t);
			byte[] b;
			switch (Type)
			{
				case "SBYTE": return new[] { (byte)(sbyte)Clamp(v, sbyte.MinValue, sbyte.MaxValue) };
				case "UBYTE": return new[] { (byte)Clamp(v, 0, 255) };
				case "SWORD": b = BitConverter.GetBytes((short)Clamp(v, short.MinValue, short.MaxValue)); break;
				case "UWORD": b = BitConverter.GetBytes((ushort)Clamp(v, 0, ushort.MaxValue)); break;
				default: b = BitConverter.GetBytes((float)v); break;
			}
			if (BigEndian) Array.Reverse(b);
			return b;
		}

		static double Clamp(double v, double min, double max)
		{
			return Math.Max(min, Math.Min(max, Math.Round(v)));
		}
	}

	public class SimulatedDongle
	{
		// The car
		public string Vin;
		public string Boxcode;
		public byte Protocol;            // 00 CCP, 01 KWP_TP20, 02 UDS_ISO
		public List<(uint Code, ushort Status)> Codes = new List<(uint Code, ushort Status)>();
		public List<Signal> Signals = new List<Signal>();
		public int ProgramCount;         // ECU programs (EMCS)
		public int CurrentProgram;
		public bool Security;

		// The dongle
		public string Version;
		public string BoundVin;          // the car it is bound to; null or empty: not bound
		public bool Bound { get { return !string.IsNullOrEmpty(BoundVin); } }
		public bool AtHome { get { return Bound && BoundVin == Vin; } }   // plugged into the car it is bound to
		public ushort BootloaderVersion;
		public ushort AppVersion;
		public DongleMode Mode;
		public byte LogInitStatus;       // what A8 00 answers: 00 session open, anything else failed
		public bool Powered = true;
		public int MissPacket = -1;      // an update data index the dongle misses once, as a radio loss would

		// The update under way (E5 00 / E5 01 / E5 02)
		public bool UpdateInitReceived;
		byte updArea;
		uint updSize, updCrc;
		ushort updVersion;
		byte[] image = new byte[0];
		int imageEnd;
		const int UpdatePacketSize = 200;

		internal static SimulatedDongle FromXml(XElement e)
		{
			var d = new SimulatedDongle {
				Vin = (string)e.Attribute("vin") ?? "",
				Boxcode = (string)e.Attribute("boxcode") ?? "",
				Protocol = (byte)DongleWorld.Int(e, "protocol", 1),
				Version = (string)e.Attribute("version") ?? "",
				BoundVin = (string)e.Attribute("boundto"),
				LogInitStatus = (byte)DongleWorld.Int(e, "loginit", 0)
			};
			XElement f = e.Element("firmware");
			if (f != null)
			{
				d.BootloaderVersion = (ushort)DongleWorld.Int(f, "bootloader", 0);
				d.AppVersion = (ushort)DongleWorld.Int(f, "app", 0);
				d.Mode = ((string)f.Attribute("mode") ?? "app").Trim().ToLowerInvariant() == "bootloader" ? DongleMode.Bootloader : DongleMode.App;
			}
			XElement m = e.Element("emcs");
			if (m != null)
			{
				d.ProgramCount = (int)DongleWorld.Int(m, "programs", 0);
				d.CurrentProgram = (int)DongleWorld.Int(m, "current", 0);
				d.Security = DongleWorld.Bool(m, "security", false);
			}
			foreach (XElement c in e.Elements("fault"))
				d.Codes.Add(((uint)DongleWorld.Int(c, "code", 0), (ushort)DongleWorld.Int(c, "status", 0)));
			foreach (XElement s in e.Elements("signal"))
				d.Signals.Add(new Signal {
					Name = (string)s.Attribute("name") ?? "",
					Address = (uint)DongleWorld.Int(s, "address", 0),
					Type = ((string)s.Attribute("type") ?? "UBYTE").Trim().ToUpperInvariant(),
					BigEndian = ((string)s.Attribute("order") ?? "big").Trim().ToLowerInvariant() == "big",
					Offset = DongleWorld.Num(s, "offset", 0),
					Amplitude = DongleWorld.Num(s, "amplitude", 0),
					Period = DongleWorld.Num(s, "period", 0)
				});
			return d;
		}

		/// <summary>ECU memory at time t (seconds since the stream start); bytes no signal covers read 0.</summary>
		public byte[] ReadMemory(uint address, int length, double t)
		{
			var mem = new byte[length];
			foreach (Signal s in Signals)
			{
				byte[] b = s.Bytes(t);
				for (int i = 0; i < b.Length; i++)
				{
					long at = (long)s.Address + i - address;
					if (at >= 0 && at < length) mem[at] = b[i];
				}
			}
			return mem;
		}

		/// <summary>The update status byte: 10 normal app running, 11 bootloader awaiting init, 12 awaiting data.</summary>
		public byte AckStatus
		{
			get { return Mode == DongleMode.App ? (byte)0x10 : UpdateInitReceived ? (byte)0x12 : (byte)0x11; }
		}

		/// <summary>The replies (payloads) to one request. Logging requests act on the link they came over.</summary>
		internal List<byte[]> Answer(byte[] rq, DongleLink link)
		{
			var replies = new List<byte[]>();
			if (rq.Length < 2) return replies;
			lock (this)
			{
				// The bootloader answers the info, binding and update requests; logging and EMCS need the app.
				if (Mode == DongleMode.Bootloader && (rq[0] == 0xA8 || rq[0] == 0xE9)) return replies;
				switch (rq[0])
				{
					case 0xE4: AnswerInfo(rq, replies); break;
					case 0xE6:
						if (rq[1] == 0x00) replies.Add(new byte[] { 0x06, 0x00, (byte)(Bound ? 1 : 0), (byte)(AtHome ? 1 : 0) });
						else if (rq[1] == 0x01) BoundVin = Vin;
						break;
					case 0xE5: AnswerUpdate(rq, replies); break;
					case 0xA8: AnswerLogging(rq, replies, link); break;
					case 0xE9: AnswerEmcs(rq, replies); break;
				}
			}
			return replies;
		}

		void AnswerInfo(byte[] rq, List<byte[]> replies)
		{
			switch (rq[1])
			{
				case 0x04:
					replies.Add(Concat(new byte[] { 0x04, 0x04 }, Encoding.ASCII.GetBytes(Vin)));
					break;
				case 0x05:
					if (rq.Length < 3) break;
					if (rq[2] == 0x01)
						replies.Add(Concat(new byte[] { 0x04, 0x05, 0x01 }, Encoding.ASCII.GetBytes(Boxcode), new[] { Protocol }));
					else if (rq[2] == 0x02)
						replies.Add(Concat(new byte[] { 0x04, 0x05, 0x02 }, Encoding.ASCII.GetBytes(Version)));
					break;
				case 0x06:
					var r = new List<byte> { 0x04, 0x06, (byte)Codes.Count, Protocol };
					foreach (var c in Codes)
						r.AddRange(new[] { (byte)(c.Code >> 24), (byte)(c.Code >> 16), (byte)(c.Code >> 8), (byte)c.Code,
						                   (byte)(c.Status >> 8), (byte)c.Status });
					replies.Add(r.ToArray());
					break;
				case 0x07:
					Codes.Clear();
					replies.Add(new byte[] { 0x04, 0x07 });
					break;
			}
		}

		void AnswerUpdate(byte[] rq, List<byte[]> replies)
		{
			switch (rq[1])
			{
				case 0x03:   // status
					replies.Add(new byte[] { 0x05, 0x06, AckStatus, 0x00, 0x00, (byte)Mode,
						(byte)BootloaderVersion, (byte)(BootloaderVersion >> 8), (byte)AppVersion, (byte)(AppVersion >> 8) });
					break;
				case 0x04:   // 20: reboot into the bootloader, 21: start the app
					if (rq.Length < 3) break;
					if (rq[2] == 0x20) { Mode = DongleMode.Bootloader; UpdateInitReceived = false; }
					else if (rq[2] == 0x21) Mode = DongleMode.App;
					break;
				case 0x00:   // init: area size(4) crc(4) version(2), little-endian
					if (rq.Length < 13) break;
					updArea = rq[2];
					updSize = BitConverter.ToUInt32(rq, 3);
					updCrc = BitConverter.ToUInt32(rq, 7);
					updVersion = BitConverter.ToUInt16(rq, 11);
					image = new byte[0];
					imageEnd = 0;
					UpdateInitReceived = true;
					break;
				case 0x01:   // data: index(2) then up to 200 bytes, stored at index * 200
					if (rq.Length < 4) break;
					int index = rq[2] | rq[3] << 8;
					if (index == MissPacket) { MissPacket = -1; break; }
					int at = index * UpdatePacketSize, n = rq.Length - 4;
					if (image.Length < at + n) Array.Resize(ref image, at + n);
					Array.Copy(rq, 4, image, at, n);
					imageEnd = Math.Max(imageEnd, at + n);
					if (index % 10 == 9) replies.Add(new byte[] { 0x05, 0x06, 0x10, rq[2], rq[3] });
					break;
				case 0x02:   // end: verify and keep
					if (!UpdateInitReceived)
						break;                                               // nothing announced, nothing to verify
					if (imageEnd != updSize)
						replies.Add(new byte[] { 0xE5, 0x05, 0x02 });        // SizeMismatch
					else if (Crc32(image, imageEnd) != updCrc)
						replies.Add(new byte[] { 0xE5, 0x05, 0x01 });        // CRCMismatch
					else
					{
						if (updArea == 0) BootloaderVersion = updVersion;
						else { AppVersion = updVersion; Mode = DongleMode.App; }   // the bootloader starts the new app
						replies.Add(new byte[] { 0x05, 0x06, 0x16 });
					}
					UpdateInitReceived = false;
					break;
			}
		}

		void AnswerLogging(byte[] rq, List<byte[]> replies, DongleLink link)
		{
			switch (rq[1])
			{
				case 0x00: replies.Add(new byte[] { 0x08, 0x00, LogInitStatus }); break;
				case 0x01:
				case 0x02: link.ClearBlocks(); break;
				case 0x04:
					if (rq.Length < 9) break;
					link.DefineBlock(rq[2], BitConverter.ToUInt32(rq, 3), rq[7], rq[8]);
					break;
				case 0x03:
					if (rq.Length < 3) break;
					if (rq[2] == 0x01) link.StartStream(); else link.StopStream();
					break;
			}
		}

		void AnswerEmcs(byte[] rq, List<byte[]> replies)
		{
			switch (rq[1])
			{
				case 0x02:
					if (rq.Length > 2 && rq[2] < ProgramCount) CurrentProgram = rq[2];
					goto case 0x01;
				case 0x01: replies.Add(new byte[] { 0x09, 0x01, (byte)CurrentProgram }); break;
				case 0x04:
					if (rq.Length > 2) Security = rq[2] != 0;
					goto case 0x03;
				case 0x03: replies.Add(new byte[] { 0x09, 0x03, (byte)(Security ? 1 : 0) }); break;
			}
		}

		/// <summary>CRC-32 (IEEE 802.3 / zlib: reflected polynomial EDB88320, init and final xor FFFFFFFF).</summary>
		public static uint Crc32(byte[] data, int length)
		{
			uint crc = 0xFFFFFFFF;
			for (int i = 0; i < length; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}

		static byte[] Concat(params byte[][] parts)
		{
			return parts.SelectMany(p => p).ToArray();
		}
	}
}
