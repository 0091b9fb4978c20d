/*
 * Plain pop-up message that applies the app's glass styling when it loads and closes itself from
 * its exit button.
 */
using Microsoft.Win32;
using GarsaVan.Alririo_Class;
using System.Windows;
using System.Windows.Controls;

namespace GarsaVan.Page
{
    /// <summary>
    /// Window_Message.xaml 的互動邏輯
    /// </summary>
    public partial class Window_Message : Window
    {
        #region Private Member

        #endregion

        public Window_Message()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((App)System.Windows.Application.Current).SetWindowAeroGlass(this);
        }

        private void button_exit(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
