using System.Windows;
using OpenCvSharp.WpfExtensions;
using WinForms = System.Windows.Forms;

namespace GarsaVan.Page
{
    public partial class Model_Viewer_Window : Window
    {
        public Model_Viewer_Window()
        {
            InitializeComponent();
        }
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            app.SetWindowAeroGlass(this);
            // Raises RadioButton_TabControl_Checked, which selects the Home tab at index 0.
            RadioButton_Home.IsChecked = true;
        }
        /// <summary>
        /// TabControl_Media_Player is this window's own tab control. The indexes follow its TabItem
        /// order: 0 Home, 1 File, 2 Stream.
        /// </summary>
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
    }
}
