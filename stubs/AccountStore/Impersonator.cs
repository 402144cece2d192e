// Stand-in for Tools.Impersonator, which logs on as another Windows account: it checks the account
// and password against the XML account store (Store.cs) and throws when they don't match. There is
// no Windows identity to switch to under Mono.
using System;
using System.Xml.Linq;
using AccountStore;

namespace Tools
{
    public class Impersonator : IDisposable
    {
        public Impersonator(string userName, string domainName, string password)
        {
            XElement user = Store.Find(Store.Load(), "User", userName, true);
            if (user == null || Store.Attr(user, "Password") != password)
                throw new UnauthorizedAccessException("Logon failure: unknown user name or bad password.");
        }

        public void Dispose() { }
    }
}
