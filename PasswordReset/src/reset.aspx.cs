/*
 * Fills the new-password form's user name box, made read-only and grey, from the user value that
 * default.aspx puts in its redirect.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Password_Reset
{
    public partial class reset : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // form the username textbox
            string user = Request.QueryString["user"];
            userNameTextBox.Text = user;
            userNameTextBox.ReadOnly = true;
            userNameTextBox.BackColor = System.Drawing.Color.Silver;
            userNameTextBox.BorderColor = System.Drawing.Color.Gray;
        }

    }
}
