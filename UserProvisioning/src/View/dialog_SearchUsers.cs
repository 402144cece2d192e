/*
 * Shows the users the logged-in user can reach, or every system user when a global admin ticks the
 * checkbox, and lets them filter, edit and delete users and remove group permissions.
 * GetUserDetails runs a query into usersXML, BuildUserDetails turns its Members elements into
 * m_table keyed by user name, and populateUsers_ListView draws that table or a filtered copy of
 * it. Selecting a user fills the lower list with that user's groups from ViewUserPermissions.
 * After an edit or a delete the data is queried again, and the text-changed handler is called
 * again so the current search phrase is reapplied.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using User_Query;
using UserProvisioning.Properties;

namespace UserProvisioning.View
{
    public class dialog_SearchUsers : Form
    {
        /// <summary>
        /// Maps each user name to a "name,email,expiry" string; it is rebuilt by every
        /// GetUserDetails call and only read elsewhere.
        /// </summary>
        private Hashtable m_table = new Hashtable();

        private XDocument usersXML;
        /// <summary>
        /// Size of m_table at the last load; when it is zero the search handler does nothing and
        /// the list stays as it is.
        /// </summary>
        private int m_nTotalCount;
        /// <summary>
        /// Passed on to the edit dialog, and decides whether the show-all checkbox is visible.
        /// </summary>
        private bool m_bGlobalAdmin;

        private IContainer components;
        private Button btnSearch;
        private TextBox txtBox_UserName;
        public Label label1;
        public ListView groupMembers_listView;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader12;
        private ColumnHeader columnHeader13;
        private ListView groups_ListView;
        private ColumnHeader columnHeader17;
        public Label adminListLabel;
        private Button btnOK;
        private ContextMenuStrip user_contextMenu;
        private ToolStripMenuItem editUserToolStripMenuItem;
        private ToolStripMenuItem deleteUserToolStripMenuItem1;
        private ContextMenuStrip group_contextMenu;
        private ToolStripMenuItem removeFromGroupToolStripMenuItem;
        private CheckBox chkBoxShowAllUsers;

        public dialog_SearchUsers(bool bGlobalAdmin)
        {
            InitializeComponent();
            m_bGlobalAdmin = bGlobalAdmin;

            // The option to list every local system user is offered only to global admins; for
            // the others it is hidden and unchecked, so the list comes from the accessible-users
            // query.
            if (!m_bGlobalAdmin)
            {
                this.chkBoxShowAllUsers.Visible = false;
            }

            groupMembers_listView.HideSelection = false;
            Cursor.Current = Cursors.WaitCursor;

            // Loading must come first, because populateUsers_ListView only reads m_table, which
            // starts empty.
            GetUserDetails();
            populateUsers_ListView(m_table);
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Picks the query from the checkbox state, then rebuilds m_table and its count from the
        /// result; exceptions from the query are not caught here, so they reach the caller.
        /// </summary>
        private void GetUserDetails()
        {
            if (chkBoxShowAllUsers.Checked)
            {
                usersXML = UserQuery.GetAllSystemUsersDetails();
            }
            else
            {
                usersXML = UserQuery.GetAccessibleUserDetails(Program.config.LoggedUser);
            }

            m_table = BuildUserDetails();
            m_nTotalCount = m_table.Count;
        }

        /// <summary>
        /// Lists the groups returned by ViewUserPermissions for one user, one row each; if the
        /// query or the enumeration throws, the list is left empty instead.
        /// </summary>
        private void populateGroup_ListView(string strName)
        {
            groups_ListView.Items.Clear();
            groups_ListView.BeginUpdate();
            try
            {
                foreach (string item in UserQuery.ViewUserPermissions(strName))
                {
                    var litem = new ListViewItem(item);
                    groups_ListView.Items.Add(litem);
                }

            }
            catch (Exception)
            {
                groups_ListView.Items.Clear();
            }
            groups_ListView.EndUpdate();
            groups_ListView.Refresh();
        }

        /// <summary>
        /// Takes the user from FocusedItem, not from SelectedItems; with MultiSelect off they
        /// normally match. Releasing the left button reloads the groups, and releasing the right
        /// button opens the edit/delete menu at the pointer.
        /// </summary>
        private void groupMembers_ListView_MouseUp(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (e.Button == MouseButtons.Left & groupMembers_listView.SelectedItems.Count > 0)
            {
                populateGroup_ListView(groupMembers_listView.FocusedItem.Text.Trim());
            }

            if (e.Button == MouseButtons.Right & groupMembers_listView.SelectedItems.Count > 0)
            {
                user_contextMenu.Show(MousePosition.X, MousePosition.Y);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Each value is split on commas, so its three parts become the User Name, Email Address
        /// and Expiry Date columns in that order. The control's Ascending sort orders the rows by
        /// name, whatever order the Hashtable keys come in.
        /// </summary>
        private void populateUsers_ListView(Hashtable table)
        {
            groupMembers_listView.Items.Clear();
            groupMembers_listView.BeginUpdate();
            try
            {
                foreach (var itemName in table.Keys)
                {
                    var litem = new ListViewItem(((string) table[itemName]).Split(','));
                    groupMembers_listView.Items.Add(litem);
                }
            }
            catch (Exception)
            {
                groupMembers_listView.EndUpdate();
                groupMembers_listView.Refresh();
            }
            groupMembers_listView.EndUpdate();
            groupMembers_listView.Refresh();
        }


        /// <summary>
        /// Each Members element must have Name, Email and Expiry children, because Element returns
        /// null for a missing child and reading Value then throws. Hashtable.Add throws when a
        /// second element has the same Name.
        /// </summary>
        private Hashtable BuildUserDetails()
        {
            var details = new Hashtable();
            foreach (var item in usersXML.Descendants("Members"))
            {
                string strExpiry = item.Element("Expiry").Value;
                if (!strExpiry.Equals(""))
                {
                    // Keeps only the text before the first space, so a value of the form "A B"
                    // becomes "A", which drops a time part that follows a date.
                    strExpiry = strExpiry.Split(' ')[0];
                }
                var strCombined = item.Element("Name").Value + "," + item.Element("Email").Value + "," + strExpiry;
                details.Add(item.Element("Name").Value, strCombined);
            }

            return details;
        }

        /// <summary>
        /// Also wired to the Search button's click. Matching is a case-insensitive prefix test on
        /// the user name key: typing "jo" becomes "JO" and keeps "John" and "JOANNE" but not
        /// "Major", and an empty box restores the full table. The groups list is cleared each time
        /// because the user it belonged to may no longer be shown.
        /// </summary>
        private void txtBox_UserName_TextChanged(object sender, EventArgs e)
        {
            var strSearchPhrase = txtBox_UserName.Text.ToUpper();
            groups_ListView.Items.Clear();

            if (m_nTotalCount >= 1)
            {
                if (strSearchPhrase.Equals(""))
                {
                    populateUsers_ListView(m_table);
                    return;
                }

                var newTable = new Hashtable();
                foreach (string item in m_table.Keys)
                {
                    if (item.ToUpper().StartsWith(strSearchPhrase))
                    {
                        var combined = (string) m_table[item];
                        newTable.Add(item, combined);
                    }
                }

                if (newTable != null)
                {
                    populateUsers_ListView(newTable);
                }
            }
        }

        private void okClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void editUserClick(object sender, EventArgs e)
        {
            if (groupMembers_listView.SelectedItems.Count >= 1)
            {
                // Copies the focused row's cell texts (name, email, expiry) into an array for the
                // edit dialog.
                var strSelectedUser = new string[groupMembers_listView.FocusedItem.SubItems.Count];

                for (var i = 0; i < groupMembers_listView.FocusedItem.SubItems.Count; i++)
                {
                    strSelectedUser[i] = groupMembers_listView.FocusedItem.SubItems[i].Text;
                }

                using (var form = new dialog_UserMethods(strSelectedUser, "Users", m_bGlobalAdmin))
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // Reloads first and then reruns the filter, so the list keeps the typed
                        // search phrase.
                        GetUserDetails();
                        txtBox_UserName_TextChanged(sender, e);
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }


        private void deleteUserClick(object sender, EventArgs e)
        {
            if (groupMembers_listView.SelectedItems.Count >= 1)
            {
                var strSelectedVal = groupMembers_listView.FocusedItem.Text;
                if (MessageBox.Show("Are you sure you want to delete:\r\n" + strSelectedVal,
                        Program.config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) ==
                    DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The logged-in user cannot be deleted; this check runs only after the
                    // confirmation.
                    if (strSelectedVal.Equals(Program.config.LoggedUser))
                    {
                        MessageBox.Show("Cannot delete the follwoing logged in user: " + strSelectedVal,
                            Program.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                        return;
                    }

                    try
                    {
                        Actions.DeleteUser(strSelectedVal, Program.config.LoggedUser);
                        GetUserDetails();
                        txtBox_UserName_TextChanged(sender, e);
                        Cursor.Current = Cursors.Default;
                    }
                    catch (Exception)
                    {
                        // On failure this offers to remove the permission instead;
                        // removeUserFromGroupClick does nothing unless a row is selected in the
                        // groups list.
                        if (MessageBox.Show(
                                "Could not delete: " + strSelectedVal +
                                "\r\nDo you want to remove their permission from this group?",
                                Program.config.ReplicationName, MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        {
                            removeUserFromGroupClick(sender, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the selected group name to a group kind and a logical name: "UP_Users" gives
        /// ("Users", ""), "UP_Users_Sales" gives ("Users", "Sales"), and the UP_Administrators
        /// prefix works the same way with "Administrators". A name with neither prefix leaves the
        /// kind null and the name unchanged. After a removal the user's group list is reloaded, and
        /// errors are shown with their message.
        /// </summary>
        private void removeUserFromGroupClick(object sender, EventArgs e)
        {
            if (groups_ListView.SelectedItems.Count >= 1)
            {
                // The user comes from the focused row of the users list, not from the group row.
                var strUser = groupMembers_listView.FocusedItem.Text.Trim();

                if (strUser.Equals(Program.config.LoggedUser))
                {
                    MessageBox.Show("Cannot remove permission of logged in user:" + strUser,
                        Program.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return;
                }


                var logicalGroupName = groups_ListView.FocusedItem.Text.Trim();
                string strGroupName = null;
                if (logicalGroupName.StartsWith("UP_Users"))
                {
                    strGroupName = "Users";

                    if (logicalGroupName.Equals("UP_Users"))
                    {
                        logicalGroupName = "";
                    }
                    else
                    {
                        // Removes the prefix together with its underscore, so only the suffix
                        // remains.
                        logicalGroupName = logicalGroupName.Remove(0, "UP_Users_".Length);
                    }
                }

                if (logicalGroupName.StartsWith("UP_Administrators"))
                {
                    strGroupName = "Administrators";

                    if (logicalGroupName.Equals("UP_Administrators"))
                    {
                        logicalGroupName = "";
                    }
                    else
                    {
                        logicalGroupName = logicalGroupName.Remove(0, "UP_Administrators_".Length);
                    }
                }

                try
                {
                    Actions.RemoveUserPermission(logicalGroupName, strGroupName, strUser);
                    populateGroup_ListView(strUser);
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Cannot Remove Permission." + exc.Message, Program.config.ReplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void groups_ListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right & groups_ListView.SelectedItems.Count > 0)
            {
                group_contextMenu.Show(MousePosition.X, MousePosition.Y);
            }
        }

        /// <summary>
        /// Switching the source reloads everything from scratch and shows the whole table, without
        /// reapplying the text in the search box.
        /// </summary>
        private void chkBoxShowAllUsers_CheckedChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            GetUserDetails();
            populateUsers_ListView(m_table);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Pressing Enter in the users list opens the edit dialog, the same as the menu item does;
        /// editUserClick checks the selection itself.
        /// </summary>
        private void groupMembers_listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                editUserClick(sender, e);
            }
        }

        /// <summary>
        /// Fires for deselection as well as selection; the count check skips events where nothing
        /// is selected.
        /// </summary>
        private void groupMembers_listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (groupMembers_listView.SelectedItems.Count > 0)
            {
                populateGroup_ListView(groupMembers_listView.FocusedItem.Text.Trim());
            }

            Cursor.Current = Cursors.Default;
        }

        private void groupMembers_listView_DoubleClick(object sender, EventArgs e)
        {
            // Opens the edit dialog only when exactly one row is selected.
            if (groupMembers_listView.SelectedItems.Count == 1)
            {
                editUserClick(sender, e);
            }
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
            components = new Container();
            var resources = new ComponentResourceManager(typeof(dialog_SearchUsers));
            btnSearch = new Button();
            txtBox_UserName = new TextBox();
            label1 = new Label();
            groupMembers_listView = new ListView();
            columnHeader11 = new ColumnHeader();
            columnHeader12 = new ColumnHeader();
            columnHeader13 = new ColumnHeader();
            groups_ListView = new ListView();
            columnHeader17 = new ColumnHeader();
            adminListLabel = new Label();
            btnOK = new Button();
            user_contextMenu = new ContextMenuStrip(components);
            editUserToolStripMenuItem = new ToolStripMenuItem();
            deleteUserToolStripMenuItem1 = new ToolStripMenuItem();
            group_contextMenu = new ContextMenuStrip(components);
            removeFromGroupToolStripMenuItem = new ToolStripMenuItem();
            chkBoxShowAllUsers = new CheckBox();
            user_contextMenu.SuspendLayout();
            group_contextMenu.SuspendLayout();
            SuspendLayout();

            // btnSearch
            btnSearch.Location = new Point(261, 33);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(96, 23);
            btnSearch.TabIndex = 1;
            btnSearch.Text = "Search";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += txtBox_UserName_TextChanged;

            // txtBox_UserName
            txtBox_UserName.Location = new Point(16, 35);
            txtBox_UserName.Name = "txtBox_UserName";
            txtBox_UserName.Size = new Size(234, 20);
            txtBox_UserName.TabIndex = 0;
            txtBox_UserName.TextChanged += txtBox_UserName_TextChanged;

            // label1
            label1.AutoSize = true;
            label1.Font = new Font("Calibri", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label1.Location = new Point(13, 378);
            label1.Name = "label1";
            label1.Size = new Size(113, 15);
            label1.TabIndex = 41;
            label1.Text = "Group Permissions:";

            // groupMembers_listView
            groupMembers_listView.AllowDrop = true;
            groupMembers_listView.Columns.AddRange(new[] { columnHeader11, columnHeader12, columnHeader13 });
            groupMembers_listView.FullRowSelect = true;
            groupMembers_listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            groupMembers_listView.ImeMode = ImeMode.On;
            groupMembers_listView.Location = new Point(16, 66);
            groupMembers_listView.MultiSelect = false;
            groupMembers_listView.Name = "groupMembers_listView";
            groupMembers_listView.Size = new Size(541, 270);
            groupMembers_listView.Sorting = SortOrder.Ascending;
            groupMembers_listView.TabIndex = 2;
            groupMembers_listView.UseCompatibleStateImageBehavior = false;
            groupMembers_listView.View = System.Windows.Forms.View.Details;
            groupMembers_listView.ItemSelectionChanged += groupMembers_listView_ItemSelectionChanged;
            groupMembers_listView.DoubleClick += groupMembers_listView_DoubleClick;
            groupMembers_listView.KeyDown += groupMembers_listView_KeyDown;
            groupMembers_listView.MouseUp += groupMembers_ListView_MouseUp;

            // columnHeader11
            columnHeader11.Text = "User Name";
            columnHeader11.Width = 150;

            // columnHeader12
            columnHeader12.Text = "Email Address";
            columnHeader12.Width = 270;

            // columnHeader13
            columnHeader13.Text = "Expiry Date";
            columnHeader13.Width = 100;

            // groups_ListView
            groups_ListView.Columns.AddRange(new[] { columnHeader17 });
            groups_ListView.HeaderStyle = ColumnHeaderStyle.None;
            groups_ListView.ImeMode = ImeMode.On;
            groups_ListView.Location = new Point(16, 402);
            groups_ListView.MultiSelect = false;
            groups_ListView.Name = "groups_ListView";
            groups_ListView.Size = new Size(541, 184);
            groups_ListView.TabIndex = 4;
            groups_ListView.UseCompatibleStateImageBehavior = false;
            groups_ListView.View = System.Windows.Forms.View.Details;
            groups_ListView.MouseUp += groups_ListView_MouseUp;

            // columnHeader17
            columnHeader17.Text = "Group Name";
            columnHeader17.Width = 500;

            // adminListLabel
            adminListLabel.AutoSize = true;
            adminListLabel.Font = new Font("Calibri", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            adminListLabel.Location = new Point(12, 10);
            adminListLabel.Name = "adminListLabel";
            adminListLabel.Size = new Size(77, 15);
            adminListLabel.TabIndex = 36;
            adminListLabel.Text = "Enter Name:";

            // btnOK
            btnOK.Location = new Point(461, 595);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(96, 23);
            btnOK.TabIndex = 5;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += okClick;

            // user_contextMenu
            user_contextMenu.Items.AddRange(new ToolStripItem[] { editUserToolStripMenuItem, deleteUserToolStripMenuItem1 });
            user_contextMenu.Name = "user_contextMenu";
            user_contextMenu.Size = new Size(134, 48);

            // editUserToolStripMenuItem
            editUserToolStripMenuItem.Image = Resources.EditIcon;
            editUserToolStripMenuItem.Name = "editUserToolStripMenuItem";
            editUserToolStripMenuItem.Size = new Size(133, 22);
            editUserToolStripMenuItem.Text = "Edit User";
            editUserToolStripMenuItem.Click += editUserClick;

            // deleteUserToolStripMenuItem1
            deleteUserToolStripMenuItem1.Image = Resources.DeleteIcon;
            deleteUserToolStripMenuItem1.Name = "deleteUserToolStripMenuItem1";
            deleteUserToolStripMenuItem1.Size = new Size(133, 22);
            deleteUserToolStripMenuItem1.Text = "Delete User";
            deleteUserToolStripMenuItem1.Click += deleteUserClick;

            // group_contextMenu
            group_contextMenu.Items.AddRange(new ToolStripItem[] { removeFromGroupToolStripMenuItem });
            group_contextMenu.Name = "group_contextMenu";
            group_contextMenu.Size = new Size(182, 26);

            // removeFromGroupToolStripMenuItem
            removeFromGroupToolStripMenuItem.Image = Resources.DeleteIcon;
            removeFromGroupToolStripMenuItem.Name = "removeFromGroupToolStripMenuItem";
            removeFromGroupToolStripMenuItem.Size = new Size(181, 22);
            removeFromGroupToolStripMenuItem.Text = " Remove Permission";
            removeFromGroupToolStripMenuItem.Click += removeUserFromGroupClick;

            // chkBoxShowAllUsers
            chkBoxShowAllUsers.AutoSize = true;
            chkBoxShowAllUsers.Location = new Point(16, 342);
            chkBoxShowAllUsers.Name = "chkBoxShowAllUsers";
            chkBoxShowAllUsers.Size = new Size(134, 17);
            chkBoxShowAllUsers.TabIndex = 3;
            chkBoxShowAllUsers.Text = "Show All System Users";
            chkBoxShowAllUsers.UseVisualStyleBackColor = true;
            chkBoxShowAllUsers.CheckedChanged += chkBoxShowAllUsers_CheckedChanged;

            // dialog_SearchUsers
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(577, 627);
            Controls.Add(chkBoxShowAllUsers);
            Controls.Add(btnOK);
            Controls.Add(btnSearch);
            Controls.Add(txtBox_UserName);
            Controls.Add(groupMembers_listView);
            Controls.Add(groups_ListView);
            Controls.Add(label1);
            Controls.Add(adminListLabel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "dialog_SearchUsers";
            Text = "Search Users";
            user_contextMenu.ResumeLayout(false);
            group_contextMenu.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
