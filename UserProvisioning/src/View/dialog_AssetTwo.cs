/*
 * Adds or edits one asset node: its name, coordinates, optional user limit and the site's chat and
 * notification settings. Callers set config, groupInfo, logicalPath and isAssetEdit before showing
 * the form, because the Load handler reads them straight away. In edit mode, loading pulls the
 * current chat, unmanned, timeout and offsite user list values from SiteRequest and
 * SiteNotifications for groupInfo.NodePath. Create checks the inputs, copies them into groupInfo
 * and calls GroupFunctions.SaveGroup. Only when that succeeds does it write the site settings, and
 * the result code it returns chooses the DialogResult.
 */
using System;
using System.Windows.Forms;
using Telrelor.Scada.SiteNotifications;
using Telrelor.Scada.SiteRequest;
using Telrelor.Scada.UserRequests;
using System.ComponentModel;
using System.Linq;

namespace UserProvisioning.View
{
    public partial class dialog_AssetTwo : Form
    {
        private UserProvisioning.Model.Group _groupInfo;
        private UserProvisioning.Model.Configuration _config;
        /// <summary>
        /// Shown as the path label. On save it replaces groupInfo.NodePath, and for a new asset the
        /// typed name is appended to it.
        /// </summary>
        private string _logicalPath = "";
        private bool _isAssetEdit;
        private String m_strOriginalName;

        public dialog_AssetTwo()
        {
            InitializeComponent();
        }

        private void dialog_AssetTwo_Load(object sender, EventArgs e)
        {
            if (this.isAssetEdit)
            {                
                // The second asset term names the kind of node everywhere in this dialog: the
                // title, the name label and the term passed to SaveGroup.
                this.Text = "Edit " + config.AssetTerms[1];
            }
            else
            {
                this.Text = "Add " + config.AssetTerms[1];
            }

            lbl_AssetName.Text = this.config.AssetTerms[1] + " name:";
            txtBox_Latitude.Text = this.groupInfo.Latitude;
            txtBox_Longitude.Text = this.groupInfo.Longitude;
            lbl_LogicalPath.Text = this.logicalPath;
            // Default for a new asset. In edit mode the stored timeout replaces it just below.
            textBoxNotificationSiteTimeout.Text = "60";
                        
            if (this.isAssetEdit)
            {
                checkBoxChatAllowed.Checked = SiteRequest.SiteGetChatAllowed(_groupInfo.NodePath);
                checkBoxUnmannedWell.Checked = SiteNotifications.SiteNotificationGetUnManned(_groupInfo.NodePath);
                textBoxNotificationSiteTimeout.Text = SiteNotifications.SiteNotificationGetTimeout(_groupInfo.NodePath).ToString();

                string strOffsiteSupportList = "";
                // These are ref arguments to the user list query. Only the returned list is shown;
                // the returned timeout and refresh values are ignored.
                uint uiTimeout = 500;
                string strLastRefresh = "";
                SiteNotifications.SiteNotificationGetUserList(_groupInfo.NodePath, ref strOffsiteSupportList, ref uiTimeout, ref strLastRefresh, 256);
                textBoxOffsiteSupportList.Text = strOffsiteSupportList;

                txtBox_Asset.Text = this.groupInfo.NodeName;
                m_strOriginalName = this.groupInfo.NodeName;

                // An empty UserLimit means no limit. This matches the save path, which writes an
                // empty string when the box is unchecked.
                if (!string.IsNullOrEmpty(this.groupInfo.UserLimit))
                {
                    chkBox_SetLimit.Checked = true;
                    txtBox_UserLimit.Text = this.groupInfo.UserLimit;
                }
                else
                {
                    chkBox_SetLimit.Checked = false;
                    // The check box already starts unchecked, so setting it to false raises no
                    // CheckedChanged event, and the text box has to be disabled here directly.
                    txtBox_UserLimit.Enabled = false;
                }

                this.btn_Create.Text = "Save";
                return;
            }
            else
            {
                chkBox_SetLimit.Checked = false;
                txtBox_UserLimit.Enabled = false;
                chkBox_CopyFiles.Checked = false;
            }
        }

        private void btn_Create_Click(object sender, EventArgs e)
        {
            // The parsed value is reused when the site timeout is written. The negative check
            // below keeps the later cast to uint from wrapping round.
            int timeout;

            // The timeout is checked before anything is saved, so a bad or negative value writes
            // nothing.
            if (!int.TryParse(textBoxNotificationSiteTimeout.Text, out timeout) || string.IsNullOrWhiteSpace(textBoxNotificationSiteTimeout.Text) || timeout < 0)
            {
                MessageBox.Show("Please enter a valid timeout in seconds.", _config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // None keeps the dialog open; btn_Create has no DialogResult of its own, which
                // would close it on some runtimes whatever is set here.
                DialogResult = DialogResult.None;
                return;
            }

            if (!string.IsNullOrWhiteSpace(textBoxOffsiteSupportList.Text))
            {
                // Entries are trimmed and empty ones skipped, so "alice; bob;" checks alice and bob.
                string[] Users = textBoxOffsiteSupportList.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(u => u.Trim()).ToArray();

                foreach (string strUsername in Users)
                {
                    // Each listed name must exist and have chat allowed. The first name that fails
                    // shows its own message and stops the save, so in "alice;bob", a bob without
                    // chat means nothing is written.
                    bool UserExists = UserQuery.DoesUserExist(strUsername);

                    if (!UserExists)
                    {
                        MessageBox.Show(strUsername + " does not exist in the system, please enter a valid username.", _config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        DialogResult = DialogResult.None;
                        return;
                    }
                    else
                    {
                        bool UserHasChatAllowed = UserRequests.UserGetChatAllowed(strUsername);

                        if (!UserHasChatAllowed)
                        {
                            MessageBox.Show(strUsername + " has chat allowed switched off, please enter a valid username.", _config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            DialogResult = DialogResult.None;
                            return;
                        }
                    }
                }
            }
            
            // Checked only after the user list passes, so an empty name is reported after any list
            // problem.
            if (string.IsNullOrWhiteSpace(txtBox_Asset.Text))
            {
                MessageBox.Show("Please enter a well name.", _config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }

            // The wait cursor stays up through SaveGroup and the site writes, and is reset before
            // the result is handled.
            Cursor.Current = Cursors.WaitCursor;
            {
                // The site settings use this path, not the group path built below. It starts as
                // the path the Load handler read the settings from.
                string strSiteNodePath = this.groupInfo.NodePath;
                // Put back when the dialog stays open, so that a retry starts from the same path.
                string strOriginalPath = this.groupInfo.NodePath;
                this.groupInfo.Latitude = txtBox_Latitude.Text;
                this.groupInfo.Longitude = txtBox_Longitude.Text;
                this.groupInfo.NodeName = txtBox_Asset.Text;
                // In edit mode the group path becomes logicalPath exactly as given.
                this.groupInfo.NodePath = this.logicalPath;
                if (this.chkBox_SetLimit.Checked)
                {
                    this.groupInfo.UserLimit = txtBox_UserLimit.Text;
                }
                else
                {
                    this.groupInfo.UserLimit = "";
                }

                // The copy flag reaches SaveGroup only through groupInfo.
                this.groupInfo.CopyFiles = chkBox_CopyFiles.Checked;
                if (!isAssetEdit)
                {
                    // Two path forms: with an old NodePath "P", logicalPath "L" and name "W1", the
                    // group path becomes "L_W1" and the site path "P\W1".
                    this.groupInfo.NodePath = this.groupInfo.NodePath + "_" + txtBox_Asset.Text;
                    strSiteNodePath = strSiteNodePath + "\\" + txtBox_Asset.Text;
                }

                // The site chat, timeout, unmanned and user list settings below are written only
                // when SaveGroup saved the asset.
                int result = UserProvisioning.Model.GroupFunctions.SaveGroup(this.config, this.groupInfo, this.config.AssetTerms[1], this.isAssetEdit);

                if (result == 0)
                {
                    // Written only after a successful save, so a rejected asset leaves its site
                    // settings unchanged.
                    SiteRequest.SiteSetChatAllowed(strSiteNodePath, checkBoxChatAllowed.Checked);
                    SiteNotifications.SiteNotificationSetTimeout(strSiteNodePath, (uint)timeout);
                    SiteNotifications.SiteNotificationSetUnManned(strSiteNodePath, checkBoxUnmannedWell.Checked);

                    string strLastRefresh = "";
                    // Stores the raw text as typed, not the trimmed list that was checked above.
                    SiteNotifications.SiteNotificationSetUserList(strSiteNodePath, textBoxOffsiteSupportList.Text, ref strLastRefresh, 256);
                }

                Cursor.Current = Cursors.Default;

                // Any result other than 0, -1 or -2 leaves the dialog open.
                if (result == 0)
                {
                    // Any result other than None closes a modal dialog; OK tells the caller that
                    // groupInfo now holds the saved values.
                    this.DialogResult = DialogResult.OK;
                }
                else if (result == -1)
                {
                    this.DialogResult = DialogResult.None;
                    this.groupInfo.NodePath = strOriginalPath;
                }
                else if (result == -2)
                {
                    // Abort closes the dialog but keeps the edited values in groupInfo, including
                    // the changed NodePath.
                    this.DialogResult = DialogResult.Abort;
                }
            }
        }

        /// <summary>
        /// The Cancel button skips validation, so the dialog can be left even while a text box's
        /// Validating handler is holding focus.
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Enables the limit box only while the limit is turned on. Text left in a disabled box is
        /// ignored on save.
        /// </summary>
        private void chkBox_SetLimit_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkBox_SetLimit.Checked)
            {
                this.txtBox_UserLimit.Enabled = true;
            }
            else
            {
                this.txtBox_UserLimit.Enabled = false;
            }
        }

        /// <summary>
        /// Both coordinate boxes share this key filter.
        /// </summary>
        private void ValidateCoordinates_KeyPress(object sender, KeyPressEventArgs e)
        {
            Validation.ValidateCoordinates(sender, e);
        }

        private void txtBox_UserLimit_KeyPress(object sender, KeyPressEventArgs e)
        {
            Validation.ValidateUserLimit(sender, e);
        }

        /// <summary>
        /// Runs when focus leaves either coordinate box. Cancelling here keeps focus in the box
        /// until the value passes.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            Validation.ValidateNullTextbox(sender, e, _config);
        }

        public bool isAssetEdit
        {
            get
            {
                return this._isAssetEdit;
            }
            set
            {
                this._isAssetEdit = value;
            }
        }

        /// <summary>
        /// The form changes this object in place, so the caller sees the new values after the
        /// dialog closes, whatever the result.
        /// </summary>
        public UserProvisioning.Model.Group groupInfo
        {
            get
            {
                return this._groupInfo;
            }
            set
            {
                this._groupInfo = value;
            }
        }

        public UserProvisioning.Model.Configuration config
        {
            get
            {
                return this._config;
            }
            set
            {
                this._config = value;
            }
        }

        public string logicalPath
        {
            get
            {
                return this._logicalPath;
            }
            set
            {
                this._logicalPath = value;
            }
        }

        /// <summary>
        /// The name is checked when focus leaves its box, and e.Cancel keeps focus there. The
        /// banned characters include "_", the separator used when a new asset's name is appended to
        /// its group path.
        /// </summary>
        private void txtBox_Asset_Validating(object sender, CancelEventArgs e)
        {
            if (!Validation.ValidateGroupNameText(txtBox_Asset.Text))
            {
                MessageBox.Show("Please enter a valid details - name cannot contain \\//”[]:|<>+=;,?*@_", _config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }
    }
}
