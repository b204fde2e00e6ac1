// Stand-in for the telemetry web service: listens on the loopback URL given, saves each POSTed
// body as a file in the folder given, and answers 200.
// Usage: TelemetryReceiver.exe http://127.0.0.1:8765/ <folder>
using System;
using System.IO;
using System.Net;

namespace TelemetryReceiver
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Directory.CreateDirectory(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Listening on " + args[0] + ", saving to " + args[1]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                if (context.Request.HttpMethod == "POST")
                {
                    string file = Path.Combine(args[1], string.Format("{0:yyyyMMddHHmmssfff}_{1:N}.xml", DateTime.UtcNow, Guid.NewGuid()));
                    using (FileStream output = File.Create(file))
                    {
                        context.Request.InputStream.CopyTo(output);
                    }
                    Console.WriteLine("Saved " + file);
                }
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }
    }
}
