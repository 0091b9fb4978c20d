/*
 * Update window that checks for a new app version, downloads it and starts the updater. The
 * constructor reads the local manifest and shows the installed version. It then chains progress
 * animations: at 30 it builds the check link, at 60 it starts the check, and when the server
 * reports back the bar goes to 100 and a tab for "new" or "none" is shown. Clicking update starts
 * the download, and progress events update the bar. Once the download finishes, the updater is
 * started with elevation and the app exits if that launch worked.
 */
using GarsaVan.Alririo_Class;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shell;

namespace GarsaVan.Page
{
    /// <summary>
    /// Window_OTA.xaml 的互動邏輯
    /// </summary>
    public partial class Window_OTA : Window
    {
        #region Private Member
        // 定義 TabControl 標籤索引常數，方便理解
        private const int TABCONTROL_INDEX_CHECK_APP_UPDATE = 0;
        private const int TABCONTROL_INDEX_NO_UPDATE = 1;
        private const int TABCONTROL_INDEX_NEW_UPDATE = 2;
        private const int TABCONTROL_INDEX_DOWNLOADING = 3;

        /// <summary>
        /// Public flag that other code can read to see if this window is open. It is set false on
        /// construction and load, and true on close.
        /// </summary>
        public bool g_bIsClosed = true;
        #endregion

        public Window_OTA()
        {
            InitializeComponent();   
            g_bIsClosed = false;
            ProgressBar_Status.Value = 0;

            // This must run before InstalledVersion is read on the next line.
            Alririo_OTA.GetAppFilesInfo();//抓取本地OTA. Manifest

            TextBlock_CurrentVersion_Title.Text =
                          "CurrentVersion " +
                          Alririo_OTA.InstalledVersion.ToString();

            // Nested callbacks order the steps: the link is built only after the bar reaches 30,
            // and the check starts only after the bar reaches 60.
            AnimateProgressBarToImmediate(30, 0.5, () =>
            {
                // On the completion of the animation
                Alririo_OTA_Declaration.UPDATE_CHECK_LINK = Alririo_OTA_Declaration.Get_Update_Check_Link();

                AnimateProgressBarToImmediate(60, 0.5, () =>
                {
                    // On the completion of the animation
                    Start_OTA();
                });
            });

            Alririo_OTA.DownloadStateChanged -= OTA_DownloadStatus;
            Alririo_OTA.DownloadStateChanged += OTA_DownloadStatus;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((App)System.Windows.Application.Current).SetWindowAeroGlass(this);
            g_bIsClosed = false;
            this.Topmost = true;
        }

        private void Start_OTA()
        {         
            // The server result arrives through the ServerStateChanged event that is hooked on the
            // next line.
            Alririo_OTA.Start_OTA(Alririo_OTA_Declaration.UPDATE_CHECK_LINK);       
            Alririo_OTA.ServerStateChanged += OTA_CheckResult;
        }

        /// <summary>
        /// Event Handling For Control Inversion
        /// </summary>
        private void OTA_CheckResult(object sender, EventArgs e)
        {
            // The update is run on the window's dispatcher, so the result event may be raised from
            // any thread.
            this.Dispatcher.Invoke(() =>
            {
                AnimateProgressBarToImmediate(100, 0.5, () =>
                {
                    if (Alririo_OTA.FoundNewVersion) //發現新版本
                    {
                        TextBlock_CurrentVersion_Title.Text = Alririo_OTA.LastVersion.ToString() + " is now available. Do you want to update now?";
                        TabControl_OTA.SelectedIndex = TABCONTROL_INDEX_NEW_UPDATE; // 切換到 NewUpdate 標籤
                    }
                    else //無新版本
                    {
                        TabControl_OTA.SelectedIndex = TABCONTROL_INDEX_NO_UPDATE; // 切換到 NoUpdate 標籤
                    }
                });
            });
        }

        /// <summary>
        /// Animates the bar from its current value to the target with quadratic ease in and out. It
        /// then runs an optional callback. For example, from 0 to 30 over 0.5 seconds, the bar
        /// moves slowly at first, quickly in the middle, then slowly again.
        /// </summary>
        private void AnimateProgressBarToImmediate(double targetValue, double dDuration = 0.5, Action? onCompleted = null)
        {
            double currentValue = ProgressBar_Status.Value;

            var duration = new Duration(TimeSpan.FromSeconds(dDuration));  // 超快動畫

            var animation = new DoubleAnimation
            {
                From = currentValue,
                To = targetValue,
                Duration = duration,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };

            if (onCompleted != null)  // 注入完成事件
                animation.Completed += (s, e) => onCompleted();

            // Starting a new animation on the same property replaces any one still running.
            ProgressBar_Status.BeginAnimation(
                System.Windows.Controls.Primitives.RangeBase.ValueProperty,
                animation
            );
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            g_bIsClosed = true;
            // Removes the result handler so a closed window no longer reacts to later check
            // results.
            Alririo_OTA.ServerStateChanged -= OTA_CheckResult;
        }

        private void TabControl_OTA_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Button_CheckUpdatePage_Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_NoUpdatePage_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_NewVersionPage_Update_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless the check found a newer version.
            if (Alririo_OTA.FoundNewVersion)
            {
                ProgressBar_Status.Value = 0;

                TextBlock_SoftwareVersion.TextWrapping = System.Windows.TextWrapping.Wrap;
                TextBlock_SoftwareVersion.Text = "Installation in progress. Please do not close this window.";
                TextBlock_CurrentVersion_Title.Visibility = System.Windows.Visibility.Collapsed;
                Button_NewVersionPage_Update.Visibility = System.Windows.Visibility.Collapsed;
                Button_NewVersionPage_Cancel.Visibility = System.Windows.Visibility.Collapsed;

                // The bar shows indeterminate motion while DownloadUpdate runs, and the Update and
                // Cancel buttons are hidden so the download cannot be started twice.
                ProgressBar_Status.IsIndeterminate = true;
                Alririo_OTA.DownloadUpdate();
            }
        }

        private void OTA_DownloadStatus(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                // This runs for every progress event, so the bar follows
                // Alririo_OTA.mProgressbar_current_value.
                ProgressBar_Status.Value = Alririo_OTA.mProgressbar_current_value;  // ✅ 每次都會跑
            });

            if (Alririo_OTA.mIsComplete)
            {
                Button_DownloadPage_Cancel.Visibility = System.Windows.Visibility.Visible;
                Button_DownloadPage_Install.Visibility = System.Windows.Visibility.Visible;
                TabControl_OTA.SelectedIndex = TABCONTROL_INDEX_DOWNLOADING;
                // When the updater starts, the handler is removed and the process exits at once.
                // When the launch fails or elevation is declined, the window stays open with the
                // install button visible, so the user can retry.
                bool bLaunched = LaunchUpdaterAsAdmin();

                Alririo_OTA.DownloadStateChanged -= OTA_DownloadStatus;
                if (bLaunched)
                    Environment.Exit(0);
            }
        }

        private void Button_NewVersionPage_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_DownloadPage_Install_Click(object sender, RoutedEventArgs e)
        {
            LaunchUpdaterAsAdmin();
        }

        /// <summary>
        /// Starts the downloaded updater at Alririo_OTA._tempPath through the shell with the runas
        /// verb, which asks for elevation. It returns false if the file is missing, and true once
        /// the process is started.
        /// </summary>
        public bool LaunchUpdaterAsAdmin()
        {
            try
            {
                string updaterPath = Alririo_OTA._tempPath;
                if (!System.IO.File.Exists(updaterPath))
                    return false;

                System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = updaterPath,
                    UseShellExecute = true,
                    Verb = "runas"
                };

                System.Diagnostics.Process.Start(psi);
                return true;
            }

            catch (System.ComponentModel.Win32Exception ex)
            {
                // Native error 1223 returns false instead of throwing, while any other Win32
                // failure is rethrown to the caller.
                if (ex.NativeErrorCode == 1223)
                {
                    return false;
                }
                throw;
            }
        }

        private void Button_DownloadPage_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
