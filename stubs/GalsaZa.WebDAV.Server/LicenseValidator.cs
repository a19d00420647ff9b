// Stand-in for GalsaZa.WebDAV.Server.dll, the server engine library (the product's own engine, not in
// this repository): only what the wizards call. Its assembly version is the server version they show.
// No licence key exists for it: the validator refuses every licence.
using System;
using System.Threading.Tasks;
using GalsaZa.WebDAV.Server.Exceptions;

namespace GalsaZa.WebDAV.Server.License
{
    public static class LicenseValidator
    {
        /// <summary>Throws when the licence is not valid; here no licence is.</summary>
        public static void CheckLicenseIsValid(string license)
        {
            throw new LicenseException(string.IsNullOrEmpty(license) ? "The license is empty." : "The license is not valid.");
        }

        /// <summary>The same check, as the .NET 4.6 engine offers it.</summary>
        public static Task CheckLicenseIsValidAsync(string license)
        {
            return Task.Run(() => CheckLicenseIsValid(license));
        }
    }
}

namespace GalsaZa.WebDAV.Server.Exceptions
{
    public class LicenseException : Exception
    {
        public LicenseException(string message) : base(message)
        {
        }
    }
}
