// Part of the stand-in for Visual Studio (the host program, which is not rebuilt here): each start
// below does Visual Studio's part and no more. It creates the real classes, hands them the stand-in
// and calls what Visual Studio calls.
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;

namespace VisualStudioHost
{
    static class Program
    {
        const string Usage = "VisualStudioHost.exe vsix <package.dll> <project folder> [webdav|caldav]";

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length >= 3 && args[0] == "vsix")
                return RunVsix(args[1], args[2], args.Length > 3 ? args[3] : "webdav");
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

        /// <summary>The captions that the package's command table gives its two commands.</summary>
        static string[] MenuCaptions(string packagePath)
        {
            string version = packagePath.Contains("5_1_3321") ? "5.1.3321" : packagePath.Contains("5_1_3304") ? "5.1.3304"
                : packagePath.Contains("4_5_3042") ? "4.5.3042" : packagePath.Contains("4_5_3024") ? "4.5.3024" : "4.5.3120";
            return new[] { "Add CalDAV/CardDAV Server Implementation " + version + "...", "Add WebDAV Server Implementation " + version + "..." };
        }
    }
}
