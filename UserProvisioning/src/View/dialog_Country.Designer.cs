namespace UserProvisioning.View
{
    partial class dialog_Country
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dialog_Country));
            this.label_countryName = new System.Windows.Forms.Label();
            this.btn_CancelCountry = new System.Windows.Forms.Button();
            this.txtBox_Country = new System.Windows.Forms.TextBox();
            this.btn_Create_Country = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBox_Latitude = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtBox_Longitude = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_countryName
            // 
            this.label_countryName.AutoSize = true;
            this.label_countryName.Location = new System.Drawing.Point(15, 25);
            this.label_countryName.Name = "label_countryName";
            this.label_countryName.Size = new System.Drawing.Size(75, 13);
            this.label_countryName.TabIndex = 0;
            this.label_countryName.Text = "Country Name:";
            // 
            // btn_CancelCountry
            // 
            this.btn_CancelCountry.CausesValidation = false;
            this.btn_CancelCountry.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_CancelCountry.Location = new System.Drawing.Point(287, 151);
            this.btn_CancelCountry.Name = "btn_CancelCountry";
            this.btn_CancelCountry.Size = new System.Drawing.Size(84, 29);
            this.btn_CancelCountry.TabIndex = 2;
            this.btn_CancelCountry.Text = "Cancel";
            this.btn_CancelCountry.UseVisualStyleBackColor = true;
            this.btn_CancelCountry.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // txtBox_Country
            // 
            this.txtBox_Country.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtBox_Country.Location = new System.Drawing.Point(96, 22);
            this.txtBox_Country.MaxLength = 100;
            this.txtBox_Country.Name = "txtBox_Country";
            this.txtBox_Country.Size = new System.Drawing.Size(242, 20);
            this.txtBox_Country.TabIndex = 1;
            this.txtBox_Country.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // btn_Create_Country
            // 
            this.btn_Create_Country.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Create_Country.Location = new System.Drawing.Point(188, 151);
            this.btn_Create_Country.Name = "btn_Create_Country";
            this.btn_Create_Country.Size = new System.Drawing.Size(84, 29);
            this.btn_Create_Country.TabIndex = 1;
            this.btn_Create_Country.Text = "Create";
            this.btn_Create_Country.UseVisualStyleBackColor = true;
            this.btn_Create_Country.Click += new System.EventHandler(this.btn_Country_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 91);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Set Latitude:";
            // 
            // txtBox_Latitude
            // 
            this.txtBox_Latitude.Location = new System.Drawing.Point(96, 88);
            this.txtBox_Latitude.Name = "txtBox_Latitude";
            this.txtBox_Latitude.Size = new System.Drawing.Size(90, 20);
            this.txtBox_Latitude.TabIndex = 5;
            this.txtBox_Latitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateCoordinates_KeyPress);
            this.txtBox_Latitude.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Set Longitude:";
            // 
            // txtBox_Longitude
            // 
            this.txtBox_Longitude.Location = new System.Drawing.Point(96, 55);
            this.txtBox_Longitude.Name = "txtBox_Longitude";
            this.txtBox_Longitude.Size = new System.Drawing.Size(90, 20);
            this.txtBox_Longitude.TabIndex = 3;
            this.txtBox_Longitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateCoordinates_KeyPress);
            this.txtBox_Longitude.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtBox_Latitude);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtBox_Longitude);
            this.groupBox1.Controls.Add(this.txtBox_Country);
            this.groupBox1.Controls.Add(this.label_countryName);
            this.groupBox1.Location = new System.Drawing.Point(9, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(361, 128);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // dialog_Country
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 192);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Create_Country);
            this.Controls.Add(this.btn_CancelCountry);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dialog_Country";
            this.Text = "Add Country";
            this.Load += new System.EventHandler(this.dialog_Country_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.Label label_countryName;
        private System.Windows.Forms.Button btn_CancelCountry;
        private System.Windows.Forms.TextBox txtBox_Country;
        private System.Windows.Forms.Button btn_Create_Country;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtBox_Latitude;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBox_Longitude;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
