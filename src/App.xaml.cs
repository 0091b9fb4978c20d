using GarsaVan.Page;
using GarsaVan.Service;
using GarsaVan.Service.IAR_Service;
using GarsaVan.Service.IBOE_Service;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace GarsaVan
{
    /// <summary>
    /// The program: creates its services once, lists the displays, starts with the menu window
    /// (StartupUri) and gives every window its blur-behind look. The windows reach the services,
    /// the display list and the selected display through (App)Application.Current.
    /// </summary>
    public partial class App : Application
    {
        #region Member

        /// <summary>
        /// Asks EnumDisplayDevices for a monitor's device-interface name (\\?\DISPLAY#MODEL#...).
        /// </summary>
        private const uint EDD_GET_DEVICE_INTERFACE_NAME = 0x00000001;

        public IBOEService BOEService { get; } = new BOE_Service_Base();

        public IARService ARService { get; } = new AR_Service_Base();

        /// <summary>
        /// The attached monitors; AR glasses among them are marked by the AR service.
        /// </summary>
        public ObservableCollection<MonitorInfo> MonitorList { get; } = new ObservableCollection<MonitorInfo>();

        /// <summary>
        /// The display that players, viewers and 3D act on; the first one at start.
        /// </summary>
        public MonitorInfo SelectedMonitor { get; set; }

        #endregion


        #region Method

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            BOEService.fnInit_BOE_SDK();
            ARService.fnInit();
            fnLoadMonitorList();
            ARService.fnCheckDisplayIsARGlasses(MonitorList);
            SelectedMonitor = MonitorList.FirstOrDefault();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            ARService.fnReleaseARGlasses();
        }

        /// <summary>
        /// Lists the monitors of every display adapter: the device-interface name is the
        /// FullDeviceID, and its model code (the part after DISPLAY#) the ModelName.
        /// </summary>
        private void fnLoadMonitorList()
        {
            var adapter = new Game_Player_Window.DISPLAY_DEVICE();
            adapter.cb = Marshal.SizeOf(adapter);
            for (uint a = 0; Game_Player_Window.EnumDisplayDevices(null, a, ref adapter, 0); a++)
            {
                var monitor = new Game_Player_Window.DISPLAY_DEVICE();
                monitor.cb = Marshal.SizeOf(monitor);
                for (uint m = 0; Game_Player_Window.EnumDisplayDevices(adapter.DeviceName, m, ref monitor, EDD_GET_DEVICE_INTERFACE_NAME); m++)
                {
                    var parts = monitor.DeviceID.Split('#');
                    MonitorList.Add(new MonitorInfo
                    {
                        FullDeviceID = monitor.DeviceID,
                        ModelName = parts.Length > 1 ? parts[1] : monitor.DeviceID,
                        CurrentDisplayType = CurrentDisplayType.Monitor
                    });
                }
            }
        }

        [DllImport("user32.dll")]
        private static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref WindowCompositionAttributeData data);

        /// <summary>
        /// Turns on the blur-behind accent of the window through SetWindowCompositionAttribute.
        /// </summary>
        public void SetWindowAeroGlass(Window window)
        {
            var accent = new AccentPolicy { AccentState = AccentState.ACCENT_ENABLE_BLURBEHIND };
            int accentSize = Marshal.SizeOf(accent);
            IntPtr accentPtr = Marshal.AllocHGlobal(accentSize);
            try
            {
                Marshal.StructureToPtr(accent, accentPtr, false);
                var data = new WindowCompositionAttributeData
                {
                    Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY,
                    Data = accentPtr,
                    SizeOfData = accentSize
                };
                SetWindowCompositionAttribute(new WindowInteropHelper(window).Handle, ref data);
            }
            finally
            {
                Marshal.FreeHGlobal(accentPtr);
            }
        }

        #endregion
    }
}
