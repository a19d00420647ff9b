namespace WebDAVServer.SqlStorage.Authentication
{
    /// <summary>Basic authentication of WebDAV requests.</summary>
    public class BasicAuthMiddleware : AuthenticationBase
    {
    }
}
