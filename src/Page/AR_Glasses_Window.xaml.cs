/*
 * Settings window for AR glasses that links two sliders and a check box to the app's shared AR
 * service. On load it reads backlight, volume and 3D state from the service into the controls.
 * After that, each slider change or check-box click writes the new value straight back, so the
 * controls and the glasses stay in step with no local copy.
 */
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
            App app = (App)System.Windows.Application.Current;
            app.SetWindowAeroGlass(this);
            // Setting a slider here raises ValueChanged when the new value differs from the
            // slider's current one, so the value just read is written straight back to the
            // glasses.
            Slider_Backlight.Value = app.ARService.fnGetARGlasses_Backlight();
            Slider_Volume.Value = app.ARService.fnGetARGlasses_Volume();
            // Only a reported value of exactly 1 counts as on; any other number leaves the box
            // unchecked. Setting IsChecked in code does not raise Click, so nothing is written
            // back.
            CheckBox_3D.IsChecked = app.ARService.fnGetARGlasses_3D() == 1;
        }

        /// <summary>
        /// The cast truncates toward zero, so a slider value of 42.7 is sent as 42.
        /// </summary>
        private void Slider_Backlight_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ((App)System.Windows.Application.Current).ARService.fnSetARGlasses_Backlight((int)e.NewValue);
        }

        private void Slider_Volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ((App)System.Windows.Application.Current).ARService.fnSetARGlasses_Volume((int)e.NewValue);
        }

        /// <summary>
        /// 3D on is 1, off is 0.
        /// </summary>
        private void CheckBox_3D_Click(object sender, RoutedEventArgs e)
        {
            ((App)System.Windows.Application.Current).ARService.fnSetARGlasses_3D(CheckBox_3D.IsChecked == true ? 1 : 0);
        }
    }
}
