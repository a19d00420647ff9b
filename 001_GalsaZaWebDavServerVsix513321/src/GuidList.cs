/*
 * Package and command set GUID strings, with the command set one also parsed for registering both
 * menu commands.
 */
namespace GalsaZa.WebDav.Server.Vsix5_1_3321
{
    using System;

    static class GuidList
    {
        public const string guidVSPackage2012PkgString = "4e4a4cfa-c680-4ebb-82ae-b9f448a563b4";
        public const string guidVSPackage2012CmdSetString = "1568e8a4-8cf2-467b-afa8-6e86b511af0b";

        public static readonly Guid guidWizardPackage2010Project = new Guid(guidVSPackage2012CmdSetString);
    };
}
