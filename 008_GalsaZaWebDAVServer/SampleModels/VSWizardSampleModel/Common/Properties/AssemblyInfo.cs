using System.Reflection;

[assembly: AssemblyTitle("WebDAVServer")]
[assembly: AssemblyVersion("1.0.0.0")]
