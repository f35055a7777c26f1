using System;
using System.IO;
using System.Net;
using System.Text;
using StandIn.Host;
using StandIn.Web;
using WelteLin;

namespace TaldanoTests
{
	/// <summary>
	/// The app started on the host stand-in with a fresh data folder, optionally with a dongle
	/// description and the web stand-in in-process behind the proxy setting.
	/// </summary>
	public sealed class TestApp : IDisposable
	{
		public static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
		readonly StringBuilder output = new StringBuilder();
		public readonly string DataDir;
		public readonly string WebData;
		public AndroidHost Host;
		public WebServer Web;

		/// <summary>dongle: a description under stubs/Dongle ("dongle.xml", "descriptions/unbound.xml"), or null;
		/// data: the phone's data folder of an earlier run (a restart), or null for a new one.</summary>
		public TestApp(string dongle = null, bool web = true, bool start = true, string data = null)
		{
			DataDir = data ?? NewDir();
			WebData = NewDir();
			CopyDir(Path.Combine(BinDir, "data"), WebData);
			if (web)
				StartWeb();
			else
				WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
			if (start)
				Host = AndroidHost.Start(Path.Combine(BinDir, "TALDANO.dll"), DataDir, dongle == null ? null : Path.Combine(BinDir, dongle), new Writer(output));
			if (Host != null)
				Main = (MainActivity)Host.TopActivity;
		}

		public void StartWeb()
		{
			Web = new WebServer(WebData);
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Web.Start(0));
		}

		/// <summary>The web data's firmware offers no update, so a connect runs on without the "Hardware update" dialog.</summary>
		public void NoFirmwareUpdate()
		{
			var f = Path.Combine(WebData, "firmware.xml");
			File.WriteAllText(f, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(f), "(bootloader|app) version=\"[^\"]*\"", "$1 version=\"0\""));
		}

		public void StopWeb()
		{
			Web.Stop();
			Web = null;
		}

		/// <summary>The launcher activity, as the host started it.</summary>
		public MainActivity Main;

		/// <summary>Runs host commands and returns what they printed.</summary>
		public string Run(params string[] commands)
		{
			int start;
			lock (output)
				start = output.Length;
			foreach (var c in commands)
				Host.Run(c);
			lock (output)
				return output.ToString(start, output.Length - start);
		}

		public string Output
		{
			get { lock (output) return output.ToString(); }
		}

		/// <summary>Waits until the output holds text.</summary>
		public bool WaitForOutput(string text, double seconds)
		{
			return Host.WaitFor(() => Output.Contains(text), seconds);
		}

		/// <summary>Prints the screen until it holds text; returns the last screen.</summary>
		public string WaitForScreen(string text, double seconds)
		{
			var end = DateTime.UtcNow.AddSeconds(seconds);
			string screen;
			while (!(screen = Run("screen")).Contains(text) && DateTime.UtcNow < end)
				System.Threading.Thread.Sleep(200);
			return screen;
		}

		/// <summary>The arg given to Isolated, in the test's own domain (a [Theory]'s case).</summary>
		public static string Arg
		{
			get { return (string)AppDomain.CurrentDomain.GetData("arg"); }
		}

		public void Dispose()
		{
			if (Host != null)
				Host.Stop();
			if (Web != null)
				Web.Stop();
		}

		/// <summary>
		/// Runs a test body in an application domain of its own: the host, the app and their
		/// threads and statics go with it.
		/// </summary>
		public static void Isolated(CrossAppDomainDelegate body, string arg = null)
		{
			var domain = AppDomain.CreateDomain("app", null, new AppDomainSetup { ApplicationBase = BinDir });
			try
			{
				domain.SetData("arg", arg);
				domain.DoCallBack(new Runner { Body = body }.Run);
			}
			finally
			{
				try
				{
					AppDomain.Unload(domain);
				}
				catch (CannotUnloadAppDomainException)
				{
				}
			}
		}

		[Serializable]
		class Runner
		{
			public CrossAppDomainDelegate Body;

			// Assertion exceptions do not cross domains: their text does.
			public void Run()
			{
				try
				{
					Body();
				}
				catch (Exception e)
				{
					throw new Exception(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				}
			}
		}

		public static string NewDir()
		{
			var d = Path.Combine(Path.GetTempPath(), "taldano-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(d);
			return d;
		}

		static void CopyDir(string from, string to)
		{
			foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				var t = Path.Combine(to, f.Substring(from.Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(t));
				File.Copy(f, t);
			}
		}

		class Writer : TextWriter
		{
			readonly StringBuilder sb;
			public Writer(StringBuilder sb) { this.sb = sb; }
			public override Encoding Encoding { get { return Encoding.UTF8; } }
			public override void Write(char value) { lock (sb) sb.Append(value); }
			public override void Write(string value) { lock (sb) sb.Append(value); }
		}
	}
}
