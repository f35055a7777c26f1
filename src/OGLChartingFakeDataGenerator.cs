/*
 * Every 100 ms, builds a random binary packet shaped by the memory map in GroupedParameters and
 * raises PacketGenerated, passing the bytes as the sender and an IncomingPacket that wraps the
 * same array. Byte 0 is 0xA8 and the running timestamp is inserted at offset 1. Each memory block
 * then gets two skipped bytes, followed by its parameters placed at offsets taken from their
 * address gaps. IncomingPacket only carries the array to handlers.
 */
using System;
using OpenTK.Graphics.ES20;
using System.Timers;
using OpenTK.Graphics;
using OpenTK.Platform;
using OpenTK;

namespace WelteLin
{	
	public class OGLChartingFakeDataGenerator : OGLChartingFakeDataInterface
	{
		private GroupedParameters Vars;
		private uint timePos = 0;
		
		public event EventHandler PacketGenerated;
		public event EventHandler DataGenerated;
		private Timer timer;

		Random r = new Random();

		public OGLChartingFakeDataGenerator(GroupedParameters vars)
		{
			Vars = vars;

			timePos = (uint)(r.Next(0, 2147483647)*2-1);

			timer = new Timer();
			timer.Interval = 100;
			timer.Elapsed += new ElapsedEventHandler(t_Elapsed);
			timer.Start();
		}

		protected void t_Elapsed(object sender, ElapsedEventArgs e)
		{
			byte[] p = GeneratePacket ();
			if (PacketGenerated != null)
				PacketGenerated (p, new IncomingPacket (p));
		}

		public void Stop()
		{
			timer.Stop ();
			timer.Dispose ();
		}

		byte[] GeneratePacket()
		{
			// Size is 5 header bytes, plus 2 bytes per block, plus each block's Length.
			int length = 5 + 2 * Vars.memoryMap.Count;
			foreach (GroupedMemory mem in Vars.memoryMap) 
				length += mem.Length;
			
			byte[] packet = new byte[length];
			int pos = 5;
			packet[0] = (byte)0xA8;

			// Steps the clock by 95 to 105 per packet, as r.Next(0, 11) - 5 spans -5..5.
			timePos += (uint)(100 + (r.Next(0, 11) - 5));
			ConvHlp.InsertIntoArray (ref packet, timePos, 1);


			for (int i = 0; i < Vars.memoryMap.Count; i++) 
			{
				GroupedMemory memblock = Vars.memoryMap [i];

				// Leaves two bytes before each block's values.
				pos += 2;
				for (int j = 0; j < memblock.Parameters.Count; j++) 
				{
					int byte_skip = 0;
					// The first parameter sits at the block start; each later one is placed after
					// the address gap from the previous parameter, so addresses must be ascending.
					if (j > 0) 
						byte_skip = (int)(memblock.Parameters [j].Address - memblock.Parameters [j - 1].Address);
					pos += byte_skip;

					// Lengths 1, 2 and 4 get random values in 0..29, 10..39 and 10..59; any other
					// length leaves its bytes zero.
					switch(TimeStampConvert.GetVarLength(memblock.Parameters[j]))
					{
					case 1:
						packet [pos] = (byte)r.Next(0, 30);
						break;
					case 2:
						ConvHlp.InsertIntoArray (ref packet, (ushort)r.Next(10, 40), pos);
						break;
					case 4:
						ConvHlp.InsertIntoArray (ref packet, (uint)r.Next(10, 60), pos);
						break;
					}
					// Only the last parameter's width is added, since earlier widths are covered
					// by the address gaps.
					if(j == memblock.Parameters.Count-1)
						pos += TimeStampConvert.GetVarLength(memblock.Parameters [j]);
				}
			}

			return packet;
		}
	}

	public class IncomingPacket : EventArgs
	{
		private byte[] packet;
		public IncomingPacket(byte[] Packet)
		{
			packet = Packet;
		}

		public byte[] Packet
		{
			get{ return packet; }
		}
	}

}
