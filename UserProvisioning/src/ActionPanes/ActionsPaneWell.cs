/*
 * Builds a fixed column of icon-and-label links for an asset and hands each click to the
 * UserProvision_UI given to the constructor, which must not be null by the time a link is clicked.
 * Only the Add Asset User row and the divider under it show at first. Every other row and the
 * three remaining dividers start hidden and are public, so outside code can reveal them row by
 * row.
 */
using Microsoft.VisualBasic.PowerPacks;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UserProvisioning.View;

namespace UserProvisioning.ActionPanes
{
    /// <summary>
    /// The actions offered for the second asset level; the UI names its links after the asset terms. Each link forwards its click, with itself as sender, to
    /// the main window. The public controls start hidden where the main window shows them by
    /// the user's rights.
    /// </summary>
    public class ActionsPaneWell : UserControl
    {
        public ActionsPaneWell(UserProvision_UI ui)
        {
            InitializeComponent();
            m_ui = ui;
        }

        private UserProvision_UI m_ui;

        #region - Events -

        /// <summary>
        /// Routes to the same AddUser_Click as the region pane's Add Region User link, with this
        /// label as the sender.
        /// </summary>
        private void lblAddAsset_Click(object sender, EventArgs e)
        {
            m_ui.AddUser_Click(sender, e);
        }

        private void label_generateKey_Click(object sender, EventArgs e)
        {
            m_ui.GenerateKey_Click(sender, e);
        }

        /// <summary>
        /// Unlike the other links, this calls SearchUsers with no arguments, so the click's sender
        /// and event data are not passed on.
        /// </summary>
        private void label_SearchUsers_Click(object sender, EventArgs e)
        {
            m_ui.SearchUsers();
        }

        private void label_AddAssetAdmin_Click(object sender, EventArgs e)
        {
            m_ui.AddAdministrator_Click(sender, e);
        }

        private void label_editAsset_Click(object sender, EventArgs e)
        {
            m_ui.AssetTwo_Click(sender, e);
        }

        private void label_deleteAsset_Click(object sender, EventArgs e)
        {
            m_ui.DeleteGroup_Click(sender, e);
        }

        #endregion

        #region - Designer -

        private IContainer components;
        private ShapeContainer shapeContainer1;
        private PictureBox pictureBox1;
        public Label lblAddAsset;
        public PictureBox pictureBoxKey;
        public Label label_generateKey;
        public PictureBox pictureBoxSearch;
        public Label label_SearchUsers;
        public PictureBox pictureBoxAddAdmin;
        public Label label_AddAssetAdmin;
        public PictureBox pictureBoxEdit;
        public Label label_editAsset;
        public PictureBox pictureBoxDelete;
        public Label label_deleteAsset;
        /// <summary>
        /// Dividers: lineShape2 at y 47 stays visible, lineShape3 at 89 and lineShape4 at 132 fall
        /// between row groups, and lineShape1 at 239 sits below the Delete row.
        /// </summary>
        private LineShape lineShape2;
        public LineShape lineShape3;
        public LineShape lineShape4;
        public LineShape lineShape1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblAddAsset = new Label();
            this.pictureBox1 = new PictureBox();
            this.label_generateKey = new Label();
            this.pictureBoxKey = new PictureBox();
            this.label_SearchUsers = new Label();
            this.pictureBoxSearch = new PictureBox();
            this.label_AddAssetAdmin = new Label();
            this.pictureBoxAddAdmin = new PictureBox();
            this.label_editAsset = new Label();
            this.pictureBoxEdit = new PictureBox();
            this.label_deleteAsset = new Label();
            this.pictureBoxDelete = new PictureBox();
            this.lineShape2 = new LineShape();
            this.lineShape3 = new LineShape();
            this.lineShape4 = new LineShape();
            this.lineShape1 = new LineShape();
            this.shapeContainer1 = new ShapeContainer();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxKey)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxSearch)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxAddAdmin)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxEdit)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxDelete)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::UserProvisioning.Properties.Resources.UsersSmallIcon;
            this.pictureBox1.Location = new Point(14, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(16, 16);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // lblAddAsset
            // 
            this.lblAddAsset.AutoSize = true;
            this.lblAddAsset.Cursor = Cursors.Hand;
            this.lblAddAsset.ForeColor = SystemColors.HotTrack;
            this.lblAddAsset.Location = new Point(36, 20);
            this.lblAddAsset.Name = "lblAddAsset";
            this.lblAddAsset.TabIndex = 18;
            this.lblAddAsset.Text = "Add Asset User";
            this.lblAddAsset.Click += new EventHandler(this.lblAddAsset_Click);
            // 
            // pictureBoxKey
            // 
            this.pictureBoxKey.Image = global::UserProvisioning.Properties.Resources.GenerateKeyIcon;
            this.pictureBoxKey.Location = new Point(14, 59);
            this.pictureBoxKey.Name = "pictureBoxKey";
            this.pictureBoxKey.Size = new Size(16, 16);
            this.pictureBoxKey.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxKey.TabIndex = 19;
            this.pictureBoxKey.TabStop = false;
            this.pictureBoxKey.Visible = false;
            // 
            // label_generateKey
            // 
            this.label_generateKey.AutoSize = true;
            this.label_generateKey.Cursor = Cursors.Hand;
            this.label_generateKey.ForeColor = SystemColors.HotTrack;
            this.label_generateKey.Location = new Point(36, 62);
            this.label_generateKey.Name = "label_generateKey";
            this.label_generateKey.TabIndex = 20;
            this.label_generateKey.Text = "Generate Key";
            this.label_generateKey.Visible = false;
            this.label_generateKey.Click += new EventHandler(this.label_generateKey_Click);
            // 
            // pictureBoxSearch
            // 
            this.pictureBoxSearch.Image = global::UserProvisioning.Properties.Resources.SearchIcon;
            this.pictureBoxSearch.Location = new Point(14, 102);
            this.pictureBoxSearch.Name = "pictureBoxSearch";
            this.pictureBoxSearch.Size = new Size(16, 16);
            this.pictureBoxSearch.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxSearch.TabIndex = 21;
            this.pictureBoxSearch.TabStop = false;
            this.pictureBoxSearch.Visible = false;
            // 
            // label_SearchUsers
            // 
            this.label_SearchUsers.AutoSize = true;
            this.label_SearchUsers.Cursor = Cursors.Hand;
            this.label_SearchUsers.ForeColor = SystemColors.HotTrack;
            this.label_SearchUsers.Location = new Point(36, 105);
            this.label_SearchUsers.Name = "label_SearchUsers";
            this.label_SearchUsers.TabIndex = 22;
            this.label_SearchUsers.Text = "Search Users";
            this.label_SearchUsers.Visible = false;
            this.label_SearchUsers.Click += new EventHandler(this.label_SearchUsers_Click);
            // 
            // pictureBoxAddAdmin
            // 
            this.pictureBoxAddAdmin.Image = global::UserProvisioning.Properties.Resources.UsersSmallIcon;
            this.pictureBoxAddAdmin.Location = new Point(14, 146);
            this.pictureBoxAddAdmin.Name = "pictureBoxAddAdmin";
            this.pictureBoxAddAdmin.Size = new Size(16, 16);
            this.pictureBoxAddAdmin.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxAddAdmin.TabIndex = 23;
            this.pictureBoxAddAdmin.TabStop = false;
            this.pictureBoxAddAdmin.Visible = false;
            // 
            // label_AddAssetAdmin
            // 
            this.label_AddAssetAdmin.AutoSize = true;
            this.label_AddAssetAdmin.Cursor = Cursors.Hand;
            this.label_AddAssetAdmin.ForeColor = SystemColors.HotTrack;
            this.label_AddAssetAdmin.Location = new Point(36, 149);
            this.label_AddAssetAdmin.Name = "label_AddAssetAdmin";
            this.label_AddAssetAdmin.TabIndex = 24;
            this.label_AddAssetAdmin.Text = "Add Asset Admin";
            this.label_AddAssetAdmin.Visible = false;
            this.label_AddAssetAdmin.Click += new EventHandler(this.label_AddAssetAdmin_Click);
            // 
            // pictureBoxEdit
            // 
            this.pictureBoxEdit.Image = global::UserProvisioning.Properties.Resources.EditIcon;
            this.pictureBoxEdit.Location = new Point(14, 176);
            this.pictureBoxEdit.Name = "pictureBoxEdit";
            this.pictureBoxEdit.Size = new Size(16, 16);
            this.pictureBoxEdit.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxEdit.TabIndex = 25;
            this.pictureBoxEdit.TabStop = false;
            this.pictureBoxEdit.Visible = false;
            // 
            // label_editAsset
            // 
            this.label_editAsset.AutoSize = true;
            this.label_editAsset.Cursor = Cursors.Hand;
            this.label_editAsset.ForeColor = SystemColors.HotTrack;
            this.label_editAsset.Location = new Point(36, 179);
            this.label_editAsset.Name = "label_editAsset";
            this.label_editAsset.TabIndex = 26;
            this.label_editAsset.Text = "Edit Asset";
            this.label_editAsset.Visible = false;
            this.label_editAsset.Click += new EventHandler(this.label_editAsset_Click);
            // 
            // pictureBoxDelete
            // 
            this.pictureBoxDelete.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.pictureBoxDelete.Location = new Point(14, 205);
            this.pictureBoxDelete.Name = "pictureBoxDelete";
            this.pictureBoxDelete.Size = new Size(16, 16);
            this.pictureBoxDelete.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxDelete.TabIndex = 27;
            this.pictureBoxDelete.TabStop = false;
            this.pictureBoxDelete.Visible = false;
            // 
            // label_deleteAsset
            // 
            this.label_deleteAsset.AutoSize = true;
            this.label_deleteAsset.Cursor = Cursors.Hand;
            this.label_deleteAsset.ForeColor = SystemColors.HotTrack;
            this.label_deleteAsset.Location = new Point(36, 208);
            this.label_deleteAsset.Name = "label_deleteAsset";
            this.label_deleteAsset.TabIndex = 28;
            this.label_deleteAsset.Text = "Delete Asset";
            this.label_deleteAsset.Visible = false;
            this.label_deleteAsset.Click += new EventHandler(this.label_deleteAsset_Click);
            // 
            // lineShape2
            // 
            this.lineShape2.BorderColor = SystemColors.ControlLight;
            this.lineShape2.Name = "lineShape2";
            this.lineShape2.X1 = 9;
            this.lineShape2.X2 = 165;
            this.lineShape2.Y1 = 47;
            this.lineShape2.Y2 = 47;
            // 
            // lineShape3
            // 
            this.lineShape3.BorderColor = SystemColors.ControlLight;
            this.lineShape3.Name = "lineShape3";
            this.lineShape3.Visible = false;
            this.lineShape3.X1 = 9;
            this.lineShape3.X2 = 165;
            this.lineShape3.Y1 = 89;
            this.lineShape3.Y2 = 89;
            // 
            // lineShape4
            // 
            this.lineShape4.BorderColor = SystemColors.ControlLight;
            this.lineShape4.Name = "lineShape4";
            this.lineShape4.Visible = false;
            this.lineShape4.X1 = 9;
            this.lineShape4.X2 = 165;
            this.lineShape4.Y1 = 132;
            this.lineShape4.Y2 = 132;
            // 
            // lineShape1
            // 
            this.lineShape1.BorderColor = SystemColors.ControlLight;
            this.lineShape1.Name = "lineShape1";
            this.lineShape1.Visible = false;
            this.lineShape1.X1 = 9;
            this.lineShape1.X2 = 165;
            this.lineShape1.Y1 = 239;
            this.lineShape1.Y2 = 239;
            // 
            // shapeContainer1
            // 
            this.shapeContainer1.Location = new Point(0, 0);
            this.shapeContainer1.Margin = new Padding(0);
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Shape[] {
            this.lineShape2,
            this.lineShape3,
            this.lineShape4,
            this.lineShape1});
            this.shapeContainer1.Size = new Size(191, 307);
            this.shapeContainer1.TabIndex = 29;
            this.shapeContainer1.TabStop = false;
            // 
            // ActionsPaneWell
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblAddAsset);
            this.Controls.Add(this.pictureBoxKey);
            this.Controls.Add(this.label_generateKey);
            this.Controls.Add(this.pictureBoxSearch);
            this.Controls.Add(this.label_SearchUsers);
            this.Controls.Add(this.pictureBoxAddAdmin);
            this.Controls.Add(this.label_AddAssetAdmin);
            this.Controls.Add(this.pictureBoxEdit);
            this.Controls.Add(this.label_editAsset);
            this.Controls.Add(this.pictureBoxDelete);
            this.Controls.Add(this.label_deleteAsset);
            this.Controls.Add(this.shapeContainer1);
            this.Name = "ActionsPaneWell";
            this.Size = new Size(191, 307);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBoxKey)).EndInit();
            ((ISupportInitialize)(this.pictureBoxSearch)).EndInit();
            ((ISupportInitialize)(this.pictureBoxAddAdmin)).EndInit();
            ((ISupportInitialize)(this.pictureBoxEdit)).EndInit();
            ((ISupportInitialize)(this.pictureBoxDelete)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
