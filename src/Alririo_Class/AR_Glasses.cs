/*
 * Wraps a native device-master handle for AR glasses. The constructor creates the handle from a
 * config directory, Init hands it a device description, and AutoScan registers a callback through
 * which the native side reports scan results as UTF-8 JSON. Each reported JSON goes to the caller
 * first, and then its "device" name is added to an in-memory list that fnCheckDisplayIsARGlasses
 * uses to tag matching monitors. Display mode, volume and backlight getters read an integer "data"
 * field from JSON that the native call writes into a 256-character buffer, and the setters pass a
 * byte. Dispose closes the devices, destroys the handle and makes later scan callbacks return
 * early.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Windows;

namespace GarsaVan.Alririo_Class
{
    public class AR_Glasses : IDisposable
    {
        /// <summary>
        /// Capacity of every StringBuilder passed to the native getters and setters; the marshaler
        /// gives native code a buffer of this many characters to write its JSON reply into.
        /// </summary>
        private const int JSON_BUFFER_SIZE = 256;
        private const string DLL_NAME = "device_grabber.dll";

        /// <summary>
        /// Dispose sets this flag and Init clears it; the scan callback checks it first, so results
        /// arriving after Dispose are dropped. It is volatile so a write on one thread is seen by a
        /// callback running on another.
        /// </summary>
        private volatile bool _disposed = false;
        /// <summary>
        /// Keeps the marshaled scan delegate reachable, because the native side holds only a
        /// function pointer and a collected delegate would leave that pointer invalid. Each
        /// AutoScan replaces it.
        /// </summary>
        private NativeScanResultCallback _nativeCallback;

        #region DLL Imports

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr device_master_create([MarshalAs(UnmanagedType.LPStr)] string configDir);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_destroy(IntPtr masterPtr);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_close_all(IntPtr masterPtr);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_init(IntPtr masterPtr, [MarshalAs(UnmanagedType.LPStr)] string deviceJson);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_auto_scan(
            IntPtr masterPtr,
            [MarshalAs(UnmanagedType.LPStr)] string scanConfig,
            NativeScanResultCallback cb);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_get_display_mode(IntPtr masterPtr, StringBuilder json);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_set_display_mode(IntPtr masterPtr, byte mode, StringBuilder json);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_get_glass_volume(IntPtr masterPtr, StringBuilder json);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern short device_master_set_glass_volume(IntPtr masterPtr, byte volume, StringBuilder json);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_get_display_backlight(IntPtr masterPtr, StringBuilder json);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_set_display_backlight(IntPtr masterPtr, byte backlight, StringBuilder json);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int device_master_set_console_log_level(IntPtr masterPtr, int logLevel);

        #endregion

        /// <summary>
        /// Native handle from device_master_create; every native call takes it, and Dispose resets
        /// it to zero.
        /// </summary>
        private IntPtr _masterPtr = IntPtr.Zero;
        /// <summary>
        /// Device names reported by scans, without duplicates; the list only grows, and
        /// fnCheckDisplayIsARGlasses compares monitor model names against it.
        /// </summary>
        private List<string> _Current_AR_Device_List = new List<string>();

        // Native callback delegate
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void NativeScanResultCallback(bool hasConnected, IntPtr deviceJsonPtr);

        // Public callback delegate
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ScanResultCallback(bool hasConnected, string deviceJson);

        public AR_Glasses(string configDir)
        {
            // configDir is marshaled as an ANSI char*. A zero handle means creation failed, so a
            // constructed object always starts with a nonzero handle.
            _masterPtr = device_master_create(configDir);
            if (_masterPtr == IntPtr.Zero)
                throw new Exception("Failed to create device master");
        }

        public void Dispose()
        {
            // The zero check makes a second Dispose do nothing, because the first call leaves the
            // handle at zero.
            if (_masterPtr != IntPtr.Zero)
            {
                try
                {
                    // Devices are closed before the master is destroyed. Each step has its own
                    // catch-all, so a failure while closing still lets destroy run.
                    device_master_close_all(_masterPtr);
                }
                catch { /* Ignore if already destroyed */ }

                try
                {
                    device_master_destroy(_masterPtr);
                }
                catch { /* Ignore if already destroyed */ }

                _masterPtr = IntPtr.Zero;
                _disposed = true;
            }
        }

        public void Init(string deviceJson)
        {
            // The native return code is not examined. Clearing _disposed lets callbacks from a
            // later scan be processed again.
            device_master_init(_masterPtr, deviceJson);
            _disposed = false;
        }

        public void AutoScan(ScanResultCallback callback, string scanConfig)
        {
            // Wrap callback to handle native IntPtr
            _nativeCallback = (connected, jsonPtr) =>
            {
                if (_disposed) return;

                // A zero pointer yields null, which the whitespace check below sends to the
                // empty-JSON branch.
                string deviceJson = PtrToStringUTF8(jsonPtr);
                if (!string.IsNullOrWhiteSpace(deviceJson))
                {
                    try
                    {
                        // The caller sees the raw JSON before the name is recorded, whether or not
                        // the JSON parses.
                        callback?.Invoke(connected, deviceJson);

                        // Use JsonDocument to safely parse and extract the device name
                        using (JsonDocument doc = JsonDocument.Parse(deviceJson))
                        {
                            // Only a top-level "device" property is used; JSON without it is still
                            // forwarded but leaves the list unchanged. Example: {"device":"X1"}
                            // adds "X1", and a second report of "X1" only logs that it exists.
                            if (doc.RootElement.TryGetProperty("device", out var deviceElement))
                            {
                                string deviceName = deviceElement.GetString();
                                if (!string.IsNullOrWhiteSpace(deviceName) && !_Current_AR_Device_List.Contains(deviceName))
                                {
                                    _Current_AR_Device_List.Add(deviceName);
                                    Console.WriteLine("Added device: " + deviceName);
                                }
                                else
                                {
                                    Console.WriteLine("Device already exists or invalid: " + deviceName);
                                }
                            }
                        }
                    }
                    catch (JsonException ex)
                    {
                        // Only JSON syntax errors are caught here; they are logged and later
                        // callbacks continue as usual.
                        Console.WriteLine("JSON parse error: " + ex.Message);
                    }
                }
                else
                {
                    Console.WriteLine("Received empty JSON from device.");
                }
                
            };

            // The native scan receives the stored delegate. A return of 0 is treated as failure
            // and throws; any other value counts as started.
            int result = device_master_auto_scan(_masterPtr, scanConfig, _nativeCallback);
            if (result == 0)
                throw new Exception("AutoScan failed");
        }

        #region Display Control

        public int GetDisplayMode()
        {
            // Returns the integer after "data" in the reply, or 0 when the key is missing or the
            // native call faults.
            return SafeIntCall(device_master_get_display_mode, "data");
        }

        public void SetDisplayMode(byte mode)
        {
            // mode is passed as one byte (0–255); the JSON reply written into sb is discarded.
            SafeVoidCall(sb => device_master_set_display_mode(_masterPtr, mode, sb));
        }

        public int GetVolume()
        {
            return SafeIntCall(device_master_get_glass_volume, "data");
        }

        public void SetVolume(byte vol)
        {
            // The native setter's short result is dropped by the lambda; vol is limited to 0–255
            // by its type.
            SafeVoidCall(sb => device_master_set_glass_volume(_masterPtr, vol, sb));
        }


        public int GetBacklight()
        {
            return SafeIntCall(device_master_get_display_backlight, "data");
        }

        public void SetBacklight(byte value)
        {
            SafeVoidCall(sb => device_master_set_display_backlight(_masterPtr, value, sb));
        }

        #endregion

        #region Helpers

        private static string PtrToStringUTF8(IntPtr ptr)
        {
            // Counts bytes up to the first NUL, copies them without the terminator, and decodes
            // them as UTF-8. Example: bytes 7B 7D 00 give a length of 2 and the string "{}".
            if (ptr == IntPtr.Zero) return null;

            int length = 0;
            while (Marshal.ReadByte(ptr, length) != 0) length++;

            byte[] buffer = new byte[length];
            Marshal.Copy(ptr, buffer, 0, length);
            return Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// The value comes only from the JSON text, not from the native return code. An
        /// SEHException is logged and mapped to 0, so 0 is returned both for a real zero and for a
        /// failed call.
        /// </summary>
        private int SafeIntCall(Func<IntPtr, StringBuilder, int> func, string key)
        {
            var sb = new StringBuilder(JSON_BUFFER_SIZE);
            try
            {
                func(_masterPtr, sb);

                Console.WriteLine("DLL JSON: " + sb.ToString());

                return ParseIntFromJson(sb.ToString(), key);
            }
            catch (SEHException ex)
            {
                Console.WriteLine("Native DLL crash: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Uses the same SEH handling as SafeIntCall, but the reply is never read.
        /// </summary>
        private void SafeVoidCall(Action<StringBuilder> action)
        {
            var sb = new StringBuilder(JSON_BUFFER_SIZE);
            try
            {
                action(sb);
            }
            catch (SEHException ex)
            {
                Console.WriteLine("Native DLL crash: " + ex.Message);
            }
        }

        private int ParseIntFromJson(string json, string key)
        {
            // Searches the raw text instead of parsing JSON: the key must be quoted and followed
            // directly by a colon.
            int idx = json.IndexOf("\"" + key + "\":");
            if (idx == -1) return 0;
            // Skips the key, its two quotes and the colon. Example: in {"data":42,"code":0} the
            // match is at 1, idx becomes 8, end is the comma at 10, and "42" parses to 42.
            idx += key.Length + 3;
            int end = json.IndexOfAny(new[] { ',', '}' }, idx);
            // With no comma or brace after the value, the slice runs to the end of the text.
            // Whitespace is trimmed, and anything that is not an integer, such as a nested object
            // or a quoted number, gives 0.
            if (end == -1) end = json.Length;
            if (int.TryParse(json.Substring(idx, end - idx).Trim(), out int result))
                return result;
            return 0;
        }

        public void fnCheckDisplayIsARGlasses(ObservableCollection<MonitorInfo> info)
        {
            foreach (var item in info)
            {
                // The comparison is exact and case-sensitive on the trimmed model name; entries
                // that don't match keep their current type.
                if (_Current_AR_Device_List.Contains(item.ModelName.Trim()))
                {
                    item.CurrentDisplayType = CurrentDisplayType.AR_Glasses;
                }
            }
        }

        #endregion
    }
}
