/*
 * Lists the subscriber logger keys that the replication server returns for the configured server
 * and selectedKeyPath, and lets the user extend or delete the focused key from a right-click menu.
 * The caller must set config, selectedKeyPath, node and globalAdmin before showing the form,
 * because the Load handler and both menu handlers read them. populateGeneratedKeysList rebuilds
 * the whole list one key per server call. Each action that changes a key refills the list
 * afterwards.
 */
using System;
using Telrelor.Scada.LoggerRequests;
using Telrelor.Scada.Common;
using Telrelor.Scada.Replication;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using User_Query;
using UserProvisioning.Model;
using System.Xml.Linq;

namespace UserProvisioning.View
{
	/// <summary>
	/// Modal dialog whose OK button closes it with DialogResult.OK; key changes go straight to the
	/// server, so closing has nothing left to save.
	/// </summary>
	public class dialog_GeneratedKeys : System.Windows.Forms.Form
    {
        private string _selectedKeyPath;
        private string _expiryDate;
        private Configuration _config;
        /// <summary>
        /// Used only to turn a key name into the folder part of the administrators group path when
        /// a key's .krl file is deleted.
        /// </summary>
        private Nodes _node;
        
        /// <summary>
        /// Gates the forced delete of a key that the server reports with result 0; without it the
        /// user only gets a warning.
        /// </summary>
        private bool _globalAdmin;

        #region Properties




        public string expiryDate
        {
            get
            {
                return _expiryDate;
            }

            set
            {
                _expiryDate = value;
            }
        }



        public Configuration config
        {
            get
            {
                return _config;
            }

            set
            {
                _config = value;
            }
        }

        public Nodes node
        {
            get
            {
                return _node;
            }

            set
            {
                _node = value;
            }
        }



        public string selectedKeyPath
        {
            get
            {
                return _selectedKeyPath;
            }

            set
            {
                _selectedKeyPath = value;
            }
        }


        public bool globalAdmin
        {
            get
            {
                return _globalAdmin;
            }

            set
            {
                _globalAdmin = value;
            }
        }

        #endregion

        private System.ComponentModel.IContainer components;

		public System.Windows.Forms.ListView generatedKeys_ListView;
		private System.Windows.Forms.ColumnHeader GeneratedKeys;
        private System.Windows.Forms.ColumnHeader ExpiryDate;
        
        private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ContextMenuStrip generatedKeys_ContextMenu;
        /// <summary>
        /// This field holds the "Extend Key" entry and is wired to extendKey_Click;
        /// deleteKeyToolStripMenuItem1 holds "Delete Key".
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem deleteKeyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteKeyToolStripMenuItem1;
        private Button btn_OK;


        #region Constructor

        public dialog_GeneratedKeys()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        #endregion

		#region Methods

        private void dialog_GeneratedKeys_Load(object sender, System.EventArgs e)
        {
            populateGeneratedKeysList();
        }

        /// <summary>
        /// Public so that other code can refresh the list; it needs config and selectedKeyPath set
        /// first.
        /// </summary>
        public void populateGeneratedKeysList()
        {
            //	populate ListView with generated keys
            string keyName = "";
            // These are ref outputs that each server call overwrites; they start with placeholder
            // values because a ref argument must be assigned first.
            int keyStatus = 0;
            int isDerived = 0;
            Common.SYSTEMTIME expiryTime = new Common.SYSTEMTIME(DateTime.Now);

            // Clearing first keeps rows from being duplicated when the method runs again after an
            // extend or delete.
            generatedKeys_ListView.Items.Clear();
            generatedKeys_ListView.BeginUpdate();

            // Paging loop: the empty name asks for the first key, and each later call passes the
            // name just returned to get the next one. A null name ends the loop, and no row is
            // added for it.
            while (keyName != null)
            {
                System.Windows.Forms.ListViewItem itemCollection = new System.Windows.Forms.ListViewItem();

                // keyStatus, expiryTime and isDerived describe only the key returned by this call.
                keyName = Replication.GetNextSubscriberLoggerKey(config.ServerName, selectedKeyPath, "", keyName, ref keyStatus, ref expiryTime, ref isDerived);
                itemCollection.Text = keyName;
                if (keyName != null)
                {
                    // A key without expiry (flag 0) gets no expiry subitem and no colour. That is
                    // why extendKey_Click can find SubItems[1] missing.
                    if (keyStatus!= 0)
                    {
                        // Shown as day/month/year without zero padding, for example "5/3/2025";
                        // extendKey_Click reads this text back as the expiry date it passes to the
                        // extend dialog.
                        itemCollection.SubItems.Add(expiryTime.Day.ToString() + "/" + expiryTime.Month.ToString() + "/" + expiryTime.Year.ToString());
                        DateTime expiryDate = new DateTime(expiryTime.Year, expiryTime.Month, expiryTime.Day, expiryTime.Hour, expiryTime.Minute, expiryTime.Second);
                        // Negative when the key has already expired; TotalDays keeps the fraction,
                        // so an expiry 12 hours away gives 0.5.
                        TimeSpan days = expiryDate.Subtract(DateTime.Now);

                        // Saved settings are reloaded for every key with an expiry, so threshold
                        // or colour changes made elsewhere apply on the next refresh.
                        config.GlobalSettings.GetSavedSettings();

                        // Example: with the expiry threshold at 0, a key that expired 2 days ago
                        // (-2) gets the expiry colour.
                        if (days.TotalDays <= config.GlobalSettings.KeyExiryDaysCount)
                        {
                            itemCollection.ForeColor = config.GlobalSettings.KeyExpiryColour;
                        }

                        // Runs after the expiry check, so it overrides it: with a warning
                        // threshold of 7, a key 3 days from expiry gets the warning colour even if
                        // 3 is also within the expiry threshold. An expired key fails the > 0 test
                        // and keeps the expiry colour.
                        if (days.TotalDays > 0 && days.TotalDays <= config.GlobalSettings.KeyWarningDaysCount)
                        {
                            itemCollection.ForeColor = config.GlobalSettings.KeyWarningColour;
                        }
                    }
                    
                    // A keyStatus of -1 takes image 9 whatever isDerived says. Otherwise isDerived
                    // chooses between images 7 and 8.
                    if (isDerived == 0 && keyStatus != -1)
                    {
                        itemCollection.ImageIndex = 7;
                    }
                    else if (isDerived != 0 && keyStatus != -1)
                    {
                        itemCollection.ImageIndex = 8;
                    }
                    else if (keyStatus == -1)
                    {
                        itemCollection.ImageIndex = 9;
                    }
                    generatedKeys_ListView.Items.Add(itemCollection);
                }
            }

            generatedKeys_ListView.EndUpdate();
            generatedKeys_ListView.Refresh();
        }

		#endregion

        #region Events

        private void generatedKeys_ListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The menu opens only when a row is selected, because both menu actions act on the
            // focused row.
            if ((e.Button == System.Windows.Forms.MouseButtons.Right) & (generatedKeys_ListView.SelectedItems.Count > 0))
            {
                generatedKeys_ContextMenu.Show(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y);
            }
        }

        private void deleteKey_Click(object sender, System.EventArgs e)
        {
            // Uses FocusedItem, so it assumes a focused row exists, as the context menu's
            // selection check implies.
            string keyName = generatedKeys_ListView.FocusedItem.Text.ToString();

            if (MessageBox.Show("Are you sure you wish to delete " + keyName + " key?", config.ReplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    // The return code chooses the follow-up step. Codes other than 1, 0 and -1 do
                    // nothing and leave the list as it is.
                    int result = Replication.DeleteSubscriberLoggerKey(config.ServerName, keyName);

                    switch (result)
                    {
                        case 1:     //  success - key is a derived key
                            // Removes the key's .krl file from the folder of the
                            // UP_Administrators_ group that node maps the key name to, then
                            // refreshes the list.
                            File.Delete(Utils.GetPathFromGroupName("UP_Administrators_" + node.GetPathFromKeyName(keyName)) + "\\" + keyName + ".krl");
                            populateGeneratedKeysList();
                            break;

                        case 0:     //  expired key
                            // Only a global admin may force removal. Non-admins get a warning and
                            // the key stays.
                            if (globalAdmin == true)
                            {
                                Common.SYSTEMTIME st = new Common.SYSTEMTIME(System.DateTime.Now);

                                //extend logger key to prevent errors trying to update expired logger keys
                                Replication.ExtendSubscriberLoggerKey(config.ServerName, keyName, ref st);

                                //disable loggers
                                LoggerRequests.DisableLogger(config.ServerName, keyName + "_Slow_Log");
                                // Both of the key's loggers (the _Slow_Log and _Fast_Log names)
                                // are disabled before the second delete attempt; that call's
                                // return value is not checked.
                                LoggerRequests.DisableLogger(config.ServerName, keyName + "_Fast_Log");

                                Replication.DeleteSubscriberLoggerKey(config.ServerName, keyName);
                                File.Delete(Utils.GetPathFromGroupName("UP_Administrators_" + node.GetPathFromKeyName(keyName)) + "\\" + keyName + ".krl");
                                populateGeneratedKeysList();
                            }
                            else
                            {
                                MessageBox.Show("Unable to delete key - job is still active.", config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }

                            break;

                        case -1:     //  some other error - handle by reporting an error message
                            MessageBox.Show("Unable to delete key: " + keyName, config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                    }

                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
                catch (SystemException)
                {
                    // The cursor reset above is skipped when an exception is thrown, so only this
                    // message is shown.
                    MessageBox.Show("Error trying to delete key: " + keyName, config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }


        private void extendKey_Click(object sender, System.EventArgs e)
        {
            string expiryDate;

            try
            {
                // A key without an expiry has no SubItems[1]. Indexing it throws, and the catch
                // below turns that into an empty expiry date.
                expiryDate = generatedKeys_ListView.FocusedItem.SubItems[1].Text;
            }
            catch (ArgumentOutOfRangeException)
            {
                expiryDate = "";
            }


            using (dialog_ExtendKeyGen Form = new dialog_ExtendKeyGen())
            {
                
                Form.StartPosition = FormStartPosition.CenterParent;

                Form.config = config;
                // The child dialog's selectedKeyPath gets the trimmed key name of the focused row,
                // not this dialog's selectedKeyPath.
                Form.selectedKeyPath = generatedKeys_ListView.FocusedItem.Text.Trim();
                Form.expiryDate = expiryDate;
                Form.node = node;

                // The list is refilled only on OK; a cancelled extend leaves the rows as they
                // were.
                if (Form.ShowDialog() == DialogResult.OK)
                {
                    populateGeneratedKeysList();
                }

            }

        }
   
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // components owns the image list and the context menu, so disposing it releases them
            // with the form.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dialog_GeneratedKeys));
            this.generatedKeys_ListView = new System.Windows.Forms.ListView();
            this.GeneratedKeys = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.ExpiryDate = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.generatedKeys_ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteKeyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_OK = new System.Windows.Forms.Button();
            this.generatedKeys_ContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // generatedKeys_ListView
            // 
            this.generatedKeys_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.GeneratedKeys,
            this.ExpiryDate});
            this.generatedKeys_ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.generatedKeys_ListView.ImeMode = System.Windows.Forms.ImeMode.On;
            this.generatedKeys_ListView.Location = new System.Drawing.Point(11, 18);
            this.generatedKeys_ListView.MultiSelect = false;
            this.generatedKeys_ListView.Name = "generatedKeys_ListView";
            this.generatedKeys_ListView.Size = new System.Drawing.Size(400, 306);
            this.generatedKeys_ListView.TabIndex = 0;
            this.generatedKeys_ListView.UseCompatibleStateImageBehavior = false;
            this.generatedKeys_ListView.View = System.Windows.Forms.View.Details;
            this.generatedKeys_ListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.generatedKeys_ListView_MouseUp);
            // 
            // GeneratedKeys
            // 
            this.GeneratedKeys.Text = "Generated Keys";
            this.GeneratedKeys.Width = 249;
            // 
            // ExpiryDate
            // 
            this.ExpiryDate.Text = "Expiry Date";
            this.ExpiryDate.Width = 145;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "1_031.png");
            this.imageList.Images.SetKeyName(1, "1_034.png");
            // 
            // generatedKeys_ContextMenu
            // 
            this.generatedKeys_ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteKeyToolStripMenuItem,
            this.deleteKeyToolStripMenuItem1});
            this.generatedKeys_ContextMenu.Name = "generatedKeys_ContextMenu";
            this.generatedKeys_ContextMenu.Size = new System.Drawing.Size(132, 48);
            // 
            // deleteKeyToolStripMenuItem
            // 
            this.deleteKeyToolStripMenuItem.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.deleteKeyToolStripMenuItem.Name = "deleteKeyToolStripMenuItem";
            this.deleteKeyToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.deleteKeyToolStripMenuItem.Text = "Extend Key";
            this.deleteKeyToolStripMenuItem.Click += new System.EventHandler(this.extendKey_Click);
            // 
            // deleteKeyToolStripMenuItem1
            // 
            this.deleteKeyToolStripMenuItem1.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.deleteKeyToolStripMenuItem1.Name = "deleteKeyToolStripMenuItem1";
            this.deleteKeyToolStripMenuItem1.Size = new System.Drawing.Size(131, 22);
            this.deleteKeyToolStripMenuItem1.Text = "Delete Key";
            this.deleteKeyToolStripMenuItem1.Click += new System.EventHandler(this.deleteKey_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(328, 331);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(86, 25);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // dialog_GeneratedKeys
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 367);
            this.Controls.Add(this.generatedKeys_ListView);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dialog_GeneratedKeys";
            this.Text = "Generated Keys";
            this.Load += new System.EventHandler(this.dialog_GeneratedKeys_Load);
            this.generatedKeys_ContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

            }
        #endregion

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult lets a caller that used ShowDialog see OK as the result.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
