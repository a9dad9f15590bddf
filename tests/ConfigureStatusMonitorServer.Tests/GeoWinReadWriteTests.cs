using System.IO;
using Xunit;

namespace ConfigureStatusMonitorServer.Tests
{
    public class GeoWinReadWriteTests
    {
        [Fact]
        public void WrittenValuesReadBackAndASecondWriteReplacesThem()
        {
            var iniFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                GeoWinReadWrite.WriteGeoWin(iniFile, "M1", @"C:\Transfer", "0");
                GeoWinReadWrite.WriteGeoWin(iniFile, "M2", @"D:\Server", "1");

                string machineName, transferPath, manualStatus;
                Assert.True(GeoWinReadWrite.TryReadGeoWin(iniFile, out machineName, out transferPath, out manualStatus));
                Assert.Equal("M2", machineName);
                Assert.Equal(@"D:\Server", transferPath);
                Assert.Equal("1", manualStatus);
            }
            finally
            {
                File.Delete(iniFile);
            }
        }

        [Fact]
        public void MissingFileReturnsFalseWithNullValues()
        {
            string machineName, transferPath, manualStatus;
            Assert.False(GeoWinReadWrite.TryReadGeoWin(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()),
                out machineName, out transferPath, out manualStatus));
            Assert.Null(machineName);
            Assert.Null(transferPath);
            Assert.Null(manualStatus);
        }

        [Fact]
        public void MissingKeyReadsAsEmpty()
        {
            var iniFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                File.WriteAllText(iniFile, "[General]\r\nLanguage=EN\r\n[mcadapter]\r\nmachinename=M1\r\n");

                string machineName, transferPath, manualStatus;
                Assert.True(GeoWinReadWrite.TryReadGeoWin(iniFile, out machineName, out transferPath, out manualStatus));
                Assert.Equal("M1", machineName);
                Assert.Equal("", transferPath);
            }
            finally
            {
                File.Delete(iniFile);
            }
        }
    }
}
