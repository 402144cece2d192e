/*
 * Exercises the key and job handlers of the provisioning window on the sample's well. It covers
 * generating a subscriber logger key with or without an expiry and mailing it, and extending and
 * deleting keys with their .krl files. It also covers refusing to delete a key while its job runs,
 * saving job information into a logger header, starting and stopping the job, and launching the
 * product's tools with the well's folders. Keys come from the dialogs or from
 * Replication.CreateSubscriberLoggerKey. They are checked through generatedKeys_ListView, the well
 * folder, the SMTP listener and the sample's tools log, and private handlers are reached by name
 * through Ui.Call.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telrelor.Scada.Common;
using Telrelor.Scada.HostRequests;
using Telrelor.Scada.Replication;
using UserProvisioning.View;
using Xunit;

namespace Security.Tests
{
    /// <summary>Subscriber logger keys, job information and the product's tools, from the well.</summary>
    public class KeyTests
    {
        /// <summary>
        /// Tree path of the well node; WellFolder gives the matching folder, where LOGGED_DATA sits
        /// between the customer and the field.
        /// </summary>
        static readonly string[] Well = { "Europe", "France", "Acme", "North", "W1" };

        static void Press(Form dialog, string button) { Ui.Field<Button>(dialog, button).PerformClick(); }

        static ListViewItem[] Keys(UserProvision_UI form) { return form.generatedKeys_ListView.Items.Cast<ListViewItem>().ToArray(); }

        /// <summary>
        /// Sets both the focused item and the selection, so a handler reading either finds the key;
        /// Single throws if the key is missing or listed twice.
        /// </summary>
        static void Focus(UserProvision_UI form, string key)
        {
            ListViewItem item = Keys(form).Single(i => i.Text == key);
            form.generatedKeys_ListView.FocusedItem = item;
            item.Selected = true;
        }

        static string WellFolder(Sample sample) { return Path.Combine(sample.Root, "Europe", "France", "Acme", "LOGGED_DATA", "North", "W1"); }

        [Fact]
        public void GeneratedKeyIsListedAndMailedWithItsFile()
        {
            using (var sample = new Sample())
            using (var smtp = new SmtpListener())
                Ui.Run(ui =>
                {
                    // Mail goes to the local SMTP listener's port, and the BCC address set next
                    // must appear as a second recipient.
                    HostRequests.HostSetEmailServerSettings(0, smtp.Port, false, "", "");
                    HostRequests.HostSetBccEmails("audit@example.org");
                    UserProvision_UI form = ProgramTests.Start(ui);
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, Well));
                    DateTime expiry = DateTime.Today.AddDays(40).AddHours(12);
                    ui.Do(() => form.GenerateKey_Click(null, null), d =>
                    {
                        Ui.Field<CheckBox>(d, "chkbox_TimeLimit").Checked = true;
                        Ui.Field<DateTimePicker>(d, "dateTimePicker").Value = expiry;
                        Ui.Field<CheckBox>(d, "chkBoxSendEmail").Checked = true;
                        Ui.Field<TextBox>(d, "txtBoxEmailAddress").Text = "bob@example.org";
                        Press(d, "btnGenerateKey");
                        Press(d, "btnOK");
                    });
                    ListViewItem key = Keys(form).Single();
                    // The list shows the expiry as day/month/year without zero padding, with day
                    // and month from the UTC time, e.g. day 9 and month 3 give 9/3/ followed by
                    // the year.
                    Assert.Equal(expiry.ToUniversalTime().Day + "/" + expiry.ToUniversalTime().Month + "/" + expiry.Year, key.SubItems[1].Text);
                    Assert.True(File.Exists(Path.Combine(WellFolder(sample), key.Text + ".krl")));

                    // One message carries both recipients, the product's subject and the key file
                    // name.
                    string mail = smtp.Messages.Single();
                    Assert.Contains("RCPT TO:<bob@example.org>", mail);
                    Assert.Contains("RCPT TO:<audit@example.org>", mail);
                    Assert.Contains("Sample Replication - Generated Key File", mail);
                    Assert.Contains(key.Text + ".krl", mail);

                    ui.Do(() => form.GenerateKey_Click(null, null), d =>
                    {
                        // OK stays disabled until a key has been generated in this dialog.
                        Assert.False(Ui.Field<Button>(d, "btnOK").Enabled);
                        Press(d, "btnGenerateKey");
                        Press(d, "btnOK");
                    });
                    Assert.Equal(2, Keys(form).Length);
                    // A key made without a time limit has only its name column.
                    Assert.Single(Keys(form)[1].SubItems);
                    ui.Do(() => form.ViewKeys_Click(null, null), d =>
                    {
                        // The separate key view lists the same keys with the same columns.
                        Assert.Single(Ui.Field<ListView>(d, "generatedKeys_ListView").Items[1].SubItems);
                        d.Close();
                    });
                    form.Close();
                });
        }

        [Fact]
        public void KeyIsExtendedThenDeletedWithItsFile()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    var soon = new Common.SYSTEMTIME(DateTime.Now.AddDays(3));
                    string key = Replication.CreateSubscriberLoggerKey(".", WellFolder(sample), "", true, ref soon);
                    UserProvision_UI form = ProgramTests.Start(ui);
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, Well));
                    // Three days left is within the default seven days' warning.
                    Assert.Equal(System.Drawing.Color.Orange.ToArgb(), Keys(form).Single().ForeColor.ToArgb());

                    Focus(form, key);
                    // ExtendKey_Click acts on the focused key and writes the new expiry into its
                    // .krl file as well as into the list.
                    ui.Do(() => Ui.Call(form, "ExtendKey_Click"), d =>
                    {
                        Ui.Field<DateTimePicker>(d, "dateTimePicker").Value = new DateTime(2033, 5, 6, 10, 0, 0);
                        Press(d, "btnOK");
                    });
                    Assert.EndsWith("/2033", Keys(form).Single().SubItems[1].Text);
                    Assert.Contains("Expiry=2033", File.ReadAllText(Path.Combine(WellFolder(sample), key + ".krl")));
                    // Once the expiry is far away, the warning colour is cleared.
                    Assert.NotEqual(System.Drawing.Color.Orange.ToArgb(), Keys(form).Single().ForeColor.ToArgb());

                    Focus(form, key);
                    // The delete confirmation names the key, and confirming removes both the list
                    // entry and its file.
                    ui.Do(() => Ui.Call(form, "DeleteKey_Click"));
                    Assert.Contains("Are you sure you wish to delete " + key, ui.Messages.Last());
                    Assert.Empty(Keys(form));
                    Assert.False(File.Exists(Path.Combine(WellFolder(sample), key + ".krl")));
                    form.Close();
                });
        }

        [Fact]
        public void KeyOfARunningJobStaysForACustomerAdministrator()
        {
            using (var sample = new Sample())
            {
                // Root is set up through Sample.Member with the general and the customer's
                // administrator groups, the case the test name describes.
                sample.Member("root", "UP_Administrators", false);
                sample.Member("root", "UP_Administrators_Europe_France_Acme", true);
                var never = new Common.SYSTEMTIME(DateTime.Now);
                string key = Replication.CreateSubscriberLoggerKey(".", WellFolder(sample), "", false, ref never);
                Ui.Run(ui =>
                {
                    UserProvision_UI form = ProgramTests.Start(ui);
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, Well));
                    // Starting the job makes the delete below meet the running-job refusal.
                    ui.Do(() => Ui.Call(form, "Start_Click"));
                    Focus(form, key);
                    ui.Do(() => Ui.Call(form, "DeleteKey_Click"));
                    Assert.Contains("job is still active", ui.Messages.Last());
                    // The key stays listed after the refusal.
                    Assert.Equal(key, Keys(form).Single().Text);
                    form.Close();
                });
            }
        }

        [Fact]
        public void JobInformationIsSavedIntoTheHeaderAndTheJobStartsAndStops()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    UserProvision_UI form = ProgramTests.Start(ui);
                    TreeNode well = ProgramTests.Node(form, Well);
                    ui.Do(() => form.TreeViewUP.SelectedNode = well);
                    ui.Do(() => Ui.Call(form, "EnterJobInfo_Click"), jobForm =>
                    {
                        // The job form's text boxes follow its labels in order, so index 0 is the
                        // job number and index 2 the engineer; the client box is left empty.
                        TextBox[] boxes = Ui.AllControls(jobForm).OfType<TextBox>().ToArray();
                        Assert.Equal(new[] { "Job Number", "Client", "Engineer" }, Ui.AllControls(jobForm).OfType<Label>().Select(l => l.Text));
                        boxes[0].Text = "J-17";
                        boxes[2].Text = "Ann";
                        jobForm.AcceptButton.PerformClick();
                    });
                    // The job information is kept as a JOB INFO logger under the well's
                    // LOGGED_DATA folder.
                    string jobInfo = Path.Combine(WellFolder(sample), "LOGGED_DATA", "JOB INFO");
                    Assert.True(Directory.Exists(jobInfo));
                    int live = 0;
                    var updated = new Common.SYSTEMTIME(DateTime.Now);
                    // The header holds one Label:value line per field with CRLF endings, an empty
                    // value kept as "Client:", and live comes back as 1.
                    Assert.Equal("Job Number:J-17\r\nClient:\r\nEngineer:Ann\r\n", Replication.GetReplicationLoggerHeader(".", jobInfo, "", ref live, ref updated));
                    Assert.Equal(1, live);

                    // Stop and Start change the logger status that GetReplicationLoggerStatus
                    // reads.
                    ui.Do(() => Ui.Call(form, "Stop_Click"));
                    bool running = true;
                    Replication.GetReplicationLoggerStatus(".", jobInfo, "", ref running);
                    Assert.False(running);
                    ui.Do(() => Ui.Call(form, "Start_Click"));
                    Replication.GetReplicationLoggerStatus(".", jobInfo, "", ref running);
                    Assert.True(running);

                    // The node is fetched again, and the hover handler is called directly with it.
                    well = ProgramTests.Node(form, Well);
                    Ui.Call(form, "TreeViewUP_NodeMouseHover", form.TreeViewUP, new TreeNodeMouseHoverEventArgs(well));
                    // Hovering a well shows its job header as the tooltip and turns on node
                    // tooltips for the tree.
                    Assert.Equal("Job Number:J-17\r\nClient:\r\nEngineer:Ann\r\n", well.ToolTipText);
                    Assert.True(form.TreeViewUP.ShowNodeToolTips);
                    form.Close();
                });
        }

        [Fact]
        public void ToolsStartWithTheNodeFolder()
        {
            using (var sample = new Sample())
                Ui.Run(ui =>
                {
                    var never = new Common.SYSTEMTIME(DateTime.Now);
                    string key = Replication.CreateSubscriberLoggerKey(".", WellFolder(sample), "", false, ref never);
                    UserProvision_UI form = ProgramTests.Start(ui);
                    ui.Do(() => form.TreeViewUP.SelectedNode = ProgramTests.Node(form, Well));
                    // The tool handlers read the menu item's text; TRENDS names the logger folder
                    // that the monitor and configure tools use.
                    ui.Do(() => Ui.Call(form, "Monitor_Click", new ToolStripMenuItem("TRENDS")));
                    ui.Do(() => Ui.Call(form, "Trend_Click", new ToolStripMenuItem("Trend")));
                    ui.Do(() => Ui.Call(form, "Configure_Click", new ToolStripMenuItem("TRENDS")));
                    string folder = WellFolder(sample);
                    // ToolsLog is given the expected command line and must return text containing
                    // it: the monitor gets the logger folder, the trend tool the well's
                    // LOGGED_DATA, and the configure tool the key's logger number.
                    Assert.Contains("cfmon_nt.exe start.orm /S " + Path.Combine(folder, "LOGGED_DATA", "TRENDS"), sample.ToolsLog("cfmon_nt.exe start.orm /S " + Path.Combine(folder, "LOGGED_DATA", "TRENDS")));
                    Assert.Contains("trend_nt.exe start.ort /S " + folder + "\\LOGGED_DATA", sample.ToolsLog("trend_nt.exe start.ort /S " + folder + "\\LOGGED_DATA"));
                    Assert.Contains("resub_cf.exe " + Replication.GetLoggerNumber(".", key) + "/S.", sample.ToolsLog("resub_cf.exe " + Replication.GetLoggerNumber(".", key) + "/S."));
                    form.Close();
                });
        }
    }
}
