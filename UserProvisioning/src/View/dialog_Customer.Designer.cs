namespace UserProvisioning.View
{
    partial class dialog_Customer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dialog_Customer));
            this.comboBox_Region = new System.Windows.Forms.ComboBox();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_Create = new System.Windows.Forms.Button();
            this.label_countryName = new System.Windows.Forms.Label();
            this.label_selectRegion = new System.Windows.Forms.Label();
            this.txtBox_Customer = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_Country = new System.Windows.Forms.ComboBox();
            this.chkBox_CopyFiles = new System.Windows.Forms.CheckBox();
            this.txtBox_UserLimit = new System.Windows.Forms.TextBox();
            this.chkBox_SetLimit = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBox_Latitude = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBox_Longitude = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonColourDefaults = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxCustomerPublicChatColour = new System.Windows.Forms.TextBox();
            this.buttonCustomerPublicChatColour = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxCustomerPrivateChatColour = new System.Windows.Forms.TextBox();
            this.textBoxChatLogo = new System.Windows.Forms.TextBox();
            this.buttonChatBrowseDir = new System.Windows.Forms.Button();
            this.buttonCustomerPrivateChatColour = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox_Region
            // 
            this.comboBox_Region.FormattingEnabled = true;
            this.comboBox_Region.Location = new System.Drawing.Point(114, 15);
            this.comboBox_Region.Name = "comboBox_Region";
            this.comboBox_Region.Size = new System.Drawing.Size(282, 21);
            this.comboBox_Region.TabIndex = 1;
            this.comboBox_Region.SelectedIndexChanged += new System.EventHandler(this.comboBox_Region_SelectedIndexChanged);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(340, 356);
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
            this.btn_Create.Location = new System.Drawing.Point(241, 356);
            this.btn_Create.Name = "btn_Create";
            this.btn_Create.Size = new System.Drawing.Size(84, 29);
            this.btn_Create.TabIndex = 1;
            this.btn_Create.Text = "Create";
            this.btn_Create.UseVisualStyleBackColor = true;
            this.btn_Create.Click += new System.EventHandler(this.btn_Create_Click);
            // 
            // label_countryName
            // 
            this.label_countryName.AutoSize = true;
            this.label_countryName.Location = new System.Drawing.Point(20, 50);
            this.label_countryName.Name = "label_countryName";
            this.label_countryName.Size = new System.Drawing.Size(77, 13);
            this.label_countryName.TabIndex = 2;
            this.label_countryName.Text = "Country Name:";
            // 
            // label_selectRegion
            // 
            this.label_selectRegion.AutoSize = true;
            this.label_selectRegion.Location = new System.Drawing.Point(20, 20);
            this.label_selectRegion.Name = "label_selectRegion";
            this.label_selectRegion.Size = new System.Drawing.Size(77, 13);
            this.label_selectRegion.TabIndex = 0;
            this.label_selectRegion.Text = "Select Region:";
            // 
            // txtBox_Customer
            // 
            this.txtBox_Customer.Location = new System.Drawing.Point(114, 77);
            this.txtBox_Customer.MaxLength = 100;
            this.txtBox_Customer.Name = "txtBox_Customer";
            this.txtBox_Customer.Size = new System.Drawing.Size(282, 20);
            this.txtBox_Customer.TabIndex = 5;
            this.txtBox_Customer.Validating += new System.ComponentModel.CancelEventHandler(this.txtBox_Customer_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Customer Name:";
            // 
            // comboBox_Country
            // 
            this.comboBox_Country.FormattingEnabled = true;
            this.comboBox_Country.Location = new System.Drawing.Point(114, 46);
            this.comboBox_Country.Name = "comboBox_Country";
            this.comboBox_Country.Size = new System.Drawing.Size(282, 21);
            this.comboBox_Country.TabIndex = 3;
            // 
            // chkBox_CopyFiles
            // 
            this.chkBox_CopyFiles.AutoSize = true;
            this.chkBox_CopyFiles.Location = new System.Drawing.Point(23, 167);
            this.chkBox_CopyFiles.Name = "chkBox_CopyFiles";
            this.chkBox_CopyFiles.Size = new System.Drawing.Size(218, 17);
            this.chkBox_CopyFiles.TabIndex = 12;
            this.chkBox_CopyFiles.Text = "Copy WEBHMI and REPLAY_OPTIONS";
            this.chkBox_CopyFiles.UseVisualStyleBackColor = true;
            // 
            // txtBox_UserLimit
            // 
            this.txtBox_UserLimit.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtBox_UserLimit.Location = new System.Drawing.Point(114, 138);
            this.txtBox_UserLimit.MaxLength = 100;
            this.txtBox_UserLimit.Name = "txtBox_UserLimit";
            this.txtBox_UserLimit.Size = new System.Drawing.Size(65, 20);
            this.txtBox_UserLimit.TabIndex = 11;
            this.txtBox_UserLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Validate_UserLimit_KeyPress);
            // 
            // chkBox_SetLimit
            // 
            this.chkBox_SetLimit.AutoSize = true;
            this.chkBox_SetLimit.Location = new System.Drawing.Point(23, 140);
            this.chkBox_SetLimit.Name = "chkBox_SetLimit";
            this.chkBox_SetLimit.Size = new System.Drawing.Size(91, 17);
            this.chkBox_SetLimit.TabIndex = 10;
            this.chkBox_SetLimit.Text = "Set User Limit";
            this.chkBox_SetLimit.UseVisualStyleBackColor = true;
            this.chkBox_SetLimit.CheckedChanged += new System.EventHandler(this.chkBox_SetLimit_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtBox_Latitude);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtBox_Longitude);
            this.groupBox1.Controls.Add(this.chkBox_SetLimit);
            this.groupBox1.Controls.Add(this.txtBox_UserLimit);
            this.groupBox1.Controls.Add(this.chkBox_CopyFiles);
            this.groupBox1.Controls.Add(this.comboBox_Country);
            this.groupBox1.Controls.Add(this.txtBox_Customer);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.comboBox_Region);
            this.groupBox1.Controls.Add(this.label_countryName);
            this.groupBox1.Controls.Add(this.label_selectRegion);
            this.groupBox1.Location = new System.Drawing.Point(10, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(413, 201);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(224, 111);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Set Latitude:";
            // 
            // txtBox_Latitude
            // 
            this.txtBox_Latitude.Location = new System.Drawing.Point(297, 108);
            this.txtBox_Latitude.Name = "txtBox_Latitude";
            this.txtBox_Latitude.Size = new System.Drawing.Size(99, 20);
            this.txtBox_Latitude.TabIndex = 9;
            this.txtBox_Latitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Validate_Coordinates_KeyPress);
            this.txtBox_Latitude.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 109);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Set Longitude:";
            // 
            // txtBox_Longitude
            // 
            this.txtBox_Longitude.Location = new System.Drawing.Point(114, 108);
            this.txtBox_Longitude.Name = "txtBox_Longitude";
            this.txtBox_Longitude.Size = new System.Drawing.Size(99, 20);
            this.txtBox_Longitude.TabIndex = 7;
            this.txtBox_Longitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Validate_Coordinates_KeyPress);
            this.txtBox_Longitude.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonColourDefaults);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.textBoxCustomerPublicChatColour);
            this.groupBox2.Controls.Add(this.buttonCustomerPublicChatColour);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.textBoxCustomerPrivateChatColour);
            this.groupBox2.Controls.Add(this.textBoxChatLogo);
            this.groupBox2.Controls.Add(this.buttonChatBrowseDir);
            this.groupBox2.Controls.Add(this.buttonCustomerPrivateChatColour);
            this.groupBox2.Location = new System.Drawing.Point(11, 210);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(413, 123);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            // 
            // buttonColourDefaults
            // 
            this.buttonColourDefaults.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonColourDefaults.Location = new System.Drawing.Point(320, 76);
            this.buttonColourDefaults.Name = "buttonColourDefaults";
            this.buttonColourDefaults.Size = new System.Drawing.Size(68, 27);
            this.buttonColourDefaults.TabIndex = 32;
            this.buttonColourDefaults.Text = "Default";
            this.buttonColourDefaults.UseVisualStyleBackColor = true;
            this.buttonColourDefaults.Click += new System.EventHandler(this.buttonColourDefaults_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 84);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 13);
            this.label6.TabIndex = 31;
            this.label6.Text = "Public Chat Colour:";
            // 
            // textBoxCustomerPublicChatColour
            // 
            this.textBoxCustomerPublicChatColour.AcceptsTab = true;
            this.textBoxCustomerPublicChatColour.BackColor = System.Drawing.Color.Red;
            this.textBoxCustomerPublicChatColour.Enabled = false;
            this.textBoxCustomerPublicChatColour.Location = new System.Drawing.Point(219, 80);
            this.textBoxCustomerPublicChatColour.MaxLength = 2;
            this.textBoxCustomerPublicChatColour.Name = "textBoxCustomerPublicChatColour";
            this.textBoxCustomerPublicChatColour.Size = new System.Drawing.Size(30, 20);
            this.textBoxCustomerPublicChatColour.TabIndex = 30;
            // 
            // buttonCustomerPublicChatColour
            // 
            this.buttonCustomerPublicChatColour.Location = new System.Drawing.Point(113, 79);
            this.buttonCustomerPublicChatColour.Name = "buttonCustomerPublicChatColour";
            this.buttonCustomerPublicChatColour.Size = new System.Drawing.Size(100, 23);
            this.buttonCustomerPublicChatColour.TabIndex = 29;
            this.buttonCustomerPublicChatColour.Text = "Select Colour";
            this.buttonCustomerPublicChatColour.UseVisualStyleBackColor = true;
            this.buttonCustomerPublicChatColour.Click += new System.EventHandler(this.buttonCustomerPublicChatColour_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 13);
            this.label2.TabIndex = 28;
            this.label2.Text = "Private Chat Colour:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 13);
            this.label5.TabIndex = 23;
            this.label5.Text = "Chat Logo:";
            // 
            // textBoxCustomerPrivateChatColour
            // 
            this.textBoxCustomerPrivateChatColour.AcceptsTab = true;
            this.textBoxCustomerPrivateChatColour.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.textBoxCustomerPrivateChatColour.Enabled = false;
            this.textBoxCustomerPrivateChatColour.Location = new System.Drawing.Point(219, 47);
            this.textBoxCustomerPrivateChatColour.MaxLength = 2;
            this.textBoxCustomerPrivateChatColour.Name = "textBoxCustomerPrivateChatColour";
            this.textBoxCustomerPrivateChatColour.Size = new System.Drawing.Size(30, 20);
            this.textBoxCustomerPrivateChatColour.TabIndex = 27;
            // 
            // textBoxChatLogo
            // 
            this.textBoxChatLogo.Location = new System.Drawing.Point(100, 16);
            this.textBoxChatLogo.Name = "textBoxChatLogo";
            this.textBoxChatLogo.Size = new System.Drawing.Size(211, 20);
            this.textBoxChatLogo.TabIndex = 24;
            // 
            // buttonChatBrowseDir
            // 
            this.buttonChatBrowseDir.Location = new System.Drawing.Point(320, 16);
            this.buttonChatBrowseDir.Name = "buttonChatBrowseDir";
            this.buttonChatBrowseDir.Size = new System.Drawing.Size(65, 23);
            this.buttonChatBrowseDir.TabIndex = 25;
            this.buttonChatBrowseDir.Text = "Browse";
            this.buttonChatBrowseDir.UseVisualStyleBackColor = true;
            this.buttonChatBrowseDir.Click += new System.EventHandler(this.buttonChatBrowseDir_Click);
            // 
            // buttonCustomerPrivateChatColour
            // 
            this.buttonCustomerPrivateChatColour.Location = new System.Drawing.Point(113, 46);
            this.buttonCustomerPrivateChatColour.Name = "buttonCustomerPrivateChatColour";
            this.buttonCustomerPrivateChatColour.Size = new System.Drawing.Size(100, 23);
            this.buttonCustomerPrivateChatColour.TabIndex = 26;
            this.buttonCustomerPrivateChatColour.Text = "Select Colour";
            this.buttonCustomerPrivateChatColour.UseVisualStyleBackColor = true;
            this.buttonCustomerPrivateChatColour.Click += new System.EventHandler(this.buttonCustomerPrivateChatColour_Click);
            // 
            // dialog_Customer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 397);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Create);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dialog_Customer";
            this.Text = "Add Customer";
            this.Load += new System.EventHandler(this.dialog_Customer_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBox_Region;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Create;
        private System.Windows.Forms.Label label_countryName;
        private System.Windows.Forms.Label label_selectRegion;
        private System.Windows.Forms.TextBox txtBox_Customer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_Country;
        private System.Windows.Forms.CheckBox chkBox_CopyFiles;
        private System.Windows.Forms.TextBox txtBox_UserLimit;
        private System.Windows.Forms.CheckBox chkBox_SetLimit;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtBox_Latitude;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtBox_Longitude;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxCustomerPrivateChatColour;
        private System.Windows.Forms.TextBox textBoxChatLogo;
        private System.Windows.Forms.Button buttonChatBrowseDir;
        private System.Windows.Forms.Button buttonCustomerPrivateChatColour;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxCustomerPublicChatColour;
        private System.Windows.Forms.Button buttonCustomerPublicChatColour;
        private System.Windows.Forms.Button buttonColourDefaults;
    }
}
