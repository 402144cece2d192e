/*
 * Lets the user pick one or more names from a list of user names and hands them back through
 * GetSelectedUsers. ListUsers fills m_strListUsers from one of two queries, chosen by the show-all
 * checkbox that only global admins see, and ListViewUpdate draws the list. The search box filters
 * that cached array by a case-insensitive prefix. The caller reads the chosen names after the
 * dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using User_Query;

namespace UserProvisioning.View
{
    public class dialog_SelectUser : Form
    {
        /// <summary>
        /// Holds the last list a query returned; the filter always starts from it, and a failed
        /// query leaves the earlier value in place.
        /// </summary>
        private string[] m_strListUsers;
        /// <summary>
        /// Stays null until Add is pressed with a selection, and is set again on each such press.
        /// </summary>
        public string[] m_strSelectedUsers;

        private IContainer components;
        private Label label1;
        private TextBox txtbox_UserName;
        private ListView allUsers_ListView;
        private Button btn_Cancel;
        private Button btn_Add;
        private ColumnHeader column_Name;
        private CheckBox chkBoxShowAllUsers;

        public dialog_SelectUser(bool bGlobalAdmin)
        {
            InitializeComponent();

            if (!bGlobalAdmin)
            {
                this.chkBoxShowAllUsers.Visible = false;
            }

            Cursor.Current = Cursors.WaitCursor;
            ListUsers();
            Cursor.Current = Cursors.Default;
        }

        private void ListUsers()
        {
            // Any exception from either query is swallowed, which leaves the list and the view as
            // they were.
            try
            {
                if (chkBoxShowAllUsers.Checked)
                {
                    m_strListUsers = UserQuery.GetAllLocalSystemUsers();
                }
                else
                {
                    m_strListUsers = UserQuery.GetAccessibleUsers(Program.config.LoggedUser);
                }

                ListViewUpdate(m_strListUsers);
            }
            catch (Exception)
            {
            }
        }

        public string[] GetSelectedUsers()
        {
            return m_strSelectedUsers;
        }

        /// <summary>
        /// Copies the text of each selected row. With no selection, the earlier value of
        /// m_strSelectedUsers is kept, yet the dialog still closes with OK.
        /// </summary>
        private void btn_Add_Click(object sender, EventArgs e)
        {
            if (allUsers_ListView.SelectedItems.Count >= 1)
            {
                var items = allUsers_ListView.SelectedItems;
                var i = 0;
                m_strSelectedUsers = new string[items.Count];
                foreach (ListViewItem item in items)
                {
                    m_strSelectedUsers[i++] = item.Text;
                }
            }

            DialogResult = DialogResult.OK;
            Close();
        }


        /// <summary>
        /// Null or blank entries are skipped, which also drops the unused null slots of a filtered
        /// array.
        /// </summary>
        private void ListViewUpdate(string[] strSelectedUsers)
        {
            allUsers_ListView.Items.Clear();
            foreach (var item in strSelectedUsers)
            {
                if (!string.IsNullOrWhiteSpace(item))
                {
                    var litem = new ListViewItem(item);
                    allUsers_ListView.Items.Add(litem);
                }
            }
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void allUsers_ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
        }


        private void txtbox_UserName_TextChanged(object sender, EventArgs e)
        {
            string strSearchPhrase = txtbox_UserName.Text.ToUpper();

            // The list is null when the query failed.
            if (m_strListUsers != null && m_strListUsers.Count() >= 1)
            {
                if (strSearchPhrase.Equals(""))
                {
                    ListViewUpdate(m_strListUsers);
                    return;
                }

                // Sized to the full list so that any number of matches fits, and the slots after
                // the last match stay null; for example, 5 users with 2 matches leave 3 null
                // slots.
                string[] strFilteredUsers = new string[m_strListUsers.Count()];
                int i = 0;

                foreach (string item in m_strListUsers)
                {
                    if (item.ToUpper().StartsWith(strSearchPhrase))
                    {
                        strFilteredUsers[i++] = item;
                    }
                }

                if (strFilteredUsers != null)
                {
                    ListViewUpdate(strFilteredUsers);
                }
            }
        }

        private void chkBoxShowAllUsers_CheckedChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            ListUsers();
            Cursor.Current = Cursors.Default;
        }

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
            var resources = new ComponentResourceManager(typeof(dialog_SelectUser));
            label1 = new Label();
            txtbox_UserName = new TextBox();
            allUsers_ListView = new ListView();
            column_Name = new ColumnHeader();
            btn_Cancel = new Button();
            btn_Add = new Button();
            chkBoxShowAllUsers = new CheckBox();
            SuspendLayout();

            // label1
            label1.AutoSize = true;
            label1.Location = new Point(9, 15);
            label1.Name = "label1";
            label1.Size = new Size(75, 13);
            label1.TabIndex = 0;
            label1.Text = "Search Name:";

            // txtbox_UserName
            txtbox_UserName.Location = new Point(90, 12);
            txtbox_UserName.Name = "txtbox_UserName";
            txtbox_UserName.Size = new Size(257, 20);
            txtbox_UserName.TabIndex = 1;
            txtbox_UserName.TextChanged += txtbox_UserName_TextChanged;

            // allUsers_ListView
            allUsers_ListView.Columns.AddRange(new[] { column_Name });
            allUsers_ListView.FullRowSelect = true;
            allUsers_ListView.HeaderStyle = ColumnHeaderStyle.None;
            allUsers_ListView.Location = new Point(12, 51);
            allUsers_ListView.Name = "allUsers_ListView";
            allUsers_ListView.Size = new Size(344, 248);
            allUsers_ListView.Sorting = SortOrder.Ascending;
            allUsers_ListView.TabIndex = 2;
            allUsers_ListView.UseCompatibleStateImageBehavior = false;
            allUsers_ListView.View = System.Windows.Forms.View.Details;
            allUsers_ListView.SelectedIndexChanged += allUsers_ListView_SelectedIndexChanged;

            // column_Name
            column_Name.Text = "Name";
            column_Name.Width = 294;

            // btn_Cancel
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.Location = new Point(281, 338);
            btn_Cancel.Name = "btn_Cancel";
            btn_Cancel.Size = new Size(75, 23);
            btn_Cancel.TabIndex = 5;
            btn_Cancel.Text = "Cancel";
            btn_Cancel.UseVisualStyleBackColor = true;
            btn_Cancel.Click += btn_Cancel_Click;

            // btn_Add
            btn_Add.Location = new Point(200, 338);
            btn_Add.Name = "btn_Add";
            btn_Add.Size = new Size(75, 23);
            btn_Add.TabIndex = 4;
            btn_Add.Text = "Add";
            btn_Add.UseVisualStyleBackColor = true;
            btn_Add.Click += btn_Add_Click;

            // chkBoxShowAllUsers
            chkBoxShowAllUsers.AutoSize = true;
            chkBoxShowAllUsers.Location = new Point(12, 310);
            chkBoxShowAllUsers.Name = "chkBoxShowAllUsers";
            chkBoxShowAllUsers.Size = new Size(134, 17);
            chkBoxShowAllUsers.TabIndex = 3;
            chkBoxShowAllUsers.Text = "Show All System Users";
            chkBoxShowAllUsers.UseVisualStyleBackColor = true;
            chkBoxShowAllUsers.CheckedChanged += chkBoxShowAllUsers_CheckedChanged;

            // dialog_SelectUser
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btn_Cancel;
            ClientSize = new Size(369, 373);
            Controls.Add(chkBoxShowAllUsers);
            Controls.Add(btn_Add);
            Controls.Add(btn_Cancel);
            Controls.Add(allUsers_ListView);
            Controls.Add(txtbox_UserName);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "dialog_SelectUser";
            Text = "Select";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
