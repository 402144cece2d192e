/*
 * Edits the shared Config.GlobalSettings object through a form laid out in code, one labelled row
 * per value. Load calls GetSavedSettings and then fills six text boxes, four day counters and six
 * colour buttons, where each button's BackColor holds its colour. OK trims the texts, passes every
 * value to the settings setters, calls GetSavedSettings again and closes with OK. Config must be
 * set before the form loads, because Load and both button handlers dereference it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UserProvisioning.Model;

namespace UserProvisioning.View
{
    /// <summary>
    /// Edits the host-wide settings of Config.GlobalSettings: server URL, WebHMI folder, e-mail
    /// server and BCC addresses, user and key expiry warnings, host company, logo folder and chat
    /// colours. OK saves them all.
    /// </summary>
    public class dialog_GlobalSettings : Form
    {
        private IContainer components;
        private TextBox txtBox_ServerURL;
        private TextBox txtBox_WebHMIDir;
        private TextBox txtBox_EmailServer;
        private TextBox txtBox_BccEmails;
        private TextBox txtBox_CompanyName;
        private TextBox txtBox_LogoDir;
        private NumericUpDown num_UserWarningDays;
        private NumericUpDown num_UserExpiryDays;
        private NumericUpDown num_KeyWarningDays;
        private NumericUpDown num_KeyExpiryDays;
        private Button btn_UserWarningColour;
        private Button btn_UserExpiryColour;
        private Button btn_KeyWarningColour;
        private Button btn_KeyExpiryColour;
        private Button btn_PrivateChatColour;
        private Button btn_PublicChatColour;
        private Button btn_ChatColourDefaults;
        private Button btn_OK;
        private Button btn_Cancel;

        public dialog_GlobalSettings()
        {
            InitializeComponent();
        }

        public Group GroupInfo { get; set; }

        public Configuration Config { get; set; }

        private void dialog_GlobalSettings_Load(object sender, EventArgs e)
        {
            GlobalSettings settings = Config.GlobalSettings;
            settings.GetSavedSettings();
            Text = Config.ReplicationName + " - Global Settings";
            txtBox_ServerURL.Text = settings.GetServerURLDetails();
            txtBox_WebHMIDir.Text = settings.GetWebhmiDirectoryDetails();
            txtBox_EmailServer.Text = settings.GetEmailServerDetails();
            txtBox_BccEmails.Text = settings.GetBCCEmailDetails();
            txtBox_CompanyName.Text = settings.GetHostCompanyName();
            txtBox_LogoDir.Text = settings.GetHostCompanyLogoDir();
            // NumericUpDown rejects a Value outside Minimum to Maximum, here 0 (the default) to
            // 365 (set in AddDays), so a stored count such as 400 or -1 makes this assignment
            // throw ArgumentOutOfRangeException inside the Load handler.
            num_UserWarningDays.Value = settings.UserWarningDaysCount;
            num_UserExpiryDays.Value = settings.UserExiryDaysCount;
            num_KeyWarningDays.Value = settings.KeyWarningDaysCount;
            num_KeyExpiryDays.Value = settings.KeyExiryDaysCount;
            btn_UserWarningColour.BackColor = settings.UserWarningColour;
            btn_UserExpiryColour.BackColor = settings.UserExpiryColour;
            btn_KeyWarningColour.BackColor = settings.KeyWarningColour;
            btn_KeyExpiryColour.BackColor = settings.KeyExpiryColour;
            btn_PrivateChatColour.BackColor = settings.PrivateChatColour;
            btn_PublicChatColour.BackColor = settings.PublicChatColour;
        }

        /// <summary>
        /// The sender tells which colour button was clicked, and its BackColor seeds the
        /// ColorDialog. Only OK in that dialog replaces the colour, so the button stays the sole
        /// holder of the chosen colour until btn_OK_Click reads it.
        /// </summary>
        private void btn_Colour_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            using (ColorDialog colourDialog = new ColorDialog())
            {
                colourDialog.Color = button.BackColor;
                if (colourDialog.ShowDialog() == DialogResult.OK)
                {
                    button.BackColor = colourDialog.Color;
                }
            }
        }

        /// <summary>
        /// The defaults are written into the settings object at once and then read back into the
        /// two buttons, so the object keeps them even if the dialog is later cancelled; the four
        /// expiry colours are not touched.
        /// </summary>
        private void btn_ChatColourDefaults_Click(object sender, EventArgs e)
        {
            Config.GlobalSettings.SetPrivateChatColourDefaults();
            Config.GlobalSettings.SetPublicChatColourDefaults();
            btn_PrivateChatColour.BackColor = Config.GlobalSettings.PrivateChatColour;
            btn_PublicChatColour.BackColor = Config.GlobalSettings.PublicChatColour;
        }

        /// <summary>
        /// btn_OK has no DialogResult of its own, so the assignment at the end is what closes the
        /// dialog. Each text is trimmed before it is stored, so " smtp " becomes "smtp".
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            GlobalSettings settings = Config.GlobalSettings;
            settings.SetServerURLDetails(txtBox_ServerURL.Text.Trim());
            settings.SetWebhmiDirectoryDetails(txtBox_WebHMIDir.Text.Trim());
            settings.SetServerDetails(txtBox_EmailServer.Text.Trim());
            settings.SetEmailDetails(txtBox_BccEmails.Text.Trim());
            settings.SetHostCompanyName(txtBox_CompanyName.Text.Trim());
            settings.SetHostCompanyLogoDir(txtBox_LogoDir.Text.Trim());
            settings.SetUserExpiry((int)num_UserWarningDays.Value, (int)num_UserExpiryDays.Value, btn_UserWarningColour.BackColor, btn_UserExpiryColour.BackColor);
            settings.SetKeyExpiry((int)num_KeyWarningDays.Value, (int)num_KeyExpiryDays.Value, btn_KeyWarningColour.BackColor, btn_KeyExpiryColour.BackColor);
            settings.SetHostCompanyPrivateChatColour(btn_PrivateChatColour.BackColor);
            settings.SetHostCompanyPublicChatColour(btn_PublicChatColour.BackColor);
            settings.GetSavedSettings();
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private TextBox AddTextBox(string strLabel, string strName, int nRow)
        {
            TextBox textBox = new TextBox();
            AddRow(strLabel, textBox, strName, nRow);
            textBox.Size = new Size(260, 20);
            return textBox;
        }

        private NumericUpDown AddDays(string strLabel, string strName, int nRow)
        {
            NumericUpDown days = new NumericUpDown();
            AddRow(strLabel, days, strName, nRow);
            days.Maximum = 365;
            days.Size = new Size(60, 20);
            return days;
        }

        private Button AddColour(string strLabel, string strName, int nRow, int nColumn)
        {
            Button button = new Button();
            AddRow(strLabel, button, strName, nRow);
            button.Location = new Point(button.Location.X + nColumn * 200, button.Location.Y - 2);
            button.Size = new Size(40, 23);
            button.FlatStyle = FlatStyle.Flat;
            button.Click += btn_Colour_Click;
            if (nColumn > 0)
            {
                // Controls[Count - 2] is the label that AddRow has just added for this button, and
                // it moves to the second column. Row 10, column 1: the control row is y 292, so
                // the button sits at (150 + 200, 290) = (350, 290) and its label at (212, 295),
                // level with the column-0 label at (12, 295).
                Controls[Controls.Count - 2].Location = new Point(12 + nColumn * 200, button.Location.Y + 5);
            }
            return button;
        }

        /// <summary>
        /// Each row sits 28 pixels below the last. The label goes at (12, 15 + 28·row) and the
        /// control three pixels higher at (150, 12 + 28·row), so row 12 starts at y 348, above the
        /// bottom buttons at y 400.
        /// </summary>
        private void AddRow(string strLabel, Control control, string strName, int nRow)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(12, 15 + nRow * 28);
            label.Text = strLabel;
            control.Location = new Point(150, 12 + nRow * 28);
            control.Name = strName;
            // TabIndex is the control count before this row's label and control are added, so the
            // tab order follows the order of the calls: row 0 gets 0, row 1 gets 2, row 2 gets 4.
            control.TabIndex = Controls.Count;
            Controls.Add(label);
            Controls.Add(control);
        }

        /// <summary>
        /// Rows must be built in this order, since AddRow takes TabIndex from the control count.
        /// AcceptButton makes Enter run btn_OK_Click, while CancelButton, whose DialogResult is
        /// Cancel, closes the form with no handler.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(dialog_GlobalSettings));
            SuspendLayout();
            txtBox_ServerURL = AddTextBox("Server URL:", "txtBox_ServerURL", 0);
            txtBox_WebHMIDir = AddTextBox("WebHMI Directory:", "txtBox_WebHMIDir", 1);
            txtBox_EmailServer = AddTextBox("Email Server:", "txtBox_EmailServer", 2);
            txtBox_BccEmails = AddTextBox("BCC Emails:", "txtBox_BccEmails", 3);
            txtBox_CompanyName = AddTextBox("Host Company Name:", "txtBox_CompanyName", 4);
            txtBox_LogoDir = AddTextBox("Host Logo Directory:", "txtBox_LogoDir", 5);
            num_UserWarningDays = AddDays("User Warning Days:", "num_UserWarningDays", 6);
            num_UserExpiryDays = AddDays("User Expiry Days:", "num_UserExpiryDays", 7);
            num_KeyWarningDays = AddDays("Key Warning Days:", "num_KeyWarningDays", 8);
            num_KeyExpiryDays = AddDays("Key Expiry Days:", "num_KeyExpiryDays", 9);
            btn_UserWarningColour = AddColour("User Warning Colour:", "btn_UserWarningColour", 10, 0);
            btn_UserExpiryColour = AddColour("User Expiry Colour:", "btn_UserExpiryColour", 10, 1);
            btn_KeyWarningColour = AddColour("Key Warning Colour:", "btn_KeyWarningColour", 11, 0);
            btn_KeyExpiryColour = AddColour("Key Expiry Colour:", "btn_KeyExpiryColour", 11, 1);
            btn_PrivateChatColour = AddColour("Private Chat Colour:", "btn_PrivateChatColour", 12, 0);
            btn_PublicChatColour = AddColour("Public Chat Colour:", "btn_PublicChatColour", 12, 1);

            // btn_ChatColourDefaults
            btn_ChatColourDefaults = new Button();
            btn_ChatColourDefaults.Location = new Point(12, 400);
            btn_ChatColourDefaults.Name = "btn_ChatColourDefaults";
            btn_ChatColourDefaults.Size = new Size(120, 23);
            btn_ChatColourDefaults.Text = "Default Chat Colours";
            btn_ChatColourDefaults.UseVisualStyleBackColor = true;
            btn_ChatColourDefaults.Click += btn_ChatColourDefaults_Click;

            // btn_OK
            btn_OK = new Button();
            btn_OK.Location = new Point(254, 400);
            btn_OK.Name = "btn_OK";
            btn_OK.Size = new Size(75, 23);
            btn_OK.Text = "OK";
            btn_OK.UseVisualStyleBackColor = true;
            btn_OK.Click += btn_OK_Click;

            // btn_Cancel
            btn_Cancel = new Button();
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.Location = new Point(335, 400);
            btn_Cancel.Name = "btn_Cancel";
            btn_Cancel.Size = new Size(75, 23);
            btn_Cancel.Text = "Cancel";
            btn_Cancel.UseVisualStyleBackColor = true;

            // dialog_GlobalSettings
            AcceptButton = btn_OK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btn_Cancel;
            ClientSize = new Size(424, 436);
            Controls.AddRange(new Control[] { btn_ChatColourDefaults, btn_OK, btn_Cancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "dialog_GlobalSettings";
            Text = "Global Settings";
            Load += dialog_GlobalSettings_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
