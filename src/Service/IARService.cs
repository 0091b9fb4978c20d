using System.Collections.ObjectModel;

namespace GarsaVan.Service
{
    /// <summary>
    /// Contract for AR glasses control: 3D mode, volume and backlight, each with a getter and a
    /// setter.
    /// </summary>
    public interface IARService
    {
        void fnInit();
        void fnSetARGlasses_3D(int onoff);
        void fnSetARGlasses_Volume(int num);
        void fnSetARGlasses_Backlight(int num);
        void fnReleaseARGlasses();
        int fnGetARGlasses_3D();
        int fnGetARGlasses_Volume();
        int fnGetARGlasses_Backlight();
        /// <summary>
        /// Marks the displays whose model name is a scanned AR glasses device.
        /// </summary>
        void fnCheckDisplayIsARGlasses(ObservableCollection<MonitorInfo> info);
    }
}
