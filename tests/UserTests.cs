/*
 * Drives the main window through Ui, with a fresh Sample for each test, and checks both the
 * window's lists and the accounts XML file named by the Sample. The helpers reach private controls
 * by field name through Ui.Field and Ui.Call. Each handler passed to ui.Do fills one modal window,
 * in the order the windows open. Message box texts are checked through ui.Messages.Last(), and
 * each test closes the main window before its body returns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using UserProvisioning.View;
using Xunit;

namespace Security.Tests
{
    /// <summary>Adding, editing and deleting users and their permissions through the main window.</summary>
    public class UserTests
    {
        /// <summary>
        /// Setting Text directly raises TextChanged, so the dialog's filtering or checks run as
        /// they would while typing.
        /// </summary>
        static void Type(Form dialog, string box, string text) { Ui.Field<TextBox>(dialog, box).Text = text; }

        static void Press(Form dialog, string button) { Ui.Field<Button>(dialog, button).PerformClick(); }

        /// <summary>
        /// The file is reloaded on every call, so it shows what the program has written by then;
        /// null means no User element has that name, which the delete checks rely on.
        /// </summary>
        static XElement Account(Sample sample, string user)
        {
            return XDocument.Load(sample.Accounts).Root.Elements("User").SingleOrDefault(u => (string)u.Attribute("Name") == user);
        }

        /// <summary>
        /// Single throws if the group is missing or named twice, so a check on an absent group
        /// fails rather than seeing an empty list.
        /// </summary>
        static string[] Members(Sample sample, string group)
        {
            return XDocument.Load(sample.Accounts).Root.Elements("Group").Single(g => (string)g.Attribute("Name") == group)
                .Elements("Member").Select(m => (string)m.Attribute("Name")).ToArray();
        }

        static ListView List(UserProvision_UI form, string name) { return Ui.Field<ListView>(form, name); }

        static void Focus(ListView list, string user)
        {
            // Single throws unless exactly one row carries that text.
            ListViewItem item = list.Items.Cast<ListViewItem>().Single(i => i.Text == user);
            list.FocusedItem = item;
            item.Selected = true;
        }

        static UserProvision_UI StartAt(Ui ui, params string[] path)
        {
            UserProvision_UI form = ProgramTests.Start(ui);
            // The selection is made inside ui.Do, so any window the selection opens is answered
            // and any failure is rethrown here.
            ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, path));
            return form;
        }

        [Fact]
        public void NewRegionUserIsCreatedInTheGroupWithEmailAndExpiry()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = StartAt(ui, "Europe");
                    ui.Do(() => form.AddUser_Click(null, null), d =>
                    {
                        Type(d, "txtBox_UserName", "dave");
                        Type(d, "txtBox_Email", "dave@example.org");
                        Type(d, "txtBox_Password", "Secret-1");
                        Type(d, "txtBox_ConfirmPassword", "Secret-1");
                        Ui.Field<CheckBox>(d, "chkBox_Expiry").Checked = true;
                        Ui.Field<DateTimePicker>(d, "dateTimePicker_Expiry").Value = new DateTime(2031, 3, 4);
                        Press(d, "btn_OK");
                    });
                    ListViewItem row = List(form, "userListView").Items.Cast<ListViewItem>().Single();
                    // The expected expiry text is the part of the current culture's date and time
                    // string before the first space.
                    Assert.Equal(new[] { "dave", "dave@example.org", new DateTime(2031, 3, 4).ToString().Split(' ')[0] }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                    Assert.Equal("Secret-1", (string)Account(sample, "dave").Attribute("Password"));
                    Assert.Contains("dave", Members(sample, "UP_HIDDEN"));
                    Assert.Contains("dave", Members(sample, "UP_Users_Europe"));
                    // A plain user gets an empty initial program, while the administrator case
                    // expects a logon script.
                    Assert.Equal("", (string)Account(sample, "dave").Attribute("TerminalServicesInitialProgram"));
                    form.Close();
                });
        }

        [Fact]
        public void ExistingUserBecomesCountryAdministratorUnlessAGroupAboveCoversIt()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = StartAt(ui, "Europe", "France");
                    // The two handlers are used in order. The dialog comes first, and its
                    // btn_SelectUsers opens the picker, which the second handler fills while the
                    // first is still inside PerformClick; btn_OK is pressed after the picker
                    // closes.
                    ui.Do(() => form.AddAdministrator_Click(null, null), d =>
                    {
                        Ui.Field<RadioButton>(d, "radio_ExistingUsers").Checked = true;
                        Press(d, "btn_SelectUsers");
                        Press(d, "btn_OK");
                    }, select =>
                    {
                        ListView users = Ui.Field<ListView>(select, "allUsers_ListView");
                        users.Items.Cast<ListViewItem>().Single(i => i.Text == "bob").Selected = true;
                        Press(select, "btn_Add");
                    });
                    Assert.Contains("bob", List(form, "adminListView").Items.Cast<ListViewItem>().Select(i => i.Text));
                    Assert.EndsWith("logon.bat", (string)Account(sample, "bob").Attribute("TerminalServicesInitialProgram"));

                    ui.Do(() => form.AddAdministrator_Click(null, null), d =>
                    {
                        Ui.Field<RadioButton>(d, "radio_ExistingUsers").Checked = true;
                        // The name is put straight into the list box, without the picker. The
                        // answer comes as a message box, and the group is left unchanged.
                        Ui.Field<ListBox>(d, "listBox_ExistingUsers").Items.Add("alice");
                        Press(d, "btn_OK");
                    });
                    Assert.Contains("alice already has access to UP_Administrators_Europe_France", ui.Messages.Last());
                    Assert.DoesNotContain("alice", Members(sample, "UP_Administrators_Europe_France"));

                    // Without UP_HIDDEN no user can be listed, and a search then finds none.
                    XDocument accounts = XDocument.Load(sample.Accounts);
                    // Saving rewrites the file, so the program sees the change the next time it
                    // reads it.
                    accounts.Root.Elements("Group").Single(g => (string)g.Attribute("Name") == "UP_HIDDEN").Remove();
                    accounts.Save(sample.Accounts);
                    ui.Do(() => form.AddAdministrator_Click(null, null), d =>
                    {
                        Ui.Field<RadioButton>(d, "radio_ExistingUsers").Checked = true;
                        Press(d, "btn_SelectUsers");
                        // The dialog closes without OK, after the picker's handler has returned.
                        d.Close();
                    }, select =>
                    {
                        Ui.Field<TextBox>(select, "txtbox_UserName").Text = "b";
                        Assert.Empty(Ui.Field<ListView>(select, "allUsers_ListView").Items);
                        select.Close();
                    });
                    form.Close();
                });
        }

        [Fact]
        public void EditChangesEmailExpiryAndPassword()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = StartAt(ui, "Europe");
                    Focus(List(form, "adminListView"), "alice");
                    // Ui.Call reaches the private handler, passing a null sender and
                    // EventArgs.Empty.
                    ui.Do(() => Ui.Call(form, "EditAdministrator_Click"), d =>
                    {
                        Assert.Equal("alice@example.org", Ui.Field<TextBox>(d, "txtBox_Email").Text);
                        Assert.True(Ui.Field<CheckBox>(d, "chkBox_Expiry").Checked);
                        Type(d, "txtBox_Email", "alice@example.net");
                        Ui.Field<CheckBox>(d, "chkBox_Expiry").Checked = false;
                        Type(d, "txtBox_Password", "Other-2");
                        Type(d, "txtBox_ConfirmPassword", "Other-2");
                        Press(d, "btn_OK");
                    });
                    ListViewItem row = List(form, "adminListView").Items.Cast<ListViewItem>().Single();
                    Assert.Equal("alice@example.net", row.SubItems[1].Text);
                    // With the expiry unchecked, the third column is empty.
                    Assert.Equal("", row.SubItems[2].Text);
                    Assert.Equal("Other-2", (string)Account(sample, "alice").Attribute("Password"));
                    form.Close();
                });
        }

        [Fact]
        public void DeleteAndRemovePermissionSpareTheLoggedInUser()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = StartAt(ui, "Europe", "France", "Acme");
                    Focus(List(form, "userListView"), "bob");
                    // No handler is given, because only a confirmation box appears; its default
                    // button carries out the removal, as the next checks show.
                    ui.Do(() => Ui.Call(form, "RemoveUserPermission_Click"));
                    Assert.Contains("Remove access to Europe_France_Acme?", ui.Messages.Last());
                    Assert.Empty(Members(sample, "UP_Users_Europe_France_Acme"));
                    // Removing the permission leaves the account itself in the file.
                    Assert.NotNull(Account(sample, "bob"));

                    // The tree node is selected again, so the lists load for the country level.
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France"));
                    Focus(List(form, "adminListView"), "carol");
                    ui.Do(() => Ui.Call(form, "DeleteAdministrator_Click"));
                    Assert.Null(Account(sample, "carol"));
                    Assert.Empty(List(form, "adminListView").Items);

                    // Nodes[0] is the top node, whose administrators include the logged-in user.
                    ui.Do(() => form.TreeViewUP.SelectedNode = form.TreeViewUP.Nodes[0]);
                    Focus(List(form, "adminListView"), "root");
                    ui.Do(() => Ui.Call(form, "DeleteAdministrator_Click"));
                    Assert.Contains("Cannot delete the logged in user: root", ui.Messages.Last());
                    ui.Do(() => Ui.Call(form, "RemoveAdministratorPermission_Click"));
                    Assert.Contains("Can not remove permission of logged on user:root", ui.Messages.Last());
                    // Both refusals leave the membership unchanged.
                    Assert.Contains("root", Members(sample, "UP_Administrators"));
                    form.Close();
                });
        }

        [Fact]
        public void AFullGroupTakesNoMoreUsers()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    string acme = User_Query.Utils.GetPathFromGroupName("UP_Users_Europe_France_Acme");
                    // The limit is set before the window opens. The group already has one member,
                    // so a limit of "1" is reached before anything is added.
                    User_Query.Utils.SetUserLimit("UP_Users_Europe_France_Acme", acme, "1");
                    UserProvision_UI form = StartAt(ui, "Europe", "France", "Acme");
                    // No handler is given. If an add dialog opened, Answer would find no handler
                    // and the test would fail with "Unexpected window".
                    ui.Do(() => form.AddAdministrator_Click(null, null));
                    Assert.Contains("Group Limit reached", ui.Messages.Last());
                    form.Close();
                });
        }

        [Fact]
        public void SearchListsUsersAndTheirPermissions()
        {
            using (new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = ProgramTests.Start(ui);
                    // The method group serves as the Action, so the search window it opens goes to
                    // this handler.
                    ui.Do(form.SearchUsers, search =>
                    {
                        Assert.True(Ui.Field<CheckBox>(search, "chkBoxShowAllUsers").Visible);
                        ListView users = Ui.Field<ListView>(search, "groupMembers_listView");
                        // Sorting makes the check independent of the order the list uses.
                        Assert.Equal(new[] { "alice", "bob", "carol", "root" }, users.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n));
                        Type(search, "txtBox_UserName", "ca");
                        Assert.Equal("carol", users.Items.Cast<ListViewItem>().Single().Text);
                        users.FocusedItem = users.Items[0];
                        users.Items[0].Selected = true;
                        // The private mouse-up handler is called directly with a single left click
                        // at 0,0, and the user is already focused and selected, so the groups list
                        // is filled for that user.
                        Ui.Call(search, "groupMembers_ListView_MouseUp", users, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                        Assert.Equal("UP_Administrators_Europe_France", Ui.Field<ListView>(search, "groups_ListView").Items[0].Text);
                        search.Close();
                    });
                    Focus(List(form, "adminListView"), "root");
                    ui.Do(() => Ui.Call(form, "ViewAdminPermissions_Click"), view =>
                    {
                        // The logged-in user's permissions list only the top administrators group.
                        Assert.Equal(new[] { "UP_Administrators" }, Ui.Field<ListView>(view, "groups_ListView").Items.Cast<ListViewItem>().Select(i => i.Text));
                        view.Close();
                    });
                    form.Close();
                });
        }
    }
}
