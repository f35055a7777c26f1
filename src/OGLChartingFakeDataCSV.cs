/*
 * Replays a CSV asset as a stream of float samples. The constructor opens the asset, skips its
 * header row and starts a 100 ms timer. On each tick the next row is converted and raised through
 * DataGenerated, with the float array passed as the sender. When the rows run out, the asset is
 * reopened and replay continues from the first data row. Stop halts the timer and closes the
 * reader.
 */
using System;
using OpenTK.Graphics.ES20;
using System.Timers;
using OpenTK.Graphics;
using OpenTK.Platform;
using System.IO;
using OpenTK;
using Android.Content.Res;

namespace WelteLin
{	
	public class OGLChartingFakeDataCSV : OGLChartingFakeDataInterface
	{
		private GroupedParameters Vars;
		private uint timePos = 0;
		string csv = "/assets/session.demo.csv";

		public event EventHandler PacketGenerated;
		public event EventHandler DataGenerated;
		private Timer timer;

		Random r = new Random();
		private Stream fs;
		private StreamReader file;
		private AssetManager assetManager;

		public OGLChartingFakeDataCSV (GroupedParameters vars, AssetManager assets)
		{
			assetManager = assets;
			fs = assets.Open ("session.demo.csv"); 
			file = new StreamReader (fs);
			// Skips the header row so the first tick reads data.
			file.ReadLine ();

			timePos = 0;
			timer = new Timer();
			timer.Interval = 100;
			timer.Elapsed += new ElapsedEventHandler(t_Elapsed);
			timer.Start();
		}

		protected void t_Elapsed(object sender, ElapsedEventArgs e)
		{
			float[] p = GeneratePacket ();
			if (DataGenerated != null)
				DataGenerated (p, EventArgs.Empty);
		}

		public void Stop()
		{
			timer.Stop ();
			timer.Dispose ();
			file.Close ();
		}

		float[] GeneratePacket()
		{
			string line;
			if ((line = file.ReadLine ()) == null) {
				file.Close ();
				fs = assetManager.Open ("session.demo.csv");
				file = new StreamReader (fs);
				// Skips the header again after rewinding to the start of the asset.
				file.ReadLine ();
				line = file.ReadLine ();
			}

			string[] data = line.Split (',');
			// Slot 0 gets the synthetic time instead of column 0, and the loop stops before the
			// extra last slot, which stays 0; a row "a,1.5,2" yields [time, 1.5, 2, 0].
			float[] converted = new float[data.Length + 1];

			// r.Next(0, 11) gives 0..10, so each row advances the clock by 95 to 105.
			timePos += (uint)(100 + (r.Next(0, 11) - 5));
			converted [0] = Convert.ToSingle (timePos);
			for (int i = 1; i < data.Length; i++)
				converted [i] = Convert.ToSingle (data [i], System.Globalization.CultureInfo.InvariantCulture);
			
			return converted;
		}

	}

}
