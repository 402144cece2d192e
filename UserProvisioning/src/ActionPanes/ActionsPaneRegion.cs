/*
 * Builds a fixed column of icon-and-label links for a region and hands each click to the
 * UserProvision_UI given to the constructor. Add Country and Add Region User show from the start,
 * split from the rest by a divider that is always visible. The admin, edit and delete rows start
 * hidden, as does the divider between the admin and edit rows. They are public fields so that
 * outside code can set their Visible flags.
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
    /// The actions offered for a region. Each link forwards its click, with itself as sender, to
    /// the main window. The public controls start hidden where the main window shows them by
    /// the user's rights.
    /// </summary>
    public class ActionsPaneRegion : UserControl
    {
        /// <summary>
        /// The ui argument is stored without a check, so a null value only surfaces as a
        /// NullReferenceException when a link is first clicked.
        /// </summary>
        public ActionsPaneRegion(UserProvision_UI ui)
        {
            InitializeComponent();
            m_ui = ui;
        }

        private UserProvision_UI m_ui;

        #region - Events -

        private void label_addCountry_Click(object sender, EventArgs e)
        {
            m_ui.Country_Click(sender, e);
        }

        private void label_addRegionUser_Click(object sender, EventArgs e)
        {
            m_ui.AddUser_Click(sender, e);
        }

        private void label_addRegionAdmin_Click(object sender, EventArgs e)
        {
            m_ui.AddAdministrator_Click(sender, e);
        }

        private void label_EditRegion_Click(object sender, EventArgs e)
        {
            m_ui.RegionClick(sender, e);
        }

        private void label_RemoveRegion_Click(object sender, EventArgs e)
        {
            m_ui.DeleteGroup_Click(sender, e);
        }

        #endregion

        #region - Designer -

        private IContainer components;
        private ShapeContainer shapeContainer1;
        private PictureBox pictureBox1;
        private Label label_addCountry;
        private PictureBox pictureBox2;
        private Label label_addRegionUser;
        public PictureBox pictureBox_AddAdmin;
        public Label label_addRegionAdmin;
        public PictureBox pictureBox_Edit;
        public Label label_EditRegion;
        public PictureBox pictureBox_Delete;
        public Label label_RemoveRegion;
        private LineShape lineShape1;
        public LineShape lineShape_Global;

        /// <summary>
        /// base.Dispose releases the child controls through the Controls collection; components is
        /// disposed only when it was set.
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
        /// Each label sits 3 pixels below its 16-pixel icon (for example, icon at y 17 and label at
        /// y 20) so the text lines up with the icon.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_addCountry = new Label();
            this.pictureBox1 = new PictureBox();
            this.label_addRegionUser = new Label();
            this.pictureBox2 = new PictureBox();
            this.label_addRegionAdmin = new Label();
            this.pictureBox_AddAdmin = new PictureBox();
            this.label_EditRegion = new Label();
            this.pictureBox_Edit = new PictureBox();
            this.label_RemoveRegion = new Label();
            this.pictureBox_Delete = new PictureBox();
            this.lineShape1 = new LineShape();
            this.lineShape_Global = new LineShape();
            this.shapeContainer1 = new ShapeContainer();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBox_AddAdmin)).BeginInit();
            ((ISupportInitialize)(this.pictureBox_Edit)).BeginInit();
            ((ISupportInitialize)(this.pictureBox_Delete)).BeginInit();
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
            // label_addCountry
            // 
            this.label_addCountry.AutoSize = true;
            this.label_addCountry.Cursor = Cursors.Hand;
            this.label_addCountry.ForeColor = SystemColors.HotTrack;
            this.label_addCountry.Location = new Point(36, 20);
            this.label_addCountry.Name = "label_addCountry";
            this.label_addCountry.TabIndex = 18;
            this.label_addCountry.Text = "Add Country";
            this.label_addCountry.Click += new EventHandler(this.label_addCountry_Click);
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
            // label_addRegionUser
            // 
            this.label_addRegionUser.AutoSize = true;
            this.label_addRegionUser.Cursor = Cursors.Hand;
            this.label_addRegionUser.ForeColor = SystemColors.HotTrack;
            this.label_addRegionUser.Location = new Point(36, 47);
            this.label_addRegionUser.Name = "label_addRegionUser";
            this.label_addRegionUser.TabIndex = 20;
            this.label_addRegionUser.Text = "Add Region User";
            this.label_addRegionUser.Click += new EventHandler(this.label_addRegionUser_Click);
            // 
            // pictureBox_AddAdmin
            // 
            this.pictureBox_AddAdmin.Image = global::UserProvisioning.Properties.Resources.UsersSmallIcon;
            this.pictureBox_AddAdmin.Location = new Point(14, 86);
            this.pictureBox_AddAdmin.Name = "pictureBox_AddAdmin";
            this.pictureBox_AddAdmin.Size = new Size(16, 16);
            this.pictureBox_AddAdmin.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox_AddAdmin.TabIndex = 21;
            this.pictureBox_AddAdmin.TabStop = false;
            this.pictureBox_AddAdmin.Visible = false;
            // 
            // label_addRegionAdmin
            // 
            this.label_addRegionAdmin.AutoSize = true;
            this.label_addRegionAdmin.Cursor = Cursors.Hand;
            this.label_addRegionAdmin.ForeColor = SystemColors.HotTrack;
            this.label_addRegionAdmin.Location = new Point(36, 89);
            this.label_addRegionAdmin.Name = "label_addRegionAdmin";
            this.label_addRegionAdmin.TabIndex = 22;
            this.label_addRegionAdmin.Text = "Add Region Admin";
            this.label_addRegionAdmin.Visible = false;
            this.label_addRegionAdmin.Click += new EventHandler(this.label_addRegionAdmin_Click);
            // 
            // pictureBox_Edit
            // 
            this.pictureBox_Edit.Image = global::UserProvisioning.Properties.Resources.EditIcon;
            this.pictureBox_Edit.Location = new Point(14, 130);
            this.pictureBox_Edit.Name = "pictureBox_Edit";
            this.pictureBox_Edit.Size = new Size(16, 16);
            this.pictureBox_Edit.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox_Edit.TabIndex = 23;
            this.pictureBox_Edit.TabStop = false;
            this.pictureBox_Edit.Visible = false;
            // 
            // label_EditRegion
            // 
            this.label_EditRegion.AutoSize = true;
            this.label_EditRegion.Cursor = Cursors.Hand;
            this.label_EditRegion.ForeColor = SystemColors.HotTrack;
            this.label_EditRegion.Location = new Point(36, 133);
            this.label_EditRegion.Name = "label_EditRegion";
            this.label_EditRegion.TabIndex = 24;
            this.label_EditRegion.Text = "Edit Region";
            this.label_EditRegion.Visible = false;
            this.label_EditRegion.Click += new EventHandler(this.label_EditRegion_Click);
            // 
            // pictureBox_Delete
            // 
            this.pictureBox_Delete.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.pictureBox_Delete.Location = new Point(14, 159);
            this.pictureBox_Delete.Name = "pictureBox_Delete";
            this.pictureBox_Delete.Size = new Size(16, 16);
            this.pictureBox_Delete.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox_Delete.TabIndex = 25;
            this.pictureBox_Delete.TabStop = false;
            this.pictureBox_Delete.Visible = false;
            // 
            // label_RemoveRegion
            // 
            this.label_RemoveRegion.AutoSize = true;
            this.label_RemoveRegion.Cursor = Cursors.Hand;
            this.label_RemoveRegion.ForeColor = SystemColors.HotTrack;
            this.label_RemoveRegion.Location = new Point(36, 162);
            this.label_RemoveRegion.Name = "label_RemoveRegion";
            this.label_RemoveRegion.TabIndex = 26;
            this.label_RemoveRegion.Text = "Delete Region";
            this.label_RemoveRegion.Visible = false;
            this.label_RemoveRegion.Click += new EventHandler(this.label_RemoveRegion_Click);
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
            // lineShape_Global
            // 
            this.lineShape_Global.BorderColor = SystemColors.ControlLight;
            this.lineShape_Global.Name = "lineShape_Global";
            this.lineShape_Global.Visible = false;
            this.lineShape_Global.X1 = 9;
            this.lineShape_Global.X2 = 165;
            this.lineShape_Global.Y1 = 117;
            this.lineShape_Global.Y2 = 117;
            // 
            // shapeContainer1
            // 
            this.shapeContainer1.Location = new Point(0, 0);
            this.shapeContainer1.Margin = new Padding(0);
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Shape[] {
            this.lineShape1,
            this.lineShape_Global});
            this.shapeContainer1.Size = new Size(191, 307);
            this.shapeContainer1.TabIndex = 27;
            this.shapeContainer1.TabStop = false;
            // 
            // ActionsPaneRegion
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_addCountry);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label_addRegionUser);
            this.Controls.Add(this.pictureBox_AddAdmin);
            this.Controls.Add(this.label_addRegionAdmin);
            this.Controls.Add(this.pictureBox_Edit);
            this.Controls.Add(this.label_EditRegion);
            this.Controls.Add(this.pictureBox_Delete);
            this.Controls.Add(this.label_RemoveRegion);
            this.Controls.Add(this.shapeContainer1);
            this.Name = "ActionsPaneRegion";
            this.Size = new Size(191, 307);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBox_AddAdmin)).EndInit();
            ((ISupportInitialize)(this.pictureBox_Edit)).EndInit();
            ((ISupportInitialize)(this.pictureBox_Delete)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
