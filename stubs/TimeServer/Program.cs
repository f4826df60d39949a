// Replacement for the time server that NetworkTimer names: a loopback HTTP server that answers every request
// (also the absolute-form request line a proxy receives) with "0=" and the current Unix time in milliseconds.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace TimeServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Time server listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Answer(client));
            }
        }

        private static void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                // The request line and headers end with an empty line; the request itself does not matter.
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                }
                byte[] body = Encoding.ASCII.GetBytes("0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }
}
