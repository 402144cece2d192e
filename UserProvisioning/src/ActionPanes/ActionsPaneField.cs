/*
 * A WinForms control with seven clickable labels, each beside an icon. Each label's Click handler
 * calls a method on the UserProvision_UI given to the constructor. All but one pass the label and
 * event args on; the search link calls SearchUsers with no arguments. Every label is public. The
 * two add rows start visible; the keys, search, admin, edit and delete rows and three of the four
 * dividers start hidden, so the owning window can show them.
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
    /// The actions offered for the first asset level; the UI names its links after the asset terms. Each link forwards its click, with itself as sender, to
    /// the main window. The public controls start hidden where the main window shows them by
    /// the user's rights.
    /// </summary>
    public class ActionsPaneField : UserControl
    {
        public ActionsPaneField(UserProvision_UI ui)
        {
            InitializeComponent();
            m_ui = ui;
        }

        private UserProvision_UI m_ui;

        #region - Events -

        private void label_addAsset_Click(object sender, EventArgs e)
        {
            // Add Asset calls AssetTwo_Click, while the edit link below calls AssetOne_Click.
            m_ui.AssetTwo_Click(sender, e);
        }

        private void label_addAssetUser_Click(object sender, EventArgs e)
        {
            m_ui.AddUser_Click(sender, e);
        }

        private void label_viewGeneratedKeys_Click(object sender, EventArgs e)
        {
            m_ui.ViewKeys_Click(sender, e);
        }

        private void label_SearchUsers_Click(object sender, EventArgs e)
        {
            // This is the only handler that drops sender and args; SearchUsers takes none.
            m_ui.SearchUsers();
        }

        private void label_addAssetAdmin_Click(object sender, EventArgs e)
        {
            m_ui.AddAdministrator_Click(sender, e);
        }

        private void label_editAsset_Click(object sender, EventArgs e)
        {
            // Edit routes to AssetOne_Click, not to the AssetTwo_Click used for adding.
            m_ui.AssetOne_Click(sender, e);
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
        /// <summary>
        /// Unlike the country pane, both add labels here are public, though they start visible.
        /// </summary>
        public Label label_addAsset;
        private PictureBox pictureBox2;
        public Label label_addAssetUser;
        public PictureBox pictureBoxKeys;
        public Label label_viewGeneratedKeys;
        public PictureBox pictureBoxSearch;
        public Label label_SearchUsers;
        public PictureBox pictureBoxAddAdmin;
        public Label label_addAssetAdmin;
        public PictureBox pictureBoxEdit;
        public Label label_editAsset;
        public PictureBox pictureBoxDelete;
        public Label label_deleteAsset;
        private LineShape lineShape1;
        public LineShape lineShape3;
        public LineShape lineShape4;
        /// <summary>
        /// lineShape2 is declared last but is drawn lowest, at y=267, below the delete row (y
        /// 233–236). lineShape3 (117) and lineShape4 (160) divide the middle rows.
        /// </summary>
        public LineShape lineShape2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows use icon x=14 and label x=36, with the label 3 px lower. Keys and search start at
        /// 86 and 130; admin, edit and delete start at 174, 204 and 233. Edit and delete are 29–30
        /// px apart with no divider between them.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_addAsset = new Label();
            this.pictureBox1 = new PictureBox();
            this.label_addAssetUser = new Label();
            this.pictureBox2 = new PictureBox();
            this.label_viewGeneratedKeys = new Label();
            this.pictureBoxKeys = new PictureBox();
            this.label_SearchUsers = new Label();
            this.pictureBoxSearch = new PictureBox();
            this.label_addAssetAdmin = new Label();
            this.pictureBoxAddAdmin = new PictureBox();
            this.label_editAsset = new Label();
            this.pictureBoxEdit = new PictureBox();
            this.label_deleteAsset = new Label();
            this.pictureBoxDelete = new PictureBox();
            this.lineShape1 = new LineShape();
            this.lineShape3 = new LineShape();
            this.lineShape4 = new LineShape();
            this.lineShape2 = new LineShape();
            this.shapeContainer1 = new ShapeContainer();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxKeys)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxSearch)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxAddAdmin)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxEdit)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxDelete)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::UserProvisioning.Properties.Resources.AddIcon;
            this.pictureBox1.Location = new Point(14, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(16, 16);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // label_addAsset
            // 
            this.label_addAsset.AutoSize = true;
            this.label_addAsset.Cursor = Cursors.Hand;
            this.label_addAsset.ForeColor = SystemColors.HotTrack;
            this.label_addAsset.Location = new Point(36, 20);
            this.label_addAsset.Name = "label_addAsset";
            this.label_addAsset.TabIndex = 18;
            this.label_addAsset.Text = "Add Asset";
            this.label_addAsset.Click += new EventHandler(this.label_addAsset_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::UserProvisioning.Properties.Resources.UsersSmallIcon;
            this.pictureBox2.Location = new Point(14, 44);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(16, 16);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 19;
            this.pictureBox2.TabStop = false;
            // 
            // label_addAssetUser
            // 
            this.label_addAssetUser.AutoSize = true;
            this.label_addAssetUser.Cursor = Cursors.Hand;
            this.label_addAssetUser.ForeColor = SystemColors.HotTrack;
            this.label_addAssetUser.Location = new Point(36, 47);
            this.label_addAssetUser.Name = "label_addAssetUser";
            this.label_addAssetUser.TabIndex = 20;
            this.label_addAssetUser.Text = "Add Asset User";
            this.label_addAssetUser.Click += new EventHandler(this.label_addAssetUser_Click);
            // 
            // pictureBoxKeys
            // 
            this.pictureBoxKeys.Image = global::UserProvisioning.Properties.Resources.GenerateKeyIcon;
            this.pictureBoxKeys.Location = new Point(14, 86);
            this.pictureBoxKeys.Name = "pictureBoxKeys";
            this.pictureBoxKeys.Size = new Size(16, 16);
            this.pictureBoxKeys.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxKeys.TabIndex = 21;
            this.pictureBoxKeys.TabStop = false;
            this.pictureBoxKeys.Visible = false;
            // 
            // label_viewGeneratedKeys
            // 
            this.label_viewGeneratedKeys.AutoSize = true;
            this.label_viewGeneratedKeys.Cursor = Cursors.Hand;
            this.label_viewGeneratedKeys.ForeColor = SystemColors.HotTrack;
            this.label_viewGeneratedKeys.Location = new Point(36, 89);
            this.label_viewGeneratedKeys.Name = "label_viewGeneratedKeys";
            this.label_viewGeneratedKeys.TabIndex = 22;
            this.label_viewGeneratedKeys.Text = "View Generated Keys";
            this.label_viewGeneratedKeys.Visible = false;
            this.label_viewGeneratedKeys.Click += new EventHandler(this.label_viewGeneratedKeys_Click);
            // 
            // pictureBoxSearch
            // 
            this.pictureBoxSearch.Image = global::UserProvisioning.Properties.Resources.SearchIcon;
            this.pictureBoxSearch.Location = new Point(14, 130);
            this.pictureBoxSearch.Name = "pictureBoxSearch";
            this.pictureBoxSearch.Size = new Size(16, 16);
            this.pictureBoxSearch.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxSearch.TabIndex = 23;
            this.pictureBoxSearch.TabStop = false;
            this.pictureBoxSearch.Visible = false;
            // 
            // label_SearchUsers
            // 
            this.label_SearchUsers.AutoSize = true;
            this.label_SearchUsers.Cursor = Cursors.Hand;
            this.label_SearchUsers.ForeColor = SystemColors.HotTrack;
            this.label_SearchUsers.Location = new Point(36, 133);
            this.label_SearchUsers.Name = "label_SearchUsers";
            this.label_SearchUsers.TabIndex = 24;
            this.label_SearchUsers.Text = "Search Users";
            this.label_SearchUsers.Visible = false;
            this.label_SearchUsers.Click += new EventHandler(this.label_SearchUsers_Click);
            // 
            // pictureBoxAddAdmin
            // 
            this.pictureBoxAddAdmin.Image = global::UserProvisioning.Properties.Resources.UsersSmallIcon;
            this.pictureBoxAddAdmin.Location = new Point(14, 174);
            this.pictureBoxAddAdmin.Name = "pictureBoxAddAdmin";
            this.pictureBoxAddAdmin.Size = new Size(16, 16);
            this.pictureBoxAddAdmin.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxAddAdmin.TabIndex = 25;
            this.pictureBoxAddAdmin.TabStop = false;
            this.pictureBoxAddAdmin.Visible = false;
            // 
            // label_addAssetAdmin
            // 
            this.label_addAssetAdmin.AutoSize = true;
            this.label_addAssetAdmin.Cursor = Cursors.Hand;
            this.label_addAssetAdmin.ForeColor = SystemColors.HotTrack;
            this.label_addAssetAdmin.Location = new Point(36, 177);
            this.label_addAssetAdmin.Name = "label_addAssetAdmin";
            this.label_addAssetAdmin.TabIndex = 26;
            this.label_addAssetAdmin.Text = "Add Asset Admin";
            this.label_addAssetAdmin.Visible = false;
            this.label_addAssetAdmin.Click += new EventHandler(this.label_addAssetAdmin_Click);
            // 
            // pictureBoxEdit
            // 
            this.pictureBoxEdit.Image = global::UserProvisioning.Properties.Resources.EditIcon;
            this.pictureBoxEdit.Location = new Point(14, 204);
            this.pictureBoxEdit.Name = "pictureBoxEdit";
            this.pictureBoxEdit.Size = new Size(16, 16);
            this.pictureBoxEdit.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxEdit.TabIndex = 27;
            this.pictureBoxEdit.TabStop = false;
            this.pictureBoxEdit.Visible = false;
            // 
            // label_editAsset
            // 
            this.label_editAsset.AutoSize = true;
            this.label_editAsset.Cursor = Cursors.Hand;
            this.label_editAsset.ForeColor = SystemColors.HotTrack;
            this.label_editAsset.Location = new Point(36, 207);
            this.label_editAsset.Name = "label_editAsset";
            this.label_editAsset.TabIndex = 28;
            this.label_editAsset.Text = "Edit Asset";
            this.label_editAsset.Visible = false;
            this.label_editAsset.Click += new EventHandler(this.label_editAsset_Click);
            // 
            // pictureBoxDelete
            // 
            this.pictureBoxDelete.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.pictureBoxDelete.Location = new Point(14, 233);
            this.pictureBoxDelete.Name = "pictureBoxDelete";
            this.pictureBoxDelete.Size = new Size(16, 16);
            this.pictureBoxDelete.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxDelete.TabIndex = 29;
            this.pictureBoxDelete.TabStop = false;
            this.pictureBoxDelete.Visible = false;
            // 
            // label_deleteAsset
            // 
            this.label_deleteAsset.AutoSize = true;
            this.label_deleteAsset.Cursor = Cursors.Hand;
            this.label_deleteAsset.ForeColor = SystemColors.HotTrack;
            this.label_deleteAsset.Location = new Point(36, 236);
            this.label_deleteAsset.Name = "label_deleteAsset";
            this.label_deleteAsset.TabIndex = 30;
            this.label_deleteAsset.Text = "Delete Asset";
            this.label_deleteAsset.Visible = false;
            this.label_deleteAsset.Click += new EventHandler(this.label_deleteAsset_Click);
            // 
            // lineShape1
            // 
            this.lineShape1.BorderColor = SystemColors.ControlLight;
            this.lineShape1.Name = "lineShape1";
            this.lineShape1.X1 = 9;
            this.lineShape1.X2 = 165;
            this.lineShape1.Y1 = 74;
            this.lineShape1.Y2 = 74;
            // 
            // lineShape3
            // 
            this.lineShape3.BorderColor = SystemColors.ControlLight;
            this.lineShape3.Name = "lineShape3";
            this.lineShape3.Visible = false;
            this.lineShape3.X1 = 9;
            this.lineShape3.X2 = 165;
            this.lineShape3.Y1 = 117;
            this.lineShape3.Y2 = 117;
            // 
            // lineShape4
            // 
            this.lineShape4.BorderColor = SystemColors.ControlLight;
            this.lineShape4.Name = "lineShape4";
            this.lineShape4.Visible = false;
            this.lineShape4.X1 = 9;
            this.lineShape4.X2 = 165;
            this.lineShape4.Y1 = 160;
            this.lineShape4.Y2 = 160;
            // 
            // lineShape2
            // 
            this.lineShape2.BorderColor = SystemColors.ControlLight;
            this.lineShape2.Name = "lineShape2";
            this.lineShape2.Visible = false;
            this.lineShape2.X1 = 9;
            this.lineShape2.X2 = 165;
            this.lineShape2.Y1 = 267;
            this.lineShape2.Y2 = 267;
            // 
            // shapeContainer1
            // 
            this.shapeContainer1.Location = new Point(0, 0);
            this.shapeContainer1.Margin = new Padding(0);
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Shape[] {
            this.lineShape1,
            this.lineShape3,
            this.lineShape4,
            this.lineShape2});
            this.shapeContainer1.Size = new Size(191, 307);
            this.shapeContainer1.TabIndex = 31;
            this.shapeContainer1.TabStop = false;
            // 
            // ActionsPaneField
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_addAsset);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label_addAssetUser);
            this.Controls.Add(this.pictureBoxKeys);
            this.Controls.Add(this.label_viewGeneratedKeys);
            this.Controls.Add(this.pictureBoxSearch);
            this.Controls.Add(this.label_SearchUsers);
            this.Controls.Add(this.pictureBoxAddAdmin);
            this.Controls.Add(this.label_addAssetAdmin);
            this.Controls.Add(this.pictureBoxEdit);
            this.Controls.Add(this.label_editAsset);
            this.Controls.Add(this.pictureBoxDelete);
            this.Controls.Add(this.label_deleteAsset);
            this.Controls.Add(this.shapeContainer1);
            this.Name = "ActionsPaneField";
            this.Size = new Size(191, 307);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBoxKeys)).EndInit();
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
