namespace WebDAVServer.FileSystemStorage.Authentication
{
    /// <summary>Checks the user name and password sent with a request.</summary>
    public abstract class AuthenticationBase
    {
        protected bool IsValid(DavUser user, string password) => user != null && user.Password == password;
    }
}
