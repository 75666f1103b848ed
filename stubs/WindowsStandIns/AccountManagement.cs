// Stand-in for account validation (System.DirectoryServices.AccountManagement): the accounts of this computer
// are the lines of the accounts file in the stand-in folder (user name, tab, password); no domain controller is
// reachable, so a Domain context is down, as is a Machine context of another computer.
using System;
using System.Linq;
using WindowsStandIns;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine = 0,
        Domain = 1
    }

    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message)
            : base(message)
        { }
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType, string name)
        {
            if (contextType != ContextType.Machine || !StandInState.IsThisComputer(name))
            {
                throw new PrincipalServerDownException("The server could not be contacted.");
            }
        }

        public bool ValidateCredentials(string userName, string password)
        {
            return StandInState.ReadLines("accounts").Select(line => line.Split(new[] { '\t' }, 2))
                .Any(f => f.Length == 2 && string.Equals(f[0], userName, StringComparison.OrdinalIgnoreCase) && f[1] == password);
        }

        public void Dispose()
        { }
    }
}
