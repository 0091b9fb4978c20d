/*
 * Opens 3D model files in a model viewer on App.SelectedMonitor through the app's BOEService and
 * keeps a history of them. The history collection is bound to the list box in the constructor and
 * filled by the service at load. Hovering an entry asks the service to rotate its preview, and
 * leaving the entry asks it to stop. Browsing sets _FileModel, moves that path to the top of the
 * history and writes the list back, and View launches whatever _FileModel holds.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using OpenCvSharp.WpfExtensions;
using WinForms = System.Windows.Forms;

namespace GarsaVan.Page
{
    public partial class Model_Viewer_Window : Window
    {
        #region Private Member

        /// <summary>
        /// Bound before load and filled in place by the service, then reordered and written back by
        /// Button_Browse_Click.
        /// </summary>
        private readonly ObservableCollection<Model_Viewer_HistoryInfo> _HistoryList = new ObservableCollection<Model_Viewer_HistoryInfo>();

        /// <summary>
        /// The model picked in the File tab; null until one is browsed.
        /// </summary>
        private Model_Viewer_HistoryInfo _FileModel;

        #endregion

        public Model_Viewer_Window()
        {
            InitializeComponent();
            ListBox_History.ItemsSource = _HistoryList;
        }
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            app.SetWindowAeroGlass(this);
            app.BOEService.fnModel_Viewer_HistoryInfo_List_GetJson(_HistoryList);
            RadioButton_Home.IsChecked = true;
        }
        void RadioButton_TabControl_Checked(object sender, RoutedEventArgs e)
        {
            if (sender == RadioButton_Home)
            {
                TabControl_Model_Viewer.SelectedIndex = 0;
            }
            if (sender == RadioButton_File)
            {
                TabControl_Model_Viewer.SelectedIndex = 1;
            }
            if (sender == RadioButton_Stream)
            {
                TabControl_Model_Viewer.SelectedIndex = 2;
            }
        }
        /// <summary>
        /// The pointer over an entry turns its preview; leaving it stops the turn.
        /// </summary>
        async void Grid_History_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The entry passed to the service is the hovered grid's DataContext, handed over as an
            // object.
            await ((App)Application.Current).BOEService.fnModelViewerRotation(((FrameworkElement)sender).DataContext);
        }
        async void Grid_History_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            await ((App)Application.Current).BOEService.StopModelViewerRotation(((FrameworkElement)sender).DataContext);
        }
        /// <summary>
        /// Opens a history entry in the model viewer on the selected display.
        /// </summary>
        void ListBox_History_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Acts on the selected item, so with nothing selected the double-click is ignored.
            if (ListBox_History.SelectedItem is Model_Viewer_HistoryInfo model)
            {
                App app = (App)Application.Current;
                app.BOEService.fnLaunchBOEModelViewer(model, app.SelectedMonitor);
            }
        }
        /// <summary>
        /// Shows the browsed model's preview and puts it at the top of the history, once per path.
        /// </summary>
        void Button_Browse_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            var file = app.BOEService.fnBrowseModelViewerFile();
            if (!file.succeed) return;
            TextBox_FilePath.Text = file.fileName;
            Image_FileShow.Source = app.BOEService.fnGetImageShow();
            // Paths are matched by exact string comparison, and only the first match is removed.
            // Example: with history [a, b, c], browsing b again gives [b, a, c], where b is a new
            // entry built from the new preview.
            var existing = _HistoryList.FirstOrDefault(x => x.PathOrUrl == file.fileName);
            if (existing != null)
                _HistoryList.Remove(existing);
            _FileModel = new Model_Viewer_HistoryInfo
            {
                PathOrUrl = file.fileName,
                DisplayName = Path.GetFileName(file.fileName),
                Map = Image_FileShow.Source,
                OLDMap = Image_FileShow.Source
            };
            _HistoryList.Insert(0, _FileModel);
            // The whole list is written after the move, so the write sees the new order.
            app.BOEService.fnModel_Viewer_HistoryInfo_List_WriteJson(_HistoryList);
        }
        void Button_View_Click(object sender, RoutedEventArgs e)
        {
            // Nothing opens until a file is browsed. After that, View always opens the last
            // browsed model, whatever the path text box now shows.
            if (_FileModel == null) return;
            App app = (App)Application.Current;
            app.BOEService.fnLaunchBOEModelViewer(_FileModel, app.SelectedMonitor);
        }
    }
}
