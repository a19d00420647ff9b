using System.IO;

namespace GalsaZa.WebDAV.Server.Tests
{
    /// <summary>The install layout the build assembles: tests run two folders below it.</summary>
    static class TestLayout
    {
        public static readonly string ProductDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(TestLayout).Assembly.Location), "..", ".."));

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
