/*
 * Works in two modes. Add mode, from the first constructor, creates one new account or takes the
 * listed existing accounts and puts them into the group that Utils.FormatGroupName builds from the
 * type and the logical name. Edit mode, from the second constructor, changes one account's
 * description, expiry and, optionally, its password. btn_OK_Click routes to EditUser, AddNewUser
 * or AddExistingUsers. A failed input check shows a warning and keeps the dialog open, while an
 * InvalidOperationException is stored in m_refusal and closes the dialog with Cancel. Only the
 * ShowDialog declared here rethrows it; calling the base Form.ShowDialog through a Form reference
 * does not.
 */
using System;
using System.ComponentModel;
using System.DirectoryServices.AccountManagement;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using User_Query;

namespace UserProvisioning.View
{
    /// <summary>
    /// Adds users to a group, new ones or existing ones picked with dialog_SelectUser, or edits a
    /// user's e-mail, expiry and password. The e-mail is kept in the account's description. Returns
    /// OK when something changed; a refused change makes ShowDialog throw
    /// InvalidOperationException with the message to show.
    /// </summary>
    public class dialog_UserMethods : Form
    {
        /// <summary>
        /// Set only by the edit constructor; it makes btn_OK_Click choose EditUser whichever radio
        /// button is checked.
        /// </summary>
        private readonly bool m_bEdit;
        private readonly bool m_bGlobalAdmin;
        private readonly string m_strGroupType;
        /// <summary>
        /// Null until btn_OK_Click catches an InvalidOperationException. It is never cleared, so
        /// calling ShowDialog again on the same instance rethrows the same exception.
        /// </summary>
        private InvalidOperationException m_refusal;

        /// <summary>
        /// The logical group of the list the dialog was opened from ("" is global).
        /// </summary>
        public string m_strGroupName;

        private IContainer components;
        private RadioButton radio_NewUser;
        private RadioButton radio_ExistingUsers;
        private Label label_UserName;
        private TextBox txtBox_UserName;
        private Label label_Email;
        private TextBox txtBox_Email;
        private Label label_Password;
        private TextBox txtBox_Password;
        private Label label_ConfirmPassword;
        private TextBox txtBox_ConfirmPassword;
        private CheckBox chkBox_Expiry;
        private DateTimePicker dateTimePicker_Expiry;
        private ListBox listBox_ExistingUsers;
        private Button btn_SelectUsers;
        private Button btn_OK;
        private Button btn_Cancel;

        /// <summary>
        /// Add mode: groupName is the logical group ("" for the global group), groupType Users or
        /// Administrators.
        /// </summary>
        public dialog_UserMethods(string groupName, string groupType, bool globalAdmin)
        {
            InitializeComponent();
            m_strGroupName = groupName;
            m_strGroupType = groupType;
            m_bGlobalAdmin = globalAdmin;
            // For groupType "Users" and groupName "" the title reads "Add Users - Global".
            Text = "Add " + groupType + " - " + (groupName.Equals("") ? "Global" : groupName);
            // Checked starts false, so this raises CheckedChanged. radio_CheckedChanged then
            // enables the new-user fields and disables the existing-user list.
            radio_NewUser.Checked = true;
        }

        /// <summary>
        /// Edit mode: personDetails holds the name, the e-mail and the expiry date ("" for none).
        /// </summary>
        public dialog_UserMethods(string[] personDetails, string groupType, bool globalAdmin)
        {
            InitializeComponent();
            m_bEdit = true;
            m_strGroupType = groupType;
            m_bGlobalAdmin = globalAdmin;
            Text = "Edit " + personDetails[0];
            // Checking radio_NewUser runs radio_CheckedChanged, which enables the text boxes and
            // expiry controls before the radio buttons and the list are hidden.
            radio_NewUser.Checked = true;
            radio_NewUser.Visible = radio_ExistingUsers.Visible = false;
            listBox_ExistingUsers.Visible = btn_SelectUsers.Visible = false;
            txtBox_UserName.Text = personDetails[0];
            txtBox_UserName.ReadOnly = true;
            // Missing entries count as blank, so a one-element array gives an empty e-mail and no
            // expiry.
            txtBox_Email.Text = personDetails.Length > 1 ? personDetails[1] : "";
            string strExpiry = personDetails.Length > 2 ? personDetails[2] : "";
            chkBox_Expiry.Checked = !strExpiry.Equals("");
            if (chkBox_Expiry.Checked)
            {
                // DateTime.Parse uses the current culture and throws FormatException on text it
                // cannot read.
                dateTimePicker_Expiry.Value = DateTime.Parse(strExpiry);
            }
            // EditUser passes false to CheckPassword, so leaving both password boxes blank keeps
            // the current password.
            label_Password.Text = "New Password:";
        }

        public new DialogResult ShowDialog()
        {
            // The base call returns only after the dialog has closed, so the stored refusal is
            // thrown after the form is hidden.
            DialogResult result = base.ShowDialog();
            if (m_refusal != null)
            {
                throw m_refusal;
            }
            return result;
        }

        /// <summary>
        /// Only radio_NewUser has this handler. Checking radio_ExistingUsers unchecks radio_NewUser
        /// in the same container, which raises the handler too, so both directions are covered.
        /// </summary>
        private void radio_CheckedChanged(object sender, EventArgs e)
        {
            bool bNewUser = radio_NewUser.Checked;
            txtBox_UserName.Enabled = txtBox_Email.Enabled = txtBox_Password.Enabled = txtBox_ConfirmPassword.Enabled = bNewUser;
            chkBox_Expiry.Enabled = dateTimePicker_Expiry.Enabled = bNewUser;
            listBox_ExistingUsers.Enabled = btn_SelectUsers.Enabled = !bNewUser;
        }

        private void btn_SelectUsers_Click(object sender, EventArgs e)
        {
            using (dialog_SelectUser selectForm = new dialog_SelectUser(m_bGlobalAdmin))
            {
                selectForm.StartPosition = FormStartPosition.CenterParent;
                selectForm.ShowDialog();
                // A null result keeps the current list; any other result replaces it completely.
                if (selectForm.GetSelectedUsers() != null)
                {
                    listBox_ExistingUsers.Items.Clear();
                    listBox_ExistingUsers.Items.AddRange(selectForm.GetSelectedUsers());
                }
            }
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Starting from None keeps the dialog open when a path returns early after a warning.
            // Only a path that finishes sets OK. Exceptions of other types are not caught here.
            DialogResult = DialogResult.None;
            try
            {
                if (m_bEdit)
                {
                    EditUser();
                }
                else if (radio_NewUser.Checked)
                {
                    AddNewUser();
                }
                else
                {
                    AddExistingUsers();
                }
            }
            catch (InvalidOperationException refusal)
            {
                m_refusal = refusal;
                DialogResult = DialogResult.Cancel;
            }
        }

        private void AddNewUser()
        {
            string strUserName = txtBox_UserName.Text.Trim();
            // CheckPassword(true) fails when the two boxes differ or when the password is empty.
            if (strUserName.Equals("") || !CheckPassword(true))
            {
                MessageBox.Show("Please enter a user name and the same password twice.", Program.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            PrincipalContext context = new PrincipalContext(Utils.GetContextType());
            if (Utils.GetUser(context, strUserName) != null)
            {
                throw new InvalidOperationException("The user " + strUserName + " already exists. Add it as an existing user.");
            }

            UserPrincipal user = new UserPrincipal(context);
            user.Name = strUserName;
            user.Description = txtBox_Email.Text.Trim();
            // Value.Date drops the time of day, so 14:30 on a date becomes midnight of that date.
            // An unchecked box stores null, meaning no expiry.
            user.AccountExpirationDate = chkBox_Expiry.Checked ? dateTimePicker_Expiry.Value.Date : (DateTime?)null;
            user.SetPassword(txtBox_Password.Text);
            user.Save();

            // The account is already saved when UP_HIDDEN and then the target group are added. A
            // refusal from either call leaves the account, and any membership already added, in
            // place.
            AddToGroup(context, user, "UP_HIDDEN");
            AddToGroup(context, user, Utils.FormatGroupName(m_strGroupType, m_strGroupName));
            DialogResult = DialogResult.OK;
        }

        private void AddExistingUsers()
        {
            PrincipalContext context = new PrincipalContext(Utils.GetContextType());
            string strGroupName = Utils.FormatGroupName(m_strGroupType, m_strGroupName);
            // Each user is checked and added in turn, so a refusal for the third user stops the
            // loop after the first two were saved. An empty list never sets OK and leaves the
            // dialog open.
            foreach (string strUserName in listBox_ExistingUsers.Items.Cast<string>())
            {
                if (Utils.CheckUserAlreadyAdminOfGroup(m_strGroupName, m_strGroupType, strUserName))
                {
                    throw new InvalidOperationException(strUserName + " already has access to " + strGroupName + " through another group.");
                }
                AddToGroup(context, Utils.GetUser(context, strUserName), strGroupName);
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Adds the membership and keeps the remote desktop rule: administrators start logon.bat,
        /// other users have no start program.
        /// </summary>
        private void AddToGroup(PrincipalContext context, UserPrincipal user, string strGroupName)
        {
            GroupPrincipal group = Utils.GetGroup(context, strGroupName);
            if (group == null)
            {
                throw new InvalidOperationException("The group " + strGroupName + " does not exist.");
            }
            if (group.Members.Contains(user))
            {
                throw new InvalidOperationException(user.Name + " is already a member of " + strGroupName + ".");
            }
            group.Members.Add(user);
            group.Save();
            // The administrator test is a prefix match on the formatted group name.
            if (strGroupName.StartsWith("UP_Administrators"))
            {
                Utils.AddRemoteDesktopRestriction(user);
            }
            // Runs after every membership added here, including UP_HIDDEN.
            Utils.CheckAccessRights(user);
        }

        private void EditUser()
        {
            if (!CheckPassword(false))
            {
                MessageBox.Show("The two passwords do not match.", Program.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The name box is read-only in edit mode, so this is exactly personDetails[0] as
            // passed in.
            UserPrincipal user = Utils.GetUser(new PrincipalContext(Utils.GetContextType()), txtBox_UserName.Text);
            if (user == null)
            {
                throw new InvalidOperationException("The user " + txtBox_UserName.Text + " does not exist.");
            }
            user.Description = txtBox_Email.Text.Trim();
            user.AccountExpirationDate = chkBox_Expiry.Checked ? dateTimePicker_Expiry.Value.Date : (DateTime?)null;
            if (!txtBox_Password.Text.Equals(""))
            {
                user.SetPassword(txtBox_Password.Text);
            }
            user.Save();
            DialogResult = DialogResult.OK;
        }

        private bool CheckPassword(bool bRequired)
        {
            // Examples: "a" and "b" gives false; "" and "" gives true when bRequired is false and
            // false when it is true.
            return txtBox_Password.Text.Equals(txtBox_ConfirmPassword.Text) && !(bRequired && txtBox_Password.Text.Equals(""));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The user name is capped at 20 characters by MaxLength. radio_ExistingUsers has no
        /// handler of its own; see radio_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(dialog_UserMethods));
            radio_NewUser = new RadioButton();
            radio_ExistingUsers = new RadioButton();
            label_UserName = new Label();
            txtBox_UserName = new TextBox();
            label_Email = new Label();
            txtBox_Email = new TextBox();
            label_Password = new Label();
            txtBox_Password = new TextBox();
            label_ConfirmPassword = new Label();
            txtBox_ConfirmPassword = new TextBox();
            chkBox_Expiry = new CheckBox();
            dateTimePicker_Expiry = new DateTimePicker();
            listBox_ExistingUsers = new ListBox();
            btn_SelectUsers = new Button();
            btn_OK = new Button();
            btn_Cancel = new Button();
            SuspendLayout();

            // radio_NewUser
            radio_NewUser.AutoSize = true;
            radio_NewUser.Location = new Point(12, 12);
            radio_NewUser.Name = "radio_NewUser";
            radio_NewUser.TabIndex = 0;
            radio_NewUser.Text = "New User";
            radio_NewUser.CheckedChanged += radio_CheckedChanged;

            // label_UserName
            label_UserName.AutoSize = true;
            label_UserName.Location = new Point(28, 42);
            label_UserName.Name = "label_UserName";
            label_UserName.Text = "User Name:";

            // txtBox_UserName
            txtBox_UserName.Location = new Point(140, 39);
            txtBox_UserName.MaxLength = 20;
            txtBox_UserName.Name = "txtBox_UserName";
            txtBox_UserName.Size = new Size(210, 20);
            txtBox_UserName.TabIndex = 1;

            // label_Email
            label_Email.AutoSize = true;
            label_Email.Location = new Point(28, 68);
            label_Email.Name = "label_Email";
            label_Email.Text = "Email Address:";

            // txtBox_Email
            txtBox_Email.Location = new Point(140, 65);
            txtBox_Email.Name = "txtBox_Email";
            txtBox_Email.Size = new Size(210, 20);
            txtBox_Email.TabIndex = 2;

            // label_Password
            label_Password.AutoSize = true;
            label_Password.Location = new Point(28, 94);
            label_Password.Name = "label_Password";
            label_Password.Text = "Password:";

            // txtBox_Password
            txtBox_Password.Location = new Point(140, 91);
            txtBox_Password.Name = "txtBox_Password";
            txtBox_Password.Size = new Size(210, 20);
            txtBox_Password.TabIndex = 3;
            txtBox_Password.UseSystemPasswordChar = true;

            // label_ConfirmPassword
            label_ConfirmPassword.AutoSize = true;
            label_ConfirmPassword.Location = new Point(28, 120);
            label_ConfirmPassword.Name = "label_ConfirmPassword";
            label_ConfirmPassword.Text = "Confirm Password:";

            // txtBox_ConfirmPassword
            txtBox_ConfirmPassword.Location = new Point(140, 117);
            txtBox_ConfirmPassword.Name = "txtBox_ConfirmPassword";
            txtBox_ConfirmPassword.Size = new Size(210, 20);
            txtBox_ConfirmPassword.TabIndex = 4;
            txtBox_ConfirmPassword.UseSystemPasswordChar = true;

            // chkBox_Expiry
            chkBox_Expiry.AutoSize = true;
            chkBox_Expiry.Location = new Point(28, 146);
            chkBox_Expiry.Name = "chkBox_Expiry";
            chkBox_Expiry.TabIndex = 5;
            chkBox_Expiry.Text = "Account Expires:";

            // dateTimePicker_Expiry
            dateTimePicker_Expiry.Format = DateTimePickerFormat.Short;
            dateTimePicker_Expiry.Location = new Point(140, 143);
            dateTimePicker_Expiry.Name = "dateTimePicker_Expiry";
            dateTimePicker_Expiry.Size = new Size(110, 20);
            dateTimePicker_Expiry.TabIndex = 6;

            // radio_ExistingUsers
            radio_ExistingUsers.AutoSize = true;
            radio_ExistingUsers.Location = new Point(12, 178);
            radio_ExistingUsers.Name = "radio_ExistingUsers";
            radio_ExistingUsers.TabIndex = 7;
            radio_ExistingUsers.Text = "Existing Users";

            // listBox_ExistingUsers
            listBox_ExistingUsers.Location = new Point(28, 204);
            listBox_ExistingUsers.Name = "listBox_ExistingUsers";
            listBox_ExistingUsers.Size = new Size(222, 82);
            listBox_ExistingUsers.TabIndex = 8;

            // btn_SelectUsers
            btn_SelectUsers.Location = new Point(260, 204);
            btn_SelectUsers.Name = "btn_SelectUsers";
            btn_SelectUsers.Size = new Size(90, 23);
            btn_SelectUsers.TabIndex = 9;
            btn_SelectUsers.Text = "Select...";
            btn_SelectUsers.UseVisualStyleBackColor = true;
            btn_SelectUsers.Click += btn_SelectUsers_Click;

            // btn_OK
            btn_OK.Location = new Point(194, 302);
            btn_OK.Name = "btn_OK";
            btn_OK.Size = new Size(75, 23);
            btn_OK.TabIndex = 10;
            btn_OK.Text = "OK";
            btn_OK.UseVisualStyleBackColor = true;
            btn_OK.Click += btn_OK_Click;

            // btn_Cancel
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.Location = new Point(275, 302);
            btn_Cancel.Name = "btn_Cancel";
            btn_Cancel.Size = new Size(75, 23);
            btn_Cancel.TabIndex = 11;
            btn_Cancel.Text = "Cancel";
            btn_Cancel.UseVisualStyleBackColor = true;

            // dialog_UserMethods
            AcceptButton = btn_OK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btn_Cancel;
            ClientSize = new Size(364, 337);
            Controls.AddRange(new Control[] { radio_NewUser, label_UserName, txtBox_UserName, label_Email, txtBox_Email,
                label_Password, txtBox_Password, label_ConfirmPassword, txtBox_ConfirmPassword, chkBox_Expiry,
                dateTimePicker_Expiry, radio_ExistingUsers, listBox_ExistingUsers, btn_SelectUsers, btn_OK, btn_Cancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "dialog_UserMethods";
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
