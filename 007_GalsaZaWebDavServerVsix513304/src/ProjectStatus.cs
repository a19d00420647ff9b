namespace GalsaZa.WebDav.Server.Vsix5_1_3304
{
    /// <summary>
    /// Known hoster project statuses. Indicates why current project is 
    /// enabled or disabled in the Add DAV folder menu.
    /// </summary>
    public enum ProjectStatus
    {
        /// <summary>
        /// WebDAV server implementation cannot be added to this project because it
        /// already contains WebDAV server implementation.
        /// </summary>
		WebDavAlreadyAdded = 0,

        /// <summary>
        /// All checks positive, installer can be added to the current project.
        /// </summary>
        WebDavCanBeAdded = 1,

        /// <summary>
        /// Selected project type is wrong (only ASP.NET Web Application or 
        /// ASP.NET Web Site projects are supported now).
        /// </summary>
        WrongProjectType = 2,

        /// <summary>
        /// WebDAV server implementation can be added to C# Web applications and Web sites only.
        /// </summary>
        WrongLanguage = 3

    }
}
