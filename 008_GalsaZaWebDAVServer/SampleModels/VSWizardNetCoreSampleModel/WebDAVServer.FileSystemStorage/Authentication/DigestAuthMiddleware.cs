namespace WebDAVServer.FileSystemStorage.Authentication
{
    /// <summary>Digest authentication of WebDAV requests.</summary>
    public class DigestAuthMiddleware : AuthenticationBase
    {
    }
}
