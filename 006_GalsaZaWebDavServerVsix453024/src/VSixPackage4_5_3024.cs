using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.Win32;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.CommandBars;
using VSLangProj;
using System.Windows.Forms;

namespace GalsaZa.WebDav.Server.Vsix4_5_3024
{
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration("#110", "#112", "4.5.3024", IconResourceID = 400)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [Guid(GuidList.guidVSPackage2012PkgString)]
    [ProvideAutoLoad("{f1536ef8-92ec-443c-9ed7-fdadf150da82}")]
    public sealed class VSixPackage4_5_3024 : Package
    {
        static string startOfCaption;
        const string regVersionKey = @"SOFTWARE\GalsaZa\WebDAV Server Engine .NET\4.5.3024";

        public VSixPackage4_5_3024()
        {
            Debug.WriteLine("Entering constructor for: {0}", this.ToString());
        }

        protected override void Initialize()
        {
            Debug.WriteLine("Entering Initialize() of: {0}", new object[] { this });
            base.Initialize();

            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (null != mcs)
            {
                CommandID webDavMenuCommandID = new CommandID(GuidList.guidWizardPackage2010Project, (int)PkgCmdIDList.AddGalsaZaWebDAVServerImpl);
                OleMenuCommand webDavMenuItem = new OleMenuCommand(MenuItemCallback, webDavMenuCommandID);
                webDavMenuItem.BeforeQueryStatus += queryStatusMenuCommand_BeforeQueryStatus;
                mcs.AddCommand(webDavMenuItem);

                CommandID caldavMenuCommandID = new CommandID(GuidList.guidWizardPackage2010Project, (int)PkgCmdIDList.AddGalsaZaCalDAVCardDAVServerImpl);
                OleMenuCommand caldavMenuItem = new OleMenuCommand(MenuItemCallback, caldavMenuCommandID);
                caldavMenuItem.BeforeQueryStatus += queryStatusMenuCommand_BeforeQueryStatus;
                mcs.AddCommand(caldavMenuItem);
                try
                {
                    DTE2 dte = GetGlobalService(typeof(DTE)) as DTE2;

					// The registry value for this Visual Studio version doubles as a marker; when
					// it is present the menus have not yet been reordered and the sort runs.
					if (!IsConfiguredDuringFirstRun(dte.Version))
					{
						// ServiceWithMetadata and some other projects will not display added WebDAV menus in the first
						// Project > Add WebDAV, Add CalDAV menu section. Those section has CommandBarControl.BeginGroup attribute 'true' and calls to this section MenuItemCallback
						// That is why workaround below re-arranges already added menu items to the proper places. 
						// When MenuItemCallback is called, CommandBarControls of Project menus already have proper BeginGroup values
                        
						//Project > Add WebDAV..., Add CalDAV/CardDAV
						SortCurrentItem(dte, "Project", "Add WebDAV Server Implementation 4.5.3024...");
						//Right mouse click on Web Site > Add WebDAV..., Add CalDAV/CardDAV
						SortCurrentItem(dte, "Web Project Folder", "Add WebDAV Server Implementation 4.5.3024...");
						//Project > Add WebDAV..., Add CalDAV/CardDAV
						SortCurrentItem(dte, "Project", "Add CalDAV/CardDAV Server Implementation 4.5.3024...");
						//Right mouse click on Web Site > Add WebDAV..., Add CalDAV/CardDAV
						SortCurrentItem(dte, "Web Project Folder", "Add CalDAV/CardDAV Server Implementation 4.5.3024...");
					}
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.ToString());
                }
            }
        }

        /// <summary>
        /// Moves the named command down past neighbouring commands that share its caption prefix,
        /// until the captions are in ordinal order, then drops redundant group lines.
        /// </summary>
        static void SortCurrentItem(DTE2 dte, string commandBarName, string commandText)
        {
            CommandBars visualStudiocommandbars = (CommandBars)dte.CommandBars;
            CommandBar barThatContainsCommand = visualStudiocommandbars[commandBarName];

            // Remember start of the caption of commands that we are going to sort
            startOfCaption = commandText.Remove(15);

            int indexOfCommandInCommandBar = 0;
            CommandBarControl commandBarControl = null;

            // Find command control by it's caption and remember it's position
            foreach (CommandBarControl control in barThatContainsCommand.Controls)
            {
                if (control.Caption.Equals(commandText))
                {
                    indexOfCommandInCommandBar = control.Index;
                    commandBarControl = control;
                    if (commandBarControl.BeginGroup)  // If this control that begins a new group
                    {
                        // Controls is 1-based, so the command must not be the first control, or
                        // index 0 is read.
                        if (IsGalsaZaControl(barThatContainsCommand.Controls[indexOfCommandInCommandBar - 1])) // if previous control created by us (GalsaZa VSix)
                        {
                            commandBarControl.BeginGroup = false;  // remove group line because previous control was created by GalsaZa VSix
                        }
                    }

                    break;
                }
            }

            // If no caption matched, the index stays 0 and the loop below starts at control 1
            // while commandBarControl stays null, so nothing moves.
            int newIndex = indexOfCommandInCommandBar;

            // Iterate commands and find new index to insert our command
            while (newIndex < barThatContainsCommand.Controls.Count && IsGalsaZaControl(barThatContainsCommand.Controls[newIndex + 1]) && commandText.CompareTo(barThatContainsCommand.Controls[newIndex + 1].Caption) > 0)
            {
                newIndex++;
            }

            if (indexOfCommandInCommandBar != newIndex)  // if need to move our command control
            {
                if (commandBarControl != null)
                {
                    // This action resets commandBarControl.BeginGroup to false
                    commandBarControl.Move(barThatContainsCommand, newIndex);
                }
            }

            // Set a flag that menu was already customized by first VisualStudio run when configuration files will be genreated
            SetMenuWasCustomized(dte.Version);
            // Remove ExtraSeparators caused by moved control
            RemoveExtraSeparators(barThatContainsCommand);
        }

        /// <summary>
        /// Remove extra separator line if any
        /// </summary>
        /// <param name="projectMenu"></param>
        static void RemoveExtraSeparators(CommandBar projectMenu)
        {
            CommandBarControl control;
            for (int itemIndex = 1; itemIndex <= projectMenu.Controls.Count; itemIndex++)
            {
                control = projectMenu.Controls[itemIndex];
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
        /// ServiceWithMetadata and some other projects will not display all added WebDAV menus in the first
        /// Project > Add WebDAV, Add CalDAV menu section. Those section has CommandBarControl.BeginGroup attribute 'true' and calls to this section MenuItemCallback
		/// But they will after first careful check Add WebDAV... menu (in our tests that could be in 30%-90% cases)
        /// </summary>
		/// <returns>True if menu was configured. This method will modify dte menu unless it was already opened earlier</returns>
        static bool IsConfiguredDuringFirstRun(string dteversion)
        {
			using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(regVersionKey))
			{
				if (regKey == null)
					return true;
				else
					return regKey.GetValue(dteversion) == null;
			}
        }

        /// <summary>
        /// Clears this version's marker, and deletes the versioned key once no values are left, so
        /// CreateSubKey does not leave an empty key behind.
        /// </summary>
        static void SetMenuWasCustomized(string dteversion)
        {
			bool isVersionKeyEmpty = false;
			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(regVersionKey))
			{
				if (regKey != null)
				{
					if (regKey.GetValue(dteversion) != null)
						regKey.DeleteValue(dteversion);
					// Only an empty key is removed; markers for other Visual Studio versions keep
					// the key in place.
					isVersionKeyEmpty = regKey.GetValueNames().Length == 0;
				}
			}

			if (isVersionKeyEmpty)
			{
			    int indLast = regVersionKey.LastIndexOf('\\');
				string strParentReg = regVersionKey.Remove(indLast);// SOFTWARE\GalsaZa\WebDAV Server Engine .NET
			    string strSubKey = regVersionKey.Substring(indLast + 1);// 4.5.3024
				using (RegistryKey regKeyParent = Registry.CurrentUser.OpenSubKey(strParentReg, true))
				{
					if (regKeyParent != null)
						regKeyParent.DeleteSubKey(strSubKey);
				}
			}
        }

        static bool IsGalsaZaControl(CommandBarControl control) { return control.Caption.StartsWith(startOfCaption); }

        /// <summary>
        /// This function is the callback used to execute a command when the a menu item is clicked.
        /// See the Initialize method to see how the menu item is associated to this function using
        /// the OleMenuCommandService service and the MenuCommand class.
        /// </summary>
        void MenuItemCallback(object sender, EventArgs e)
        {
            try
            {
                ProjectStatus status = WebDavCanBeAdded();
                if (status != ProjectStatus.WebDavCanBeAdded)
                {
                    switch (status)
                    {
                        case ProjectStatus.WebDavAlreadyAdded:
                            MessageBox.Show("WebDAV server implementation cannot be added to this project because it was already added.", "GalsaZa WebDAV Server Engine v4.5.3024");
                            break;
                        case ProjectStatus.WrongLanguage:
                            MessageBox.Show("WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v4.5.3024");
                            break;
                        case ProjectStatus.WrongProjectType:
                            MessageBox.Show("WebDAV server implementation can be added to C# Web applications and Web sites only.", "GalsaZa WebDAV Server Engine v4.5.3024");
                            break;
                    }
                    return;
                }

                // Get current Visual Studio path for current version configuration from registry.
                string wizardPath;
                // If the HKLM key is missing, regKey is null and GetValue throws; the outer catch
                // then shows the exception.
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GalsaZa\WebDAV Server Engine .NET"))
                {
                    // The wizard folder is picked from the registry root of the running Visual
                    // Studio: 14.0, 12.0 or 11.0 map to VSWizard14/12/11, anything else reads a
                    // value named after the engine version.
                    if (this.ApplicationRegistryRoot.Name.IndexOf("14.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v4.5.3024\\VSWizard14";
                    else if (this.ApplicationRegistryRoot.Name.IndexOf("12.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v4.5.3024\\VSWizard12";
                    else if (this.ApplicationRegistryRoot.Name.IndexOf("11.0") != -1)
                        wizardPath = (string)regKey.GetValue("InstallPath") + "v4.5.3024\\VSWizard11";
                    else
                        wizardPath = (string)regKey.GetValue("4.5.3024");
                }

                if (wizardPath == null)
                {
                    MessageBox.Show("Registry record cannot be found: " + @"HKLM\SOFTWARE\GalsaZa\WebDAV Server Engine .NET" + " key: " + "4.5.3024" + Environment.NewLine + "Please reinstall.", "GalsaZa WebDAV Wizard");
                    return;
                }

                string path = Path.Combine(wizardPath, @"bin\GalsaZa.WebDAV.Server.Wizard.dll");

                if (!File.Exists(path))
                {
                    MessageBox.Show("Probably GalsaZa WebDAV Server Engine v4.5.3024 was uninstalled. Please, uninstall this package from your Visual Studio TOOLS -> Extensions and Updates menu.", "GalsaZa WebDAV Server Engine v4.5.3024");
                    return;
                }

                // Load .dll from file
                Assembly wizardAssembly = Assembly.LoadFrom(path.Replace('\\', Path.DirectorySeparatorChar));
                Type[] types = wizardAssembly.GetTypes();

                foreach (Type t in types)
                {
                    // Every type whose name matches both the prefix and the suffix gets RunVsix
                    // invoked, so several matching types would each run.
                    if (t.FullName.StartsWith("GalsaZa.WebDAV.Server.Wizard") && t.FullName.EndsWith("Connect"))
                        RunMethod(t, "RunVsix", (sender as OleMenuCommand).CommandID.ID);
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        void RunMethod(Type t, string methodName, int commandId)
        {
            MethodInfo method = t.GetMethod(methodName);
            object instance = Activator.CreateInstance(t);
            // Any command ID other than the WebDAV one, including the CalDAV 0x101, selects the
            // CalDAV/CardDAV wizard.
            method.Invoke(instance, new object[] { GetGlobalService(typeof(DTE)) as DTE2, commandId == (int)PkgCmdIDList.AddGalsaZaWebDAVServerImpl ? "AddGalsaZaWebDAVServerImpl" : "AddGalsaZaCalDAVCardDAVServerImpl" });
        }

        void queryStatusMenuCommand_BeforeQueryStatus(object sender, EventArgs e)
        {
            OleMenuCommand cmd = sender as OleMenuCommand;
            if (cmd != null)
            {
                // Runs each time the menu is shown, so the project checks, including file and
                // reference scans, repeat on every menu open.
                cmd.Enabled = WebDavCanBeAdded() == ProjectStatus.WebDavCanBeAdded;
            }
        }

        ProjectStatus WebDavCanBeAdded()
        {
            DTE2 dte = (DTE2)GetService(typeof(DTE));

            Project project = getActiveProject(dte);
            if (project != null)
                return GetProjectStatus(project, dte);
            else
                return ProjectStatus.WrongProjectType;
        }

        // Replaces EnvDTE.Project.App.ActiveSolutionProjects
        Project getActiveProject(DTE2 dte)
        {
            Array activeSolutionProjects = dte.ActiveSolutionProjects as Array;
            if (activeSolutionProjects == null || activeSolutionProjects.Length == 0)
            {
                activeSolutionProjects = dte.Solution.SolutionBuild.StartupProjects as Array;
                if (activeSolutionProjects == null || activeSolutionProjects.Length == 0)
                {
                    Projects projects = dte.Solution.Projects;
                    if (projects == null || projects.Count == 0)
                        return null;

                    return projects.Item(1);
                }
            }

            return activeSolutionProjects.GetValue(0) as Project ?? dte.Solution.Item(activeSolutionProjects.GetValue(0));
        }

        public static ProjectStatus GetProjectStatus(Project project, DTE2 dte)
        {
            List<Guid> projTypes = GetProjectTypeGuids(project);
            // Either web type GUID in the aggregate list passes, but only the two Kind values
            // below can return WebDavCanBeAdded.
            if (!projTypes.Contains(EnvDTEProjectType.WebSite) && !projTypes.Contains(EnvDTEProjectType.WebApplication))
            {
                return ProjectStatus.WrongProjectType;
            }
            
            if (project.Kind == "{E24C65DC-7377-472b-9ABA-BC803B73C61A}") // Web site
            {
                // ServiceWithMetadata site returns null for CodeModel Name "Microsoft.CSharp.WebProjects.LanguageCSharpWeb" and does not refer to additional assembly like "Microsoft.CSharp.WebProjects"
                // It contains just `using Microsoft;` and then uses classes from Microsoft.* assemblies.
                if ((project.CodeModel!=null) && (project.CodeModel.Language != "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}"))
                    return ProjectStatus.WrongLanguage;

                if (Directory.Exists(project.FullName)) // Web site is located in relative folder.
                {
                    string binFolder = Path.Combine(Path.GetDirectoryName(project.FullName), "bin");
                    if (File.Exists(Path.Combine(binFolder, @"GalsaZa.WebDAV.Server.dll")))
                    {
                        return ProjectStatus.WebDavAlreadyAdded;
                    }
                }
                else // ASP.NET MVC4.0 website is an external folder.
                {
                    //    <Web AutoAssignPort="true" DevelopmentServerVPath="/" DevelopmentServerReuse="Auto"
                    //     SlnRelativePath="..\WebSite" />
                    foreach (string sLine in File.ReadAllLines(dte.Solution.FullName))
                    {
                        if (sLine.Contains("SlnRelativePath")) // something like `SlnRelativePath="..\..\MvcApplication2"` where MvcApplication2 is sample site name and `..\` is relative folder where Web site folder was created
                        {
                            // Takes the text between the first pair of quotes, which holds the
                            // relative path only when SlnRelativePath is the first attribute on
                            // that line.
                            string relFolderPath = sLine.Split('"')[1];
                            // dteObject.Solution.FullName is like "C:\Users\username\Documents\Visual Studio 2012\Projects\WebApplicationWebDAVTest\WebApplicationWebDAVTest.sln"
                            string webSitePath = Path.Combine(Path.GetDirectoryName(dte.Solution.FullName), relFolderPath);
                            // Searches the whole site tree, so a matching DLL in any subfolder
                            // counts as already added.
                            if (Directory.EnumerateFiles(webSitePath, @"GalsaZa.WebDAV.Server.dll", SearchOption.AllDirectories).Any())
                                return ProjectStatus.WebDavAlreadyAdded;
                        }
                    }
                }

                return ProjectStatus.WebDavCanBeAdded;
            }

            if (project.Kind == "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}") // Web application
            {
                // False means a System.Web or System.Web.Mvc reference was found, which is what
                // makes a web application eligible.
                bool webReferenceMissing = true;
                VSLangProj.VSProject proj = (VSLangProj.VSProject)project.Object;

                foreach (VSLangProj.Reference item in proj.References)
                {
                    // The reference check returns as soon as the engine is found, whatever order
                    // the references come in.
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
            return ProjectStatus.WrongProjectType;
        }

        public static List<Guid> GetProjectTypeGuids(Project proj)
        {
            // Null goes back to the caller, but GetProjectStatus calls Contains on the result, so
            // it must never get a null project.
            if (proj == null)
            {
                return null;
            }

            string projectTypeGuids = "";
            object service = null;
            IVsSolution solution = null;
            IVsHierarchy hierarchy = null;
            IVsAggregatableProject aggregatableProject = null;
            int result = 0;

            service = GetService(proj.DTE, typeof(IVsSolution));
            solution = (IVsSolution)service;
            result = solution.GetProjectOfUniqueName(proj.UniqueName, out hierarchy);

            // Cast to an IVsAggregatableProject and get the list of project type GUIDs
            if (result == 0 && hierarchy is IVsAggregatableProject)
            {
                aggregatableProject = (IVsAggregatableProject)hierarchy;
                result = aggregatableProject.GetAggregateProjectTypeGuids(out projectTypeGuids);
            }

            // Convert the list of GUIDs into a List<Guid> for easier consumption
            string[] guidStrings = projectTypeGuids.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<Guid> outList = new List<Guid>(guidStrings.Length);
            foreach (string typeString in guidStrings)
                outList.Add(new Guid(typeString));
            return outList;
        }

        private static object GetService(object serviceProvider, Type type)
        {
            return GetService(serviceProvider, type.GUID);
        }

        // Get a service object from an IServiceProvider instance
        private static object GetService(object serviceProviderObject, Guid guid)
        {
            object service = null;
            IntPtr serviceIntPtr;
            Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = null;
            int hr = 0;

            // The native IServiceProvider interface uses COM aggregation and isn't a traditional
            // managed interface. Instead of casting with the "as" operator, you need to use 
            // Marshal.GetTypedObjectForIUnknown to get a handle that can be cast to the desired type.
            serviceProvider = (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)serviceProviderObject;
            Guid sidGuid = guid;
            // The service GUID is also used as the interface ID, so the pointer returned is for
            // the service's own interface type.
            Guid iidGuid = sidGuid;

            hr = serviceProvider.QueryService(ref sidGuid, ref iidGuid, out serviceIntPtr);

            if (hr != VSConstants.S_OK)
            {
                // Any failing HRESULT becomes an exception; S_OK with a null pointer returns null
                // instead.
                Marshal.ThrowExceptionForHR(hr);
            }
            else if (!serviceIntPtr.Equals(IntPtr.Zero))
            {
                // Now we have the IntPtr, turn it into an object
                service = Marshal.GetObjectForIUnknown(serviceIntPtr);

                // Release serviceIntPtr here since .NET wasn't aware of 
                // the COM reference before.
                Marshal.Release(serviceIntPtr);
            }

            return service;
        }

        public static string GetFullPath(Project project)
        {
            string fullPath = project.Properties.Item("FullPath").Value.ToString();

            // For .csproj projects the result is the project file path; otherwise it is the folder
            // with exactly one trailing backslash, e.g. "C:\Site" and "C:\Site\\" both become
            // "C:\Site\".
            if (project.FullName.EndsWith(".csproj", StringComparison.InvariantCultureIgnoreCase))
            {
                // file
                fullPath = Path.Combine(fullPath, Path.GetFileName(project.FullName));
            }
            else
            {
                fullPath = fullPath.TrimEnd('\\') + "\\";
            }
            return fullPath;
        }
    }

    static class EnvDTEProjectType
    {
        internal static Guid WebSite = new Guid("{E24C65DC-7377-472b-9ABA-BC803B73C61A}");
        internal static Guid WebApplication = new Guid("{349C5851-65DF-11DA-9384-00065B846F21}");
    }

    static class PkgCmdIDList
    {
        /// <summary>
        /// Must match RunMethod's 256 test; 0x100 equals 256.
        /// </summary>
        public const uint AddGalsaZaWebDAVServerImpl = 0x100;
        public const uint AddGalsaZaCalDAVCardDAVServerImpl = 0x101;
    };

    public enum ProjectStatus
    {
        WebDavAlreadyAdded,
        WebDavCanBeAdded,
        WrongProjectType,
        WrongLanguage
    }
}
