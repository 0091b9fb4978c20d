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
            ((App)System.Windows.Application.Current).SetWindowAeroGlass(this);
        }
    }
}
