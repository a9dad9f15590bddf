/*
 * Reads and writes the MachineName, TransferPath and ManualStatus keys of the MCAdapter section in
 * a GeoWin INI file through NativeApi's private-profile calls. The writer sets the three keys one
 * after another, and the reader first checks that the file exists and then fetches each key
 * separately.
 */
using System.IO;
using System.Text;
using ConfigureStatusMonitorServer.DataAccess;

namespace ConfigureStatusMonitorServer
{
    class GeoWinReadWrite
    {
        private const string McAdapterSection = "MCAdapter";
        private const string MachineNameKey = "MachineName";
        private const string TransferPathKey = "TransferPath";
        private const string ManualStatusKey = "ManualStatus";

        public static void WriteGeoWin(string path, string machineName, string transferPath, string manualStatus)
        {
            NativeApi.WritePrivateProfileString(McAdapterSection, MachineNameKey, machineName, path);
            NativeApi.WritePrivateProfileString(McAdapterSection, TransferPathKey, transferPath, path);
            NativeApi.WritePrivateProfileString(McAdapterSection, ManualStatusKey, manualStatus, path);
        }

        public static bool TryReadGeoWin(string path, out string machineName, out string transferPath, out string manualStatus)
        {
            machineName = null;
            transferPath = null;
            manualStatus = null;
            // A missing file is the only failure, and the out values then stay null; an existing
            // file always yields strings.
            if (!File.Exists(path))
            {
                return false;
            }
            machineName = ReadIniEntry(McAdapterSection, MachineNameKey, path);
            transferPath = ReadIniEntry(McAdapterSection, TransferPathKey, path);
            manualStatus = ReadIniEntry(McAdapterSection, ManualStatusKey, path);
            return true;
        }

        private static string ReadIniEntry(string section, string key, string path)
        {
            const uint bufferSize = 5024;
            var buffer = new StringBuilder((int)bufferSize);
            // An absent key or section comes back as the empty default, so callers test with
            // IsNullOrWhiteSpace rather than for null.
            NativeApi.GetPrivateProfileString(section, key, "", buffer, bufferSize, path);
            return buffer.ToString();
        }
    }
}
