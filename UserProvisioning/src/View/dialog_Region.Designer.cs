namespace UserProvisioning.View
{
    partial class dialog_Region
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dialog_Region));
            this.label_regionName = new System.Windows.Forms.Label();
            this.btn_CreateRegion = new System.Windows.Forms.Button();
            this.txtBox_Region = new System.Windows.Forms.TextBox();
            this.btn_Create_Region = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBox_Latitude = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtBox_Longitude = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_regionName
            // 
            this.label_regionName.AutoSize = true;
            this.label_regionName.Location = new System.Drawing.Point(15, 25);
            this.label_regionName.Name = "label_regionName";
            this.label_regionName.Size = new System.Drawing.Size(75, 13);
            this.label_regionName.TabIndex = 0;
            this.label_regionName.Text = "Region Name:";
            // 
            // btn_CreateRegion
            // 
            this.btn_CreateRegion.CausesValidation = false;
            this.btn_CreateRegion.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_CreateRegion.Location = new System.Drawing.Point(287, 151);
            this.btn_CreateRegion.Name = "btn_CreateRegion";
            this.btn_CreateRegion.Size = new System.Drawing.Size(84, 29);
            this.btn_CreateRegion.TabIndex = 2;
            this.btn_CreateRegion.Text = "Cancel";
            this.btn_CreateRegion.UseVisualStyleBackColor = true;
            this.btn_CreateRegion.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // txtBox_Region
            // 
            this.txtBox_Region.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtBox_Region.Location = new System.Drawing.Point(96, 22);
            this.txtBox_Region.MaxLength = 100;
            this.txtBox_Region.Name = "txtBox_Region";
            this.txtBox_Region.Size = new System.Drawing.Size(242, 20);
            this.txtBox_Region.TabIndex = 1;
            this.txtBox_Region.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // btn_Create_Region
            // 
            this.btn_Create_Region.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Create_Region.Location = new System.Drawing.Point(188, 151);
            this.btn_Create_Region.Name = "btn_Create_Region";
            this.btn_Create_Region.Size = new System.Drawing.Size(84, 29);
            this.btn_Create_Region.TabIndex = 1;
            this.btn_Create_Region.Text = "Create";
            this.btn_Create_Region.UseVisualStyleBackColor = true;
            this.btn_Create_Region.Click += new System.EventHandler(this.btn_Region_Click);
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
            this.groupBox1.Controls.Add(this.txtBox_Region);
            this.groupBox1.Controls.Add(this.label_regionName);
            this.groupBox1.Location = new System.Drawing.Point(9, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(361, 128);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // dialog_Region
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 192);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Create_Region);
            this.Controls.Add(this.btn_CreateRegion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dialog_Region";
            this.Text = "Add Region";
            this.Load += new System.EventHandler(this.dialog_Region_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.Label label_regionName;
        private System.Windows.Forms.Button btn_CreateRegion;
        private System.Windows.Forms.TextBox txtBox_Region;
        private System.Windows.Forms.Button btn_Create_Region;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtBox_Latitude;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBox_Longitude;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
