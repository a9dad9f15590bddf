/*
 * Tests MtConnectInstaller. Install writes Geowin.ini and writes a Devices.xml into the transfer
 * folder. CheckPrerequisites returns PrerequisitesErrors values that combine as flags. Install is
 * verified by reading both files back with GeoWinReadWrite and DevicesXmlReader.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigureStatusMonitorServer.DataAccess;
using Xunit;
using static ConfigureStatusMonitorServer.MtConnectInstaller.PrerequisitesErrors;

namespace ConfigureStatusMonitorServer.Tests
{
    public class MtConnectInstallerTests : TempFolder
    {
        private string IniFile => Path.Combine(Folder, "Geowin.ini");
        private string TransferPath => Path.Combine(Folder, "Server");

        [Fact]
        public void InstallWritesGeowinIniAndDevicesXmlOfTheItemsToInstall()
        {
            Directory.CreateDirectory(TransferPath);
            // The first item has XML special characters in its name and a blank subtype; the
            // second is not marked for install and must not be written.
            var dataItems = new List<DataItem>
            {
                new DataItem("EVENT", "avail", "avail & \"on\" <1>", "AVAILABILITY", " ", true),
                new DataItem("EVENT", "estop", "estop", "EMERGENCY_STOP", null, false),
                new DataItem("EVENT", "partcount", "partcount", "PART_COUNT", "ALL", true),
            };

            // The machine name also contains an ampersand, to check that it is escaped in the
            // written XML.
            MtConnectInstaller.Install(IniFile, TransferPath, "CMM & 1", dataItems);

            string machineName, transferPath, manualStatus;
            Assert.True(GeoWinReadWrite.TryReadGeoWin(IniFile, out machineName, out transferPath, out manualStatus));
            Assert.Equal(new[] { "CMM & 1", TransferPath, "0" }, new[] { machineName, transferPath, manualStatus });
            var devicesXml = Path.Combine(TransferPath, "Devices.xml");
            Assert.Contains("name=\"CMM &amp; 1\"", File.ReadAllText(devicesXml));
            var written = DevicesXmlReader.ReadDataItemsOfDevicesXml(devicesXml);
            Assert.Equal(new[] { "avail", "partcount" }, written.Select(i => i.Id));
            // The whitespace subtype of avail reads back as null, while the ALL subtype of
            // partcount is kept.
            Assert.Equal(new[] { null, "ALL" }, written.Select(i => i.SubType));
            Assert.Equal("avail & \"on\" <1>", written[0].Name);
        }

        [Fact]
        public void CheckPrerequisitesReportsMissingIniAndFolder()
        {
            // In an empty folder both the ini file and the transfer folder are missing, so both
            // flags are set together.
            Assert.Equal(IniNotFound | TransferPathNotFound, MtConnectInstaller.CheckPrerequisites(IniFile, TransferPath, "CMM 1"));
        }

        [Fact]
        public void CheckPrerequisitesReportsOtherValuesButNotBlankOnes()
        {
            Directory.CreateDirectory(TransferPath);
            GeoWinReadWrite.WriteGeoWin(IniFile, "CMM 2", @"C:\Other", "0");
            Assert.Equal(DifferentNameConfigured | DifferentTransferPathConfigured,
                MtConnectInstaller.CheckPrerequisites(IniFile, TransferPath, "CMM 1"));

            // A blank machine name and an empty path count as not configured, so neither is
            // reported as different.
            GeoWinReadWrite.WriteGeoWin(IniFile, " ", "", "0");
            Assert.Equal(None, MtConnectInstaller.CheckPrerequisites(IniFile, TransferPath, "CMM 1"));
        }

        [Fact]
        public void CheckPrerequisitesReportsAnExistingDevicesXml()
        {
            Directory.CreateDirectory(TransferPath);
            // An empty ini file exists, so only the Devices.xml is reported; an empty Devices.xml
            // is enough to count as already installed.
            File.WriteAllText(IniFile, "");
            File.WriteAllText(Path.Combine(TransferPath, "Devices.xml"), "");
            Assert.Equal(DevicesXmlAlreadyInstalled, MtConnectInstaller.CheckPrerequisites(IniFile, TransferPath, "CMM 1"));
        }
    }
}
