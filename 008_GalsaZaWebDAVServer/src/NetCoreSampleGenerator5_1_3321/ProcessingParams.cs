using System;
using System.Linq;

namespace GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321
{
    /// <summary>
    /// Values are bit flags; Basic|Digest (3) selects both schemes. None is a separate bit, so None
    /// combined with another flag is possible but not handled specially.
    /// </summary>
    [Flags]
    public enum AuthenticationType
    {
        Basic = 0x01,
        Digest = 0x02,
        None = 0x40
    }

    public static class AuthenticationTypeExtension
    {
        /// <summary>
        /// Requires all bits of flag, so HasFlag(Basic|Digest) is true only when both are set.
        /// </summary>
        public static bool HasFlag(this AuthenticationType authType, AuthenticationType flag)
        {
            return (authType & flag) == flag;
        }
    }

    public enum StorageType
    {
        Db,
        Ntfs,
    }

    /// <summary>
    /// WebDAV Server code generation parameters.
    /// </summary>
    [Serializable]
    public class ProcessingParams
    {
        /// <summary>
        /// Comment removal is on unless the caller turns it off.
        /// </summary>
        public ProcessingParams()
        {
            this.RemoveExampleComments = true;
        }

        /// <summary>
        /// Path to WebDAV server sample model project.
        /// </summary>
        public string SampleModelPath { get; set; }

        /// <summary>
        /// Path to WebDAV repository.
        /// </summary>
        public string RepositoryPath { get; set; }

        /// <summary>
        /// Path to GalsaZa WebDAV Server library, (e.g. galsaza.webdav.server.dll).
        /// </summary>
        public string PathToGalsaZaWebDavDll { get; set; }

        /// <summary>
        /// Project name. It is used to generate class names and namespaces.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// True to remove example code comments on generation. False, otherwise, it's handy to browse example model project for understanding WebDAV mechanism concepts.
        /// </summary>
        public bool RemoveExampleComments { get; set; }

        /// <summary>
        /// Directory to save generated files to.
        /// </summary>
        public string OutputDir { get; set; }

        /// <summary>
        /// Written into appsettings.webdav.json with double quotes escaped; null becomes an empty
        /// license.
        /// </summary>
        public string License { get; set; }

        /// <summary>
        /// Port where sample will listen to requests.
        /// </summary>
        public int SamplePort { get; set; }

        /// <summary>
        /// True will make generate a script that can be run from Windows Explorer which will create a test folder, start the sample and open folder in Windows Explorer.
        /// </summary>
        public bool GenerateRunSampleScript { get; set; }

        /// <summary>
        /// True to populate repository with sample data.
        /// </summary>
        public bool PopulateWithSampleData { get; set; }

        /// <summary>
        /// Storage type (NTFS or Sql).
        /// </summary>
        public StorageType Storage { get; set; }

        /// <summary>
        /// Authentication type (None, Basic, Digest or Both Basic and Digest).
        /// </summary>
        public AuthenticationType AuthenticationType { get; set; }

        /// <summary>
        /// Project namespace. Is generated accoriding to Project name setting. 
        /// Generated namespace cannot start with a number or contain whitespaces.
        /// </summary>
        public string Namespace
        {
            get
            {
                // Example: "2nd Web-App" becomes "_2nd_Web_App". Dots are kept so dotted
                // namespaces stay valid. Throws if ProjectName is null.
                string res = ProjectName.Replace(" ", "_");
                if (res.Length > 0 && char.IsDigit(res[0]))
                {
                    res = "_" + res;
                }
                for (int i = 0; i < res.Length; i++)
                {
                    if (!char.IsLetterOrDigit(res[i]) && res[i] != '_' && res[i] != '.')
                    {
                        // Replaces every occurrence of that character at once; later indexes still
                        // line up because replacement is one character for one.
                        res = res.Replace(res[i], '_');
                    }
                }
                return res;
            }
        }
    }
}
