using System.Windows;
using Microsoft.Win32;
using OpenCvSharp.WpfExtensions;
using System.Drawing.Imaging;
using WinForms = System.Windows.Forms;

namespace GarsaVan.Page
{
    public partial class Media_Player_Window : Window
    {
        public Media_Player_Window()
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
        /// The indexes follow the TabItem order in the XAML: 0 Home, 1 File, 2 Stream.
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
