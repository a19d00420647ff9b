using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml;
using GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321;

namespace GalsaZa.WebDav.Server.SampleGenerator4_5_3120
{
    /// <summary>
    /// Generates the WebDAV server code of a .NET Framework project from the sample model: the
    /// model's Common files and those of its web application or listener, run through T4 like the
    /// .NET Core generator's. Events, FilesGenerated and RollBack are that generator's.
    /// </summary>
    public class TemplateProcessor : GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321.TemplateProcessor
    {
        /// <summary>
        /// The model's namespace, renamed to the project's.
        /// </summary>
        const string ModelNamespace = "WebDAVServer";

        /// <summary>
        /// The SQL storage's database script, in the project.
        /// </summary>
        const string ScriptFile = "App_Data\\WebDav\\DB\\WebDav.sql";

        static readonly string[] extensions = { ".cs", ".config", ".csproj", ".aspx", ".asax" };

        /// <summary>
        /// Processes the sample model. Returns True on success, throws exception on failure (file
        /// access error or processing error).
        /// </summary>
        public bool ProcessTemplate(ProcessingParams processingParams)
        {
            return ProcessWithParams(processingParams, () => processTemplateInternal(processingParams));
        }

        private bool processTemplateInternal(ProcessingParams processingParams)
        {
            RememberFoldersTree(processingParams.OutputDir);
            if (processingParams.Storage == StorageType.FileSystem && string.IsNullOrEmpty(processingParams.RepositoryPath))
            {
                processingParams.RepositoryPath = Path.Combine(processingParams.ProjectRootFolder, "App_Data\\WebDav\\Storage");
            }

            string hosting = processingParams.Hosting == HostingEnvironment.Listener ? "Listener" : "WebApplication";
            foreach (string modelPath in new[] { "Common", hosting }.Select(part => Path.Combine(processingParams.SampleModelPath, part)))
            {
                foreach (string file in FileEnumerator.EnumerateDirectory(modelPath, extensions, false))
                {
                    string relativeFileName = file.Substring(modelPath.Length).Trim('\\', '/');
                    bool isProjectFile = Path.GetExtension(file) == ".csproj";
                    // An existing project keeps its own project file and assembly information.
                    if (processingParams.DontGenerateProjectFiles && (isProjectFile || relativeFileName.StartsWith("Properties")))
                    {
                        continue;
                    }
                    if (isProjectFile)
                    {
                        StoreGenerated(processingParams.ProjectName + ".csproj", processingParams.ProjectRootFolder,
                            File.ReadAllText(file).Replace(ModelNamespace, processingParams.Namespace));
                        continue;
                    }

                    string output = TransformTemplate(file, ModelNamespace, processingParams.Namespace, true);
                    if (output == null || output.Trim().Length == 0)
                    {
                        continue;
                    }
                    if (processingParams.DontGenerateProjectFiles && relativeFileName == "Web.config")
                    {
                        MergeWebConfig(output, Path.Combine(processingParams.ProjectRootFolder, "Web.config"));
                        continue;
                    }
                    StoreGenerated(relativeFileName, processingParams.OutputDir, output);
                }
            }

            if (processingParams.Storage == StorageType.MsSql)
            {
                // The script reaches the project also when no SQL Server was found, to be run by hand.
                StoreGenerated(ScriptFile, processingParams.ProjectRootFolder,
                    File.ReadAllText(Path.Combine(processingParams.SampleModelPath, "DB\\WebDav.sql")));
            }
            if (processingParams.GenerateStorage)
            {
                GenerateStorage(processingParams);
            }
            return true;
        }

        /// <summary>
        /// Creates the repository folder, with the model's sample files if asked, or the database.
        /// </summary>
        private void GenerateStorage(ProcessingParams processingParams)
        {
            if (processingParams.Storage == StorageType.FileSystem)
            {
                logMessage("Creating repository directory " + processingParams.RepositoryPath);
                DirectoryInfo repository = Directory.CreateDirectory(processingParams.RepositoryPath);
                if (processingParams.PopulateWithSampleData)
                {
                    logMessage("Populating directory with sample data.");
                    copyDirectory(new DirectoryInfo(Path.Combine(processingParams.SampleModelPath, "App_Data\\WebDAV\\Storage")), repository);
                }
            }
            else if (processingParams.Storage == StorageType.MsSql)
            {
                CreateDatabase(processingParams);
            }
        }

        /// <summary>
        /// Creates the database file that SqlConnectionString attaches (|DataDirectory| is the
        /// project's App_Data), with its log beside it, on the server the string names, runs the
        /// script stored in the project in it and detaches it: the generated server attaches it
        /// when it connects.
        /// </summary>
        private void CreateDatabase(ProcessingParams processingParams)
        {
            var builder = new SqlConnectionStringBuilder(processingParams.SqlConnectionString);
            string file = builder.AttachDBFilename.Replace("|DataDirectory|", Path.Combine(processingParams.ProjectRootFolder, "App_Data"));
            string name = Path.GetFileNameWithoutExtension(file) + "_" + Guid.NewGuid().ToString("N");
            builder.Remove("AttachDBFilename");
            logMessage("Creating database " + file);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var connection = new SqlConnection(builder.ConnectionString))
            {
                connection.Open();
                var create = new SqlCommand("DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@name)"
                    + " + N' ON (NAME = ' + QUOTENAME(@name) + N', FILENAME = N''' + REPLACE(@file, '''', '''''') + N''')'"
                    + " + N' LOG ON (NAME = ' + QUOTENAME(@name + N'_log') + N', FILENAME = N''' + REPLACE(@log, '''', '''''') + N''')';"
                    + " EXEC (@sql)", connection);
                create.Parameters.AddWithValue("@name", name);
                create.Parameters.AddWithValue("@file", file);
                create.Parameters.AddWithValue("@log", Path.ChangeExtension(file, null) + "_log.ldf");
                create.ExecuteNonQuery();
                connection.ChangeDatabase(name);
                new SqlCommand(File.ReadAllText(FilesGenerated[ScriptFile]), connection).ExecuteNonQuery();
                connection.ChangeDatabase("master");
                var detach = new SqlCommand("sp_detach_db", connection) { CommandType = CommandType.StoredProcedure };
                detach.Parameters.AddWithValue("@dbname", name);
                detach.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds the generated settings to an existing Web.config: an element it lacks is added
        /// whole, one it has is merged child by child. Elements are matched by name and by their
        /// key, name or path attribute.
        /// </summary>
        private void MergeWebConfig(string generated, string webConfigPath)
        {
            logMessage("Merging settings into " + webConfigPath);
            var source = new XmlDocument();
            source.LoadXml(generated);
            var target = new XmlDocument { PreserveWhitespace = true };
            target.Load(webConfigPath);
            Merge(source.DocumentElement, target.DocumentElement);
            target.Save(webConfigPath);
        }

        private static void Merge(XmlElement source, XmlElement target)
        {
            foreach (XmlElement child in source.ChildNodes.OfType<XmlElement>())
            {
                XmlElement match = target.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == child.Name && Identity(e) == Identity(child));
                if (match == null)
                {
                    target.AppendChild(target.OwnerDocument.ImportNode(child, true));
                }
                else
                {
                    Merge(child, match);
                }
            }
        }

        private static string Identity(XmlElement element)
        {
            return element.GetAttribute("key") + element.GetAttribute("name") + element.GetAttribute("path");
        }
    }
}
