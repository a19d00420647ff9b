// Part of the stand-in for Visual Studio (the host program, which is not rebuilt here): the DTE, its
// solution, projects and menus, made of Fake objects with the members the parts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.VisualStudio.CommandBars;
using Microsoft.VisualStudio.Shell.Interop;
using VSLangProj;

namespace VisualStudioHost
{
    /// <summary>The DTE: it is also the OLE service provider that hands out IVsSolution.</summary>
    public interface IHostDte : DTE, EnvDTE80.DTE2, Microsoft.VisualStudio.OLE.Interop.IServiceProvider
    {
    }

    /// <summary>A project's hierarchy, which tells its project type GUIDs.</summary>
    public interface IHostHierarchy : IVsHierarchy, IVsAggregatableProject
    {
    }

    public static class VisualStudio
    {
        public const string CSharpProject = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
        public const string WebSite = "{E24C65DC-7377-472b-9ABA-BC803B73C61A}";
        public const string WebApplication = "{349C5851-65DF-11DA-9384-00065B846F21}";
        const int E_NOINTERFACE = unchecked((int)0x80004002);

        /// <summary>A DTE of the given version with an empty solution and the Project menus.</summary>
        public static IHostDte NewDte(string version, params string[] menuCaptions)
        {
            var projects = new List<Project>();
            IHostDte dte = null;
            IVsSolution vsSolution = Fake.Of<IVsSolution>("GetProjectOfUniqueName", Fake.Call(args =>
            {
                Project project = projects.FirstOrDefault(p => p.UniqueName == (string)args[0]);
                if (project == null)
                    return E_NOINTERFACE;
                args[1] = Fake.Of<IHostHierarchy>("GetAggregateProjectTypeGuids", Fake.Call(a =>
                {
                    a[0] = Fake.MembersOf(project)["ProjectTypeGuids"];
                    return 0;
                }));
                return 0;
            }));
            dte = Fake.Of<IHostDte>(
                "Version", version,
                "RegistryRoot", @"Software\Microsoft\VisualStudio\" + version + "_Config",
                "CommandBars", NewCommandBars(menuCaptions, "Project", "Web Project Folder"),
                "ActiveSolutionProjects", new object[0],
                "SuppressUI", false,
                "Commands", NewCommands(),
                "Windows", Fake.Of<Windows>("Item", Fake.Call(args => Fake.Of<Window>("Object",
                    Fake.Of<UIHierarchy>("UIHierarchyItems", Fake.Of<UIHierarchyItems>("Count", 0))))),
                "Solution", NewSolution(projects),
                "OpenedFiles", new List<string>(),
                "QueryService", Fake.Call(args =>
                {
                    Guid service = (Guid)args[0];
                    args[2] = IntPtr.Zero;
                    object found = service == typeof(IVsSolution).GUID ? vsSolution
                        : service == typeof(DTE).GUID || service == typeof(EnvDTE80.DTE2).GUID ? (object)dte : null;
                    if (found == null)
                        return E_NOINTERFACE;
                    args[2] = Marshal.GetIUnknownForObject(found);
                    return 0;
                }));
            Fake.MembersOf(dte.Solution)["DTE"] = dte;
            return dte;
        }

        static Solution NewSolution(List<Project> projects)
        {
            Projects solutionProjects = Fake.Of<Projects>(
                "Count", Fake.Call(args => projects.Count),
                "Item", Fake.Call(args => projects[Convert.ToInt32(args[0]) - 1]),
                "GetEnumerator", Fake.Enumerate(projects));
            Solution solution = null;
            solution = Fake.Of<Solution>(
                "Projects", solutionProjects,
                "FullName", "",
                "SolutionBuild", Fake.Of<SolutionBuild>("StartupProjects", null),
                "ProjectList", projects,
                "Create", Fake.Call(args => Fake.MembersOf(solution)["FullName"] = Path.Combine((string)args[0], (string)args[1])),
                "SaveAs", Fake.Call(args => Fake.MembersOf(solution)["FullName"] = args[0]),
                "AddFromFile", Fake.Call(args =>
                {
                    string projectFile = (string)args[0];
                    string typeGuids = File.ReadAllLines(projectFile).Where(l => l.Contains("<ProjectTypeGuids>"))
                        .Select(l => l.Trim().Replace("<ProjectTypeGuids>", "").Replace("</ProjectTypeGuids>", "")).FirstOrDefault();
                    return AddProject((IHostDte)Fake.MembersOf(solution)["DTE"], projectFile, new string[0], typeGuids ?? CSharpProject);
                }));
            return solution;
        }

        /// <summary>Adds a C# project, a web application unless other type GUIDs are given, and selects it.</summary>
        public static Project AddProject(IHostDte dte, string projectFile, string[] references, string typeGuids = WebApplication + ";" + CSharpProject)
        {
            var referenceList = new List<Reference>();
            References vsReferences = Fake.Of<References>(
                "GetEnumerator", Fake.Enumerate(referenceList),
                "Count", Fake.Call(args => referenceList.Count),
                "Add", Fake.Call(args =>
                {
                    Reference reference = NewReference((string)args[0]);
                    referenceList.Add(reference);
                    return reference;
                }));
            foreach (string name in references)
                referenceList.Add(NewReference(name));
            // Every project gets these fixed values whatever its file holds;
            // TargetFrameworkMoniker is always .NET Framework 4.5, and a name missing here reads
            // as null.
            var properties = new Dictionary<string, object>
            {
                { "FullPath", Path.GetDirectoryName(projectFile) + Path.DirectorySeparatorChar },
                { "TargetFrameworkMoniker", ".NETFramework,Version=v4.5" },
                { "WebApplication.BrowseURL", "http://localhost:8081" },
                { "WebApplication.UseIIS", false },
                { "WebApplication.DevelopmentServerCommandLine", "" },
            };
            // In this stub CodeModel is null and SaveAs writes nothing, unlike Visual Studio,
            // where a C# project has a code model and SaveAs saves the project file.
            Project project = Fake.Of<Project>(
                "Kind", CSharpProject,
                "Name", Path.GetFileNameWithoutExtension(projectFile),
                "FullName", projectFile,
                "UniqueName", Path.GetFileName(projectFile),
                "DTE", dte,
                "CodeModel", null,
                "Object", Fake.Of<VSProject>("References", vsReferences),
                "Properties", NewProperties(properties),
                "ProjectItems", NewProjectItems(dte, Path.GetDirectoryName(projectFile)),
                "SaveAs", Fake.Call(args => null),
                "ProjectTypeGuids", typeGuids);
            ((List<Project>)Fake.MembersOf(dte.Solution)["ProjectList"]).Add(project);
            Fake.MembersOf(dte)["ActiveSolutionProjects"] = new object[] { project };
            return project;
        }

        /// <summary>The project's items: files of its folder by name; opening one records it in the DTE's OpenedFiles, adding records the path in Added.</summary>
        static ProjectItems NewProjectItems(IHostDte dte, string folder)
        {
            var added = new List<string>();
            // AddFromDirectory and AddFromFile only record the path in Added and return null,
            // unlike Visual Studio, which adds the items to the project and returns the new
            // ProjectItem.
            return Fake.Of<ProjectItems>(
                "Added", added,
                "Item", Fake.Call(args =>
                {
                    string path = Path.Combine(folder, (string)args[0]);
                    if (!File.Exists(path))
                        throw new ArgumentException("No item " + args[0]);
                    // Open here only records the path and returns null, where Visual Studio opens
                    // the file and returns its Window.
                    return Fake.Of<ProjectItem>(
                        "Name", args[0],
                        "Document", null,
                        "FileCount", (short)1,
                        "FileNames", Fake.Call(a => path),
                        "Open", Fake.Call(a =>
                        {
                            ((List<string>)Fake.MembersOf(dte)["OpenedFiles"]).Add(path);
                            return null;
                        }));
                }),
                "AddFromDirectory", Fake.Call(args => { added.Add((string)args[0]); return null; }),
                "AddFromFile", Fake.Call(args => { added.Add((string)args[0]); return null; }));
        }

        static Reference NewReference(string nameOrPath)
        {
            string name = nameOrPath.Split(',')[0];
            if (name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                name = Path.GetFileNameWithoutExtension(name);
            return Fake.Of<Reference>("Name", name, "Path", nameOrPath);
        }

        /// <summary>Properties read and written through Item(name).Value, starting from the given values.</summary>
        public static Properties NewProperties(Dictionary<string, object> values)
        {
            var properties = new Dictionary<string, Property>();
            return Fake.Of<Properties>("Item", Fake.Call(args =>
            {
                string name = (string)args[0];
                // An unknown name yields a new property holding null in this stub, unlike Visual
                // Studio's Properties.Item, which throws ArgumentException.
                if (!properties.ContainsKey(name))
                    properties[name] = Fake.Of<Property>("Name", name, "Value", values.ContainsKey(name) ? values[name] : null);
                return properties[name];
            }));
        }

        /// <summary>An add-in as Visual Studio hands it to OnConnection.</summary>
        public static AddIn NewAddIn(string progId)
        {
            return Fake.Of<AddIn>("ProgID", progId);
        }

        /// <summary>Named commands; each one's controls go into the menus it is added to.</summary>
        static EnvDTE80.Commands2 NewCommands()
        {
            var commands = new Dictionary<string, Command>();
            return Fake.Of<EnvDTE80.Commands2>(
                "Item", Fake.Call(args =>
                {
                    Command command;
                    if (!commands.TryGetValue((string)args[0], out command))
                        throw new ArgumentException("No command " + args[0]);
                    return command;
                }),
                "AddNamedCommand2", Fake.Call(args =>
                {
                    string name = ((AddIn)args[0]).ProgID + "." + args[1];
                    Command command = null;
                    command = Fake.Of<Command>(
                        "Name", name,
                        "AddControl", Fake.Call(a => ((Func<object[], object>)Fake.MembersOf(a[0])["Insert"])(new[] { args[2], a[1] })),
                        "Delete", Fake.Call(a => commands.Remove(name)));
                    commands[name] = command;
                    return command;
                }),
                "CommandInfo", Fake.Call(args =>
                {
                    object guid, id;
                    Fake.MembersOf(args[0]).TryGetValue("CommandGuid", out guid);
                    Fake.MembersOf(args[0]).TryGetValue("CommandId", out id);
                    args[1] = guid ?? Guid.Empty.ToString("B");
                    args[2] = id ?? 0;
                    return null;
                }));
        }

        /// <summary>Menus by name, each holding controls with the given captions and a few standard ones around them.</summary>
        static CommandBars NewCommandBars(string[] captions, params string[] names)
        {
            var bars = names.ToDictionary(name => name, name => NewCommandBar(name, captions));
            return Fake.Of<CommandBars>("Item", Fake.Call(args =>
            {
                CommandBar bar;
                if (!bars.TryGetValue((string)args[0], out bar))
                    throw new ArgumentException("No command bar " + args[0]);
                return bar;
            }));
        }

        /// <summary>A menu whose controls are numbered from 1, as Visual Studio numbers them.</summary>
        public static CommandBar NewCommandBar(string name, IEnumerable<string> captions)
        {
            var list = new List<CommandBarControl>();
            CommandBar bar = null;
            CommandBarControls controls = Fake.Of<CommandBarControls>(
                "Count", Fake.Call(args => list.Count),
                "Item", Fake.Call(args =>
                {
                    int index = Convert.ToInt32(args[0]);
                    if (index < 1 || index > list.Count)
                        throw new ArgumentException("No control " + index + " in " + name);
                    return list[index - 1];
                }),
                "GetEnumerator", Fake.Call(args => list.ToList().GetEnumerator()));
            bar = Fake.Of<CommandBar>("Name", name, "Controls", controls);
            Fake.MembersOf(bar)["Insert"] = Fake.Call(args =>
            {
                CommandBarControl control = NewControl(list, (string)args[0]);
                list.Insert(Math.Min(Math.Max(Convert.ToInt32(args[1]), 1), list.Count + 1) - 1, control);
                return control;
            });
            foreach (string caption in new[] { "Add Reference..." }.Concat(captions).Concat(new[] { "Properties" }))
                list.Add(NewControl(list, caption));
            // Visual Studio's Add Reference command, after which add-ins put their entries.
            Fake.MembersOf(list[0])["CommandGuid"] = "{1496A755-94DE-11D0-8C3F-00C04FC2AAE2}";
            Fake.MembersOf(list[0])["CommandId"] = 1130;
            return bar;
        }

        static CommandBarControl NewControl(List<CommandBarControl> list, string caption)
        {
            CommandBarControl control = null;
            control = Fake.Of<CommandBarControl>(
                "Caption", caption,
                "BeginGroup", false,
                "Index", Fake.Call(args => list.IndexOf(control) + 1),
                "Delete", Fake.Call(args => list.Remove(control)),
                "Move", Fake.Call(args =>
                {
                    list.Remove(control);
                    list.Insert(Convert.ToInt32(args[1]) - 1, control);
                    return control;
                }));
            return control;
        }
    }
}
