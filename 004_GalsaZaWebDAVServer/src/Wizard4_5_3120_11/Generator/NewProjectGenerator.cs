/*
 * Creates a new WebDAV server project in Visual Studio. The constructor maps wizard choices onto
 * the inherited ProcessingParams. Generate then runs TemplateProcessor on them, edits the written
 * .csproj as text and XML, and attaches it to the current solution through DTE, creating a
 * solution first if none has projects. Processor progress and rollback messages go to the
 * StepFinal form through BeginInvoke. When adding to an unsaved solution fails, the solution is
 * saved and its .sln text is edited directly.
 */
using System;
using System.Text;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using EnvDTE;
using GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Forms;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using GalsaZa.WebDav.Server.SampleGenerator4_5_3120;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11.Generator
{
    public class NewProjectGenerator : GeneratorBase
    {
        readonly DTE dte;
        readonly string solutionName;
        StepFinal finalStep;
        /// <summary>
        /// Solution-file Project entry: [PROJECT-GUID] takes the project type GUID and
        /// [PUT-GUID-HERE] the new project's own GUID, both filled in AddNewProject.
        /// </summary>
        static string projPart = "Project(\"{[PROJECT-GUID]}\") = \"[PROJ-NAME]\", \"[PROJ-PATH]\", \"{[PUT-GUID-HERE]}\"\r\nEndProject";
        /// <summary>
        /// Configuration sections written after the solution's Global line; every [PUT-GUID-HERE]
        /// receives the same project GUID, so Debug and Release both map to the new project.
        /// </summary>
        const string globalSectionPart = "    GlobalSection(SolutionConfigurationPlatforms) = preSolution\r\n\t\tDebug|Any CPU = Debug|Any CPU\r\n\t\tRelease|Any CPU = Release|Any CPU\r\n\tEndGlobalSection"
            +"\r\n\tGlobalSection(ProjectConfigurationPlatforms) = postSolution\r\n\t\t{[PUT-GUID-HERE]}.Debug|Any CPU.ActiveCfg = Debug|Any CPU\r\n\t\t{[PUT-GUID-HERE]}.Debug|Any CPU.Build.0 = Debug|Any CPU\r\n\t\t{[PUT-GUID-HERE]}.Release|Any CPU.ActiveCfg = Release|Any CPU\r\n\t\t{[PUT-GUID-HERE]}.Release|Any CPU.Build.0 = Release|Any CPU"
            + "\r\n\tEndGlobalSection";

        /// <summary>
        /// Written by ConvertProjectTo2012 before the Microsoft.CSharp.targets import;
        /// VisualStudioVersion is set to 10.0 and VSToolsPath is derived from it, each only when
        /// not already defined.
        /// </summary>
        const string propertyGroup = "  <PropertyGroup>\r\n    <VisualStudioVersion Condition=\"'$(VisualStudioVersion)' == ''\">10.0</VisualStudioVersion>\r\n    <VSToolsPath Condition=\"'$(VSToolsPath)' == ''\">$(MSBuildExtensionsPath32)\\Microsoft\\VisualStudio\\v$(VisualStudioVersion)</VSToolsPath>\r\n  </PropertyGroup>";

        /// <summary>
        /// dte.Version is read here, so a non-null dte is required even though Generate checks for
        /// null. Hosting keeps the ProcessingParams default unless isListener or isCalDav changes
        /// it.
        /// </summary>
        public NewProjectGenerator(DTE dte, string projectName,
            string projectPath, string solutionName, string targetFramework, string license, bool isListener, bool isCalDav)
        {
            this.solutionName = solutionName;
            this.dte = dte;

            if (isListener)
                Params.Hosting = HostingEnvironment.Listener;

            Params.ProjectName = projectName;
            Params.OutputDir = projectPath;
            Params.License = license;

            Params.PathToGalsaZaCollabDll = Config.PathToGalsaZaCollabDll;

            Params.PathToGalsaZaWebDavDll = Config.PathToGalsaZaWebDavDll;
            Params.ProjectRootFolder = projectPath;
            Params.AuthStorage = AuthenticationStorage.WindowsAuth;

            Params.SampleModelPath = Config.SampleModelPath;
            Params.LogPath = Path.Combine(projectPath,
                          @"App_Data\WebDav\Logs");
            Params.GenerateStorage = true;

            Params.TargetFramework = targetFramework;
            Params.VisualStudioVersion = dte.Version;
            // Visual Studio 2010 gets a SQL Express user-instance connection, other versions
            // LocalDB v11.0; IsVisualStudio2010 is read only after VisualStudioVersion has been
            // assigned.
            Params.SqlConnectionString = Params.IsVisualStudio2010 ?
                  @"data source=.\SQLEXPRESS;Integrated Security=SSPI;AttachDBFilename=|DataDirectory|\WebDav\DB\webdav.mdf;User Instance=true"
                : @"Server=(localdb)\v11.0;Integrated Security=SSPI;AttachDbFileName=|DataDirectory|\WebDav\DB\WebDav.mdf";

            if (isListener)
            {
                // Example with projectPath C:\P: |DataDirectory|\WebDav\DB\WebDav.mdf becomes
                // C:\P\App_Data\WebDav\DB\WebDav.mdf. Doing the \WebDav\ replacement first keeps a
                // \WebDav\ segment inside the project folder from being rewritten as well.
                Params.SqlConnectionString = Params.SqlConnectionString.Replace(@"\WebDav\", @"\App_Data\WebDav\");
                Params.SqlConnectionString = Params.SqlConnectionString.Replace(@"|DataDirectory|", Params.ProjectRootFolder);
            }

            // CalDAV projects get CalDAV, CardDAV and ACL, file-system storage under
            // App_Data\WebDav\Repository, Windows authentication, no sample data and a custom GET
            // handler; other projects only switch DASL on.
            if (isCalDav)
            {
                Params.CalDav = true;
                Params.CardDav = true;
                Params.ACL = true;
                Params.Class2 = false;
                Params.MicrosoftExtensions = false;

                // Listener hosting chosen above is kept; only non-listener CalDAV projects switch
                // to the IIS application handler.
                if (!isListener)
                    Params.Hosting = HostingEnvironment.IISApplicationHandler;
                
                Params.Storage = StorageType.FileSystem;
                Params.AuthenticationType = AuthenticationType.Windows;
                Params.RepositoryPath = Path.Combine(Params.OutputDir, @"App_Data\WebDav\Repository");
                Params.PopulateWithSampleData = false;
                Params.AddCustomGetHandler = true;
            }
            else
            {
                Params.DASL = true;
            }
        }

        /// <summary>
        /// Marks rollback messages with a leading '-' for StepFinal.Forward; BeginInvoke queues the
        /// call on the form without waiting for it.
        /// </summary>
        private void RollBackStep(string message)
        {
            finalStep.BeginInvoke(new Action<string>(finalStep.Forward), "-"+message);
        }

        private void StepForward(string message)
        {
            finalStep.BeginInvoke(new Action<string>(finalStep.Forward), message);
        }

        /// <summary>
        /// Steps run in this order: process templates, create a solution if empty, rewrite the
        /// .csproj, add it to the solution. The method returns true whenever it gets to the end;
        /// failures come out as exceptions.
        /// </summary>
        public override bool Generate(object view)
        {
            TemplateProcessor processor = new TemplateProcessor();

            // A null view means no progress or rollback messages. This also leaves finalStep unset, which
            // the handlers would dereference.
            if (view != null)
            {
                finalStep = view as StepFinal;
                processor.OnMessage += new Action<string>(StepForward);
                processor.OnRollback += new Action<string>(RollBackStep);
            }

            // generation of project files
            try
            {
                processor.ProcessTemplate(Params);
            }
            catch
            {
                processor.RollBack();
                throw;
            }

            // Worked out before any DTE call because both Solution.Create and the unsaved-solution
            // fallback use it.
            string solutionFileName = GetSolutionFileName(solutionName, Params.ProjectName);

            // if no solution is opened, create one
            if (dte != null)
                if (dte.Solution.Projects.Count < 1)
                {
                    // The solution directory is the parent of the project folder when a solution
                    // name was given, otherwise the project folder itself.
                    dte.Solution.Create(oneFolderHigher(Params.OutputDir, solutionName), solutionFileName);
                }


            // Relies on the template output being named ProjectName.csproj in the project root
            // folder.
            string projectFile = Path.Combine(Params.ProjectRootFolder, Params.ProjectName + ".csproj");

            //1)convert .csproj to 2012 version format
            ConvertProjectTo2012(projectFile, Params);

            //2)disable project.vshost.exe (by default it's enabled in 2013) if 2013 and standalone
            if (Params.IsVisualStudio2013 && Params.Hosting == HostingEnvironment.Listener)
                DisableVSHostingProcess(projectFile);

            if (dte != null)
            {
                // add new project to VSsln
                Project newProject = null;
                try
                {
                    // Passing false to AddFromFile adds the project to the open solution instead
                    // of closing it and opening a new one.
                    newProject = dte.Solution.AddFromFile(projectFile, false);
                }
                catch (COMException)
                {
                    /*  when the solution wasn't saved, the attempt to add the project fails with COMException,
                        so in this case:
                        1) save solution
                        2) add project to the saved solution file
                    */
                    string solutionFullPath = Path.Combine(oneFolderHigher(Params.OutputDir, solutionName), solutionFileName);
                    // Saving gives the solution a file on disk, which AddNewProject then edits as
                    // text; newProject stays null on this path.
                    dte.Solution.SaveAs(solutionFullPath);

                    AddNewProject(solutionFullPath, projectFile, Params.ProjectName);
                }

                if (Params.Hosting == HostingEnvironment.IISApplicationHandler)
                {
                    // The project just added; after the unsaved-solution fallback, the first
                    // project in the solution.
                    Project proj = newProject ?? dte.Solution.Projects.Item(1);
                    // Sets the web project's debug start action and opens Web.config in the text
                    // editor.
                    proj.Properties.Item("WebApplication.DebugStartAction").Value = 1;
                    EnvDTE.ProjectItem webconfigItem = proj.ProjectItems.Item("Web.config");
                    webconfigItem.Open(EnvDTE.Constants.vsViewKindTextView);
                }
            }

            return true;
        }

        /// <summary>
        /// For each PropertyGroup whose Condition contains "Debug", sets an existing
        /// UseVSHostingProcess child to false or appends one, then saves over the file. Groups
        /// without a Condition, or whose Condition lacks "Debug", are left as they are.
        /// </summary>
        private void DisableVSHostingProcess(string projectFile)
        {
            var xdoc = new XmlDocument();
            xdoc.Load(projectFile);

            List<XmlElement> props = new List<XmlElement>();
            
            //find all xml nodes "PropertyGroup" with attribute condition="~~Debug~~"
            XmlNamespaceManager ns = new XmlNamespaceManager(xdoc.NameTable);
            // Project file elements live in the MSBuild namespace, so the XPath needs this prefix
            // to match any PropertyGroup.
            ns.AddNamespace("x", "http://schemas.microsoft.com/developer/msbuild/2003");
            
            // The matches are copied into a list before the document is changed in the loop.
            props.AddRange(xdoc.SelectNodes("//x:PropertyGroup[@Condition]", ns).Cast<XmlElement>());

            foreach (XmlElement el in props)
            {
                string condition = el.Attributes["Condition"].Value;
                if (condition.Contains("Debug"))
                {
                    bool create = true;
                    foreach (XmlElement childNode in el.ChildNodes)
                        if (childNode.Name == "UseVSHostingProcess")
                        {
                            childNode.InnerText = "false";
                            create = false;
                            break;
                        }

                    // A group that already has UseVSHostingProcess gets no second one.
                    if (!create)
                        continue;

                    // Created in the MSBuild namespace so it is saved without an empty xmlns
                    // attribute on the child.
                    XmlElement useVSHostingProcessEl = xdoc.CreateElement("UseVSHostingProcess",
                            "http://schemas.microsoft.com/developer/msbuild/2003");
                    useVSHostingProcessEl.InnerText = "false";
                    el.AppendChild(useVSHostingProcessEl);
                }
            }
            xdoc.Save(projectFile);
        }

        private static void ConvertProjectTo2012(string projectFile, ProcessingParams param)
        {
            string tmp = projectFile + "copy";

            // File.Move throws if a leftover copy file already exists.
            File.Move(projectFile, tmp);

            using (var fileReader = new StreamReader(tmp))
            {
                using (var fileWriter = new StreamWriter(projectFile, false, Encoding.UTF8))
                {
                    while (fileReader.Peek() >= 0)
                    {
                        string lineOfText = fileReader.ReadLine();

                        if (lineOfText.Contains(@"<Import Project=""$(MSBuildToolsPath)\Microsoft.CSharp.targets"" />"))
                        {
                            fileWriter.WriteLine(propertyGroup);
                        }

                        if (lineOfText.Contains(@"v10.0\WebApplications\Microsoft.WebApplication.targets"))
                        {
                            // Only a line that ends the element as .targets" /> changes, e.g.
                            // <Import
                            // Project="...v10.0\WebApplications\Microsoft.WebApplication.targets"
                            // /> gets Condition="false" before the closing />.
                            lineOfText = lineOfText.Replace(".targets\" />", ".targets\" Condition=\"false\" />");
                        }

                        if (lineOfText.Contains("</Project>"))
                        {
                            fileWriter.Write(lineOfText);
                            break;
                        }

                        fileWriter.WriteLine(lineOfText);
                    }
                }
            }

            // Runs after both streams are disposed, so the temporary file is no longer open when
            // deleted.
            File.Delete(tmp);
        }

        /// <summary>
        /// Edits the .sln through a temporary copy. Before each line exactly equal to "Global" it
        /// writes a Project entry, and after that line the configuration sections. One new GUID
        /// keys both.
        /// </summary>
        private static void AddNewProject(string solutionFile, string projectFile, string projName)
        {
            string tmp = solutionFile + "copy";

            File.Move(solutionFile, tmp);

            string guid = System.Guid.NewGuid().ToString().ToUpper();

            using (var fileReader = new StreamReader(tmp))
            {
                using (var fileWriter = new StreamWriter(solutionFile, false, Encoding.UTF8))
                {
                    while (fileReader.Peek() >= 0)
                    {
                        string lineOfText = fileReader.ReadLine();

                        if (lineOfText.Equals("Global"))
                        {
                            // The last {..} in the ProjectTypeGuids line is used as the project
                            // type GUID; without that line the project is a C# project.
                            string part = projPart.Replace("[PROJECT-GUID]", DetectProjGuid(projectFile));
                            part = part.Replace("[PROJ-NAME]", projName);
                            part = part.Replace("[PROJ-PATH]", GetShortPath(solutionFile, projectFile));

                            fileWriter.WriteLine(part.Replace("[PUT-GUID-HERE]", guid));
                            // Appended to the Global line itself, so the sections come right after
                            // it in the same WriteLine.
                            lineOfText += Environment.NewLine + globalSectionPart.Replace("[PUT-GUID-HERE]", guid);
                        }

                        fileWriter.WriteLine(lineOfText);
                    }
                }
            }

            File.Delete(tmp);
        }

        /// <summary>
        /// Makes the project path relative by removing the solution directory text, e.g. C:\S\S.sln
        /// and C:\S\P\P.csproj give P\P.csproj; a project outside that directory keeps its full
        /// path.
        /// </summary>
        private static string GetShortPath(string solutionFile, string projectFile)
        {
            string solutionDir = Path.GetDirectoryName(solutionFile);
            projectFile = projectFile.Replace(solutionDir, "");

            return projectFile.TrimStart('\\');
        }

        /// <summary>
        /// Returns the project type GUID from the first line containing
        /// "}&lt;/ProjectTypeGuids&gt;", upper-cased without braces, and the constant below when no
        /// such line exists.
        /// </summary>
        private static string DetectProjGuid(string projectFile)
        {
            using (var fileReader = new StreamReader(projectFile))
            {
                while (fileReader.Peek() >= 0)
                {
                    string lineOfText = fileReader.ReadLine();
                    if (lineOfText.Contains("}</ProjectTypeGuids>"))
                    {
                        int pos1 = lineOfText.LastIndexOf("{");
                        int pos2 = lineOfText.LastIndexOf("}");
                        // Takes the text between the last braces, e.g.
                        // <ProjectTypeGuids>{a};{b}</ProjectTypeGuids> gives B.
                        return lineOfText.Substring(pos1 + 1, pos2-pos1-1).ToUpper();
                    }
                }
            }

            return "FAE04EC0-301F-11D3-BF4B-00C04F79EFBC";
        }

        /// <summary>
        /// Gives the solution directory that both Solution.Create and the unsaved-solution fallback
        /// use.
        /// </summary>
        private string oneFolderHigher(string folder, string solutionName)
        {
            if (!string.IsNullOrEmpty(solutionName) )
            {
                // folder = path\to\solution\project
                return Path.GetDirectoryName(folder); // => path\to\solution
            }
            return folder;
        }

        /// <summary>
        /// Uses the solution name when given. Otherwise the project name's trailing digits go after
        /// WebDavSolution: WebDavProject12 gives WebDavSolution12.sln, an all-digit 123 gives
        /// WebDavSolution123.sln, and MyProject gives WebDavSolution.sln. With no solution name,
        /// projectName must be non-empty.
        /// </summary>
        private string GetSolutionFileName(string solutionName, string projectName)
        {
            if (!string.IsNullOrEmpty(solutionName))
            {
                return solutionName + ".sln";
            }
            else if (Char.IsDigit(projectName[projectName.Length - 1]))
            {
                int startPos = projectName.Length - 1;
                // Walks left from the last character to the first non-digit; startPos ends at -1
                // when every character is a digit.
                for (; startPos >=0; startPos--)
                {
                    if (!Char.IsDigit(projectName[startPos]))
                        break;
                }
                return "WebDavSolution" + projectName.Substring(startPos + 1) + ".sln";
            }

            return "WebDavSolution.sln";
        }
    }
}
