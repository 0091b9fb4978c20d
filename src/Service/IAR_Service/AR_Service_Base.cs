using GarsaVan.Alririo_Class;
using System.Collections.ObjectModel;
using System.IO;

namespace GarsaVan.Service.IAR_Service
{
    /// <summary>
    /// Wraps one AR_Glasses instance; every member except fnInit and fnReleaseARGlasses needs
    /// fnInit to have run first.
    /// </summary>
    public class AR_Service_Base : IARService
    {

        #region Member
        /// <summary>
        /// Stays null until fnInit runs.
        /// </summary>
        AR_Glasses _AR_Glasses;

        #endregion
        #region Method

        /// <summary>
        /// 初始化輕顯AR
        /// </summary>
        public void fnInit()
        {
            // The device JSON files are read from the config folder next to the executable.
            var SDKconfig = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"config");

            _AR_Glasses = new AR_Glasses(SDKconfig);
            _AR_Glasses.Init(Path.Combine(SDKconfig, "device_g330_lib.json"));

            // 快速掃描 / 連接
            _AR_Glasses.AutoScan((bool connected, string ptr) =>
            {
            }, Path.Combine(SDKconfig, "device_config.json"));
        }


        /// <summary>
        /// 開啟3D
        /// </summary>
        /// <param name="onoff"></param>
        public void fnSetARGlasses_3D(int onoff)
        {
            // The byte cast keeps only the low 8 bits; for example, 256 becomes 0.
            _AR_Glasses.SetDisplayMode((byte)(onoff));
        }


        /// <summary>
        /// 改變ARVolume
        /// </summary>
        /// <param name="num"></param>
        public void fnSetARGlasses_Volume(int num)
        {
            // Values outside 0–255 wrap around when cast to byte.
            _AR_Glasses.SetVolume((byte)num);
        }


        /// <summary>
        /// 改變ARBacklight
        /// </summary>
        /// <param name="num"></param>
        public void fnSetARGlasses_Backlight(int num)
        {
            // Values outside 0–255 wrap around when cast to byte.
            _AR_Glasses.SetBacklight((byte)num);
        }


        /// <summary>
        /// Alririo AR 釋放控制權
        /// </summary>
        public void fnReleaseARGlasses()
        {
            // Null-safe, so it can be called even when fnInit never ran.
            _AR_Glasses?.Dispose();
        }


        /// <summary>
        /// Alririo AR取得3D讀檔
        /// </summary>
        public int fnGetARGlasses_3D()
        {
            return _AR_Glasses.GetDisplayMode();
        }


        /// <summary>
        /// Alririo AR取得Volume讀檔
        /// </summary>
        public int fnGetARGlasses_Volume()
        {
            return _AR_Glasses.GetVolume();
        }


        /// <summary>
        /// Alririo AR取得Backlight讀檔
        /// </summary>
        public int fnGetARGlasses_Backlight()
        {
            return _AR_Glasses.GetBacklight();
        }

        /// <summary>
        /// 標記哪些螢幕是 AR 眼鏡 (marks the displays that are scanned AR glasses)
        /// </summary>
        public void fnCheckDisplayIsARGlasses(ObservableCollection<MonitorInfo> info)
        {
            _AR_Glasses.fnCheckDisplayIsARGlasses(info);
        }

        #endregion

   
    }
}
