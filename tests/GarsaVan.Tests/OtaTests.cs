/*
 * Runs the update check and download of Alririo_OTA against an HttpListener on a free loopback
 * port. The constructor starts the server and reads the installed version; the server loop answers
 * /latest.json with the current _LatestJson and any other path with a 200000-byte installer. Each
 * test sets the reply through Serve, then calls Check, which waits for ServerStateChanged.
 * Alririo_OTA is static, so its fields keep the results of the previous check between tests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GarsaVan.Alririo_Class;
using Xunit;

namespace GarsaVan.Tests
{
    /// <summary>
    /// The update check through Alririo_OTA, as Window_OTA calls it, against an update server on
    /// 127.0.0.1.
    /// </summary>
    public class OtaTests : IDisposable
    {
        private static readonly byte[] Installer = Encoding.ASCII.GetBytes(new string('x', 200000));
        private readonly HttpListener _Server = new HttpListener();
        private readonly string _Base;
        private string _LatestJson;

        public OtaTests()
        {
            _Base = $"http://127.0.0.1:{FreePort()}/";
            _Server.Prefixes.Add(_Base);
            _Server.Start();
            _ = Task.Run(async () =>
            {
                while (_Server.IsListening)
                {
                    var context = await _Server.GetContextAsync();
                    // _LatestJson is read as each request arrives, so a test can change the reply
                    // between two checks.
                    byte[] body = context.Request.Url.AbsolutePath == "/latest.json" ? Encoding.UTF8.GetBytes(_LatestJson) : Installer;
                    context.Response.ContentLength64 = body.Length;
                    await context.Response.OutputStream.WriteAsync(body);
                    context.Response.Close();
                }
            });
            // Without this, InstalledVersion would keep its default 0.0; reading the manifest
            // throws when the file is missing beside the test binaries.
            Alririo_OTA.GetAppFilesInfo();
        }

        public void Dispose() => _Server.Close();

        private static int FreePort()
        {
            // Port 0 lets the OS choose a free port; the listener is stopped at once, so the
            // returned port is free but not held.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Makes the server announce version, and returns the update-check link.
        /// </summary>
        private string Serve(string version)
        {
            // Doubled braces are literal braces in the interpolated string; with "99.0" the reply
            // is {"Version":"99.0","Url":"<base>setup.exe"}.
            _LatestJson = $"{{\"Version\":\"{version}\",\"Url\":\"{_Base}setup.exe\"}}";
            return _Base + "latest.json";
        }

        /// <summary>
        /// Runs Start_OTA on link and waits for ServerStateChanged.
        /// </summary>
        private static async Task Check(string link)
        {
            var raised = new TaskCompletionSource();
            EventHandler handler = (s, e) => raised.TrySetResult();
            // The handler is attached before Start_OTA so a quick event is not missed, and
            // detached afterwards so later checks do not touch this source.
            Alririo_OTA.ServerStateChanged += handler;
            Alririo_OTA.Start_OTA(link);
            // The 20-second bound turns a missing event into a TimeoutException instead of a hang.
            await raised.Task.WaitAsync(TimeSpan.FromSeconds(20));
            Alririo_OTA.ServerStateChanged -= handler;
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public async Task Start_OTA_FindsOnlyAVersionAboveTheInstalledOne(int minorAbove, bool found)
        {
            var installed = Alririo_OTA.InstalledVersion;
            // Example: installed 1.2.3 gives served 1.3.3 with minorAbove 1, which is found, and
            // 1.2.3 with 0, which is not, since FoundNewVersion needs a strictly greater version.
            var served = new Version(installed.Major, installed.Minor + minorAbove, installed.Build);
            await Check(Serve(served.ToString()));

            Assert.Equal(found, Alririo_OTA.FoundNewVersion);
            Assert.Equal(served, Alririo_OTA.LastVersion);
        }

        [Fact]
        public async Task DownloadUpdate_WritesTheInstallerAndEndsComplete()
        {
            // This check stores the setup.exe address that DownloadUpdate reads, so it must run
            // before the download.
            await Check(Serve("99.0"));
            var complete = new TaskCompletionSource();
            // Progress events also arrive during the download, so the handler completes only once
            // mIsComplete is set.
            EventHandler handler = (s, e) => { if (Alririo_OTA.mIsComplete) complete.TrySetResult(); };
            Alririo_OTA.DownloadStateChanged += handler;

            Alririo_OTA.DownloadUpdate();
            await complete.Task.WaitAsync(TimeSpan.FromSeconds(20));
            Alririo_OTA.DownloadStateChanged -= handler;

            Assert.Equal(100, Alririo_OTA.mProgressbar_current_value);
            // _tempPath is now the temp folder plus setup.exe, the file name of the served
            // address.
            Assert.Equal(Installer, File.ReadAllBytes(Alririo_OTA._tempPath));
            Assert.StartsWith(Path.GetTempPath(), Alririo_OTA._tempPath);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task Start_OTA_EndsWithNoUpdateWhenTheServerFails(bool reachable)
        {
            // A successful first check sets FoundNewVersion to true, so the final assertion shows
            // that the failing check resets it to false.
            await Check(Serve("99.0"));
            _LatestJson = "not json";

            // In the unreachable case a fresh free port has nothing listening and the GET fails;
            // in the reachable case the server answers "not json" and parsing fails.
            await Check(reachable ? _Base + "latest.json" : $"http://127.0.0.1:{FreePort()}/latest.json");

            Assert.False(Alririo_OTA.FoundNewVersion);
        }
    }
}
