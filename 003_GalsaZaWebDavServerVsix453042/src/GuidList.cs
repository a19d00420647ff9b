/*
 * Holds the package GUID string and the command-set GUID, which keys both menu commands the
 * package registers.
 */
using System;

namespace GalsaZa.WebDav.Server.Vsix4_5_3042
{
    static class GuidList
    {
        public const string guidVSPackage2012PkgString = "abcdf32b-7fe8-467a-8138-a46c063b385b";
        public const string guidVSPackage2012CmdSetString = "bfaf172e-31c4-4789-9ab9-749c3959723f";

        public static readonly Guid guidWizardPackage2010Project = new Guid(guidVSPackage2012CmdSetString);
    };
}
