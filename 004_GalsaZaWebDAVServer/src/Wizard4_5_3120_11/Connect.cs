using EnvDTE;
using EnvDTE80;
using Extensibility;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;
using GalsaZa.WebDAV.Server.Wizard.RegistrationWizard;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Generator;
using Microsoft.VisualStudio.CommandBars;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11
{
    /// <summary>The object for implementing an Add-in.</summary>
    /// <seealso class="IDTExtensibility2">IDTExtensibility2</seealso>
    [ProgId("GalsaZa.WebDAV.Server.Wizard4_5_3120_11")]
    public class Connect : IDTExtensibility2, IDTCommandTarget
    {
        DTE2 applicationObject;
        AddIn addInInstance;

        /// <summary>
        /// Command ids are registered as ProgID + "." + id, so Exec, QueryStatus and DeleteCommand
        /// all rebuild the full name the same way; renaming one breaks lookup of commands already
        /// registered.
        /// </summary>
        const string addWebDAVServerCommandId = "AddGalsaZaWebDAVServerImpl";
        const string addCalDAVCardDAVServerCommandId = "AddGalsaZaCalDAVCardDAVServerImpl";
        const string addWebDAVServerCommandTooltip = "Adds WebDAV support to your website. You will be able to drag-and-drop files using your favorite file manager Microsoft Windows Explorer, Mac OS X Finder, etc...";
        const string addCalDAVCardDAVServerCommandTooltip = "Adds CalDAV/CardDAV support to your website. You will be able to drag-and-drop files using your favorite file manager Microsoft Windows Explorer, Mac OS X Finder, etc...";

        /// <summary>The desired command will be inserted after this command.</summary>
        Guid insertAfterCommandGuid = new Guid("{1496A755-94DE-11D0-8C3F-00C04FC2AAE2}");
        /// <summary>
        /// The new menu item goes after the control whose CommandInfo returns this guid and id
        /// pair; if no control matches, the item goes at index 1.
        /// </summary>
        int insertAfterCommandId = 1130;


        /// <summary>Implements the constructor for the Add-in object. Place your initialization code within this method.</summary>
        public Connect()
        {
        }

        /// <summary>
        /// The caption carries the server version, so each version's item has a different caption
        /// but the same first 15 characters.
        /// </summary>
        private string AddWebDAVServerMenuItemText
        {
            get
            {
                return string.Format("Add WebDAV Server Implementation (v{0})...", LicenseManager.ServerVersion);
            }
        }

        private string AddCalDAVCardDAVServerMenuItemText
        {
            get
            {
                return string.Format("Add CalDAV/CardDAV Server Implementation (v{0})...", LicenseManager.ServerVersion);
            }
        }

        /// <summary>Implements the OnConnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being loaded.</summary>
        /// <param term='application'>Root object of the host application.</param>
        /// <param term='connectMode'>Describes how the Add-in is being loaded.</param>
        /// <param term='addInInst'>Object representing this Add-in.</param>
        /// <seealso class="IDTExtensibility2" />
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            try
            {
                applicationObject = (DTE2)application;
                addInInstance = (AddIn)addInInst;
                // During UI setup only the fields are stored; the commands are added on a normal
                // load.
                if (connectMode == ext_ConnectMode.ext_cm_UISetup)
                {
                    return;
                }

                CommandBars commandBars = (CommandBars)applicationObject.CommandBars;
                Commands2 commands = (Commands2)applicationObject.Commands;
                AddMenuCommand(commandBars, commands, addWebDAVServerCommandId, AddWebDAVServerMenuItemText, addWebDAVServerCommandTooltip);
                AddMenuCommand(commandBars, commands, addCalDAVCardDAVServerCommandId, AddCalDAVCardDAVServerMenuItemText, addCalDAVCardDAVServerCommandTooltip);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), WizardForm.FormHeader);
            }
        }

        /// <summary>Adds a Command to the Visual Studio Command Bar.</summary>
        /// <param term='commandBars'>The commandbar for adding the menu to.</param>
        /// <param term='commands'>The commands for adding the menu to.</param>
        /// <param term='commandId'>The Command ID for Menu Command Item.</param>
        /// <param term='menuText'>Display text of Menu Command Item.</param>
        /// <param term='menuDescription'>Description when mouse over the Menu Command Item.</param>
        private void AddMenuCommand(CommandBars commandBars, Commands2 commands, string commandId, string menuText, string menuDescription)
        {
            // Commands.Item throws when the name is unknown, so the exception is swallowed and
            // null means the command still has to be created.
            Command command = null;
            try
            {
                command = commands.Item(addInInstance.ProgID + "." + commandId, -1);
            }
            catch
            {
            }
            // The command and its menu items are only created when no command by this name exists,
            // so repeated loads do not add duplicate controls.
            if (command == null)
            {
                object[] contextGuids = new object[] { };
                command = commands.AddNamedCommand2(addInInstance, commandId, menuText, menuDescription, false, 1, ref contextGuids,
                    (int)vsCommandStatus.vsCommandStatusSupported + (int)vsCommandStatus.vsCommandStatusEnabled, (int)vsCommandStyle.vsCommandStylePictAndText,
                    vsCommandControlType.vsCommandControlTypeButton);

                AddMenuItem(commandBars, "Project", command, menuText);
                // A missing command bar name throws ArgumentException; the "Project" bar is
                // required, while "Web Project Folder" is optional.
                try
                {
                    AddMenuItem(commandBars, "Web Project Folder", command, menuText);
                }
                catch (ArgumentException)
                {
                }
            }
        }

        /// <summary>Adds a Command to the Visual Studio Command Bar.</summary>
        /// <param term='commandBars'>The commandbar for adding the menu to.</param>
        /// <param term='commandBarName'>Name of the command bar to add the control to.</param>
        /// <param term='command'>The command to add a control for.</param>
        /// <param term='menuText'>Display text of Menu Command Item.</param>
        private void AddMenuItem(CommandBars commandBars, string commandBarName, Command command, string menuText)
        {
            CommandBar menuCommandBar = commandBars[commandBarName];
            Commands2 commands = (Commands2)applicationObject.Commands;
            int newIndex = 1;

            // CommandBar controls are 1-based.
            for (int i = 1; i <= menuCommandBar.Controls.Count; ++i)
            {
                string guid; int id;
                commands.CommandInfo(menuCommandBar.Controls[i], out guid, out id);
                if (id == insertAfterCommandId && new Guid(guid) == insertAfterCommandGuid)
                {
                    // This skips past the anchor and every following control whose caption shares
                    // the first 15 characters of menuText, such as the other command's item or an
                    // item from another version, so the new item lands after them all. menuText
                    // must be at least 15 characters long, and a matching run that reaches the end
                    // of the bar throws.
                    while (menuCommandBar.Controls[++i].Caption.StartsWith(menuText.Substring(0, 15)))
                    {
                    }

                    // For example, if the anchor is at 5 and one sibling item is at 6, the loop
                    // stops on the control at 7, and the new item is inserted at 7.
                    newIndex = menuCommandBar.Controls[i].Index;
                    break;
                }
            }

            command.AddControl(menuCommandBar, newIndex);
        }

        /// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface. Receives notification that the host application has completed loading.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class="IDTExtensibility2" />
        public void OnStartupComplete(ref Array custom) { }


        /// <summary>Implements the OnDisconnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being unloaded.</summary>
        /// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class="IDTExtensibility2" />
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            // Commands are deleted only on host shutdown or when the user unloads the add-in, so
            // they are created again on the next OnConnection.
            switch (disconnectMode)
            {
                case ext_DisconnectMode.ext_dm_HostShutdown:
                case ext_DisconnectMode.ext_dm_UserClosed:
                    DeleteCommand(addWebDAVServerCommandId);
                    DeleteCommand(addCalDAVCardDAVServerCommandId);
                    break;
            }
        }

        private void DeleteCommand(string commandId)
        {
            Command command = applicationObject.Commands.Item(addInInstance.ProgID + "." + commandId, -1);
            if (command != null)
            {
                command.Delete();
            }
        }

        /// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface. Receives notification when the collection of Add-ins has changed.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class="IDTExtensibility2" />
        public void OnAddInsUpdate(ref Array custom) { }

        /// <summary>Implements the OnBeginShutdown method of the IDTExtensibility2 interface. Receives notification that the host application is being unloaded.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class="IDTExtensibility2" />
        public void OnBeginShutdown(ref Array custom) { }

        /// <summary>Implements the Exec method of the IDTCommandTarget interface. This is called when the command is invoked.</summary>
        /// <param term='commandName'>The name of the command to execute.</param>
        /// <param term='executeOption'>Describes how the command should be run.</param>
        /// <param term='varIn'>Parameters passed from the caller to the command handler.</param>
        /// <param term='varOut'>Parameters passed from the command handler to the caller.</param>
        /// <param term='handled'>Informs the caller if the command was handled or not.</param>
        /// <seealso class="Exec" />
        public void Exec(string cmdName, vsCommandExecOption executeOption, ref object VariantIn, ref object variantOut, ref bool handled)
        {
            try
            {
                handled = false;
                // Names starting with "VSIX" come from RunVsix, which lets the same code handle
                // both the add-in and the VSIX entry points.
                if (executeOption == vsCommandExecOption.vsCommandExecOptionDoDefault &&
                    (cmdName.StartsWith("VSIX") || cmdName == addInInstance.ProgID + "." + addWebDAVServerCommandId ||
                     cmdName == addInInstance.ProgID + "." + addCalDAVCardDAVServerCommandId))
                {
                    // The command counts as handled even if it ends early because there is no
                    // project or no license.
                    handled = true;

                    Project project = getActiveProject();
                    if (project == null)
                    {
                        return;
                    }

                    string license = LicenseManager.GetLicense(false);
                    if (license == null)
                    {
                        return;
                    }

                    // Any name that does not contain the WebDAV id, including a VSIX call with the
                    // CalDAV id, opens the CalDAV/CardDAV wizard.
                    WizardForm wizardForm = new WizardForm(cmdName.IndexOf(addWebDAVServerCommandId) != -1 ?
                            WizardType.WebDAVServer : WizardType.CalDAVCardDAVServer);
                    wizardForm.ProjectFile = project.GetFullPath();
                    wizardForm.Generator = new AddToExistingProjectGenerator(project, license);
                    wizardForm.Project = project;

                    // This is an ordinal string comparison, which works for single-digit framework
                    // versions such as "3.5", "4.0" or "4.5".
                    if (string.Compare(wizardForm.Generator.Params.TargetFramework, "3.5") < 0)
                    {
                        MessageBox.Show("Only framework 3.5 and above is supported", WizardForm.FormHeader);
                        return;
                    }

                    SetCorrectDotNetVersionBinFolder(wizardForm.Generator.Params);
                    wizardForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }


        internal static void SetCorrectDotNetVersionBinFolder(ProcessingParams param)
        {
            // The first three characters of TargetFramework (for example "4.5.1" becomes "4.5")
            // select the "\.Net x.y" library folder. If that folder's file does not exist, the
            // path falls back to the ".Net 4.5" folder. Paths must contain ".Net 4.0" for either
            // replacement to take effect.
            string webDAVPath = param.PathToGalsaZaWebDavDll.Replace(".Net 4.0", ".Net " + param.TargetFramework.Substring(0, 3));
            if (System.IO.File.Exists(webDAVPath))
                param.PathToGalsaZaWebDavDll = webDAVPath;
            else param.PathToGalsaZaWebDavDll = param.PathToGalsaZaWebDavDll.Replace(".Net 4.0", ".Net 4.5");

            string collabPath = param.PathToGalsaZaCollabDll.Replace(".Net 4.0", ".Net " + param.TargetFramework.Substring(0, 3));
            if (System.IO.File.Exists(collabPath))
                param.PathToGalsaZaCollabDll = collabPath;
            else param.PathToGalsaZaCollabDll = param.PathToGalsaZaCollabDll.Replace(".Net 4.0", ".Net 4.5");
        }

        /// <summary>Implements the QueryStatus method of the IDTCommandTarget interface. This is called when the command's availability is updated.</summary>
        /// <param term='commandName'>The name of the command to determine state for.</param>
        /// <param term='neededText'>Text that is needed for the command.</param>
        /// <param term='status'>The state of the command in the user interface.</param>
        /// <param term='commandText'>Text requested by the neededText parameter.</param>
        /// <seealso class="Exec" />
        public void QueryStatus(string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText)
        {
            if (neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
            {
                if (commandName == addInInstance.ProgID + "." + addWebDAVServerCommandId ||
                    commandName == addInInstance.ProgID + "." + addCalDAVCardDAVServerCommandId)
                {
                    // The command starts out unsupported so that it stays hidden unless the active
                    // project is a web project.
                    status = vsCommandStatus.vsCommandStatusUnsupported;

                    Project project = getActiveProject();
                    if (project == null)
                    {
                        return;
                    }

                    List<Guid> projectTypeGuids = project.GetProjectTypeGuids();

                    // A project counts as web if it is a Web Site, or if it is a C# project that
                    // is also a Web Application or an MVC 2 project.
                    bool visible = projectTypeGuids.Contains(EnvDTEProjectType.WebSite) ||
                                   (projectTypeGuids.Contains(EnvDTEProjectType.CSharp) &&
                                    (projectTypeGuids.Contains(EnvDTEProjectType.WebApplication) ||
                                     projectTypeGuids.Contains(EnvDTEProjectType.Mvc2)));

                    if (visible)
                    {
                        status = vsCommandStatus.vsCommandStatusSupported;
                        // For a web project that already has WebDAV added, the item is still shown
                        // but disabled.
                        if (!AddToExistingProjectGenerator.IsWebDavAlreadyAdded(project))
                            status |= vsCommandStatus.vsCommandStatusEnabled;
                    }
                }
            }
        }

        private Project getActiveProject()
        {
            // Only the first selected project in Solution Explorer is used; with no selection this
            // returns null.
            return applicationObject == null || applicationObject.ActiveSolutionProjects == null || ((object[])applicationObject.ActiveSolutionProjects).Length < 1 ? null : 
                ((object[])applicationObject.ActiveSolutionProjects)[0] as Project;
        }

        /// <summary>
        /// Entry point for a VSIX host: it supplies the DTE instead of OnConnection. addInInstance
        /// is not set here, so Exec reads its ProgID only when the name does not start with "VSIX".
        /// </summary>
        public void RunVsix(DTE2 application, string commandId)
        {
            object inObj = null;
            object outObj = null;
            bool handled = false;
            applicationObject = application;
            this.Exec("VSIX" + commandId, vsCommandExecOption.vsCommandExecOptionDoDefault, ref inObj, ref outObj, ref  handled);
        }
    }
}
