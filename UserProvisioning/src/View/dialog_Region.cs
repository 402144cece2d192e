/*
 * Shows a dialog for creating or editing a region group and saves it through
 * GroupFunctions.SaveGroup. Before showing it, callers must set groupInfo and config, and set
 * isRegionEdit for edits; Load reads groupInfo, and validation and saving read config. The Create
 * button's designer DialogResult is Cancel, so the click handler overwrites it with OK, Abort or
 * None to decide how the dialog closes. Text boxes are checked per field on Validating and per key
 * on KeyPress, and the region name is checked again on Create.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using UserProvisioning.Model;

namespace UserProvisioning.View
{
    public partial class dialog_Region : Form
    {
        #region Fields ...

        private Group _groupInfo;
        private Configuration _config;
        private bool _isRegionEdit;
        /// <summary>
        /// Starts empty. In create mode it takes the typed name at save time; in edit mode Load
        /// fixes it to the original name, so a renamed region keeps its old NodePath.
        /// </summary>
        private string _logicalPath = "";

        #endregion Fields ...

        #region Constructors ...

        public dialog_Region()
        {
            InitializeComponent();
        }

        #endregion Constructors ...

        #region Properties ...

        public Boolean isRegionEdit
        {
            get { return _isRegionEdit; }
            set { _isRegionEdit = value; }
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

        public String logicalPath
        {
            get { return _logicalPath; }
            set { _logicalPath = value; }
        }

        #endregion Properties ...

        #region Event Methods  ...

        /// <summary>
        /// Coordinates are copied from groupInfo in both modes, so groupInfo must be non-null even
        /// when creating.
        /// </summary>
        private void dialog_Region_Load(object sender, EventArgs e)
        {
            // Initialize coordinates from the group
            txtBox_Longitude.Text = groupInfo.Longitude;
            txtBox_Latitude.Text = groupInfo.Latitude;

            // Fill Form Values
            if (isRegionEdit == true)
            {
                txtBox_Region.Text = groupInfo.NodeName;
                this.Text = "Edit " + groupInfo.NodeName;
                btn_Create_Region.Text = "Save";
                logicalPath = groupInfo.NodeName;
            }
        }

        /// <summary>
        /// The button's DialogResult of Cancel is already applied when this runs. Any SaveGroup
        /// code other than 0 or -2 leaves it as Cancel, and the dialog closes as cancelled.
        /// </summary>
        private void btn_Region_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (ValidateControls())
            {
                Group userconfig = new Group();
                userconfig.Latitude = txtBox_Latitude.Text;
                userconfig.Longitude = txtBox_Longitude.Text;
                userconfig.NodeName = txtBox_Region.Text;
                if (string.IsNullOrEmpty(logicalPath))
                {
                    logicalPath = txtBox_Region.Text;
                }
                userconfig.NodePath = logicalPath;
                // A region group gets an empty user limit and never copies files.
                userconfig.UserLimit = "";
                userconfig.CopyFiles = false;

                int retCode = GroupFunctions.SaveGroup(config, userconfig, "Region", isRegionEdit);

                if (retCode == 0)
                {
                    DialogResult = DialogResult.OK;
                }
                else if (retCode == -2)
                {
                    // A return of -2 closes the dialog as Abort, so the caller can tell it apart
                    // from a cancel.
                    DialogResult = DialogResult.Abort;
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// This button has CausesValidation off, so it still closes the dialog when a text box
        /// fails its Validating check.
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Method to validate the region name entered on the form and keep the form open if it is not accepted.
        /// </summary>
        /// <returns>true if the region name is accepted</returns>
        private Boolean ValidateControls()
        {
            // Check for data-to-desk unique name
            if (config.ReplicationName.Equals("Data To Desk"))
            {
                // txtBox_Region forces upper case, so a name typed as "asia" still matches "ASIA"
                // here.
                if (!txtBox_Region.Text.Equals("ASIA") &&
                 !txtBox_Region.Text.Equals("EUROPE CIS") &&
                 !txtBox_Region.Text.Equals("LATIN AMERICA") &&
                 !txtBox_Region.Text.Equals("MIDDLE EAST AND NORTH AFRICA") &&
                 !txtBox_Region.Text.Equals("NORTH AMERICA") &&
                 !txtBox_Region.Text.Equals("SOUTHERN AND WEST AFRICA"))
                {
                    MessageBox.Show("Region name not accepted - not from approved region name list:" + "\n\nASIA\nEUROPE CIS\nLATIN AMERICA\nMIDDLE EAST AND NORTH AFRICA\nNORTH AMERICA\nSOUTHERN AND WEST AFRICA" + "\n",
                        config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Without None, the Create button's Cancel result would close the dialog after
                    // this warning.
                    this.DialogResult = DialogResult.None;
                    return false;
                }
            } // Valid check for region name
            else if (!Validation.ValidateGroupNameText(txtBox_Region.Text))
            {
                MessageBox.Show("Please enter a valid details - name cannot contain \\//”[]:|<>+=;,?*@_", config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
                return false;
            }
            return true;
        }

        #endregion Event Methods  ...

        #region Textbox methods

        /// <summary>
        /// One handler serves the region, latitude and longitude boxes, and it uses config when
        /// checking for empty text.
        /// </summary>
        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            Validation.ValidateNullTextbox(sender, e, config);
        }

        private void ValidateCoordinates_KeyPress(object sender, KeyPressEventArgs e)
        {
            Validation.ValidateCoordinates(sender, e);
        }

        #endregion Textbox methods
    }
}
