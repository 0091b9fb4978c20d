/*
 * Declares P/Invoke bindings to a 3D display SDK library and to an OpenGL interlacing library. The
 * bindings cover SDK init and release, 2D/3D switching, eye tracking, camera images, screen
 * enumeration, prediction and pupillary-distance settings, and global interlacing. Callbacks
 * registered through the Set…CallBack functions receive the packed structs declared at the end of
 * the class. GetScreenList is the only method with managed logic: it builds an unmanaged array of
 * ANSI filter strings, reads the returned array of string pointers, hands that array back to the
 * SDK for release, and frees its own allocations in a finally block.
 */
using System;
using System.Runtime.InteropServices;

namespace GarsaVan.Alririo_Class
{
    public class BOE_API
    {
        /// <summary>
        /// Every import below except the two OpenGL ones binds to this library. With no CharSet
        /// given, string parameters are marshaled as ANSI char*, and bool parameters without
        /// MarshalAs as a four-byte BOOL.
        /// </summary>
        private const string DLL = "BOE_3D_Standard_SDK.dll";

        /// <summary>
        /// 初始化SDK
        /// </summary>
        /// <param name="logPath">log路径</param>
        /// <param name="logLevel"> 0 debug , 1 info , 2 warn , 3 error , 4 fatal</param>
        /// <param name="isStartTray">是否启动托盘</param>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_InitSDK(string logPath, int logLevel, bool isStartTray);

        /// <summary>
        /// 释放SDK
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void BOE_3D_DisposeSDK();

        /// <summary>
        /// 得到全局参数
        /// </summary>
        /// <param name="code">BOE_169_File_param： 0x6900 SDK提供相关的文档信息<para/>BOE_EYETS_Param: 0x6901 内部使用的sdk参数 <para/>BOE_EYETS_DISPONEERROR: 0x6902 绑定失败的设备id</param>
        /// <param name="data">相关的数据</param>
        /// <param name="len">数据长度</param>
        /// <returns></returns>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_GetMCUParam(int code, out IntPtr data, out int len);

        /// <summary>
        /// 释放指针，与SDK 返回的数据相对应
        /// </summary>
        /// <param name="ptr"></param>
        /// <param name="type"></param>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void BOE_3D_DisposePtr(IntPtr ptr, int type);

        /// <summary>
        /// Native code keeps only a function pointer to the delegate passed in, so the caller must
        /// hold a reference to it for as long as it stays registered, or the garbage collector can
        /// free it. msgLen is UIntPtr to match a native size_t.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void BOE_StatusCallback(int type, int status, IntPtr msg, UIntPtr msgLen);

        /// <summary>
        /// Registers one status handler; the same reachability rule applies to the eye-tracking and
        /// camera-image registrations below.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void BOE_3D_SetStatusCallBack(BOE_StatusCallback callback);

        /// <summary>
        /// 眼追数据返回
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void BOE_EyeTrackingCallback(
            IntPtr data,
            int dataLen,
            BOE_EyeTrackingInfo info);

        /// <summary>
        /// The eye-tracking handler receives BOE_EyeTrackingInfo by value, as the packed 276-byte
        /// layout declared below.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void BOE_3D_SetEyeTrackingCallBack(BOE_EyeTrackingCallback callback);

        /// <summary>
        /// 带诊断模式的图像数据回转
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void BOE_CameraImageCallback(
            IntPtr data,
            UIntPtr dataLen,
            BOE_ImageInfo info,
            BOE_EyeTrackAlgInfo eyeTrackAlgInfo);

        /// <summary>
        /// The camera handler gets the image bytes as a pointer with a size_t length, plus the
        /// image details and eye-tracking algorithm state by value.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void BOE_3D_SetCameraImageCallBack(BOE_CameraImageCallback callback);

        /// <summary>
        /// 获取当前运行的sdk版本号
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr BOE_3D_GetRuntimeVersion();

        /// <summary>
        /// 设置2d、3d模式
        /// </summary>
        /// <param name="isOpen">true 3d  false 2d </param>
        /// <returns></returns>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_Set3DMode(bool isOpen);

        /// <summary>
        /// 获取模块状态，3d还是2d
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_GetScreen3DMode();

        /// <summary>
        /// 获取相机状态
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_GetCameraStatus();

        /// <summary>
        /// 控制眼追开关
        /// </summary>
        /// <param name="isOpen">true 开启 false 关闭</param>
        /// <returns></returns>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_EyeTrackingOnOff(bool isOpen, bool debug);

        /// <summary>
        /// 获取眼追坐标点
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_GetEyeTrackPoint(float[] points);

        /// <summary>
        /// ATT A2499系列(15.6)/2685-17.3
        /// </summary>
        public enum BOE_ScreenFilterType : int
        {
            /// <summary>
            /// 只返回3d screen
            /// </summary>
            Only3D = 0,

            /// <summary>
            /// 只返回2d screen
            /// </summary>
            Only2D = 1,

            /// <summary>
            /// 返回所有
            /// </summary>
            All = 2,
        }

        /// <summary>
        /// Example on a 64-bit process with two filters: two ANSI copies are made, a 16-byte block
        /// holds their pointers, and if the SDK reports three screens the string pointers are read
        /// at offsets 0, 8 and 16. A null filters array throws at Length before anything is
        /// allocated.
        /// </summary>
        public static string[] GetScreenList(string[] filters, BOE_ScreenFilterType filterType = BOE_ScreenFilterType.Only3D)
        {
            int size = filters.Length;
            IntPtr[] tempFilters = new IntPtr[size];
            IntPtr ptrFilters = IntPtr.Zero;
            try
            {
                // Each filter gets its own unmanaged ANSI buffer. If one copy throws, the entries
                // not yet filled stay zero and the finally block skips them.
                for (int i = 0; i < size; i++)
                {
                    tempFilters[i] = Marshal.StringToHGlobalAnsi(filters[i]);
                }

                // The native side takes a char**, so the pointers are laid out contiguously at
                // IntPtr.Size bytes each.
                ptrFilters = Marshal.AllocHGlobal(IntPtr.Size * size);
                Marshal.Copy(tempFilters, 0, ptrFilters, size);

                int screenCount = 0;
                // The SDK writes screenCount, which sizes the managed result; the returned pointer
                // addresses screenCount string pointers.
                IntPtr result = BOE_3D_GetScreenList(ptrFilters, size, ref screenCount, filterType);
                var screens = new string[screenCount];
                for (int i = 0; i < screenCount; i++)
                {
                    // Each entry is converted to a managed string before the native array is
                    // released, so the returned strings do not depend on native memory.
                    IntPtr add = Marshal.ReadIntPtr(result, i * IntPtr.Size);
                    screens[i] = Marshal.PtrToStringAnsi(add);
                    Console.WriteLine(screens[i]);
                }

                // The result array goes back to the SDK's own release function with type 2;
                // Marshal.FreeHGlobal is used only for memory this method allocated.
                BOE_3D_DisposePtr(result, 2);

                return screens;
            }
            finally
            {
                // This runs whether or not the native call threw.
                for (int i = 0; i < size; i++)
                {
                    if (tempFilters[i] != IntPtr.Zero)
                        Marshal.FreeHGlobal(tempFilters[i]);
                }

                if (ptrFilters != IntPtr.Zero)
                    Marshal.FreeHGlobal(ptrFilters);
            }
        }

        /// <summary>
        /// filter is the char** built in GetScreenList, and the enum is marshaled as an int.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr BOE_3D_GetScreenList(
            IntPtr filter,
            int filterCount,
            ref int screenCount,
            BOE_ScreenFilterType screenFilterType);

        /// <summary>
        /// Pack = 1 removes padding: five ints take 20 bytes, the bool takes one byte at offset 20,
        /// and the 256-byte ANSI name follows, for 277 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BOE_ScreenInfo
        {
            public int index;
            public int left;
            public int right;
            public int top;
            public int bottom;

            /// <summary>
            /// I1 marshals the bool as one byte instead of the default four-byte BOOL.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)] public bool is3dscreen;

            /// <summary>
            /// ByValTStr embeds a fixed 256-byte ANSI buffer, terminator included, inline in the
            /// struct rather than as a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string
                dispalyName;
        }

        /// <summary>
        /// screenInfo is passed by ref so the SDK fills the caller's struct in place; deviceId goes
        /// out as ANSI.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_GetScreenInfo(string deviceId, ref BOE_ScreenInfo screenInfo);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_SwitchScreen(string deviceId);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_SetPredictionDelay(int value);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_GetPredictionDelay();

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_SetPupillaryDistance(float value);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern float BOE_3D_GetPupillaryDistance();

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_SetPredictCameraFPS(float value);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern float BOE_3D_GetPredictCameraFPS();

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_InitGlobalInterlace();

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_ReleaseGlobalInterlace();

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_GlobalInterlaceOnOff(int screenIndex, bool isOpen);

        /// <summary>
        /// This import marshals its bool as one byte, while imports such as
        /// BOE_3D_GlobalInterlaceOnOff pass theirs as a four-byte BOOL.
        /// </summary>
        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_Screen3DOnOff([MarshalAs(UnmanagedType.I1)] bool isOpen);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_GlobalInterlaceSetGpuType(int gpuType);

        [DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_3D_GlobalInterlaceGetGpuType();

        /// <summary>
        /// 初始化視窗
        /// </summary>
        /// <param name="viewportTopleftX"></param>
        /// <param name="viewportTopleftY"></param>
        /// <param name="viewportWidth"></param>
        /// <param name="viewportHeight"></param>
        /// <returns></returns>
        [DllImport("BOE_Interwoven_Opengl.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BOE_INTERWOVEN_initOpengl(int viewportTopleftX, int viewportTopleftY,
            int viewportWidth, int viewportHeight);

        /// <summary>
        /// 釋放視窗
        /// </summary>
        [DllImport("BOE_Interwoven_Opengl.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void BOE_INTERWOVEN_releaseOpengl();

        /// <summary>
        /// Packed layout: status at 0, alg_timestamp at 4, timestamp at 12 and deviceId at 20, for
        /// 276 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BOE_EyeTrackingInfo
        {
            public int status;

            /// <summary>
            /// 算法转换时间戳
            /// </summary>
            public ulong alg_timestamp;

            /// <summary>
            /// 原始数据到来的时间戳(仅mipi下有效)
            /// </summary>
            public ulong timestamp;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string deviceId;
        }

        /// <summary>
        /// Packed layout: four ints take 16 bytes, timestamp sits at 16 and the 256-byte deviceId
        /// at 24, for 280 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BOE_ImageInfo
        {
            public int width;
            public int height;
            public int channels;
            public int format;
            public ulong timestamp;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string deviceId;
        }

        /// <summary>
        /// An 8-byte pair of ints, used for the five-point arrays in BOE_EyeTrackAlgInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BOE_PlaneIntPoint
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// A 12-byte float triple used for the three positions in BOE_EyeTrackAlgInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BOE_WorldPoint
        {
            public float x;
            public float y;
            public float z;
        }

        /// <summary>
        /// Packed layout: an 8-byte timestamp, one-byte visibility flags at 8 and 9, two five-point
        /// arrays of 40 bytes each at 10 and 50, then three 12-byte world points at 90, 102 and
        /// 114, for 126 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BOE_EyeTrackAlgInfo
        {
            public long timestamp;

            [MarshalAs(UnmanagedType.I1)] public bool leftEyeVisible;

            [MarshalAs(UnmanagedType.I1)] public bool rightEyeVisible;

            /// <summary>
            /// ByValArray embeds exactly five points inline rather than a pointer to an array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public BOE_PlaneIntPoint[] leftCamShowPoints;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public BOE_PlaneIntPoint[] rightCamShowPoints;

            public BOE_WorldPoint centernPoint;
            public BOE_WorldPoint leftEyePoint;
            public BOE_WorldPoint rightEyePoint;
        }

        /// <summary>
        /// Packed layout: the 256-byte device_id comes first, then six ints from offset 256 to 276,
        /// for 280 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BOE_CameraInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string device_id;

            public int image_width;
            public int image_height;
            public int channels;
            public int format;
            public int fps;
            public int camera_type;
        }
    }
}
