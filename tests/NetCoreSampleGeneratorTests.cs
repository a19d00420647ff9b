/*
 * Runs TemplateProcessor.ProcessTemplate on the product's .NET Core sample model into the test's
 * output folder, with parameters built by Params. The tests check the namespace made from the
 * project name, and which authentication files and middleware lines are kept for each
 * AuthenticationType. They also check what is written to the settings and launch settings files,
 * and the database script for Db storage. A further test checks that RollBack removes only what
 * generation created and raises OnRollbackFinished.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321;
using Xunit;

namespace GalsaZa.WebDAV.Server.Tests
{
    public class NetCoreSampleGeneratorTests : OutputFolderTest
    {
        /// <summary>
        /// The project name starts with a digit and contains a space and a dash, which forces the
        /// namespace rewriting that the tests expect as _2nd_Dav_App.
        /// </summary>
        ProcessingParams Params(StorageType storage, AuthenticationType auth)
        {
            return new ProcessingParams
            {
                SampleModelPath = Path.Combine(TestLayout.ProductDir, "VSWizardNetCoreSampleModel"),
                ProjectName = "2nd Dav-App",
                OutputDir = output,
                Storage = storage,
                AuthenticationType = auth,
            };
        }

        [Fact]
        public void GeneratesFileSystemProjectFromModel()
        {
            var prms = Params(StorageType.Ntfs, AuthenticationType.Basic);
            prms.License = "<License id=\"7\"/>";
            prms.SamplePort = 5123;
            prms.RepositoryPath = Path.Combine(output, "Repo");
            prms.PopulateWithSampleData = true;

            // ProcessTemplate returns true on success.
            Assert.True(new TemplateProcessor().ProcessTemplate(prms));

            Assert.True(File.Exists(Path.Combine(output, "2nd Dav-App.csproj")));
            string program = Read("Program.cs");
            Assert.Contains("namespace _2nd_Dav_App\r\n", program);
            Assert.Contains("using _2nd_Dav_App.Authentication;", program);
            Assert.Contains("app.UseMiddleware<BasicAuthMiddleware>();", program);
            Assert.DoesNotContain("DigestAuthMiddleware", program);
            // The template markers must all be gone from the output. The \r\n line ending and the
            // twelve-space indent must survive.
            Assert.DoesNotContain("//$", program);
            Assert.DoesNotContain("#>", program);
            Assert.Contains("\r\n            app.UseHttpsRedirection();", program);
            Assert.False(File.Exists(Path.Combine(output, "Authentication", "DigestAuthMiddleware.cs")));
            Assert.True(File.Exists(Path.Combine(output, "Authentication", "BasicAuthMiddleware.cs")));

            string settings = Read("appsettings.webdav.json");
            // The licence is written JSON-escaped, so each quote in it becomes a backslash and a
            // quote.
            Assert.Contains("\"License\": \"<License id=\\\"7\\\"/>\",", settings);
            Assert.Contains("\"RepositoryPath\": \"" + prms.RepositoryPath + "\"", settings);
            Assert.Contains("http://localhost:5123/", Read("Properties", "launchSettings.json"));
            // PopulateWithSampleData fills the repository folder with sample content, here
            // General/Readme.txt.
            Assert.True(File.Exists(Path.Combine(prms.RepositoryPath, "General", "Readme.txt")));
        }

        /// <summary>
        /// AuthenticationType is used as flags. None keeps no authentication file, Digest keeps its
        /// middleware with the shared base and user files, and Basic with Digest keeps both
        /// middlewares.
        /// </summary>
        [Theory]
        [InlineData(AuthenticationType.None, new string[0], new[] { "AuthenticationBase.cs", "BasicAuthMiddleware.cs", "DigestAuthMiddleware.cs", "DavUser.cs" })]
        [InlineData(AuthenticationType.Digest, new[] { "AuthenticationBase.cs", "DigestAuthMiddleware.cs", "DavUser.cs" }, new[] { "BasicAuthMiddleware.cs" })]
        [InlineData(AuthenticationType.Basic | AuthenticationType.Digest, new[] { "BasicAuthMiddleware.cs", "DigestAuthMiddleware.cs" }, new string[0])]
        public void SqlProjectKeepsOnlyTheChosenAuthenticationFiles(AuthenticationType auth, string[] kept, string[] skipped)
        {
            Assert.True(new TemplateProcessor().ProcessTemplate(Params(StorageType.Db, auth)));

            foreach (string file in kept)
                Assert.True(File.Exists(Path.Combine(output, "Authentication", file)), file);
            foreach (string file in skipped)
                Assert.False(File.Exists(Path.Combine(output, "Authentication", file)), file);
            Assert.Contains("namespace _2nd_Dav_App\r\n", Read("Program.cs"));
            // The Digest middleware line appears exactly when the Digest flag is set.
            Assert.Equal(auth.HasFlag(AuthenticationType.Digest), Read("Program.cs").Contains("UseMiddleware<DigestAuthMiddleware>"));
            Assert.True(File.Exists(Path.Combine(output, "DB", "WebDavEngine.sql")));
            // No licence was set, so the setting is an empty string.
            Assert.Contains("\"License\": \"\",", Read("appsettings.webdav.json"));
            // Port 0 takes a free port.
            Assert.Matches(new Regex("http://localhost:[0-9]+/"), Read("Properties", "launchSettings.json"));
            Assert.False(Directory.Exists(Path.Combine(output, "App_Data")));
        }

        [Fact]
        public void RunScriptKeepsEveryAuthenticationFile()
        {
            var prms = Params(StorageType.Db, AuthenticationType.None);
            prms.GenerateRunSampleScript = true;
            Assert.True(new TemplateProcessor().ProcessTemplate(prms));
            // With the run script requested, all four authentication files are kept even for None,
            // which in the theory above keeps none.
            Assert.Equal(4, Directory.GetFiles(Path.Combine(output, "Authentication")).Length);
        }

        [Fact]
        public void RollBackRemovesGeneratedFilesAndNewFoldersOnly()
        {
            // Properties already exists and holds keep.txt, and DB exists but is empty. This lets
            // the test tell folders that generation created from folders it only wrote into.
            Directory.CreateDirectory(Path.Combine(output, "Properties"));
            File.WriteAllText(Path.Combine(output, "Properties", "keep.txt"), "");
            Directory.CreateDirectory(Path.Combine(output, "DB"));
            var processor = new TemplateProcessor();
            processor.ProcessTemplate(Params(StorageType.Db, AuthenticationType.Basic));
            Assert.True(File.Exists(Path.Combine(output, "Program.cs")));
            string finished = null;
            // The handler is attached after generation and before RollBack; finished becoming
            // "yes" proves that RollBack raises the event.
            processor.OnRollbackFinished += () => finished = "yes";

            processor.RollBack();

            foreach (string file in processor.FilesGenerated.Values)
                Assert.False(File.Exists(file), file);
            Assert.False(Directory.Exists(Path.Combine(output, "Authentication")));
            Assert.False(File.Exists(Path.Combine(output, "2nd Dav-App.csproj")));
            Assert.False(File.Exists(Path.Combine(output, "DB", "WebDavEngine.sql")));
            Assert.True(File.Exists(Path.Combine(output, "Properties", "keep.txt")));
            Assert.Equal("yes", finished);
        }

        /// <summary>
        /// Spaces, dashes and plus signs become underscores, dots are kept, and a leading digit
        /// gets an underscore in front.
        /// </summary>
        [Theory]
        [InlineData("2nd Web-App", "_2nd_Web_App")]
        [InlineData("Company.Dav Server", "Company.Dav_Server")]
        [InlineData("a+b+c", "a_b_c")]
        public void NamespaceIsAValidIdentifier(string projectName, string expected)
        {
            Assert.Equal(expected, new ProcessingParams { ProjectName = projectName }.Namespace);
        }
    }
}
