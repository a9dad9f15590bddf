/*
 * Round-trips the Geowin.ini values through GeoWinReadWrite in a fresh temp folder: machine name,
 * transfer path and manual status. The tests fix three outcomes. A later write overwrites an
 * earlier one. A missing file yields false with all outputs null. An absent key in an existing
 * file reads as an empty string.
 */
using System.IO;
using Xunit;

namespace ConfigureStatusMonitorServer.Tests
{
    public class GeoWinReadWriteTests : TempFolder
    {
        private string IniFile => Path.Combine(Folder, "Geowin.ini");

        [Fact]
        public void WrittenValuesReadBackAndASecondWriteReplacesThem()
        {
            GeoWinReadWrite.WriteGeoWin(IniFile, "M1", @"C:\Transfer", "0");
            GeoWinReadWrite.WriteGeoWin(IniFile, "M2", @"D:\Server", "1");

            string machineName, transferPath, manualStatus;
            Assert.True(GeoWinReadWrite.TryReadGeoWin(IniFile, out machineName, out transferPath, out manualStatus));
            Assert.Equal(new[] { "M2", @"D:\Server", "1" }, new[] { machineName, transferPath, manualStatus });
        }

        [Fact]
        public void MissingFileReturnsFalseWithNullValues()
        {
            string machineName, transferPath, manualStatus;
            Assert.False(GeoWinReadWrite.TryReadGeoWin(IniFile, out machineName, out transferPath, out manualStatus));
            Assert.Equal(new string[] { null, null, null }, new[] { machineName, transferPath, manualStatus });
        }

        [Fact]
        public void MissingKeyReadsAsEmpty()
        {
            // The mcadapter section holds only machinename, so the transfer path key is absent and
            // should come back empty while the read still succeeds.
            File.WriteAllText(IniFile, "[General]\r\nLanguage=EN\r\n[mcadapter]\r\nmachinename=M1\r\n");

            string machineName, transferPath, manualStatus;
            Assert.True(GeoWinReadWrite.TryReadGeoWin(IniFile, out machineName, out transferPath, out manualStatus));
            Assert.Equal(new[] { "M1", "" }, new[] { machineName, transferPath });
        }
    }
}
