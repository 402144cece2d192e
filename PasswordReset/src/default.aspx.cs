/*
 * Checks a reset link and redirects. The user's local-account description, hashed with
 * Encryption.HashPassword, must equal the email value, and the token must decrypt to an expiry
 * time that has not yet passed. A good link goes on to reset.aspx, a passed expiry goes to
 * expired.aspx, and anything else, including any exception, goes to error.aspx.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.DirectoryServices;
using System.Security.Cryptography;

namespace Password_Reset
{
    public partial class _default : System.Web.UI.Page
    {
        // The link: default.aspx?user=<name>&email=<hash of the e-mail>&token=<expiry token>
        protected void Page_Load(object sender, EventArgs e)
        {
            string user = Request.QueryString["user"];
            string target;
            try
            {
                if (!getUserEmail(user).Equals(Request.QueryString["email"]))
                {
                    target = "error.aspx";
                }
                else if (DateTime.ParseExact(getTTL(Request.QueryString["token"]), "dd/MM/yyyy HH:mm:ss", CultureInfo.CurrentCulture) < DateTime.Now)
                {
                    // Reached when the decrypted expiry, parsed as day/month/year with 24-hour
                    // time, is earlier than the server's local clock.
                    target = "expired.aspx";
                }
                else
                {
                    // UrlEncode keeps a name with spaces or & intact in the query; for example, "a
                    // b" becomes "a+b".
                    target = "reset.aspx?user=" + HttpUtility.UrlEncode(user);
                }
            }
            catch (Exception)
            {
                // A token that fails its HMAC check, cannot be decoded from base 64, or does not
                // parse as a date ends up here.
                target = "error.aspx";
            }
            Response.Redirect(target);
        }
        // get the hashed email stored in the local user's description
        public static string getUserEmail(string userName)
        {
            string email = "";

            using DirectoryEntry localMachine = new DirectoryEntry("WinNT://" + Environment.MachineName + ",Computer");
            // Find throws for a user that does not exist; such a user gets "Error"
            DirectoryEntry foundUser;
            try { foundUser = localMachine.Children.Find(userName, "User"); }
            catch (Exception) { foundUser = null; }
            if (foundUser != null)
            {
                // A user with an empty description makes Value null and this line throw, which
                // Page_Load turns into error.aspx.
                using (foundUser) email = Encryption.HashPassword(foundUser.Properties["Description"].Value.ToString());
            }
            else
            {
                email = "Error";
            }

            return email;
        }

        // decrypt the token to get its expiry time
        public static string getTTL(string token)
        {
            return Encryption.DecryptData(token);
        }
    }
}
