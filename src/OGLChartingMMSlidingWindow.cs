/*
 * Stores chart samples in fixed-size blocks and can spill blocks to files. Each block holds one
 * array per parameter, with x values at even positions and y values at odd positions. AddValue
 * fills the current slot for each parameter. CommitData advances the slot, feeds an optional SQL
 * writer, and opens a new block after blockSize datapoints, raising PreloadStarted, PreloadEnded
 * and DataAdded. At draw time GetNumberOfDrawCalls picks the blocks overlapping the visible x
 * range and spills the others. GetData returns one picked block's array, reloading it from disk
 * when needed. Indices count floats, so each datapoint takes two.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

namespace WelteLin
{
	/// <summary>
	/// MinIndex and MaxIndex give the block's global float-index range. MinX and MaxX give the x
	/// range written, and are -1 until the first value arrives. Baked marks that a file copy
	/// exists.
	/// </summary>
	[Serializable]
	public class MemBlock 
	{
		public bool Unloaded = false;
		public float[][] Data = null;
		public int MinIndex = 0;
		public int MaxIndex = 0;
		public bool Baked;

		/// <summary>
		/// Marks the block as baked because callers write it to file before unloading.
		/// </summary>
		public void Unload()
		{
			Data = null;
			Unloaded = true;
			Baked = true;

			GC.Collect ();
		}

		public float MinX = -1;
		public float MaxX = -1;
	}

	public class OGLChartingMMSlidingWindow : OGLChartingMemoryManagerInterface
	{
		List<MemBlock> blocks = new List<MemBlock>();
		public MemBlock currBlock = null;

		public event EventHandler DataAdded;
		public event EventHandler PreloadStarted;
		public event EventHandler PreloadEnded;

		public int Datapoint = 0;
		private int dpInBlock;
		private int paramCount;
		private int blockSize;
		private int sessionid = -1;
		private string viewid = "-";

		public bool DumpMode = false;

		Action<long, double[]> sqlWriter;

		/// <summary>
		/// Extreme starting values let the first sample replace both bounds.
		/// </summary>
		public float MinY = 200000000;
		public float MaxY = -200000000;
		public float MaxTimestamp = -1;

		private const int FRAMES_TO_CONSIDER_UNUSED = 100;
		private const int BLOCKS_TO_KEEP_IN_RAM = 1;

		public int BlockCount
		{
			get{ return blocks.Count; }
		}

		/// <summary>
		/// This is the end of the last block's allocated range, not of the data written so far.
		/// </summary>
		public int MaxIndex
		{
			get { return blocks [blocks.Count - 1].MaxIndex; }
		}



		int v = -1;

		public OGLChartingMMSlidingWindow(int count, int size, int sesid, string vid)
		{
			paramCount = count;
			blockSize = size;
			MemBlock fb = NewBlock ();
			blocks.Add (fb);

			currBlock = fb;
			sessionid = sesid;
			viewid = vid;
		}

		/// <summary>
		/// Ranges are contiguous, so with blockSize 500 block 0 covers 0..999 and block 1 covers
		/// 1000..1999. Resetting dpInBlock here ties every call to a switch of the current block.
		/// </summary>
		MemBlock NewBlock()
		{
			MemBlock block = new MemBlock ();
			block.Data = new float[paramCount][];

			if (blocks.Count == 0) 
				block.MaxIndex = blockSize * 2 - 1;
			else 
			{
				block.MinIndex = blocks [blocks.Count - 1].MaxIndex + 1; ;
				block.MaxIndex = block.MinIndex + blockSize * 2 - 1;
			}
			for (int i = 0; i < block.Data.Length; i++) 
				block.Data [i] = new float[blockSize * 2];

			dpInBlock = 0;
			return block;
		}

		/// <summary>
		/// Each parameter must be set before CommitData; repeated calls overwrite the same slot,
		/// and MaxTimestamp only grows.
		/// </summary>
		public void AddValue(int param, PointF value)
		{
			if (currBlock.MinX == -1) 
				currBlock.MinX = value.X;
			currBlock.MaxX = value.X;

			currBlock.Data [param] [dpInBlock*2] = value.X;
			currBlock.Data [param] [dpInBlock*2+1] = value.Y;
			MinY = Math.Min (MinY, value.Y);
			MaxY = Math.Max (MaxY, value.Y);
			if (value.X > MaxTimestamp) 
				MaxTimestamp = value.X;
		}

		/// <summary>
		/// Outside DumpMode the SQL writer gets each committed datapoint: its number and the value
		/// of every parameter.
		/// </summary>
		public void CommitData()
		{
			// Reads the y values of the slot being committed, before dpInBlock moves on.
			if (!DumpMode && sqlWriter != null) {
				double[] values = new double[paramCount];
				for (int i = 0; i < paramCount; i++)
					values [i] = currBlock.Data [i] [dpInBlock*2+1];
				sqlWriter (Datapoint, values);
			}

			dpInBlock++;
			Datapoint++;

			if (dpInBlock == blockSize) 
			{
				if (PreloadStarted != null)
					PreloadStarted (this, EventArgs.Empty);

				MemBlock newb = NewBlock ();
				blocks.Add (newb);

				// In DumpMode each filled block leaves RAM at once, written first unless already
				// baked.
				if (DumpMode) {
					if (!currBlock.Baked)
						WriteBlock (currBlock);
					currBlock.Unload ();
				}

				currBlock = newb;

				if (PreloadEnded != null)
					PreloadEnded (this, EventArgs.Empty);
			}

			if (DataAdded != null)
				DataAdded (this, EventArgs.Empty);
		}

		/// <summary>
		/// Takes a global float index, so an even index gives x and an odd index gives y. Blocks
		/// are searched linearly, and an unloaded block is read back from disk first. It throws
		/// when no block covers the index, and in DumpMode it returns 0.
		/// </summary>
		public float GetValue(int param, int index)
		{
			for (int i = 0; i < blocks.Count; i++) 
			{
				MemBlock b = blocks [i];
				if (index >= b.MinIndex && index <= b.MaxIndex) {
					if (!DumpMode) {
						if (b.Unloaded)
							b = ReadBlock (b);
						return b.Data [param] [index - b.MinIndex];
					} else
						return 0;
				}
			}
			throw new NullReferenceException ();
		}

		/// <summary>
		/// Finds the block holding the x value, then scans param 0's x values pairwise. It returns
		/// the global index of the first x above value, or of the previous x when that one equals
		/// value. Datapoint*2, the end of the written data, is returned when fewer than two points
		/// exist, no block matches or the scan finds nothing.
		/// </summary>
		public int GetTimeIndexByValue(float value, bool greater)
		{
			if (Datapoint > 1) {
				int bi = GetBlockByValue (value);

				if (bi == -1)
					return Datapoint*2;

				for (int i = 2; i < blocks [bi].MaxIndex - blocks [bi].MinIndex; i += 2) {
					if (v == -1)
						v = i;
					if (greater) {
						if (GetValue (0, i + blocks [bi].MinIndex) > value) {
							if (GetValue (0, i - 2 + blocks [bi].MinIndex) < value)
								return i + blocks [bi].MinIndex;
							else if (GetValue (0, i - 2 + blocks [bi].MinIndex) >= value)
								return i - 2 + blocks [bi].MinIndex;
						}
					} else {
						if (GetValue (0, i + blocks [bi].MinIndex) > value) {
							if (GetValue (0, i - 2 + blocks [bi].MinIndex) < value)
								return i + blocks [bi].MinIndex;
							else if (GetValue (0, i - 2 + blocks [bi].MinIndex) >= value)
								return i - 2 + blocks [bi].MinIndex;
						}
					}
				}
			}

			return Datapoint*2;
		}

		/// <summary>
		/// A later block matches when value lies in the gap after the previous block or inside its
		/// own range, as long as its MaxX reaches value; otherwise the result is -1.
		/// </summary>
		private int GetBlockByValue(float value)
		{
			for (int i = 0; i < blocks.Count; i++) 
			{
				if (i == 0) {
					// A value before the first point is attributed to block 0.
					if (blocks [i].MaxX >= value)
						return i;
				} else {
					if (blocks [i - 1].MaxX < value && blocks [i].MinX >= value)
						if (blocks [i].MaxX >= value)
							return i;
					if (blocks [i].MinX <= value)
						if (blocks [i].MaxX >= value)
							return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The writer gets the datapoint number and the y value of every parameter.
		/// </summary>
		public void RegisterSQLWriter(Action<long, double[]> writer)
		{
			sqlWriter = writer;
		}

		public void UnregisterSQLWriter()
		{
			sqlWriter = null;
		}

		/// <summary>
		/// Drops every block and starts again from an empty first block. The list is replaced, not
		/// cleared, so a frame being drawn keeps the old one.
		/// </summary>
		public void ResetMemoryBucket()
		{
			blocks = new List<MemBlock> ();
			currBlock = NewBlock ();
			blocks.Add (currBlock);
			Datapoint = 0;
			MinY = 200000000;
			MaxY = -200000000;
			MaxTimestamp = -1;
		}

		/// <summary>
		/// Block indices chosen by the last GetNumberOfDrawCalls; GetData's drawcall indexes into
		/// this list, so the two must be called in that order for the same range.
		/// </summary>
		List<int> bakedBlocks = new List<int>();

		public int GetNumberOfDrawCalls(float minx, float maxx)
		{
			bakedBlocks.Clear ();
			for (int i = 0; i < blocks.Count; i++) 
			{
				MemBlock b = blocks [i];

				// A block is visible if either end of the range falls inside it or the range
				// covers it.
				if((minx >= b.MinX && minx <= b.MaxX) || (maxx >= b.MinX && maxx <= b.MaxX) || (minx <= b.MinX && maxx >= b.MaxX))
					bakedBlocks.Add(i);
			}

			// Hidden blocks other than the current one are written if needed and unloaded; nothing
			// is spilled here in DumpMode.
			for (int i = 0; i < blocks.Count; i++) 
			{
				if (!bakedBlocks.Contains (i))
					if (blocks [i] != currBlock && !DumpMode && !blocks[i].Unloaded) 
					{
						if (!blocks [i].Baked)
							WriteBlock (blocks [i]);
						blocks [i].Unload ();

					}
			}

			return bakedBlocks.Count;
		}

		/// <summary>
		/// Turns the x range into this block's datapoint offset (min) and the number of points to
		/// draw (max), capped by the points written. With blockSize 500, block MinIndex 1000,
		/// Datapoint 1200 and indices 1100..2400, r_max clips to 999, giving min 50 and max
		/// min(650, 450) = 450.
		/// </summary>
		public float[] GetData(ref float min, ref float max, int drawcall, int param)
		{
			float b_min = GetTimeIndexByValue (min, false);
			float b_max = GetTimeIndexByValue (max, true);

			MemBlock b = blocks [bakedBlocks[drawcall]];

			float r_min = b_min - b.MinIndex;
			float r_max = b_max - b.MinIndex;

			if (b_min <= b.MinIndex)
				r_min = 0;
			
			if (b_max >= b.MaxIndex)
				r_max = b.MaxIndex-b.MinIndex;

			min = r_min / 2;
			max = Math.Min(Datapoint - (b.MinIndex/2) - (int)r_min / 2, (int)(r_max / 2) - (int)(r_min / 2) + 1);

			if (b.Unloaded)
				b = ReadBlock (b);

			// ReadBlock refills the same MemBlock object, so indexing the list again returns the
			// loaded data.
			return blocks [bakedBlocks [drawcall]].Data [param];
		}

		#region Warning Unoptimized methods here

		/// <summary>
		/// The file name combines session id, block MinX and view id. The file holds the series
		/// count, then each series' length followed by its floats.
		/// </summary>
		void WriteBlock(MemBlock mem)
		{
			using (BinaryWriter writer = new BinaryWriter (File.Create (Path.Combine (StorageHelper.GetApplicationPath (), "session." + sessionid.ToString () + "." + mem.MinX + "." + viewid+".block")))) {
				writer.Write (mem.Data.Length);
				foreach (float[] series in mem.Data) {
					writer.Write (series.Length);
					foreach (float f in series)
						writer.Write (f);
				}
			}
		}

		/// <summary>
		/// Reads the WriteBlock layout back and marks the block loaded and baked.
		/// </summary>
		MemBlock ReadBlock(MemBlock mem)
		{
			FileStream fs = File.Open (Path.Combine (StorageHelper.GetApplicationPath (), "session." + sessionid.ToString () + "." + mem.MinX+ "."+ viewid + ".block"), FileMode.Open);
			BinaryReader reader = new BinaryReader (fs);
			float[][] data = new float[reader.ReadInt32 ()][];
			for (int i = 0; i < data.Length; i++) {
				data [i] = new float[reader.ReadInt32 ()];
				for (int j = 0; j < data [i].Length; j++)
					data [i] [j] = reader.ReadSingle ();
			}
			fs.Close ();

			mem.Unloaded = false;
			mem.Baked = true;
			mem.Data = data;

			return mem;

		}

		#endregion

	}


}
