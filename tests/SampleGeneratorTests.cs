/*
 * Runs the template processor directly on the model folder from the install layout and inspects
 * the files it generates. A shared parameter builder fixes Windows authentication, a log path, a
 * licence string that needs XML escaping and a project name containing a space. Each test varies
 * hosting, storage and project-file options from there. The cases are a web application followed
 * by a listener, code added to an existing site with its Web.config merged, and a failing template
 * that is then rolled back.
 */
using System;
using System.IO;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;
using Xunit;

namespace GalsaZa.WebDAV.Server.Tests
{
    public class SampleGeneratorTests : OutputFolderTest
    {
        /// <summary>
        /// Every test starts from these values; the space in "Dav Web" exercises the namespace form
        /// Dav_Web, and the quoted licence exercises attribute escaping.
        /// </summary>
        ProcessingParams Params(HostingEnvironment hosting, StorageType storage)
        {
            return new ProcessingParams
            {
                SampleModelPath = Path.Combine(TestLayout.ProductDir, "VSWizardSampleModel"),
                ProjectName = "Dav Web",
                OutputDir = output,
                ProjectRootFolder = output,
                Hosting = hosting,
                Storage = storage,
                GenerateStorage = true,
                AuthenticationType = AuthenticationType.Windows,
                License = "<License id=\"7\"/>",
                SqlConnectionString = "Server=(localdb)",
                TargetFramework = "4.5",
                LogPath = "App_Data\\WebDav\\Logs",
            };
        }

        [Fact]
        public void GeneratesWebApplicationAndListenerProjects()
        {
            var web = Params(HostingEnvironment.IISApplicationHandler, StorageType.FileSystem);
            web.DASL = true;
            web.PopulateWithSampleData = true;
            // ProcessTemplate returns true on success; the same output folder is reused for the
            // listener run once it has been cleared.
            Assert.True(new TemplateProcessor().ProcessTemplate(web));

            Assert.Contains("<ProjectTypeGuids>", Read("Dav Web.csproj"));
            Assert.Contains("<RootNamespace>Dav_Web</RootNamespace>", Read("Dav Web.csproj"));
            string config = Read("Web.config");
            // The licence's quotes and angle brackets must all be escaped inside the attribute
            // value.
            Assert.Contains("<add key=\"License\" value=\"&lt;License id=&quot;7&quot;/&gt;\" />", config);
            Assert.Contains("<add key=\"DASL\" value=\"True\" />", config);
            Assert.Contains("<add key=\"ACL\" value=\"False\" />", config);
            Assert.Contains("<authentication mode=\"Windows\" />", config);
            Assert.Contains("type=\"Dav_Web.DavHandler\"", config);
            // The output must keep no text starting with <!--! from the template, and
            // DavContext.cs below no //$.
            Assert.DoesNotContain("<!--!", config);
            Assert.Contains("namespace Dav_Web\r\n", Read("DavHandler.cs"));
            Assert.Contains("const string Storage = \"FileSystem\"", Read("DavContext.cs"));
            Assert.DoesNotContain("//$", Read("DavContext.cs"));
            // RepositoryPath is read back from the parameters after generation, and the sample
            // data must be in that folder.
            Assert.True(File.Exists(Path.Combine(web.RepositoryPath, "General", "Readme.txt")));
            // A web application gets no Program.cs; only the listener does.
            Assert.False(File.Exists(Path.Combine(output, "Program.cs")));

            // Cleared so that the listener run can be shown to produce no Web.config.
            Directory.Delete(output, true);
            var listener = Params(HostingEnvironment.Listener, StorageType.FileSystem);
            listener.AuthenticationType = AuthenticationType.Digest;
            Assert.True(new TemplateProcessor().ProcessTemplate(listener));
            Assert.Contains("<OutputType>Exe</OutputType>", Read("Dav Web.csproj"));
            // Digest authentication appears as the listener's scheme set just before Start, with
            // the template's CRLF line break and indentation.
            Assert.Contains("listener.AuthenticationSchemes = AuthenticationSchemes.Digest;\r\n            listener.Start();", Read("Program.cs"));
            Assert.Contains("<add key=\"RepositoryPath\"", Read("App.config"));
            Assert.False(File.Exists(Path.Combine(output, "Web.config")));
        }

        [Fact]
        public void ExistingProjectKeepsItsProjectFilesAndGetsItsWebConfigMerged()
        {
            // Code goes into a subfolder, while the site's own Web.config stays in the output
            // root.
            string code = Path.Combine(output, "WebDAVServerImpl");
            // An existing config with its own app setting and Forms authentication, which must be
            // merged into rather than replaced.
            File.WriteAllText(Path.Combine(output, "Web.config"),
                "<configuration><appSettings><add key=\"Own\" value=\"1\" /></appSettings><system.web><authentication mode=\"Forms\" /></system.web></configuration>");
            var prms = Params(HostingEnvironment.None, StorageType.MsSql);
            prms.ProjectName = "Site.WebDAVServerImpl";
            prms.OutputDir = code;
            // No project files are generated and the storage is not created; the DAV prefix scopes
            // the handler path checked below.
            prms.DontGenerateProjectFiles = true;
            prms.DavUrlPrefix = "DAV";
            prms.GenerateStorage = false;

            Assert.True(new TemplateProcessor().ProcessTemplate(prms));

            // No .csproj anywhere and no Properties folder, and the code folder gets no Web.config
            // of its own.
            Assert.Empty(Directory.GetFiles(output, "*.csproj", SearchOption.AllDirectories));
            Assert.False(Directory.Exists(Path.Combine(code, "Properties")));
            Assert.False(File.Exists(Path.Combine(code, "Web.config")));
            // The namespace keeps the dotted project name unchanged.
            Assert.Contains("namespace Site.WebDAVServerImpl\r\n", File.ReadAllText(Path.Combine(code, "DavHandler.cs")));
            string config = Read("Web.config");
            Assert.Contains("<add key=\"Own\" value=\"1\" />", config);
            Assert.Contains("<add key=\"License\"", config);
            Assert.Contains("<add name=\"WebDAV\" connectionString=\"Server=(localdb)\" />", config);
            Assert.Contains("path=\"DAV/*\"", config);
            // The site's Forms authentication wins over the Windows setting from the parameters.
            Assert.Contains("<authentication mode=\"Forms\" />", config);
            Assert.DoesNotContain("mode=\"Windows\"", config);
            // SQL storage, no server found: the database script to run by hand, no repository folder.
            Assert.True(File.Exists(Path.Combine(output, "App_Data", "WebDav", "DB", "WebDav.sql")));
            Assert.False(Directory.Exists(Path.Combine(output, "App_Data", "WebDav", "Storage")));
            Assert.Contains("const string Storage = \"MsSql\"", File.ReadAllText(Path.Combine(code, "DavContext.cs")));
        }

        [Fact]
        public void TemplateErrorStopsGenerationAndRollBackRemovesWhatWasWritten()
        {
            var processor = new TemplateProcessor();
            // A listener with storage None and, below, no log path: the setup under which
            // generation is expected to fail.
            var prms = Params(HostingEnvironment.Listener, StorageType.None);
            prms.OutputDir = Path.Combine(output, "Server");
            prms.LogPath = null;

            // The failure surfaces as a plain Exception with a fixed message, not as a false
            // return value.
            Exception error = Assert.Throws<Exception>(() => processor.ProcessTemplate(prms));

            Assert.Equal("Template generation failed", error.Message);
            // Generation stops part way: DavContext.cs exists without its Storage constant, and
            // App.config is never written.
            Assert.DoesNotContain("const string Storage", File.ReadAllText(Path.Combine(prms.OutputDir, "DavContext.cs")));
            Assert.False(File.Exists(Path.Combine(prms.OutputDir, "App.config")));
            // RollBack on the same processor instance must remove every file and folder the failed
            // run created, leaving the output folder empty.
            processor.RollBack();
            Assert.Empty(Directory.GetFiles(output, "*", SearchOption.AllDirectories));
            Assert.False(Directory.Exists(Path.Combine(prms.OutputDir, "Properties")));
        }
    }
}
