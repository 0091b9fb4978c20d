using System;
using System.IO;
using System.Text.Json;

namespace GarsaVan.Alririo_Class
{
    /// <summary>
    /// Settings of the update check, read from the local OTA manifest beside the exe.
    /// </summary>
    public static class Alririo_OTA_Declaration
    {
        #region Member

        /// <summary>
        /// The local OTA manifest: the installed Version and the Update_Check_Link.
        /// </summary>
        public const string OTA_MANIFEST_FILE = "OTA_Manifest.json";

        /// <summary>
        /// The address the update check asks; holds the manifest's link from the start.
        /// </summary>
        public static string UPDATE_CHECK_LINK = Get_Update_Check_Link();

        #endregion


        #region Method

        /// <summary>
        /// Returns the update-check address that the manifest names.
        /// </summary>
        public static string Get_Update_Check_Link()
        {
            return fnRead_Manifest().GetProperty("Update_Check_Link").GetString();
        }

        /// <summary>
        /// Reads the manifest beside the exe.
        /// </summary>
        public static JsonElement fnRead_Manifest()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, OTA_MANIFEST_FILE);
            return JsonDocument.Parse(File.ReadAllText(path)).RootElement;
        }

        #endregion
    }
}
