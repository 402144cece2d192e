/*
 * These tests start the main provisioning window and drive it through its tree, panes, lists,
 * click handlers and the login monitor. Start stores a fresh Configuration in Program.config,
 * builds the form with that same object and shows it. Node finds a tree node by walking node texts
 * down from the top node. Names reads the texts of a list's items in display order, so comparing
 * arrays also checks order. Some tests change group membership in the Sample before Start so that
 * the window opens with that user's rights.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Telrelor.Scada.Login;
using UserProvisioning;
using UserProvisioning.Model;
using UserProvisioning.View;
using Xunit;

namespace Security.Tests
{
    /// <summary>The start of the program and browsing its main window.</summary>
    public class ProgramTests
    {
        /// <summary>
        /// Program.config is assigned first so that the form and any other code reading
        /// Program.config share one Configuration.
        /// </summary>
        internal static UserProvision_UI Start(Ui ui)
        {
            Program.config = new Configuration();
            var form = new UserProvision_UI(Program.config);
            ui.Do(form.Show);
            return form;
        }

        /// <summary>
        /// Single makes a missing or duplicated name throw. An empty path returns the top node.
        /// </summary>
        internal static TreeNode Node(UserProvision_UI form, params string[] path)
        {
            TreeNode node = form.TreeViewUP.Nodes[0];
            foreach (string name in path)
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            return node;
        }

        static string[] Names(ListView list)
        {
            // Only the first-column text is taken, in the current sort order.
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void StartShowsTheTreeAndEachLevelItsPaneAndLists()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = Start(ui);
                    Assert.Equal("Sample Replication", form.Text);
                    // Start leaves the top node selected, which is why the global pane is visible.
                    Assert.Same(form.TreeViewUP.Nodes[0], form.TreeViewUP.SelectedNode);
                    Assert.True(Ui.Field<Control>(form, "globalActionsPane").Visible);
                    Assert.Equal(new[] { "root" }, Names(form.adminListView));
                    Assert.True(form.generatedKeys_ListView.Visible);

                    // Panes are indexed by level - 1: level 1 selects Europe and expects
                    // regionActionsPane, and level 5 selects W1 and expects wellActionsPane.
                    string[] panes = { "regionActionsPane", "countryActionsPane", "customerActionsPane", "fieldActionsPane", "wellActionsPane" };
                    string[] path = { "Europe", "France", "Acme", "North", "W1" };
                    for (int level = 1; level <= 5; level++)
                    {
                        // Take(level) gives the path down to that level, for example level 3 is
                        // Europe, France, Acme.
                        ui.Do(() => form.TreeViewUP.SelectedNode = Node(form, path.Take(level).ToArray()));
                        Assert.True(Ui.Field<Control>(form, panes[level - 1]).Visible, panes[level - 1]);
                        Assert.False(Ui.Field<Control>(form, "globalActionsPane").Visible);
                    }
                    // FullPath joins the node texts from the top node with backslashes.
                    Assert.Equal("root\\Europe\\France\\Acme\\North\\W1", form.TreeViewUP.SelectedNode.FullPath);
                    // Refresh keeps W1 selected, and Back then moves the selection to its parent
                    // North.
                    ui.Do(() => Ui.Call(form, "Refresh_Click"));
                    Assert.Equal("W1", form.TreeViewUP.SelectedNode.Text);
                    ui.Do(() => Ui.Call(form, "Back_Click"));
                    Assert.Equal("North", form.TreeViewUP.SelectedNode.Text);

                    ui.Do(() => form.TreeViewUP.SelectedNode = Node(form, "Europe"));
                    // Each level's lists show that level's own members: alice administers Europe
                    // and bob is a user of Acme.
                    Assert.Equal(new[] { "alice" }, Names(form.adminListView));
                    ui.Do(() => form.TreeViewUP.SelectedNode = Node(form, "Europe", "France", "Acme"));
                    Assert.Equal(new[] { "bob" }, Names(Ui.Field<ListView>(form, "userListView")));

                    ui.Do(() => Ui.Call(form, "Help_Click"));
                    // The help text is checked in the last message the window showed.
                    Assert.Contains("Sample Replication Help Documentation.", ui.Messages.Last());

                    ui.Do(() => Ui.Call(form, "Explore_Click"));
                    // ToolsLog polls tools.log up to 100 times at 50 ms, about five seconds, until
                    // the explorer.exe line for the France folder has been written.
                    Assert.Contains("explorer.exe " + Path.Combine(sample.Root, "Europe", "France"), sample.ToolsLog("explorer.exe " + Path.Combine(sample.Root, "Europe", "France")));
                    form.Close();
                });
        }

        [Fact]
        public void CountryAdministratorSeesPlaceholderParentsAndItsCountry()
        {
            using (var sample = new Sample())
            {
                // root leaves both global administrator groups and becomes administrator of France
                // only.
                sample.Member("root", "UP_Administrators", false);
                sample.Member("root", "UP_KeyGen_Administrators", false);
                sample.Member("root", "UP_Administrators_Europe_France", true);

                Ui.Run(ui =>
                {
                    UserProvision_UI form = Start(ui);
                    // Without global rights, neither the global pane nor the administrator list
                    // appears at the top.
                    Assert.False(Ui.Field<Control>(form, "globalActionsPane").Visible);
                    Assert.False(form.adminListView.Visible);

                    ui.Do(() => form.TreeViewUP.SelectedNode = Node(form, "Europe"));
                    // Europe is only a placeholder parent for this user, so its region pane stays
                    // hidden.
                    Assert.False(Ui.Field<Control>(form, "regionActionsPane").Visible);

                    ui.Do(() => form.TreeViewUP.SelectedNode = Node(form, "Europe", "France"));
                    Assert.True(Ui.Field<Control>(form, "countryActionsPane").Visible);
                    // The names are sorted because the list's own order is not what this test
                    // asserts.
                    Assert.Equal(new[] { "carol", "root" }, Names(form.adminListView).OrderBy(n => n).ToArray());
                    // root is no longer in the key-generation administrators, so the
                    // generated-keys list is hidden.
                    Assert.False(form.generatedKeys_ListView.Visible);
                    Assert.Equal("Acme", Node(form, "Europe", "France", "Acme").Text);
                    // A country administrator's search dialog hides the option to show all users.
                    ui.Do(form.SearchUsers, search => { Assert.False(Ui.Field<CheckBox>(search, "chkBoxShowAllUsers").Visible); search.Close(); });
                    form.Close();
                });
            }
        }

        [Fact]
        public void UserMonitoringListsTheLoginsAndSortsByColumn()
        {
            using (new Sample())
                Ui.Run(ui =>
                {
                    // The logins are registered before Start so that the first poll already lists
                    // them.
                    Assert.True(Login.UserLoginListRegisterLogin("bob", "Acme", ref error, 256));
                    Assert.True(Login.UserLoginListRegisterLogin("alice", "Sample Hosting", ref error, 256));
                    // bob logs out, so his fifth column is filled and alice's stays empty.
                    Assert.True(Login.UserLoginListRegisterLogout("bob"));

                    UserProvision_UI form = Start(ui);
                    TabControl tabs = Ui.Field<TabControl>(form, "tabControl");
                    ui.Do(() => tabs.SelectedTab = Ui.Field<TabPage>(form, "tabUserMonitoring"));
                    // The timer handler is called directly so the test does not wait for the timer
                    // to fire.
                    ui.Do(() => Ui.Call(form, "timerLoginUsers_Tick"));
                    ListView monitor = form.monitorlistView;
                    Assert.Equal(new[] { "alice", "bob" }, Names(monitor));
                    // The third column holds the user's email address.
                    Assert.Equal("bob@example.org", monitor.Items[1].SubItems[2].Text);
                    Assert.Equal("", monitor.Items[0].SubItems[4].Text);
                    Assert.NotEqual("", monitor.Items[1].SubItems[4].Text);

                    // By user type (the company), then the same column again in reverse.
                    ui.Do(() => Ui.Call(form, "monitorlistView_ColumnClick", monitor, new ColumnClickEventArgs(1)));
                    // Sorting by user type puts Acme before Sample Hosting, so bob comes first,
                    // and the header gains a "> " marker.
                    Assert.Equal(new[] { "bob", "alice" }, Names(monitor));
                    Assert.Equal("> User Type", monitor.Columns[1].Text);
                    // Clicking the same column again reverses the order.
                    ui.Do(() => Ui.Call(form, "monitorlistView_ColumnClick", monitor, new ColumnClickEventArgs(1)));
                    Assert.Equal(new[] { "alice", "bob" }, Names(monitor));

                    // A new logon shows at the next poll.
                    Assert.True(Login.UserLoginListRegisterLogin("carol", "Acme", ref error, 256));
                    ui.Do(() => Ui.Call(form, "timerLoginUsers_Tick"));
                    Assert.Contains("carol", Names(monitor));
                    form.Close();
                });
        }

        /// <summary>
        /// One static string is shared as the by-reference error argument of every login call.
        /// </summary>
        static string error = "";
    }
}
