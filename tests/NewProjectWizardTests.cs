/*
 * Drives the new-project wizard form end to end against a fake Visual Studio host and checks what
 * lands on disk and in the fake solution. Each wizard test builds a fake host, gives a WizardForm
 * a NewProjectGenerator, and lets Dialogs.Run answer the modal form page by page. Dialogs.Run also
 * collects the message texts the form raised, which serve only as failure text. The last two tests
 * exercise feature pages and layout directly, without the form.
 */
using System.IO;
using System.Linq;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Generator;
using VisualStudioHost;
using Xunit;

namespace GalsaZa.WebDAV.Server.Tests
{
    /// <summary>
    /// The new-project wizard behind the licence gate: what WebDavWizard.Execute builds once it has
    /// a licence, run as a user clicks through it.
    /// </summary>
    public class NewProjectWizardTests : OutputFolderTest
    {
        [Fact]
        public void WizardGeneratesAWebProjectAndAddsItToTheSolution()
        {
            // A fake host reporting version 12.0; the same object is read back at the end to check
            // the solution and the project added to it.
            IHostDte dte = VisualStudio.NewDte("12.0");
            // The new project's folder sits beside Other under the Sln folder, matching the
            // solution path set next.
            string projectDir = Path.Combine(output, "Sln", "WebDav1");
            // An open solution that holds another project.
            Fake.MembersOf(dte.Solution)["FullName"] = Path.Combine(output, "Sln", "Sln.sln");
            // An existing project is added first, so the generated project becomes the second one,
            // which is why the assertions read Projects.Item(2).
            VisualStudio.AddProject(dte, Path.Combine(output, "Sln", "Other", "Other.csproj"), new[] { "System.Web" });
            var form = new WizardForm(WizardType.WebDAVServer);
            form.ProjectFile = Path.Combine(projectDir, "WebDav1.csproj");
            // The licence text is passed raw here; the Web.config assertion below expects it
            // XML-escaped as &lt;License/&gt;.
            form.Generator = new NewProjectGenerator(dte, "WebDav1", projectDir, "Sln", "4.5", "<License/>", false, false);
            // Applied to the generator's Params before the form is shown, so every page and the
            // generation step see the adjusted values.
            Connect.SetCorrectDotNetVersionBinFolder(form.Generator.Params);

            // ThroughWizard with 4 pages the form forward and clicks rbStoreInDataBase on its way;
            // the returned messages are used only to explain a failed result check.
            var messages = Dialogs.Run(() => form.ShowDialog(),
                Dialogs.ThroughWizard<WizardForm>(4, Dialogs.Click<WizardForm>("rbStoreInDataBase")));

            Assert.True(EnvDTE.wizardResult.wizardResultSuccess == form.Result, string.Join(" | ", messages));
            // The database radio button maps to MsSql storage, and with it the generator writes
            // the SQL script checked next.
            Assert.Equal(StorageType.MsSql, form.Generator.Params.Storage);
            Assert.True(File.Exists(Path.Combine(projectDir, "App_Data", "WebDav", "DB", "WebDav.sql")));
            string project = File.ReadAllText(Path.Combine(projectDir, "WebDav1.csproj"));
            // The generated project keeps the VSToolsPath property, and its import of
            // Microsoft.WebApplication.targets is switched off by Condition="false".
            Assert.Contains("<VSToolsPath Condition=", project);
            Assert.Contains("Microsoft.WebApplication.targets\" Condition=\"false\" />", project);
            Assert.Contains("<add key=\"License\" value=\"&lt;License/&gt;\" />", File.ReadAllText(Path.Combine(projectDir, "Web.config")));
            // The solution keeps its existing path, so the project was added to it rather than to
            // a new solution.
            Assert.Equal(Path.Combine(output, "Sln", "Sln.sln"), dte.Solution.FullName);
            Assert.Equal(form.ProjectFile, dte.Solution.Projects.Item(2).FullName);
            Assert.Equal(1, dte.Solution.Projects.Item(2).Properties.Item("WebApplication.DebugStartAction").Value);
            // OpenedFiles is the fake's record of opened documents; exactly one must be opened
            // after generation, the new Web.config.
            Assert.Equal(Path.Combine(projectDir, "Web.config"), ((System.Collections.Generic.List<string>)Fake.MembersOf(dte)["OpenedFiles"]).Single());
        }

        [Fact]
        public void CalDavListenerWizardGeneratesAConsoleProjectWithoutTheHostingProcess()
        {
            IHostDte dte = VisualStudio.NewDte("12.0");
            string projectDir = Path.Combine(output, "CalDav1");
            // The solution is not saved yet, so the project goes into the solution file itself.
            Fake.MembersOf(dte.Solution)["AddFromFile"] = Fake.Call(args => { throw new System.Runtime.InteropServices.COMException("The solution is not saved."); });
            // The fake SaveAs writes a minimal Global/EndGlobal solution file and records its path
            // as FullName, so the later read of dte.Solution.FullName finds a file holding the
            // project entry.
            Fake.MembersOf(dte.Solution)["SaveAs"] = Fake.Call(args => { File.WriteAllText((string)args[0], "Global\r\nEndGlobal\r\n"); return Fake.MembersOf(dte.Solution)["FullName"] = args[0]; });
            var form = new WizardForm(WizardType.CalDAVCardDAVServer);
            form.ProjectFile = Path.Combine(projectDir, "CalDav1.csproj");
            // The solution name is empty here, and the assertions expect a solution named
            // WebDavSolution1.sln inside the project folder.
            form.Generator = new NewProjectGenerator(dte, "CalDav1", projectDir, "", "4.5", "<License/>", true, true);

            // No clicks beyond paging, so the page defaults decide the generated console project.
            var messages = Dialogs.Run(() => form.ShowDialog(), Dialogs.ThroughWizard<WizardForm>(4));

            Assert.True(EnvDTE.wizardResult.wizardResultSuccess == form.Result, string.Join(" | ", messages));
            // A console listener project is expected to turn off the Visual Studio hosting
            // process.
            Assert.Contains("<UseVSHostingProcess>false</UseVSHostingProcess>", File.ReadAllText(form.ProjectFile));
            Assert.Contains("listener.Start();", File.ReadAllText(Path.Combine(projectDir, "Program.cs")));
            string settings = File.ReadAllText(Path.Combine(projectDir, "App.config"));
            Assert.Contains("<add key=\"CalDav\" value=\"True\" />", settings);
            Assert.Contains("<add key=\"ACL\" value=\"True\" />", settings);
            Assert.Equal(Path.Combine(projectDir, "WebDavSolution1.sln"), dte.Solution.FullName);
            Assert.Contains("Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"CalDav1\"", File.ReadAllText(dte.Solution.FullName));
            // Unlike the web project, nothing is opened in the editor after generation.
            Assert.Empty((System.Collections.Generic.List<string>)Fake.MembersOf(dte)["OpenedFiles"]);
        }

        [Fact]
        public void FeaturePagesStoreNoChoiceTheyDisable()
        {
            // FileSystem storage with Class2 set is the state in which the feature pages first
            // offer their options.
            var prms = new ProcessingParams { Storage = StorageType.FileSystem, Class2 = true };
            var features = new Step2Control(prms, null);
            features.Entering();
            ((System.Windows.Forms.CheckBox)features.Controls.Find("ckBoxAcl", true)[0]).Checked = true;
            // ACL is checked and saved while the page still allows it.
            features.SetSettings();
            // With a URL prefix the page disables ACL; after entering and saving again the stored
            // value must be false, not the box's last checked state.
            prms.DavUrlPrefix = "DAV";
            features.Entering();
            features.SetSettings();
            Assert.False(prms.ACL);

            var deltaV = new DeltaVOptionsControl(prms, null);
            deltaV.Entering();
            ((System.Windows.Forms.RadioButton)deltaV.Controls.Find("rbCheckOutIfLocked", true)[0]).Checked = true;
            // Clearing Class2 disables the check-out-if-locked choice, so saving after re-entry
            // must fall back to CheckOutUpdateCheckinIfNotLocked.
            prms.Class2 = false;
            deltaV.Entering();
            deltaV.SetSettings();
            Assert.Equal(AutoVersionMode.CheckOutUpdateCheckinIfNotLocked, prms.AutoVersionMode);
        }

        [Fact]
        public void AuthenticationTextWrapsOnANarrowButton()
        {
            // Builds the authentication page and lays out rbBasic at width 60; the test passes
            // when its caption wraps instead of being cut off.
            Assert.True(Dialogs.PaintsAtWidth(() => new Step4Control(new ProcessingParams(), null), "rbBasic", 60));
        }
    }
}
