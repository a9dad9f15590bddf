/*
 * Checks that RecentlyUsedMcosmosPathsAccess keeps at most ten paths, newest first, and moves a
 * re-added path to the front instead of adding a repeat.
 */
using System.IO;
using System.Linq;
using ConfigureStatusMonitorServer.DataAccess;
using Xunit;

namespace ConfigureStatusMonitorServer.Tests
{
    public class RecentlyUsedMcosmosPathsAccessTests : TempFolder
    {
        [Fact]
        public void KeepsTenPathsNewestFirstWithoutRepeats()
        {
            var workingDirectory = Directory.GetCurrentDirectory();
            // The working directory is switched to the empty temp folder, so anything the access
            // class keeps relative to it starts fresh.
            Directory.SetCurrentDirectory(Folder);
            try
            {
                var access = new RecentlyUsedMcosmosPathsAccess();
                for (var i = 1; i <= 11; i++)
                {
                    access.AddToRecentlyUsedPath(@"C:\MCOSMOS" + i);
                }
                access.AddToRecentlyUsedPath(@"C:\MCOSMOS5");

                // Adding paths 1 to 11 drops 1, the oldest. Re-adding 5 moves it to the front,
                // which gives 5, then 11 down to 6, then 4 down to 2.
                var expected = new[] { 5, 11, 10, 9, 8, 7, 6, 4, 3, 2 }.Select(i => @"C:\MCOSMOS" + i);
                Assert.Equal(expected, access.GetRecentlyUsedPaths());
            }
            finally
            {
                Directory.SetCurrentDirectory(workingDirectory);
            }
        }
    }
}
