/*
 * Keeps a most-recently-used list of up to ten paths, one per line, in a UTF-8 file whose relative
 * name resolves against the current working directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ConfigureStatusMonitorServer.DataAccess
{
    class RecentlyUsedMcosmosPathsAccess
    {
        const string PathToRecentlyUsed = "ConfigureStatusMonitorServerHistory.log";

        public List<string> GetRecentlyUsedPaths()
        {
            if (File.Exists(PathToRecentlyUsed))
            {
                return File.ReadAllLines(PathToRecentlyUsed, Encoding.UTF8).ToList();
            }

            return new List<string>();
        }

        public void AddToRecentlyUsedPath(string path)
        {
            var recentlyUsed = GetRecentlyUsedPaths();
            // The comparison is case-sensitive, so paths that differ only in case are kept as
            // separate entries.
            if (recentlyUsed.Contains(path))
            {
                recentlyUsed.Remove(path);
            }
            recentlyUsed.Insert(0, path);

            // With ten entries, adding a new path makes eleven, and the oldest one is dropped.
            if (recentlyUsed.Count > 10)
            {
                recentlyUsed = recentlyUsed.GetRange(0, 10);
            }

            File.WriteAllLines(PathToRecentlyUsed, recentlyUsed, Encoding.UTF8);
        }
    }
}
