using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Text;
using Microsoft.VisualStudio.TextTemplating;

namespace GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321
{
    public class TemplateProcessor
    {
        public delegate void RollBackStep();

        /// <summary>
        /// Gets raised on one message logged.
        /// </summary>
        public event Action<string> OnMessage;

        /// <summary>
        /// List of files that was successfully created. 
        /// Key is relative file name, Value is absolute file name.
        /// </summary>
        public Dictionary<string, string> FilesGenerated = new Dictionary<string, string>();

        /// <summary>
        /// Gets raised when the generation failed and roll back is performed.
        /// </summary>
        public event Action<string> OnRollback;

        /// <summary>
        /// Gets raise on finished rollback.
        /// </summary>
        public event Action OnRollbackFinished;

        /// <summary>
        /// Folders present in the OutputDir before the generation.
        /// </summary>
        List<string> directoriesBefore = new List<string>();

        /// <summary>
        /// Logs the message.
        /// </summary> 
        /// <param name="message">Message to log.</param>
        protected void logMessage(string message)
        {
            if (OnMessage != null)
            {
                OnMessage(message);
            }
        }

        /// <summary>
        /// Processes SampleModel project. Generates namespace, class names and preprocesses code according to settings specified.
        /// </summary>
        /// <param name="processingParams">Specifies processing details.</param>
        /// <returns>Returns True on success, throws exception on failure (file access error or processing error).</returns>
        private bool processTemplateInternal(ProcessingParams processingParams)
        {
            //Remember all folders to be able to know what was created by the Process.
            RememberFoldersTree(processingParams.OutputDir);

            // Only the model subfolder for the selected storage is processed; its folder name is
            // also the namespace replaced below.
            string modelName = processingParams.Storage == StorageType.Ntfs ? "WebDAVServer.FileSystemStorage": "WebDAVServer.SqlStorage";
            string modelPath = processingParams.SampleModelPath + "\\" + modelName;

            string[] extensions = new[] { ".cs", ".resx", ".config", ".csproj", ".html", ".sql", ".aspx", ".bat", ".manifest", ".asax", ".mobileconfig", ".json" };

            string[] authFiles = new[] { "AuthenticationBase.cs", "BasicAuthMiddleware.cs", "DigestAuthMiddleware.cs", "DavUser.cs" };
            foreach (string file in FileEnumerator.EnumerateDirectory(modelPath, extensions, false))
            {
                // Project files are copied verbatim under the project name and never run through
                // T4.
                if (Path.GetExtension(file) == ".csproj")
                {
                    // File.Copy without overwrite throws if the output already holds this file,
                    // which aborts generation.
                    string projectFileName = processingParams.ProjectName + ".csproj";
                    string projectFile = Path.Combine(processingParams.OutputDir, projectFileName);
                    File.Copy(file, projectFile);
                    FilesGenerated.Add(projectFileName, projectFile);
                    continue;
                }

                if (Path.GetExtension(file) == ".sql")
                {
                    // SQL scripts are copied unchanged, keeping their relative path.
                    string relativeFileName = file.Substring(modelPath.Length).Trim('\\', '/');
                    string dstFileName = Path.Combine(processingParams.OutputDir, relativeFileName);
                    Directory.CreateDirectory(Path.GetDirectoryName(dstFileName));
                    File.Copy(file, dstFileName);
                    FilesGenerated.Add(relativeFileName, dstFileName);
                    continue;
                }

                // When a run script is generated, all authentication files are kept regardless of
                // the selected type.
                if (!processingParams.GenerateRunSampleScript)
                {
                    // Only exact type values are tested; Basic|Digest matches neither test below,
                    // so both middlewares are kept.
                    if (processingParams.AuthenticationType == AuthenticationType.None && authFiles.Any(s => file.EndsWith(s)))
                    {
                        continue;
                    }
                    if ( (processingParams.AuthenticationType == AuthenticationType.Basic && file.EndsWith("DigestAuthMiddleware.cs")) ||
                         (processingParams.AuthenticationType == AuthenticationType.Digest && file.EndsWith("BasicAuthMiddleware.cs")))
                    {
                        continue;
                    }
                }

                //Processing template.
                string output = TransformTemplate(file, modelName, processingParams.Namespace, processingParams.RemoveExampleComments);
                if (output == null)
                {
                    continue;
                }


                //Apply additional settings for some of the files.
                if (Path.GetExtension(file) == ".json")
                {
                    //Append license to appsettings.webdav.json
                    if (file.EndsWith("appsettings.webdav.json"))
                    {
                        // Only the exact text "License": "", with that spacing is replaced.
                        output = output.Replace("\"License\": \"\",",
                            $"\"License\": \"{(processingParams.License!= null ? processingParams.License.Replace("\"", "\\\"") : string.Empty)}\",");
                    }
                    else if (file.EndsWith("launchSettings.json")) //Replace port in launchSettings.json
                    {
                        // A SamplePort of 0 means pick a free port now; the port is fixed in the
                        // file, not reserved.
                        output = output.Replace("http://localhost/",
                            $"http://localhost:{(processingParams.SamplePort != 0 ? processingParams.SamplePort : GetAvailableServerPort())}/");
                    }
                    //Set Ntfs storage repository path
                    if (processingParams.Storage == StorageType.Ntfs && !string.IsNullOrEmpty(processingParams.RepositoryPath))
                    {
                        // Backslashes are doubled so a Windows path stays a valid JSON string.
                        output = output.Replace("\"RepositoryPath\": \"App_Data/WebDAV/Storage\"",
                            $"\"RepositoryPath\": \"{processingParams.RepositoryPath.Replace(@"\", @"\\")}\"");
                    }
                }
 
                //Store generated file.
                if (output.Trim().Length > 0)
                {
                    StoreGenerated(file.Substring(modelPath.Length).Trim('\\', '/'), processingParams.OutputDir, output);
                }
            }

            //Create repository folder and copy tests there.
            if (processingParams.Storage == StorageType.Ntfs)
            {
                // The repository folder and sample data are not recorded in FilesGenerated, so
                // RollBack never removes them.
                string repositoryPath = (!string.IsNullOrEmpty(processingParams.RepositoryPath)) ? processingParams.RepositoryPath : (processingParams.OutputDir + "\\App_Data\\WebDAV\\Storage");
                logMessage("Creating repository directory " + repositoryPath);
                DirectoryInfo repoDir = Directory.CreateDirectory(repositoryPath);

                //Copy sample files from model if needed.

                if (processingParams.PopulateWithSampleData)
                {
                    logMessage("Populating directory with sample data.");
                    string path = Path.Combine(modelPath, "App_Data\\WebDAV\\Storage");
                    DirectoryInfo source = new DirectoryInfo(path);
                    copyDirectory(source, repoDir);
                }
            }

            return true;
        }

        /// <summary>
        /// Runs one model file through T4 with Params injected, enables and removes the marked
        /// comments and renames the model namespace. Returns null when T4 gives no output.
        /// </summary>
        protected string TransformTemplate(string file, string modelNamespace, string projectNamespace, bool removeExampleComments)
        {
            Host host = new Host();
            Engine engine = new Engine();

            host.TemplateFile = file;
            string templateText = File.ReadAllText(host.TemplateFile);
            // Disable template code: we need to put T4 code into sample model project source to let VS to correctly highlight the T4 code,
            // and we need to disable this code during compilation of sample model project, than enable the code on sample generation.
            templateText = templateText.Replace("&lt;#", "<#");
            // Each file gets a new Host and Engine so error state and template file path stay
            // per file.
            string output = engine.ProcessTemplate(templateText, host) ?? string.Empty;
            //When template file ends with a new line - the processing succeeds and templateOut will be empty. Visual Studio handles this well, but we cannot process in the same way.
            // An engine that gives no output on errors goes on to the error check below.
            if (output.Length == 0 && !host.Errors.HasErrors)
            {
                return null;
            }

            logMessage("Processing " + file);
            //Remove lines starting with //!
            // matches: "\n   //!  something\n", "//! something"  without \n before//!  
            // does not matches: "something //!  something" 
            output = System.Text.RegularExpressions.Regex.Replace(output, @"\r?\n?(\s*//!)+", m => m.Value.Contains("\n") ? "\r\n" : "", System.Text.RegularExpressions.RegexOptions.Singleline);

            //Remove sections
            //Matches multiline sections that start and end with comment
            //Does not match single line code parts that start and end with comment */ and /*
            string cssCommentStart = @"/\*!"; // /*!
            string cssCommentEnd = @"!\*/"; // !*/
            output = System.Text.RegularExpressions.Regex.Replace(output, $@"\r?\n?\s*{cssCommentStart}.*?{cssCommentEnd}", "", System.Text.RegularExpressions.RegexOptions.Singleline);
            //Remove ASP.NET comments
            string htmlCommentStart = @"<!--!"; // <!--!
            string htmlCommentEnd = @"!-->*"; // !-->
            // The trailing >* also accepts "!--" without a closing bracket, and several
            // brackets.
            output = System.Text.RegularExpressions.Regex.Replace(output, $@"\r?\n?\s*{htmlCommentStart}.*?{htmlCommentEnd}", "", System.Text.RegularExpressions.RegexOptions.Singleline);

            // Runs after T4 processing, so namespaces produced by templates are renamed as
            // well.
            output = output.Replace(modelNamespace, projectNamespace);
            //Remove comments that start with //$ 
            if (removeExampleComments)
            {
                // Splits on CRLF only; in LF-only output the whole text is one line, so a
                // single //$ would remove everything.
                var lineCollection = new List<string>(output.Split(new[] { "\r\n" }, StringSplitOptions.None));
                lineCollection.RemoveAll(s => s.Contains(@"//$"));
                output = string.Join("\r\n", lineCollection.ToArray());
            }

            // Checked after transforms but before writing, so a failing template leaves no
            // output file for this model file.
            if (host.Errors.HasErrors)
            {
                StringBuilder errors = new StringBuilder();
                foreach (System.CodeDom.Compiler.CompilerError error in host.Errors)
                    errors.AppendLine(error.ToString());
                logMessage(string.Format("Errors occurred during processing of template {0}\n {1}", file, errors));
                throw new Exception("Template generation failed");
            }

            return output;
        }

        /// <summary>
        /// Writes a generated file under the output folder and records it for RollBack.
        /// </summary>
        protected void StoreGenerated(string relativeFileName, string outputDir, string output)
        {
            string fileName = Path.Combine(outputDir, relativeFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllText(fileName, output);
            // Add throws on a duplicate relative name; recording here is what lets
            // RollBack delete the file.
            FilesGenerated.Add(relativeFileName, fileName);
            logMessage("Generated file " + fileName);
        }

        /// <summary>
        /// OutputDir and its top-level subfolders are recorded; deeper folders that already existed
        /// are not.
        /// </summary>
        protected void RememberFoldersTree(string outputDir)
        {
            if (!Directory.Exists(outputDir))
            {
                return;
            }
            directoriesBefore.Add(outputDir);
            directoriesBefore.AddRange(Directory.GetDirectories(outputDir));
        }

        /// <summary>
        /// Processes SampleModel template. Generates namespace, class names and preprocesses code according to settings specified.
        /// </summary>
        /// <param name="processingParams">Specifies processing details.</param>
        /// <returns>Returns True on success, throws exception on failure (file access error or processing error).</returns>
        public bool ProcessTemplate(ProcessingParams processingParams)
        {
            return ProcessWithParams(processingParams, () => processTemplateInternal(processingParams));
        }

        /// <summary>
        /// Runs the processing with the templates' Params set to processingParams.
        /// </summary>
        protected bool ProcessWithParams(object processingParams, Func<bool> process)
        {
            logMessage("Start");

            // Must be set before processing because the generated Params field reads it during
            // template execution.
            CallContext.LogicalSetData("Params", processingParams);
            try
            {
                bool res = process();
                logMessage("Done");
                return res;
            }
            finally
            {
                //Clear Logical data so that it does not get to the other task on the same thread.
                CallContext.LogicalSetData("Params", null);
            }
        }

        /// <summary>
        /// Returns the port number that is currently not in use.
        /// </summary>
        /// <returns></returns>
        private int GetAvailableServerPort()
        {
            int port;
            bool portFound;
            do
            {
                // Range 1030 to 49150 avoids well-known ports and the dynamic range. Only active
                // TCP listeners are checked, so the loop repeats until a random port is unused.
                port = new Random().Next(1030, 49151);
                portFound = true;
                System.Net.NetworkInformation.IPGlobalProperties ipGlobalProperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
                System.Net.IPEndPoint[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpListeners();

                foreach (System.Net.IPEndPoint endpoint in tcpConnInfoArray)
                {
                    if (endpoint.Port == port)
                    {
                        portFound = false;
                        break;
                    }
                }

            } while (!portFound);

            return port;
        }

        protected static void copyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                // Subfolders are copied first, then files; existing target files are overwritten.
                copyDirectory(dir, target.CreateSubdirectory(dir.Name));
            }
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
            }
        }

        /// <summary>
        /// Performs roll back, makes an atempt to delete all generated files. Folders are deleted in case they existed before generation.
        /// </summary>
        public void RollBack()
        {
            List<string> directories = new List<string>();
            // A file that no longer exists is ignored by File.Delete, so RollBack can be repeated.
            foreach(var file in this.FilesGenerated)
            {
                try
                {
                    this.logMessage(file.Value);
                    File.Delete(file.Value);
                }
                catch(UnauthorizedAccessException)
                {
                    //Skip on folders and already deleted objects.
                }

                string dir = Path.GetDirectoryName(file.Value);
                if (!directories.Contains(dir))
                {
                    directories.Add(dir);
                }

                this.CallRollBack(file.Value);
            }

            // Only folders holding generated files are candidates, and only when empty and not in
            // the remembered list; parent folders that become empty are left.
            foreach (var dir in directories)
            {
                if (!directoriesBefore.Contains(dir) && Directory.Exists(dir) && !Directory.GetFileSystemEntries(dir).Any())
                {
                    this.CallRollBack("Deleting " + dir);
                    Directory.Delete(dir);
                }
            }
            this.CallRollbackFinished();

        }

        private void CallRollbackFinished()
        {
            if (OnRollbackFinished != null)
            {
                OnRollbackFinished();
            }
        }

        private void CallRollBack(string message)
        {
            if (this.OnRollback != null)
            {
                this.OnRollback(message);
            }
        }
    }
}
