//$&lt;#@ template language="C#" #> The wizard runs this file through T4 and drops the lines marked //$.
//$&lt;#@ SampleVars processor="SampleVarsDirective" #> Params holds the choices made in the wizard.
using System.Configuration;

namespace WebDAVServer
{
    /// <summary>The storage and protocols that this WebDAV server serves.</summary>
    public static class DavContext
    {
//$&lt;# if (Params.Storage == StorageType.FileSystem) { #> file system storage
        public const string Storage = "FileSystem";

        public static string RepositoryPath
        {
            get { return ConfigurationManager.AppSettings["RepositoryPath"]; }
        }
//$&lt;# } else if (Params.Storage == StorageType.MsSql) { #> SQL Server storage
        public const string Storage = "MsSql";

        public static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["WebDAV"].ConnectionString; }
        }
//$&lt;# } #> end
//$&lt;# if (Params.CalDav || Params.CardDav) { #> CalDAV / CardDAV server

        public const bool CalDav = &lt;#= Params.CalDav.ToString().ToLower() #>;
        public const bool CardDav = &lt;#= Params.CardDav.ToString().ToLower() #>;
//$&lt;# } #> end

        public static string License
        {
            get { return ConfigurationManager.AppSettings["License"]; }
        }
    }
}
