// Stand-in for the app's web servers (soap.service.example, www.vendor.example): command line entry.
// Usage: mono WebServer.exe [--port N] [--data DIR]   (port 0 or none: a free port; data: ./data beside the exe)
using System;
using System.IO;
using System.Threading;

namespace StandIn.Web
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else { Console.Error.WriteLine("usage: WebServer.exe [--port N] [--data DIR]"); return 2; }
            }
            if (args.Length % 2 != 0) { Console.Error.WriteLine("usage: WebServer.exe [--port N] [--data DIR]"); return 2; }

            var server = new WebServer(data);
            port = server.Start(port);
            Console.WriteLine("listening on 127.0.0.1:" + port);
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
