namespace WebDAVServer.SqlStorage.Authentication
{
    /// <summary>Digest authentication of WebDAV requests.</summary>
    public class DigestAuthMiddleware : AuthenticationBase
    {
    }
}
