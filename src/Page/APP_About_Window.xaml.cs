/*
 * About window that applies the app-wide glass styling once loaded and opens an update window on
 * request. Every click on the update button builds a separate update window, and each one starts
 * its own update check from its constructor.
 */
using GarsaVan.Alririo_Class;
using System.Windows;
using System.Windows.Interop;

namespace GarsaVan.Page
{
    /// <summary>
    /// APP_About_Window.xaml 的互動邏輯
    /// </summary>
    public partial class APP_About_Window : Window
    {
        #region Private Member

        #endregion


        public APP_About_Window()
        {
            InitializeComponent();
        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((App)System.Windows.Application.Current).SetWindowAeroGlass(this);
        }


        private void Button_Update_Click(object sender, RoutedEventArgs e)
        {
            new Window_OTA().Show();
        }
    }
}
