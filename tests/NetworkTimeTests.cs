using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Ixberex;
using SydaTia.Game;
using Xunit;

namespace Tests
{
    public class NetworkTimeTests
    {
        // Asks NetworkTimer for the time and plays frames until its callback comes (at most 10 s).
        private static string FetchTime()
        {
            bool done = false;
            string result = "none";
            TMonoSingleton<NetworkTimer>.S.GetNetTime(text => { done = true; result = text; });
            Stopwatch clock = Stopwatch.StartNew();
            while (!done && clock.ElapsedMilliseconds < 10000)
            {
                Play.Frames(1);
                Thread.Sleep(5);
            }
            Assert.True(done);
            return result;
        }

        // Both cases in one test: the stand-in's HttpClient reads http_proxy once, at the process's first request.
        [Fact]
        public void TheTimeComesFromTheServerAndIsNullOnceItCannotBeReached()
        {
            Play.Start();
            GameMgr.s_GameInNet = false;
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "TimeServer.dll") + "\" 0");
            info.RedirectStandardOutput = true;
            Process server = Process.Start(info);
            try
            {
                string line = server.StandardOutput.ReadLine();
                Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + line.Substring(line.LastIndexOf(':') + 1));

                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                Assert.InRange(long.Parse(FetchTime()), now - 60000, now + 60000);
                Assert.True(GameMgr.s_GameInNet);
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }

            Assert.Null(FetchTime());
            Assert.True(GameMgr.s_GameInNet);
        }
    }
}
