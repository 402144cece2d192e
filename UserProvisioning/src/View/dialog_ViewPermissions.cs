/*
 * Shows the groups a user belongs to in a single-column list. The user name passed to the
 * constructor is kept in a static field, so constructing another dialog changes the name that any
 * instance reads when it next loads. Load sets the heading first and then fills the list from the
 * user query.
 */
using Telrelor.Scada.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using User_Query;
using System.Drawing;

namespace UserProvisioning.View
{
    public class dialog_ViewPermissions : Form
    {
        /// <summary>
        /// Static, so all instances of this dialog share this one value.
        /// </summary>
        private static string _Name;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView groups_ListView;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lbl_GroupListing;

        public static string UserName
        {
            get { return _Name; }
            set { _Name = value; }
        }        

        public dialog_ViewPermissions(string strName)
        {

            InitializeComponent();
            UserName = strName;
        }

        #region Events

        private void ViewPermissions_Load(object sender, EventArgs e)
        {
            UpdateHeadings();
            UpdateListView();

        }

        #endregion

        #region Functions

        private void UpdateHeadings()
        {
            lbl_GroupListing.Visible = true;
            lbl_GroupListing.Text = "Group Listing of " + UserName; 
        }

        /// <summary>
        /// Clears and refills the list between BeginUpdate and EndUpdate. EndUpdate also runs after
        /// the catch, so the list is redrawn even on failure. Groups added before the exception
        /// stay in the list.
        /// </summary>
        private void UpdateListView()
        {
            groups_ListView.Visible = true;
            groups_ListView.Items.Clear();
            groups_ListView.BeginUpdate();
            try
            {
                foreach (string strGrp in UserQuery.ViewUserPermissions(UserName))
                {
                    ListViewItem lvi_group = new ListViewItem(strGrp);                    
                    groups_ListView.Items.Add(lvi_group);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Cannot populate group list. ", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // When the group query throws, the dialog is closed from inside Load.
                DialogResult = DialogResult.None;
                this.Close();
            }
            
            groups_ListView.EndUpdate();
            groups_ListView.Refresh();
        }

        #endregion

        #region Button Events


        /// <summary>
        /// The designer gives this button a DialogResult of No, which the button applies before
        /// raising Click. This handler then sets OK, so OK is the result the caller sees.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dialog_ViewPermissions));
            this.groups_ListView = new System.Windows.Forms.ListView();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.lbl_GroupListing = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // groups_ListView
            // 
            this.groups_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader17});
            this.groups_ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.groups_ListView.ImeMode = System.Windows.Forms.ImeMode.On;
            this.groups_ListView.Location = new System.Drawing.Point(19, 52);
            this.groups_ListView.MultiSelect = false;
            this.groups_ListView.Name = "groups_ListView";
            this.groups_ListView.Size = new System.Drawing.Size(547, 316);
            this.groups_ListView.TabIndex = 1;
            this.groups_ListView.UseCompatibleStateImageBehavior = false;
            this.groups_ListView.View = System.Windows.Forms.View.Details;
            this.groups_ListView.Visible = false;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "Group Name";
            this.columnHeader17.Width = 500;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnOK.Location = new System.Drawing.Point(478, 383);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.OK_Click);
            // 
            // lbl_GroupListing
            // 
            this.lbl_GroupListing.AutoSize = true;
            this.lbl_GroupListing.Location = new System.Drawing.Point(19, 23);
            this.lbl_GroupListing.Name = "lbl_GroupListing";
            this.lbl_GroupListing.Size = new System.Drawing.Size(35, 13);
            this.lbl_GroupListing.TabIndex = 0;
            this.lbl_GroupListing.Text = "label1";
            // 
            // dialog_ViewPermissions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(589, 420);
            this.Controls.Add(this.lbl_GroupListing);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groups_ListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dialog_ViewPermissions";
            this.Text = "View Permissions";
            this.Load += new System.EventHandler(this.ViewPermissions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
