/*
 * Drives the provisioning main window through its region, country, customer, field, well, delete
 * and settings handlers, filling each dialog's controls by field name and pressing its buttons as
 * a user would. Each test builds a fresh Sample and starts the window with ProgramTests.Start
 * inside Ui.Run. It selects a tree node and calls a handler through ui.Do, whose second argument
 * works on the dialog that opens. It then checks folders under the sample root, Group names in the
 * accounts XML and values read back through the product's request classes. Group names join
 * UP_Administrators or UP_Users to the node's tree path with underscores.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Telrelor.Scada.CustomerRequests;
using Telrelor.Scada.Replication;
using Telrelor.Scada.SiteNotifications;
using Telrelor.Scada.SiteRequest;
using UserProvisioning.View;
using Xunit;

namespace Security.Tests
{
    /// <summary>Adding, editing and deleting groups through the main window and its dialogs.</summary>
    public class GroupTests
    {
        /// <summary>
        /// The same handler is used for adding and editing, and the text of this fresh menu item,
        /// such as Add Region or Edit Region, is what tells it which to do.
        /// </summary>
        static ToolStripMenuItem Menu(string text) { return new ToolStripMenuItem(text); }

        /// <summary>
        /// Ui.Field looks the control up by the given field name, so these helpers depend on the
        /// dialog's control names.
        /// </summary>
        static void Type(Form dialog, string box, string text) { Ui.Field<TextBox>(dialog, box).Text = text; }

        static void Press(Form dialog, string button) { Ui.Field<Button>(dialog, button).PerformClick(); }

        /// <summary>
        /// Reads the accounts XML again on each call, so it reflects the last save; a Group without
        /// a Name attribute gives null through the string cast.
        /// </summary>
        static string[] Groups(Sample sample)
        {
            return XDocument.Load(sample.Accounts).Root.Elements("Group").Select(g => (string)g.Attribute("Name")).ToArray();
        }

        /// <summary>
        /// Runs the next step from the dialog's own loop, once the last click has returned to it as
        /// a user's next click would; it is told whether the dialog is still open then.
        /// </summary>
        static void Then(Form dialog, System.Action<bool> step) { dialog.BeginInvoke((System.Action)(() => step(dialog.Visible))); }

        /// <summary>
        /// Joins the sample root with the given names, e.g. Folder(sample, "ASIA", "JAPAN") gives
        /// the root followed by ASIA and JAPAN.
        /// </summary>
        static string Folder(Sample sample, params string[] path) { return Path.Combine(new[] { sample.Root }.Concat(path).ToArray()); }

        [Fact]
        public void RegionAndCountryAreAddedAndRenamed()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = ProgramTests.Start(ui);
                    // Longitude is typed as a bare integer next to a decimal latitude, and the
                    // region is still created.
                    ui.Do(() => form.RegionClick(Menu("Add Region"), null), d => { Type(d, "txtBox_Region", "ASIA"); Type(d, "txtBox_Latitude", "1.5"); Type(d, "txtBox_Longitude", "2"); Press(d, "btn_Create_Region"); });
                    // One add creates the region folder under the root and both its administrator
                    // and user groups.
                    Assert.True(Directory.Exists(Folder(sample, "ASIA")));
                    Assert.Contains("UP_Administrators_ASIA", Groups(sample));
                    Assert.Contains("UP_Users_ASIA", Groups(sample));
                    // The reselect finds no node below the root, which stays selected for the next add.
                    Assert.Same(form.TreeViewUP.Nodes[0], form.TreeViewUP.SelectedNode);
                    // The second region is saved without latitude or longitude being typed.
                    ui.Do(() => form.RegionClick(Menu("Add Region"), null), d => { Type(d, "txtBox_Region", "AFRICA"); Press(d, "btn_Create_Region"); });
                    Assert.True(Directory.Exists(Folder(sample, "AFRICA")));
                    TreeNode asia = ProgramTests.Node(form, "ASIA");

                    // A country is added under whichever region node is selected.
                    ui.Do(() => form.TreeViewUP.SelectedNode = asia);
                    ui.Do(() => form.Country_Click(Menu("Add Country"), null), d => { Type(d, "txtBox_Country", "JAPAN"); Press(d, "btn_Create_Country"); });
                    Assert.True(Directory.Exists(Folder(sample, "ASIA", "JAPAN")));
                    // The country's group name is the region's group name followed by the country
                    // name.
                    Assert.Contains("UP_Users_ASIA_JAPAN", Groups(sample));

                    // The node is found again by its path before the edit instead of reusing the
                    // earlier reference.
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "ASIA"));
                    ui.Do(() => form.RegionClick(Menu("Edit Region"), null), d =>
                    {
                        // The edit dialog opens with the stored latitude, which shows the add
                        // saved it.
                        Assert.Equal("1.5", Ui.Field<TextBox>(d, "txtBox_Latitude").Text);
                        Type(d, "txtBox_Region", "FAR EAST");
                        Type(d, "txtBox_Latitude", "3.25");
                        Press(d, "btn_Create_Region");
                    });
                    // Renaming moves the region folder with its country inside and renames the
                    // groups below it, so no group keeps the old region name.
                    Assert.False(Directory.Exists(Folder(sample, "ASIA")));
                    Assert.True(Directory.Exists(Folder(sample, "FAR EAST", "JAPAN")));
                    Assert.Contains("UP_Users_FAR EAST_JAPAN", Groups(sample));
                    Assert.DoesNotContain("UP_Users_ASIA", Groups(sample));
                    float lat = 0, lon = 0;
                    // GetReplicationPosition reads the latitude stored in the renamed folder; 3.25
                    // is exact in binary, so float equality holds.
                    Replication.GetReplicationPosition(".", Folder(sample, "FAR EAST"), "", ref lat, ref lon);
                    Assert.Equal(3.25f, lat);

                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "FAR EAST", "JAPAN"));
                    // Editing a country renames its node and its groups under the region that was
                    // already renamed.
                    ui.Do(() => form.Country_Click(Menu("Edit Country"), null), d => { Type(d, "txtBox_Country", "NIPPON"); Press(d, "btn_Create_Country"); });
                    Assert.Equal("NIPPON", ProgramTests.Node(form, "FAR EAST", "NIPPON").Text);
                    Assert.Contains("UP_Administrators_FAR EAST_NIPPON", Groups(sample));
                    form.Close();
                });
        }

        [Fact]
        public void CustomerIsAddedWithItsFilesAndEditedWithALimit()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    // The web HMI folder set here holds one index.html, which the copy-files
                    // option copies into the customer's WEBHMI folder.
                    File.WriteAllText(Path.Combine(sample.Home, "webhmi", "index.html"), "<html/>");
                    Telrelor.Scada.HostRequests.HostRequests.HostSetWebHMIDir(Path.Combine(sample.Home, "webhmi"));
                    string logo = Path.Combine(sample.Folder, "logo.png");
                    File.WriteAllText(logo, "png");
                    // stillOpen is set only by the deferred step, so it stays false if that step
                    // never ran.
                    bool stillOpen = false;
                    UserProvision_UI form = ProgramTests.Start(ui);
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France"));
                    ui.Do(() => form.Customer_Click(Menu("Add Customer"), null), d =>
                    {
                        Type(d, "txtBox_Customer", "Globex");
                        // A logo file that is gone keeps the dialog open, with nothing saved yet.
                        Type(d, "textBoxChatLogo", logo + ".old");
                        Press(d, "btn_Create");
                        Assert.False(Directory.Exists(Folder(sample, "Europe", "France", "Globex")));
                        // Queued behind the refused save, this step runs once the dialog has
                        // handled that click; if the dialog had closed, open is false and nothing
                        // more is typed.
                        Then(d, open =>
                        {
                            stillOpen = open;
                            if (!open) return;
                            Type(d, "textBoxChatLogo", logo);
                            // Copy-files is checked only for the second try, so the refused first
                            // save cannot have copied anything.
                            Ui.Field<CheckBox>(d, "chkBox_CopyFiles").Checked = true;
                            Press(d, "btn_Create");
                        });
                    });
                    Assert.True(stillOpen);
                    string customer = Folder(sample, "Europe", "France", "Globex");
                    // A saved customer gets the web HMI copy, a REPLAY_OPTIONS folder and the logo
                    // under the fixed name chatLogo.png.
                    Assert.True(File.Exists(Path.Combine(customer, "WEBHMI", "index.html")));
                    Assert.True(Directory.Exists(Path.Combine(customer, "REPLAY_OPTIONS")));
                    Assert.True(File.Exists(Path.Combine(customer, "chatLogo.png")));
                    string logoDir = "";
                    // The stored logo directory points at the copied file, not at the source path
                    // typed in the dialog.
                    CustomerRequests.CustomerGetCompanyLogoDirectory(customer, ref logoDir);
                    Assert.EndsWith("chatLogo.png", logoDir);
                    Assert.Contains("UP_Administrators_Europe_France_Globex", Groups(sample));
                    // The copies sit beside the customer's LOGGED_DATA, so they are no field or well.
                    Assert.Empty(ProgramTests.Node(form, "Europe", "France", "Globex").Nodes);

                    // Default resets the colours and keeps the dialog open; saving again with the
                    // stored logo keeps it.
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France", "Globex"));
                    // Reset so the check after this edit reflects only the edit's deferred step.
                    stillOpen = false;
                    ui.Do(() => form.Customer_Click(Menu("Edit Customer"), null), d =>
                    {
                        // The colour defaults button must leave the dialog up, which the deferred
                        // step checks before saving.
                        Press(d, "buttonColourDefaults");
                        Then(d, open =>
                        {
                            stillOpen = open;
                            if (open) Press(d, "btn_Create");
                        });
                    });
                    Assert.True(stillOpen);
                    // The copy still holds the text written to the source logo, so saving again
                    // left it as it was.
                    Assert.Equal("png", File.ReadAllText(Path.Combine(customer, "chatLogo.png")));

                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France", "Acme"));
                    ui.Do(() => form.Customer_Click(Menu("Edit Customer"), null), d =>
                    {
                        // With the limit box checked, the typed number is stored on the node's
                        // Group as the string "4".
                        Ui.Field<CheckBox>(d, "chkBox_SetLimit").Checked = true;
                        Type(d, "txtBox_UserLimit", "4");
                        Press(d, "btn_Create");
                    });
                    Assert.Equal("4", (ProgramTests.Node(form, "Europe", "France", "Acme").Tag as UserProvisioning.Model.Group).UserLimit);
                    form.Close();
                });
        }

        [Fact]
        public void FieldAndWellAreAddedAndEdited()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = ProgramTests.Start(ui);
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France", "Acme"));
                    // Without asset terms (the window itself needs them back) the field is still saved.
                    string[] terms = UserProvisioning.Program.config.AssetTerms;
                    // AssetTerms is emptied just for this add and restored inside the dialog
                    // handler, before the dialog closes.
                    UserProvisioning.Program.config.AssetTerms = new string[0];
                    ui.Do(() => form.AssetOne_Click(Menu("Add Field"), null), d =>
                    {
                        // Leaving a coordinate box checks that box, not the name.
                        Type(d, "txtBox_Asset", "So_uth");
                        Type(d, "txtBox_Latitude", "1.5");
                        var leave = new System.ComponentModel.CancelEventArgs();
                        // OnValidating is protected, so reflection raises the latitude box's
                        // Validating event with a fresh CancelEventArgs; Cancel staying false
                        // means the box was accepted despite the bad name.
                        typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Ui.Field<TextBox>(d, "txtBox_Latitude"), new object[] { leave });
                        Assert.False(leave.Cancel);
                        // The name is corrected before saving, since the underscore form is
                        // refused as the refusal test shows.
                        Type(d, "txtBox_Asset", "South");
                        Press(d, "btn_Create");
                        UserProvisioning.Program.config.AssetTerms = terms;
                    });
                    // No message box was raised at all, even with the asset terms emptied.
                    Assert.Empty(ui.Messages);
                    // Fields are kept in the customer's LOGGED_DATA folder, though the tree shows
                    // them directly under the customer.
                    string field = Folder(sample, "Europe", "France", "Acme", "LOGGED_DATA", "South");
                    Assert.True(Directory.Exists(field));

                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France", "Acme", "South"));
                    ui.Do(() => form.AssetTwo_Click(Menu("Add Well"), null), d =>
                    {
                        Type(d, "txtBox_Asset", "S7");
                        Ui.Field<CheckBox>(d, "checkBoxChatAllowed").Checked = true;
                        Ui.Field<CheckBox>(d, "checkBoxUnmannedWell").Checked = true;
                        Type(d, "textBoxOffsiteSupportList", "alice;root");
                        Press(d, "btn_Create");
                    });
                    string well = Path.Combine(field, "S7");
                    Assert.True(Directory.Exists(well));
                    // The well group name skips LOGGED_DATA and follows the tree path.
                    Assert.Contains("UP_Users_Europe_France_Acme_South_S7", Groups(sample));
                    // Both checkboxes are saved as site settings in the well folder and read back
                    // through the site request classes.
                    Assert.True(SiteRequest.SiteGetChatAllowed(well));
                    Assert.True(SiteNotifications.SiteNotificationGetUnManned(well));

                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France", "Acme", "South", "S7"));
                    ui.Do(() => form.AssetTwo_Click(Menu("Edit Well"), null), d =>
                    {
                        // The support list typed when adding comes back when editing.
                        Assert.Equal("alice;root", Ui.Field<TextBox>(d, "textBoxOffsiteSupportList").Text);
                        Ui.Field<CheckBox>(d, "chkBox_SetLimit").Checked = true;
                        Type(d, "txtBox_UserLimit", "3");
                        Type(d, "txtBox_Asset", "S8");
                        Press(d, "btn_Create");
                    });
                    Assert.True(Directory.Exists(Path.Combine(field, "S8")));
                    // The limit is found under the renamed group, so the rename and the limit are
                    // saved together.
                    Assert.Equal(3, User_Query.Utils.GetUserLimit("UP_Users_Europe_France_Acme_South_S8"));

                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France", "Acme", "South"));
                    ui.Do(() => form.AssetOne_Click(Menu("Edit Field"), null), d => { Type(d, "txtBox_Asset", "West"); Press(d, "btn_Create"); });
                    // Renaming the field moves its folder with the well inside and renames the
                    // well's groups too.
                    Assert.True(Directory.Exists(Folder(sample, "Europe", "France", "Acme", "LOGGED_DATA", "West", "S8")));
                    Assert.Contains("UP_Administrators_Europe_France_Acme_West_S8", Groups(sample));
                    form.Close();
                });
        }

        [Fact]
        public void RefusedNamesAndLimitsKeepTheDialogOpen()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    bool stillOpen = false;
                    UserProvision_UI form = ProgramTests.Start(ui);
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe"));
                    ui.Do(() => form.Country_Click(Menu("Add Country"), null), d =>
                    {
                        // An underscore in the name is refused, and the dialog result stays None
                        // so the dialog stays up.
                        Type(d, "txtBox_Country", "NORTH_EAST");
                        Press(d, "btn_Create_Country");
                        Assert.Equal(DialogResult.None, d.DialogResult);
                        // A name already used by a country under the same region is refused in the
                        // same way.
                        Type(d, "txtBox_Country", "France");
                        Press(d, "btn_Create_Country");
                        Assert.Equal(DialogResult.None, d.DialogResult);
                        // Nothing was saved, so the test closes the dialog itself.
                        d.Close();
                    });
                    // ui.Messages holds the message box texts in the order shown, so indexes 0 and
                    // 1 are the two refusals.
                    Assert.Contains("name cannot contain", ui.Messages[0]);
                    Assert.Contains("already exists", ui.Messages[1]);
                    Assert.False(Directory.Exists(Folder(sample, "Europe", "NORTH_EAST")));

                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France", "Acme"));
                    ui.Do(() => form.Customer_Click(Menu("Edit Customer"), null), d =>
                    {
                        Ui.Field<CheckBox>(d, "chkBox_SetLimit").Checked = true;
                        // A limit of 0 is refused for this customer with a message that the limit
                        // is already reached.
                        Type(d, "txtBox_UserLimit", "0");
                        Press(d, "btn_Create");
                        Assert.Equal(DialogResult.None, d.DialogResult);
                        // The retry stores the colours at the customer's folder.
                        Then(d, open =>
                        {
                            stillOpen = open;
                            if (!open) return;
                            Type(d, "txtBox_UserLimit", "5");
                            // The private chat colour is taken from the text box's BackColor, not
                            // its text.
                            Ui.Field<TextBox>(d, "textBoxCustomerPrivateChatColour").BackColor = System.Drawing.Color.Purple;
                            Press(d, "btn_Create");
                        });
                    });
                    Assert.True(stillOpen);
                    Assert.Contains("user limit has already been reached", ui.Messages[2]);
                    int colour = 0;
                    CustomerRequests.CustomerGetCompanyPrivateChatColour(Folder(sample, "Europe", "France", "Acme"), ref colour);
                    // The colour is stored as an ARGB integer, so it is compared through ToArgb.
                    Assert.Equal(System.Drawing.Color.Purple.ToArgb(), colour);
                    form.Close();
                });
        }

        [Fact]
        public void DeletingACustomerRemovesItsFoldersAndGroups()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = ProgramTests.Start(ui);
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, "Europe", "France", "Acme"));
                    // Called with null sender and arguments, it acts on the selected node.
                    ui.Do(() => form.DeleteGroup_Click(null, null));
                    // The first message is the confirmation shown before anything is removed.
                    Assert.Contains("this change cannot be undone", ui.Messages[0]);
                    Assert.False(Directory.Exists(Folder(sample, "Europe", "France", "Acme")));
                    // Every group whose name contains the customer's name is gone, while the
                    // country's own groups stay.
                    Assert.DoesNotContain(Groups(sample), g => g.Contains("Acme"));
                    Assert.Contains("UP_Users_Europe_France", Groups(sample));
                    // Selection moves to the parent country, which is left with no child nodes.
                    Assert.Equal("France", form.TreeViewUP.SelectedNode.Text);
                    Assert.Empty(form.TreeViewUP.SelectedNode.Nodes);
                    form.Close();
                });
        }

        [Fact]
        public void GlobalSettingsAreSavedAndShownAgain()
        {
            using (new Sample())
                Ui.Run(ui =>
                {
                    // Nothing stored yet: the settings hold the defaults from the first read on.
                    var settings = new UserProvisioning.Model.Configuration().GlobalSettings;
                    Assert.Equal(new[] { 7, 0, 7, 0 }, new[] { settings.UserWarningDaysCount, settings.UserExiryDaysCount, settings.KeyWarningDaysCount, settings.KeyExiryDaysCount });
                    Assert.Equal(System.Drawing.Color.Orange.ToArgb(), settings.UserWarningColour.ToArgb());
                    Assert.Equal(System.Drawing.Color.Red.ToArgb(), settings.KeyExpiryColour.ToArgb());
                    UserProvision_UI form = ProgramTests.Start(ui);
                    ui.Do(() => form.Settings_Click(null, null), d =>
                    {
                        // The email server box starts at the loopback address when none is saved.
                        Assert.Equal("127.0.0.1", Ui.Field<TextBox>(d, "txtBox_EmailServer").Text);
                        Type(d, "txtBox_BccEmails", "audit@example.org");
                        Type(d, "txtBox_CompanyName", "New Hosting");
                        Ui.Field<NumericUpDown>(d, "num_KeyWarningDays").Value = 21;
                        // The public chat colour is read from the button's BackColor.
                        Ui.Field<Button>(d, "btn_PublicChatColour").BackColor = System.Drawing.Color.Purple;
                        Press(d, "btn_OK");
                    });
                    // Reopening shows the values saved by OK, and Cancel then leaves them as they
                    // are.
                    ui.Do(() => form.Settings_Click(null, null), d =>
                    {
                        Assert.Equal("audit@example.org", Ui.Field<TextBox>(d, "txtBox_BccEmails").Text);
                        Assert.Equal("New Hosting", Ui.Field<TextBox>(d, "txtBox_CompanyName").Text);
                        Assert.Equal(21, Ui.Field<NumericUpDown>(d, "num_KeyWarningDays").Value);
                        Assert.Equal(System.Drawing.Color.Purple.ToArgb(), Ui.Field<Button>(d, "btn_PublicChatColour").BackColor.ToArgb());
                        Press(d, "btn_Cancel");
                    });
                    // GetUserType reports the saved company name for root, so the user type
                    // follows this setting.
                    Assert.Equal("New Hosting", User_Query.UserQuery.GetUserType("root"));
                    form.Close();
                });
        }
    }
}
