/*
 * Collects a country's name and coordinates, checks them, and passes a Group built from them to
 * GroupFunctions.SaveGroup, turning its return code into the dialog's result. The caller sets
 * config, regionName, groupInfo and isCountryEdit before showing the dialog, since Load and the
 * Create/Save click read them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using UserProvisioning.Model;

namespace UserProvisioning.View
{
    /// <summary>
    /// Adds a country to a region, or edits one. Its logical path is region_country.
    /// </summary>
    public partial class dialog_Country : Form
    {
        #region Fields ...

        private Group _groupInfo;
        private Configuration _config;
        private bool _isCountryEdit;
        /// <summary>
        /// First segment of the logical path built on save.
        /// </summary>
        private string _regionName;
        private Nodes _node;

        #endregion Fields ...

        #region Constructors ...

        public dialog_Country()
        {
            InitializeComponent();
        }

        #endregion Constructors ...

        #region Properties ...

        public Boolean isCountryEdit
        {
            get { return _isCountryEdit; }
            set { _isCountryEdit = value; }
        }

        /// <summary>
        /// The region's group when adding, the country's when editing.
        /// </summary>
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

        public String regionName
        {
            get { return _regionName; }
            set { _regionName = value; }
        }

        public Nodes node
        {
            get { return _node; }
            set { _node = value; }
        }

        #endregion Properties ...

        #region Event Methods  ...

        private void dialog_Country_Load(object sender, EventArgs e)
        {
            // On add the boxes start with the region's coordinates, on edit with the country's
            // own.
            txtBox_Longitude.Text = groupInfo.Longitude;
            txtBox_Latitude.Text = groupInfo.Latitude;

            if (isCountryEdit == true)
            {
                txtBox_Country.Text = groupInfo.NodeName;
                this.Text = "Edit " + groupInfo.NodeName;
                btn_Create_Country.Text = "Save";
            }
        }

        private void btn_Country_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the directory and group work in SaveGroup.
            Cursor.Current = Cursors.WaitCursor;
            if (ValidateControls())
            {
                Group userconfig = new Group();
                userconfig.Latitude = txtBox_Latitude.Text;
                userconfig.Longitude = txtBox_Longitude.Text;
                userconfig.NodeName = txtBox_Country.Text;
                // On edit the path is pinned to the original name, so that the country is renamed.
                userconfig.NodePath = regionName + "_" + (isCountryEdit ? groupInfo.NodeName : txtBox_Country.Text);
                // A country is saved with an empty user limit and without copied folders.
                userconfig.UserLimit = "";
                userconfig.CopyFiles = false;

                int retCode = GroupFunctions.SaveGroup(config, userconfig, "Country", isCountryEdit);

                // Setting DialogResult to anything but None closes the modal dialog: OK on
                // success, Abort when saving failed. None after refused input keeps the dialog
                // open for correction; SaveGroup has already shown the message.
                if (retCode == 0)
                {
                    DialogResult = DialogResult.OK;
                }
                else if (retCode == -1)
                {
                    DialogResult = DialogResult.None;
                }
                else if (retCode == -2)
                {
                    DialogResult = DialogResult.Abort;
                }
            }
            Cursor.Current = Cursors.Default;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // This button does not cause validation, so empty boxes cannot block cancelling.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private Boolean ValidateControls()
        {
            // Only bad characters are checked here; an empty box is refused by the Validating
            // handler each text box has.
            if (!Validation.ValidateGroupNameText(txtBox_Country.Text))
            {
                MessageBox.Show("Please enter a valid details - name cannot contain \\//”[]:|<>+=;,?*@_", config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Resets the result so the dialog stays open after the click.
                this.DialogResult = DialogResult.None;
                return false;
            }
            return true;
        }

        #endregion Event Methods  ...

        #region Textbox methods

        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            Validation.ValidateNullTextbox(sender, e, config);
        }

        private void ValidateCoordinates_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Drops keys other than digits, signs, the decimal separator and control keys.
            Validation.ValidateCoordinates(sender, e);
        }

        #endregion Textbox methods
    }
}
