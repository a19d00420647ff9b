using System;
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

    /// <summary>A test that generates into a folder of its own, removed afterwards.</summary>
    public abstract class OutputFolderTest : IDisposable
    {
        protected readonly string output = TestLayout.NewFolder();

        public void Dispose()
        {
            if (Directory.Exists(output))
                Directory.Delete(output, true);
        }

        protected string Read(params string[] path)
        {
            return File.ReadAllText(Path.Combine(output, Path.Combine(path)));
        }
    }
}
