// Stand-in for the TALDANO-MI Bluetooth dongle and the car: what the phone's Bluetooth sees (read from
// a description file, see dongle.xml) and the links to the one simulated dongle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace StandIn.Dongle
{
	public class DeviceEntry
	{
		public string Name, Address;
		public bool Paired;     // unpaired + InRange = found by a scan
		public bool InRange;
		public bool IsDongle;   // the name contains "TALDANO-MOBILE-"
	}

	public class DongleWorld
	{
		public bool BluetoothPresent;
		public bool BluetoothEnabled;
		public List<DeviceEntry> Devices = new List<DeviceEntry>();
		public SimulatedDongle Dongle;   // null when the description has none

		readonly List<DongleLink> links = new List<DongleLink>();

		public static DongleWorld Load(string path)
		{
			XElement root = XDocument.Load(path).Root;
			var w = new DongleWorld();
			XElement bt = root.Element("bluetooth");
			w.BluetoothPresent = bt == null || Bool(bt, "present", true);
			w.BluetoothEnabled = w.BluetoothPresent && (bt == null || Bool(bt, "enabled", true));
			foreach (XElement d in root.Elements("device"))
			{
				string name = (string)d.Attribute("name") ?? "";
				w.Devices.Add(new DeviceEntry {
					Name = name,
					Address = ((string)d.Attribute("address") ?? "").ToUpperInvariant(),
					Paired = Bool(d, "paired", false),
					InRange = Bool(d, "inrange", true),
					IsDongle = name.Contains("TALDANO-MOBILE-")
				});
			}
			XElement e = root.Element("dongle");
			if (e != null) w.Dongle = SimulatedDongle.FromXml(e);
			return w;
		}

		/// <summary>Opens an RFCOMM link to the device with this address.</summary>
		public DongleLink Connect(string address)
		{
			lock (links)
			{
				DeviceEntry dev = Devices.FirstOrDefault(d => string.Equals(d.Address, address, StringComparison.OrdinalIgnoreCase));
				if (!BluetoothEnabled) throw new IOException("Bluetooth is off");
				if (dev == null || !dev.IsDongle || Dongle == null) throw new IOException("read failed, socket might closed or timeout: no service at " + address);
				if (!dev.InRange || !Dongle.Powered) throw new IOException("read failed, socket might closed or timeout: " + address + " does not answer");
				dev.Paired = true;   // a first connection bonds the device, as Android does
				var link = new DongleLink(this, Dongle);
				links.Add(link);
				return link;
			}
		}

		/// <summary>Host command `dongle off`: the dongle loses power and every open link drops.</summary>
		public void PowerOff()
		{
			DongleLink[] open;
			lock (links)
			{
				if (Dongle != null) Dongle.Powered = false;
				open = links.ToArray();
				links.Clear();
			}
			foreach (DongleLink l in open) l.Drop();
		}

		/// <summary>Host command `dongle on`.</summary>
		public void PowerOn()
		{
			lock (links) if (Dongle != null) Dongle.Powered = true;
		}

		internal void Forget(DongleLink link)
		{
			lock (links) links.Remove(link);
		}

		internal static bool Bool(XElement e, string name, bool dflt)
		{
			string s = (string)e.Attribute(name);
			if (string.IsNullOrEmpty(s)) return dflt;
			s = s.Trim().ToLowerInvariant();
			return s == "true" || s == "on" || s == "yes" || s == "1";
		}

		internal static long Int(XElement e, string name, long dflt)
		{
			string s = (string)e.Attribute(name);
			if (string.IsNullOrEmpty(s)) return dflt;
			s = s.Trim();
			if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
				return long.Parse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			return long.Parse(s, CultureInfo.InvariantCulture);
		}

		internal static double Num(XElement e, string name, double dflt)
		{
			string s = (string)e.Attribute(name);
			if (string.IsNullOrEmpty(s)) return dflt;
			return double.Parse(s.Trim(), CultureInfo.InvariantCulture);
		}
	}
}
