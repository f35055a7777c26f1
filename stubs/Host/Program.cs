// Stand-in for the phone's launcher: starts the app (TALDANO.dll beside this exe) under the Android host stand-in and feeds it commands from stdin.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace StandIn.Host
{
	static class Program
	{
		static int Main(string[] args)
		{
			string data = null, dongle = null, app = null;
			for (int i = 0; i < args.Length; i++) {
				switch (args[i]) {
				case "--data":
					data = args[++i];
					break;
				case "--dongle":
					dongle = args[++i];
					break;
				case "--app":
					app = args[++i];
					break;
				default:
					Console.Error.WriteLine("usage: Host.exe [--data DIR] [--dongle FILE] [--app PATH]");
					return 2;
				}
			}
			if (app == null)
				app = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TALDANO.dll");
			if (data == null)
				data = Path.Combine(Path.GetTempPath(), "taldano-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6));

			var host = AndroidHost.Start(app, data, dongle, Console.Out);

			// Lines are read on their own thread so the end of the app's last activity ends the host too.
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() => {
				string l;
				while ((l = Console.In.ReadLine()) != null)
					lines.Add(l);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			while (!host.Finished) {
				string line;
				if (lines.TryTake(out line, 100)) {
					if (line.Trim() == "quit")
						break;
					host.Run(line);
				} else if (lines.IsCompleted)
					break;
			}
			host.Stop();
			return 0;
		}
	}
}
