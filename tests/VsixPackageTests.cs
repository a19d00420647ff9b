/*
 * Checks the Visual Studio packages of several versions against a fake host. It covers whether
 * their two context-menu commands are enabled for the selected or first project and how project
 * status is classified. It also covers how a command finds its wizard through a machine registry
 * value, and how a per-user registry value triggers a one-time sort of menu entries. Packages are
 * created by reflection and sited on the fake DTE, and their commands are looked up by command set
 * GUID and id.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using EnvDTE;
using Microsoft.VisualStudio.CommandBars;
using Microsoft.VisualStudio.Shell;
using Microsoft.Win32;
using VisualStudioHost;
using Xunit;
using Vsix5_1_3321 = GalsaZa.WebDav.Server.Vsix5_1_3321;

namespace GalsaZa.WebDAV.Server.Tests
{
    public class VsixPackageTests
    {
        /// <summary>
        /// Menu captions given to the fake host; their order here differs from the sorted order the
        /// first-run test expects.
        /// </summary>
        static readonly string[] Captions = { "Add CalDAV/CardDAV Server Implementation 5.1.3321...", "Add WebDAV Server Implementation 5.1.3321...", "Add WebDAV Server Implementation 4.5.3120..." };

        /// <summary>Sites a new package of the type and returns its WebDAV and CalDAV/CardDAV commands.</summary>
        static MenuCommand[] SiteCommands(Type packageType, IHostDte dte)
        {
            // Created by reflection so that one helper serves every package type in the theory.
            var package = (Package)Activator.CreateInstance(packageType);
            package.SetSite(dte);
            // The command set GUID is read by field name from the GuidList type in the package's
            // own assembly.
            Guid commandSet = (Guid)packageType.Assembly.GetTypes().First(t => t.Name == "GuidList").GetField("guidWizardPackage2010Project").GetValue(null);
            var commands = (IMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
            // Returns the commands with ids 0x100 and 0x101, in that order.
            return new[] { 0x100, 0x101 }.Select(id => commands.FindCommand(new CommandID(commandSet, id))).ToArray();
        }

        static bool[] SiteAndQueryStatus(Type packageType, IHostDte dte)
        {
            // Bit 2 of OleStatus is the enabled flag.
            return SiteCommands(packageType, dte).Select(command => (command.OleStatus & 2) != 0).ToArray();
        }

        [Theory]
        [InlineData(typeof(Vsix5_1_3321.VSixPackage5_1_3321))]
        [InlineData(typeof(GalsaZa.WebDav.Server.Vsix4_5_3042.VSixPackage4_5_3042))]
        [InlineData(typeof(GalsaZa.WebDav.Server.Vsix4_5_3120.VSixPackage4_5_3120))]
        [InlineData(typeof(GalsaZa.WebDav.Server.Vsix4_5_3024.VSixPackage4_5_3024))]
        [InlineData(typeof(GalsaZa.WebDav.Server.Vsix5_1_3304.VSixPackage5_1_3304))]
        public void CommandsAreEnabledOnlyForAWebApplication(Type packageType)
        {
            // A project referencing System.Web counts as a web application, so both commands are
            // enabled.
            IHostDte dte = VisualStudio.NewDte("15.0", Captions);
            VisualStudio.AddProject(dte, "/tmp/Web/Web.csproj", new[] { "System", "System.Web" });
            Assert.Equal(new[] { true, true }, SiteAndQueryStatus(packageType, dte));

            dte = VisualStudio.NewDte("15.0", Captions);
            // A plain C# project that references only System leaves both commands disabled.
            VisualStudio.AddProject(dte, "/tmp/Lib/Lib.csproj", new[] { "System" }, VisualStudio.CSharpProject);
            Assert.Equal(new[] { false, false }, SiteAndQueryStatus(packageType, dte));
        }

        [Fact]
        public void WithoutASelectionTheFirstProjectOfTheSolutionCounts()
        {
            IHostDte dte = VisualStudio.NewDte("15.0", Captions);
            VisualStudio.AddProject(dte, "/tmp/Web/Web.csproj", new[] { "System.Web" });
            // An empty ActiveSolutionProjects stands for no selection.
            Fake.MembersOf(dte)["ActiveSolutionProjects"] = new object[0];
            Assert.Equal(new[] { true, true }, SiteAndQueryStatus(typeof(Vsix5_1_3321.VSixPackage5_1_3321), dte));
        }

        [Fact]
        public void ProjectStatusFollowsProjectTypeAndReferences()
        {
            IHostDte dte = VisualStudio.NewDte("15.0", Captions);
            Func<Project, Vsix5_1_3321.ProjectStatus> status = p => Vsix5_1_3321.VSixPackage5_1_3321.GetProjectStatus(p, dte);

            // A reference to System.Web.Mvc alone is enough for a web project.
            Assert.Equal(Vsix5_1_3321.ProjectStatus.WebDavCanBeAdded, status(VisualStudio.AddProject(dte, "/tmp/A/A.csproj", new[] { "System.Web.Mvc" })));
            // A reference to the server assembly marks WebDAV as already added.
            Assert.Equal(Vsix5_1_3321.ProjectStatus.WebDavAlreadyAdded, status(VisualStudio.AddProject(dte, "/tmp/B/B.csproj", new[] { "System.Web", "GalsaZa.WebDAV.Server" })));
            Assert.Equal(Vsix5_1_3321.ProjectStatus.WrongProjectType, status(VisualStudio.AddProject(dte, "/tmp/C/C.csproj", new[] { "System" })));

            string site = TestLayout.NewFolder();
            // A web site project is a folder, and its status depends on what is in its bin folder
            // rather than on references.
            Project webSite = VisualStudio.AddProject(dte, site + "/", new string[0], VisualStudio.WebSite);
            Fake.MembersOf(webSite)["Kind"] = VisualStudio.WebSite;
            Assert.Equal(Vsix5_1_3321.ProjectStatus.WebDavCanBeAdded, status(webSite));
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            // Even an empty DLL file in bin counts as already added, so only the file's presence
            // matters.
            File.WriteAllText(Path.Combine(site, "bin", "GalsaZa.WebDAV.Server.dll"), "");
            Assert.Equal(Vsix5_1_3321.ProjectStatus.WebDavAlreadyAdded, status(webSite));
            Directory.Delete(site, true);
        }

        [Fact]
        public void TheCommandFindsTheWizardThroughTheInstallRecordAndReachesTheLicenceGate()
        {
            // The value named after the package version under this key holds the wizard folder.
            const string record = @"SOFTWARE\GalsaZa\WebDAV Server Engine .NET";
            IHostDte dte = VisualStudio.NewDte("15.0", Captions);
            VisualStudio.AddProject(dte, "/tmp/Web/Web.csproj", new[] { "System.Web" });
            MenuCommand command = SiteCommands(typeof(GalsaZa.WebDav.Server.Vsix4_5_3042.VSixPackage4_5_3042), dte)[0];
            // The value is deleted if present, so the command's lookup fails.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(record))
                key.DeleteValue("4.5.3042", false);

            // With the value missing, exactly one message appears, naming the key and the value.
            Assert.Equal(new[] { "Registry record cannot be found: HKLM\\SOFTWARE\\GalsaZa\\WebDAV Server Engine .NET key: 4.5.3042" + Environment.NewLine + "Please reinstall." },
                Dialogs.Run(command.Invoke));

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(record))
                key.SetValue("4.5.3042", Path.Combine(TestLayout.ProductDir, "VSWizard15"));
            try
            {
                Dialogs.Run(command.Invoke, Dialogs.Click<GalsaZa.WebDAV.Server.Wizard.RegistrationWizard.RegistrationForm>("btnBack"));
            }
            finally
            {
                // Removed in finally so the machine registry is left without the value even if the
                // dialog run throws.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(record))
                    key.DeleteValue("4.5.3042");
            }
        }

        [Fact]
        public void FirstRunSortsTheMenuEntriesOnceAndClearsTheRecord()
        {
            const string key = @"SOFTWARE\GalsaZa\WebDAV Server Engine .NET\5.1.3321";
            // A per-user value named for the host version and set to 1 triggers the one-time sort.
            Registry.CurrentUser.CreateSubKey(key).SetValue("15.0", "1");
            IHostDte dte = VisualStudio.NewDte("15.0", Captions);
            VisualStudio.AddProject(dte, "/tmp/Web/Web.csproj", new[] { "System.Web" });

            // Siting the package performs the sort, and the status result is not used.
            SiteAndQueryStatus(typeof(Vsix5_1_3321.VSixPackage5_1_3321), dte);

            CommandBar menu = ((CommandBars)dte.CommandBars)["Project"];
            // The three entries sit between Add Reference and Properties, sorted by caption, so
            // CalDAV comes first and 4.5.3120 precedes 5.1.3321.
            Assert.Equal(new[] { "Add Reference...", Captions[0], Captions[2], Captions[1], "Properties" },
                menu.Controls.Cast<CommandBarControl>().Select(c => c.Caption).ToArray());
            // The whole version key is deleted after sorting, so the sort runs only once.
            Assert.Null(Registry.CurrentUser.OpenSubKey(key));

            // The entry that sorts last is also the menu's last control.
            Registry.CurrentUser.CreateSubKey(key).SetValue("15.0", "1");
            dte = VisualStudio.NewDte("15.0", Captions);
            VisualStudio.AddProject(dte, "/tmp/Web/Web.csproj", new[] { "System.Web" });
            foreach (string name in new[] { "Project", "Web Project Folder" })
                ((CommandBars)dte.CommandBars)[name].Controls[5].Delete();
            // In this layout sorting must raise no message box and must still clear the record.
            Assert.Empty(Dialogs.Run(() => SiteAndQueryStatus(typeof(Vsix5_1_3321.VSixPackage5_1_3321), dte)));
            Assert.Null(Registry.CurrentUser.OpenSubKey(key));
        }
    }
}
