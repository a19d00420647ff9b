/*
 * Registers Visual Studio wizard assemblies for COM with regasm and records the product's install
 * folder in the registry. Main shows a tiny borderless form, then splits its single argument into
 * two paths and passes them to RegisterWizard. RegisterWizard checks the GAC for each
 * text-templating version and registers one wizard folder per version found. Every step logs
 * through WriteFile to a text file in the user's Documents folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PrivaTix
{
    static class Program
    {
        /// <summary>
        /// The Windows directory; empty where there is none, as under Mono.
        /// </summary>
        static readonly string windir = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        /// <summary>
        /// With an empty windir this becomes a relative path.
        /// </summary>
        static readonly string gacDir = Path.Combine(windir, "Microsoft.NET\\assembly\\GAC_MSIL");
        private static Form mainForm;

        [STAThread]
        static int Main(string[] args)
        {
            // Load fires during Show, so the two-second pause and close below run before the
            // arguments are read.
            mainForm = new Form();
            mainForm.FormBorderStyle = FormBorderStyle.None;
            mainForm.Load += mainForm_Load;
            mainForm.Show();
            mainForm.Size = new System.Drawing.Size(3, 3);

            if (args.Length < 1)
            {
                return 1;
            }

            // The argument must hold two paths joined by '@'.
            string[] paths = args[0].Split('@');
            RegisterWizard(paths[0], paths[1]);
            
            return 0;
            
        }

        static void mainForm_Load(object sender, EventArgs e)
        {
            Thread.Sleep(2000);
            Application.OpenForms[0].Close();
        }

        public static void RegisterWizard(string installPath, string binaryPath)
        {
            try
            {
                WriteFile(DateTime.Now.ToString("u") + Environment.NewLine + Environment.OSVersion.VersionString);
                // These three checks run before any registration, so a GAC lookup that throws
                // skips every regasm call.
                bool textTemplating11 = DoesAssemblyExistsInGac("Microsoft.VisualStudio.TextTemplating.11.0");
                bool textTemplating12 = DoesAssemblyExistsInGac("Microsoft.VisualStudio.TextTemplating.12.0");
                bool textTemplating14 = DoesAssemblyExistsInGac("Microsoft.VisualStudio.TextTemplating.14.0");
                WriteFile("textTemplating11 = " + textTemplating11);
                WriteFile("textTemplating12 = " + textTemplating12);
                WriteFile("textTemplating14 = " + textTemplating14);

                RegasmAssembly(binaryPath);
                WriteRegistry(binaryPath);
                // For example, C:\P\VSWizard\bin becomes C:\P\VSWizard15\bin. A path without a
                // VSWizard\ segment is left unchanged, so the same folder is registered again.
                string path15 = binaryPath.Replace(@"VSWizard\", @"VSWizard15\");
                RegasmAssembly(path15, "GalsaZa.WebDAV.Server.Wizard.dll");
                RegasmAssembly(path15, "GalsaZa.WebDAV.Server.NetCoreWizard.dll");
                if (textTemplating14)
                {
                    string path14 = binaryPath.Replace(@"VSWizard\", @"VSWizard14\");
                    RegasmAssembly(path14, "GalsaZa.WebDAV.Server.Wizard.dll");
                }
                if (textTemplating12)
                {
                    string path12 = binaryPath.Replace(@"VSWizard\", @"VSWizard12\");
                    RegasmAssembly(path12, "GalsaZa.WebDAV.Server.Wizard.dll");
                }
                if (textTemplating11)
                {
                    string path11 = binaryPath.Replace(@"VSWizard\", @"VSWizard11\");
                    RegasmAssembly(path11, "GalsaZa.WebDAV.Server.Wizard.dll");
                }
            }
            catch (Exception ex)
            {
                // All failures end up here, in the log file, rather than in Main's exit code.
                WriteFile(ex.ToString());
            }
        }

        private static void RegasmAssembly(string binaryPath, string assemblyName = "GalsaZa.WebDAV.Server.Wizard.dll")
        {
            string pathVSWizardDll = Path.Combine(binaryPath, assemblyName);

            string regasmPath = Path.Combine(windir, @"Microsoft.NET\Framework\v4.0.30319\regasm.exe");

            if (!File.Exists(regasmPath))
            {
                // The fallback path is not checked; if it is missing too, Process.Start fails.
                regasmPath = regasmPath.Replace(@"v4.0.30319", @"v2.0.50727");
            }

            // The process is not awaited, so several regasm runs may overlap and their results are
            // not checked.
            Process.Start(new ProcessStartInfo(regasmPath, @" /codebase """ + pathVSWizardDll + @"""") { CreateNoWindow = false });
        }

        private static bool DoesAssemblyExistsInGac(string name)
        {
            // The name is used as a search pattern with no wildcards, so only a folder with
            // exactly that name matches.
            string[] folders = Directory.GetDirectories(gacDir, name);
            return folders.Length != 0;
        }

        private static void WriteRegistry(string path)
        {
            using (RegistryKey serverKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\GalsaZa\\WebDAV Server Engine .NET"))
            {
                // The value stored is the parent of the wizard folder; the version lookup climbs
                // one more level above that.
                DirectoryInfo parentDir = (new DirectoryInfo(path)).Parent;
                if (parentDir != null)
                {
                    string value = parentDir.FullName;
                    // If the version lookup returned null, SetValue writes the key's default
                    // value.
                    if (serverKey != null)
                        serverKey.SetValue(GetServerVersionNumber(value), value);
                }
            }
        }

        private static string GetServerVersionNumber(string path)
        {
            // This is the grandparent of the wizard binary path.
            string baseFolder = (new DirectoryInfo(path)).Parent.FullName;

            string result = null;
            try
            {
                result = Assembly.LoadFrom(Path.Combine(baseFolder, @"Server\bin\.Net 3.5\GalsaZa.WebDAV.Server.dll")).GetName().Version.ToString();
                if (result.EndsWith(".0"))
                {
                    result = result.TrimEnd('0').TrimEnd('.');
                }
            }
            catch (Exception ex)
            {
                WriteFile(ex.ToString());
            }
            return result;
        }

        private static void WriteFile(string s)
        {
            // The file is reopened for every call and grows across runs because each line is
            // appended.
            FileInfo f = new FileInfo(Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.Personal), "galsaza_install_log.txt"));
            using (StreamWriter log = f.AppendText())
            {
                log.WriteLine(s);
            }
        }
    }
}
