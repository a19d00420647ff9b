/*
 * Extension helpers over an EnvDTE Project, used by Connect. GetProjectTypeGuids finds the
 * project's hierarchy through the solution service and parses its aggregate project type GUID
 * list. Connect.QueryStatus checks that list against the EnvDTEProjectType constants to decide
 * whether its commands are supported. GetFullPath returns either the .csproj file path or a folder
 * path ending in one backslash. The private GetService pair reaches the IVsSolution service by
 * treating the DTE object as an OLE service provider.
 */
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.CommandBars;
using System.Runtime.InteropServices;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11
{
    static class EnvDTEProjectExtensions
    {
        public static List<Guid> GetProjectTypeGuids(this Project proj)
        {
            if (proj == null)
            {
                return null;
            }

            // If the hierarchy lookup fails, this stays empty and no GUID is returned.
            string projectTypeGuidString = "";

            // Query Solution services
            IVsSolution ivsSolution = (IVsSolution)GetService(proj.DTE, typeof(IVsSolution));

            // Open a solution persistence key
            IVsHierarchy hierarchyItem;
            // The project's UniqueName is the key that finds its hierarchy object. A zero HRESULT
            // means the lookup succeeded.
            int hr = ivsSolution.GetProjectOfUniqueName(proj.UniqueName, out hierarchyItem);

            //Now get the extensibility interface we are after
            if (hr == 0)
            {
                // The cast throws InvalidCastException if the hierarchy object does not expose the
                // aggregatable project interface.
                IVsAggregatableProject aggregatableProject = (IVsAggregatableProject)hierarchyItem;
                hr = aggregatableProject.GetAggregateProjectTypeGuids(out projectTypeGuidString);
            }

            // The value is a semicolon-separated list, and empty entries are dropped, so
            // "{X};{Y};" gives two GUIDs. A piece that is not valid GUID text makes the Guid
            // constructor throw FormatException.
            string[] typeGuids = projectTypeGuidString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<Guid> result = new List<Guid>(typeGuids.Length);
            foreach (string typeGuid in typeGuids)
                result.Add(new Guid(typeGuid));

            return result;
        }


        private static object GetService(object serviceProvider, Type type)
        {
            return GetService(serviceProvider, type.GUID);
        }

        private static object GetService(object serviceProviderObject, Guid guid)
        {
            object service = null;
            IntPtr servicePointer;

            Guid sidGuid = guid;
            // The service ID and the interface ID are both the requested type's GUID, so the
            // returned pointer is already the interface the caller casts to.
            Guid iidGuid = sidGuid;

            Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)serviceProviderObject;
            int hr = serviceProvider.QueryService(ref sidGuid, ref iidGuid, out servicePointer);
            // ThrowExceptionForHR throws only for failure codes. A nonzero success code falls
            // through, and the method returns null.
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            else if (!servicePointer.Equals(IntPtr.Zero))
            {
                service = Marshal.GetObjectForIUnknown(servicePointer);
                // The runtime callable wrapper holds its own reference, so the raw pointer from
                // QueryService is released here to keep the count balanced.
                Marshal.Release(servicePointer);
            }

            return service;
        }

        public static string GetFullPath(this Project project)
        {
            string path = project.Properties.Item("FullPath").Value.ToString();
            // For a .csproj, FullPath is the folder, so the file name is appended to give the
            // project file path. Otherwise the result is a folder with exactly one trailing
            // backslash: "C:\Site\\" becomes "C:\Site\".
            if (project.FullName.EndsWith(".csproj", StringComparison.InvariantCultureIgnoreCase))
                path = System.IO.Path.Combine(path, System.IO.Path.GetFileName(project.FullName));
            else path = path.TrimEnd('\\') + @"\";
            return path;
        }
    }

    static class EnvDTEProjectType
    {
        internal static Guid CSharp = new Guid("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}");
        internal static Guid WebSite = new Guid("{E24C65DC-7377-472b-9ABA-BC803B73C61A}");
        internal static Guid WebApplication = new Guid("{349C5851-65DF-11DA-9384-00065B846F21}");
        internal static Guid Mvc2 = new Guid("{F85E285D-A4E0-4152-9332-AB1D724D3325}");
        internal static Guid WebDAVStandAloneWebApplication = Guid.Empty;
        internal static Guid WebDAVStandAloneListener = Guid.Empty;
    }
}
