/*
 * Checks whether the server can be configured and then performs the setup. CheckPrerequisites
 * collects every problem it finds into one flags value instead of stopping at the first one.
 * Install writes the GeoWin ini keys and then the Devices.xml in the transfer path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ConfigureStatusMonitorServer.DataAccess;

namespace ConfigureStatusMonitorServer
{
    class MtConnectInstaller
    {
        /// <summary>
        /// These are bit flags, so several problems combine; for example, a differing name together
        /// with a missing transfer folder gives 2 | 8 = 10.
        /// </summary>
        [Flags]
        public enum PrerequisitesErrors
        {
            None = 0,
            IniNotFound = 1 << 0,
            DifferentNameConfigured = 1 << 1,
            DifferentTransferPathConfigured = 1 << 2,
            TransferPathNotFound = 1 << 3,
            DevicesXmlAlreadyInstalled = 1 << 4,
        }

        public static bool Install(
            string iniFile,
            string transferPath, 
            string machineName,
            List<DataItem> dataItems)
        {
            var devicesXml = Path.Combine(transferPath, "Devices.xml");
            // ManualStatus is always written as "0" alongside the name and the path.
            GeoWinReadWrite.WriteGeoWin(iniFile, machineName, transferPath, "0");
            DevicesXmlWriter.ConfigureDevicesXml(devicesXml, machineName, dataItems);
            return false;
        }

        public static PrerequisitesErrors CheckPrerequisites(
            string iniFile,
            string transferPath,
            string machineName)
        {
            var result = PrerequisitesErrors.None;
            if (!File.Exists(iniFile))
            {
                result |= PrerequisitesErrors.IniNotFound;
            }
            else
            {
                string existingMachineName;
                string existingTransferPath;
                string existingManualStatus;
                GeoWinReadWrite.TryReadGeoWin(iniFile, out existingMachineName, out existingTransferPath, out existingManualStatus);
                // A blank existing value is not a conflict; only a non-blank value that differs
                // from the requested one is flagged.
                if (!string.IsNullOrWhiteSpace(existingMachineName) &&
                    existingMachineName != machineName)
                {
                    result |= PrerequisitesErrors.DifferentNameConfigured;
                }
                if (!string.IsNullOrWhiteSpace(existingTransferPath) &&
                    existingTransferPath != transferPath)
                {
                    result |= PrerequisitesErrors.DifferentTransferPathConfigured;
                }
            }
            if (!Directory.Exists(transferPath))
            {
                result |= PrerequisitesErrors.TransferPathNotFound;
            }
            else if (File.Exists(Path.Combine(transferPath, "Devices.xml")))
            {
                result |= PrerequisitesErrors.DevicesXmlAlreadyInstalled;
            }
            return result;
        }
    }
}
