using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using UserProvisioning.Model;

namespace UserProvisioning.View
{
    /// <summary>
    /// Input checks shared by the group dialogs.
    /// </summary>
    public static class Validation
    {
        // "_" separates the levels in the group names, the rest can't stand in a folder name.
        private static readonly char[] InvalidGroupNameChars = "\\/”[]:|<>+=;,?*@_".ToCharArray();

        public static bool ValidateGroupNameText(string name)
        {
            return name.IndexOfAny(InvalidGroupNameChars) < 0;
        }

        /// <summary>
        /// Validating handler: an empty text box is refused and keeps the focus.
        /// </summary>
        public static void ValidateNullTextbox(object sender, CancelEventArgs e, Configuration config)
        {
            if (((TextBox)sender).Text.Trim().Equals(""))
            {
                MessageBox.Show("Please enter a value - this field cannot be empty.", config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// KeyPress filter for latitude and longitude: digits, a sign and the decimal separator.
        /// </summary>
        public static void ValidateCoordinates(object sender, KeyPressEventArgs e)
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || e.KeyChar == '-' || e.KeyChar == '+' || separator.IndexOf(e.KeyChar) >= 0);
        }

        /// <summary>
        /// KeyPress filter for a user limit: digits only.
        /// </summary>
        public static void ValidateUserLimit(object sender, KeyPressEventArgs e)
        {
            e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar));
        }
    }
}
