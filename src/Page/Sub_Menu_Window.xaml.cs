/*
 * Main menu window that picks the active display and opens the feature windows. On load it binds
 * the app's monitor list and current selection, and sets the 3D box from the BOE service. A new
 * selection is stored on the app as SelectedMonitor, which the 3D click handler then reads to
 * choose what to switch. Each feature button builds and shows a new window every time it is
 * clicked.
 */
using Microsoft.Win32;
using GarsaVan.Alririo_Class;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GarsaVan.Page
{
    /// <summary>
    /// Sub_Menu_Window.xaml 的互動邏輯
    /// </summary>
    public partial class Sub_Menu_Window : Window
    {
        #region Private Member

        #endregion


        public Sub_Menu_Window()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App app = (App)System.Windows.Application.Current;
            app.SetWindowAeroGlass(this);
            ListBox_Display.ItemsSource = app.MonitorList;
            // When the stored monitor is in the list, this raises SelectionChanged, which writes
            // the same monitor back.
            ListBox_Display.SelectedItem = app.SelectedMonitor;
            CheckBox_3D.IsChecked = app.BOEService.fnGet3DMode();
        }

        /// <summary>
        /// The picked display is the one that players, viewers and 3D act on.
        /// </summary>
        private void ListBox_Display_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((App)System.Windows.Application.Current).SelectedMonitor = ListBox_Display.SelectedItem as MonitorInfo;
        }

        /// <summary>
        /// Switches the selected display's 3D mode on a monitor or built-in display (AR glasses
        /// switch it in the AR Glasses window), then shows the mode the SDK reports.
        /// </summary>
        private void CheckBox_3D_Click(object sender, RoutedEventArgs e)
        {
            App app = (App)System.Windows.Application.Current;
            // With no display selected the type falls back to None, so the switching branch below
            // is skipped.
            var type = app.SelectedMonitor?.CurrentDisplayType ?? CurrentDisplayType.None;
            if (type == CurrentDisplayType.Monitor || type == CurrentDisplayType.Built_in_display)
            {
                if (CheckBox_3D.IsChecked == true)
                {
                    // The display type is passed on so the service can tell a monitor from a
                    // built-in display.
                    app.BOEService.fn3D_BOE(type);
                }
                else
                {
                    app.BOEService.fn3D_ReleaseBOE(type);
                }
            }
            // The box always ends up showing what the service reports. If the type was not
            // switchable, or the switch did not take effect, the user's click is undone here.
            CheckBox_3D.IsChecked = app.BOEService.fnGet3DMode();
        }

        private void Button_MediaPlayer_Click(object sender, RoutedEventArgs e)
        {
            new Media_Player_Window().Show();
        }

        private void Button_ModelViewer_Click(object sender, RoutedEventArgs e)
        {
            new Model_Viewer_Window().Show();
        }

        private void Button_AI2Dto3D_Click(object sender, RoutedEventArgs e)
        {
            new AI_2Dto3D_Window().Show();
        }

        private void Button_GamePlayer_Click(object sender, RoutedEventArgs e)
        {
            new Game_Player_Window().Show();
        }

        private void Button_ARGlasses_Click(object sender, RoutedEventArgs e)
        {
            new AR_Glasses_Window().Show();
        }

        private void Button_About_Click(object sender, RoutedEventArgs e)
        {
            new APP_About_Window().Show();
        }
    }
}
