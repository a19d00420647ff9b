/*
 * Resolves two install paths, the server DLL and the sample model folder, from the folder of the
 * calling assembly, and caches each one in a static field after it is first read.
 */
using System.IO;
using System.Reflection;

namespace GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Generator
{
    class Config
    {
        private static string pathToGalsaZaWebDavDll = null;
        public static string PathToGalsaZaWebDavDll
        {
            get
            {
                if (!string.IsNullOrEmpty(pathToGalsaZaWebDavDll))
                    return pathToGalsaZaWebDavDll;
                // CodeBase is a URI, so LocalPath turns it into a file path before its folder is
                // taken.
                string path = Path.GetDirectoryName(new System.Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath);
                path = Path.Combine(TwoFoldersHigher(path), @"Server\bin\.Net 4.6\GalsaZa.WebDAV.Server.dll");
                pathToGalsaZaWebDavDll = path;
                return path;
            }
        }

        private static string sampleModelPath = null;
        public static string SampleModelPath
        {
            get
            {
                if (!string.IsNullOrEmpty(sampleModelPath))
                    return sampleModelPath;
                string path = Path.GetDirectoryName(new System.Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath);
                path = Path.Combine(TwoFoldersHigher(path), @"VSWizardNetCoreSampleModel");
                sampleModelPath = path;
                return path;
            }
        }

        /// <summary>
        /// Removes two trailing folder levels, so a folder Root\A\B becomes Root.
        /// </summary>
        private static string TwoFoldersHigher(string path)
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(path));
        }
    }
}
