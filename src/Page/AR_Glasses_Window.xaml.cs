using GarsaVan.Alririo_Class;
using System.Windows;
using System.Windows.Controls;



namespace GarsaVan.Page
{
    /// <summary>
    /// AR_Glasses_Window.xaml 的互動邏輯
    /// </summary>
    public partial class AR_Glasses_Window : Window
    {
        #region Private Member



        #endregion

        public AR_Glasses_Window()
        {
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((App)System.Windows.Application.Current).SetWindowAeroGlass(this);
        }
    }
}
