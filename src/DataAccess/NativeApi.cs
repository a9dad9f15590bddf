using System.Runtime.InteropServices;
using System.Text;

namespace ConfigureStatusMonitorServer.DataAccess
{
    /// <summary>
    /// The Win32 profile API that reads and writes ini files.
    /// </summary>
    class NativeApi
    {
        [DllImport("kernel32")]
        public static extern bool WritePrivateProfileString(string section, string key, string value, string filePath);

        [DllImport("kernel32")]
        public static extern uint GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder buffer, uint size, string filePath);
    }
}
