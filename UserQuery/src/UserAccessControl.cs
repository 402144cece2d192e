/*
 * Returns the current Windows account name with any domain or machine prefix removed.
 */
using System;

namespace User_Query
{
    public class UserAccessControl
    {
        public static string getUserName()
        {
            string username = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            return (username.Substring(username.LastIndexOf("\\") + 1));

        }
    }
}
