/*
 * Registers a Visual Studio package with two menu commands that add a WebDAV or a CalDAV/CardDAV
 * server implementation to the selected project through an external wizard assembly. A command is
 * enabled only when the status check says the implementation can be added. That check finds the
 * active project, reads its aggregate type GUIDs through the COM service provider, and then
 * inspects the project kind, language, references or files. A click repeats the check, finds the
 * wizard folder through the HKLM install key and calls RunVsix on the wizard's Connect types.
 * Initialize also reorders the menu entries once per Visual Studio version, using an HKCU registry
 * value.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Linq;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using EnvDTE80;
using System.Collections.Generic;
using VSLangProj;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics;
using Microsoft.VisualStudio.CommandBars;


namespace GalsaZa.WebDav.Server.Vsix4_5_3042
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration("#110", "#112", "4.5.3042", IconResourceID = 400)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [Guid(GuidList.guidVSPackage2012PkgString)]
    [ProvideAutoLoad("{f1536ef8-92ec-443c-9ed7-fdadf150da82}")]
    public sealed class VSixPackage4_5_3042 : Package
    {
        /// <summary>
        /// Set by SortCurrentItem before IsGalsaZaControl reads it, so sorting has to run before
        /// any caption check.
        /// </summary>
        static string startOfCaption;

        /// <summary>
        /// Under HKCU, a value named after the DTE version marks a menu sort that is still pending;
        /// SetMenuWasCustomized deletes the value, and deletes the key once it holds no values.
        /// </summary>
        const string regVersionKey = @"SOFTWARE\GalsaZa\WebDAV Server Engine .NET\4.5.3042";

        public VSixPackage4_5_3042()
        {
            Debug.WriteLine(string.Format("Entering constructor for: {0}", ToString()));
        }

        protected override void Initialize()
        {
            Debug.WriteLine(string.Format("Entering Initialize() of: {0}", this));
            // Both commands share one callback and one status handler; the callback tells them
            // apart through the sender's CommandID.
            base.Initialize();

            // Adds our command handlers for menu (commands must exist in the .vsct file)
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
                // Create the command for the menu item.
                CommandID menuCommandID = new CommandID(GuidList.guidWizardPackage2010Project, (int)PkgCmdIDList.AddGalsaZaWebDAVServerImpl);
                OleMenuCommand menuItem = new OleMenuCommand(MenuItemCallback, menuCommandID);
                menuItem.BeforeQueryStatus += queryStatusMenuCommand_BeforeQueryStatus;
                mcs.AddCommand(menuItem);

                CommandID menuCommandID2 = new CommandID(GuidList.guidWizardPackage2010Project, (int)PkgCmdIDList.AddGalsaZaCalDAVCardDAVServerImpl);
                OleMenuCommand menuItem2 = new OleMenuCommand(MenuItemCallback, menuCommandID2);
                menuItem2.BeforeQueryStatus += queryStatusMenuCommand_BeforeQueryStatus;
                mcs.AddCommand(menuItem2);

                //This code sorts menus on the first run only
                //To re-sort menus uninstall and install WebDAV server engine
                try
                {
                    DTE2 dte = GetGlobalService(typeof(DTE)) as DTE2;
                    // Sorting runs only when the version value exists, because
                    // IsConfiguredDuringFirstRun returns false only then; each SortCurrentItem
                    // call deletes it, so later loads skip this block.
                    if (!IsConfiguredDuringFirstRun(dte.Version))
                    {
                        // Each call sets startOfCaption from its own text, so the WebDAV and
                        // CalDAV entries are grouped by different prefixes.
                        SortCurrentItem(dte, "Project", "Add WebDAV Server Implementation 4.5.3042...");
                        SortCurrentItem(dte, "Web Project Folder", "Add WebDAV Server Implementation 4.5.3042...");
                        SortCurrentItem(dte, "Project", "Add CalDAV/CardDAV Server Implementation 4.5.3042...");
                        SortCurrentItem(dte, "Web Project Folder", "Add CalDAV/CardDAV Server Implementation 4.5.3042...");
                    }
                }
                catch (Exception err)
                {
                    // Any failure here, including a null dte, is shown to the user instead of
                    // stopping package initialization.
                    MessageBox.Show(err.ToString());
                }
            }
        }

        /// <summary>
        /// Moves the entry whose caption equals commandText forward past following entries that
        /// share its first 15 characters and whose captions sort before it, then tidies the group
        /// separators.
        /// </summary>
        private static void SortCurrentItem(DTE2 dte, string commandBarName, string commandText)
        {
            var bars = (CommandBars)dte.CommandBars;
            var currentBar = bars[commandBarName];
            // Keeps the first 15 characters, e.g. "Add WebDAV Server Implementation 4.5.3042..."
            // gives "Add WebDAV Serv".
            startOfCaption = commandText.Remove(15);
            int oldIndex = 0;
            CommandBarControl galsazaControl = null;

            foreach (CommandBarControl control in currentBar.Controls)
            {
                if (control.Caption.Equals(commandText))
                {
                    oldIndex = control.Index;
                    galsazaControl = control;
                    // If the entry starts a group but its predecessor has the same prefix, the
                    // separator is dropped so the related entries stay in one group.
                    if (galsazaControl.BeginGroup && IsGalsaZaControl(currentBar.Controls[oldIndex - 1]))
                        galsazaControl.BeginGroup = false;
                    break;
                }
            }

            int newIndex = oldIndex;
            // Walks forward while the next control shares the prefix and sorts before commandText,
            // up to the end of the bar.
            while (newIndex < currentBar.Controls.Count && IsGalsaZaControl(currentBar.Controls[newIndex + 1]) && commandText.CompareTo(currentBar.Controls[newIndex + 1].Caption) > 0)
            {
                newIndex++;
            }

            // Move is skipped when the entry was not found (galsazaControl null) or is already in
            // place.
            if (oldIndex != newIndex)
                if(galsazaControl != null)
                    galsazaControl.Move(currentBar, newIndex);

            // The registry marker is cleared even when nothing moved, so the sort is not attempted
            // again for this version.
            SetMenuWasCustomized(dte.Version);
            RemoveExtraSeparators(currentBar);
        }

        /// <summary>
        /// Clears BeginGroup on any prefixed control that directly follows another prefixed
        /// control, so no separator splits adjacent entries after a move.
        /// </summary>
        private static void RemoveExtraSeparators(CommandBar projectMenu)
        {
            for (var i = 1; i <= projectMenu.Controls.Count; i++)
            {
                var control = projectMenu.Controls[i];
                if (control.BeginGroup && IsGalsaZaControl(control) && IsGalsaZaControl(projectMenu.Controls[i - 1]))
                {
                    control.BeginGroup = false;
                }
            }
        }

        /// <summary>
        /// Returns true when the key or the value for this DTE version is missing, which means no
        /// sort is pending.
        /// </summary>
        private static bool IsConfiguredDuringFirstRun(string dteversion)
        {
            using (var componentKey = Registry.CurrentUser.OpenSubKey(regVersionKey))
            {
                if (componentKey == null)
                    return true;
                return componentKey.GetValue(dteversion) == null;
            }
        }

        private static void SetMenuWasCustomized(string dteversion)
        {
            var deleteKey = false;
            // CreateSubKey opens the key or creates it, so the value check works even on a first
            // run.
            using (var key = Registry.CurrentUser.CreateSubKey(regVersionKey))
            {
                if (key != null)
                {
                    if (key.GetValue(dteversion) != null)
                        key.DeleteValue(dteversion);
                    deleteKey = key.GetValueNames().Length == 0;
                }
            }
            if (deleteKey)
            {
                // Splits the key path at its last backslash: the parent "SOFTWARE\GalsaZa\WebDAV
                // Server Engine .NET" is opened writable, and its child "4.5.3042" is removed.
                var lastslashindex = regVersionKey.LastIndexOf('\\');
                var keyToOperate = regVersionKey.Remove(lastslashindex);
                var keyToDelete = regVersionKey.Substring(lastslashindex + 1);
                using (var key = Registry.CurrentUser.OpenSubKey(keyToOperate, true))
                {
                    if (key != null)
                        key.DeleteSubKey(keyToDelete);
                }
            }
        }

        private static bool IsGalsaZaControl(CommandBarControl control)
        {
            return control.Caption.StartsWith(startOfCaption);
        }

        private void MenuItemCallback(object sender, EventArgs e)
        {
            try
            {
                // ProjectStatus.WebDavCanBeAdded has no case, so only that status reaches the
                // wizard loading below.
                switch (WebDavCanBeAdded())
                {
                    case ProjectStatus.WebDavAlreadyAdded:
                        MessageBox.Show("WebDAV server implementation cannot be added to this project because it was already added.", "GalsaZa WebDAV Server Engine v4.5.3042");
                        return;
                    case ProjectStatus.WrongLanguage:
                        MessageBox.Show("WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v4.5.3042");
                        return;
                    case ProjectStatus.WrongProjectType:
                        MessageBox.Show("WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v4.5.3042");
                        return;
                }

                string wizardPath;
                using (var regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GalsaZa\WebDAV Server Engine .NET"))
                {
                    // The registry root name picks the wizard subfolder (VSWizard14, 12 or 11).
                    // Plain concatenation adds no separator, so the path relies on InstallPath
                    // ending with one. Other versions read a full path from the value named
                    // "4.5.3042".
                    if (this.ApplicationRegistryRoot.Name.IndexOf("14.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v4.5.3042\\VSWizard14";
                    else if (this.ApplicationRegistryRoot.Name.IndexOf("12.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v4.5.3042\\VSWizard12";
                    else if (this.ApplicationRegistryRoot.Name.IndexOf("11.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v4.5.3042\\VSWizard11";
                    else
                        wizardPath = (string)regKey.GetValue("4.5.3042");
                }

                // If the HKLM key itself is missing, regKey is null and the call above throws, which
                // is caught below; this check only handles a missing value.
                if (wizardPath == null)
                {
                    MessageBox.Show(@"Registry record cannot be found: HKLM\SOFTWARE\GalsaZa\WebDAV Server Engine .NET key: 4.5.3042" + Environment.NewLine + "Please reinstall.", "GalsaZa WebDAV Wizard");
                    return;
                }

                var wizardAssemblyPath = Path.Combine(wizardPath, "bin\\GalsaZa.WebDAV.Server.Wizard.dll");

                if (!File.Exists(wizardAssemblyPath))
                {
                    MessageBox.Show("Probably GalsaZa WebDAV Server Engine v4.5.3042 was uninstalled. Please, uninstall this package from your Visual Studio TOOLS -> Extensions and Updates menu.", "GalsaZa WebDAV Server Engine v4.5.3042");
                    return;
                }

                // Every type whose full name starts with the wizard namespace and ends with
                // "Connect" is invoked, so more than one match runs more than once.
                Assembly wizardAssembly = Assembly.LoadFrom(wizardAssemblyPath.Replace('\\', Path.DirectorySeparatorChar));
                Type[] assemblyTypes = wizardAssembly.GetTypes();
                //now call the right method
                foreach (Type t in assemblyTypes)
                {
                    if (t.FullName.StartsWith("GalsaZa.WebDAV.Server.Wizard") && t.FullName.EndsWith("Connect"))
                        RunMethod(t, "RunVsix", ((OleMenuCommand)sender).CommandID.ID);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }


        /// <summary>
        /// Looks up a public method by name, creates the type through its parameterless constructor
        /// and passes it the DTE2 and an action name. ID 0x100 maps to
        /// "AddGalsaZaWebDAVServerImpl"; every other ID maps to the CalDAV/CardDAV action.
        /// </summary>
        private void RunMethod(Type t, string methodName, int commandId)
        {
            MethodInfo method = t.GetMethod(methodName);
            object instance = Activator.CreateInstance(t);
            method.Invoke(instance, new object[] { GetGlobalService(typeof(DTE)) as DTE2,
                                                   commandId == (int)PkgCmdIDList.AddGalsaZaWebDAVServerImpl ? "AddGalsaZaWebDAVServerImpl" : "AddGalsaZaCalDAVCardDAVServerImpl"});
        }

        /// <summary>
        /// Runs the full project status check each time Visual Studio queries the command state,
        /// and enables the item only for WebDavCanBeAdded.
        /// </summary>
        private void queryStatusMenuCommand_BeforeQueryStatus(object sender, EventArgs e)
        {
            OleMenuCommand menuCommand = sender as OleMenuCommand;
            if (menuCommand != null)
            {
                menuCommand.Enabled = (WebDavCanBeAdded()== ProjectStatus.WebDavCanBeAdded);
            }
        }

        /// <summary>
        /// With no project to inspect, this reports WrongProjectType, which disables the commands.
        /// </summary>
        private ProjectStatus WebDavCanBeAdded()
        {
            var dte = (DTE2)GetService(typeof(DTE));
            var project = getActiveProject(dte);
            if (project != null)
                return GetProjectStatus(project, dte);
            else
                return ProjectStatus.WrongProjectType;
        }

        /// <summary>
        /// Tries the projects selected in Solution Explorer first, then the startup projects, then
        /// the first project of the solution, and returns null for an empty solution.
        /// </summary>
        private Project getActiveProject(DTE2 dte)
        {
            var projects = dte.ActiveSolutionProjects as Array;
            //for below code please see
            //http://stackoverflow.com/questions/13269720/get-the-current-selected-project-in-visual-studio-2012-2010-add-in
            if (projects == null || projects.Length == 0)
            {
                projects = dte.Solution.SolutionBuild.StartupProjects as Array;
                if (projects == null || projects.Length == 0)
                {
                    var projs = dte.Solution.Projects;
                    if (projs == null || projs.Count == 0)
                        return null;
                    // Projects.Item is 1-based in EnvDTE: the first project.
                    return projs.Item(1);
                }
            }
            // Startup projects can come back as names instead of Project objects; in that case the
            // first entry is resolved through Solution.Item.
            return projects.GetValue(0) as Project ?? dte.Solution.Item(projects.GetValue(0));
        }

        /// <summary>
        /// First requires the Web Site or Web Application type GUID among the project's aggregate
        /// types. Web sites are then checked for C# and for the server DLL on disk. C# projects are
        /// checked through their references, and any other kind counts as WrongProjectType.
        /// </summary>
        public static ProjectStatus GetProjectStatus(Project project, DTE2 dte)
        {
            List<Guid> guids = GetProjectTypeGuids(project);
            if (!guids.Contains(EnvDTEProjectType.WebSite) && !guids.Contains(EnvDTEProjectType.WebApplication))
            {
                return ProjectStatus.WrongProjectType;
            }
            else if (project.Kind == "{E24C65DC-7377-472b-9ABA-BC803B73C61A}") // if Web site project
            {
                // A null CodeModel passes this check and is treated as C#.
                if (project.CodeModel != null && project.CodeModel.Language != "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}") // only C# supported
                {
                    return ProjectStatus.WrongLanguage;
                }
                else // ok project is C# now chesck if WebDAV server implementation exists in the project.
                {
                    // A web site's FullName can be a folder; the DLL is then searched for in a bin
                    // folder built from Path.GetDirectoryName of that name.
                    if (Directory.Exists(project.FullName)) // for web sites
                    {
                        string projpath = Path.Combine(Path.GetDirectoryName(project.FullName), "bin");
                        if (File.Exists(Path.Combine(projpath, "GalsaZa.WebDAV.Server.dll")))
                        {
                            return ProjectStatus.WebDavAlreadyAdded;
                        }
                    }
                    else // for web applications do not know fullname
                    {
                        // Reads the .sln text and, for each line containing SlnRelativePath, takes
                        // the text between the first pair of quotes, e.g. `SlnRelativePath =
                        // "Site1\"` gives `Site1\`. It then searches that folder recursively for
                        // the DLL.
                        foreach (string s in File.ReadAllLines(dte.Solution.FullName))
                            if (s.Contains("SlnRelativePath"))
                            {
                                string relpath = s.Split('"')[1];
                                string projpath = Path.Combine(Path.GetDirectoryName(dte.Solution.FullName), relpath);

                                if (Directory.EnumerateFiles(projpath, "GalsaZa.WebDAV.Server.dll",
                                    SearchOption.AllDirectories).Any())
                                    return ProjectStatus.WebDavAlreadyAdded;
                            }
                    }
                    return ProjectStatus.WebDavCanBeAdded;
                }
            }
            else
            {
                if (project.Kind == "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}")//if CSharp project
                {
                    bool webReferenceMissing = true;
                    var currentVSProject = (VSProject)project.Object;
                    // A reference to GalsaZa.WebDAV.Server wins at once, even before a System.Web
                    // reference is seen. Otherwise a System.Web or System.Web.Mvc reference is
                    // needed.
                    foreach (Reference asmRef in currentVSProject.References)
                    {
                        if (asmRef.Name == "GalsaZa.WebDAV.Server")
                        {
                            return ProjectStatus.WebDavAlreadyAdded;
                        }
                        else if (asmRef.Name == "System.Web" || asmRef.Name == "System.Web.Mvc")
                        {
                            webReferenceMissing = false;
                        }
                    }
                    if (!webReferenceMissing)
                        return ProjectStatus.WebDavCanBeAdded;
                }
                return ProjectStatus.WrongProjectType;
            }
        }

        #region EnvDTE and IVsSolution utility methods

        /// <summary>
        /// Maps the project's unique name to its IVsHierarchy through IVsSolution and reads the
        /// semicolon-separated aggregate type GUIDs. If the lookup fails or the hierarchy is not
        /// aggregatable, the string stays empty and the list is empty.
        /// </summary>
        public static List<Guid> GetProjectTypeGuids(Project proj)
        {
            if (proj == null)
            {
                return null;
            }
            string guidString = "";
            object service = null;
            IVsSolution solution = null;
            IVsHierarchy hierarchy = null;
            IVsAggregatableProject aggregatableProject = null;
            int result = 0;

            service = GetService(proj.DTE, typeof(IVsSolution));
            solution = (IVsSolution)service;

            result = solution.GetProjectOfUniqueName(proj.UniqueName, out hierarchy);

            if (result == 0)
            {
                if (hierarchy is IVsAggregatableProject)
                {
                    aggregatableProject = (IVsAggregatableProject)hierarchy;
                    result = aggregatableProject.GetAggregateProjectTypeGuids(out guidString);
                }
            }

            // "{A};{B};" yields two entries, because empty parts are dropped; new Guid throws on a
            // malformed entry.
            string[] guidStrings = guidString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<Guid> guids = new List<Guid>(guidStrings.Length);
            guidStrings.Select(str => new Guid(str)).ToList().ForEach(guid => guids.Add(guid));
            return guids;
        }

        /// <summary>
        /// Uses the type's GUID as both the service ID and the interface ID for QueryService.
        /// </summary>
        private static object GetService(object serviceProvider, Type type)
        {
            return GetService(serviceProvider, type.GUID);
        }

        private static object GetService(object serviceProviderObject, Guid guid)
        {
            object service = null;
            IServiceProvider serviceProvider = null;
            IntPtr servicePointer;
            int hr = 0;
            Guid SIDGuid = guid;
            Guid IIDGuid = SIDGuid;

            serviceProvider = (IServiceProvider)serviceProviderObject;
            // Goes through the OLE IServiceProvider that the DTE object implements, because the
            // package's own GetService is an instance method and this helper is static.
            hr = serviceProvider.QueryService(ref SIDGuid, ref IIDGuid, out servicePointer);
            if (hr != 0)
            {
                // A failing HRESULT becomes a managed exception; a success with a null pointer
                // returns null.
                Marshal.ThrowExceptionForHR(hr);
            }
            else if (!servicePointer.Equals(IntPtr.Zero))
            {
                service = Marshal.GetObjectForIUnknown(servicePointer);
                // The runtime callable wrapper keeps its own reference, so the raw pointer
                // returned by QueryService is released here.
                Marshal.Release(servicePointer);
            }

            return service;
        }

        #endregion

        #region EnvDTE utility methods

        /// <summary>
        /// Returns the project full path for both stand alone and web site projects
        /// </summary>
        public static string GetFullPath(Project project)
        {
            // For a .csproj the project file name is appended to the folder. Any other project
            // gets exactly one trailing backslash, e.g. "C:\Web\\" and "C:\Web" both become
            // "C:\Web\".
            string fullPath = project.Properties.Item("FullPath").Value.ToString();//for Common Properties
            if (project.FullName.EndsWith(".csproj", StringComparison.InvariantCultureIgnoreCase))
            {
                fullPath = Path.Combine(fullPath, Path.GetFileName(project.FullName));
            }
            else
            {
                fullPath = fullPath.TrimEnd('\\') + @"\";
            }
            return fullPath;
        }

        #endregion
    }

    /// <summary>
    /// These are compared with the aggregate type GUIDs; the WebSite value is the same GUID that
    /// GetProjectStatus compares against project.Kind.
    /// </summary>
    internal static class EnvDTEProjectType
    {
        #region kinds of project types
        internal static Guid WebSite = new Guid("{E24C65DC-7377-472b-9ABA-BC803B73C61A}");
        internal static Guid WebApplication = new Guid("{349C5851-65DF-11DA-9384-00065B846F21}");
        #endregion
    }

    /// <summary>
    /// RunMethod treats 0x100 as the WebDAV action and every other ID as the CalDAV/CardDAV action.
    /// </summary>
    static class PkgCmdIDList
    {
        public const uint AddGalsaZaWebDAVServerImpl =        0x100;
        public const uint AddGalsaZaCalDAVCardDAVServerImpl = 0x101;
    };


    /// <summary>
    /// Only WebDavCanBeAdded enables the commands and lets the callback load the wizard; the other
    /// values choose the message shown or disable the item.
    /// </summary>
    public enum ProjectStatus { WebDavAlreadyAdded, WebDavCanBeAdded, WrongProjectType, WrongLanguage};
}
