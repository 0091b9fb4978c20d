/*
 * Game player window that applies the app's glass styling on load. It declares a Win32 interop
 * signature and structure for listing display devices, plus a display ID constant. Its drag state
 * fields and its tab, add and set handlers have no code behind them here.
 */
using GarsaVan.Alririo_Class;
using GarsaVan.Components;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Point = System.Windows.Point;

namespace GarsaVan.Page
{
    /// <summary>
    /// Game_Player_Window.xaml 的互動邏輯
    /// </summary>
    public partial class Game_Player_Window : Window
    {
        #region Private Member
        // 當前拖曳的矩形
        private Components.DisplayItem draggingRect = null;
        // 拖曳時的偏移量，用來保證滑鼠拖曳時矩形保持在滑鼠點擊的位置
        private Point offset;
        // 當前窗口相關的 DisplayIDv
        public const string DISPLAY_ID = "PSCCDD0";
        #endregion

        /// <summary>
        /// Win32 call that fills one DISPLAY_DEVICE per index. It is called with rising iDevNum
        /// values until it returns false.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "EnumDisplayDevices", CharSet = CharSet.Auto)]
        internal static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        /// <summary>
        /// Sequential layout with fixed-length inline strings of 32 and 128 characters, matching
        /// the Win32 DISPLAY_DEVICE structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct DISPLAY_DEVICE
        {
            /// <summary>
            /// Win32 requires this to hold the structure's size, from Marshal.SizeOf, before the
            /// structure is passed in.
            /// </summary>
            public int cb;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;

            public int StateFlags;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }
        public Game_Player_Window()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((App)System.Windows.Application.Current).SetWindowAeroGlass(this);
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {      
        }

        private async void Button_Add_Click(object sender, RoutedEventArgs e)
        {



        }

        private void Button_Set_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
