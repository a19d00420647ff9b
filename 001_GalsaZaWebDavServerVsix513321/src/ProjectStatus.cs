namespace GalsaZa.WebDav.Server.Vsix5_1_3321
{
    /// <summary>
    /// enum representing the state of the WebDav Engine within a project
    /// </summary>
    public enum ProjectStatus
    {
        WebDavAlreadyAdded = 0,
        /// <summary>
        /// Only this value enables the menu commands and lets the wizard run.
        /// </summary>
        WebDavCanBeAdded = 1,
        WrongProjectType = 2,
        WrongLanguage = 3
    }
}
