using System;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GarsaVan.Alririo_Class
{
    /// <summary>
    /// The update check: reads the installed version, asks the update server for the newest one
    /// and downloads its installer. Events are raised through the synchronization context of the
    /// thread that started the work, so a UI thread receives them on itself.
    /// </summary>
    public static class Alririo_OTA
    {
        #region Member

        private static readonly HttpClient _Client = new HttpClient();

        /// <summary>
        /// The installer address of the newest version, from the server's reply.
        /// </summary>
        private static string _DownloadUrl;

        public static Version InstalledVersion = new Version(0, 0);

        public static Version LastVersion;

        /// <summary>
        /// True when the server's version is above the installed one.
        /// </summary>
        public static bool FoundNewVersion = false;

        /// <summary>
        /// Where DownloadUpdate writes the installer: the temp folder, under the file name of its
        /// address.
        /// </summary>
        public static string _tempPath = Path.Combine(Path.GetTempPath(), "GarsaVan_Update");

        /// <summary>
        /// Download progress, 0 to 100.
        /// </summary>
        public static int mProgressbar_current_value = 0;

        public static bool mIsComplete = false;

        /// <summary>
        /// Raised once the server has answered, or could not be asked.
        /// </summary>
        public static event EventHandler ServerStateChanged;

        /// <summary>
        /// Raised as the download goes on, and once more when it is complete.
        /// </summary>
        public static event EventHandler DownloadStateChanged;

        #endregion


        #region Method

        /// <summary>
        /// Reads the installed version from the local OTA manifest.
        /// </summary>
        public static void GetAppFilesInfo()
        {
            InstalledVersion = Version.Parse(Alririo_OTA_Declaration.fnRead_Manifest().GetProperty("Version").GetString());
        }

        /// <summary>
        /// Returns at once; in the background GETs the link, a JSON reply with the newest Version
        /// and the Url of its installer, then raises ServerStateChanged. A server that cannot be
        /// reached or answers nonsense means no new version.
        /// </summary>
        public static void Start_OTA(string link)
        {
            var context = SynchronizationContext.Current;
            Task.Run(async () =>
            {
                try
                {
                    JsonElement reply = JsonDocument.Parse(await _Client.GetStringAsync(link)).RootElement;
                    LastVersion = Version.Parse(reply.GetProperty("Version").GetString());
                    _DownloadUrl = reply.GetProperty("Url").GetString();
                    FoundNewVersion = LastVersion > InstalledVersion;
                }
                catch (Exception Ex)
                {
                    Console.WriteLine("OTA check failed: " + Ex.Message);
                    FoundNewVersion = false;
                }
                fnRaise(context, () => ServerStateChanged?.Invoke(null, EventArgs.Empty));
            });
        }

        /// <summary>
        /// Returns at once; in the background downloads the installer of the newest version to
        /// _tempPath, raising DownloadStateChanged as the progress goes from 0 to 100, and once more
        /// when mIsComplete is set.
        /// </summary>
        public static void DownloadUpdate()
        {
            var context = SynchronizationContext.Current;
            mIsComplete = false;
            mProgressbar_current_value = 0;
            _tempPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(_DownloadUrl).LocalPath));
            Task.Run(async () =>
            {
                using (var response = await _Client.GetAsync(_DownloadUrl, HttpCompletionOption.ResponseHeadersRead))
                using (var source = await response.EnsureSuccessStatusCode().Content.ReadAsStreamAsync())
                using (var target = File.Create(_tempPath))
                {
                    long total = response.Content.Headers.ContentLength ?? 0;
                    long done = 0;
                    var buffer = new byte[81920];
                    int read;
                    while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await target.WriteAsync(buffer, 0, read);
                        done += read;
                        if (total > 0)
                        {
                            mProgressbar_current_value = (int)(done * 100 / total);
                            fnRaise(context, () => DownloadStateChanged?.Invoke(null, EventArgs.Empty));
                        }
                    }
                }
                mProgressbar_current_value = 100;
                mIsComplete = true;
                fnRaise(context, () => DownloadStateChanged?.Invoke(null, EventArgs.Empty));
            });
        }

        /// <summary>
        /// Runs raise on the given synchronization context, or here when there is none.
        /// </summary>
        private static void fnRaise(SynchronizationContext context, Action raise)
        {
            if (context == null)
            {
                raise();
            }
            else
            {
                context.Post(_ => raise(), null);
            }
        }

        #endregion
    }
}
