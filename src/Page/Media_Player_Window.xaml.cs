/*
 * Plays video files on the display held in App.SelectedMonitor through the app's BOEService. The
 * constructor builds one selectable item per ScreenFormat, ScreenRatio and ScreenWeave value and
 * binds those lists and a history list to the UI. At load the service fills the history. Browsing
 * sets the path and a preview image, and Play hands the path, preview, history and the three
 * option lists to the service. A double-click on a history entry relaunches it with the same
 * option lists.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Win32;
using OpenCvSharp.WpfExtensions;
using System.Drawing.Imaging;
using WinForms = System.Windows.Forms;

namespace GarsaVan.Page
{
    public partial class Media_Player_Window : Window
    {
        #region Private Member

        /// <summary>
        /// Bound to ListBox_History in the constructor, filled by the service at load and passed to
        /// it again on Play, so both sides work on this one instance.
        /// </summary>
        private readonly ObservableCollection<Media_Player_HistoryInfo> _HistoryList = new ObservableCollection<Media_Player_HistoryInfo>();

        /// <summary>
        /// One item per value; the first one is selected at start.
        /// </summary>
        private readonly ObservableCollection<ScreenFormatItem> _ScreenFormatsList = new ObservableCollection<ScreenFormatItem>();
        private readonly ObservableCollection<ScreenRatioItem> _ScreenRatioList = new ObservableCollection<ScreenRatioItem>();
        private readonly ObservableCollection<ScreenWeaveItem> _ScreenWeaveList = new ObservableCollection<ScreenWeaveItem>();

        #endregion

        public Media_Player_Window()
        {
            InitializeComponent();
            // IsSelected is true only while the list is still empty, so only the first value that
            // Enum.GetValues returns starts selected. An enum with no values would leave the list
            // empty, with nothing selected.
            foreach (ScreenFormat value in Enum.GetValues(typeof(ScreenFormat)))
                _ScreenFormatsList.Add(new ScreenFormatItem { Value = value, IsSelected = _ScreenFormatsList.Count == 0 });
            foreach (ScreenRatio value in Enum.GetValues(typeof(ScreenRatio)))
                _ScreenRatioList.Add(new ScreenRatioItem { Value = value, IsSelected = _ScreenRatioList.Count == 0 });
            foreach (ScreenWeave value in Enum.GetValues(typeof(ScreenWeave)))
                _ScreenWeaveList.Add(new ScreenWeaveItem { Value = value, IsSelected = _ScreenWeaveList.Count == 0 });
            // The bound collections are the same instances passed to the launch calls, so the
            // service receives the items as they stand at click time.
            ItemsControl_Format.ItemsSource = _ScreenFormatsList;
            ItemsControl_Ratio.ItemsSource = _ScreenRatioList;
            ItemsControl_Weave.ItemsSource = _ScreenWeaveList;
            ListBox_History.ItemsSource = _HistoryList;
        }
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            app.SetWindowAeroGlass(this);
            // The history field is readonly, so the loaded entries have to arrive by filling this
            // bound collection in place.
            app.BOEService.fnMedia_Player_HistoryInfo_List_GetJson(_HistoryList);
            RadioButton_Home.IsChecked = true;
        }
        void RadioButton_TabControl_Checked(object sender, RoutedEventArgs e)
        {
            if (sender == RadioButton_Home)
            {
                TabControl_Media_Player.SelectedIndex = 0;
            }
            if (sender == RadioButton_File)
            {
                TabControl_Media_Player.SelectedIndex = 1;
            }
            if (sender == RadioButton_Stream)
            {
                TabControl_Media_Player.SelectedIndex = 2;
            }
        }
        /// <summary>
        /// Plays a history entry again on the selected display.
        /// </summary>
        void ListBox_History_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Uses the selected item rather than the one under the pointer, and a double-click
            // with nothing selected does nothing.
            if (ListBox_History.SelectedItem is Media_Player_HistoryInfo info)
            {
                App app = (App)Application.Current;
                app.BOEService.fnLaunchBOEMediaPlayer(info, app.SelectedMonitor, _ScreenFormatsList, _ScreenRatioList, _ScreenWeaveList);
            }
        }
        void Button_Browse_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            var file = app.BOEService.fnBrowseMediaPlayerFile();
            // A cancelled or failed browse leaves the current path and preview unchanged.
            if (file.succeed)
            {
                TextBox_FilePath.Text = file.fileName;
                Image_FileShow.Source = app.BOEService.fnGetVideoShow(file.fileName);
            }
        }
        /// <summary>
        /// Plays the browsed file with the selected format, ratio and weave, and puts it at the top
        /// of the history.
        /// </summary>
        void Button_Play_Click(object sender, RoutedEventArgs e)
        {
            // Only an empty path is refused here; the text box value is passed as it stands,
            // together with whatever preview is currently shown.
            if (string.IsNullOrEmpty(TextBox_FilePath.Text)) return;
            App app = (App)Application.Current;
            app.BOEService.fnStartMediaPlayer(TextBox_FilePath.Text, Image_FileShow.Source, app.SelectedMonitor, _HistoryList, _ScreenFormatsList, _ScreenRatioList, _ScreenWeaveList);
        }
    }
}
