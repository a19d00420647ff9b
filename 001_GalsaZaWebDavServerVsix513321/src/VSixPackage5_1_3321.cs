namespace GalsaZa.WebDav.Server.Vsix5_1_3321
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.ComponentModel.Design;
    using Microsoft.Win32;
    using EnvDTE80;
    using EnvDTE;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.CommandBars;
    using System.Windows.Forms;
    using System.Reflection;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.OLE.Interop;
    using System.IO;
    using VSLangProj;

    /// <summary>
    /// The auto-load GUID loads the package at startup, so Initialize can reorder menu entries
    /// before any command is used.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration("#110", "#112", "5.1.3321", IconResourceID = 400)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [Guid(GuidList.guidVSPackage2012PkgString)]
    [ProvideAutoLoad("{f1536ef8-92ec-443c-9ed7-fdadf150da82}")]
    public sealed class VSixPackage5_1_3321 : Package
    {
        /// <summary>
        /// Set by SortCurrentItem and read by IsGalsaZaControl, so every call to IsGalsaZaControl
        /// must follow a SortCurrentItem call.
        /// </summary>
        static private string startOfCaption;
        /// <summary>
        /// name of the key in the registry under wich the product version record is stored
        /// </summary>
        const string regVersionKey = @"SOFTWARE\GalsaZa\WebDAV Server Engine .NET\5.1.3321";

        public VSixPackage5_1_3321()
        {
            Debug.WriteLine(string.Format("Entering constructor for: {0}", this.ToString()));
        }


        /// <summary>
        /// Registers both menu commands on one shared callback, then reorders their menu entries
        /// once per editor version.
        /// </summary>
        protected override void Initialize()
        {
            Debug.WriteLine("Entering Initialize() of: {0}", this);
            base.Initialize();

            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
 
                CommandID elementMenuCommandID1 = new CommandID(GuidList.guidWizardPackage2010Project, (int)PkgCmdIDList.AddGalsaZaWebDAVServerImpl);
                OleMenuCommand menuItem1 = new OleMenuCommand(new EventHandler(MenuItemCallback), elementMenuCommandID1);
                menuItem1.BeforeQueryStatus += queryStatusMenuCommand_BeforeQueryStatus;
                mcs.AddCommand(menuItem1);

                CommandID elementMenuCommandID2 = new CommandID(GuidList.guidWizardPackage2010Project,(int)PkgCmdIDList.AddGalsaZaCalDAVCardDAVServerImpl);
                OleMenuCommand menuItem2 = new OleMenuCommand(new EventHandler(MenuItemCallback), elementMenuCommandID2);
                menuItem2.BeforeQueryStatus += new EventHandler(queryStatusMenuCommand_BeforeQueryStatus);
                mcs.AddCommand(menuItem2);
                

                try
                {
                    DTE2 dte = GetGlobalService(typeof(DTE)) as DTE2;

                    // Sorting runs only while the registry key for this editor version has no
                    // stored value, and SortCurrentItem then deletes that value.
                    if (!IsConfiguredDuringFirstRun(dte.Version))
                    {
                        SortCurrentItem(dte, "Project", "Add WebDAV Server Implementation 5.1.3321...");
                        SortCurrentItem(dte, "Web Project Folder", "Add WebDAV Server Implementation 5.1.3321...");


                        SortCurrentItem(dte, "Project", "Add CalDAV/CardDAV Server Implementation 5.1.3321...");
                        SortCurrentItem(dte, "Web Project Folder", "Add CalDAV/CardDAV Server Implementation 5.1.3321...");
                    }
                }
                catch (Exception ex)
                {
                    // Errors while sorting menus are shown, not rethrown, so the commands
                    // registered above stay available.
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Moves the entry captioned commandText down past neighbouring entries of this product
        /// that sort before it, so the product's entries end up in ordinal caption order.
        /// </summary>
        private static void SortCurrentItem(DTE2 dte, string commandBarName, string commandText)
        {
            var commandBars = (CommandBars)dte.CommandBars;
            //get Project menu
            var projectMenu = commandBars[commandBarName];
            //take menu by caption without accelerators
            startOfCaption = commandText.Remove(15);
            int oldIndex = 0;
            CommandBarControl galsazaControl = null;
            foreach (CommandBarControl control in projectMenu.Controls) //here is a problem: double separator between standard and custom menu elements
            {
                if (control.Caption.Equals(commandText) )//just takes control whether a text accelerator exists or not.
                {
                    oldIndex = control.Index;
                    galsazaControl = control;
                    // Clears the separator on this entry when the entry above it also belongs to
                    // this product, so no separator falls inside the group.
                    if (galsazaControl.BeginGroup)
                        //Remove separator before the first GalsaZa controlElement in the Project menu
                        if (IsGalsaZaControl(projectMenu.Controls[oldIndex - 1]))
                            galsazaControl.BeginGroup = false;
                    break;
                }
            }


            // If the caption is not found, oldIndex stays 0 and the loop below starts at index 1,
            // the first control.
            int newIndex = oldIndex;
            //moving through GalsaZa controls
            while (newIndex < projectMenu.Controls.Count && IsGalsaZaControl(projectMenu.Controls[newIndex + 1]) && (commandText.CompareTo(projectMenu.Controls[newIndex + 1].Caption) > 0))
            {
                newIndex++;
            }

            if (oldIndex != newIndex)
                if (galsazaControl != null)
                    galsazaControl.Move(projectMenu, newIndex);
            // Marks this editor version as configured, even when no entry was moved.
            SetMenuWasCustomized(dte.Version);
            RemoveExtraSeparators(projectMenu);
        }

        private static void RemoveExtraSeparators(CommandBar projectMenu)
        {
            // Controls is 1-based, so at itemIndex 1 the lookup of index 0 below is made for the
            // first control.
            for (int itemIndex = 1; itemIndex <= projectMenu.Controls.Count; itemIndex++)
            {
                CommandBarControl control = projectMenu.Controls[itemIndex];
                if (control.BeginGroup && IsGalsaZaControl(control))
                {
                    if (IsGalsaZaControl(projectMenu.Controls[itemIndex - 1]))
                    {
                        control.BeginGroup = false;
                    }
                }
            }
        }


        /// <summary>
        /// Returns true when nothing is stored for this editor version, including when the key
        /// itself is absent.
        /// </summary>
        private static bool IsConfiguredDuringFirstRun(string dteversion)
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(regVersionKey))
            {
                if (rk == null)
                    return true;
                // The value is named by the DTE version string, so each editor version is tracked
                // apart.
                return null == rk.GetValue(dteversion);
            }
        }

        /// <summary>
        /// write the  'configured during first run' into the Registry
        /// </summary>
        private static void SetMenuWasCustomized(string dteversion)
        {
            bool registryKeyIsEmpty = false;
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(regVersionKey))
            {
                if (rk != null)
                {
                    if (null != rk.GetValue(dteversion))
                        rk.DeleteValue(dteversion);
                    // Once no version values remain, the version subkey is deleted below so no
                    // empty key stays behind.
                    registryKeyIsEmpty = rk.GetValueNames().Length == 0;
                }
            }
            if (registryKeyIsEmpty)
            {
                // Splits the key path at its last backslash: the parent path is opened writable
                // and the final segment, "5.1.3321", is deleted from it.
                int lastIndex = regVersionKey.LastIndexOf('\\');
                string keypath = regVersionKey.Remove(lastIndex);
                string lastKey = regVersionKey.Substring(lastIndex + 1);
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(keypath, true))
                {
                    if (rk != null)
                        rk.DeleteSubKey(lastKey);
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
                ProjectStatus projectStatus = WebDavCanBeAdded();
                // Both menu commands share this callback and check the same project status,
                // whichever one was chosen.
                if (projectStatus != ProjectStatus.WebDavCanBeAdded)
                {
                    switch (projectStatus)
                    {
                        case ProjectStatus.WebDavAlreadyAdded:
                            MessageBox.Show(@"WebDAV server implementation cannot be added to this project because it was already added.", "GalsaZa WebDAV Server Engine v5.1.3321");
                            break;
                        case ProjectStatus.WrongLanguage:
                            MessageBox.Show(@"WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v5.1.3321");
                            break;
                        case ProjectStatus.WrongProjectType:
                            MessageBox.Show(@"WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v5.1.3321");
                            break;
                    }

                    return;
                }

                string wizardPath;
                // The wizard folder is picked from the editor version in the registry root name,
                // for example "14.0" gives InstallPath plus "v5.1.3321\VSWizard14".
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GalsaZa\WebDAV Server Engine .NET"))
                {
                    // regKey is null when the HKLM key is missing; the resulting exception is
                    // caught below and shown.
                    if (ApplicationRegistryRoot.Name.IndexOf("15.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v5.1.3321\\VSWizard15";
                    else if (ApplicationRegistryRoot.Name.IndexOf("14.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v5.1.3321\\VSWizard14";
                    else if (ApplicationRegistryRoot.Name.IndexOf("12.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v5.1.3321\\VSWizard12";
                    else if (ApplicationRegistryRoot.Name.IndexOf("11.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v5.1.3321\\VSWizard11";
                    else
                        wizardPath = (string)regKey.GetValue("5.1.3321");
                }
                //For now, in each build of this package we register wizards as one assembly: GalsaZa.WebDAV.Server.Wizard.dll
                //To install other versions you need to distribute the same DLL name with different classes inside. 
                //Example:
                //namespace GalsaZa.WebDAV.Server.Wizard.WebDAVServerImpl
                //namespace GalsaZa.WebDAV.Server.Wizard.CalDAVCardDAVServerImpl
                //As a result the same assembly name can contain not only classes for one WebDAV Server Engine install, but for the different installs
                if (wizardPath == null)
                {
                    MessageBox.Show("Registry record cannot be found: HKLM\\SOFTWARE\\GalsaZa\\WebDAV Server Engine .NET key: 5.1.3321" + Environment.NewLine + "Please reinstall.", "GalsaZa WebDAV Wizard");
                    return;
                }
                string wizardAssemblyPath = Path.Combine(wizardPath, @"bin\GalsaZa.WebDAV.Server.Wizard.dll");
                if (!File.Exists(wizardAssemblyPath))
                {
                    MessageBox.Show("Probably GalsaZa WebDAV Server Engine v5.1.3321 was uninstalled. Please, uninstall this package from your Visual Studio TOOLS -> Extensions and Updates menu.",
                                    "GalsaZa WebDAV Server Engine v5.1.3321");
                    return;
                }
                // Every type in the wizard assembly whose name starts with the wizard namespace
                // and ends in "Connect" is run, so one click may run more than one wizard.
                Assembly wizardAssembly = Assembly.LoadFrom(wizardAssemblyPath.Replace('\\', Path.DirectorySeparatorChar));
                Type[] types = wizardAssembly.GetTypes();
                foreach (Type t in types)
                {
                    if (t.FullName.StartsWith("GalsaZa.WebDAV.Server.Wizard") && t.FullName.EndsWith("Connect"))
                        RunMethod(t, "RunVsix", (sender as OleMenuCommand).CommandID.ID);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Creates t with its parameterless constructor and calls methodName with the DTE and a
        /// command name; any command ID other than the WebDAV one maps to the CalDAV/CardDAV name.
        /// </summary>
        private void RunMethod(Type t, string methodName, int commandId)
        {
            MethodInfo mi = t.GetMethod(methodName);
            object typeInstance = Activator.CreateInstance(t);
            mi.Invoke(typeInstance, new object[] { GetGlobalService(typeof(DTE)) as DTE2, commandId == (int)PkgCmdIDList.AddGalsaZaWebDAVServerImpl ? "AddGalsaZaWebDAVServerImpl" : "AddGalsaZaCalDAVCardDAVServerImpl" });
        }

        void queryStatusMenuCommand_BeforeQueryStatus(object sender, EventArgs e)
        {
            OleMenuCommand menuCommand = sender as OleMenuCommand;
            if (menuCommand != null)
            {
                // Runs on every menu status query, so the entry is disabled unless the active
                // project can take the server.
                menuCommand.Enabled = WebDavCanBeAdded() == ProjectStatus.WebDavCanBeAdded;
            }
        }

        /// <summary>
        /// With no project found, the result is WrongProjectType.
        /// </summary>
        private ProjectStatus WebDavCanBeAdded()
        {
            DTE2 dte = (DTE2)GetService(typeof(DTE));
            EnvDTE.Project activeProject = getActiveProject(dte);

            if (activeProject != null)
                return GetProjectStatus(activeProject, dte);
            return ProjectStatus.WrongProjectType;
        }

        /// <summary>
        /// Choosing of an active project in the mixed solution i.e. with startup projects in the different programming languages
        /// like for example C# and F#
        /// </summary>
        /// <param name="dte"></param>
        /// <returns></returns>
        private EnvDTE.Project getActiveProject(DTE2 dte)
        {
            // Prefers the selected projects, then the startup projects, then the first project in
            // the solution.
            Array activeSolutionProjects = dte.ActiveSolutionProjects as Array;

            if (activeSolutionProjects == null || activeSolutionProjects.Length == 0)
            {
                // This is done in case if we are working with the
                // uncompleted project - example: WebApplication1
                // which is missing "csproj" file. Used the "Configure
                // startup projects..." feature of the Visual Studio for
                // these purposes.
                activeSolutionProjects = dte.Solution.SolutionBuild.StartupProjects as Array;

                if (activeSolutionProjects == null || activeSolutionProjects.Length == 0)
                {
                    // This handles a "WCF Service Application" project,
                    // dte.Solution.SolutionBuild.StartupProjects is
                    // null in this case.
                    Projects projects = dte.Solution.Projects as Projects;

                    if (projects == null || projects.Count == 0)
                        return null;

                    // Projects.Item is 1-based in EnvDTE: the first project.
                    return projects.Item(1);
                }
            }
            return activeSolutionProjects.GetValue(0) as EnvDTE.Project ?? dte.Solution.Item(activeSolutionProjects.GetValue(0));
        }

        //check whether the WebDAV Engine have been added to the opened projects
        public static ProjectStatus GetProjectStatus(EnvDTE.Project project, DTE2 dte)
        {
            List<Guid> projectGuids = GetProjectTypeGuids(project);

            if (!(projectGuids.Contains(EnvDTEProjectType.WebSite) || projectGuids.Contains(EnvDTEProjectType.WebApplication)))
                return ProjectStatus.WrongProjectType;
            else if (project.Kind == "{E24C65DC-7377-472b-9ABA-BC803B73C61A}")
            {
                // The GUID compared against here is the C# code model language.
                if ((project.CodeModel != null) && ((string)project.CodeModel.Language != @"{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}"))
                    return ProjectStatus.WrongLanguage;

                //check whether the WebDAV Engine installed in the project

                if (Directory.Exists(project.FullName)) //when the project is not remote
                {
                    string binPath = Path.Combine(Path.GetDirectoryName(project.FullName), "bin");
                    if (File.Exists(Path.Combine(binPath, "GalsaZa.WebDAV.Server.dll")))
                    {
                        return ProjectStatus.WebDavAlreadyAdded;
                    }
                }
                else //workaround for remote projects
                {
                    // When the project folder is absent, each SlnRelativePath line in the solution
                    // file is parsed and its folder searched recursively for the server DLL.
                    string[] lines = File.ReadAllLines(dte.Solution.FullName);
                    foreach (string line in lines)
                        if (line.Contains("SlnRelativePath"))
                        {
                            // Takes the text between the first pair of double quotes on the line.
                            string relPath = line.Split(new char[] { '"' })[1];
                            string solutionPath = Path.GetDirectoryName(dte.Solution.FullName);
                            string projectPath = Path.Combine(solutionPath, relPath);
                            if (Directory.EnumerateFiles(projectPath, "GalsaZa.WebDAV.Server.dll", SearchOption.AllDirectories).Any())
                                return ProjectStatus.WebDavAlreadyAdded;
                        }
                }
                return ProjectStatus.WebDavCanBeAdded;
            }
            else if ((project.Kind == "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}") || (project.Kind == "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))//WAP
            {
                // Set to false once System.Web or System.Web.Mvc is referenced; only then can the
                // server be added.
                bool webReferenceMissing = true;
                VSProject vsproj = (VSProject)project.Object;
                foreach (Reference reference in vsproj.References)
                {
                    if (reference.Name == "GalsaZa.WebDAV.Server")
                    {
                        //WebDAV Engine already added
                        return ProjectStatus.WebDavAlreadyAdded;
                    }
                    if ((reference.Name == "System.Web") || (reference.Name == "System.Web.Mvc"))
                    {
                        webReferenceMissing = false;
                    }
                }
                if (!webReferenceMissing)
                    return ProjectStatus.WebDavCanBeAdded;
            }
            return ProjectStatus.WrongProjectType;
        }

        /// <summary>
        /// Gets the list of project type GUIDs, as a collection of GUID objects.
        /// </summary>
        /// <param name="proj">project</param>
        /// <returns>List of project type GUIDs</returns>
        public static List<Guid> GetProjectTypeGuids(EnvDTE.Project proj)
        {
            string aggregateProjectTypeGuids = "";
            object service = null;
            IVsSolution solution = null;
            IVsHierarchy hierarchy = null;
            IVsAggregatableProject aggregatableProject = null;
            int result = 0;

            if (proj == null)
            {
                return null;
            }

            // The DTE is used as an OLE service provider to get IVsSolution.
            service = GetService(proj.DTE, typeof(IVsSolution));

            solution = (IVsSolution)service;
            result = solution.GetProjectOfUniqueName(proj.UniqueName, out hierarchy);
            // If you want to know about all of a project's capabilities, you can 
            // call GetProjectCaps, instead of GetCapabilities2. But if all you need is the 
            // aggregate project type guids, you can cast the IVsHierarchy object 
            // to IVsAggregatableProject and call GetAggregateProjectTypeGuids.
            if (result == 0 && hierarchy is IVsAggregatableProject)
            {
                aggregatableProject = (IVsAggregatableProject)hierarchy;
                result = aggregatableProject.GetAggregateProjectTypeGuids(out aggregateProjectTypeGuids);
            }

            // aggregateProjectTypeGuids is a semicolon-delimited list of all project 
            // type GUIDs that are appropriate to the selected node.
            string[] guidStrings = aggregateProjectTypeGuids.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<Guid> guids = new List<Guid>(guidStrings.Length);
            foreach (string guidString in guidStrings)
                guids.Add(new Guid(guidString));

            return guids;
        }

        /// <summary>
        /// The service GUID comes from the type's GUID attribute.
        /// </summary>
        private static object GetService(object serviceProvider, Type type)
        {
            return GetService(serviceProvider, type.GUID);
        }

        /// <summary>
        /// The implmentation of the GetService()
        /// </summary>
        /// <param name="serviceProviderObject">Reference to the object that implements the IServiceProvider (for example the VS DTE.)</param>
        /// <param name="guid">The GUID of the service to be queried.</param>
        /// <returns></returns>
        private static object GetService(object serviceProviderObject, Guid guid)
        {
            object service = null;
            Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = null;
            System.IntPtr pUnk = IntPtr.Zero;
            Guid SIDGuid;
            Guid IIDGuid;
            int hr = 0;

            SIDGuid = guid;
            // The service interface is requested with the same GUID as the service.
            IIDGuid = SIDGuid;

            // Get native pointer to the service requested in the GUID
            serviceProvider = (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)serviceProviderObject;
            hr = serviceProvider.QueryService(ref SIDGuid, ref IIDGuid, out pUnk);

            // Throw any exceptions
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            else if (!pUnk.Equals(System.IntPtr.Zero)) // Get the corresponding managed object for the service 
            {
                service = Marshal.GetObjectForIUnknown(pUnk);
                // The managed wrapper holds its own reference, so the one QueryService returned is
                // released here.
                Marshal.Release(pUnk);
            }

            return service;
        }

        /// <summary>
        /// For .csproj projects returns the project file path, otherwise the folder path ending in
        /// exactly one backslash.
        /// </summary>
        public static string GetFullPath(EnvDTE.Project project)
        {
            string fullPath = project.Properties.Item("FullPath").Value.ToString();
            if (project.FullName.EndsWith(".csproj", StringComparison.InvariantCultureIgnoreCase))
            {
                fullPath = Path.Combine(fullPath, Path.GetFileName(project.FullName));
            }
            else
            {
                // For example "C:\Site\\" and "C:\Site" both become "C:\Site\".
                fullPath = fullPath.TrimEnd('\\') + "\\";
            }
            return fullPath;
        }
    }

}
