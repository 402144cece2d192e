/*
 * Shows a pane of clickable link-style labels, each beside a 16x16 icon, and forwards every click
 * to a method on the UserProvision_UI passed to the constructor. The pane has no logic of its own.
 * At first only Add Asset, Add Customer User and the divider under them are visible; the other
 * entries start hidden, and their public fields let the owning view show them.
 */
using Microsoft.VisualBasic.PowerPacks;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UserProvisioning.View;

namespace UserProvisioning.ActionPanes
{
    public class ActionsPaneCustomer : UserControl
    {
        public ActionsPaneCustomer(UserProvision_UI ui)
        {
            InitializeComponent();
            // Every click handler below calls through this reference.
            m_ui = ui;
        }

        private UserProvision_UI m_ui;

        #region - Events -

        private void label_addAsset_Click(object sender, EventArgs e)
        {
            m_ui.AssetOne_Click(sender, e);
        }

        private void label_addCustomerUser_Click(object sender, EventArgs e)
        {
            m_ui.AddUser_Click(sender,e);
        }

        private void label_addCustomerAdmin_Click(object sender, EventArgs e)
        {
            m_ui.AddAdministrator_Click(sender, e);
        }

        private void label_editCustomer_Click(object sender, EventArgs e)
        {
            m_ui.Customer_Click(sender, e);
        }

        private void label_deleteCustomer_Click(object sender, EventArgs e)
        {
            m_ui.DeleteGroup_Click(sender, e);
        }

        private void label_viewGeneratedKeys_Click(object sender, EventArgs e)
        {
            m_ui.ViewKeys_Click(sender, e);
        }

        /// <summary>
        /// Unlike the other handlers, this one drops sender and event args and calls SearchUsers
        /// with no arguments.
        /// </summary>
        private void label_SearchUsers_Click(object sender, EventArgs e)
        {
            m_ui.SearchUsers();
        }
        #endregion

        #region - Designer -

        private IContainer components;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private Label label_addCustomerUser;
        public Label label_addAsset;
        private LineShape lineShape1;
        private ShapeContainer shapeContainer1;
        public PictureBox pictureBoxSearch;
        public Label label_SearchUsers;
        public LineShape lineShapeCustomer;
        public PictureBox pictureBoxAddAdmin;
        public Label label_addCustomerAdmin;
        public PictureBox pictureBoxDelete;
        public Label label_deleteCustomer;
        public PictureBox pictureBoxEdit;
        public Label label_editCustomer;
        public LineShape lineShape2;
        public LineShape lineShape3;
        public PictureBox pictureBoxKeys;
        public Label label_viewGeneratedKeys;

        /// <summary>
        /// The container is disposed only on explicit disposal and only if it exists; base.Dispose
        /// then releases the child controls.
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
        /// Positions are absolute: icons sit at x 14–16 and labels at x 36–38. BeginInit/EndInit
        /// bracket the picture box setup so their properties are applied together.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ActionsPaneCustomer));
            this.label_addCustomerAdmin = new Label();
            this.label_addAsset = new Label();
            this.label_addCustomerUser = new Label();
            this.lineShape1 = new LineShape();
            this.lineShape2 = new LineShape();
            this.lineShape3 = new LineShape();
            this.shapeContainer1 = new ShapeContainer();
            this.lineShapeCustomer = new LineShape();
            this.label_deleteCustomer = new Label();
            this.label_viewGeneratedKeys = new Label();
            this.label_editCustomer = new Label();
            this.pictureBoxEdit = new PictureBox();
            this.pictureBoxDelete = new PictureBox();
            this.pictureBoxKeys = new PictureBox();
            this.pictureBoxAddAdmin = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.pictureBoxSearch = new PictureBox();
            this.label_SearchUsers = new Label();
            ((ISupportInitialize)(this.pictureBoxEdit)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxDelete)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxKeys)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxAddAdmin)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxSearch)).BeginInit();
            this.SuspendLayout();
            // 
            // label_addCustomerAdmin
            // 
            this.label_addCustomerAdmin.AutoSize = true;
            this.label_addCustomerAdmin.Cursor = Cursors.Hand;
            this.label_addCustomerAdmin.ForeColor = SystemColors.HotTrack;
            this.label_addCustomerAdmin.Location = new Point(36, 177);
            this.label_addCustomerAdmin.Name = "label_addCustomerAdmin";
            this.label_addCustomerAdmin.Size = new Size(105, 13);
            this.label_addCustomerAdmin.TabIndex = 21;
            this.label_addCustomerAdmin.Text = "Add Customer Admin";
            this.label_addCustomerAdmin.Visible = false;
            this.label_addCustomerAdmin.Click += new EventHandler(this.label_addCustomerAdmin_Click);
            // 
            // label_addAsset
            // 
            this.label_addAsset.AutoSize = true;
            this.label_addAsset.Cursor = Cursors.Hand;
            this.label_addAsset.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_addAsset.ForeColor = SystemColors.HotTrack;
            this.label_addAsset.Location = new Point(36, 20);
            this.label_addAsset.Name = "label_addAsset";
            this.label_addAsset.Size = new Size(55, 13);
            this.label_addAsset.TabIndex = 20;
            this.label_addAsset.Text = "Add Asset";
            this.label_addAsset.Click += new EventHandler(this.label_addAsset_Click);
            // 
            // label_addCustomerUser
            // 
            this.label_addCustomerUser.AutoSize = true;
            this.label_addCustomerUser.Cursor = Cursors.Hand;
            this.label_addCustomerUser.ForeColor = SystemColors.HotTrack;
            this.label_addCustomerUser.Location = new Point(36, 47);
            this.label_addCustomerUser.Name = "label_addCustomerUser";
            this.label_addCustomerUser.Size = new Size(98, 13);
            this.label_addCustomerUser.TabIndex = 18;
            this.label_addCustomerUser.Text = "Add Customer User";
            this.label_addCustomerUser.Click += new EventHandler(this.label_addCustomerUser_Click);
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
            // lineShape2
            // 
            this.lineShape2.BorderColor = SystemColors.ControlLight;
            this.lineShape2.Name = "lineShape2";
            this.lineShape2.Visible = false;
            this.lineShape2.X1 = 11;
            this.lineShape2.X2 = 167;
            this.lineShape2.Y1 = 117;
            this.lineShape2.Y2 = 117;
            // 
            // lineShape3
            // 
            this.lineShape3.BorderColor = SystemColors.ControlLight;
            this.lineShape3.Name = "lineShape3";
            this.lineShape3.Visible = false;
            this.lineShape3.X1 = 10;
            this.lineShape3.X2 = 166;
            this.lineShape3.Y1 = 160;
            this.lineShape3.Y2 = 160;
            // 
            // shapeContainer1
            // 
            this.shapeContainer1.Location = new Point(0, 0);
            this.shapeContainer1.Margin = new Padding(0);
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Shape[] {
            this.lineShapeCustomer,
            this.lineShape3,
            this.lineShape2,
            this.lineShape1});
            this.shapeContainer1.Size = new Size(191, 307);
            this.shapeContainer1.TabIndex = 23;
            this.shapeContainer1.TabStop = false;
            // 
            // lineShapeCustomer
            // 
            this.lineShapeCustomer.BorderColor = SystemColors.ControlLight;
            this.lineShapeCustomer.Name = "lineShapeCustomer";
            this.lineShapeCustomer.Visible = false;
            this.lineShapeCustomer.X1 = 8;
            this.lineShapeCustomer.X2 = 164;
            this.lineShapeCustomer.Y1 = 267;
            this.lineShapeCustomer.Y2 = 267;
            // 
            // label_deleteCustomer
            // 
            this.label_deleteCustomer.AutoSize = true;
            this.label_deleteCustomer.Cursor = Cursors.Hand;
            this.label_deleteCustomer.ForeColor = SystemColors.HotTrack;
            this.label_deleteCustomer.Location = new Point(36, 236);
            this.label_deleteCustomer.Name = "label_deleteCustomer";
            this.label_deleteCustomer.Size = new Size(85, 13);
            this.label_deleteCustomer.TabIndex = 27;
            this.label_deleteCustomer.Text = "Delete Customer";
            this.label_deleteCustomer.Visible = false;
            this.label_deleteCustomer.Click += new EventHandler(this.label_deleteCustomer_Click);
            // 
            // label_viewGeneratedKeys
            // 
            this.label_viewGeneratedKeys.AutoSize = true;
            this.label_viewGeneratedKeys.Cursor = Cursors.Hand;
            this.label_viewGeneratedKeys.ForeColor = SystemColors.HotTrack;
            this.label_viewGeneratedKeys.Location = new Point(36, 89);
            this.label_viewGeneratedKeys.Name = "label_viewGeneratedKeys";
            this.label_viewGeneratedKeys.Size = new Size(109, 13);
            this.label_viewGeneratedKeys.TabIndex = 25;
            this.label_viewGeneratedKeys.Text = "View Generated Keys";
            this.label_viewGeneratedKeys.Visible = false;
            this.label_viewGeneratedKeys.Click += new EventHandler(this.label_viewGeneratedKeys_Click);
            // 
            // label_editCustomer
            // 
            this.label_editCustomer.AutoSize = true;
            this.label_editCustomer.Cursor = Cursors.Hand;
            this.label_editCustomer.ForeColor = SystemColors.HotTrack;
            this.label_editCustomer.Location = new Point(36, 207);
            this.label_editCustomer.Name = "label_editCustomer";
            this.label_editCustomer.Size = new Size(72, 13);
            this.label_editCustomer.TabIndex = 29;
            this.label_editCustomer.Text = "Edit Customer";
            this.label_editCustomer.Visible = false;
            this.label_editCustomer.Click += new EventHandler(this.label_editCustomer_Click);
            // 
            // pictureBoxEdit
            // 
            this.pictureBoxEdit.ErrorImage = ((Image)(resources.GetObject("pictureBoxEdit.ErrorImage")));
            this.pictureBoxEdit.Image = global::UserProvisioning.Properties.Resources.EditIcon;
            this.pictureBoxEdit.InitialImage = ((Image)(resources.GetObject("pictureBoxEdit.InitialImage")));
            this.pictureBoxEdit.Location = new Point(14, 206);
            this.pictureBoxEdit.Name = "pictureBoxEdit";
            this.pictureBoxEdit.Size = new Size(16, 16);
            this.pictureBoxEdit.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxEdit.TabIndex = 30;
            this.pictureBoxEdit.TabStop = false;
            this.pictureBoxEdit.Visible = false;
            // 
            // pictureBoxDelete
            // 
            this.pictureBoxDelete.ErrorImage = ((Image)(resources.GetObject("pictureBoxDelete.ErrorImage")));
            this.pictureBoxDelete.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.pictureBoxDelete.InitialImage = ((Image)(resources.GetObject("pictureBoxDelete.InitialImage")));
            this.pictureBoxDelete.Location = new Point(14, 235);
            this.pictureBoxDelete.Name = "pictureBoxDelete";
            this.pictureBoxDelete.Size = new Size(16, 16);
            this.pictureBoxDelete.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxDelete.TabIndex = 28;
            this.pictureBoxDelete.TabStop = false;
            this.pictureBoxDelete.Visible = false;
            // 
            // pictureBoxKeys
            // 
            this.pictureBoxKeys.ErrorImage = ((Image)(resources.GetObject("pictureBoxKeys.ErrorImage")));
            this.pictureBoxKeys.Image = ((Image)(resources.GetObject("pictureBoxKeys.Image")));
            this.pictureBoxKeys.InitialImage = ((Image)(resources.GetObject("pictureBoxKeys.InitialImage")));
            this.pictureBoxKeys.Location = new Point(14, 86);
            this.pictureBoxKeys.Name = "pictureBoxKeys";
            this.pictureBoxKeys.Size = new Size(16, 16);
            this.pictureBoxKeys.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxKeys.TabIndex = 26;
            this.pictureBoxKeys.TabStop = false;
            this.pictureBoxKeys.Visible = false;
            // 
            // pictureBoxAddAdmin
            // 
            this.pictureBoxAddAdmin.ErrorImage = ((Image)(resources.GetObject("pictureBoxAddAdmin.ErrorImage")));
            this.pictureBoxAddAdmin.Image = ((Image)(resources.GetObject("pictureBoxAddAdmin.Image")));
            this.pictureBoxAddAdmin.InitialImage = ((Image)(resources.GetObject("pictureBoxAddAdmin.InitialImage")));
            this.pictureBoxAddAdmin.Location = new Point(14, 174);
            this.pictureBoxAddAdmin.Name = "pictureBoxAddAdmin";
            this.pictureBoxAddAdmin.Size = new Size(16, 16);
            this.pictureBoxAddAdmin.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxAddAdmin.TabIndex = 22;
            this.pictureBoxAddAdmin.TabStop = false;
            this.pictureBoxAddAdmin.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.ErrorImage = ((Image)(resources.GetObject("pictureBox1.ErrorImage")));
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new Point(14, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(16, 16);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.ErrorImage = ((Image)(resources.GetObject("pictureBox2.ErrorImage")));
            this.pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = ((Image)(resources.GetObject("pictureBox2.InitialImage")));
            this.pictureBox2.Location = new Point(14, 44);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(16, 16);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 19;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBoxSearch
            // 
            this.pictureBoxSearch.ErrorImage = ((Image)(resources.GetObject("pictureBoxSearch.ErrorImage")));
            this.pictureBoxSearch.Image = global::UserProvisioning.Properties.Resources.SearchIcon;
            this.pictureBoxSearch.InitialImage = ((Image)(resources.GetObject("pictureBoxSearch.InitialImage")));
            this.pictureBoxSearch.Location = new Point(16, 130);
            this.pictureBoxSearch.Name = "pictureBoxSearch";
            this.pictureBoxSearch.Size = new Size(16, 16);
            this.pictureBoxSearch.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxSearch.TabIndex = 32;
            this.pictureBoxSearch.TabStop = false;
            this.pictureBoxSearch.Visible = false;
            // 
            // label_SearchUsers
            // 
            this.label_SearchUsers.AutoSize = true;
            this.label_SearchUsers.Cursor = Cursors.Hand;
            this.label_SearchUsers.ForeColor = SystemColors.HotTrack;
            this.label_SearchUsers.Location = new Point(38, 133);
            this.label_SearchUsers.Name = "label_SearchUsers";
            this.label_SearchUsers.Size = new Size(71, 13);
            this.label_SearchUsers.TabIndex = 31;
            this.label_SearchUsers.Text = "Search Users";
            this.label_SearchUsers.Visible = false;
            this.label_SearchUsers.Click += new EventHandler(this.label_SearchUsers_Click);
            // 
            // ActionsPaneCustomer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.pictureBoxSearch);
            this.Controls.Add(this.label_SearchUsers);
            this.Controls.Add(this.pictureBoxEdit);
            this.Controls.Add(this.label_editCustomer);
            this.Controls.Add(this.pictureBoxDelete);
            this.Controls.Add(this.label_deleteCustomer);
            this.Controls.Add(this.pictureBoxKeys);
            this.Controls.Add(this.label_viewGeneratedKeys);
            this.Controls.Add(this.pictureBoxAddAdmin);
            this.Controls.Add(this.label_addCustomerAdmin);
            this.Controls.Add(this.label_addAsset);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label_addCustomerUser);
            this.Controls.Add(this.shapeContainer1);
            this.Name = "ActionsPaneCustomer";
            this.Size = new Size(191, 307);
            ((ISupportInitialize)(this.pictureBoxEdit)).EndInit();
            ((ISupportInitialize)(this.pictureBoxDelete)).EndInit();
            ((ISupportInitialize)(this.pictureBoxKeys)).EndInit();
            ((ISupportInitialize)(this.pictureBoxAddAdmin)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBoxSearch)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
