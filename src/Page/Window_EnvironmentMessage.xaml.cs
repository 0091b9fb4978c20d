/*
 * Pop-up message that carries the app's glass styling, stays above other windows once loaded, and
 * closes from its exit button.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarsaVan.Page
{
    /// <summary>
    /// Window_EnvironmentMessage.xaml 的互動邏輯
    /// </summary>
    public partial class Window_EnvironmentMessage : Window
    {
        #region Private Member

        #endregion

        public Window_EnvironmentMessage()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((App)System.Windows.Application.Current).SetWindowAeroGlass(this);
            // Topmost keeps this window in front of other windows, including other app windows,
            // until it closes.
            this.Topmost = true;
        }

        private void button_exit(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
