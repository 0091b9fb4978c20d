/*
 * Declares the contract for a media player and model viewer service. It covers saving and loading
 * history lists as JSON, building preview images, browsing for files, launching players and
 * viewers on a monitor, locating a screen from filter strings, and switching 3D display mode.
 * Callers work through the shared collections passed in rather than through returned lists.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Media;

namespace GarsaVan.Service
{
    public interface IBOEService
    {
        void fnMedia_Player_HistoryInfo_List_WriteJson(ObservableCollection<Media_Player_HistoryInfo> List);
        /// <summary>
        /// Returns nothing, so loaded entries can only reach the caller through the collection
        /// passed in.
        /// </summary>
        void fnMedia_Player_HistoryInfo_List_GetJson(ObservableCollection<Media_Player_HistoryInfo> List);
        void fnModel_Viewer_HistoryInfo_List_WriteJson(ObservableCollection<Model_Viewer_HistoryInfo> List);
        void fnModel_Viewer_HistoryInfo_List_GetJson(ObservableCollection<Model_Viewer_HistoryInfo> List);
        ImageSource fnGetVideoShow(string FileName);
        ImageSource fnGetImageShow();
        ImageSource fnGetImageShow0();
        ImageSource fnGetImageShows(string path);
        Task fnModelViewerRotation(object parameter);
        /// <summary>
        /// Pairs with the rotation start method above, taking the same untyped parameter.
        /// </summary>
        Task StopModelViewerRotation(object parameter);
        Task fnLaunchF3DRotation(string modelPath);
        void fnLaunchF3D(string modelPath);
        (bool succeed, string fileName, string fileSize, string createdTime, string DisplayName) fnBrowseModelViewerFile();
        (bool succeed, string fileName, string fileSize, string createdTime, string resolution, string DisplayName) fnBrowseMediaPlayerFile();
        void fnStartMediaPlayer(string path, ImageSource source, MonitorInfo info, ObservableCollection<Media_Player_HistoryInfo> List, ObservableCollection<ScreenFormatItem> ScreenFormatsList, ObservableCollection<ScreenRatioItem> ScreenRatioItemList, ObservableCollection<ScreenWeaveItem> ScreenWeaveList);
        void fnLaunchBOEMediaPlayer(Media_Player_HistoryInfo HistoryInfo, MonitorInfo info, ObservableCollection<ScreenFormatItem> ScreenFormatsList, ObservableCollection<ScreenRatioItem> ScreenRatioItemList, ObservableCollection<ScreenWeaveItem> ScreenWeaveList);
        void fnLaunchBOEModelViewer(Model_Viewer_HistoryInfo model, MonitorInfo info);
        int fnGetBOEScreenIndex(string[] filters);
        /// <summary>
        /// Takes the same filter array as the index lookup but returns an identifier string.
        /// </summary>
        string fnGetBOEScreenID(string[] filters);
        void fn3D_BOE(CurrentDisplayType type);
        /// <summary>
        /// Undoes the 3D switch and takes the same display type.
        /// </summary>
        void fn3D_ReleaseBOE(CurrentDisplayType type);
        void fnInit_BOE_SDK();
        bool fnGet3DMode();
    }
}
