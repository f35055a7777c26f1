// Stand-in for the TALDANO-MI Bluetooth dongle and the car: one RFCOMM connection to the dongle. Takes
// the app's frames (FE len_lo len_hi payload FE checksum, FE in the payload doubled, len and checksum
// over the plain payload, as APRMI.SendPacket builds them), queues the framed replies for Read, and runs
// the logging stream.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace StandIn.Dongle
{
	public class DongleLink
	{
		const int LatencyMs = 20;   // radio and dongle turnaround before a reply can be read

		readonly DongleWorld world;
		readonly SimulatedDongle dongle;
		readonly object gate = new object();
		readonly Queue<Chunk> incoming = new Queue<Chunk>();
		bool closed;
		static readonly Stopwatch clock = Stopwatch.StartNew();

		class Chunk { public byte[] Data; public int Pos; public long Due; }

		internal DongleLink(DongleWorld world, SimulatedDongle dongle)
		{
			this.world = world;
			this.dongle = dongle;
		}

		/// <summary>Blocks until bytes arrive; throws IOException once the link is closed or dropped.</summary>
		public int Read(byte[] buffer, int offset, int count)
		{
			lock (gate)
			{
				while (true)
				{
					if (closed) throw new IOException("bt socket closed, read return: -1");
					if (incoming.Count > 0)
					{
						long wait = incoming.Peek().Due - clock.ElapsedMilliseconds;
						if (wait <= 0) break;
						Monitor.Wait(gate, (int)wait);
					}
					else Monitor.Wait(gate);
				}
				int n = 0;
				while (n < count && incoming.Count > 0 && incoming.Peek().Due <= clock.ElapsedMilliseconds)
				{
					Chunk c = incoming.Peek();
					int k = Math.Min(count - n, c.Data.Length - c.Pos);
					Array.Copy(c.Data, c.Pos, buffer, offset + n, k);
					c.Pos += k;
					n += k;
					if (c.Pos == c.Data.Length) incoming.Dequeue();
				}
				return n;
			}
		}

		/// <summary>The app's bytes; every complete frame is answered, the replies queued for Read.</summary>
		public void Write(byte[] buffer, int offset, int count)
		{
			lock (parserGate)
			{
				lock (gate) if (closed) throw new IOException("Broken pipe");
				for (int i = 0; i < count; i++)
				{
					byte[] request = Feed(buffer[offset + i]);
					if (request == null) continue;
					foreach (byte[] reply in dongle.Answer(request, this))
						Enqueue(Frame(reply), LatencyMs);
				}
			}
		}

		/// <summary>Closes the link; a blocked Read ends with IOException.</summary>
		public void Close()
		{
			Drop();
			world.Forget(this);
		}

		internal void Drop()
		{
			lock (gate)
			{
				closed = true;
				streaming = false;
				Monitor.PulseAll(gate);
			}
		}

		void Enqueue(byte[] data, int delayMs)
		{
			lock (gate)
			{
				if (closed) return;
				incoming.Enqueue(new Chunk { Data = data, Due = clock.ElapsedMilliseconds + delayMs });
				Monitor.PulseAll(gate);
			}
		}

		/// <summary>A reply framed exactly as APRMI.SendPacket frames a request.</summary>
		public static byte[] Frame(byte[] payload)
		{
			var f = new List<byte> { 0xFE, (byte)payload.Length, (byte)(payload.Length >> 8) };
			byte sum = 0;
			foreach (byte b in payload)
			{
				sum += b;
				if (b == 0xFE) f.Add(0xFE);
				f.Add(b);
			}
			f.Add(0xFE);
			f.Add(sum);
			return f.ToArray();
		}

		// Request parser; keeps its state across Write calls.
		readonly object parserGate = new object();
		int state, length;   // 0 idle, 1 len_lo, 2 len_hi, 3 payload, 4 after an FE in the payload, 5 end FE, 6 checksum
		List<byte> payload = new List<byte>();

		byte[] Feed(byte b)
		{
			switch (state)
			{
				case 0: if (b == 0xFE) state = 1; break;
				case 1: length = b; state = 2; break;
				case 2:
					length |= b << 8;
					payload.Clear();
					state = length == 0 ? 5 : 3;
					break;
				case 3:
					if (b == 0xFE) { state = 4; break; }
					payload.Add(b);
					if (payload.Count == length) state = 5;
					break;
				case 4:
					if (b != 0xFE) { state = 0; break; }   // a lone FE: not a frame
					payload.Add(b);
					state = payload.Count == length ? 5 : 3;
					break;
				case 5: state = b == 0xFE ? 6 : 0; break;
				case 6:
					state = 0;
					byte sum = 0;
					foreach (byte p in payload) sum += p;
					if (sum == b) return payload.ToArray();
					break;
			}
			return null;
		}

		// Logging: memory blocks by index, and the stream.
		class Block { public uint Address; public int Length; public int Rate; }
		readonly SortedDictionary<byte, Block> blocks = new SortedDictionary<byte, Block>();
		bool streaming;
		int streamRun;

		internal void ClearBlocks()
		{
			lock (gate) blocks.Clear();
		}

		internal void DefineBlock(byte index, uint address, byte length, byte rate)
		{
			lock (gate) blocks[index] = new Block { Address = address, Length = length, Rate = rate };
		}

		internal void StartStream()
		{
			int run;
			lock (gate)
			{
				if (closed) return;
				streaming = true;
				run = ++streamRun;
			}
			new Thread(() => Stream(run)) { IsBackground = true, Name = "dongle stream" }.Start();
		}

		internal void StopStream()
		{
			lock (gate)
			{
				streaming = false;
				Monitor.PulseAll(gate);
			}
		}

		/// <summary>Every `rate` ms (the smallest of the blocks'): A8 timestamp(4, LE, ms since the start),
		/// then per block in index order: index, 00, `length` bytes of memory from `address`.</summary>
		void Stream(int run)
		{
			long start = clock.ElapsedMilliseconds, next = start;
			while (true)
			{
				KeyValuePair<byte, Block>[] defs;
				lock (gate)
				{
					int rate = blocks.Count == 0 ? 100 : Math.Max(1, blocks.Values.Min(x => x.Rate));
					next += rate;
					while (streaming && run == streamRun && clock.ElapsedMilliseconds < next)
						Monitor.Wait(gate, (int)Math.Max(1, next - clock.ElapsedMilliseconds));
					if (!streaming || run != streamRun) return;
					defs = blocks.ToArray();
				}
				uint ms = (uint)(clock.ElapsedMilliseconds - start);
				var p = new List<byte> { 0xA8 };
				p.AddRange(BitConverter.GetBytes(ms));
				lock (dongle)
					foreach (var d in defs)
					{
						p.Add(d.Key);
						p.Add(0x00);
						p.AddRange(dongle.ReadMemory(d.Value.Address, d.Value.Length, ms / 1000.0));
					}
				Enqueue(Frame(p.ToArray()), 0);
			}
		}
	}
}
