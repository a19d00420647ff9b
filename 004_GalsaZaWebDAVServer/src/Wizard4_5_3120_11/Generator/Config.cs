/*
 * Resolves three install locations for the generator: the WebDAV server DLL, the collaboration DLL
 * and the sample model folder. Each property takes the folder of the assembly that called the
 * getter and goes up two levels with TwoFoldersHigher. It then appends a fixed relative path and
 * stores the result in a static field. Later reads return that stored value no matter which
 * assembly calls.
 */
using System;
using System.IO;
using System.Reflection;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Generator
{
    class Config
    {
        private static string pathToGalsaZaWebDavDll = null;
        private static string sampleModelPath = null; 
        private static string pathToGalsaZaCollabDll = null;

        public static string PathToGalsaZaWebDavDll
        {
            get
            {
                // The cache is only used when non-empty; a Path.Combine result with these
                // non-empty suffixes is never empty, so the path is computed once per process.
                if (!string.IsNullOrEmpty(pathToGalsaZaWebDavDll))
                    return pathToGalsaZaWebDavDll;

                // CodeBase is a URI, so it is turned into a local file path before its directory
                // is taken; GetCallingAssembly ties the result to whichever assembly reads the
                // property first.
                string path = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetCallingAssembly().CodeBase).LocalPath);
                path = Path.Combine(TwoFoldersHigher(path), @"Server\bin\.Net 4.0\GalsaZa.WebDAV.Server.dll");
                pathToGalsaZaWebDavDll = path;
                return path;
            }
        }

        public static string SampleModelPath
        {
            get
            {
                if (!string.IsNullOrEmpty(sampleModelPath))
                    return sampleModelPath;

                string path = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetCallingAssembly().CodeBase).LocalPath);
                path = Path.Combine(TwoFoldersHigher(path), @"VSWizardSampleModel");
                sampleModelPath = path;
                return path;
            }
        }

        public static string PathToGalsaZaCollabDll
        {
            get
            {
                if (!string.IsNullOrEmpty(pathToGalsaZaCollabDll))
                    return pathToGalsaZaCollabDll;

                string path = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetCallingAssembly().CodeBase).LocalPath);
                path = Path.Combine(TwoFoldersHigher(path), @"GalsaZa.Collab\bin\.Net 4.0\GalsaZa.Collab.dll");
                pathToGalsaZaCollabDll = path;
                return path;
            }
        }

        /// <summary>
        /// Drops two path levels, e.g. C:\Kit\Wizard\bin becomes C:\Kit.
        /// </summary>
        private static string TwoFoldersHigher(string path)
        {
            return Path.GetDirectoryName(
                    Path.GetDirectoryName(path)
                );
        }
    }
}
