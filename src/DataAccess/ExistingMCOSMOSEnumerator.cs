using Microsoft.Win32;
using System.Collections.Generic;

namespace ConfigureStatusMonitorServer.DataAccess
{
    public class ExistingMCOSMOSEnumerator
    {
        public static readonly string RegistryPath = @"SOFTWARE\WOW6432Node\Mivorio";

        /// <summary>
        /// Returns subkey name and InstallDir for each subkey whose name contains "MCOSMOS", in the
        /// registry's enumeration order; an empty list when the vendor key is missing.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetExistingMCOSMOSInstallations()
        {
            var installations = new List<KeyValuePair<string, string>>();
            // Reads the 32-bit view of HKLM, so only installations registered there are listed.
            using (var regKey = Registry.LocalMachine.OpenSubKey(RegistryPath))
            {
                foreach (string name in regKey?.GetSubKeyNames() ?? new string[0])
                {
                    if (name.Contains("MCOSMOS"))
                    {
                        using (var regKeyVersion = Registry.LocalMachine.OpenSubKey(RegistryPath + "\\" + name))
                        {
                            // A missing InstallDir value becomes an empty string, so the
                            // installation still appears in the list.
                            var installDir = regKeyVersion.GetValue("InstallDir")?.ToString() ?? string.Empty;
                            installations.Add(new KeyValuePair<string, string>(name, installDir));
                        }
                    }
                }
            }
            return installations;
        }
    }
}
