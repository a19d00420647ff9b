namespace WebDAVServer.FileSystemStorage.Authentication
{
    /// <summary>Basic authentication of WebDAV requests.</summary>
    public class BasicAuthMiddleware : AuthenticationBase
    {
    }
}
