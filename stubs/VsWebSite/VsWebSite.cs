// Stand-in for VsWebSite.Interop, Visual Studio's web site automation interfaces (not served): the
// members the wizard calls. Visual Studio, the host, implements them.
using System.Collections;

namespace VsWebSite
{
    public interface VSWebSite
    {
        AssemblyReferences References { get; }
        void Refresh();
    }

    public interface AssemblyReferences : IEnumerable
    {
        AssemblyReference AddFromFile(string path);
        AssemblyReference AddFromGAC(string assemblyName);
    }

    public interface AssemblyReference
    {
        string Name { get; }
        string FullPath { get; }
        void Remove();
    }

    public enum prjWebSiteType
    {
        prjWebSiteTypeCassini = 0
    }
}
