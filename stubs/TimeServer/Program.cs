// Replacement for the time server that NetworkTimer names: a loopback HTTP server that answers every request
// (also the absolute-form request line a proxy receives) with "0=" and the current Unix time in milliseconds.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace TimeServer
{
    public static class Program
    {
        // The first argument is the port (0: any free one, printed).
        public static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Time server listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    // The request line and headers end with an empty line; the request itself does not matter.
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    string body = "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body));
                }
            }
        }
    }
}
