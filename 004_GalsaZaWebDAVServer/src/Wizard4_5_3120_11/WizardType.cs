namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11
{
    /// <summary>
    /// Which server the wizard adds: it picks the pages and the form's caption.
    /// </summary>
    public enum WizardType
    {
        WebDAVServer,
        CalDAVCardDAVServer
    }
}
