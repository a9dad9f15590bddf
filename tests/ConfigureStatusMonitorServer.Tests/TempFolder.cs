using System;
using System.IO;

namespace ConfigureStatusMonitorServer.Tests
{
    /// <summary>
    /// Gives each test a new empty folder under the temp path and deletes it afterwards.
    /// </summary>
    public abstract class TempFolder : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected TempFolder()
        {
            Directory.CreateDirectory(Folder);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
