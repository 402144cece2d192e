/*
 * Handles the new-password form posted from reset.aspx. It requires a non-empty password typed the
 * same way twice, then sets it on the named local machine account through the WinNT directory
 * provider. A mismatch or a success leaves a message in result for the page, while a failed change
 * redirects to error.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.DirectoryServices;

namespace Password_Reset
{
    public partial class password_reset : System.Web.UI.Page
    {
        protected string result = "";

        // Posted by reset.aspx: the user name and the new password twice.
        protected void Page_Load(object sender, EventArgs e)
        {
            string user = Request.Form["userNameTextBox"];
            string password = Request.Form["passwordTextbox"];
            if (string.IsNullOrEmpty(password) || !password.Equals(Request.Form["confirmPasswordTextbox"]))
            {
                result = "The two passwords do not match. Please go back and enter them again.";
            }
            else if (changeUserPassword(user, password))
            {
                result = "The password of " + user + " has been changed.";
            }
            else
            {
                Response.Redirect("error.aspx");
            }
        }

        // change the password of the local machine's user account
        public bool changeUserPassword(string user, string password)
        {
            // attempt to change password
            using DirectoryEntry localMachine = new DirectoryEntry("WinNT://" + Environment.MachineName + ",Computer");

            try
            {
                using DirectoryEntry userEntry = localMachine.Children.Find(user, "User");
                if (userEntry != null)
                {
                    // SetPassword is invoked on the underlying ADSI user object, which sets the
                    // password without needing the old one.
                    userEntry.Invoke("SetPassword", new object[] { password });
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            catch (Exception)
            {
                // Find throws for an unknown user, and Invoke throws when the directory refuses
                // the password; either way the caller sees false.
                return false;
            }
        }
    }
}
