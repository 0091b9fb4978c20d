/*
 * Manages 3D content for the app: it keeps media-player and model-viewer history lists as JSON
 * files in the current working directory and builds their thumbnails. Video thumbnails come from
 * the first OpenCV frame; model thumbnails are PNGs that the f3d-console executable renders into
 * output/Default.png. It launches the external 3D player and viewer processes on the screen
 * matched through BOE_API, and it wraps that SDK's 3D on/off and init calls. All model previews
 * share one output file, so each blocking fnLaunchF3D call must finish before fnGetImageShow reads
 * the file. Rotation previews instead read numbered frames from the Pictures folder, with _Lock,
 * _Proc and IsRunning coordinating the renderer and its exit.
 */
using OpenCvSharp;
using OpenCvSharp.WpfExtensions;
using GarsaVan.Alririo_Class;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static GarsaVan.Alririo_Class.BOE_API;

namespace GarsaVan.Service.IBOE_Service
{
    public class BOE_Service_Base : IBOEService
    {

        #region Member

        /// <summary>
        /// One-slot gate so only one fnModelViewerRotation runs at a time; a caller that cannot
        /// enter within 1000 ms gives up and cancels that model's token instead of queuing.
        /// </summary>
        private readonly SemaphoreSlim _Lock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// One-slot gate around StopModelViewerRotation, so concurrent stops don't kill the
        /// renderer or restore images at the same time.
        /// </summary>
        private readonly SemaphoreSlim _F3dLock = new SemaphoreSlim(1, 1);

        // Media_Player 歷史紀錄文件路徑（專用於 3D Media Player）
        private const string _MediaPlayer_HistoryFilePath = "History.json";

        // Model_Viewer 歷史紀錄文件路徑（專用於 3D Model Viewer）
        private const string _ModelViewer_HistoryFilePath = "History_ModelViewer.json";

        /// <summary>
        /// Handle to the last media player launched here, disposed before the next launch replaces
        /// it.
        /// </summary>
        private Process? _Proc_BOE_Media_Player;

        /// <summary>
        /// Handle to the last model viewer launched here, disposed before the next launch replaces
        /// it.
        /// </summary>
        private Process _Proc_BOE_Viewer_Model;

        /// <summary>
        /// Renderer started by fnLaunchF3DRotation, which StopModelViewerRotation kills;
        /// fnLaunchF3D uses its own local process, so that process is never stored here.
        /// </summary>
        private Process? _Proc;

        /// <summary>
        /// Set to true by ProcessExited when the rotation renderer exits; fnLaunchF3DRotation
        /// resets it to false before each launch and polls it to know when rendering is done.
        /// </summary>
        public bool IsRunning = false;

        #endregion


        #region Method

        /// <summary>
        /// 將Media_Player歷史紀錄寫入JSON檔案
        /// </summary>
        /// <param name="List"></param>
        public void fnMedia_Player_HistoryInfo_List_WriteJson(ObservableCollection<Media_Player_HistoryInfo> List)
        {
            // 將 List<HistoryItem> 轉為 JSON 字串（美化格式）
            string json = JsonSerializer.Serialize(
                List,
                new JsonSerializerOptions { WriteIndented = true }
            );
            // 將 JSON 字串寫入檔案（會自動建立或覆蓋檔案）
            File.WriteAllText(_MediaPlayer_HistoryFilePath, json);
        }


        /// <summary>
        /// 讀取JSON檔案並轉換為物件
        /// </summary>
        /// <param name="List"></param>
        public void fnMedia_Player_HistoryInfo_List_GetJson(ObservableCollection<Media_Player_HistoryInfo> List)
        {
            // Becomes true once at least one saved entry whose file still exists has been added;
            // if it stays false, the three preload videos are added. Entries are appended to
            // whatever the list already holds.
            bool IfMediumInfo = false;

            // 確認檔案是否存在，避免例外
            if (File.Exists(_MediaPlayer_HistoryFilePath))
            {
                // 將檔案中的 JSON 反序列化為 List<HistoryItem> 物件
                // 若 JSON 為 null，將回傳 null
                var items = JsonSerializer.Deserialize<List<Media_Player_HistoryInfo>>(File.ReadAllText(_MediaPlayer_HistoryFilePath));

                // Only entries whose PathOrUrl is an existing local file are kept. A URL or a
                // moved file is dropped, and it vanishes from disk once the list is written back.
                foreach (var item in items)
                {
                    // 檢查檔案是否存在
                    if (File.Exists(item.PathOrUrl))
                    {
                        // The thumbnail is rebuilt from the file's first frame on every load; it
                        // is null when OpenCV yields no frame.
                        item.Map = fnGetVideoShow(item.PathOrUrl);
                        List.Add(item);

                        IfMediumInfo = true;
                    }

                }
            }


            // 若清單為空，則預設使用測試影片
            if (IfMediumInfo == false)
            {

                // Preload videos are looked up in the application base directory rather than the
                // working directory used for History.json.
                var appDir = AppDomain.CurrentDomain.BaseDirectory;
                var path1 = Path.Combine(appDir, "Preload_Video_1.mp4");
                var path2 = Path.Combine(appDir, "Preload_Video_2.mp4");
                var path3 = Path.Combine(appDir, "Preload_Video_3.mp4");

                // All three preload entries use side-by-side 3D with half-size ratio and 3D weave,
                // unlike the 2D full-size defaults fnStartMediaPlayer gives to newly opened files.
                var InfoItem3 = new Media_Player_HistoryInfo
                {
                    Type = Media_Player_Type.File,
                    DisplayName = "Preload_Video_3.mp4",
                    Status = staus.other,
                    Format = ScreenFormat._3D_LR,
                    PathOrUrl = path3,
                    Map = fnGetVideoShow(path3),
                    Weave = ScreenWeave._3D,
                    Lan = ScreenLan.eng,
                    Ratio = ScreenRatio.LrHalfSize
                };

                var InfoItem2 = new Media_Player_HistoryInfo
                {
                    Type = Media_Player_Type.File,
                    DisplayName = "Preload_Video_2.mp4",
                    Status = staus.other,
                    Format = ScreenFormat._3D_LR,
                    PathOrUrl = path2,
                    Map = fnGetVideoShow(path2),
                    Weave = ScreenWeave._3D,
                    Lan = ScreenLan.eng,
                    Ratio = ScreenRatio.LrHalfSize
                };

                var InfoItem1 = new Media_Player_HistoryInfo
                {
                    Type = Media_Player_Type.File,
                    DisplayName = "Preload_Video_1.mp4",
                    Status = staus.other,
                    Format = ScreenFormat._3D_LR,
                    PathOrUrl = path1,
                    Map = fnGetVideoShow(path1),
                    Weave = ScreenWeave._3D,
                    Lan = ScreenLan.eng,
                    Ratio = ScreenRatio.LrHalfSize
                };

                // Added in the order 3, 2, 1, so Preload_Video_3.mp4 is the first item shown.
                List.Add(InfoItem3);
                List.Add(InfoItem2);
                List.Add(InfoItem1);
            }
        }


        /// <summary>
        /// 顯示模型歷史紀錄寫入JSON檔案
        /// </summary>
        /// <param name="List"></param>
        public void fnModel_Viewer_HistoryInfo_List_WriteJson(ObservableCollection<Model_Viewer_HistoryInfo> List)
        {
            // 將 List<HistoryItem> 轉為 JSON 字串（美化格式）
            string json = JsonSerializer.Serialize(
                List,
                new JsonSerializerOptions { WriteIndented = true }
            );
            // 將 JSON 字串寫入檔案（專用於 3D Model Viewer）
            File.WriteAllText(_ModelViewer_HistoryFilePath, json);
        }


        /// <summary>
        /// 讀取 3D Model Viewer 的歷史紀錄.json
        /// </summary>
        /// <param name="List">歷史紀錄清單</param>
        public void fnModel_Viewer_HistoryInfo_List_GetJson(ObservableCollection<Model_Viewer_HistoryInfo> List)
        {
            // 標記是否有讀取到有效的歷史紀錄項目
            bool ifModelViewerInfo = false;
            // 若 Model Viewer 歷史紀錄檔存在就讀取
            if (File.Exists(_ModelViewer_HistoryFilePath))
            {
                // 反序列化 JSON，轉成 List<Model_Viewer_HistoryInfo>
                var items = JsonSerializer.Deserialize<List<Model_Viewer_HistoryInfo>>(File.ReadAllText(_ModelViewer_HistoryFilePath));

                // 逐一處理每個項目
                foreach (var item in items)
                {
                    // 確認檔案真實存在後才加入 List
                    if (File.Exists(item.PathOrUrl))
                    {
                        // 使用 F3D 輸出模型圖片
                        fnLaunchF3D(item.PathOrUrl);

                        // 繼續更新 UI 顯示圖片
                        item.Map = fnGetImageShow();
                        // OLDMap keeps the static render so that StopModelViewerRotation can
                        // restore it after rotation frames have replaced Map.
                        item.OLDMap = item.Map;
                        List.Add(item);

                        ifModelViewerInfo = true;
                    }
                }
            }

            // Fallback to three bundled models when no saved entry points to an existing file.
            if (ifModelViewerInfo == false)
            {
                var appDir = AppDomain.CurrentDomain.BaseDirectory;
                
                // Each fnLaunchF3D overwrites output/Default.png and blocks until the renderer
                // exits, so each item must read the image before the next model is rendered. Map
                // and OLDMap load the file separately, giving two frozen bitmaps of the same
                // render.
                var path1 = Path.Combine(appDir, "Preload_Model_1.glb");
                var path2 = Path.Combine(appDir, "Preload_Model_2.glb");
                var path3 = Path.Combine(appDir, "Preload_Model_3.glb");

                // 使用 F3D 輸出模型圖片
                fnLaunchF3D(path1);

                var InfoItem1 = new Model_Viewer_HistoryInfo
                {
                    DisplayName = "Preload_Model_1.glb",
                    Status = staus.other,
                    PathOrUrl = path1,
                    Map = fnGetImageShow(),
                    OLDMap = fnGetImageShow(),
                    Weave = ScreenWeave._3D,
                    Lan = ScreenLan.eng
                };

                // 使用 F3D 輸出模型圖片
                fnLaunchF3D(path2);

                var InfoItem2 = new Model_Viewer_HistoryInfo
                {
                    DisplayName = "Preload_Model_2.glb",
                    Status = staus.other,
                    PathOrUrl = path2,
                    Map = fnGetImageShow(),
                    OLDMap = fnGetImageShow(),
                    Weave = ScreenWeave._3D,
                    Lan = ScreenLan.eng
                };

                fnLaunchF3D(path3);

                var InfoItem3 = new Model_Viewer_HistoryInfo
                {
                    DisplayName = "Preload_Model_3.glb",
                    Status = staus.other,
                    PathOrUrl = path3,
                    Map = fnGetImageShow(),
                    OLDMap = fnGetImageShow(),
                    Weave = ScreenWeave._3D,
                    Lan = ScreenLan.eng
                };

                // Added in reverse order, so Preload_Model_3.glb is listed first.
                List.Add(InfoItem3);
                List.Add(InfoItem2);
                List.Add(InfoItem1);
            }
        }


        /// <summary>
        /// 取得影片或圖片的縮圖快照
        /// </summary>
        /// <param name="FileName">影片或圖片路徑</param>
        /// <returns>影片或圖片快照</returns>
        public ImageSource? fnGetVideoShow(string FileName)
        {
            // 使用 OpenCV 的 VideoCapture 讀取影片或圖片
            using VideoCapture capture = new VideoCapture(FileName, VideoCaptureAPIs.ANY);

            // 建立一個 Mat 物件用來儲存影片影格
            using Mat frame = new Mat();

            // Only the first frame is read. The result is null when the capture cannot be read or
            // yields an empty Mat; both are disposed by their using declarations when the method
            // returns.
            if (capture.Read(frame) && !frame.Empty())
            {
                // 將影片第一幀轉換成 WPF ImageSource 並顯示在 UI 上
                BitmapSource img = BitmapSourceConverter.ToBitmapSource(frame);

                return img;
            }
            return null;
        }


        /// <summary>
        /// 顯示模型顯示圖片
        /// </summary>
        public ImageSource? fnGetImageShow()
        {
            string BasePath = AppDomain.CurrentDomain.BaseDirectory;
            // Returns null until some fnLaunchF3D call has produced a render.
            if (!File.Exists(Path.Combine(BasePath, @"output/Default.png"))) { return null; }

            var bi = new BitmapImage();
            bi.BeginInit();
            // OnLoad decodes the whole file during EndInit, so the file isn't held open and the
            // next render can overwrite it. IgnoreImageCache forces a fresh read, because the same
            // URI is reused for every model. Freeze lets the bitmap be assigned from the worker
            // thread used after rotation.
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            bi.UriSource = new Uri(Path.Combine(BasePath, @"output/Default.png"), UriKind.Absolute);
            bi.EndInit();
            bi.Freeze(); // optional, for thread safety
            return bi;
        }


        /// <summary>
        /// 顯示圖片  Preload 圖片
        /// </summary>
        public ImageSource? fnGetImageShow0()
        {
            // Loads only the first rotation frame, out_000.png, from the user's Pictures folder.
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (!File.Exists(Path.Combine(documentsPath, "out_000.png"))) { return null; }

            var bi = new BitmapImage();
            bi.BeginInit();
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            bi.UriSource = new Uri(Path.Combine(documentsPath, "out_000.png"), UriKind.Absolute);
            bi.EndInit();
            bi.Freeze(); // optional, for thread safety
            return bi;
        }


        /// <summary>
        /// 顯示圖片  OutPut 圖片
        /// </summary>
        /// <param name="path">圖片路徑</param>
        public ImageSource? fnGetImageShows(string path)
        {
            // Same load-and-freeze pattern as fnGetImageShow, for any path; the rotation loop uses
            // it for each frame.
            if (File.Exists(path))
            {
                var bi = new BitmapImage();
                bi.BeginInit();
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                bi.UriSource = new Uri(path, UriKind.Absolute);
                bi.EndInit();
                bi.Freeze(); // optional, for thread safety
                return bi;
            }
            else return null;
        }


        /// <summary>
        /// 旋轉模型視圖 F3D 輸出連續圖像到主程式 UI上
        /// </summary>
        /// <param name="parameter">Model_Viewer_HistoryInfo 物件</param>
        public async Task fnModelViewerRotation(object parameter)
        {
            // 等待取得鎖（最多等待 1 秒）
            if (!await _Lock.WaitAsync(1000))
            {
                // Another rotation holds the lock. This caller clears the loading flag and cancels
                // the model's current token, which also stops a running rotation if that rotation
                // belongs to the same object.
                if (parameter is Model_Viewer_HistoryInfo model)
                {
                    model.IsLoading = false;
                    model.RotationCts?.Cancel();
                }

                return;
            }

            Model_Viewer_HistoryInfo _Info;

            try
            {
                // 將傳入的參數轉為旋轉資訊物件 F3D為零件型模型
                _Info = parameter as Model_Viewer_HistoryInfo;

                // A parameter that isn't a Model_Viewer_HistoryInfo returns here, but finally
                // still releases the lock.
                if (_Info == null) return;

                // 設置為載入中狀態
                _Info.IsLoading = true;

                // 取消前一輪的旋轉任務
                _Info.RotationCts?.Cancel();

                // 建立新的 CancellationTokenSource 供本輪旋轉使用
                _Info.RotationCts = new CancellationTokenSource();
                // The token is captured locally, so a later call that replaces RotationCts cannot
                // change which token this loop observes.
                var token = _Info.RotationCts.Token;

                // A cancelled Task.Delay raises TaskCanceledException, caught just below.
                // ThrowIfCancellationRequested raises OperationCanceledException, its base type,
                // which passes the inner catch and is handled by the outer one. Either way,
                // finally releases _Lock.
                try
                {
                    // 呼叫 F3D 啟動伴生執行緒 用來連續輸出圖像
                    await fnLaunchF3DRotation(_Info.PathOrUrl);

                    // 取得 Pictures 資料夾路徑
                    string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

                    // Loading ends once the renderer has exited, because fnLaunchF3DRotation waits
                    // for that.
                    _Info.IsLoading = false;

                    // 循環兩次完整旋轉
                    for (int Repeat = 0; Repeat <= 1; Repeat++)
                    {
                        // 從 0 度到 114 度，每次增加 6 度共 20圖片循環旋轉一次
                        for (int angle = 0; angle <= 114; angle += 6)
                        {
                            // 每幀前先檢查是否被取消
                            token.ThrowIfCancellationRequested();

                            // 格式化檔名 例如: out_000.png,out_006.png,out_012.png，F3D 打流比較慢
                            string frameFileName = $"out_{angle:D3}.png";
                            // For angle 6 this gives out_006.png in Pictures. Two passes of 20
                            // angles (0 to 114 step 6) show 40 frames 110 ms apart, about 4.4
                            // seconds. A frame that is missing or still locked is skipped and the
                            // previous image stays.
                            string frameFilePath = Path.Combine(documentsPath, frameFileName);

                            // 若圖片已生成則更新 UI，要有字尾,(_000)
                            if (File.Exists(frameFilePath) && IsFileReady(frameFilePath))
                            {
                                // Map is replaced for this frame only; OLDMap still holds the
                                // static render.
                                _Info.Map = fnGetImageShows(frameFilePath);
                                token.ThrowIfCancellationRequested();
                            }
                            // The delay observes the token, so a stop during the wait ends the
                            // loop at once.
                            await Task.Delay(110, token);
                        }
                    }

                    // 結束後重新輸出並顯示預設模型圖片
                    await Task.Run
                    (
                      () =>
                      {
                          // After the animation, the static preview is re-rendered on a worker
                          // thread, because fnLaunchF3D blocks until its process exits.
                          fnLaunchF3D(_Info.PathOrUrl);

                          _Info.Map = fnGetImageShow();

                          _Info.OLDMap = _Info.Map;
                      }
                    );

                    return;
                }
                catch (TaskCanceledException)
                {
                    // 任務被取消: 忽略
                    return;
                }
            }
            catch (OperationCanceledException)
            {
                // 任務被取消: 忽略
                return;
            }
            finally
            {
                // 無論成功失敗都要釋放鎖，允許下一輪旋轉進入
                _Lock.Release();
            }
        }

        // 判斷圖片是否已經寫完
        private bool IsFileReady(string path)
        {
            // Opening with FileShare.None fails while any other handle is open, such as a writer
            // still producing the frame. That failure, or a zero-length file, reports not ready.
            try
            {
                using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return stream.Length > 0;
                }
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 終止F3D檔案
        /// </summary>
        /// <param name="parameter">Model_Viewer_HistoryInfo 物件</param>
        public async Task StopModelViewerRotation(object parameter)
        {
            // Waits without a timeout, unlike the rotation's 1000 ms limit.
            await _F3dLock.WaitAsync();

            try
            {
                Model_Viewer_HistoryInfo _Info = parameter as Model_Viewer_HistoryInfo;
                // A non-model parameter returns here; finally releases _F3dLock.
                if (_Info == null) return;

                //終止F3D
                _Info.RotationCts?.Cancel();

                 // 終止正在運行的 F3D
                 if (_Proc != null && !_Proc.HasExited)
                 {
                     // Only the tracked rotation renderer is killed; a blocking fnLaunchF3D render
                     // is not touched. Any exception from these steps ends the method through the
                     // catch below.
                     _Proc.Kill();
                 }

                _Info.IsLoading = false;
                // Restoring the static preview is started on a worker thread and not awaited;
                // errors are swallowed.
                _ = Task.Run(()=> { try { _Info.Map = _Info.OLDMap; } catch (Exception) { } });

            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                _F3dLock.Release();
            }

        }


        /// <summary>
        /// 旋轉視角後自動啟動輸出模型圖片
        /// </summary>
        /// <param name="modelPath"></param>
        public async Task fnLaunchF3DRotation(string modelPath)
        {
            // Reset before starting the process, so the previous renderer's exit does not end the
            // new wait immediately.
            IsRunning = false;

            string BasePath = AppDomain.CurrentDomain.BaseDirectory;
            string F3D_exe = Path.Combine(BasePath, "ModelViewer", "F3D", "f3d-console.exe");
            string scriptPath = Path.Combine(BasePath, "ModelViewer", "F3D", "example_script.txt");

            // 確保 output 目錄存在
            string outputDir = Path.Combine(BasePath, @"output");
            // CreateDirectory does nothing if output already exists.
            Directory.CreateDirectory(outputDir);

            // The rendering here is driven by example_script.txt with headlight lighting at 2.0.
            var psi = new ProcessStartInfo
            {
                FileName = F3D_exe,
                // 使用 script 控制輸出目錄與格式
                Arguments = $"\"{modelPath}\" --command-script \"{scriptPath}\" --output=\"{Path.Combine(outputDir, "Default.png")}\" --light-intensity=2.0 --define=render.light.type=HEADLIGHT",
                WorkingDirectory = Path.GetDirectoryName(F3D_exe),
                UseShellExecute = false,
                CreateNoWindow = true,
            };

            // Stored in _Proc so StopModelViewerRotation can kill this renderer.
            _Proc = Process.Start(psi);

            // 啟用事件
            _Proc.EnableRaisingEvents = true;
            // An exit that happens before this handler is attached raises no event, so the wait
            // loop below also ends on HasExited.
            _Proc.Exited += ProcessExited;

            // Polls every 20 ms until either the Exited handler sets IsRunning or HasExited is
            // true. There is no timeout, so the caller waits as long as the renderer runs.
            do
            {
                // 等待直到 Exited 把 IsRunning 設為 true
                await Task.Delay(20);
            } while (!IsRunning && !_Proc.HasExited);

        }


        /// <summary>
        /// 啟動主程式開啟F3D輸出模型圖片
        /// </summary>
        /// <param name="modelPath"></param>
        public void fnLaunchF3D(string modelPath)
        {

            // The renderer and its working directory are resolved from the application base
            // directory, not the current directory.
            string BasePath = AppDomain.CurrentDomain.BaseDirectory;
            string F3D_exe = Path.Combine(BasePath, "ModelViewer", "F3D", "f3d-console.exe");
            string scriptPath = Path.Combine(BasePath, "ModelViewer", "F3D", "example_script.txt");

            // 副檔名(判斷是否為 .glb)
            string _extension = Path.GetExtension(modelPath);

            // 確保 output 目錄存在
            string outputDir = Path.Combine(BasePath, @"output");

            // .glb 模型使用較高的光照強度
            int lightIntensity = (_extension == ".glb" ? 3 : 2);

            // The light intensity is 3 for ".glb" and 2 otherwise. The comparison is
            // case-sensitive, so ".GLB" gets 2.
            Directory.CreateDirectory(outputDir);

            // The static render adds a grid, grey background, skybox and HDRI ambient lighting,
            // and writes the same Default.png that fnGetImageShow reads.
            var psi = new ProcessStartInfo
            {
                FileName = F3D_exe,

                Arguments = $"\"{modelPath}\" --output=\"{Path.Combine(outputDir, "Default.png")}\" --grid --grid-unit=10 --background-color 0.3,0.3,0.3 --hdri-skybox true --light-intensity=\"{lightIntensity}\" --define=render.light.type=HEADLIGHT --hdri-file=environment.hdr --hdri-ambient\"",
                WorkingDirectory = Path.GetDirectoryName(F3D_exe),
                UseShellExecute = false,
                CreateNoWindow = true,
            };

            //调用 f3d-console.exe
            using var Proc = Process.Start(psi);

            // Blocks the calling thread until rendering ends; that is why callers can load
            // Default.png right after this returns.
            Proc.WaitForExit();

        }


        /// <summary>
        /// F3D 旋轉圖片顯示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProcessExited(object sender, EventArgs e)
        {
            // Raised on a worker thread when the rotation renderer exits; it ends the polling loop
            // in fnLaunchF3DRotation.
            IsRunning = true;
        }


        #region Browse File
        /// <summary>
        /// 
        /// 瀏覽文件
        /// </summary>
        /// <returns>
        /// 回傳包含以下五個項目的元組欄位：
        /// 1. succeed：是否成功選擇檔案（true/false）
        /// 2. fileName：檔案完整路徑
        /// 3. fileSize：檔案大小（格式化為 MB）
        /// 4. createdTime：檔案建立時間（格式：yyyy-MM-dd HH:mm:ss）
        /// 5. DisplayName：檔案副檔名（包含點，例如 ".obj", ".stl"）
        /// </returns>
        public (bool succeed, string fileName, string fileSize, string createdTime, string DisplayName) fnBrowseModelViewerFile()
        {
            // Filter groups are mesh formats, CAD formats and all files.
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = "Select Model File",
                Filter = "3D Model|*.obj;*.stl;*.fbx;*.ply;*.3ds;*.dae;*.gltf;*.glb|" +
                         "CAD Model|*.step;*.stp;*.iges;*.igs|" +
                         "All Files|*.*"
            };

            // ShowDialog returns a nullable bool; cancel or close gives false or null, and both
            // take the empty-tuple path.
            if (dialog.ShowDialog() == true)
            {
                // 取得檔名字串 完整路徑 例如 D:\CameraWork\Project\3DPortal\Images\mymodel.obj
                string filename = dialog.FileName;

                // Size in MB with two decimals: 5,242,880 bytes / 1024 / 1024 gives "5.00 MB".
                var fileInfo = new FileInfo(filename);
                // 取得檔名大小
                string fileSize = $"{fileInfo.Length / 1024.0 / 1024.0:F2} MB";
                //取得檔名創建日期
                var created = fileInfo.CreationTime.ToString("yyyy-MM-dd HH:mm:ss");
                //取得副檔名
                var extension = fileInfo.Extension;

                // Renders the preview before returning, so the caller can load Default.png
                // immediately.
                fnLaunchF3D(filename);

                // The last element holds the extension with its dot, such as ".obj".
                return (true, filename, fileSize, created, extension);
            }
            else
            {
                // Empty strings rather than nulls on cancel.
                return (false, "", "", "", "");
            }

        }


        /// <summary>
        /// 
        /// 瀏覽文件
        /// </summary>
        /// <returns>
        /// 回傳包含以下六個項目的元組欄位：
        /// 1. succeed：是否成功選擇檔案（true/false）
        /// 2. fileName：檔案完整路徑
        /// 3. fileSize：檔案大小（格式化為 MB）
        /// 4. createdTime：檔案建立時間（格式：yyyy-MM-dd HH:mm:ss）
        /// 5. resolution：圖片解析度（例如 "1920 x 1080"，無法取得時為 "Unknown"）
        /// 6. DisplayName：檔案格式（大寫且不含點，例如 "MP4", "PNG"）
        /// </returns>
        public (bool succeed, string fileName, string fileSize, string createdTime, string resolution, string DisplayName) fnBrowseMediaPlayerFile()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = "Select Media File",

                Filter = "Media Files|*.mp4;*.mkv;*.avi;*.jpg;*.png;*.jpeg|All Files|*.*"
            };

            if (dialog.ShowDialog() == true)
            {
                var fileName = dialog.FileName;
                var fileInfo = new FileInfo(fileName);
                // Same size formatting as the model browser.
                var fileSize = $"{fileInfo.Length / 1024.0 / 1024.0:F2} MB";
                var createdTime = fileInfo.CreationTime.ToString("yyyy-MM-dd HH:mm:ss");
                // ".mp4" becomes "MP4".
                var format = fileInfo.Extension.Replace(".", "").ToUpper();
                // Files that can't be decoded as images, such as videos, come back as "Unknown".
                var resolution = GetImageResolution(fileName);

                return (true,fileName, fileSize, createdTime, resolution, format);
            }

            return (false, "", "", "", "", "");
        }


        /// <summary>
        /// 取得圖片解析度大小
        /// </summary>
        /// <param name="path"></param>
        private string GetImageResolution(string path)
        {
            try
            {
                var decoder = new BitmapImage();
                decoder.BeginInit();
                // OnLoad makes PixelWidth and PixelHeight valid right after EndInit and releases
                // the file afterwards.
                decoder.CacheOption = BitmapCacheOption.OnLoad;
                decoder.UriSource = new Uri(path);
                decoder.EndInit();
                return $"{decoder.PixelWidth} x {decoder.PixelHeight}";

            }
            catch
            {
                return "Unknown";
            }
        }
        #endregion


        #region Launch BOE_EXE Player

        /// <summary>
        /// 將 影片或圖片視角 框出在輕顯主屏，並開展 輕顯App 進行本屏3D顯示
        /// </summary>
        /// <param name="path">檔案位置</param>
        /// <param name="source">縮圖圖片紀錄</param>
        /// <param name="info">螢幕規格資訊</param>
        /// <param name="List">之前瀏覽紀錄</param>
        public void fnStartMediaPlayer(string path, ImageSource source, MonitorInfo info, ObservableCollection<Media_Player_HistoryInfo> List, ObservableCollection<ScreenFormatItem> ScreenFormatsList, ObservableCollection<ScreenRatioItem> ScreenRatioItemList, ObservableCollection<ScreenWeaveItem> ScreenWeaveList)
        {
            var fileName = Path.GetFileName(path);
            // Lowercased so ".MP4" is matched; any extension not listed below becomes Other.
            var extension = Path.GetExtension(fileName).ToLower();
            var type = Media_Player_Type.File;

            switch (extension)
            {
                case ".mp4":
                case ".mkv":
                case ".avi":
                    type = Media_Player_Type.File;
                    break;
                case ".jpg":
                case ".jpeg":
                case ".png":
                    type = Media_Player_Type.Image;
                    break;
                default:
                    type = Media_Player_Type.Other;
                    break;
            }

            //先刪除 再 插入到第1位
            var existing = List.FirstOrDefault(x => x.PathOrUrl == path);
            // Removing an entry with the same exact PathOrUrl and inserting at index 0 moves a
            // reopened file to the front instead of duplicating it. The match is case-sensitive.
            if (existing != null)
                List.Remove(existing);

            // 插入到第1位
            List.Insert(0, new Media_Player_HistoryInfo
            {
                Type = type,
                DisplayName = fileName,
                PathOrUrl = path,
                Status = staus.Recently,
                Map = source,
                Format = ScreenFormat._3D_LR,
                Lan = ScreenLan.eng,
                Weave = ScreenWeave._2D,
                Ratio = ScreenRatio.FullSize
            });

            // Each call adds one entry, so removing one keeps a list that was at 30 capped at 30.
            if (List.Count > 30)
            {
                List.RemoveAt(List.Count - 1); // 移除最後1個
            }

            // The first 10 entries become Recently, even if marked Favoritely. Later entries
            // become other unless Favoritely, so an entry pushed from index 9 to 10 loses
            // Recently.
            for (int i = 0; i < List.Count; i++)
            {
                if (i < 10)
                {
                    List[i].Status = staus.Recently;
                }
                else
                {
                    if (List[i].Status != staus.Favoritely)
                    {
                        List[i].Status = staus.other;
                    }
                }
            }

            // History is saved before launching the player.
            fnMedia_Player_HistoryInfo_List_WriteJson(List);

            // List[0] is the entry just inserted.
            fnLaunchBOEMediaPlayer(List[0], info, ScreenFormatsList, ScreenRatioItemList, ScreenWeaveList);
        }


        /// <summary>
        /// 啟動 BOE 3D Media Player 並開啟媒體播放器，此方法會先關閉已有實例再重新啟動以確保播放視窗正確置前
        /// </summary>
        /// <param name="HistoryInfo"></param>
        public void fnLaunchBOEMediaPlayer(Media_Player_HistoryInfo HistoryInfo, MonitorInfo info, ObservableCollection<ScreenFormatItem> ScreenFormatsList, ObservableCollection<ScreenRatioItem> ScreenRatioItemList, ObservableCollection<ScreenWeaveItem> ScreenWeaveList)
        {

            // GetProcessesByName needs the name without ".exe"; it must match the executable
            // below.
            var processName = "3DMediaPlayer";
            var exePath = Path.Combine(@"C:\Program Files\BOE\3D Media Player",   // ← 更新為新的安裝路徑
                                      "3DMediaPlayer.exe");

            // 先關掉已有的 3DMediaPlayer process   確保播放視窗置前
            foreach (var p in Process.GetProcessesByName(processName))
            {
                try
                {
                    // Asks each running instance to close, waits up to 1500 ms, then kills it and
                    // waits for exit; any error is ignored.
                    p.CloseMainWindow();
                    if (!p.WaitForExit(1500))
                    {
                        p.Kill();      // 保底
                        p.WaitForExit();
                    }
                }
                catch { /* 忽略關不掉等狀況 */ }
            }

            // 釋放之前的 process
            _Proc_BOE_Media_Player?.Dispose();

            // The trimmed device ID is used as a substring filter in fnGetBOEScreenID.
            var filters = new string[1] { info.FullDeviceID.Trim() };

            int screenIndex = fnGetBOEScreenIndex(filters);

             switch (info.CurrentDisplayType)
            {
                case CurrentDisplayType.Built_in_display:
                case CurrentDisplayType.Monitor:
                    // For monitors and built-in displays, the format, ratio and weave come from
                    // the item with IsSelected in each list; if none is selected, the argument
                    // value is empty.
                    _Proc_BOE_Media_Player = Process.Start(exePath, $"-i \"{HistoryInfo.PathOrUrl}\" -3df {ScreenFormatsList.FirstOrDefault(x => x.IsSelected)?.Value} -sr {ScreenRatioItemList.FirstOrDefault(x => x.IsSelected)?.Value} -3dw {ScreenWeaveList.FirstOrDefault(x => x.IsSelected)?.Value} -di {screenIndex}");
                
                    break;

                case CurrentDisplayType.AR_Glasses:
                    // AR glasses always get fixed 2D, half-size arguments, whatever is selected.
                    _Proc_BOE_Media_Player = Process.Start(exePath, $"-i \"{HistoryInfo.PathOrUrl}\" -3df _2D -sr LrHalfSize -3dw _2D -di {screenIndex}");
                   
                    break;

                default:
                    // Other display types launch nothing and skip the input-idle wait.
                    return;
            }

            // Blocks until the new player's message loop is idle.
            _Proc_BOE_Media_Player.WaitForInputIdle();

        }


        /// <summary>
        /// 啟動 BOE 3D Model Viewer 並開啟模型檢視器，此方法會先關閉已有實例再重新啟動以確保檢視視窗正確置前
        /// </summary>
        /// <param name="model"></param>
        public void fnLaunchBOEModelViewer(Model_Viewer_HistoryInfo model, MonitorInfo info)
        {
            var processName = "3DModelViewer";
            var exePath = Path.Combine(@"C:\Program Files\BOE\3D Model Viewer",   // ← 更新為新的安裝路徑
                                      "3DModelViewer.exe");

            // 先關掉已有的 3DModelViewer process   確保播放視窗置前
            foreach (var p in Process.GetProcessesByName(processName))
            {
                try
                {
                    p.CloseMainWindow();
                    if (!p.WaitForExit(1500))
                    {
                        p.Kill();      // 保底
                        p.WaitForExit();
                    }
                }
                catch { /* 忽略關不掉等狀況 */ }
            }

            // 釋放之前的 process
            _Proc_BOE_Viewer_Model?.Dispose();

            var filters = new string[1] { info.FullDeviceID.Trim() };

            int screenIndex = fnGetBOEScreenIndex(filters);

            switch (info.CurrentDisplayType)
            {
                case CurrentDisplayType.Built_in_display:
                case CurrentDisplayType.Monitor:
                    // The monitor and AR glasses launches differ only in the -3dw value; the
                    // screen index is quoted here, unlike in the media-player arguments.
                    _Proc_BOE_Viewer_Model = Process.Start(exePath, $"-i \"{model.PathOrUrl}\" -zoom 5 -2cd 8 -3dw 1 -di \"{screenIndex}\"");
               
                    break;

                case CurrentDisplayType.AR_Glasses:
                    _Proc_BOE_Viewer_Model = Process.Start(exePath, $"-i \"{model.PathOrUrl}\" -zoom 5 -2cd 8 -3dw 2 -di \"{screenIndex}\"");
             
                    break;


                default:
                    return;
            }

            // After the input-idle wait, a further fixed 1500 ms sleep blocks the caller while the
            // model loads.
            _Proc_BOE_Viewer_Model.WaitForInputIdle();

            //等待模型載入完成
            Thread.Sleep(1500);
        }


        /// <summary>
        /// 回傳3D螢幕編號
        /// </summary>
        /// <param name="filters">螢幕裝置 ID 篩選字串</param>
        public int fnGetBOEScreenIndex(string[] filters)
        {
            BOE_ScreenInfo info = new BOE_ScreenInfo();
            int nBOEScreenIndex = 0;
            // Only a return value of 1 counts as found; the index comes from the filled structure.
            if (BOE_3D_GetScreenInfo(fnGetBOEScreenID(filters), ref info) == 1) // 只有支持的3D螢幕才能抓到資訊
            {
                nBOEScreenIndex = info.index;
                Console.WriteLine("找到 3D 螢幕: " + nBOEScreenIndex.ToString());
                Console.WriteLine(info.dispalyName);
            }
            else
            {
                // When no screen is found, 0 is returned, which cannot be told apart from a real
                // index 0.
                nBOEScreenIndex = 0;
                Console.WriteLine("BOE_3D_GetScreenInfo not find info\n");
            }

            return nBOEScreenIndex;
        }


        /// <summary>
        /// 取得BOE 螢幕 ID
        /// </summary>
        /// <param name="filters"></param>
        public string fnGetBOEScreenID(string[] filters)
        {
            // Only filters[0] is compared, as a substring of each listed ID. If several IDs
            // contain it, the last one wins; no match returns an empty string.
            string[] list = GetScreenList(filters, BOE_ScreenFilterType.All);
            string ScreenID = "";
            foreach (string id in list)
            {
                if (id.Contains(filters[0]))
                {
                    ScreenID = id;
                }
            }

            return ScreenID;
        }


        /// <summary>
        /// Tester的3D API
        /// </summary>
        public void fn3D_BOE(CurrentDisplayType type)//螢幕類型
        {

            var filters = new string[0];

            switch (type)
            {
                case CurrentDisplayType.Monitor:

                    filters = new string[1] { "ACR123C" }; //Monitor的model
                    break;
                case CurrentDisplayType.Built_in_display:

                    filters = new string[1] { "BOE386A" }; //Builtin的model
                    break;
                default:
                    break;
            }

            // Turns 3D on in order: look up the screen index, set GPU type 0, switch interlacing
            // on for that screen, then enable 3D mode.
            int screenindex = fnGetBOEScreenIndex(filters);

            // 設定 GPU 類型
            BOE_3D_GlobalInterlaceSetGpuType(0);

            //呼叫輕顯API進入3D
            BOE_3D_GlobalInterlaceOnOff(screenindex, true);

            BOE_3D_Set3DMode(true);
        }


        /// <summary>
        /// 釋放3D
        /// </summary>
        /// <param name="type"></param>
        public void fn3D_ReleaseBOE(CurrentDisplayType type)//螢幕類型
        {

            var filters = new string[0];

            switch (type)
            {
                case CurrentDisplayType.Monitor:

                    filters = new string[1] { "ACR123C" }; //Monitor的model
                    break;
                case CurrentDisplayType.Built_in_display:

                    filters = new string[1] { "BOE386A" }; //Builtin的model
                    break;
                default:
                    break;
            }

            // Undoes fn3D_BOE: switches interlacing off for the same kind of screen, then disables
            // 3D mode.
            int screenindex = fnGetBOEScreenIndex(filters);

            //呼叫輕顯API退出3D
            BOE_3D_GlobalInterlaceOnOff(screenindex, false);

            BOE_3D_Set3DMode(false);
        }


        /// <summary>
        /// 判斷是否開啟輕顯
        /// </summary>
        public bool fnGet3DMode()
        {
            // Only a return value of 1 means 3D is on; any other value gives false.
            if (BOE_3D_GetScreen3DMode() == 1)
            {
                return true;
            }
            else { return false; }
        }


        /// <summary>
        /// 初始化 BOE SDK 與全域交織
        /// </summary>
        public void fnInit_BOE_SDK()
        {
            // Logs go under LocalApplicationData in BOE\Global_Log; both folders are created if
            // missing.
            string baseFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BOE");
            Directory.CreateDirectory(baseFolder);
            string Global_Log = Path.Combine(baseFolder, "Global_Log");
            Directory.CreateDirectory(Global_Log);

            Console.WriteLine("SDK Init Start");
            // A return value of 1 means success; a failure is only written to the console and
            // initialisation continues.
            if (BOE_3D_InitSDK(Global_Log, 3, true) == 1)
            {
                Console.WriteLine("SDK Init success!\n");
            }
            else
            {
                Console.WriteLine("SDK Init fail!\n");
            }

            // The camera FPS and prediction delay are set whether or not SDK init succeeded.
            BOE_3D_SetPredictCameraFPS(90);

            BOE_3D_SetPredictionDelay(100);


            // Global interlacing must be set up here before fn3D_BOE toggles it per screen; its
            // result is likewise only logged.
            if (BOE_3D_InitGlobalInterlace() == 1)
            {
                Console.WriteLine("SDK Init GlobalInterlace success!\n");
            }
            else
            {
                Console.WriteLine("SDK Init GlobalInterlace fail!\n");
            }
        }
        #endregion

        #endregion


    }
}
