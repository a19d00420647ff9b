namespace GalsaZa.WebDAV.Server.Wizard.RegistrationWizard
{
    /// <summary>
    /// The registration step shown: request a trial licence, check the e-mail, give the licence
    /// file, thank-you; Finished closes the form.
    /// </summary>
    internal enum State
    {
        Step1,
        Step2,
        Step3,
        Step4,
        Finished
    }
}
