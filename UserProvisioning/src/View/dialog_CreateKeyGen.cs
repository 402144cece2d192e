/*
 * Lets an operator create a subscriber logger key for a logical path that the caller supplies,
 * shows the returned key name, and can email the key file. The caller assigns logicalKeyPath
 * before showing the form. Load copies it into the label, and GenerateKey passes it to the
 * replication call. Generate and OK work as a two-step gate: changing either option re-enables
 * Generate and disables OK, and a successful generate does the reverse. OK can therefore only be
 * pressed after a key has been generated with the options now set.
 */
using Telrelor.Scada.Channels;
using Telrelor.Scada.Common;
using Telrelor.Scada.Replication;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using User_Query;
using System.Drawing;
using UserProvisioning.Model;
using System.Text.RegularExpressions;
using System.IO;

namespace UserProvisioning.View
{
    public class dialog_CreateKeyGen : Form
    {
        private string _assetPath;
        private string _logicalKeyPath;

        private UserProvisioning.Model.Configuration _config;
        /// <summary>
        /// Holds the picker value last passed to the key call. It is filled on every generate, even
        /// when the time limit box is unchecked.
        /// </summary>
        private DateTime _expiryDate;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbl_LogicalPath;
        private System.Windows.Forms.CheckBox chkbox_TimeLimit;
        private System.Windows.Forms.DateTimePicker dateTimePicker;
        private System.Windows.Forms.Label label_Key;
        private System.Windows.Forms.Button btnGenerateKey;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tbox_unencryptKey;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOK;

        private System.Windows.Forms.CheckBox chkBoxSendEmail;
        private System.Windows.Forms.TextBox txtBoxEmailAddress;

        public dialog_CreateKeyGen()
        {
            InitializeComponent();
        }

        #region Events

        private void dialog_CreateKeyGen_Load(object sender, EventArgs e)
        {
            lbl_LogicalPath.Text = _logicalKeyPath;
        }

        /// <summary>
        /// Creates the key before it looks at the email option, so an address that fails validation
        /// still leaves a new key behind. The key name is written to the read-only box at the end
        /// in every branch.
        /// </summary>
        private void btnGenerateKey_Click(object sender, EventArgs e)
        {
            bool sendEmail = chkBoxSendEmail.Checked;
            string strKeyName = GenerateKey();


            btnGenerateKey.Enabled = false;
            btnOK.Enabled = true;
            if (sendEmail)
            {
                // When the address fails validation, Generate is enabled again and OK is disabled.
                // Pressing Generate after correcting the address creates another key.
                if (ValidateEmail())
                {
                    string csvPath = Channels.GetChannelDir(".", "ORC_BIN");
                    string strProductName = Replication.GetReplicationProductName();
                    string strHTMLBodyContent = "";
                    // The template comes from the ORC_BIN channel folder and is chosen by
                    // comparing the replication product name with one fixed name; any other name
                    // gets the sto template. The file read sits outside the try, so a missing
                    // template throws out of this handler.
                    if (strProductName.Equals("Data To Desk"))
                    {
                        strHTMLBodyContent = File.ReadAllText(csvPath + "\\d2d_send_key.html");
                    }
                    else
                    {
                        strHTMLBodyContent = File.ReadAllText(csvPath + "\\sto_send_key.html");
                    }
                    try
                    {
                        // The subject is the product name plus a fixed suffix. The attachment is
                        // logicalKeyPath, a backslash, the key name and .krl, so a key K under
                        // path P is sent as P\K.krl.
                        Actions.SendSMTP(txtBoxEmailAddress.Text, strProductName + " - Generated Key File", strHTMLBodyContent, _logicalKeyPath + "\\" + strKeyName + ".krl");
                    }

                    catch (Exception)
                    {
                        MessageBox.Show("Email could not be sent to recipient.", Program.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // DialogResult None keeps the modal form open. OK stays enabled because
                        // the key itself was already created.
                        DialogResult = DialogResult.None;
                        btnGenerateKey.Enabled = false;
                        btnOK.Enabled = true;
                    }

                }
                else
                {
                    btnGenerateKey.Enabled = true;
                    btnOK.Enabled = false;
                }
            }
            tbox_unencryptKey.Text = strKeyName;
        }

        /// <summary>
        /// Passes the picker value together with the time limit flag, and the flag tells the key
        /// call whether the expiry applies. The key is created against the local machine (".") with
        /// an empty third argument, and the returned string is the key name shown to the user.
        /// </summary>
        private string GenerateKey()
        {
            _expiryDate = dateTimePicker.Value;
            Common.SYSTEMTIME expiry = new Common.SYSTEMTIME(_expiryDate);
            return Replication.CreateSubscriberLoggerKey(".", _logicalKeyPath, "", chkbox_TimeLimit.Checked, ref expiry);
        }

        private bool ValidateEmail()
        {
            // Accepts a local part that starts with a letter, digit, underscore or hyphen and may
            // then contain dots, followed by @. After the @ it accepts either a bracketed
            // four-part dotted number with each part from 0 to 255, or one or more dot-terminated
            // labels followed by a final part of two or more letters. A single label with no dot
            // after the @ fails.
            Regex regex_email = new Regex(@"^([a-zA-Z0-9_\-])([a-zA-Z0-9_\-\.]*)@(\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\.){3}|((([a-zA-Z0-9\-]+)\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\])$");

            // The empty check reads the raw text while the pattern reads the trimmed text. Text
            // made only of spaces therefore passes this check and then fails the pattern, which
            // shows the format message.
            if (this.txtBoxEmailAddress.Text.Equals(""))
            {
                MessageBox.Show("Please enter an email address to send the key file to.", Program.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return false;
            }
            else if (!regex_email.IsMatch(this.txtBoxEmailAddress.Text.Trim()))
            {
                MessageBox.Show("Please enter a valid email address format to send the key file to.", Program.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return false;
            }
            return true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Any change to the options disables OK until Generate runs again, so OK can only be
        /// pressed after a key was made with the current options.
        /// </summary>
        private void chkbox_TimeLimit_CheckedChanged(object sender, EventArgs e)
        {
            btnGenerateKey.Enabled = true;
            btnOK.Enabled = false;

            if (chkbox_TimeLimit.Checked == true)
                dateTimePicker.Enabled = true;
            else
                dateTimePicker.Enabled = false;
        }

        private void chkBoxSendEmail_CheckedChanged(object sender, EventArgs e)
        {
            btnGenerateKey.Enabled = true;
            btnOK.Enabled = false;

            txtBoxEmailAddress.Visible = chkBoxSendEmail.Checked;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Has the same effect as the assetPath setter.
        /// </summary>
        public void setSelectedAsset(string strDomPath)
        {
            _assetPath = strDomPath;
        }

        #endregion

        #region Properties
        public string logicalKeyPath
        {
            get { return _logicalKeyPath; }
            set { _logicalKeyPath = value; }
        }

        public UserProvisioning.Model.Configuration config
        {
            get { return _config; }
            set { _config = value; }
        }

        public string assetPath
        {
            get { return _assetPath; }
            set { _assetPath = value; }
        }

        #endregion








        #region Windows_Generated_Code


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dialog_CreateKeyGen));
            this.lbl_LogicalPath = new System.Windows.Forms.Label();
            this.chkbox_TimeLimit = new System.Windows.Forms.CheckBox();
            this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label_Key = new System.Windows.Forms.Label();
            this.btnGenerateKey = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbox_unencryptKey = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtBoxEmailAddress = new System.Windows.Forms.TextBox();
            this.chkBoxSendEmail = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_LogicalPath
            // 
            this.lbl_LogicalPath.Location = new System.Drawing.Point(17, 16);
            this.lbl_LogicalPath.Name = "lbl_LogicalPath";
            this.lbl_LogicalPath.Size = new System.Drawing.Size(555, 32);
            this.lbl_LogicalPath.TabIndex = 0;
            this.lbl_LogicalPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkbox_TimeLimit
            // 
            this.chkbox_TimeLimit.AutoSize = true;
            this.chkbox_TimeLimit.Location = new System.Drawing.Point(17, 63);
            this.chkbox_TimeLimit.Name = "chkbox_TimeLimit";
            this.chkbox_TimeLimit.Size = new System.Drawing.Size(99, 17);
            this.chkbox_TimeLimit.TabIndex = 1;
            this.chkbox_TimeLimit.Text = "Set Expiry Date";
            this.chkbox_TimeLimit.UseVisualStyleBackColor = true;
            this.chkbox_TimeLimit.CheckedChanged += new System.EventHandler(this.chkbox_TimeLimit_CheckedChanged);
            // 
            // dateTimePicker
            // 
            this.dateTimePicker.Enabled = false;
            this.dateTimePicker.Location = new System.Drawing.Point(121, 61);
            this.dateTimePicker.Name = "dateTimePicker";
            this.dateTimePicker.Size = new System.Drawing.Size(190, 20);
            this.dateTimePicker.TabIndex = 2;
            // 
            // label_Key
            // 
            this.label_Key.AutoSize = true;
            this.label_Key.Location = new System.Drawing.Point(12, 135);
            this.label_Key.Name = "label_Key";
            this.label_Key.Size = new System.Drawing.Size(89, 13);
            this.label_Key.TabIndex = 5;
            this.label_Key.Text = "Unencrypted Key";
            // 
            // btnGenerateKey
            // 
            this.btnGenerateKey.Location = new System.Drawing.Point(469, 159);
            this.btnGenerateKey.Name = "btnGenerateKey";
            this.btnGenerateKey.Size = new System.Drawing.Size(98, 27);
            this.btnGenerateKey.TabIndex = 7;
            this.btnGenerateKey.Text = "Generate Key";
            this.btnGenerateKey.UseVisualStyleBackColor = true;
            this.btnGenerateKey.Click += new System.EventHandler(this.btnGenerateKey_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(501, 215);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(98, 27);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tbox_unencryptKey
            // 
            this.tbox_unencryptKey.Location = new System.Drawing.Point(121, 133);
            this.tbox_unencryptKey.Name = "tbox_unencryptKey";
            this.tbox_unencryptKey.ReadOnly = true;
            this.tbox_unencryptKey.Size = new System.Drawing.Size(446, 20);
            this.tbox_unencryptKey.TabIndex = 6;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtBoxEmailAddress);
            this.groupBox1.Controls.Add(this.chkBoxSendEmail);
            this.groupBox1.Controls.Add(this.tbox_unencryptKey);
            this.groupBox1.Controls.Add(this.label_Key);
            this.groupBox1.Controls.Add(this.btnGenerateKey);
            this.groupBox1.Controls.Add(this.dateTimePicker);
            this.groupBox1.Controls.Add(this.chkbox_TimeLimit);
            this.groupBox1.Controls.Add(this.lbl_LogicalPath);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(587, 197);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // txtBoxEmailAddress
            // 
            this.txtBoxEmailAddress.Location = new System.Drawing.Point(121, 97);
            this.txtBoxEmailAddress.Name = "txtBoxEmailAddress";
            this.txtBoxEmailAddress.Size = new System.Drawing.Size(254, 20);
            this.txtBoxEmailAddress.TabIndex = 4;
            this.txtBoxEmailAddress.Visible = false;
            // 
            // chkBoxSendEmail
            // 
            this.chkBoxSendEmail.AutoSize = true;
            this.chkBoxSendEmail.Location = new System.Drawing.Point(17, 99);
            this.chkBoxSendEmail.Name = "chkBoxSendEmail";
            this.chkBoxSendEmail.Size = new System.Drawing.Size(85, 17);
            this.chkBoxSendEmail.TabIndex = 3;
            this.chkBoxSendEmail.Text = "Send Email?";
            this.chkBoxSendEmail.UseVisualStyleBackColor = true;
            this.chkBoxSendEmail.CheckedChanged += new System.EventHandler(this.chkBoxSendEmail_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(397, 215);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(98, 27);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // dialog_CreateKeyGen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(611, 254);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dialog_CreateKeyGen";
            this.Text = "Generate Key";
            this.Load += new System.EventHandler(this.dialog_CreateKeyGen_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
