/*
 * Adds a WebDAV server implementation to an existing Visual Studio web application or web site
 * through the automation model. The constructor inspects the project and fills the shared Params
 * that drive template generation: its kind, the Web.config authentication mode, OWIN references,
 * identity sources, routing and target framework. Generate then backs up the files it may change
 * and asks once whether read-only files may be made writable. It runs the TemplateProcessor, adds
 * references and generated files, sets start options, and patches the OWIN startup and identity
 * sources by text insertion. Progress lines reach the final wizard step through BeginInvoke. On
 * failure the processor's rollback-finished event calls RollBackFinished, which restores backups
 * and deletes the generated folders, and the temporary backup folder is deleted either way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using EnvDTE;
using EnvDTE80;

using VSLangProj;
using VsWebSite;

using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Generator
{
    /// <summary>
    /// Class generates all necessary elements in EnvDTE.Project
    /// </summary>
    public class AddToExistingProjectGenerator : GeneratorBase
    {
        #region Constants

        /// <summary>
        /// File and folder names that the path properties below combine with the project directory;
        /// DigestAuthenticationString is also used as the namespace suffix in the generated using
        /// directives.
        /// </summary>
        private const string StartupAuthCs = "StartUp.Auth.cs";
        private const string IdentityConfigCs = "IdentityConfig.cs";
        private const string IdentityModelsCs = "IdentityModels.cs";
        private const string DigestAuthenticationString = "DigestAuthentication";
        private const string AppStartFolderName = "App_Start";
        private const string AppCodeFolderName = "App_Code";
        private const string ModelsFolderName = "Models";
        #endregion

        #region Fields

        /// <summary>
        /// A random folder under the system temp path, created in the constructor. CopyToBackupFile
        /// fills it with copies of files before they change, and the finally block of Generate
        /// deletes it whether Generate succeeds or throws.
        /// </summary>
        private readonly string backupTempFolder;
        private readonly EnvDTE.Project project;
        /// <summary>
        /// Assigned from the view passed to Generate. Progress messages and the owner form of the
        /// read-only prompt both depend on it, so StepForward, RollBackStep and MakeFileWritable
        /// can only work after Generate has set it.
        /// </summary>
        private Forms.StepFinal finalStep;

        #endregion
        #region Methods

        private void logMessage(string message)
        {
            StepForward(message);
        }

        /// <summary>
        /// Determines if the project contains references to GalsaZa.WebDav.Server.dll or 
        /// GalsaZa.WebDAV.Server.dll files.
        /// </summary>
        /// <param name="project">Visual Studio project or web site.</param>
        /// <returns></returns>
        public static bool IsWebDavAlreadyAdded(Project project)
        {
            // The web-site kind is the same GUID that sets Params.IsWebSite in the constructor.
            // Here the check is a file lookup: the file name taken from
            // Config.PathToGalsaZaWebDavDll is searched for in the site's bin folder.
            if (project.Kind == "{E24C65DC-7377-472b-9ABA-BC803B73C61A}")
            {
                string binPath = Path.Combine(project.GetFullPath(), "bin");
                // in a web site, we should check existence of the dll in the local bin folder
                if (File.Exists(Path.Combine(binPath, Path.GetFileName(Config.PathToGalsaZaWebDavDll))))
                {
                    return true;
                }
            }

            // For the kind whose Object is cast to VSProject, each reference name is compared with
            // the DLL file name without its extension; for example, a path ending in Server.dll
            // matches a reference named Server, and the comparison is case-sensitive.
            if (project.Kind == "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}")
            {
                VSProject vsProject = (VSProject)project.Object;

                foreach (VSLangProj.Reference reference in vsProject.References)
                {
                    if (reference.Name == Path.GetFileNameWithoutExtension(Config.PathToGalsaZaWebDavDll))
                    {
                        return true;
                    }
                }
            }


            // Any other project kind, or a kind with no match, yields false.
            return false;

        }


        /// <summary>
        /// Holds the answer to the read-only prompt. It is null until the user is first asked, then
        /// it stays fixed for the life of this generator, so the dialog appears at most once.
        /// </summary>
        bool? overwriteReadonlyFiles = null;

        /// <summary>
        /// A List of Files, those were read-only before generator's code changed them.
        /// </summary>
        private List<string> wasReadOnly = new List<string>(5);

        // List of Files should be modified by Wizard
        Dictionary<string, string> backupFiles = new Dictionary<string, string>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GeneratorClass class.
        /// </summary>
        /// <param name="project">EnvDTE Project.</param>
        /// <param name="license">Product license key.</param>
        public AddToExistingProjectGenerator(EnvDTE.Project project, string license)
            : base()
        {
            // Every Params value set here is read later by TemplateProcessor and Generate, so
            // construction must finish before Generate runs. For example, a project file at
            // C:\Src\WebDAV1\WebDAV1.csproj gives InitialProjectName WebDAV1 and ProjectName
            // WebDAV1.WebDAVServerImpl. TrimEnd('\\') stops a folder path ending in a backslash
            // from producing an empty name.
            this.project = project;

            Params.IsWebSite = project.Kind == "{E24C65DC-7377-472b-9ABA-BC803B73C61A}";
            // Null when web.config is missing or has no readable authentication mode (see
            // GetMode).
            Params.WebConfigAuthMode = ReadAuthModeFromWebConfig(Path.GetDirectoryName(project.GetFullPath()));
            Params.IsOwinAuthMode = DetectOwin(project);
            // StartupAuthFilePath picks its folder by Params.IsWebSite, which is set above.
            // DetectFormsCookiesCode below tests IsStartupAuthCsFound, so this assignment must
            // come before it.
            Params.IsStartupAuthCsFound = File.Exists(StartupAuthFilePath);
            Params.IsIdentityConfigCsFound = File.Exists(IdentityConfigFilePath);
            // Builds the same Models\IdentityModels.cs path as the IdentityModelsFilePath
            // property.
            Params.IsIdentityModelsCsFound = File.Exists(
                Path.Combine(
                    Path.Combine(
                        Path.GetDirectoryName(project.GetFullPath()),
                        ModelsFolderName
                    ),
                    IdentityModelsCs
                )
            );
            Params.IsFormsCookiesCodeExisting = DetectFormsCookiesCode(StartupAuthFilePath);
            Params.DontGenerateProjectFiles = true;

            // When the project name is "WebDAV1" we need to use "WebDAVServerImpl1" namespace for generated classes
            Params.InitialProjectName = Path.GetFileNameWithoutExtension(project.GetFullPath().TrimEnd('\\'));
            // Append the WebDAVServerImpl at the end to generate the new namespace for generated classes
            Params.ProjectName = Path.GetFileNameWithoutExtension(project.GetFullPath().TrimEnd('\\')) + ".WebDAVServerImpl";

            Params.License = license;
            Params.PathToGalsaZaWebDavDll = Config.PathToGalsaZaWebDavDll;
            Params.PathToGalsaZaCollabDll = Config.PathToGalsaZaCollabDll;
            Params.ProjectRootFolder = Path.GetDirectoryName(project.GetFullPath());

            // Fixed settings for this add-to-existing path. Params fields such as Storage,
            // AuthenticationType, ACL, CardDav and CalDav are not set in this constructor;
            // Generate reads them as they stand.
            Params.AuthStorage = AuthenticationStorage.File;
            Params.Hosting = HostingEnvironment.None;
            Params.SampleModelPath = Config.SampleModelPath;
            Params.GenerateStorage = true;
            Params.DualModeAuthentication = true;
            Params.ConfigureMembershipProviderIfNeeded = false;
            Params.VisualStudioVersion = project.DTE.Version;

			// Picks one of two SQL connection strings by Params.IsVisualStudio2010. This test runs
			// only after VisualStudioVersion has been assigned from the DTE above, and both
			// strings attach an MDF file under the application's data directory with integrated
			// security.
			if(Params.IsVisualStudio2010)
				Params.SqlConnectionString = "data source=.\\SQLEXPRESS;Integrated Security=SSPI;AttachDBFilename=|DataDirectory|\\WebDav\\DB\\webdav.mdf;User Instance=true";
			else
				Params.SqlConnectionString = @"Server=(localdb)\v11.0;Integrated Security=SSPI;AttachDbFileName=|DataDirectory|\WebDav\DB\WebDav.mdf"; 

            // Keeps only the version number from the target framework moniker; see
            // GetTargetFramework.
            Params.TargetFramework = GetTargetFramework(project);

            // Routing is detected only when Web.config exists; otherwise AddRoutingConfig keeps
            // whatever value it already had. A System.Web.Mvc reference alone is enough to request
            // the routing configuration.
            var webConfigPath = Path.Combine(Path.GetDirectoryName(project.GetFullPath()), "Web.config");
            if (File.Exists(webConfigPath))
            {
                bool mvcProject;
                bool withRoutingConfigSection = DetectRouting(webConfigPath, project, out mvcProject);
                Params.AddRoutingConfig = withRoutingConfigSection || mvcProject;
            }

            // The output and log folders depend on the project kind. A web site gets its generated
            // code under App_Code, which ASP.NET compiles in place, while a project gets a
            // WebDAVServerImpl folder beside the project file. For any other kind, OutputDir and
            // LogPath are left unset.
            if (project.Kind == "{E24C65DC-7377-472b-9ABA-BC803B73C61A}")
            {
                Params.OutputDir = Path.Combine(project.GetFullPath(), @"App_Code\WebDAVServerImpl");
                Params.LogPath = Path.Combine(project.GetFullPath(), @"App_Data\WebDav\Logs");
            }

            if (project.Kind == "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}")
            {
                Params.OutputDir = Path.Combine(Path.GetDirectoryName(project.GetFullPath()), @"WebDAVServerImpl");
                Params.LogPath = Path.Combine(Path.GetDirectoryName(project.GetFullPath()), @"App_Data\WebDav\Logs");
            }

            // Created once per instance. CreateBackupOfChangingFiles copies into it, and the
            // finally block of Generate deletes it.
            backupTempFolder = GetTemporaryDirectory();
            Params.DASL = true;
        }

        /// <summary>
        /// Path.GetRandomFileName gives a random name, so each generator gets its own backup
        /// folder; Directory.CreateDirectory does nothing if that folder already exists.
        /// </summary>
        private string GetTemporaryDirectory()
        {
            string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        }
        /// <summary>
        /// Chooses the web-site or web-application location by Params.IsWebSite, so the result is
        /// only meaningful after the constructor has set that flag.
        /// </summary>
        public string IdentityConfigFilePath
        {
            get
            {
                return Params.IsWebSite ? WebSiteIdentityConfigFilePath : WebAppIdentityConfigFilePath;
            }
        }
        /// <summary>
        /// Trusts Params.IsStartupAuthCsFound instead of checking the path again. Returns true when
        /// the startup file contains a call to app.UseCookieAuthentication, matched
        /// case-insensitively.
        /// </summary>
        private bool DetectFormsCookiesCode(string startAuthCsPath)
        {
            if (Params.IsStartupAuthCsFound)
            {
                string code = File.ReadAllText(startAuthCsPath);
                return code.IndexOf("app.UseCookieAuthentication(", StringComparison.InvariantCultureIgnoreCase) != -1;
                
            }
            return false;
        }

        /// <summary>
        /// Tries the project as a VSProject first, then as a VSWebSite; any other object kind
        /// counts as not OWIN. A reference named exactly Owin or Microsoft.Owin is enough, and
        /// names are compared case-sensitively.
        /// </summary>
        private bool DetectOwin(EnvDTE.Project project)
        {
            var vsProject = project.Object as VSProject;
            if (vsProject == null)
            {
                var webSite = project.Object as VSWebSite;
                if (webSite == null)
                    return false;
                return webSite.References.Cast<AssemblyReference>().Any(r => r.Name == "Owin" || r.Name == "Microsoft.Owin");
            }
            else
                return vsProject.References.Cast<Reference>().Any(r => r.Name == "Owin" || r.Name == "Microsoft.Owin");
        }

        /// <summary>
        /// Routing is true if the Web.config text contains System.Web.Routing anywhere past its
        /// first character (IndexOf &gt; 0), or if a VSProject reference has that name. mvcProject
        /// becomes true when a System.Web.Mvc reference is present. Web sites skip the reference
        /// scan, and a null path skips the file check.
        /// </summary>
        private static bool DetectRouting(string webConfigPath, EnvDTE.Project project, out bool mvcProject)
        {
            mvcProject = false;

            bool routing = false;

            if (webConfigPath != null)
                routing = File.ReadAllText(webConfigPath).IndexOf("System.Web.Routing", StringComparison.Ordinal) > 0;

            var environmentProject = project.Object as VSProject;
            if (environmentProject != null)
                foreach (Reference reference in environmentProject.References)
                {
                    if (reference.Name == "System.Web.Routing")
                    {
                        routing = true;
                    }
                    if (reference.Name == "System.Web.Mvc")
                    {
                        mvcProject = true;
                    }
                }
            return routing;
        }
        /// <summary>
        /// Returns the text after "Version=v" in the moniker; for example,
        /// ".NETFramework,Version=v4.5" gives "4.5".
        /// </summary>
        private static string GetTargetFramework(EnvDTE.Project project)
        {
            string moniker = project.Properties.Item("TargetFrameworkMoniker").Value.ToString();
            return moniker.Substring(moniker.IndexOf("Version=v", StringComparison.Ordinal) + "Version=v".Length);
        }


        /// <summary>
        /// Works like StepForward, but prefixes the text with a minus sign so the final step can
        /// show it as a rollback line.
        /// </summary>
        private void RollBackStep(string message)
        {
            finalStep.BeginInvoke(new Action<string>(finalStep.Forward), "-" + message);
        }
        /// <summary>
        /// BeginInvoke posts the call to the form's thread without waiting for it. Posted messages
        /// are handled in the order they were sent.
        /// </summary>
        private void StepForward(string message)
        {
            finalStep.BeginInvoke(new Action<string>(finalStep.Forward), message);
        }
        /// <summary>
        /// Generates files.
        /// </summary>
        /// <param name="view">View to access current controls.</param>
        /// <returns>true in case of success, false otherwise</returns>
        public override bool Generate(object view)
        {
            // Backups are taken before finalStep is set or any file is touched, so they hold the
            // files as they were before the processor and the text merges changed them.
            CreateBackupOfChangingFiles();
            // The processor's message and rollback events are routed to the progress form.
            // RollBackFinished restores the backed-up files and deletes generated folders when the
            // processor reports that rollback has finished.
            var p = new TemplateProcessor();
            finalStep = view as Forms.StepFinal;
            p.OnMessage += new Action<string>(StepForward);
            p.OnRollback += new Action<string>(RollBackStep);
            p.OnRollbackFinished += RollBackFinished;

            try
            {
                // Records which of Web.config and the project file are read-only at this point.
                // The prompt in MakeFileWritable lists every entry in wasReadOnly, so all
                // candidates must be recorded before the first MakeFileWritable call; the OWIN
                // method records its own files before unlocking any of them.
                FormReadOnlyList(new string[] { GetFilePathByName("Web.config"), project.GetFullPath() }, wasReadOnly);

                // Each refusal logs a message and returns false before generation starts, so the
                // project is left unchanged and no rollback runs.
                if (!MakeWritableFilesForOwinAuthentication())
                {
                    LogCantProceedMessageBecaussFileReadonly();
                    return false;
                }

                if (!MakeFileWritable(GetFilePathByName("Web.config"), wasReadOnly))
                {
                    LogCantProceedMessageBecaussFileReadonly();
                    return false;
                }


                if (!MakeFileWritable(project.GetFullPath(), wasReadOnly))
                {
                    LogCantProceedMessageBecaussFileReadonly();
                    return false;
                }


                // we're going to modify the project template, so it has project's name as namespace for a root folder and all items
                p.ProcessTemplate(Params);

                IEnumerable<Guid> projectTypes;



                // A web site takes its references through VSWebSite: the server DLL from its file
                // path, the two System.DirectoryServices assemblies from the GAC when ACL is on
                // with MS SQL storage, and the collab DLL when CardDAV or CalDAV is set. Refresh
                // is called once all references are added.
                if (project.Object is VSWebSite)
                {
                    // generates classes for web site
                    var webSite = project.Object as VSWebSite;
                    logMessage("Adding references to GalsaZa.WebDav.Server.dll");
                    webSite.References.AddFromFile(Params.PathToGalsaZaWebDavDll);

                    if (Params.ACL == true && Params.Storage == StorageType.MsSql)
                    {
                        logMessage("Adding references to System.DirectoryServices.*");
                        webSite.References.AddFromGAC("System.DirectoryServices, Version=4.0.0.0, Culture=neutral, PublicKeyToken=B03F5F7F11D50A3A");
                        webSite.References.AddFromGAC("System.DirectoryServices.AccountManagement, Version=4.0.0.0, Culture=neutral, PublicKeyToken=B77A5C561934E089");
                    }

                    // Add references to GalsaZa.Collab.dll if CardDAV or CalDAV is checked
                    if (Params.CardDav == true || Params.CalDav == true)
                    {
                        logMessage("Adding references to GalsaZa.Collab.dll");
                        webSite.References.AddFromFile(Params.PathToGalsaZaCollabDll);
                    }

                    webSite.Refresh();
                }
                // The same references are added through VSProject.References. This branch also
                // adds System.Web.Routing for MVC projects that lack it, adds
                // Microsoft.VisualBasic for Digest, and adds the generated output folder as
                // project items.
                if (project.Kind == "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}")
                {
                    // for a project we need to add all new files to the project
                    logMessage("Adding references to GalsaZa.WebDAV.Server.dll");

                    VSProject vsProject = (VSProject)project.Object;
                    // add reference to WebDav.Server.dll
                    vsProject.References.Add(Params.PathToGalsaZaWebDavDll);

                    if (Params.ACL == true && Params.Storage == StorageType.MsSql)
                    {
                        logMessage("Adding references to System.DirectoryServices.*");
                        vsProject.References.Add("System.DirectoryServices, Version=4.0.0.0, Culture=neutral, PublicKeyToken=B03F5F7F11D50A3A");
                        vsProject.References.Add("System.DirectoryServices.AccountManagement, Version=4.0.0.0, Culture=neutral, PublicKeyToken=B77A5C561934E089");
                    }

                    // Add references to GalsaZa.Collab.dll if CardDAV or CalDAV is checked
                    if (Params.CardDav == true || Params.CalDav == true)
                    {
                        logMessage("Adding references to GalsaZa.Collab.dll");
                        vsProject.References.Add(Params.PathToGalsaZaCollabDll);
                    }

                    bool mvcProject;
                    // Passing null skips the Web.config check, so routing is judged by references
                    // alone. For example, a project that references System.Web.Mvc but not
                    // System.Web.Routing gets the routing reference added.
                    bool withRoutingConfigSection = DetectRouting(null, project, out mvcProject);
                    if (!withRoutingConfigSection && mvcProject)
                        vsProject.References.Add("System.Web.Routing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=B03F5F7F11D50A3A");
                    // AuthenticationType is a set of flags: Digest in any combination brings in
                    // Microsoft.VisualBasic.
                    if((Params.AuthenticationType & AuthenticationType.Digest) != 0)
                        vsProject.References.Add("Microsoft.VisualBasic");
                    // add all new folders to a project
                    project.ProjectItems.AddFromDirectory(Params.OutputDir);

                    // Generated files outside OutputDir are added one at a time, except .csproj
                    // files and files whose path does not contain ProjectRootFolder. Under
                    // Params.IsVisualStudio2014, files inside OutputDir are also added
                    // individually, on top of the AddFromDirectory call above.
                    foreach (string fileName in p.FilesGenerated.Values)
                    {
                        if (Params.IsVisualStudio2014 && fileName.StartsWith(Params.OutputDir))
                        {
                            project.ProjectItems.AddFromFile(fileName);
                        }
                        else if (Path.GetExtension(fileName).ToLower() != ".csproj" && !fileName.StartsWith(Params.OutputDir, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The check is a case-insensitive substring test, so the root may
                            // appear anywhere in the path, not only at its start.
                            if (fileName.IndexOf(Params.ProjectRootFolder, StringComparison.InvariantCultureIgnoreCase) == -1)
                            {
                                //Skip the assembly info files.
                                continue;
                            }

                            project.ProjectItems.AddFromFile(fileName); // add all files except csproj of the class library project
                        }
                    }

                }
                // For web sites, Microsoft.VisualBasic is added from the GAC here when Digest is
                // set, apart from the reference block above.
                if (Params.IsWebSite)
                {
                    VSWebSite webSite = (VSWebSite)project.Object;

                    if ((Params.AuthenticationType & AuthenticationType.Digest) != 0)
                    {
                        webSite.References.AddFromGAC("Microsoft.VisualBasic");
                    }
                }



                // The project type GUIDs decide which property names apply: web sites use
                // StartAction, StartPage and VsWebServer names, while web applications use the
                // WebApplication.* names.
                projectTypes = project.GetProjectTypeGuids();

                // Start action 1 is set together with a start page in both property sets. The page
                // is the DAV URL prefix without its leading slash; for example, "/DAV/" becomes
                // "DAV/".
                if (Params.OpenWebDAVFolder)
                {
                    // user wants to browse WebDAV folder in IE, so we need to set start page of project or web site
                    if (projectTypes.Contains(EnvDTEProjectType.WebSite))
                    {
                        logMessage("Setting Web Site Start Action");
                        project.Properties.Item("StartAction").Value = 1;
                        project.Properties.Item("StartPage").Value = Params.DavUrlPrefix.TrimStart('/');
                    }
                    else if (projectTypes.Contains(EnvDTEProjectType.WebApplication))
                    {
                        logMessage("Setting Web Application Start Action");
                        project.Properties.Item("WebApplication.DebugStartAction").Value = 1;
                        project.Properties.Item("WebApplication.StartPageUrl").Value = Params.DavUrlPrefix.TrimStart('/');
                    }
                }
                else if (!string.IsNullOrEmpty(Params.StartProgram))
                {
                    // user wants some program to start on Start, so we need to set start action to start external program and specify its name.
                    if (projectTypes.Contains(EnvDTEProjectType.WebSite))
                    {
                        logMessage("Setting Web Site Start Action");
                        project.Properties.Item("StartAction").Value = 2;
                        project.Properties.Item("StartProgram").Value = Params.StartProgram;
                        project.Properties.Item("StartArguments").Value = Params.StartArguments;

                        if (Params.FixedDevelopmentServerPort > 0)
                        {
                            logMessage("Setting fixed development server port");
                            project.Properties.Item("EnableVsWebServerDynamicPort").Value = false;
                            project.Properties.Item("VsWebServerPort").Value = Params.FixedDevelopmentServerPort;
                        }
                    }
                    else if (projectTypes.Contains(EnvDTEProjectType.WebApplication))
                    {
                        logMessage("Setting Web Application Start Action");
                        project.Properties.Item("WebApplication.DebugStartAction").Value = 2;
                        project.Properties.Item("WebApplication.StartExternalProgram").Value = Params.StartProgram;
                        project.Properties.Item("WebApplication.StartCmdLineArguments").Value = Params.StartArguments;

                        if (Params.FixedDevelopmentServerPort > 0)
                        {
                            logMessage("Setting fixed development server port");
                            project.Properties.Item("WebApplication.AutoAssignPort").Value = false;
                            project.Properties.Item("WebApplication.DevelopmentServerPort").Value = Params.FixedDevelopmentServerPort;
                        }
                    }
                }

                // OWIN files are patched only when OWIN was detected and membership-provider
                // authentication is not among the flags. Basic and Digest exclude each other here,
                // with Basic taking precedence, while MS-OFBA is added on its own; so Basic plus
                // MS-OFBA inserts two code blocks into the startup file.
                if (Params.IsOwinAuthMode && ((Params.AuthenticationType & AuthenticationType.MembershipProvider) == 0))
                {
                    if (File.Exists(StartupAuthFilePath))
                    {
                        if ((Params.AuthenticationType & AuthenticationType.Basic) != 0)
                        {
                            if (Params.IsWebSite)
                            {
                                // The shared pattern names ApplicationUserManager. For a web site,
                                // that type name is replaced with UserManager before the code is
                                // inserted.
                                var webSitePattern = RS.BasicAuthCodePattern.Replace("ApplicationUserManager>", "UserManager>");
                                AddAuthCodeToStartupAuthFile(StartupAuthFilePath, "BasicAuthentication", webSitePattern);
                            }
                            else
                            {
                                AddAuthCodeToStartupAuthFile(StartupAuthFilePath, "BasicAuthentication", RS.BasicAuthCodePattern);
                            }
                        }
                        else if ((Params.AuthenticationType & AuthenticationType.Digest) != 0)
                        {
                            if (Params.IsWebSite)
                            {
                                var webSitePattern = RS.DigestAuthCodePattern.Replace("ApplicationUser, ApplicationUserManager,",
                                                                      "ApplicationUser, UserManager,");
                                AddAuthCodeToStartupAuthFile(StartupAuthFilePath, DigestAuthenticationString, webSitePattern);
                            }
                            else
                            {
                                AddAuthCodeToStartupAuthFile(StartupAuthFilePath, DigestAuthenticationString, RS.DigestAuthCodePattern);
                                // Only web applications have IdentityModels.cs patched; both kinds
                                // have the identity config file patched.
                                MergeIdentityModelsFile();
                            }

                            MergeIdentityConfigFile();
                        }
                        if ((Params.AuthenticationType & AuthenticationType.MsOfba) != 0)
                        {
                            AddAuthCodeToStartupAuthFile(StartupAuthFilePath, "MSOFBAuthentication", RS.MsofbaCodePattern);
                        }
                    }
                    else
                    {
                        logMessage("StartupAuth wasn't found.");
                    }
                }

                // The project file is saved for every kind except web sites, so added references
                // and items are written to disk.
                if (!projectTypes.Contains(EnvDTEProjectType.WebSite)) // no save for web site
                    project.SaveAs(project.GetFullPath());

                // The tree is collapsed only for MS SQL storage. A failure there is rethrown,
                // which takes Generate into its catch block and rollback.
                if (Params.Storage == StorageType.MsSql)
                {
                    logMessage("Collapsing project tree");
                    CollapseAllOpenedHierarchyItems(project);
                }
            }
            catch
            {
                // Any exception rolls back through the processor and is then rethrown to the
                // caller. The early false returns above do not pass through here.
                p.RollBack();
                throw;
            }
            finally
            {
                // The backups live in the folder deleted here, so restoring files through
                // RollBackFinished has to complete inside p.RollBack, before this finally block
                // runs.
                DeleteTempFolder();
            }
            return true;
        }

        /// <summary>
        /// A failure to delete is logged rather than thrown, so an exception already leaving
        /// Generate is not replaced by this one.
        /// </summary>
        private void DeleteTempFolder()
        {
            try
            {
                if (Directory.Exists(backupTempFolder))
                {
                    Directory.Delete(backupTempFolder, true);
                }
            }
            catch (Exception)
            {
                logMessage("Can't delete temp folder.");
            }
        }

        /// <summary>
        /// Restores every backed-up file and deletes the output and repository folders. For web
        /// sites it also removes the server assembly reference, clears the start page and refreshes
        /// the site.
        /// </summary>
        private void RollBackFinished()
        {
            logMessage("roll back files");

            RollbackFiles();
            DeleteFolders();
            if (!(project.Object is VSWebSite))
                return;

            VSWebSite webSite = project.Object as VSWebSite;
            foreach (AssemblyReference reference in webSite.References)
            {
                // Only the reference with this name, in any letter case, is removed, and only when
                // its file exists. The DirectoryServices and collab references stay in place.
                if (!reference.Name.Equals("GalsaZa.WebDAV.Server", StringComparison.InvariantCultureIgnoreCase))
                    continue;

                if (File.Exists(reference.FullPath))
                    reference.Remove();
            }

            // remove start page
            project.Properties.Item("StartPage").Value = string.Empty;

            webSite.Refresh();
        }

        /// <summary>
        /// Deletes OutputDir and RepositoryPath recursively if they exist. RepositoryPath is never
        /// set in this class, so the value comes from Params as the processor left it.
        /// </summary>
        private void DeleteFolders()
        {
            if (Directory.Exists(Params.OutputDir))
            {
                Directory.Delete(Params.OutputDir, true);
            }

            if (Directory.Exists(Params.RepositoryPath))
            {
                Directory.Delete(Params.RepositoryPath, true);
            }
        }

        /// <summary>
        /// Backs up Web.config, the OWIN startup file, the identity files, the project file and its
        /// .user file; files that don't exist are skipped. The Web.config path comes from the
        /// project's item list rather than from the project directory.
        /// </summary>
        private void CreateBackupOfChangingFiles()
        {
            CopyToBackupFile(GetFilePathByName("Web.config"));
            CopyToBackupFile(StartupAuthFilePath);
            CopyToBackupFile(IdentityConfigFilePath);
            CopyToBackupFile(IdentityModelsFilePath);

            CopyToBackupFile(project.FullName);
            CopyToBackupFile(project.FullName + ".user");
        }

        /// <summary>
        /// backupFiles maps each backup path to its original path. Backups are keyed by file name
        /// only, so when two sources share a name, only the first is copied and can be restored.
        /// </summary>
        private void CopyToBackupFile(string fileName)
        {
            if (!File.Exists(fileName))
                return;

            FileInfo fi = new FileInfo(fileName);
            var backupFile = Path.Combine(backupTempFolder, fi.Name);
            if (backupFiles.ContainsKey(backupFile))
                return;

            fi.CopyTo(backupFile, true);
            backupFiles.Add(backupFile, fi.FullName);
        }

        /// <summary>
        /// Copies each backup over its original path, overwriting the file that is there now.
        /// </summary>
        private void RollbackFiles()
        {
            foreach (var backup in backupFiles)
            {
                FileInfo saveTo = new FileInfo(backup.Key);
                saveTo.CopyTo(backup.Value, true);
            }
        }
        /// <summary>
        /// Uses the same condition Generate checks before patching the OWIN files, so files are
        /// unlocked only when they will be edited. For Digest it also records the identity config
        /// file, plus IdentityModels.cs for web applications. Only the result for the startup file
        /// decides the return value; the results for the identity files are not checked.
        /// </summary>
        private bool MakeWritableFilesForOwinAuthentication()
        {
            if (!Params.IsOwinAuthMode || (Params.AuthenticationType & AuthenticationType.MembershipProvider) > 0)
                return true;

            FormReadOnlyList(new[] { StartupAuthFilePath }, wasReadOnly);
            if ((Params.AuthenticationType & AuthenticationType.Digest) != 0)
            {
                if (Params.IsWebSite)
                    FormReadOnlyList(new[] { IdentityConfigFilePath }, wasReadOnly);
                else
                    FormReadOnlyList(new[] { IdentityConfigFilePath, IdentityModelsFilePath }, wasReadOnly);
            }

            if (!MakeFileWritable(StartupAuthFilePath, wasReadOnly))
                return false;

            if ((Params.AuthenticationType & AuthenticationType.Digest) == 0)
                return true;

            if (!Params.IsWebSite)
                MakeFileWritable(IdentityModelsFilePath, wasReadOnly);

            MakeFileWritable(IdentityConfigFilePath, wasReadOnly);
            return true;
        }
        private void LogCantProceedMessageBecaussFileReadonly()
        {
            logMessage("Can not proceed, the file is read-only.");
            logMessage("Press \"Close\" to exit.");
        }

        /// <summary>
        /// Models\IdentityModels.cs beside the project file, the same path the constructor tests
        /// for IsIdentityModelsCsFound.
        /// </summary>
        string IdentityModelsFilePath
        {
            get
            {
                var appCodeFolderPath = Path.Combine(Path.GetDirectoryName(project.GetFullPath()), ModelsFolderName);
                return Path.Combine(appCodeFolderPath, IdentityModelsCs);
            }
        }

        /// <summary>
        /// App_Start\IdentityConfig.cs beside the project file, used when Params.IsWebSite is
        /// false.
        /// </summary>
        string WebAppIdentityConfigFilePath
        {
            get
            {
                var appCodeFolderPath = Path.Combine(Path.GetDirectoryName(project.GetFullPath()), AppStartFolderName);
                return Path.Combine(appCodeFolderPath, IdentityConfigCs);
            }
        }

        /// <summary>
        /// Combines the App_Code folder with the IdentityModelsCs file name; IdentityConfigFilePath
        /// returns this path for web sites.
        /// </summary>
        string WebSiteIdentityConfigFilePath
        {
            get
            {
                var appCodeFolderPath = Path.Combine(Path.GetDirectoryName(project.GetFullPath()), AppCodeFolderName);
                return Path.Combine(appCodeFolderPath, IdentityModelsCs);
            }
        }

        /// <summary>
        /// App_Code for web sites and App_Start otherwise, chosen by Params.IsWebSite; the
        /// constructor reads this path only after that flag is set.
        /// </summary>
        string StartupAuthFilePath
        {
            get
            {
                var appCodeFolderPath = Path.Combine(Path.GetDirectoryName(project.GetFullPath()), Params.IsWebSite ? AppCodeFolderName : AppStartFolderName);
                return Path.Combine(appCodeFolderPath, StartupAuthCs);
            }
        }

        /// <summary>
        /// Changes the manager parameter to the two-argument UserManager by plain text replacement.
        /// Every exact match is changed, and text that was already patched no longer matches.
        /// </summary>
        private void MergeIdentityModelsFile()
        {
            if (File.Exists(IdentityModelsFilePath))
            {
                var identityModelsContent = File.ReadAllText(IdentityModelsFilePath);

                var newContent = identityModelsContent.Replace("(UserManager<ApplicationUser> manager)",
                                                        "(UserManager<ApplicationUser, string> manager)");
                File.WriteAllText(IdentityModelsFilePath, newContent);
            }
            else
            {
                logMessage("IdentityModels.cs wasn't found.");
            }
        }
        /// <summary>
        /// Makes the manager class derive from ApplicationUserManagerBase and puts a using for the
        /// generated Digest namespace at the very top, for example
        /// WebDAV1.WebDAVServerImpl.DigestAuthentication. The using line is added on every call,
        /// even when it is already present.
        /// </summary>
        private void MergeIdentityConfigFile()
        {
            if (File.Exists(IdentityConfigFilePath))
            {
                var identityConfigContent = File.ReadAllText(IdentityConfigFilePath);
                var newContent = identityConfigContent.Replace(": UserManager<ApplicationUser>",
                                        ": ApplicationUserManagerBase<ApplicationUser, string>");
                var usingDirective = string.Format("using {0}.{1};{2}", Params.ProjectName,
                                                            DigestAuthenticationString, Environment.NewLine);

                newContent = newContent.Insert(0, usingDirective);
                File.WriteAllText(IdentityConfigFilePath, newContent);
            }
            else
            {
                logMessage("IdentityConfig class wasn't found.");
            }
        }

        /// <summary>
        /// Merges the original identity startup file with generated sources.
        /// </summary>
        /// <param name="startupFilePath">Identity startup file path.</param>
        /// <param name="nameSpaceOfSourceCode">Namespace of generated source code.</param>
        /// <param name="codePattern">
        /// Code patern to be inserted in the original configuration file.
        /// </param>
        private void AddAuthCodeToStartupAuthFile(string startupFilePath, string nameSpaceOfSourceCode,
                                                  string codePattern)
        {
            var startUpAuthConfig = File.ReadAllText(startupFilePath);
            var usingDirective = string.Format("using {0}.{1};", Params.ProjectName, nameSpaceOfSourceCode);

            // The generated using goes in front of the first "using " text in the file, found
            // case-insensitively; with no such text IndexOf gives -1, which Insert rejects.
            int usingIndex = startUpAuthConfig.IndexOf("using ", StringComparison.InvariantCultureIgnoreCase);
            var withGeneratedUsing = startUpAuthConfig.Insert(usingIndex, usingDirective + Environment.NewLine);


            // The Entity Framework identity using, matched together with its trailing newline, is
            // inserted at the same index when absent, so it ends up before the generated using.
            var entityFrameworkUsingDirective = "using Microsoft.AspNet.Identity.EntityFramework;" +
                                                             Environment.NewLine;
            if (withGeneratedUsing.IndexOf(entityFrameworkUsingDirective, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                withGeneratedUsing = withGeneratedUsing.Insert(usingIndex, entityFrameworkUsingDirective);
            }

            bool shouldNewLineBeInserted;

            // The insertion point is searched in the text that already contains the new usings, so
            // the index is valid for that string.
            int insertIndex = GetIndexOfInsertion(withGeneratedUsing, "app.UseCookieAuthentication(", out shouldNewLineBeInserted);

            // A leading newline separates the block when the code line before it is not blank; two
            // newlines always follow the block.
            codePattern = shouldNewLineBeInserted ? Environment.NewLine + codePattern : codePattern;
            withGeneratedUsing = withGeneratedUsing.Insert(insertIndex, codePattern + Environment.NewLine + Environment.NewLine);
            File.WriteAllText(startupFilePath, withGeneratedUsing);
        }

        /// <summary>
        /// Cuts the text just before the last character of the cookie call, splits it into lines,
        /// and walks back from the line before the last one, skipping // comments. The first other
        /// line decides the result: the insertion goes at the first match of the following line's
        /// text, and a newline is needed if that line holds code. For example, "x();" followed
        /// directly by the call line returns the call line's start with the newline flag true. With
        /// no earlier line, the index just before the call is returned.
        /// </summary>
        private int GetIndexOfInsertion(string startUpAuthConfig, string appCookieAuthenticationCode, out bool shouldNewLineBeInserted)
        {
            int cookieAuthIndex = startUpAuthConfig.IndexOf(appCookieAuthenticationCode,
                                                    StringComparison.InvariantCultureIgnoreCase);

            string toCheckForNewLine = startUpAuthConfig.Remove(cookieAuthIndex + appCookieAuthenticationCode.Length -
                                                            1);

            var findInsertIndex = cookieAuthIndex - 1;
            //keep an eye for newLines
            string[] forSearch = toCheckForNewLine.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToArray();

            for (int i = forSearch.Length - 2; i >= 0; i--)
            {
                var code = forSearch[i].Trim();
                if (code.StartsWith("//"))
                    continue;

                shouldNewLineBeInserted = code.Length > 0;

                if (i + 1 <= forSearch.Length)
                {
                    var nextLine = forSearch[i + 1];
                    return startUpAuthConfig.IndexOf(nextLine, StringComparison.InvariantCultureIgnoreCase);
                }

                break;
            }
            shouldNewLineBeInserted = false;
            return findInsertIndex;
        }

        /// <summary>
        /// Collapses all opened projectHierarchyItems.
        /// </summary>
        private static void CollapseAllOpenedHierarchyItems(Project project)
        {
            // Works on Solution Explorer's UI hierarchy: its item 1 is the solution node, and that
            // node's first child is kept expanded as the project root. Every expanded child of the
            // solution is collapsed depth-first while SuppressUI is set, and the solution node is
            // selected afterwards. Any failure is wrapped and rethrown.
            try
            {
                var solutionExplorerHierarchy = (UIHierarchy) project.DTE.Windows.Item(EnvDTE.Constants.vsext_wk_SProjectWindow).Object;
                if (solutionExplorerHierarchy.UIHierarchyItems.Count == 0)
                    return;
                 
                var solutionRootHierarchyItem = solutionExplorerHierarchy.UIHierarchyItems.Item(1);
                solutionRootHierarchyItem.DTE.SuppressUI = true;
                
                if (solutionRootHierarchyItem.UIHierarchyItems.Count == 0)
                    return;



                var projectRootProjectHierarchyItem = solutionRootHierarchyItem.UIHierarchyItems.Item(1); // project item

                foreach (UIHierarchyItem projectHierarchyItem in solutionRootHierarchyItem.UIHierarchyItems)
                {
                    if (!projectHierarchyItem.UIHierarchyItems.Expanded)
                        continue;
                    Collapse(projectHierarchyItem, projectRootProjectHierarchyItem);
                }
                solutionRootHierarchyItem.Select(vsUISelectionType.vsUISelectionTypeSelect);

                solutionRootHierarchyItem.DTE.SuppressUI = false;

            }
            catch (Exception ex)
            {
                throw new Exception("Collapsing of project tree is failed", ex);
            }
        }

        /// <summary>
        /// Collapses children before their parent, recursing only into expanded children that have
        /// items. The root item passed in is never collapsed itself, although its children are.
        /// </summary>
        private static void Collapse(UIHierarchyItem item, UIHierarchyItem rootProjectHierarhyItem)
        {
            foreach (UIHierarchyItem child in item.UIHierarchyItems)
            {
                if (child.UIHierarchyItems.Expanded && child.UIHierarchyItems.Count > 0)
                {
                    Collapse(child, rootProjectHierarhyItem);
                }
            }

            if (item == rootProjectHierarhyItem)
                return; // Keeping the root project item expanded all the time.

            item.UIHierarchyItems.Expanded = false;
        }

        /// <summary>
        /// Forms a read-only List of WebConfig, ProjectFiles
        /// </summary>
        /// <param name="fileList"></param>
        private void FormReadOnlyList(string[] fileList, List<string> wasReadOnly)
        {
            // Adds each existing file that has the ReadOnly attribute to the list. Missing files
            // are ignored, and duplicates are not filtered out.
            foreach (string file in fileList)
            {
                if (File.Exists(file) && (File.GetAttributes(file) &
                                     FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    wasReadOnly.Add(file);
            }
        }




        /// <summary>
        /// Follows Parent links to the nearest Form ancestor. A Form passed in is not returned
        /// itself, because the loop moves to Parent before it tests.
        /// </summary>
        private Form GetParentFormOfTheControl(Control control)
        {
            Control list = control;
            do
            {
                list = list.Parent;
            }
            while (!(list is Form));
            return list as Form;
        }

        /// <summary>
        /// returns true only in case if user has confirmed that all our readonly files should be overwritten
        /// </summary>
        private bool MakeFileWritable(string filePath, List<string> wasReadOnly)
        {
            // Files not recorded as read-only pass straight through. The first recorded file to
            // reach this point shows one Yes/No dialog listing every recorded file, and the answer
            // is cached, so later files are unlocked or refused without another prompt. On Yes,
            // only the ReadOnly bit is cleared; other attributes are kept.
            if (!wasReadOnly.Contains(filePath))
            {
                return true;
            }

            if (!overwriteReadonlyFiles.HasValue)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string file in wasReadOnly)
                {
                    sb.AppendFormat("    \"{0}\"{1}", Path.GetFileName(file), Environment.NewLine);
                }

                DialogResult res = MessageBox.Show(
                        GetParentFormOfTheControl(finalStep),
                        "The following files are marked as read-only, but need to be modified by the wizard:" + Environment.NewLine + sb +
                        "Remove the read-only flag and modify these files?",
                        Forms.WizardForm.FormHeader,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                overwriteReadonlyFiles = res == DialogResult.Yes;
            }

            if (overwriteReadonlyFiles.HasValue && overwriteReadonlyFiles == false)
            {
                return false;
            }

            File.SetAttributes(filePath, RemoveAttribute(File.GetAttributes(filePath), FileAttributes.ReadOnly));
            return true;
        }

        /// <summary>
        /// Looks the name up among the project's top-level items. When no document is open for the
        /// item and it has files, its first file name is returned; otherwise the open document's
        /// full name is returned.
        /// </summary>
        private string GetFilePathByName(string fileName)
        {
            if (project.ProjectItems.Item(fileName).Document == null && project.ProjectItems.Item(fileName).FileCount > 0)
            {
                
                return project.ProjectItems.Item(fileName).FileNames[0];
            }
            return project.ProjectItems.Item(fileName).Document.FullName;
        }

        /// <summary>
        /// Returns null when web.config is missing, otherwise the authentication mode read by
        /// GetMode.
        /// </summary>
        private static string ReadAuthModeFromWebConfig(string projPath)
        {
            string fileWebConfig = Path.Combine(projPath, "web.config");
            
            if (File.Exists(fileWebConfig))
                return GetMode(fileWebConfig);
            
            return null;

        }
        /// <summary>
        /// Loads the file with XmlResolver set to null, so external resources referenced in it are
        /// not fetched. Returns the mode attribute of configuration/system.web/authentication, or
        /// null on any failure, including a missing element or attribute.
        /// </summary>
        private static string GetMode(string file)
        {
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(file);
                XmlNode xmlNode = xml.DocumentElement.SelectSingleNode("/configuration/system.web/authentication");
                return xmlNode.Attributes["mode"].InnerText;
            }
            catch (Exception)
            { return null; }
        }

        //http://support.microsoft.com/kb/811493/en-us
        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // Clears the given bits and keeps the rest; for example, ReadOnly|Archive with
            // ReadOnly removed gives Archive.
            return attributes & ~attributesToRemove;
        }

        #endregion
    }
}
