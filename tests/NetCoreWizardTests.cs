/*
 * Builds the .NET Core new-project wizard with a generator made for project Dav7 under a solution
 * folder, using a licence string. It clicks through choosing database storage, then checks the
 * chosen params, the generated files and the solution the DTE ends up holding. A second test
 * checks that the rbBasic radio button of the second page paints at a narrow width within the time
 * Dialogs.PaintsAtWidth allows.
 */
using System.IO;
using GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11;
using VisualStudioHost;
using Xunit;
using NetCoreGenerator = GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Generator.NewProjectGenerator;
using NetCoreWizardForm = GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms.WizardForm;

namespace GalsaZa.WebDAV.Server.Tests
{
    /// <summary>
    /// The .NET Core new-project wizard behind the licence gate: what its WebDavWizard.Execute builds
    /// once it has a licence, run as a user clicks through it.
    /// </summary>
    public class NetCoreWizardTests : OutputFolderTest
    {
        [Fact]
        public void WizardGeneratesANetCoreProjectAndAddsItToANewSolution()
        {
            IHostDte dte = VisualStudio.NewDte("15.0");
            string projectDir = Path.Combine(output, "Sln", "Dav7");
            var form = new NetCoreWizardForm(WizardType.WebDAVServer);
            form.ProjectFile = Path.Combine(projectDir, "Dav7.csproj");
            form.Generator = new NetCoreGenerator(dte, "Dav7", projectDir, "", "4.6", "<License/>");

            // The script selects database storage, clicks Next twice, then clicks Close once the
            // wizard is done.
            var messages = Dialogs.Run(() => form.ShowDialog(),
                Dialogs.ThroughWizard<NetCoreWizardForm>(2, Dialogs.Click<NetCoreWizardForm>("rbStoreInDataBase")));

            Assert.True(EnvDTE.wizardResult.wizardResultSuccess == form.Result, string.Join(" | ", messages));
            Assert.Equal(StorageType.Db, form.Generator.Params.Storage);
            // Authentication is left at None, which is why no Authentication folder is expected.
            Assert.Equal(AuthenticationType.None, form.Generator.Params.AuthenticationType);
            Assert.Contains("namespace Dav7\r\n", File.ReadAllText(Path.Combine(projectDir, "Program.cs")));
            Assert.False(Directory.Exists(Path.Combine(projectDir, "Authentication")));
            Assert.Contains("\"License\": \"<License/>\",", File.ReadAllText(Path.Combine(projectDir, "appsettings.webdav.json")));
            // The solution file is created in the project folder itself, not in its parent Sln
            // folder.
            Assert.Equal(Path.Combine(projectDir, "NetCoreWebDavApplication97.sln"), dte.Solution.FullName);
            // The generated project must be the solution's first project; Item counts from 1.
            Assert.Equal(form.ProjectFile, dte.Solution.Projects.Item(1).FullName);
        }

        [Fact]
        public void AuthenticationTextWrapsOnANarrowButton()
        {
            // The page gets fresh params and a null second argument, and only its rbBasic control
            // is painted, 60 pixels wide.
            Assert.True(Dialogs.PaintsAtWidth(() => new GalsaZa.WebDAV.Server.NetCoreWizard5_1_3321_15NetCoreWizard.Forms.Step2Control(new ProcessingParams(), null), "rbBasic", 60));
        }
    }
}
