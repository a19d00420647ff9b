namespace WebDAVServer.FileSystemStorage.Authentication
{
    /// <summary>A user that may log in to the WebDAV server.</summary>
    public class DavUser
    {
        public string Name { get; set; }
        public string Password { get; set; }
    }
}
