// Part of the stand-in for Visual Studio (the host program, which is not rebuilt here): each start
// below does Visual Studio's part and no more. It creates the real classes, hands them the stand-in
// and calls what Visual Studio calls.
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using Extensibility;
using Microsoft.VisualStudio.Shell;

namespace VisualStudioHost
{
    static class Program
    {
        const string Usage = "VisualStudioHost.exe vsix <package.dll> <project folder> [webdav|caldav]\n" +
            "VisualStudioHost.exe addin <wizard.dll> <project folder> [webdav|caldav]\n" +
            "VisualStudioHost.exe new <wizard.dll> <project name> <folder> [Listener|CalDav|CalDav.Listener]";

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length >= 3 && args[0] == "vsix")
                return RunVsix(args[1], args[2], args.Length > 3 ? args[3] : "webdav");
            if (args.Length >= 3 && args[0] == "addin")
                return RunAddIn(args[1], args[2], args.Length > 3 ? args[3] : "webdav");
            if (args.Length >= 4 && args[0] == "new")
                return RunNewProjectWizard(args[1], args[2], args[3], args.Length > 4 ? args[4] : null);
            Console.Error.WriteLine(Usage);
            return 1;
        }

        /// <summary>
        /// Loads a VSIX package, sites it, asks for the status of its two menu commands on the
        /// project in the folder, and runs the chosen command.
        /// </summary>
        static int RunVsix(string packagePath, string projectFolder, string command)
        {
            IHostDte dte = VisualStudio.NewDte("15.0", MenuCaptions(packagePath));
            string projectFile = Directory.GetFiles(projectFolder, "*.csproj").First();
            VisualStudio.AddProject(dte, Path.GetFullPath(projectFile), new[] { "System", "System.Web" });

            Assembly assembly = Assembly.LoadFrom(packagePath);
            Package package = (Package)Activator.CreateInstance(assembly.GetTypes().First(t => t.IsSubclassOf(typeof(Package))));
            package.SetSite(dte);

            Guid commandSet = (Guid)assembly.GetTypes().First(t => t.Name == "GuidList").GetField("guidWizardPackage2010Project").GetValue(null);
            var commands = (IMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
            MenuCommand webDav = commands.FindCommand(new CommandID(commandSet, 0x100));
            MenuCommand calDav = commands.FindCommand(new CommandID(commandSet, 0x101));
            Console.WriteLine("WebDAV command enabled: " + ((webDav.OleStatus & 2) != 0) + ", CalDAV/CardDAV command enabled: " + ((calDav.OleStatus & 2) != 0));
            (command == "caldav" ? calDav : webDav).Invoke();
            return 0;
        }

        /// <summary>
        /// Loads the add-in, connects it, asks for the status of its command on the project in the
        /// folder, runs the command and disconnects the add-in.
        /// </summary>
        static int RunAddIn(string wizardPath, string projectFolder, string command)
        {
            IHostDte dte = VisualStudio.NewDte("15.0");
            VisualStudio.AddProject(dte, Path.GetFullPath(Directory.GetFiles(projectFolder, "*.csproj").First()), new[] { "System", "System.Web" });
            Type type = Assembly.LoadFrom(wizardPath).GetTypes().First(t => typeof(IDTExtensibility2).IsAssignableFrom(t));
            string progId = type.GetCustomAttribute<System.Runtime.InteropServices.ProgIdAttribute>().Value;
            var addIn = (IDTExtensibility2)Activator.CreateInstance(type);
            Array custom = new object[0];
            addIn.OnConnection(dte, ext_ConnectMode.ext_cm_AfterStartup, VisualStudio.NewAddIn(progId), ref custom);

            string commandName = progId + (command == "caldav" ? ".AddGalsaZaCalDAVCardDAVServerImpl" : ".AddGalsaZaWebDAVServerImpl");
            var target = (IDTCommandTarget)addIn;
            vsCommandStatus status = 0;
            object text = null, input = null, output = null;
            bool handled = false;
            target.QueryStatus(commandName, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
            Console.WriteLine(commandName + ": " + status);
            target.Exec(commandName, vsCommandExecOption.vsCommandExecOptionDoDefault, ref input, ref output, ref handled);
            addIn.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
            return 0;
        }

        /// <summary>Runs a new-project wizard as the New Project dialog does, for .NET Framework 4.5.</summary>
        static int RunNewProjectWizard(string wizardPath, string projectName, string folder, string customParam)
        {
            IHostDte dte = VisualStudio.NewDte("15.0");
            Type type = Assembly.LoadFrom(wizardPath).GetTypes().First(t => typeof(IDTWizard).IsAssignableFrom(t));
            var wizard = (IDTWizard)Activator.CreateInstance(type);
            string projectDir = Path.Combine(Path.GetFullPath(folder), projectName);
            object[] context = { "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", projectName, projectDir, "", false, "", false, "4.6" };
            object[] custom = customParam == null ? new object[0] : new object[] { customParam };
            wizardResult result = wizardResult.wizardResultFailure;
            wizard.Execute(dte, IntPtr.Zero, ref context, ref custom, ref result);
            Console.WriteLine(result);
            return result == wizardResult.wizardResultSuccess ? 0 : 1;
        }

        /// <summary>The captions that the package's command table gives its two commands.</summary>
        static string[] MenuCaptions(string packagePath)
        {
            string version = packagePath.Contains("5_1_3321") ? "5.1.3321" : packagePath.Contains("5_1_3304") ? "5.1.3304"
                : packagePath.Contains("4_5_3042") ? "4.5.3042" : packagePath.Contains("4_5_3024") ? "4.5.3024" : "4.5.3120";
            return new[] { "Add CalDAV/CardDAV Server Implementation " + version + "...", "Add WebDAV Server Implementation " + version + "..." };
        }
    }
}
