// Stand-in for Visual Studio's Microsoft.VisualStudio.Shell.15.0 (the host's own assembly): only the
// Package members, menu command classes and registration attributes the VSIX packages use. The
// served Shell.15.0 loads WPF when a package is sited, and WPF does not run here.
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using OleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Microsoft.VisualStudio
{
    public static class VSConstants
    {
        public const int S_OK = 0;
    }
}

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>A package as Visual Studio sites it: SetSite hands it the host's services, then Initialize runs.</summary>
    public abstract class Package : System.IServiceProvider
    {
        static OleServiceProvider globalSite;
        OleServiceProvider site;
        OleMenuCommandService menuCommandService;

        /// <summary>Called by the host once it has created the package.</summary>
        public void SetSite(OleServiceProvider serviceProvider)
        {
            site = globalSite = serviceProvider;
            Initialize();
        }

        protected virtual void Initialize()
        {
        }

        /// <summary>The menu command service belongs to the package; every other service comes from the host.</summary>
        protected object GetService(Type serviceType)
        {
            if (serviceType == typeof(IMenuCommandService))
                return menuCommandService ?? (menuCommandService = new OleMenuCommandService(this));
            return QueryService(site, serviceType);
        }

        object System.IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        public static object GetGlobalService(Type serviceType)
        {
            return QueryService(globalSite, serviceType);
        }

        /// <summary>The host's configuration key, e.g. Software\Microsoft\VisualStudio\15.0_Config.</summary>
        public RegistryKey ApplicationRegistryRoot
        {
            get { return Registry.CurrentUser.CreateSubKey(((EnvDTE.DTE)GetService(typeof(EnvDTE.DTE))).RegistryRoot); }
        }

        static object QueryService(OleServiceProvider provider, Type serviceType)
        {
            if (provider == null)
                return null;
            Guid service = serviceType.GUID;
            Guid iid = new Guid("00000000-0000-0000-C000-000000000046"); // IUnknown
            IntPtr unknown;
            if (provider.QueryService(ref service, ref iid, out unknown) != VSConstants.S_OK || unknown == IntPtr.Zero)
                return null;
            object result = Marshal.GetObjectForIUnknown(unknown);
            Marshal.Release(unknown);
            return result;
        }
    }

    /// <summary>A menu command whose BeforeQueryStatus runs each time the host asks for its status.</summary>
    public class OleMenuCommand : MenuCommand
    {
        public OleMenuCommand(EventHandler invokeHandler, CommandID id) : base(invokeHandler, id)
        {
        }

        public event EventHandler BeforeQueryStatus;

        public override int OleStatus
        {
            get
            {
                BeforeQueryStatus?.Invoke(this, EventArgs.Empty);
                return base.OleStatus;
            }
        }
    }

    public class OleMenuCommandService : MenuCommandService
    {
        public OleMenuCommandService(System.IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PackageRegistrationAttribute : Attribute
    {
        public bool UseManagedResourcesOnly { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InstalledProductRegistrationAttribute : Attribute
    {
        public InstalledProductRegistrationAttribute(string productName, string productDetails, string productId)
        {
        }

        public int IconResourceID { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideMenuResourceAttribute : Attribute
    {
        public ProvideMenuResourceAttribute(string resourceID, int version)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideAutoLoadAttribute : Attribute
    {
        public ProvideAutoLoadAttribute(string cmdUIContextGuid)
        {
        }
    }
}
