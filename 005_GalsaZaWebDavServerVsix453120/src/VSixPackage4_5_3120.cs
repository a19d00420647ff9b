#define DEBUG

using System;
using System.ComponentModel.Design; //to get menu commands
using System.Reflection;
using EnvDTE; //to access to the Visual Studio DTE
using EnvDTE80; //to access to the Visual Studio DTE
using Microsoft.VisualStudio.CommandBars; //to access to the command bars
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;
using System.IO;
using VSLangProj;
using Microsoft.VisualStudio.Shell.Interop;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Linq;
using Microsoft.VisualStudio;

namespace GalsaZa.WebDav.Server.Vsix4_5_3120
{
    /// <summary>
    /// This attribute tells the registration utility (regpkg.exe) that this class needs
    /// to be registered as package.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    // This attribute is used to register the informations needed to show the this package
    // in the Help/About dialog of Visual Studio.
    [InstalledProductRegistration("#110", "#112", "4.5.3120", IconResourceID = 400)]
    // This attribute is needed to let the shell know that this package exposes some menus.
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [Guid(GuidList.guidVSPackage2012PkgString)]
    [ProvideAutoLoad("{f1536ef8-92ec-443c-9ed7-fdadf150da82}")]
    public sealed class VSixPackage4_5_3120 : Package
    {
        /// <summary>
        /// Set by SortCurrentItem and read by IsGalsaZaControl, so SortCurrentItem must run before
        /// any IsGalsaZaControl call.
        /// </summary>
        static string startOfCaption;
        /// <summary>
        /// The last path segment "4.5.3120" is cut out of this key to build menu captions and
        /// dialog titles, so the key must end in the version.
        /// </summary>
        const string regVersionKey = @"SOFTWARE\GalsaZa\WebDAV Server Engine .NET\4.5.3120";
        /// <summary>
        /// Default constructor of the package.
        /// Inside this method you can place any initialization code that does not require 
        /// any Visual Studio service because at this point the package object is created but 
        /// not sited yet inside Visual Studio environment. The place to do all the other 
        /// initialization is the Initialize method.
        /// </summary>
        public VSixPackage4_5_3120()
        {
            Debug.WriteLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
        }

        /////////////////////////////////////////////////////////////////////////////
        // Overriden Package Implementation
        #region Package Members

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        protected override void Initialize()
        {
            Debug.WriteLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Entering Initialize() of: {0}", this));
            base.Initialize();
            // Add our command handlers for menu (commands must exist in the .vsct file)
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (null != mcs)
            {
                // Create the command for the menu item.
                CommandID menuCommandID = new CommandID(GuidList.guidWizardPackage2010Project, (int)PkgCmdIDList.AddGalsaZaWebDAVServerImpl);
                // Both commands share MenuItemCallback; the command ID of the sender later picks
                // which wizard action runs.
                OleMenuCommand menuItem1 = new OleMenuCommand(MenuItemCallback, menuCommandID);
                // Enabled state is recomputed on every menu display, so it follows the currently
                // active project.
                menuItem1.BeforeQueryStatus += new EventHandler(queryStatusMenuCommand_BeforeQueryStatus);
                mcs.AddCommand(menuItem1);
                CommandID menuCommandID1 = new CommandID(GuidList.guidWizardPackage2010Project, (int)PkgCmdIDList.AddGalsaZaCalDAVCardDAVServerImpl);
                OleMenuCommand menuItem2 = new OleMenuCommand(MenuItemCallback, menuCommandID1);
                menuItem2.BeforeQueryStatus += new EventHandler(queryStatusMenuCommand_BeforeQueryStatus);
                mcs.AddCommand(menuItem2);
                try
                {
                    // dte.Version names a per-Visual Studio registry value, so each installed
                    // Visual Studio version is tracked on its own.
                    DTE2 dte = (GetGlobalService(typeof(DTE)) as DTE2);
                    // Despite the name, this is true when the marker value exists, so sorting runs
                    // only while the marker is present.
                    if (!IsConfiguredDuringFirstRun(dte.Version))
                    {
                        // Captions must match the .vsct text exactly, e.g. "Add WebDAV Server
                        // Implementation 4.5.3120...", or no item is found.
                        SortCurrentItem(dte, "Project", "Add WebDAV Server Implementation " + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1) + "...");
                        SortCurrentItem(dte, "Web Project Folder", "Add WebDAV Server Implementation " + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1) + "...");
                        SortCurrentItem(dte, "Project", "Add CalDAV/CardDAV Server Implementation " + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1) + "...");
                        SortCurrentItem(dte, "Web Project Folder", "Add CalDAV/CardDAV Server Implementation " + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1) + "...");
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure while reordering menus is reported but does not stop the package
                    // from loading.
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Moves one of this package's items down past neighbouring items of this package whose
        /// captions sort before it, keeping them alphabetical as one group.
        /// </summary>
        private static void SortCurrentItem(DTE2 dte, string commandBarName, string commandText)
        {
            CommandBar projectMenu = (dte.CommandBars as CommandBars)[commandBarName];
            // Remove(15) keeps the first 15 characters, "Add WebDAV Serv" or "Add CalDAV/Card",
            // and these become the prefix for recognising related items.
            startOfCaption = commandText.Remove(15);
            // Stays 0 if no caption matches; the walk below then starts from index 0.
            int currentItemIndex = 0;
            CommandBarControl currentControl = null;
            foreach (CommandBarControl control in projectMenu.Controls)
            {
                if (control.Caption.Equals(commandText))
                {
                    currentItemIndex = control.Index;
                    currentControl = control;
                    // A separator between two of this package's own items is dropped so the group
                    // stays contiguous.
                    if (currentControl.BeginGroup && IsGalsaZaControl(projectMenu.Controls[currentItemIndex - 1]))
                        currentControl.BeginGroup = false;
                    break;
                }
            }
            int newItemIndex = currentItemIndex;
            // Controls are 1-based; the loop stops at the first neighbour that is not ours or
            // sorts at or after commandText.
            while (newItemIndex < projectMenu.Controls.Count && IsGalsaZaControl(projectMenu.Controls[newItemIndex + 1]) && commandText.CompareTo(projectMenu.Controls[newItemIndex + 1].Caption) > 0)
            {
                newItemIndex++;
            }
            if (currentItemIndex != newItemIndex)
                if (currentControl != null) currentControl.Move(projectMenu, newItemIndex);
            // Deletes the marker value after each call, so in Initialize only the first
            // SortCurrentItem call sees it; the remaining calls still run because the check
            // happened once.
            SetMenuWasCustomized(dte.Version);
            RemoveExtraSeparators(projectMenu);
        }

        /// <summary>
        /// Clears BeginGroup on any of this package's items that directly follows another, so no
        /// separator splits the group.
        /// </summary>
        private static void RemoveExtraSeparators(CommandBar projectMenu)
        {
            CommandBarControl control;
            // Starts at 1, so Controls[i - 1] is Controls[0] on the first pass.
            for (int i = 1; i <= projectMenu.Controls.Count; i++)
            {
                control = projectMenu.Controls[i];
                if (control.BeginGroup && IsGalsaZaControl(control) && IsGalsaZaControl(projectMenu.Controls[i - 1]))
                {
                    control.BeginGroup = false;
                }
            }
        }
        
        /// <summary>
        /// Returns true when the key or the value for this Visual Studio version is missing.
        /// </summary>
        private static bool IsConfiguredDuringFirstRun(string dteversion)
        {
            using (RegistryKey versionKey = Registry.CurrentUser.OpenSubKey(regVersionKey))
            {
                // A missing key means no marker was written, which counts as already configured.
                if (versionKey == null) return true;
                return versionKey.GetValue(dteversion) == null;
            }
        }
        
        /// <summary>
        /// Removes this Visual Studio version's marker and, once no markers remain, the version key
        /// itself.
        /// </summary>
        private static void SetMenuWasCustomized(string dteversion)
        {
            bool deleteKey = false;
            // CreateSubKey opens or creates the key, so it can briefly create an empty key that is
            // then deleted below.
            using (RegistryKey versionKey = Registry.CurrentUser.CreateSubKey(regVersionKey))
            {
                if (versionKey != null)
                {
                    if (versionKey.GetValue(dteversion) != null)
                        versionKey.DeleteValue(dteversion);
                    // Deleting the key is done after this handle is disposed, since the key is
                    // removed through its parent.
                    deleteKey = versionKey.GetValueNames().Length == 0;
                }
            }
            if (deleteKey)
            {
                var lastIndexOfSlash = regVersionKey.LastIndexOf('\\');
                // Splits the key into its parent, "SOFTWARE\GalsaZa\WebDAV Server Engine .NET", and
                // its leaf, "4.5.3120".
                string parentKeyName = regVersionKey.Remove(lastIndexOfSlash);
                string currentKeyName = regVersionKey.Substring(lastIndexOfSlash + 1);
                using (RegistryKey parentKey = Registry.CurrentUser.OpenSubKey(parentKeyName,true))
                {
                    if (parentKey != null)
                        parentKey.DeleteSubKey(currentKeyName);
                }
            }
        }

        private static bool IsGalsaZaControl(CommandBarControl control)
        {
            // The match is culture-sensitive and depends on startOfCaption from the most recent
            // SortCurrentItem call.
            return control.Caption.StartsWith(startOfCaption);
        }

        /// <summary>
        /// This function is the callback used to execute a command when the a menu item is clicked.
        /// See the Initialize method to see how the menu item is associated to this function using
        /// the OleMenuCommandService service and the MenuCommand class.
        /// </summary>
        private void MenuItemCallback(object sender, EventArgs e)
        {
            try
            {
                // Rechecks the project on click because the state may have changed since the menu
                // was shown.
                ProjectStatus projectStatus = WebDavCanBeAdded();
                if (projectStatus != ProjectStatus.WebDavCanBeAdded)
                {
                    switch (projectStatus)
                    {
                        case ProjectStatus.WebDavAlreadyAdded:
                            System.Windows.Forms.MessageBox.Show("WebDAV server implementation cannot be added to this project because it was already added.", "GalsaZa WebDAV Server Engine v" + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1));
                            break;
                        case ProjectStatus.WrongLanguage:
                            System.Windows.Forms.MessageBox.Show("WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v" + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1));
                            break;
                        case ProjectStatus.WrongProjectType:
                            System.Windows.Forms.MessageBox.Show("WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v" + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1));
                            break;
                    }
                    return;
                }
                string wizardPath = null;
                using(RegistryKey galsazaKey=Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GalsaZa\WebDAV Server Engine .NET"))
                {
                    if (galsazaKey != null)
                    {
                        // The Visual Studio version is read from the registry root name: 14.0,
                        // 12.0 and 11.0 each map to their own wizard folder under InstallPath.
                        if(this.ApplicationRegistryRoot.Name.IndexOf("14.0") != -1)
                            wizardPath = (string)galsazaKey.GetValue("InstallPath") + @"v4.5.3120\VSWizard14";
                        else if (this.ApplicationRegistryRoot.Name.IndexOf("12.0") != -1)
                            wizardPath = (string)galsazaKey.GetValue("InstallPath") + @"v4.5.3120\VSWizard12";
                        else if (this.ApplicationRegistryRoot.Name.IndexOf("11.0") != -1)
                            wizardPath = (string)galsazaKey.GetValue("InstallPath") + @"v4.5.3120\VSWizard11";
                        else
                            wizardPath = (string)galsazaKey.GetValue("4.5.3120");
                    }
                }
                if (wizardPath == null)
                {
                    System.Windows.Forms.MessageBox.Show(@"Registry record cannot be found: HKLM\SOFTWARE\GalsaZa\WebDAV Server Engine .NET key: " + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1) 
                        + System.Environment.NewLine + "Please reinstall.", "GalsaZa WebDAV Wizard");
                    return;
                }
                // Both the InstallPath-based path and the full-path value must point at a folder
                // with a bin subfolder that holds the wizard DLL.
                String webDavWizardDllPath = Path.Combine(wizardPath, @"bin\GalsaZa.WebDAV.Server.Wizard.dll");
                if (!File.Exists(webDavWizardDllPath))
                {
                    System.Windows.Forms.MessageBox.Show("Probably GalsaZa WebDAV Server Engine v" + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1) + " was uninstalled. Please, uninstall this package from your Visual Studio TOOLS -> Extensions and Updates menu.", 
                        "GalsaZa WebDAV Server Engine v" + regVersionKey.Substring(regVersionKey.LastIndexOf('\\') + 1));
                    return;
                }
                // LoadFrom locks the DLL for the rest of the Visual Studio session.
                Assembly wizardAssembly = Assembly.LoadFrom(webDavWizardDllPath.Replace('\\', Path.DirectorySeparatorChar));
                Type[] types = wizardAssembly.GetTypes();
                foreach (Type t in types)
                {
                    // Every type whose full name matches is created and invoked, so more than one
                    // match runs the wizard more than once.
                    if (t.FullName.StartsWith("GalsaZa.WebDAV.Server.Wizard") && t.FullName.EndsWith("Connect"))
                        RunMethod(t, "RunVsix", (sender as OleMenuCommand).CommandID.ID);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

        private void RunMethod(Type t, string methodName, int commandId)
        {
            MethodInfo method = t.GetMethod(methodName);
            object classInstance = Activator.CreateInstance(t);
            // Only the WebDAV command ID maps to the WebDAV action; any other ID runs the
            // CalDAV/CardDAV action.
            method.Invoke(classInstance, new object[] { GetGlobalService(typeof(DTE)) as DTE2, commandId == (int)PkgCmdIDList.AddGalsaZaWebDAVServerImpl ? "AddGalsaZaWebDAVServerImpl" : "AddGalsaZaCalDAVCardDAVServerImpl" });
        }

        private void queryStatusMenuCommand_BeforeQueryStatus(object sender, System.EventArgs e)
        {
            OleMenuCommand menuCommand = sender as OleMenuCommand;
            if (menuCommand != null)
            {
                menuCommand.Enabled = WebDavCanBeAdded() == ProjectStatus.WebDavCanBeAdded;
            }
        }

        private ProjectStatus WebDavCanBeAdded()
        {
            // When no project can be found, the command is treated as a wrong project type.
            DTE2 dte = (DTE2)GetService(typeof(DTE));
            Project proj = getActiveProject(dte);
            if (proj != null)
                return GetProjectStatus(proj, dte);
            else
                return ProjectStatus.WrongProjectType;
        }

        private Project getActiveProject(DTE2 dte)
        {
            // Looks first at the selected projects, then the startup projects, then the solution's
            // projects.
            Array activeSolutionProjects = dte.ActiveSolutionProjects as Array;
            if (activeSolutionProjects == null || activeSolutionProjects.Length == 0)
            {
                // find project in startup projects
                activeSolutionProjects = dte.Solution.SolutionBuild.StartupProjects as Array;
                if (activeSolutionProjects == null || activeSolutionProjects.Length == 0)
                {
                    Projects projects = dte.Solution.Projects;
                    if (projects == null || projects.Count == 0)
                        return null;
                    // Projects.Item is indexed from 1 in EnvDTE: the first project.
                    return projects.Item(1);
                }
            }
            return activeSolutionProjects.GetValue(0) as Project ?? dte.Solution.Item(activeSolutionProjects.GetValue(0)); 
        }
        #region GetProjectStatus and GetProjectTypeGuids

        public static ProjectStatus GetProjectStatus(Project project, DTE2 dte)
        {
            List<Guid> projectTypeGuids = GetProjectTypeGuids(project);
            if (!projectTypeGuids.Contains(EnvDTEProjectType.WebSite) &&
                !projectTypeGuids.Contains(EnvDTEProjectType.WebApplication))

                return ProjectStatus.WrongProjectType;
            else
            {
                // Web sites are checked by file presence, since they have no project references.
                if (project.Kind == "{E24C65DC-7377-472b-9ABA-BC803B73C61A}") //Web Sites scenario
                {
                    // The GUID compared here is the one web sites must report as their code model
                    // language; a null CodeModel skips the language check.
                    if (project.CodeModel != null && project.CodeModel.Language != "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}") return ProjectStatus.WrongLanguage; //this is wrong language project
                    // For a file-system web site, FullName is a folder; for IIS, it is not a local
                    // folder.
                    if (Directory.Exists(project.FullName)) //IISExpress or Visual Studio Development Server
                    {
                        // GetDirectoryName of the folder path gives its parent, so the bin folder
                        // looked at is a sibling of the site folder.
                        string binPath = Path.Combine(Path.GetDirectoryName(project.FullName), @"bin");
                        if (File.Exists(Path.Combine(binPath, @"GalsaZa.WebDAV.Server.dll")))
                        {
                            return ProjectStatus.WebDavAlreadyAdded;
                        }
                    }
                    else //IIS
                    {
                        // For IIS, every SlnRelativePath entry in the .sln is scanned, not only
                        // this project's entry, and each tree is searched recursively.
                        string[] projectsInSolution = File.ReadAllLines(dte.Solution.FullName);
                        foreach (string fileLine in projectsInSolution)
                            if (fileLine.Contains("SlnRelativePath"))
                            {
                                // Takes the first double-quoted token on the line as a path
                                // relative to the solution.
                                string projRoot = fileLine.Split('"')[1];
                                string binDir = Path.Combine(Path.GetDirectoryName(dte.Solution.FullName), projRoot);
                                if (Directory.EnumerateFiles(binDir, "GalsaZa.WebDAV.Server.dll", SearchOption.AllDirectories).Any())
                                    return ProjectStatus.WebDavAlreadyAdded;
                            }
                    }
                    return ProjectStatus.WebDavCanBeAdded;
                }
                else //Web Application scenario
                {
                    // Only this project kind is accepted; any other kind falls through to
                    // WrongProjectType.
                    if (project.Kind == "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}") //Supported project kind
                    {
                        // The flag stays true unless System.Web or System.Web.Mvc is referenced; only a
                        // project with one of those references can get the server.
                        bool webReferenceMissing = true;
                        VSProject projInfo = (VSProject)project.Object;
                        foreach (Reference item in projInfo.References)
                        {
                            // An existing server reference wins, even if it comes before the
                            // System.Web reference.
                            if (item.Name == "GalsaZa.WebDAV.Server")
                            {
                                return ProjectStatus.WebDavAlreadyAdded;
                            }
                            if (item.Name == "System.Web" || item.Name == "System.Web.Mvc")
                            {
                                webReferenceMissing = false;
                            }
                        }
                        if (!webReferenceMissing)
                            return ProjectStatus.WebDavCanBeAdded;
                    }
                }
                return ProjectStatus.WrongProjectType;
            }
        }

        /// <summary>
        /// Take Project and return its project type Guids
        /// </summary>
        public static List<Guid> GetProjectTypeGuids(EnvDTE.Project proj)
        {
            // check for nulls
            if (proj == null)
            {
                // Callers such as GetProjectStatus call Contains on the result without checking,
                // so a null here throws there.
                return null;
            }

            // vars
            string projectTypeGuidsString = "";
            object service = null;
            IVsSolution solution = null;
            IVsHierarchy hierarchy = null;
            IVsAggregatableProject aggregatableProject = null;
            int returnValue = 0;

            // get the solution service
            service = GetService(proj.DTE, typeof(IVsSolution));
            solution = (IVsSolution)service;

            // get the project matching the "<project>.UniqueName" property
            returnValue = solution.GetProjectOfUniqueName(proj.UniqueName, out hierarchy);

            // if project found and it exposes the IVsAggregatableProject
            // interface, get its project type guids.
            if ((returnValue == 0) && (hierarchy is IVsAggregatableProject))
            {
                // get the project type guids
                aggregatableProject = (IVsAggregatableProject)hierarchy;
                // The GUIDs come as one string like "{A};{B}"; if the project is not aggregatable,
                // the string stays empty and the list comes back empty.
                returnValue = aggregatableProject.GetAggregateProjectTypeGuids(out projectTypeGuidsString);
            }

            // split the concatenated guids into discrete guids, stripping out the encapsulating {}'s
            var projectTypeGuids = projectTypeGuidsString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<Guid> guidList = new List<Guid>(projectTypeGuids.Length);
            foreach (string projectTypeGuid in projectTypeGuids)
                guidList.Add(new Guid(projectTypeGuid));
            return guidList;
        }

        /// <summary>
        /// Returns the requested service.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="type">The type of service to return.</param>
        /// <returns>Returns the requested service or null.</returns>
        private static object GetService(object serviceProvider, Type type)
        {
            return GetService(serviceProvider, type.GUID);
        }

        private static object GetService(object serviceProviderObject, Guid guid)
        {
            // vars
            object service = null;

            // service GUID and Interface GUID are the same in our situation
            Guid serviceGuid = guid;
            Guid interfaceGuid = serviceGuid;

            // get the service
            Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)serviceProviderObject;
            IntPtr servicePointer;
            // Uses the same GUID as both service and interface ID.
            int returnValue = serviceProvider.QueryService(ref serviceGuid, ref interfaceGuid, out servicePointer);
            if (returnValue != 0)
            {
                // if the query failed, throw an exception
                Marshal.ThrowExceptionForHR(returnValue);
            }
            else if (!servicePointer.Equals(IntPtr.Zero))
            {
                // cast the IUnknown pointer to an object
                service = Marshal.GetObjectForIUnknown(servicePointer);
                // GetObjectForIUnknown takes its own reference, so the one returned by
                // QueryService is released here.
                Marshal.Release(servicePointer);
            }
            return service;
        }

        /// <summary>
        /// Get the source path of a project.
        /// </summary>
        /// <param name="project">The project</param>
        /// <returns>path to project source folder(s)</returns>
        public static string GetFullPath(EnvDTE.Project project)
        {
            var prop = project.Properties.Item("FullPath");
            string folderPath = prop.Value.ToString();
            // Add project file name.
            if (project.FullName.EndsWith(".csproj", StringComparison.InvariantCultureIgnoreCase))
            {
                folderPath = Path.Combine(folderPath, Path.GetFileName(project.FullName));
            }
            // It is a Web Site.
            else
            {
                // Makes sure a web site path ends with exactly one trailing backslash.
                folderPath = folderPath.TrimEnd(new char[] { '\\' }) + "\\";
            }
            return folderPath;
        }


        #endregion
        #endregion
    }

    static class EnvDTEProjectType
    {
        /// <summary>
        /// Shares its value with the web site Kind GUID checked in GetProjectStatus.
        /// </summary>
        internal static Guid WebSite = new Guid("{E24C65DC-7377-472b-9ABA-BC803B73C61A}");
        internal static Guid WebApplication = new Guid("{349C5851-65DF-11DA-9384-00065B846F21}");
    }

    static class PkgCmdIDList
    {
        /// <summary>
        /// These must match the command IDs in the .vsct file.
        /// </summary>
        public const uint AddGalsaZaWebDAVServerImpl = 0x100;
        public const uint AddGalsaZaCalDAVCardDAVServerImpl = 0x101;
    }

    public enum ProjectStatus
    {
        WebDavAlreadyAdded, WebDavCanBeAdded, WrongProjectType, WrongLanguage
    }
}
