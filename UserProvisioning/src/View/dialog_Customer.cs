/*
 * Collects a customer's name, coordinates, user limit, chat logo and chat colours, either to
 * create a customer or to edit one. The caller sets groupInfo, config, node, regionName,
 * countryName and isCustomerEdit before showing the form, because the Load handler reads them at
 * once. In edit mode, Load also fetches the stored logo path and chat colours through
 * CustomerRequests, keyed by groupInfo.NodePath. Create or Save writes the control values back
 * into groupInfo and saves through GroupFunctions.SaveGroup. Only when that returns 0 does it copy
 * the logo and store the colours, and the return code then picks the DialogResult.
 */
using Telrelor.Scada.CustomerRequests;
using System;
using System.Drawing;
using System.Windows.Forms;
using UserProvisioning.Model;
using System.IO;

namespace UserProvisioning.View
{
    public partial class dialog_Customer : Form
    {
        /// <summary>
        /// Shared with the caller: btn_Create_Click overwrites its fields in place, so the caller
        /// sees the edited values after the dialog closes.
        /// </summary>
        private Group _groupInfo;
        private Configuration _config;
        private Nodes _node;
        /// <summary>
        /// In edit mode, Load rebuilds this and btn_Create_Click uses it as the new NodePath; in
        /// create mode that NodePath is replaced from the combo box texts.
        /// </summary>
        private string _logicalPath = "";
        private string _regionName = "";
        private string _countryName = "";
        private bool _isCustomerEdit;

        /// <summary>
        /// Only the designer layout is built here; the properties below must be set before the form
        /// loads, since dialog_Customer_Load dereferences groupInfo with no null check.
        /// </summary>
        public dialog_Customer()
        {
            InitializeComponent();
        }

        #region properties

        public bool isCustomerEdit
        {
            get { return _isCustomerEdit; }
            set { _isCustomerEdit = value; }
        }

        public Group groupInfo
        {
            get { return _groupInfo; }
            set { _groupInfo = value; }
        }

        public Configuration config
        {
            get { return _config; }
            set { _config = value; }
        }
      
        public string logicalPath
        {
            get { return _logicalPath; }
            set { _logicalPath = value; }
        }

        public string regionName
        {
            get { return _regionName; }
            set { _regionName = value; }
        }

        public string countryName
        {
            get { return _countryName; }
            set { _countryName = value; }
        }

        public Nodes node
        {
            get { return _node; }
            set { _node = value; }
        }

        #endregion

        #region control events

        private void dialog_Customer_Load(object sender, EventArgs e)
        {
            // The region and country boxes are emptied and disabled, so they only show the names
            // passed in rather than offering a choice.
            comboBox_Region.Items.Clear();

            txtBox_Longitude.Text = groupInfo.Longitude;
            txtBox_Latitude.Text = groupInfo.Latitude;
            comboBox_Region.Text = regionName;
            comboBox_Region.Enabled = false;

            comboBox_Country.Items.Clear();
            comboBox_Country.Text = countryName;
            comboBox_Country.Enabled=false;
            
            if (isCustomerEdit)//edit screen
            {
                // An empty UserLimit means no limit, matching the empty string that
                // btn_Create_Click stores when the box is unchecked.
                if (!string.IsNullOrEmpty(groupInfo.UserLimit))
                {
                    chkBox_SetLimit.Checked = true;
                    txtBox_UserLimit.Text = groupInfo.UserLimit;
                }
                else
                {
                    chkBox_SetLimit.Checked = false;
                    txtBox_UserLimit.Enabled = false;
                }

                string strChatLogoDir = "";
                CustomerRequests.CustomerGetCompanyLogoDirectory(groupInfo.NodePath, ref strChatLogoDir);
                textBoxChatLogo.Text = strChatLogoDir;

                int nChatColour = 0;
                CustomerRequests.CustomerGetCompanyPrivateChatColour(groupInfo.NodePath, ref nChatColour);

                // A stored value of 0 is taken as unset and falls back to the default colour, so a
                // colour whose ARGB value is 0 can't be kept.
                if (nChatColour != 0)
                    textBoxCustomerPrivateChatColour.BackColor = Color.FromArgb(nChatColour);
                else
                    textBoxCustomerPrivateChatColour.BackColor = Color.Green;

                int nChatPublicColour = 0;
                CustomerRequests.CustomerGetCompanyPublicChatColour(groupInfo.NodePath, ref nChatPublicColour);

                // ToArgb at save time includes the alpha byte, so Green is stored as -16744448
                // (0xFF008000), which is nonzero and comes back unchanged here.
                if (nChatPublicColour != 0)
                    textBoxCustomerPublicChatColour.BackColor = Color.FromArgb(nChatPublicColour);
                else
                    textBoxCustomerPublicChatColour.BackColor = Color.Red;

                txtBox_Customer.Text = groupInfo.NodeName;
                this.Text = "Edit " + groupInfo.NodeName;

                btn_Create.Text = "Save";
                chkBox_CopyFiles.Visible = false;
                // For example, region "EU", country "France" and name "Acme" give
                // "EU_France_Acme".
                logicalPath = regionName + "_" + countryName + "_" + groupInfo.NodeName;
            }
            else//create screen
            {
                // The public colour is not set in create mode, so it keeps the designer's red;
                // private is forced to Green over the designer's (0,192,0).
                textBoxChatLogo.Text = "";
                textBoxCustomerPrivateChatColour.BackColor = Color.Green;

                chkBox_SetLimit.Checked = false;
                txtBox_UserLimit.Enabled = false;
            }           
        }
    
        private void btn_Create_Click(object sender, EventArgs e)
        {
            
            if (string.IsNullOrWhiteSpace(txtBox_Customer.Text))
            {
                MessageBox.Show("Please enter a customer name.", config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // None keeps the dialog open; btn_Create has no DialogResult of its own, which
                // would close it on some runtimes whatever is set here.
                this.DialogResult = DialogResult.None;
                return;
            }
            // Checked before anything is saved, so the dialog can stay open for a new file.
            if (!string.IsNullOrWhiteSpace(textBoxChatLogo.Text) && !new System.IO.FileInfo(textBoxChatLogo.Text).Exists)
            {
                MessageBox.Show("Selected customer company logo file does not exist - please select a new file.", config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
                return;
            }
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Keep the path as it was before groupInfo.NodePath is overwritten below. The logo and
            // chat colours are stored against this path, not the logical one. It is put back when
            // the dialog stays open, so that a retry starts from the same path.
            string strPath = groupInfo.NodePath;
            string strOriginalPath = groupInfo.NodePath;

            groupInfo.Latitude = txtBox_Latitude.Text;
            groupInfo.Longitude = txtBox_Longitude.Text;
            groupInfo.NodeName = this.txtBox_Customer.Text;
            groupInfo.NodePath = logicalPath;
            // Read back from the disabled combo box, which still shows the name Load put there.
            countryName = comboBox_Country.Text;
            if (chkBox_SetLimit.Checked)
            {
                groupInfo.UserLimit = this.txtBox_UserLimit.Text;
            }
            else 
            { 
                groupInfo.UserLimit = "";
            }
            groupInfo.CopyFiles = this.chkBox_CopyFiles.Checked;

            if (!isCustomerEdit)
            {
                // A new customer's folder is one level below the incoming NodePath: for example
                // "A\B" with name "Acme" gives "A\B\Acme", and the logo and colours are stored
                // there.
                strPath = strPath + "\\" + txtBox_Customer.Text;
                // This replaces the logicalPath assigned a few lines up; in create mode the
                // logical path always comes from the current combo texts.
                groupInfo.NodePath = comboBox_Region.Text + "_" + comboBox_Country.Text + "_" + txtBox_Customer.Text;
            }
            // The "Customer" argument and the edit flag are passed through; the return code
            // decides both the logo and colour writes and how the dialog ends.
            int rc = GroupFunctions.SaveGroup(config, groupInfo, "Customer", isCustomerEdit);
            // The logo and the colours are stored only for a saved customer.
            if (rc == 0 && !string.IsNullOrWhiteSpace(textBoxChatLogo.Text))
            {
                var oFI = new System.IO.FileInfo(textBoxChatLogo.Text);
                // An IOException here skips the rest of the logo step and is reported, but the
                // colour writes below still run.
                try
                {
                    if (oFI.Exists)
                    {
                        // For example, strPath "A\B\Acme" and a chosen file "C:\img\logo.png" give
                        // "A\B\Acme\chatLogo.png"; the original extension is kept.
                        string strNewLogoPath = strPath + "\\chatLogo" + oFI.Extension;
                        // Skip the copy when the chosen file is already the target, compared as
                        // full paths, since the stored logo path is the target as written here.
                        // File.Copy without overwrite throws if the target exists, hence the
                        // delete first.
                        System.IO.FileInfo oNFI = new System.IO.FileInfo(strNewLogoPath);
                        if (oFI.FullName != oNFI.FullName)
                        {
                            if (oNFI.Exists)
                                oNFI.Delete();
                            System.IO.File.Copy(oFI.FullName, strNewLogoPath);
                            // The text box is pointed at the stored copy, so a later save compares
                            // equal to the target and skips the copy.
                            textBoxChatLogo.Text = strNewLogoPath;
                            CustomerRequests.CustomerSetCompanyLogoDirectory(strPath, textBoxChatLogo.Text);
                        }
                    }
                }
                catch (System.IO.IOException ex)
                {
                    MessageBox.Show("The customer company logo could not be stored. " + ex.Message, config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            if (rc == 0)
            {
                // Colours are written on every successful save, even when they are unchanged, and
                // they go to strPath, not to the logical path.
                CustomerRequests.CustomerSetCompanyPrivateChatColour(strPath, textBoxCustomerPrivateChatColour.BackColor.ToArgb());
                CustomerRequests.CustomerSetCompanyPublicChatColour(strPath, textBoxCustomerPublicChatColour.BackColor.ToArgb());
            }

            // Any rc other than 0, -1 or -2 leaves the dialog open.
            if (rc == 0)
            {
                this.DialogResult = DialogResult.OK;
            }
            else if (rc == -1)
            {
                this.DialogResult = DialogResult.None;
                groupInfo.NodePath = strOriginalPath;
            }
            else if (rc == -2)
            {
                this.DialogResult = DialogResult.Abort; //db exception
            }
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            
        }

        /// <summary>
        /// The button's DialogResult is already Cancel in the designer; setting it and calling
        /// Close makes this path explicit.
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close(); 
        }

        /// <summary>
        /// node must be set before this fires; assigning DataSource replaces any items the combo
        /// box held.
        /// </summary>
        private void comboBox_Region_SelectedIndexChanged(object sender, EventArgs e)
        {
            string[] countryList = node.GetCountryList(comboBox_Region.Text);

            // With no countries, the rest of the inputs are disabled so that no customer can be
            // entered under that region.
            if (countryList == null || countryList.Length < 1) //no countries exist
            {
                comboBox_Country.Text = "";
                displayEnable(false);
            }
            else
            {
                comboBox_Country.DataSource = countryList;
                displayEnable(true);
            }
        }

        private void chkBox_SetLimit_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBox_SetLimit.Checked == true)
                txtBox_UserLimit.Enabled = true;
            else
                txtBox_UserLimit.Enabled = false;
        }

        /// <summary>
        /// All five controls get the same state, so enabling them turns the user limit box on
        /// whatever chkBox_SetLimit shows.
        /// </summary>
        private void displayEnable(bool bEnable)
        {
            comboBox_Country.Enabled = bEnable;
            txtBox_Customer.Enabled = bEnable;
            txtBox_UserLimit.Enabled = bEnable;
            chkBox_CopyFiles.Enabled = bEnable;
            chkBox_SetLimit.Enabled = bEnable;
        }

        /// <summary>
        /// Shared by the latitude and longitude boxes; the cancel args are passed on, so any
        /// refusal to leave the box comes from the helper.
        /// </summary>
        private void TextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Validation.ValidateNullTextbox(sender, e, config);
        }

        /// <summary>
        /// Cancelling keeps focus in the box; since buttons validate the focused control first, a
        /// bad name also stops the Create click from running.
        /// </summary>
        private void txtBox_Customer_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!Validation.ValidateGroupNameText(txtBox_Customer.Text))
            {
                MessageBox.Show("Please enter a valid details - name cannot contain \\//”[]:|<>+=;,?*@_", config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Attached to both coordinate boxes; the key args go to the helper so it can filter
        /// keystrokes.
        /// </summary>
        private void Validate_Coordinates_KeyPress(object sender, KeyPressEventArgs e)
        {
            Validation.ValidateCoordinates(sender, e);
        }

        private void Validate_UserLimit_KeyPress(object sender, KeyPressEventArgs e)
        {
            Validation.ValidateUserLimit(sender, e);
        }
        #endregion

        /// <summary>
        /// colorDialog is shared by both colour buttons, so it is reseeded with this box's current
        /// colour each time; Cancel leaves the colour as it was.
        /// </summary>
        private void buttonCustomerPrivateChatColour_Click(object sender, EventArgs e)
        {
            colorDialog.AllowFullOpen = true;
            colorDialog.Color = textBoxCustomerPrivateChatColour.BackColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
                textBoxCustomerPrivateChatColour.BackColor = colorDialog.Color;
        }

        private void buttonChatBrowseDir_Click(object sender, EventArgs e)
        {
            // The file dialog is disposed when the method returns.
            using var oFD = new OpenFileDialog();

            // The start folder is C:\ unless the text box already names an existing file, in which
            // case its folder is used.
            oFD.InitialDirectory = @"c:\";  

            string strLogoDir = textBoxChatLogo.Text;
            if (!string.IsNullOrWhiteSpace(strLogoDir))
            {
                var oFI = new FileInfo(strLogoDir);
                
                if (oFI.Exists)
                {
                    oFD.InitialDirectory = oFI.DirectoryName;
                }
            }
            
            if (oFD.ShowDialog() == DialogResult.OK)
            {
                textBoxChatLogo.Text = oFD.FileName;
            }
        }

        private void buttonCustomerPublicChatColour_Click(object sender, EventArgs e)
        {
            colorDialog.AllowFullOpen = true;
            colorDialog.Color = textBoxCustomerPublicChatColour.BackColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
                textBoxCustomerPublicChatColour.BackColor = colorDialog.Color;
        }

        /// <summary>
        /// Only the two swatches change; nothing is stored until Create or Save succeeds.
        /// </summary>
        private void buttonColourDefaults_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to reset the Chat Colour defaults?\r\n", config.ReplicationName,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK)
            {
                // One specific ReplicationName gets its own palette, public (187,195,200) and
                // private (0,167,157); any other name gets Red and Green.
                if (config.ReplicationName.Equals("Data To Desk"))
                    textBoxCustomerPublicChatColour.BackColor = Color.FromArgb(187, 195, 200);
                else
                    textBoxCustomerPublicChatColour.BackColor = Color.Red;
                if (config.ReplicationName.Equals("Data To Desk"))
                    textBoxCustomerPrivateChatColour.BackColor = Color.FromArgb(0, 167, 157);
                else
                    textBoxCustomerPrivateChatColour.BackColor = Color.Green;
                // None keeps the dialog open on both answers; the button has no DialogResult of
                // its own.
                this.DialogResult = DialogResult.None;
            }
            else
                this.DialogResult = DialogResult.None;
        }
    }
}
