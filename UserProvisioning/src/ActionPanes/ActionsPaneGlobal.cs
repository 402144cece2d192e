/*
 * A WinForms control with four clickable labels, each beside an icon. Each label's Click handler
 * passes the event to the UserProvision_UI given to the constructor, with the label as sender.
 * Unlike the other panes, every control here is private and starts visible, so the owning window
 * cannot show or hide single rows.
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
    /// The actions offered for the root (global administrators only). Each link forwards its click, with itself as sender, to
    /// the main window. The public controls start hidden where the main window shows them by
    /// the user's rights.
    /// </summary>
    public class ActionsPaneGlobal : UserControl
    {
        public ActionsPaneGlobal(UserProvision_UI ui)
        {
            InitializeComponent();
            m_ui = ui;
        }

        private UserProvision_UI m_ui;

        #region - Events -

        private void label_addRegion_Click(object sender, EventArgs e)
        {
            // This window method is named RegionClick, with no underscore, unlike the other
            // handlers.
            m_ui.RegionClick(sender, e);
        }

        private void label_addGlobalUser_Click(object sender, EventArgs e)
        {
            m_ui.AddGlobalUser_Click(sender, e);
        }

        private void label_addGlobalAdmin_Click(object sender, EventArgs e)
        {
            // The global pane has its own admin handler and does not use the
            // AddAdministrator_Click that the country and field panes share.
            m_ui.AddGlobalAdministrator_Click(sender, e);
        }

        private void label_globalSettings_Click(object sender, EventArgs e)
        {
            m_ui.Settings_Click(sender, e);
        }

        #endregion

        #region - Designer -

        private IContainer components;
        private ShapeContainer shapeContainer1;
        private PictureBox pictureBoxAddRegion;
        private Label label_addRegion;
        private PictureBox pictureBoxAddUser;
        private Label label_addGlobalUser;
        private PictureBox pictureBoxAddAdmin;
        private Label label_addGlobalAdmin;
        private PictureBox pictureBoxSettings;
        private Label label_globalSettings;
        /// <summary>
        /// The only divider, at y=101. It separates the three add rows (y 17, 44, 71) from the
        /// settings row at y=113.
        /// </summary>
        private LineShape lineShape1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three add rows are 27 px apart; settings sits 42 px below the admin row to leave
        /// room for the divider.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_addRegion = new Label();
            this.pictureBoxAddRegion = new PictureBox();
            this.label_addGlobalUser = new Label();
            this.pictureBoxAddUser = new PictureBox();
            this.label_addGlobalAdmin = new Label();
            this.pictureBoxAddAdmin = new PictureBox();
            this.label_globalSettings = new Label();
            this.pictureBoxSettings = new PictureBox();
            this.lineShape1 = new LineShape();
            this.shapeContainer1 = new ShapeContainer();
            ((ISupportInitialize)(this.pictureBoxAddRegion)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxAddUser)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxAddAdmin)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxAddRegion
            // 
            this.pictureBoxAddRegion.Image = global::UserProvisioning.Properties.Resources.AddIcon;
            this.pictureBoxAddRegion.Location = new Point(14, 17);
            this.pictureBoxAddRegion.Name = "pictureBoxAddRegion";
            this.pictureBoxAddRegion.Size = new Size(16, 16);
            this.pictureBoxAddRegion.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxAddRegion.TabIndex = 17;
            this.pictureBoxAddRegion.TabStop = false;
            // 
            // label_addRegion
            // 
            this.label_addRegion.AutoSize = true;
            this.label_addRegion.Cursor = Cursors.Hand;
            this.label_addRegion.ForeColor = SystemColors.HotTrack;
            this.label_addRegion.Location = new Point(36, 20);
            this.label_addRegion.Name = "label_addRegion";
            this.label_addRegion.TabIndex = 18;
            this.label_addRegion.Text = "Add Region";
            this.label_addRegion.Click += new EventHandler(this.label_addRegion_Click);
            // 
            // pictureBoxAddUser
            // 
            this.pictureBoxAddUser.Image = global::UserProvisioning.Properties.Resources.UsersSmallIcon;
            this.pictureBoxAddUser.Location = new Point(14, 44);
            this.pictureBoxAddUser.Name = "pictureBoxAddUser";
            this.pictureBoxAddUser.Size = new Size(16, 16);
            this.pictureBoxAddUser.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxAddUser.TabIndex = 19;
            this.pictureBoxAddUser.TabStop = false;
            // 
            // label_addGlobalUser
            // 
            this.label_addGlobalUser.AutoSize = true;
            this.label_addGlobalUser.Cursor = Cursors.Hand;
            this.label_addGlobalUser.ForeColor = SystemColors.HotTrack;
            this.label_addGlobalUser.Location = new Point(36, 47);
            this.label_addGlobalUser.Name = "label_addGlobalUser";
            this.label_addGlobalUser.TabIndex = 20;
            this.label_addGlobalUser.Text = "Add Global User";
            this.label_addGlobalUser.Click += new EventHandler(this.label_addGlobalUser_Click);
            // 
            // pictureBoxAddAdmin
            // 
            this.pictureBoxAddAdmin.Image = global::UserProvisioning.Properties.Resources.UsersSmallIcon;
            this.pictureBoxAddAdmin.Location = new Point(14, 71);
            this.pictureBoxAddAdmin.Name = "pictureBoxAddAdmin";
            this.pictureBoxAddAdmin.Size = new Size(16, 16);
            this.pictureBoxAddAdmin.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxAddAdmin.TabIndex = 21;
            this.pictureBoxAddAdmin.TabStop = false;
            // 
            // label_addGlobalAdmin
            // 
            this.label_addGlobalAdmin.AutoSize = true;
            this.label_addGlobalAdmin.Cursor = Cursors.Hand;
            this.label_addGlobalAdmin.ForeColor = SystemColors.HotTrack;
            this.label_addGlobalAdmin.Location = new Point(36, 74);
            this.label_addGlobalAdmin.Name = "label_addGlobalAdmin";
            this.label_addGlobalAdmin.TabIndex = 22;
            this.label_addGlobalAdmin.Text = "Add Global Administrator";
            this.label_addGlobalAdmin.Click += new EventHandler(this.label_addGlobalAdmin_Click);
            // 
            // pictureBoxSettings
            // 
            this.pictureBoxSettings.Image = global::UserProvisioning.Properties.Resources.SettingsIcon;
            this.pictureBoxSettings.Location = new Point(14, 113);
            this.pictureBoxSettings.Name = "pictureBoxSettings";
            this.pictureBoxSettings.Size = new Size(16, 16);
            this.pictureBoxSettings.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxSettings.TabIndex = 23;
            this.pictureBoxSettings.TabStop = false;
            // 
            // label_globalSettings
            // 
            this.label_globalSettings.AutoSize = true;
            this.label_globalSettings.Cursor = Cursors.Hand;
            this.label_globalSettings.ForeColor = SystemColors.HotTrack;
            this.label_globalSettings.Location = new Point(36, 116);
            this.label_globalSettings.Name = "label_globalSettings";
            this.label_globalSettings.TabIndex = 24;
            this.label_globalSettings.Text = "Global Settings";
            this.label_globalSettings.Click += new EventHandler(this.label_globalSettings_Click);
            // 
            // lineShape1
            // 
            this.lineShape1.BorderColor = SystemColors.ControlLight;
            this.lineShape1.Name = "lineShape1";
            this.lineShape1.X1 = 9;
            this.lineShape1.X2 = 165;
            this.lineShape1.Y1 = 101;
            this.lineShape1.Y2 = 101;
            // 
            // shapeContainer1
            // 
            this.shapeContainer1.Location = new Point(0, 0);
            this.shapeContainer1.Margin = new Padding(0);
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Shape[] {
            this.lineShape1});
            this.shapeContainer1.Size = new Size(191, 307);
            this.shapeContainer1.TabIndex = 25;
            this.shapeContainer1.TabStop = false;
            // 
            // ActionsPaneGlobal
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.pictureBoxAddRegion);
            this.Controls.Add(this.label_addRegion);
            this.Controls.Add(this.pictureBoxAddUser);
            this.Controls.Add(this.label_addGlobalUser);
            this.Controls.Add(this.pictureBoxAddAdmin);
            this.Controls.Add(this.label_addGlobalAdmin);
            this.Controls.Add(this.pictureBoxSettings);
            this.Controls.Add(this.label_globalSettings);
            this.Controls.Add(this.shapeContainer1);
            this.Name = "ActionsPaneGlobal";
            this.Size = new Size(191, 307);
            ((ISupportInitialize)(this.pictureBoxAddRegion)).EndInit();
            ((ISupportInitialize)(this.pictureBoxAddUser)).EndInit();
            ((ISupportInitialize)(this.pictureBoxAddAdmin)).EndInit();
            ((ISupportInitialize)(this.pictureBoxSettings)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
