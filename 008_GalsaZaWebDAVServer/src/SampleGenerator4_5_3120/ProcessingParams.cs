using System;

namespace GalsaZa.WebDav.Server.SampleGenerator4_5_3120
{
    /// <summary>
    /// Where the generated server runs: in ASP.NET (a new web application by default, or None when
    /// it is added to an existing project or web site), in its own process with HttpListener, or
    /// elsewhere.
    /// </summary>
    public enum HostingEnvironment
    {
        IISApplicationHandler,
        None,
        Listener,
        Custom
    }

    public enum StorageType
    {
        None,
        FileSystem,
        MsSql
    }

    /// <summary>
    /// Bit flags: Forms/Cookies combines with Basic or Digest and with MS-OFBA.
    /// </summary>
    [Flags]
    public enum AuthenticationType
    {
        Anonymous = 0x01,
        Windows = 0x02,
        FormsCookies = 0x04,
        Basic = 0x08,
        Digest = 0x10,
        MsOfba = 0x20,
        MembershipProvider = 0x40
    }

    /// <summary>
    /// Where user accounts are kept.
    /// </summary>
    public enum AuthenticationStorage
    {
        File,
        WindowsAuth
    }

    /// <summary>
    /// DeltaV auto-versioning mode of items that are not checked out.
    /// </summary>
    public enum AutoVersionMode
    {
        ExplicitCheckout,
        CheckOutUpdateCheckin,
        CheckOutUpdateCheckinIfNotLocked,
        CheckOutUpdate,
        CheckOutIfLocked
    }

    /// <summary>
    /// WebDAV server code generation parameters, set by the wizard pages and read by the sample
    /// model's templates.
    /// </summary>
    [Serializable]
    public class ProcessingParams
    {
        public string SampleModelPath { get; set; }
        public string PathToGalsaZaWebDavDll { get; set; }
        public string PathToGalsaZaCollabDll { get; set; }

        /// <summary>
        /// Project name. It is used to generate class names and namespaces.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Name of the existing project the server is added to.
        /// </summary>
        public string InitialProjectName { get; set; }

        /// <summary>
        /// Folder of the generated code; in an existing project a subfolder of ProjectRootFolder.
        /// </summary>
        public string OutputDir { get; set; }

        /// <summary>
        /// Folder of the project file and of Web.config.
        /// </summary>
        public string ProjectRootFolder { get; set; }

        /// <summary>
        /// True when the server is added to an existing project: no project file is written and
        /// the generated Web.config settings are merged into the project's own.
        /// </summary>
        public bool DontGenerateProjectFiles { get; set; }

        public bool IsWebSite { get; set; }
        public string License { get; set; }
        public string LogPath { get; set; }
        public string TargetFramework { get; set; }

        /// <summary>
        /// Version of the running Visual Studio, e.g. "12.0".
        /// </summary>
        public string VisualStudioVersion { get; set; }

        public HostingEnvironment Hosting { get; set; }
        public StorageType Storage { get; set; }

        /// <summary>
        /// True to create the storage: the repository folder, or the database script.
        /// </summary>
        public bool GenerateStorage { get; set; }

        /// <summary>
        /// Folder of the file system storage; by default App_Data\WebDav\Storage in the project.
        /// </summary>
        public string RepositoryPath { get; set; }

        public bool PopulateWithSampleData { get; set; }
        public string SqlConnectionString { get; set; }

        public AuthenticationType AuthenticationType { get; set; }
        public AuthenticationStorage AuthStorage { get; set; }
        public bool DualModeAuthentication { get; set; }
        public bool ConfigureMembershipProviderIfNeeded { get; set; }

        /// <summary>
        /// The authentication mode found in the project's Web.config, or null.
        /// </summary>
        public string WebConfigAuthMode { get; set; }

        public bool IsOwinAuthMode { get; set; }
        public bool IsStartupAuthCsFound { get; set; }
        public bool IsIdentityConfigCsFound { get; set; }
        public bool IsIdentityModelsCsFound { get; set; }
        public bool IsFormsCookiesCodeExisting { get; set; }
        public bool AddRoutingConfig { get; set; }
        public string AnonymousUserLogin { get; set; }
        public string AnonymousUserPassword { get; set; }
        public string Domain { get; set; }

        public bool Class2 { get; set; }
        public bool ACL { get; set; }
        public bool DeltaV { get; set; }
        public bool DASL { get; set; }
        public bool Quota { get; set; }
        public bool CalDav { get; set; }
        public bool CardDav { get; set; }
        public bool MicrosoftExtensions { get; set; }
        public bool MarkMacOsFilesHidden { get; set; }
        public bool ResumableUpload { get; set; }
        public bool IEUpload { get; set; }
        public bool AddCustomGetHandler { get; set; }
        public bool AutoPutUnderVersionControl { get; set; }
        public AutoVersionMode AutoVersionMode { get; set; }
        public bool EnableVersionControlOnInitialFiles { get; set; }

        /// <summary>
        /// The project's address, e.g. http://localhost:1234/.
        /// </summary>
        public string BrowseUrl { get; set; }

        /// <summary>
        /// Path of the WebDAV folder in an existing site, e.g. "DAV".
        /// </summary>
        public string DavUrlPrefix { get; set; }

        /// <summary>
        /// Address of the WebDAV folder: BrowseUrl followed by DavUrlPrefix.
        /// </summary>
        public string DavLocation
        {
            get { return BrowseUrl == null ? null : BrowseUrl.TrimEnd('/') + "/" + (DavUrlPrefix ?? "").Trim('/'); }
        }

        public bool OpenWebDAVFolder { get; set; }
        public string StartProgram { get; set; }
        public string StartArguments { get; set; }
        public int FixedDevelopmentServerPort { get; set; }

        /// <summary>
        /// Major version of Visual Studio, e.g. 12 for "12.0".
        /// </summary>
        public int VisualStudioVersionNumber
        {
            get { return int.Parse(VisualStudioVersion.Split('.')[0]); }
        }

        public bool IsVisualStudio2010
        {
            get { return VisualStudioVersionNumber == 10; }
        }

        public bool IsVisualStudio2013
        {
            get { return VisualStudioVersionNumber == 12; }
        }

        public bool IsVisualStudio2014
        {
            get { return VisualStudioVersionNumber == 14; }
        }

        /// <summary>
        /// Project namespace, made from the project name by the same rule as the .NET Core generator's.
        /// </summary>
        public string Namespace
        {
            get { return new GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321.ProcessingParams { ProjectName = ProjectName }.Namespace; }
        }
    }
}
