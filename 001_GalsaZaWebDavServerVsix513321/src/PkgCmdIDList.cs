/*
 * Menu command IDs: RunMethod passes the WebDAV wizard name only for 0x100, otherwise the
 * CalDAV/CardDAV one.
 */
namespace GalsaZa.WebDav.Server.Vsix5_1_3321
{
    static class PkgCmdIDList
    {
        public const uint AddGalsaZaWebDAVServerImpl = 0x100; // AddGalsaZaWebDAVServerImpl
        public const uint AddGalsaZaCalDAVCardDAVServerImpl = 0x101; // AddGalsaZaCalDAVCardDAVServerImpl
    };
}
