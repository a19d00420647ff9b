/*
 * Drives the add-in the way Visual Studio does, through OnConnection, QueryStatus, Exec and
 * OnDisconnection, against a DTE made by the test host. It then runs the add-to-existing-project
 * wizard directly, building the form and its generator by hand with a licence string. Each wizard
 * test makes a fresh web application folder holding a known Web.config and clicks through the same
 * pages with Dialogs.Run. It then checks either the generated code, Web.config edits, references
 * and start page, or that a failure left the folder and Web.config as they were. Message box texts
 * that Dialogs.Run records serve as assertion messages, or as proof that the failure path ran.
 */
using System;
using System.IO;
using System.Linq;
using EnvDTE;
using Extensibility;
using GalsaZa.WebDAV.Server.Wizard.RegistrationWizard;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Generator;
using Microsoft.VisualStudio.CommandBars;
using VisualStudioHost;
using Xunit;

namespace GalsaZa.WebDAV.Server.Tests
{
    /// <summary>
    /// The add-in as Visual Studio drives it, and the add-to-existing-project wizard behind the
    /// licence gate, as Exec builds it once it has a licence.
    /// </summary>
    public class AddInTests : OutputFolderTest
    {
        const string ProgId = "GalsaZa.WebDAV.Server.Wizard4_5_3120_11";
        /// <summary>
        /// The full command name is the ProgId, a dot and the command's short name. QueryStatus and
        /// Exec receive this name, and Commands.Item looks it up.
        /// </summary>
        const string WebDavCommand = ProgId + ".AddGalsaZaWebDAVServerImpl";
        /// <summary>
        /// The wizard tests check that the "Own" entry survives the wizard's edits. The rollback
        /// tests compare the file with this exact text.
        /// </summary>
        const string OriginalWebConfig = "<configuration><appSettings><add key=\"Own\" value=\"1\" /></appSettings></configuration>";

        Project NewWebApplication(IHostDte dte, params string[] references)
        {
            // The folder takes the number of subfolders already in output, so calls within one
            // test never collide. With no subfolders yet, the first call makes WebApp0 and the
            // next WebApp1.
            string dir = Path.Combine(output, "WebApp" + Directory.GetDirectories(output).Length);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Web.config"), OriginalWebConfig);
            // The project file is only an empty Project element; the references come from the
            // arguments handed to AddProject.
            File.WriteAllText(Path.Combine(dir, "WebApp.csproj"), "<Project />");
            return VisualStudio.AddProject(dte, Path.Combine(dir, "WebApp.csproj"), references);
        }

        static vsCommandStatus QueryStatus(Connect connect)
        {
            // Status starts at 0, so any flag the add-in does not set stays clear. No text is
            // asked for, so text is ignored.
            vsCommandStatus status = 0;
            object text = null;
            connect.QueryStatus(WebDavCommand, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
            return status;
        }

        [Fact]
        public void AddInAddsItsCommandsEnablesThemForWebApplicationsAndRunsBehindTheLicenceGate()
        {
            IHostDte dte = VisualStudio.NewDte("12.0");
            var connect = new Connect();
            // An empty array, passed by reference as OnConnection and OnDisconnection take it.
            Array custom = new object[0];
            connect.OnConnection(dte, ext_ConnectMode.ext_cm_AfterStartup, VisualStudio.NewAddIn(ProgId), ref custom);

            // The add-in's two commands are expected in this order, placed between the menu's own
            // "Add Reference..." and "Properties" entries.
            string[] captions = ((CommandBars)dte.CommandBars)["Web Project Folder"].Controls.Cast<CommandBarControl>().Select(c => c.Caption).ToArray();
            Assert.Equal(new[] { "Add Reference...", "Add CalDAV/CardDAV Server Implementation (v5.1.3321)...", "Add WebDAV Server Implementation (v5.1.3321)...", "Properties" }, captions);

            // Each status check follows the project added just before it. A System.Web project
            // gets the command enabled, one that already references the server library gets it
            // supported but disabled, and a plain C# library gets it unsupported.
            NewWebApplication(dte, "System.Web");
            Assert.Equal(vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled, QueryStatus(connect));
            NewWebApplication(dte, "System.Web", "GalsaZa.WebDAV.Server");
            Assert.Equal(vsCommandStatus.vsCommandStatusSupported, QueryStatus(connect));
            VisualStudio.AddProject(dte, Path.Combine(output, "Lib.csproj"), new string[0], VisualStudio.CSharpProject);
            Assert.Equal(vsCommandStatus.vsCommandStatusUnsupported, QueryStatus(connect));

            bool handled = false;
            object input = null, result = null;
            // No licence is stored, so Exec opens the registration form. Clicking btnBack there
            // ends it without a licence, yet Exec still reports the command handled.
            Dialogs.Run(() => connect.Exec(WebDavCommand, vsCommandExecOption.vsCommandExecOptionDoDefault, ref input, ref result, ref handled),
                Dialogs.Click<RegistrationForm>("btnBack"));
            Assert.True(handled);

            connect.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
            // After disconnection the command is gone, so looking it up throws ArgumentException.
            Assert.Throws<ArgumentException>(() => dte.Commands.Item(WebDavCommand, -1));
        }

        WizardForm NewWizard(Project project)
        {
            var form = new WizardForm(WizardType.WebDAVServer);
            form.ProjectFile = project.GetFullPath();
            // The generator gets a licence string directly, so the wizard runs without the
            // registration form.
            form.Generator = new AddToExistingProjectGenerator(project, "<License/>");
            form.Project = project;
            Connect.SetCorrectDotNetVersionBinFolder(form.Generator.Params);
            return form;
        }

        static System.Collections.Generic.List<string> ClickThrough(WizardForm form)
        {
            // The first step types "DAV" into the HTTP path field and clicks Next, and the second
            // selects database storage. After that come five Next clicks and Close. If a step is
            // never reached, Run throws.
            return Dialogs.Run(() => form.ShowDialog(), Dialogs.ThroughWizard<WizardForm>(5,
                Dialogs.Click<WizardForm>("btnNext", "tbWebDavServerHttpPath", "DAV"),
                Dialogs.Click<WizardForm>("rbStoreInDataBase")));
        }

        [Fact]
        public void WizardAddsTheServerToAnExistingWebApplication()
        {
            IHostDte dte = VisualStudio.NewDte("12.0");
            Project project = NewWebApplication(dte, "System.Web");
            string dir = Path.GetDirectoryName(project.FullName);
            WizardForm form = NewWizard(project);

            var messages = ClickThrough(form);

            // The recorded message box texts become the failure message, so a failed run shows
            // what the wizard reported.
            Assert.True(EnvDTE.wizardResult.wizardResultSuccess == form.Result, string.Join(" | ", messages));
            Assert.True(File.Exists(Path.Combine(dir, "WebDAVServerImpl", "DavHandler.cs")));
            string webConfig = File.ReadAllText(Path.Combine(dir, "Web.config"));
            Assert.Contains("<add key=\"Own\" value=\"1\" />", webConfig);
            // The handler path comes from the "DAV" typed into the HTTP path field on the first
            // page.
            Assert.Contains("path=\"DAV/*\"", webConfig);
            var references = ((VSLangProj.VSProject)project.Object).References.Cast<VSLangProj.Reference>().Select(r => r.Name).ToArray();
            Assert.Contains("GalsaZa.WebDAV.Server", references);
            Assert.Contains(Path.Combine(dir, "WebDAVServerImpl"), (System.Collections.Generic.List<string>)Fake.MembersOf(project.ProjectItems)["Added"]);
            // The start page is set to the same path that was typed into the wizard.
            Assert.Equal("DAV", project.Properties.Item("WebApplication.StartPageUrl").Value);
        }

        [Fact]
        public void AFailureRollsBackTheGeneratedCodeAndTheChangedWebConfig()
        {
            IHostDte dte = VisualStudio.NewDte("12.0");
            Project project = NewWebApplication(dte, "System.Web");
            string dir = Path.GetDirectoryName(project.FullName);
            // Saving the project is made to throw. The wizard must then report the exception text,
            // return BackOut, remove the generated folder and restore Web.config.
            Fake.MembersOf(project)["SaveAs"] = Fake.Call(args => { throw new IOException("The project file cannot be saved."); });
            WizardForm form = NewWizard(project);

            var messages = ClickThrough(form);

            Assert.Equal(EnvDTE.wizardResult.wizardResultBackOut, form.Result);
            Assert.Contains(messages, m => m.Contains("The project file cannot be saved."));
            Assert.False(Directory.Exists(Path.Combine(dir, "WebDAVServerImpl")));
            Assert.Equal(OriginalWebConfig, File.ReadAllText(Path.Combine(dir, "Web.config")));
        }

        [Fact]
        public void ARefusedReadOnlyProjectFileStopsTheWizardBeforeAnyChange()
        {
            IHostDte dte = VisualStudio.NewDte("12.0");
            Project project = NewWebApplication(dte, "System.Web");
            string dir = Path.GetDirectoryName(project.FullName);
            // A read-only project file makes the wizard ask about it. Dialogs.Run closes that box
            // without a choice, and the test expects nothing to change as a result.
            File.SetAttributes(project.FullName, FileAttributes.ReadOnly);
            WizardForm form = NewWizard(project);

            var messages = ClickThrough(form);

            Assert.Contains(messages, m => m.Contains("marked as read-only"));
            Assert.False(Directory.Exists(Path.Combine(dir, "WebDAVServerImpl")));
            Assert.Equal(OriginalWebConfig, File.ReadAllText(Path.Combine(dir, "Web.config")));
        }

        [Fact]
        public void AnOwinProjectWithoutItsStartupFilesStillGetsTheServer()
        {
            IHostDte dte = VisualStudio.NewDte("12.0");
            // The project references Microsoft.Owin, but its folder holds only Web.config and the
            // project file.
            WizardForm form = NewWizard(NewWebApplication(dte, "System.Web", "Microsoft.Owin"));

            var messages = ClickThrough(form);

            Assert.True(EnvDTE.wizardResult.wizardResultSuccess == form.Result, string.Join(" | ", messages));
        }

        [Fact]
        public void DisabledAuthenticationOptionsAreNotApplied()
        {
            var prms = new GalsaZa.WebDav.Server.SampleGenerator4_5_3120.ProcessingParams { ACL = true, ProjectRootFolder = output };
            var page = new AuthModeStepForExistingProject(prms, WizardType.WebDAVServer, null);
            ((System.Windows.Forms.RadioButton)page.Controls.Find("rbFormsCookies", true)[0]).Checked = true;
            page.SetSettings();
            Assert.Equal(GalsaZa.WebDav.Server.SampleGenerator4_5_3120.AuthenticationType.FormsCookies, prms.AuthenticationType);
        }
    }
}
