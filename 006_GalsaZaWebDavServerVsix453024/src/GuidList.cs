/*
 * Holds the package GUID string and the command-set GUID, which is also parsed into a Guid that
 * identifies both menu commands.
 */
using System;

namespace GalsaZa.WebDav.Server.Vsix4_5_3024
{
    static class GuidList
    {
        public const string guidVSPackage2012PkgString = "154118b0-a54b-4f8a-bbe8-727838c69117";
        public const string guidVSPackage2012CmdSetString = "b7749948-c65f-4bb6-973d-fc98b2f735dd";
        /// <summary>
        /// Parsed from the command-set string, not the package string.
        /// </summary>
        public static readonly Guid guidWizardPackage2010Project = new Guid(guidVSPackage2012CmdSetString);
    }
}
