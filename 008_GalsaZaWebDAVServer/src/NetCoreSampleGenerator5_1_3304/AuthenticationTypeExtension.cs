/*
 * Tests whether an AuthenticationType value includes a given flag, written as an extension method.
 */
using GalsaZa.WebDAV.Server;
using GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3321;

namespace GalsaZa.WebDAV.Server.NetCoreSampleGenerator5_1_3304
{
    public static class AuthenticationTypeExtension
    {
        public static bool HasFlag(this AuthenticationType authType, AuthenticationType flag)
        {
            // True only when all bits of flag are set; a zero flag always yields true.
            return (authType & flag) == flag;
        }
    }
}
