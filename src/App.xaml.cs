using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace GarsaVan
{
    /// <summary>
    /// The program: starts with the menu window (StartupUri) and gives every window its
    /// blur-behind look.
    /// </summary>
    public partial class App : Application
    {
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
    }
}
