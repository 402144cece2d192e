namespace UserProvisioning.View
{
    partial class dialog_AssetTwo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dialog_AssetTwo));
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_Create = new System.Windows.Forms.Button();
            this.chkBox_CopyFiles = new System.Windows.Forms.CheckBox();
            this.txtBox_Asset = new System.Windows.Forms.TextBox();
            this.lbl_AssetName = new System.Windows.Forms.Label();
            this.lbl_LogicalPath = new System.Windows.Forms.Label();
            this.grpBox_Asset = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxNotificationSiteTimeout = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxOffsiteSupportList = new System.Windows.Forms.TextBox();
            this.checkBoxUnmannedWell = new System.Windows.Forms.CheckBox();
            this.checkBoxChatAllowed = new System.Windows.Forms.CheckBox();
            this.chkBox_SetLimit = new System.Windows.Forms.CheckBox();
            this.txtBox_UserLimit = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBox_Latitude = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBox_Longitude = new System.Windows.Forms.TextBox();
            this.grpBox_Asset.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.CausesValidation = false;
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(318, 393);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(84, 29);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_Create
            // 
            this.btn_Create.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_Create.Location = new System.Drawing.Point(219, 393);
            this.btn_Create.Name = "btn_Create";
            this.btn_Create.Size = new System.Drawing.Size(84, 29);
            this.btn_Create.TabIndex = 1;
            this.btn_Create.Text = "Create";
            this.btn_Create.UseVisualStyleBackColor = true;
            this.btn_Create.Click += new System.EventHandler(this.btn_Create_Click);
            // 
            // chkBox_CopyFiles
            // 
            this.chkBox_CopyFiles.AutoSize = true;
            this.chkBox_CopyFiles.Location = new System.Drawing.Point(15, 165);
            this.chkBox_CopyFiles.Name = "chkBox_CopyFiles";
            this.chkBox_CopyFiles.Size = new System.Drawing.Size(218, 17);
            this.chkBox_CopyFiles.TabIndex = 9;
            this.chkBox_CopyFiles.Text = "Copy WEBHMI and REPLAY_OPTIONS";
            this.chkBox_CopyFiles.UseVisualStyleBackColor = true;
            // 
            // txtBox_Asset
            // 
            this.txtBox_Asset.Location = new System.Drawing.Point(95, 65);
            this.txtBox_Asset.Name = "txtBox_Asset";
            this.txtBox_Asset.Size = new System.Drawing.Size(274, 20);
            this.txtBox_Asset.TabIndex = 2;
            this.txtBox_Asset.Validating += new System.ComponentModel.CancelEventHandler(this.txtBox_Asset_Validating);
            // 
            // lbl_AssetName
            // 
            this.lbl_AssetName.AutoSize = true;
            this.lbl_AssetName.Location = new System.Drawing.Point(12, 69);
            this.lbl_AssetName.Name = "lbl_AssetName";
            this.lbl_AssetName.Size = new System.Drawing.Size(62, 13);
            this.lbl_AssetName.TabIndex = 1;
            this.lbl_AssetName.Text = "Well Name:";
            // 
            // lbl_LogicalPath
            // 
            this.lbl_LogicalPath.Location = new System.Drawing.Point(12, 18);
            this.lbl_LogicalPath.Name = "lbl_LogicalPath";
            this.lbl_LogicalPath.Size = new System.Drawing.Size(354, 32);
            this.lbl_LogicalPath.TabIndex = 0;
            this.lbl_LogicalPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpBox_Asset
            // 
            this.grpBox_Asset.Controls.Add(this.groupBox1);
            this.grpBox_Asset.Controls.Add(this.chkBox_SetLimit);
            this.grpBox_Asset.Controls.Add(this.txtBox_UserLimit);
            this.grpBox_Asset.Controls.Add(this.label3);
            this.grpBox_Asset.Controls.Add(this.txtBox_Latitude);
            this.grpBox_Asset.Controls.Add(this.label4);
            this.grpBox_Asset.Controls.Add(this.txtBox_Longitude);
            this.grpBox_Asset.Controls.Add(this.chkBox_CopyFiles);
            this.grpBox_Asset.Controls.Add(this.lbl_LogicalPath);
            this.grpBox_Asset.Controls.Add(this.lbl_AssetName);
            this.grpBox_Asset.Controls.Add(this.txtBox_Asset);
            this.grpBox_Asset.Location = new System.Drawing.Point(8, 11);
            this.grpBox_Asset.Name = "grpBox_Asset";
            this.grpBox_Asset.Size = new System.Drawing.Size(394, 368);
            this.grpBox_Asset.TabIndex = 0;
            this.grpBox_Asset.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBoxNotificationSiteTimeout);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textBoxOffsiteSupportList);
            this.groupBox1.Controls.Add(this.checkBoxUnmannedWell);
            this.groupBox1.Controls.Add(this.checkBoxChatAllowed);
            this.groupBox1.Location = new System.Drawing.Point(6, 195);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(373, 156);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Chat Settings";
            // 
            // textBoxNotificationSiteTimeout
            // 
            this.textBoxNotificationSiteTimeout.Location = new System.Drawing.Point(168, 74);
            this.textBoxNotificationSiteTimeout.Name = "textBoxNotificationSiteTimeout";
            this.textBoxNotificationSiteTimeout.Size = new System.Drawing.Size(49, 20);
            this.textBoxNotificationSiteTimeout.TabIndex = 16;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 79);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(147, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "Notification Request Timeout:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(103, 130);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(263, 13);
            this.label12.TabIndex = 14;
            this.label12.Text = "Multiple user names must be seperated by a semicolon";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 102);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Offsite Support List:";
            // 
            // textBoxOffsiteSupportList
            // 
            this.textBoxOffsiteSupportList.Location = new System.Drawing.Point(117, 102);
            this.textBoxOffsiteSupportList.Name = "textBoxOffsiteSupportList";
            this.textBoxOffsiteSupportList.Size = new System.Drawing.Size(246, 20);
            this.textBoxOffsiteSupportList.TabIndex = 12;
            // 
            // checkBoxUnmannedWell
            // 
            this.checkBoxUnmannedWell.AutoSize = true;
            this.checkBoxUnmannedWell.Location = new System.Drawing.Point(16, 52);
            this.checkBoxUnmannedWell.Name = "checkBoxUnmannedWell";
            this.checkBoxUnmannedWell.Size = new System.Drawing.Size(102, 17);
            this.checkBoxUnmannedWell.TabIndex = 11;
            this.checkBoxUnmannedWell.Text = "Unmanned Well";
            this.checkBoxUnmannedWell.UseVisualStyleBackColor = true;
            // 
            // checkBoxChatAllowed
            // 
            this.checkBoxChatAllowed.AutoSize = true;
            this.checkBoxChatAllowed.Location = new System.Drawing.Point(16, 25);
            this.checkBoxChatAllowed.Name = "checkBoxChatAllowed";
            this.checkBoxChatAllowed.Size = new System.Drawing.Size(88, 17);
            this.checkBoxChatAllowed.TabIndex = 10;
            this.checkBoxChatAllowed.Text = "Chat Allowed";
            this.checkBoxChatAllowed.UseVisualStyleBackColor = true;
            // 
            // chkBox_SetLimit
            // 
            this.chkBox_SetLimit.AutoSize = true;
            this.chkBox_SetLimit.Location = new System.Drawing.Point(15, 132);
            this.chkBox_SetLimit.Name = "chkBox_SetLimit";
            this.chkBox_SetLimit.Size = new System.Drawing.Size(91, 17);
            this.chkBox_SetLimit.TabIndex = 7;
            this.chkBox_SetLimit.Text = "Set User Limit";
            this.chkBox_SetLimit.UseVisualStyleBackColor = true;
            this.chkBox_SetLimit.CheckedChanged += new System.EventHandler(this.chkBox_SetLimit_CheckedChanged);
            // 
            // txtBox_UserLimit
            // 
            this.txtBox_UserLimit.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtBox_UserLimit.Location = new System.Drawing.Point(106, 129);
            this.txtBox_UserLimit.MaxLength = 4;
            this.txtBox_UserLimit.Name = "txtBox_UserLimit";
            this.txtBox_UserLimit.Size = new System.Drawing.Size(46, 20);
            this.txtBox_UserLimit.TabIndex = 8;
            this.txtBox_UserLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBox_UserLimit_KeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(208, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Set Latitude:";
            // 
            // txtBox_Latitude
            // 
            this.txtBox_Latitude.Location = new System.Drawing.Point(281, 97);
            this.txtBox_Latitude.Name = "txtBox_Latitude";
            this.txtBox_Latitude.Size = new System.Drawing.Size(88, 20);
            this.txtBox_Latitude.TabIndex = 6;
            this.txtBox_Latitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateCoordinates_KeyPress);
            this.txtBox_Latitude.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 100);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Set Longitude:";
            // 
            // txtBox_Longitude
            // 
            this.txtBox_Longitude.Location = new System.Drawing.Point(95, 96);
            this.txtBox_Longitude.Name = "txtBox_Longitude";
            this.txtBox_Longitude.Size = new System.Drawing.Size(88, 20);
            this.txtBox_Longitude.TabIndex = 4;
            this.txtBox_Longitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateCoordinates_KeyPress);
            this.txtBox_Longitude.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // dialog_AssetTwo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 443);
            this.Controls.Add(this.grpBox_Asset);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Create);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dialog_AssetTwo";
            this.Text = "Add Asset";
            this.Load += new System.EventHandler(this.dialog_AssetTwo_Load);
            this.grpBox_Asset.ResumeLayout(false);
            this.grpBox_Asset.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Create;
        private System.Windows.Forms.CheckBox chkBox_CopyFiles;
        private System.Windows.Forms.TextBox txtBox_Asset;
        private System.Windows.Forms.Label lbl_AssetName;
        private System.Windows.Forms.Label lbl_LogicalPath;
        private System.Windows.Forms.GroupBox grpBox_Asset;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtBox_Latitude;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtBox_Longitude;
        private System.Windows.Forms.CheckBox chkBox_SetLimit;
        private System.Windows.Forms.TextBox txtBox_UserLimit;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxOffsiteSupportList;
        private System.Windows.Forms.CheckBox checkBoxUnmannedWell;
        private System.Windows.Forms.CheckBox checkBoxChatAllowed;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox textBoxNotificationSiteTimeout;
        private System.Windows.Forms.Label label2;
    }
}
