/*
 * Lazily yields the paths under a directory, depth-first: first the directory's own files, then
 * for each subdirectory its path (when includeDirectories is set) followed by its whole subtree. A
 * null extensions array keeps every file. Otherwise a file is kept only when Path.GetExtension
 * equals an entry exactly. For example, with { ".cs" }, "A.CS" and extensionless files are
 * skipped.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321
{
    public static class FileEnumerator
    {
        public static IEnumerable<string> EnumerateDirectory(string directory, string[] extensions, bool includeDirectories)
        {
            foreach (string file in Directory.GetFiles(directory))
            {
                string extension = Path.GetExtension(file);
                if (extensions != null && !extensions.Any(x => x == extension))
                {
                    continue;
                }
                yield return file;
            }

            // Subdirectories are walked only after all files at this level, so a folder's files
            // always come before anything nested inside it.
            foreach (string dir in Directory.GetDirectories(directory))
            {
                if (includeDirectories)
                {
                    yield return dir;                    
                }
                foreach (var file in EnumerateDirectory(dir, extensions, includeDirectories))
                {
                    yield return file;
                }
            }
        }
    }
}
