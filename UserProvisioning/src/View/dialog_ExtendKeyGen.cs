/*
 * Extends the expiry of an existing key named by selectedKeyPath and can email the key file
 * afterwards. The caller sets selectedKeyPath, expiryDate, config and node before showing the
 * form. Load uses the first two, the extension call needs the server name from config, and the
 * attachment folder is resolved through node. OK runs the extension first and checks the email
 * option only after that, keeping the form open on any failure.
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
    public class dialog_ExtendKeyGen : Form
    {
        private string _selectedKeyPath;
        private string _expiryDate;
        private UserProvisioning.Model.Configuration _config;
        private UserProvisioning.Model.Nodes _node;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkbox_extendDate;
        private System.Windows.Forms.DateTimePicker dateTimePicker;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label_KeyName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtBoxEmailAddress;
        private System.Windows.Forms.CheckBox chkBoxSendEmail;

        public dialog_ExtendKeyGen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If the stored date text has a layout other than day/month/year, ParseExact throws a
        /// FormatException during Load.
        /// </summary>
        private void dialog_ExtendKeyGen_Load(object sender, EventArgs e)
        {
            label_KeyName.Text = this.selectedKeyPath;
            // If the box was unchecked, checking it raises CheckedChanged, which enables both the
            // picker and OK.
            chkbox_extendDate.Checked = true;

            // expiryDate is the key list's day/month/year text. Null or empty starts at now.
            if (string.IsNullOrEmpty(this.expiryDate))
                dateTimePicker.Value = DateTime.Now;
            else
                dateTimePicker.Value = DateTime.ParseExact(this.expiryDate, "d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        private bool isKeyExtended()
        {
            DateTime dt = dateTimePicker.Value;
            // One hour is added before the conversion, so a picker showing 09:30 sends 10:30.
            Common.SYSTEMTIME dt_expiry = new Common.SYSTEMTIME(dt.AddHours(1));
            // config must be assigned before OK is pressed, because the server name is read from
            // it here. A null config throws at this point.
            return Replication.ExtendSubscriberLoggerKey(this.config.ServerName, this.selectedKeyPath, ref dt_expiry);
        }

        #region Events

        private void btnOK_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            bool success = true;
            // The key is extended before the address is checked. A bad address or a failed send is
            // therefore reported after the expiry has already changed.
            if (isKeyExtended())
            {
                if (chkBoxSendEmail.Checked)
                {
                    if (isEmailAddressValid())
                    {
                        if (!isEmailSent())
                        {
                            success = false;
                            MessageBox.Show("Email could not be sent to recipient.", Program.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        success = false;
                        MessageBox.Show("Please enter a valid email address to send the key to.", this.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            else
            {
                success = false;
                MessageBox.Show("Could not extend key.", Program.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }


            Cursor.Current = Cursors.Default;

            // On failure, OK is disabled and DialogResult None keeps the form open. OK is enabled
            // again when either checkbox changes or the address box gets focus. On success,
            // DialogResult OK closes the modal form.
            if (!success)
            {
                btnOK.Enabled = success;
                DialogResult = DialogResult.None;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }            
        }

        private bool isEmailSent()
        {
            string strBody = "";
            string strSubject = "";
            // Picks the subject and template by the replication product name: one fixed name gets
            // the d2d template and every other name gets the sto one. The template is read before
            // the try, so a missing file throws out of this method instead of returning false.
            if (Replication.GetReplicationProductName().Equals("Data To Desk"))
            {
                strSubject = "Data To Desk - Generated Key File";
                strBody = File.ReadAllText(Channels.GetChannelDir(".", "ORC_BIN") + "\\d2d_send_key.html");
            }
            else
            {
                strBody = File.ReadAllText(Channels.GetChannelDir(".", "ORC_BIN") + "\\sto_send_key.html");
                strSubject = "Site To Office - Generated Key File";
            }

            // The folder is looked up from an administrators group name built from the node's path
            // for this key. The attachment is that folder, a backslash, the key path and .krl.
            string path = Utils.GetPathFromGroupName("UP_Administrators_" + this.node.GetPathFromKeyName(this.selectedKeyPath));

            try
            {
                Actions.SendSMTP(this.txtBoxEmailAddress.Text, strSubject, strBody, path + "\\" + this.selectedKeyPath + ".krl");
                return true;

            }

            catch (Exception)
            {
                // Any send exception is turned into false, and the caller shows the warning.
                return false;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void chkbox_extendDate_CheckedChanged(object sender, EventArgs e)
        {
            dateTimePicker.Enabled = chkbox_extendDate.Checked;
            btnOK.Enabled = true;
        }

        private void chkBoxSendEmail_CheckedChanged(object sender, EventArgs e)
        {
            txtBoxEmailAddress.Visible = chkBoxSendEmail.Checked;
            btnOK.Enabled = true;
        }

        /// <summary>
        /// Uses the same address pattern as the create dialog but shows no message, because the
        /// caller reports invalid input. Text made only of spaces passes the empty check and then
        /// fails the trimmed pattern.
        /// </summary>
        private bool isEmailAddressValid()
        {
            Regex regex_email = new Regex(@"^([a-zA-Z0-9_\-])([a-zA-Z0-9_\-\.]*)@(\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\.){3}|((([a-zA-Z0-9\-]+)\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\])$");
            if (this.txtBoxEmailAddress.Text.Equals(""))
                return false;
            else if (!regex_email.IsMatch(this.txtBoxEmailAddress.Text.Trim()))
                return false;

            else
                return true;
        }

        #endregion

        #region Properties

        public string expiryDate
        {
            get { return _expiryDate; }
            set { _expiryDate = value; }
        }

        public UserProvisioning.Model.Configuration config
        {
            get { return _config; }
            set { _config = value; }
        }

        public UserProvisioning.Model.Nodes node
        {
            get { return _node; }
            set { _node = value; }
        }

        public string selectedKeyPath
        {
            get { return _selectedKeyPath; }
            set { _selectedKeyPath = value; }
        }


        #endregion
        
        /// <summary>
        /// Focusing the address box enables OK again after a failed attempt, so the whole OK
        /// sequence can be retried with a corrected address.
        /// </summary>
        private void txtBoxEmailAddress_Enter(object sender, EventArgs e)
        {
            btnOK.Enabled = true;
        }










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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dialog_ExtendKeyGen));
            this.btnOK = new System.Windows.Forms.Button();
            this.chkbox_extendDate = new System.Windows.Forms.CheckBox();
            this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label_KeyName = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtBoxEmailAddress = new System.Windows.Forms.TextBox();
            this.chkBoxSendEmail = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(202, 142);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(98, 27);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkbox_extendDate
            // 
            this.chkbox_extendDate.AutoSize = true;
            this.chkbox_extendDate.Location = new System.Drawing.Point(19, 66);
            this.chkbox_extendDate.Name = "chkbox_extendDate";
            this.chkbox_extendDate.Size = new System.Drawing.Size(116, 17);
            this.chkbox_extendDate.TabIndex = 1;
            this.chkbox_extendDate.Text = "Extend Expiry Date";
            this.chkbox_extendDate.UseVisualStyleBackColor = true;
            this.chkbox_extendDate.CheckedChanged += new System.EventHandler(this.chkbox_extendDate_CheckedChanged);
            // 
            // dateTimePicker
            // 
            this.dateTimePicker.Enabled = false;
            this.dateTimePicker.Location = new System.Drawing.Point(140, 63);
            this.dateTimePicker.Name = "dateTimePicker";
            this.dateTimePicker.Size = new System.Drawing.Size(168, 20);
            this.dateTimePicker.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(306, 142);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(98, 27);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label_KeyName
            // 
            this.label_KeyName.Location = new System.Drawing.Point(13, 16);
            this.label_KeyName.Name = "label_KeyName";
            this.label_KeyName.Size = new System.Drawing.Size(366, 32);
            this.label_KeyName.TabIndex = 0;
            this.label_KeyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtBoxEmailAddress);
            this.groupBox1.Controls.Add(this.chkBoxSendEmail);
            this.groupBox1.Controls.Add(this.chkbox_extendDate);
            this.groupBox1.Controls.Add(this.dateTimePicker);
            this.groupBox1.Controls.Add(this.label_KeyName);
            this.groupBox1.Location = new System.Drawing.Point(11, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(395, 127);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // txtBoxEmailAddress
            // 
            this.txtBoxEmailAddress.Location = new System.Drawing.Point(140, 92);
            this.txtBoxEmailAddress.Name = "txtBoxEmailAddress";
            this.txtBoxEmailAddress.Size = new System.Drawing.Size(237, 20);
            this.txtBoxEmailAddress.TabIndex = 4;
            this.txtBoxEmailAddress.Visible = false;
            this.txtBoxEmailAddress.Enter += new System.EventHandler(this.txtBoxEmailAddress_Enter);
            // 
            // chkBoxSendEmail
            // 
            this.chkBoxSendEmail.AutoSize = true;
            this.chkBoxSendEmail.Location = new System.Drawing.Point(19, 94);
            this.chkBoxSendEmail.Name = "chkBoxSendEmail";
            this.chkBoxSendEmail.Size = new System.Drawing.Size(85, 17);
            this.chkBoxSendEmail.TabIndex = 3;
            this.chkBoxSendEmail.Text = "Send Email?";
            this.chkBoxSendEmail.UseVisualStyleBackColor = true;
            this.chkBoxSendEmail.CheckedChanged += new System.EventHandler(this.chkBoxSendEmail_CheckedChanged);
            // 
            // dialog_ExtendKeyGen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(416, 184);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dialog_ExtendKeyGen";
            this.Text = "Extend Key";
            this.Load += new System.EventHandler(this.dialog_ExtendKeyGen_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
