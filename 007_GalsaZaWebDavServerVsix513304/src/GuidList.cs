/*
 * Holds the GUID strings for the package and its command set, plus the command-set GUID parsed
 * once into a Guid.
 */
using System;

namespace GalsaZa.WebDav.Server.Vsix5_1_3304
{
    internal static class GuidList
    {
        public const string guidVSPackage2012PkgString = "8a625e16-734b-42d8-906c-9afca17c7b32";
        public const string guidVSPackage2012CmdSetString = "43cf0050-26c6-431f-ac24-de6a61ee21fb";

        public static readonly Guid guidWizardPackage2010Project = new Guid(guidVSPackage2012CmdSetString);
    };
}
