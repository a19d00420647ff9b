// Stand-in for System.DirectoryServices.AccountManagement (part of .NET Framework on Windows, missing
// in Mono): the members the wizard names. Its host is the Windows account store, which is not here,
// so every lookup fails as it does when no domain controller answers.
using System;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine,
        Domain,
        ApplicationDirectory
    }

    public enum IdentityType
    {
        SamAccountName,
        Name
    }

    public class PrincipalContext
    {
        public PrincipalContext(ContextType contextType)
        {
            ContextType = contextType;
        }

        public ContextType ContextType { get; private set; }
    }

    public class UserPrincipal
    {
        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            throw new PrincipalOperationException("No Windows account store is available.");
        }
    }

    public class PrincipalOperationException : Exception
    {
        public PrincipalOperationException(string message) : base(message)
        {
        }
    }
}
