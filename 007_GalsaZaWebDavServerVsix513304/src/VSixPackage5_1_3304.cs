/*
 * Registers two context-menu commands that add a WebDAV or a CalDAV/CardDAV server implementation
 * to the selected project, and orders their menu entries. Initialize adds both commands with one
 * shared execute handler and one shared status handler. Then, if a registry value named for the
 * running DTE version exists, it sorts the entries on two command bars and removes that value.
 * Before a menu shows, a command is enabled only when the active project's status is
 * WebDavCanBeAdded. On execution that check repeats, then a wizard assembly located through the
 * registry is loaded and its Connect types are invoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Reflection;
using System.IO;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using System.Diagnostics;

using System.Runtime.InteropServices;
using EnvDTE;
using EnvDTE80;

namespace GalsaZa.WebDav.Server.Vsix5_1_3304
{
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration("#110", "#112", "5.1.3304", IconResourceID = 400)]// 400 is the resource ID of Resources/Package.ico icon file. Info on this package will appear in Help/About
    [Guid(GuidList.guidVSPackage2012PkgString)]
    /* Load our package when a solution is Open. Also do not make it last loaded, because this will screw up other load time consuming plugins
       like ReSharper.*/
    [ProvideAutoLoad("{f1536ef8-92ec-443c-9ed7-fdadf150da82}")]
    public sealed class VSixPackage5_1_3304 : Package
    {
        /// <summary>
        /// Shared by IsGalsaZaControl; SortCurrentItem sets it before any control is compared, so
        /// that check is meaningless before the first sort.
        /// </summary>
        static string startOfCaption;

        /// <summary>
        /// Per-user registry key whose values are named after DTE versions. A value for the running
        /// version is what triggers menu reordering at startup; SetMenuWasCustomized removes it
        /// and, once the key is empty, the key itself. The text after the last backslash is the
        /// key's own name when it is deleted from its parent.
        /// </summary>
        const string regVersionKey = @"SOFTWARE\GalsaZa\WebDAV Server Engine .NET\5.1.3304";

        /// <summary>
        /// Default constructor of the package.
        /// Inside this method you can place any initialization code that does not require 
        /// any Visual Studio service because at this point the package object is created but 
        /// not sited yet inside Visual Studio environment. The place to do all the other 
        /// initialization is the Initialize method.
        /// </summary>
        public VSixPackage5_1_3304()
        {
            Debug.WriteLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
        }

        /////////////////////////////////////////////////////////////////////////////
        // Overriden Package Implementation
        #region Package Members

        /// <summary>
        /// Initialization of the package: Hooks the menu command
        /// </summary>
        protected override void Initialize()
        {
            Debug.WriteLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Entering Initialize() of: {0}", this));
            base.Initialize();

            // Store this global object: add this item to the Visual Studio's context menu
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            // Without the menu service neither command is registered, and the menu reordering
            // below is skipped as well.
            if (null != mcs)
            {

                // Create the command for the WebDAV server implementation
                CommandID webDavCommandID = new CommandID(GuidList.guidWizardPackage2010Project, (int) PkgCmdIDList.AddGalsaZaWebDAVServerImpl);
                // Both commands share MenuItemCallback and the status handler; only the CommandID
                // differs, and MenuItemCallback reads the ID back from the sender to decide which
                // wizard command name to pass on.
                OleMenuCommand webDavMenuItem = new OleMenuCommand(MenuItemCallback, webDavCommandID);
                webDavMenuItem.BeforeQueryStatus += new EventHandler(queryStatusMenuCommand_BeforeQueryStatus);
                mcs.AddCommand( webDavMenuItem );

                // Create the command for the CalDAV/CardDAV server implementation
                CommandID calDavCommandID = new CommandID(GuidList.guidWizardPackage2010Project, (int) PkgCmdIDList.AddGalsaZaCalDAVCardDAVServerImpl);
                OleMenuCommand calDavMenuItem = new OleMenuCommand(MenuItemCallback, calDavCommandID);
                calDavMenuItem.BeforeQueryStatus += new EventHandler(queryStatusMenuCommand_BeforeQueryStatus);
                mcs.AddCommand( calDavMenuItem );
                	
                // Any failure while reading the DTE or touching command bars, including a null
                // DTE, is shown in a message box and does not escape Initialize.
                try
                {
                    DTE2 dte2 = Package.GetGlobalService(typeof(EnvDTE.DTE)) as DTE2;
                    
                    // IsConfiguredDuringFirstRun returns false only when a value named after this
                    // DTE version exists, so the four sorts run only then; the first sort removes
                    // that value through SetMenuWasCustomized.
                    if (!IsConfiguredDuringFirstRun(dte2.Version))
                    {
                        // Each command is placed on both the project context menu and the web
                        // project folder menu, one call per pair.
                        SortCurrentItem(dte2, "Project", "Add WebDAV Server Implementation 5.1.3304...");
                        SortCurrentItem(dte2, "Web Project Folder", "Add WebDAV Server Implementation 5.1.3304...");
                        SortCurrentItem(dte2, "Project", "Add CalDAV/CardDAV Server Implementation 5.1.3304...");
                        SortCurrentItem(dte2, "Web Project Folder", "Add CalDAV/CardDAV Server Implementation 5.1.3304...");
                    }
                } catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Finds the control whose caption equals commandText on the named bar, clears its
        /// separator when the control above is also ours, and moves it forward past following
        /// controls of ours whose captions sort before it. "Ours" means the caption shares the
        /// first 15 characters of commandText, so WebDAV and CalDAV entries are sorted
        /// independently. Every call also clears the registry value for this DTE version and strips
        /// separators between adjacent controls of ours.
        /// </summary>
        private static void SortCurrentItem(DTE2 dte, string commandBarName, string commandText)
        {
            Microsoft.VisualStudio.CommandBars.CommandBars cb = (Microsoft.VisualStudio.CommandBars.CommandBars)dte.CommandBars;

            Microsoft.VisualStudio.CommandBars.CommandBar projectMenu = cb[commandBarName];
            // Keeps the first 15 characters: "Add WebDAV Server Implementation 5.1.3304..." gives
            // "Add WebDAV Serv" and the CalDAV caption gives "Add CalDAV/Card", so each call
            // recognizes only entries of its own kind. A commandText shorter than 15 characters
            // makes Remove throw.
            startOfCaption = commandText.Remove(15);

            // These stay 0 and null when no control has this exact caption; the move below is then
            // skipped.
            int currentIndex = 0;
            Microsoft.VisualStudio.CommandBars.CommandBarControl currentItem = null;
            foreach (Microsoft.VisualStudio.CommandBars.CommandBarControl item in projectMenu.Controls)
                if (item.Caption.Equals(commandText))
                {
                    // Command bar control indexes are 1-based, so the control directly above is at
                    // currentIndex - 1.
                    currentIndex = item.Index;
                    currentItem = item;
                    // A separator directly after another entry of ours would split our entries
                    // into two groups, so it is removed.
                    if (currentItem.BeginGroup && IsGalsaZaControl(projectMenu.Controls[currentIndex - 1]))
                        currentItem.BeginGroup = false;
                    break;
                }

            // Example: if the two controls after ours share its prefix and both captions compare
            // lower, newIndex advances twice and the control moves two places down. The walk stops
            // at the first control that is not ours or whose caption compares equal or higher,
            // using the culture-sensitive CompareTo.
            int newIndex = currentIndex;
            // Walks forward while the next control is ours and sorts before commandText, up to the
            // end of the menu.
            while (newIndex < projectMenu.Controls.Count && IsGalsaZaControl(projectMenu.Controls[newIndex + 1]) && commandText.CompareTo(projectMenu.Controls[newIndex + 1].Caption) > 0)
            {
                newIndex++;
            }

            // A move needs both a changed position and a found control.
            if (currentIndex != newIndex)
                if (currentItem != null)
                    currentItem.Move(projectMenu, newIndex);

            // Runs on every call even when nothing moved, so the registry value is already gone
            // after the first sort.
            SetMenuWasCustomized(dte.Version);

            // Runs after the move because moving can leave a separator between two of our entries.
            RemoveExtraSeparators(projectMenu);
        }

        /// <summary>
        /// Walks every control and clears BeginGroup on any of ours whose predecessor is also ours,
        /// so consecutive entries with the current caption prefix form one group.
        /// </summary>
        private static void RemoveExtraSeparators(Microsoft.VisualStudio.CommandBars.CommandBar projectMenu)
        {
            for (int i = 1; i <= projectMenu.Controls.Count; i++)
            {
                Microsoft.VisualStudio.CommandBars.CommandBarControl item = projectMenu.Controls[i];
                if (item.BeginGroup && IsGalsaZaControl(item) && IsGalsaZaControl(projectMenu.Controls[i - 1]))
                {
                    item.BeginGroup = false;
                }
            }
        }

        /// <summary>
        /// Returns true when the key is missing or has no value named dteversion, and false only
        /// when that value exists; the caller reorders the menus only on false.
        /// </summary>
        private static bool IsConfiguredDuringFirstRun(string dteversion)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regVersionKey, false))
                if (key != null)
                    return key.GetValue(dteversion) == null;
                else
                    return true;
        }

        /// <summary>
        /// Opens or creates the key, removes the value named dteversion if present, and, when no
        /// values remain, deletes the key from its parent. Because CreateSubKey makes a missing
        /// key, a call with nothing stored creates an empty key and then deletes it.
        /// </summary>
        private static void SetMenuWasCustomized(string dteversion)
        {
            bool deleteKey = false;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regVersionKey))
                if (key != null)
                {
                    if (key.GetValue(dteversion) != null)
                        key.DeleteValue(dteversion);
                    deleteKey = key.GetValueNames().Length == 0;
                }

            if (deleteKey)
            {
                // Splits the path at its last backslash: parent "SOFTWARE\GalsaZa\WebDAV Server
                // Engine .NET" and child "5.1.3304".
                int lastSlashIndex = regVersionKey.LastIndexOf('\\');

                string parentKeyName = regVersionKey.Remove(lastSlashIndex);
                string currentKeyName = regVersionKey.Substring(lastSlashIndex + 1);

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(parentKeyName, true))
                    if (key != null)
                        key.DeleteSubKey(currentKeyName);

            }
        }

        /// <summary>
        /// Compares against the prefix stored by the latest SortCurrentItem call, using a
        /// culture-sensitive StartsWith.
        /// </summary>
        private static bool IsGalsaZaControl(Microsoft.VisualStudio.CommandBars.CommandBarControl control)
        {
            return control.Caption.StartsWith(startOfCaption);
        }

        #endregion


        /// <summary>
        /// This function is attached to the Execute event of the "AddDAV" menu item.
        /// </summary>
        private void MenuItemCallback(object sender, EventArgs e)
        {

            // Any exception, including one from loading or invoking the wizard, is reported in a
            // message box rather than leaving the command handler.
            try
            {
                // The status is recomputed on execution; each status other than WebDavCanBeAdded
                // shows its message and stops the command.
                ProjectStatus status = WebDavCanBeAdded();
                if (status != ProjectStatus.WebDavCanBeAdded)
                {
                    switch (status)
                    {
                        case ProjectStatus.WebDavAlreadyAdded:
                            System.Windows.Forms.MessageBox.Show("WebDAV server implementation cannot be added to this project because it was already added.", "GalsaZa WebDAV Server Engine v5.1.3304");
                            break;
                        case ProjectStatus.WrongLanguage:
                            System.Windows.Forms.MessageBox.Show("WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v5.1.3304");
                            break;
                        case ProjectStatus.WrongProjectType:
                            System.Windows.Forms.MessageBox.Show("WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v5.1.3304");
                            break;
                    }
                    return;
                }

                string wizardPath;
                // Find Wizard file
                using (RegistryKey localKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GalsaZa\WebDAV Server Engine .NET"))
                {
                    // The wizard folder depends on the registry root of the running Visual Studio,
                    // checked from 15.0 down to 11.0 with the first match winning. A root name
                    // containing "14.0" gives InstallPath + "v5.1.3304\VSWizard14", concatenated
                    // without a separator, so InstallPath must end with one. Roots matching none
                    // of the four fall back to a value named "5.1.3304" holding the whole folder
                    // path.
                    if (ApplicationRegistryRoot.Name.IndexOf("15.0") != -1)
                        wizardPath = ((string)localKey.GetValue("InstallPath")) + "v5.1.3304\\VSWizard15";
                    else if (ApplicationRegistryRoot.Name.IndexOf("14.0") != -1)
                        wizardPath = ((string)localKey.GetValue("InstallPath")) + "v5.1.3304\\VSWizard14";
                    else if (ApplicationRegistryRoot.Name.IndexOf("12.0") != -1)
                        wizardPath = ((string)localKey.GetValue("InstallPath")) + "v5.1.3304\\VSWizard12";
				    else if (ApplicationRegistryRoot.Name.IndexOf("11.0") != -1)
                        wizardPath = ((string)localKey.GetValue("InstallPath")) + "v5.1.3304\\VSWizard11";
					else
                        wizardPath = ((string)localKey.GetValue("5.1.3304"));
                }
                // Null when the chosen registry value is absent.
                if (wizardPath == null)
                {
                    System.Windows.Forms.MessageBox.Show("Registry record cannot be found: HKLM\\SOFTWARE\\GalsaZa\\WebDAV Server Engine .NET key: 5.1.3304" + Environment.NewLine + "Please reinstall.", "GalsaZa WebDAV Wizard");
                    return;
                }

                // Path.Combine inserts the separator, so wizardPath may end with or without one.
                string wizardFilePath = Path.Combine(wizardPath, @"bin\GalsaZa.WebDAV.Server.Wizard.dll");
                
                // and call the appropriate one
                if (!File.Exists(wizardFilePath))
                {
                    System.Windows.Forms.MessageBox.Show("Probably GalsaZa WebDAV Server Engine v5.1.3304 was uninstalled. Please, uninstall this package from your Visual Studio TOOLS -> Extensions and Updates menu.", "GalsaZa WebDAV Server Engine v5.1.3304");
                    return;
                }

                Assembly wizardAssembly = Assembly.LoadFrom(wizardFilePath.Replace('\\', Path.DirectorySeparatorChar));

                // find connect type
                Type[] types = wizardAssembly.GetTypes();
                
                // GetTypes lists every type in the assembly. Every type whose full name starts
                // with the wizard namespace and ends with "Connect" is run, not just the first.
                foreach (Type t in types)
                {
                    if (t.FullName.StartsWith("GalsaZa.WebDAV.Server.Wizard") && t.FullName.EndsWith("Connect"))
                    {
                        // found a connect type inside our addin, now start it
                        RunMethod(t, "RunVsix", ((sender as OleMenuCommand).CommandID).ID);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
            
        }

        /// <summary>
        /// Looks up a public method by name, creates the type through its parameterless
        /// constructor, and passes the DTE2 plus a command name. ID 0x100 maps to
        /// "AddGalsaZaWebDAVServerImpl" and any other ID to "AddGalsaZaCalDAVCardDAVServerImpl".
        /// </summary>
        void RunMethod(Type t, string methodName, int commandId)
        {
            MethodInfo method = t.GetMethod(methodName);
            object instance = System.Activator.CreateInstance(t);
            method.Invoke(instance, new object[] { Package.GetGlobalService(typeof(EnvDTE.DTE)) as DTE2, (commandId == PkgCmdIDList.AddGalsaZaWebDAVServerImpl ? "AddGalsaZaWebDAVServerImpl" : "AddGalsaZaCalDAVCardDAVServerImpl") });
        }

        /// <summary>
        /// Determines if the given file is the type of project that the menu items support.
        /// </summary>
        private void queryStatusMenuCommand_BeforeQueryStatus(object sender, EventArgs e)
        {
            // Runs before each display of either command, so the whole project check, including
            // file and reference scans, repeats every time the menu opens; only Enabled is
            // changed.
            OleMenuCommand command = sender as OleMenuCommand;
            if (null != command)
            {
                command.Enabled = (WebDavCanBeAdded() == ProjectStatus.WebDavCanBeAdded);
            }
        }

        /// <summary>
        /// Gets the status of the active project selected in solution explorer.
        /// </summary>
        /// <returns>Status of the active project, or WrongProjectType if there is no project.</returns>
        private ProjectStatus WebDavCanBeAdded()
        {
            EnvDTE80.DTE2 dte2 = (EnvDTE80.DTE2)GetService(typeof(EnvDTE.DTE));
            EnvDTE.Project project = getActiveProject(dte2);
            
            if (project != null)
                return GetProjectStatus(project, dte2);
            else
                return ProjectStatus.WrongProjectType;

        }

        /// <summary>
        /// Gets the active project.
        /// </summary>
        /// <param name="dte">DTE2 instance</param>
        /// <returns>Returns active project selected in Solution Explorer.</returns>
        private EnvDTE.Project getActiveProject(EnvDTE80.DTE2 dte)
        {
            // Resolution order: the projects selected in Solution Explorer, then the startup
            // projects, then the first project of the solution. Returns null when all three are
            // empty.
            Array activeSolutionProjects = dte.ActiveSolutionProjects as Array;
            if (activeSolutionProjects == null || activeSolutionProjects.Length == 0)
            {
                activeSolutionProjects = dte.Solution.SolutionBuild.StartupProjects as Array;
                if (activeSolutionProjects == null || activeSolutionProjects.Length == 0)
                {
                    // Active project is not defined, get the first project in solution.
                    EnvDTE.Projects projects = dte.Solution.Projects;
                    if (projects == null || projects.Count == 0)
                        return null;
                    else
                        return projects.Item(1);
                }
            }
            // Only the first element is used. An element that is already a Project is returned as
            // is; otherwise it is passed to Solution.Item to look the project up.
            return activeSolutionProjects.GetValue(0) as EnvDTE.Project ?? dte.Solution.Item(activeSolutionProjects.GetValue(0));
        }

        /// <summary>
        /// Checks if project meets WebDAV server implementation requirements.
        /// </summary>
        /// <param name="project">Instance of the project. Can be received thru DTE.Solution.Projects</param>
        /// <param name="dte">DTE2 instance</param>
        /// <returns>Returns status of the project, indicating if WebDAV server implementation can be added to the project.</returns>
        public static ProjectStatus GetProjectStatus(EnvDTE.Project project, EnvDTE80.DTE2 dte)
        {
            // A project whose type GUIDs cannot be read yields an empty list here and so ends as
            // WrongProjectType.
            List<Guid> projectTypeGuids = GetProjectTypeGuids(project);

            if (!(projectTypeGuids.Contains(EnvDTEProjectType.WebSite) || projectTypeGuids.Contains(EnvDTEProjectType.WebApplication)))
            {
                return ProjectStatus.WrongProjectType;
            }
            else if (project.Kind == "{E24C65DC-7377-472b-9ABA-BC803B73C61A}") // Web Site (doesn't contain References)
            {
                string defaultLanguage = "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}"; // C#. Visual Basic project GUID is {778DAE3C-4631-46EA-AA77-85C1314464D9}
                // A Web Site without a code model skips the language check; a code model in any
                // language other than C# gives WrongLanguage.
                if (project.CodeModel != null && project.CodeModel.Language != defaultLanguage)
                    return ProjectStatus.WrongLanguage;
                // Two ways to detect an existing install. If FullName is an existing folder, the
                // core library is looked for in bin under the directory name of FullName;
                // otherwise the solution file is scanned.
                if (Directory.Exists(project.FullName)) // for Web Site path to its folder is project.FullName
                {
                    string fullPath = Path.Combine(Path.GetDirectoryName(project.FullName), "bin");
                    // check for existence of core library installation.
                    if (File.Exists(Path.Combine(fullPath, @"GalsaZa.WebDAV.Server.dll")))
                    {
                        return ProjectStatus.WebDavAlreadyAdded;
                    }
                }
                else
                {
                    // checking every file in the project's directory listed in the solution file
                    foreach(var line in File.ReadAllLines(dte.Solution.FullName))
                        if (line.Contains("SlnRelativePath"))
                        {
                            // Takes the text between the first pair of double quotes: a line
                            // SlnRelativePath = "Site1\" yields Site1\, which is then resolved
                            // against the solution's folder.
                            string relativePath = line.Split('"')[1];
                            string projectDirectory = Path.Combine(Path.GetDirectoryName(dte.Solution.FullName), relativePath);

                            // Searches the whole tree under that folder; a copy of the core
                            // library in any subfolder counts as already added.
                            if (Directory.EnumerateFiles(projectDirectory, @"GalsaZa.WebDAV.Server.dll", SearchOption.AllDirectories).Any())
                                return ProjectStatus.WebDavAlreadyAdded;
                        }
                }
                // Reached when no copy is found, including when the solution file lists no
                // relative paths.
                return ProjectStatus.WebDavCanBeAdded;
            }
            else if(project.Kind == VSLangProj.PrjKind.prjKindCSharpProject || project.Kind == VSLangProj.PrjKind.prjKindVBProject)
            { // program works with Web Application
                // It becomes false once System.Web or System.Web.Mvc is referenced, and false is
                // what lets the implementation be added.
                bool webReferenceMissing = true;
                // Both C# and VB project kinds are checked here; this branch never returns
                // WrongLanguage.
                VSLangProj.VSProject vsproject = (VSLangProj.VSProject)project.Object;
                foreach (VSLangProj.Reference reference in vsproject.References)
                {
                    // The core library reference wins regardless of order: it returns at once,
                    // even before a web reference has been seen.
                    if (reference.Name == "GalsaZa.WebDAV.Server")
                    {
                        return ProjectStatus.WebDavAlreadyAdded;
                    }
                    else if(reference.Name == "System.Web" || reference.Name == "System.Web.Mvc")
                        webReferenceMissing = false;
                }
                // Without a System.Web or System.Web.Mvc reference the project falls through to
                // WrongProjectType.
                if (!webReferenceMissing)
                    return ProjectStatus.WebDavCanBeAdded;
            }

            return ProjectStatus.WrongProjectType;
        }

        /// <summary>
        /// Returns null for a null project; otherwise the parsed, semicolon-separated aggregate
        /// type GUIDs. The list is empty when the solution cannot find the project's hierarchy or
        /// that hierarchy is not aggregatable. A malformed GUID entry throws from the Guid
        /// constructor.
        /// </summary>
        public static System.Collections.Generic.List<System.Guid> GetProjectTypeGuids(Project proj)
        {
            if (proj == null)
            {
                return null;
            }

            string projectTypeGuidsString = "";
            object service = null;
            IVsSolution solution = null;
            IVsHierarchy hierarchy = null;
            IVsAggregatableProject aggregatableProject = null;
            int returnValue = 0;
            // The solution service is queried from the project's DTE through the COM
            // IServiceProvider helper below.
            service = GetService(proj.DTE, typeof(IVsSolution));
            solution = (IVsSolution)service;
            returnValue = solution.GetProjectOfUniqueName(proj.UniqueName, out hierarchy);
            if (returnValue == 0 && hierarchy is IVsAggregatableProject)
            {
                aggregatableProject = (IVsAggregatableProject)hierarchy;
                returnValue = aggregatableProject.GetAggregateProjectTypeGuids(out projectTypeGuidsString);
            }

            // RemoveEmptyEntries drops empty pieces, so "A;;B;" gives two entries and an empty
            // string gives none.
            string[] typeGuidStrings = projectTypeGuidsString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            System.Collections.Generic.List<System.Guid> projectTypeGuids = new System.Collections.Generic.List<System.Guid>(typeGuidStrings.Length);
            foreach (string typeGuidString in typeGuidStrings)
            {
                projectTypeGuids.Add(new System.Guid(typeGuidString));
            }
            return projectTypeGuids;
        }

        /// <summary>
        /// Uses the GUID attached to the interface type as the service ID.
        /// </summary>
        private static object GetService(object serviceProvider, Type type)
        {
            return GetService(serviceProvider, type.GUID);
        }
        /// <summary>
        /// Queries a COM service provider, using the same GUID as both service ID and interface ID.
        /// A failing HRESULT becomes an exception; success with a null pointer returns null.
        /// </summary>
        private static object GetService(object serviceProviderObject, Guid guid)
        {
            object service = null;
            Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = null;
            IntPtr objPtr = IntPtr.Zero;
            int hresult = 0;

            Guid refGuid = guid;
            Guid riid = refGuid;

            serviceProvider = (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)serviceProviderObject;
            hresult = serviceProvider.QueryService(ref refGuid, ref riid, out objPtr);
            if (hresult != 0)
            {
                Marshal.ThrowExceptionForHR(hresult);
            }
            else if (!objPtr.Equals(IntPtr.Zero))
            {
                // GetObjectForIUnknown holds its own reference, so the one returned by
                // QueryService is released right after wrapping.
                service = Marshal.GetObjectForIUnknown(objPtr);
                Marshal.Release(objPtr);
            }
            return service;
        }

        /// <summary>
        /// For a .csproj project, returns the FullPath property joined with the project file name.
        /// Otherwise returns FullPath with exactly one trailing backslash: both "Site" and "Site\\"
        /// become "Site\".
        /// </summary>
        public static string GetFullPath(Project project)
        {
            string path = project.Properties.Item("FullPath").Value.ToString();

            if (project.FullName.EndsWith(".csproj", StringComparison.InvariantCultureIgnoreCase))
            {
                path = Path.Combine(path, Path.GetFileName(project.FullName));
            }
            else
            {
                path = path.TrimEnd('\\') + "\\";
            }
            return path;
        }
    }
    
    /// <summary>
    /// Static class for defining constant values for project types.
    /// </summary>
    internal static class EnvDTEProjectType
    {
        /// <summary>
        /// WebSite is the same GUID as the Web Site Kind string compared in GetProjectStatus; both
        /// fields are matched against the list from GetProjectTypeGuids.
        /// </summary>
        internal static Guid WebSite = new Guid("{E24C65DC-7377-472b-9ABA-BC803B73C61A}");
        internal static Guid WebApplication = new Guid("{349C5851-65DF-11DA-9384-00065B846F21}");
    }

}
