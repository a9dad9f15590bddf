/*
 * Checks DevicesXmlReader against the shipped default config, against a missing or partly invalid
 * config, and against a Devices.xml holding two devices. Config files and Devices.xml are read by
 * separate methods. The tests expect items in file order, items without an id dropped, and only
 * the first Device's items returned.
 */
using System;
using System.IO;
using System.Linq;
using ConfigureStatusMonitorServer.DataAccess;
using Xunit;

namespace ConfigureStatusMonitorServer.Tests
{
    public class DevicesXmlReaderTests : TempFolder
    {
        [Fact]
        public void ShippedDefaultsReadToTheirItems()
        {
            // The defaults are looked up beside the test assembly, so the build must copy
            // ConfigureStatusMonitorServerConfig.xml into the output folder.
            var dataItems = DevicesXmlReader.ReadDataItemsOfConfigXml(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigureStatusMonitorServerConfig.xml"));

            Assert.Equal(new[] { "avail", "execution", "program", "estop", "partcount" }, dataItems.Select(i => i.Id));
            Assert.All(dataItems, i => Assert.True(i.Install));
            Assert.Equal("ALL", dataItems.Last().SubType);
        }

        [Fact]
        public void MissingConfigIsEmptyAndItemsWithoutIdAreDropped()
        {
            var configXml = Path.Combine(Folder, "Config.xml");
            // Folder is new and empty, so the file does not exist yet, and the reader must return
            // an empty list rather than throw.
            Assert.Empty(DevicesXmlReader.ReadDataItemsOfConfigXml(configXml));

            File.WriteAllText(configXml, "<Configuration><DataItems>" +
                "<DataItem category=\"EVENT\" name=\"noid\" type=\"PROGRAM\"/>" +
                "<DataItem category=\"EVENT\" id=\"avail\" type=\"AVAILABILITY\"/>" +
                "</DataItems></Configuration>");
            Assert.Equal(new[] { "avail" }, DevicesXmlReader.ReadDataItemsOfConfigXml(configXml).Select(i => i.Id));
        }

        [Fact]
        public void OnlyTheFirstDevicesItemsAreRead()
        {
            var devicesXml = Path.Combine(Folder, "Devices.xml");
            // The elements are in the MTConnect 1.3 namespace, so the reader has to match
            // namespaced element names to find any item.
            File.WriteAllText(devicesXml, "<MTConnectDevices xmlns=\"urn:mtconnect.org:MTConnectDevices:1.3\"><Devices>" +
                "<Device><DataItems><DataItem category=\"EVENT\" id=\"avail\" type=\"AVAILABILITY\"/></DataItems></Device>" +
                "<Device><DataItems><DataItem category=\"EVENT\" id=\"estop\" type=\"EMERGENCY_STOP\"/></DataItems></Device>" +
                "</Devices></MTConnectDevices>");

            Assert.Equal(new[] { "avail" }, DevicesXmlReader.ReadDataItemsOfDevicesXml(devicesXml).Select(i => i.Id));
        }
    }
}
