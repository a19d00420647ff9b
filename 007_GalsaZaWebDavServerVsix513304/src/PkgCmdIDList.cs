/*
 * Defines the IDs of the two menu commands; with the command-set GUID each forms a CommandID, and
 * the execute handler branches on it.
 */
namespace GalsaZa.WebDav.Server.Vsix5_1_3304
{
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member", Justification = "pkgcmdset.h uses a multidimensional array")]
    internal static class PkgCmdIDList
    {
        public const uint AddGalsaZaWebDAVServerImpl = 0x100;
        public const uint AddGalsaZaCalDAVCardDAVServerImpl = 0x101;
    };
}
