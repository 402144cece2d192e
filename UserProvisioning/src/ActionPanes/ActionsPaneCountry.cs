/*
 * A WinForms control with five clickable labels, each beside an icon. Each label's Click handler
 * passes the event to the UserProvision_UI given to the constructor, with the label as sender. The
 * admin, edit and delete rows and one divider are public and start hidden, so the owning window
 * can show them. The two add rows are private and always visible.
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
    /// The actions offered for a country. Each link forwards its click, with itself as sender, to
    /// the main window. The public controls start hidden where the main window shows them by
    /// the user's rights.
    /// </summary>
    public class ActionsPaneCountry : UserControl
    {
        public ActionsPaneCountry(UserProvision_UI ui)
        {
            InitializeComponent();
            m_ui = ui;
        }

        private UserProvision_UI m_ui;

        #region - Events -

        private void label_addCustomer_Click(object sender, EventArgs e)
        {
            // Add Customer opens the window's Customer_Click; the window gets the label, not this
            // pane, as sender.
            m_ui.Customer_Click(sender, e);
        }

        private void label_addCountryUser_Click(object sender, EventArgs e)
        {
            // Uses the same AddUser_Click as the field pane's add-user link.
            m_ui.AddUser_Click(sender, e);
        }

        private void label_addCountryAdmin_Click(object sender, EventArgs e)
        {
            m_ui.AddAdministrator_Click(sender, e);
        }

        private void label_editCountry_Click(object sender, EventArgs e)
        {
            m_ui.Country_Click(sender, e);
        }

        private void label_deleteCountry_Click(object sender, EventArgs e)
        {
            // Uses the DeleteGroup_Click handler that the field pane's delete link also calls.
            m_ui.DeleteGroup_Click(sender, e);
        }

        #endregion

        #region - Designer -

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and the check in Dispose skips
        /// it.
        /// </summary>
        private IContainer components;
        private ShapeContainer shapeContainer1;
        private PictureBox pictureBox1;
        private Label label_addCustomer;
        private PictureBox pictureBox2;
        private Label label_addCountryUser;
        public PictureBox pictureBoxAddAdmin;
        public Label label_addCountryAdmin;
        public PictureBox pictureBoxEdit;
        public Label label_editCountry;
        public PictureBox pictureBoxDelete;
        public Label label_deleteCountry;
        private LineShape lineShape1;
        /// <summary>
        /// A hidden divider at y=117 that sits between the admin row (y 86–89) and the edit row (y
        /// 130).
        /// </summary>
        public LineShape lineShapeCountry;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each row puts a 16×16 icon at x=14 and its label at x=36, 3 px lower. Rows in a group
        /// are 27 px apart (17, 44), and dividers at y=74 and y=117 split the groups.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_addCustomer = new Label();
            this.pictureBox1 = new PictureBox();
            this.label_addCountryUser = new Label();
            this.pictureBox2 = new PictureBox();
            this.label_addCountryAdmin = new Label();
            this.pictureBoxAddAdmin = new PictureBox();
            this.label_editCountry = new Label();
            this.pictureBoxEdit = new PictureBox();
            this.label_deleteCountry = new Label();
            this.pictureBoxDelete = new PictureBox();
            this.lineShape1 = new LineShape();
            this.lineShapeCountry = new LineShape();
            this.shapeContainer1 = new ShapeContainer();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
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
            // label_addCustomer
            // 
            this.label_addCustomer.AutoSize = true;
            this.label_addCustomer.Cursor = Cursors.Hand;
            this.label_addCustomer.ForeColor = SystemColors.HotTrack;
            this.label_addCustomer.Location = new Point(36, 20);
            this.label_addCustomer.Name = "label_addCustomer";
            this.label_addCustomer.TabIndex = 18;
            this.label_addCustomer.Text = "Add Customer";
            this.label_addCustomer.Click += new EventHandler(this.label_addCustomer_Click);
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
            // label_addCountryUser
            // 
            this.label_addCountryUser.AutoSize = true;
            this.label_addCountryUser.Cursor = Cursors.Hand;
            this.label_addCountryUser.ForeColor = SystemColors.HotTrack;
            this.label_addCountryUser.Location = new Point(36, 47);
            this.label_addCountryUser.Name = "label_addCountryUser";
            this.label_addCountryUser.TabIndex = 20;
            this.label_addCountryUser.Text = "Add Country User";
            this.label_addCountryUser.Click += new EventHandler(this.label_addCountryUser_Click);
            // 
            // pictureBoxAddAdmin
            // 
            this.pictureBoxAddAdmin.Image = global::UserProvisioning.Properties.Resources.UsersSmallIcon;
            this.pictureBoxAddAdmin.Location = new Point(14, 86);
            this.pictureBoxAddAdmin.Name = "pictureBoxAddAdmin";
            this.pictureBoxAddAdmin.Size = new Size(16, 16);
            this.pictureBoxAddAdmin.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxAddAdmin.TabIndex = 21;
            this.pictureBoxAddAdmin.TabStop = false;
            this.pictureBoxAddAdmin.Visible = false;
            // 
            // label_addCountryAdmin
            // 
            this.label_addCountryAdmin.AutoSize = true;
            this.label_addCountryAdmin.Cursor = Cursors.Hand;
            this.label_addCountryAdmin.ForeColor = SystemColors.HotTrack;
            this.label_addCountryAdmin.Location = new Point(36, 89);
            this.label_addCountryAdmin.Name = "label_addCountryAdmin";
            this.label_addCountryAdmin.TabIndex = 22;
            this.label_addCountryAdmin.Text = "Add Country Admin";
            this.label_addCountryAdmin.Visible = false;
            this.label_addCountryAdmin.Click += new EventHandler(this.label_addCountryAdmin_Click);
            // 
            // pictureBoxEdit
            // 
            this.pictureBoxEdit.Image = global::UserProvisioning.Properties.Resources.EditIcon;
            this.pictureBoxEdit.Location = new Point(14, 130);
            this.pictureBoxEdit.Name = "pictureBoxEdit";
            this.pictureBoxEdit.Size = new Size(16, 16);
            this.pictureBoxEdit.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxEdit.TabIndex = 23;
            this.pictureBoxEdit.TabStop = false;
            this.pictureBoxEdit.Visible = false;
            // 
            // label_editCountry
            // 
            this.label_editCountry.AutoSize = true;
            this.label_editCountry.Cursor = Cursors.Hand;
            this.label_editCountry.ForeColor = SystemColors.HotTrack;
            this.label_editCountry.Location = new Point(36, 133);
            this.label_editCountry.Name = "label_editCountry";
            this.label_editCountry.TabIndex = 24;
            this.label_editCountry.Text = "Edit Country";
            this.label_editCountry.Visible = false;
            this.label_editCountry.Click += new EventHandler(this.label_editCountry_Click);
            // 
            // pictureBoxDelete
            // 
            this.pictureBoxDelete.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.pictureBoxDelete.Location = new Point(14, 159);
            this.pictureBoxDelete.Name = "pictureBoxDelete";
            this.pictureBoxDelete.Size = new Size(16, 16);
            this.pictureBoxDelete.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxDelete.TabIndex = 25;
            this.pictureBoxDelete.TabStop = false;
            this.pictureBoxDelete.Visible = false;
            // 
            // label_deleteCountry
            // 
            this.label_deleteCountry.AutoSize = true;
            this.label_deleteCountry.Cursor = Cursors.Hand;
            this.label_deleteCountry.ForeColor = SystemColors.HotTrack;
            this.label_deleteCountry.Location = new Point(36, 162);
            this.label_deleteCountry.Name = "label_deleteCountry";
            this.label_deleteCountry.TabIndex = 26;
            this.label_deleteCountry.Text = "Delete Country";
            this.label_deleteCountry.Visible = false;
            this.label_deleteCountry.Click += new EventHandler(this.label_deleteCountry_Click);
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
            // lineShapeCountry
            // 
            this.lineShapeCountry.BorderColor = SystemColors.ControlLight;
            this.lineShapeCountry.Name = "lineShapeCountry";
            this.lineShapeCountry.Visible = false;
            this.lineShapeCountry.X1 = 9;
            this.lineShapeCountry.X2 = 165;
            this.lineShapeCountry.Y1 = 117;
            this.lineShapeCountry.Y2 = 117;
            // 
            // shapeContainer1
            // 
            this.shapeContainer1.Location = new Point(0, 0);
            this.shapeContainer1.Margin = new Padding(0);
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Shape[] {
            this.lineShape1,
            this.lineShapeCountry});
            this.shapeContainer1.Size = new Size(191, 307);
            this.shapeContainer1.TabIndex = 27;
            this.shapeContainer1.TabStop = false;
            // 
            // ActionsPaneCountry
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_addCustomer);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label_addCountryUser);
            this.Controls.Add(this.pictureBoxAddAdmin);
            this.Controls.Add(this.label_addCountryAdmin);
            this.Controls.Add(this.pictureBoxEdit);
            this.Controls.Add(this.label_editCountry);
            this.Controls.Add(this.pictureBoxDelete);
            this.Controls.Add(this.label_deleteCountry);
            this.Controls.Add(this.shapeContainer1);
            this.Name = "ActionsPaneCountry";
            this.Size = new Size(191, 307);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBoxAddAdmin)).EndInit();
            ((ISupportInitialize)(this.pictureBoxEdit)).EndInit();
            ((ISupportInitialize)(this.pictureBoxDelete)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
