/*
 * Lets a user add or edit one group entry under a given logical path: its name, longitude,
 * latitude and an optional user limit. The caller sets config, groupInfo, logicalPath and
 * isAssetEdit before showing the form, because the Load handler reads them without null checks.
 * Load copies groupInfo into the controls. The Create/Save click writes the controls back into
 * that same groupInfo object and passes it to GroupFunctions.SaveGroup, whose result decides the
 * DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UserProvisioning.Model;

namespace UserProvisioning.View
{
	public class dialog_AssetOne : Form
	{
		/// <summary>
		/// Shared with the caller: the click handler writes into this object before saving, so its
		/// fields change even when the save fails and the dialog stays open.
		/// </summary>
		private Group _groupInfo;

		private Configuration _config;

		private string _logicalPath = "";

		private Nodes _node;

		private string _customerName = "";

		private bool _isAssetEdit;

		private string m_strOriginalName;

		private IContainer components;

		private Button btn_Cancel;

		private Button btn_Create;

		private TextBox txtBox_Asset;

		private Label lbl_AssetName;

		private Label lbl_LogicalPath;

		private GroupBox grpBox_Asset;

		private Label label2;

		private TextBox txtBox_Latitude;

		private Label label1;

		private TextBox txtBox_Longitude;

		private CheckBox chkBox_SetLimit;

		private TextBox txtBox_UserLimit;

		public bool isAssetEdit
		{
			get
			{
				return _isAssetEdit;
			}
			set
			{
				_isAssetEdit = value;
			}
		}
		public Group groupInfo
		{
			get
			{
				return _groupInfo;
			}
			set
			{
				_groupInfo = value;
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

		public string logicalPath
		{
			get
			{
				return _logicalPath;
			}
			set
			{
				_logicalPath = value;
			}
		}

		public string customerName
		{
			get
			{
				return _customerName;
			}
			set
			{
				_customerName = value;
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
		public dialog_AssetOne()
		{
			InitializeComponent();
		}

		private void dialog_AssetOne_Load(object sender, EventArgs e)
		{
			// Only the first asset term is used; with no terms the designer texts "Add Asset" and
			// "Field Name:" stay, even in edit mode.
			if (this.config.AssetTerms != null && this.config.AssetTerms.Length > 0)
			{
				if (this.isAssetEdit)
				{
					this.Text = "Edit " + this.config.AssetTerms[0];
				}
				else
				{
					this.Text = "Add " + this.config.AssetTerms[0];
				}
				this.lbl_AssetName.Text = this.config.AssetTerms[0] + " name:";
			}
			this.txtBox_Latitude.Text = this.groupInfo.Latitude;
			this.txtBox_Longitude.Text = this.groupInfo.Longitude;
			this.lbl_LogicalPath.Text = this.logicalPath;
			// Setting Checked in code does not raise the checkbox's Click event, so the limit box
			// is enabled or disabled directly alongside it.
			if (!this.isAssetEdit)
			{
				this.chkBox_SetLimit.Checked = false;
				this.txtBox_UserLimit.Enabled = false;
			}
			else
			{
				this.txtBox_Asset.Text = this.groupInfo.NodeName;
				this.m_strOriginalName = this.groupInfo.NodeName;
				// An empty stored limit means no limit, which matches what the click handler saves
				// when the box is unchecked.
				if (!string.IsNullOrEmpty(this.groupInfo.UserLimit))
				{
					this.chkBox_SetLimit.Checked = true;
					this.txtBox_UserLimit.Text = this.groupInfo.UserLimit;
				}
				else
				{
					this.chkBox_SetLimit.Checked = false;
					this.txtBox_UserLimit.Enabled = false;
				}
				this.btn_Create.Text = "Save";
			}
		}

		private void btn_Asset_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			this.groupInfo.Latitude = this.txtBox_Latitude.Text;
			this.groupInfo.Longitude = this.txtBox_Longitude.Text;
			this.groupInfo.NodeName = this.txtBox_Asset.Text;
			this.groupInfo.NodePath = this.logicalPath;
			if (this.chkBox_SetLimit.Checked)
			{
				this.groupInfo.UserLimit = this.txtBox_UserLimit.Text;
			}
			else
			{
				this.groupInfo.UserLimit = "";
			}
			this.groupInfo.CopyFiles = false;
			// Only a new entry gets its name appended to the path: with logicalPath "Site" and
			// name "Pump1" the path becomes "Site_Pump1", while an edit keeps logicalPath
			// unchanged.
			if (!this.isAssetEdit)
			{
				this.groupInfo.NodePath = this.groupInfo.NodePath + "_" + this.txtBox_Asset.Text;
			}
			// Without asset terms the group is saved as an "Asset", as the designer texts name it.
			int result = GroupFunctions.SaveGroup(this.config, this.groupInfo, this.config.AssetTerms != null && this.config.AssetTerms.Length > 0 ? this.config.AssetTerms[0] : "Asset", this.isAssetEdit);
			Cursor.Current = Cursors.Default;
			// SaveGroup result: 0 closes with OK, -1 sets None so the dialog stays open for a
			// retry, -2 closes with Abort. Any other value leaves the dialog open, since the button
			// has no DialogResult of its own (that would close it on some runtimes whatever is set
			// here).
			if (result == 0)
			{
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				if (result == -1)
				{
					this.DialogResult = DialogResult.None;
				}
				else
				{
					if (result == -2)
					{
						this.DialogResult = DialogResult.Abort;
					}
				}
			}
		}
		/// <summary>
		/// The button's own DialogResult is also Cancel; Close ends the dialog either way.
		/// </summary>
		private void btn_Cancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Wired to the checkbox's Click rather than CheckedChanged, so it runs only on user
		/// clicks, not when Load sets Checked.
		/// </summary>
		private void chkBox_SetLimit_CheckedChanged(object sender, EventArgs e)
		{
			if (this.chkBox_SetLimit.Checked)
			{
				this.txtBox_UserLimit.Enabled = true;
			}
			else
			{
				this.txtBox_UserLimit.Enabled = false;
			}
		}

		private void ValidateCoordinates_KeyPress(object sender, KeyPressEventArgs e)
		{
			Validation.ValidateCoordinates(sender, e);
		}

		private void TextBox_Validating(object sender, CancelEventArgs e)
		{
			// Setting Cancel keeps focus in the name box until the name passes
			// ValidateGroupNameText; the message box caption is config.ReplicationName.
			if (!Validation.ValidateGroupNameText(this.txtBox_Asset.Text))
			{
				MessageBox.Show("Please enter a valid details - name cannot contain \\//”[]:|<>+=;,?*@_", this.config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
			}
		}

		// The coordinate boxes are checked themselves, as in the other group dialogs.
		private void Coordinates_Validating(object sender, CancelEventArgs e)
		{
			Validation.ValidateNullTextbox(sender, e, this.config);
		}

		/// <summary>
		/// Keystrokes are filtered by ValidateUserLimit; the designer also limits the box to four
		/// characters and converts input to upper case.
		/// </summary>
		private void txtBox_UserLimit_KeyPress(object sender, KeyPressEventArgs e)
		{
			Validation.ValidateUserLimit(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			// components holds the designer-created components; it is released only when disposing
			// is true, following the standard Form pattern.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(dialog_AssetOne));
			this.btn_Cancel = new Button();
			this.btn_Create = new Button();
			this.txtBox_Asset = new TextBox();
			this.lbl_AssetName = new Label();
			this.lbl_LogicalPath = new Label();
			this.grpBox_Asset = new GroupBox();
			this.chkBox_SetLimit = new CheckBox();
			this.txtBox_UserLimit = new TextBox();
			this.label2 = new Label();
			this.txtBox_Latitude = new TextBox();
			this.label1 = new Label();
			this.txtBox_Longitude = new TextBox();
			this.grpBox_Asset.SuspendLayout();
			this.SuspendLayout();
			this.btn_Cancel.DialogResult = DialogResult.Cancel;
			this.btn_Cancel.Location = new Point(340, 220);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new Size(84, 29);
			this.btn_Cancel.TabIndex = 2;
			this.btn_Cancel.Text = "Cancel";
			this.btn_Cancel.UseVisualStyleBackColor = true;
			this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
			this.btn_Create.DialogResult = DialogResult.None;
			this.btn_Create.Location = new Point(241, 220);
			this.btn_Create.Name = "btn_Create";
			this.btn_Create.Size = new Size(84, 29);
			this.btn_Create.TabIndex = 1;
			this.btn_Create.Text = "Create";
			this.btn_Create.UseVisualStyleBackColor = true;
			this.btn_Create.Click += new EventHandler(this.btn_Asset_Click);
			this.txtBox_Asset.Location = new Point(95, 65);
			this.txtBox_Asset.Name = "txtBox_Asset";
			this.txtBox_Asset.Size = new Size(306, 20);
			this.txtBox_Asset.TabIndex = 2;
			this.txtBox_Asset.Validating += new CancelEventHandler(this.TextBox_Validating);
			this.lbl_AssetName.AutoSize = true;
			this.lbl_AssetName.Location = new Point(12, 70);
			this.lbl_AssetName.Name = "lbl_AssetName";
			this.lbl_AssetName.Size = new Size(63, 13);
			this.lbl_AssetName.TabIndex = 1;
			this.lbl_AssetName.Text = "Field Name:";
			this.lbl_LogicalPath.Location = new Point(12, 18);
			this.lbl_LogicalPath.Name = "lbl_LogicalPath";
			this.lbl_LogicalPath.Size = new Size(388, 32);
			this.lbl_LogicalPath.TabIndex = 0;
			this.lbl_LogicalPath.TextAlign = ContentAlignment.MiddleCenter;
			this.grpBox_Asset.Controls.Add(this.chkBox_SetLimit);
			this.grpBox_Asset.Controls.Add(this.txtBox_UserLimit);
			this.grpBox_Asset.Controls.Add(this.label2);
			this.grpBox_Asset.Controls.Add(this.txtBox_Latitude);
			this.grpBox_Asset.Controls.Add(this.label1);
			this.grpBox_Asset.Controls.Add(this.txtBox_Longitude);
			this.grpBox_Asset.Controls.Add(this.lbl_LogicalPath);
			this.grpBox_Asset.Controls.Add(this.lbl_AssetName);
			this.grpBox_Asset.Controls.Add(this.txtBox_Asset);
			this.grpBox_Asset.Location = new Point(8, 11);
			this.grpBox_Asset.Name = "grpBox_Asset";
			this.grpBox_Asset.Size = new Size(416, 200);
			this.grpBox_Asset.TabIndex = 0;
			this.grpBox_Asset.TabStop = false;
			this.chkBox_SetLimit.AutoSize = true;
			this.chkBox_SetLimit.Location = new Point(15, 167);
			this.chkBox_SetLimit.Name = "chkBox_SetLimit";
			this.chkBox_SetLimit.Size = new Size(91, 17);
			this.chkBox_SetLimit.TabIndex = 7;
			this.chkBox_SetLimit.Text = "Set User Limit";
			this.chkBox_SetLimit.UseVisualStyleBackColor = true;
			this.chkBox_SetLimit.Click += new EventHandler(this.chkBox_SetLimit_CheckedChanged);
			this.txtBox_UserLimit.CharacterCasing = CharacterCasing.Upper;
			this.txtBox_UserLimit.Location = new Point(106, 164);
			this.txtBox_UserLimit.MaxLength = 4;
			this.txtBox_UserLimit.Name = "txtBox_UserLimit";
			this.txtBox_UserLimit.Size = new Size(46, 20);
			this.txtBox_UserLimit.TabIndex = 8;
			this.txtBox_UserLimit.KeyPress += new KeyPressEventHandler(this.txtBox_UserLimit_KeyPress);
			this.label2.AutoSize = true;
			this.label2.Location = new Point(12, 133);
			this.label2.Name = "label2";
			this.label2.Size = new Size(67, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Set Latitude:";
			this.txtBox_Latitude.Location = new Point(95, 129);
			this.txtBox_Latitude.Name = "txtBox_Latitude";
			this.txtBox_Latitude.Size = new Size(99, 20);
			this.txtBox_Latitude.TabIndex = 6;
			this.txtBox_Latitude.KeyPress += new KeyPressEventHandler(this.ValidateCoordinates_KeyPress);
			this.txtBox_Latitude.Validating += new CancelEventHandler(this.Coordinates_Validating);
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 100);
			this.label1.Name = "label1";
			this.label1.Size = new Size(76, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Set Longitude:";
			this.txtBox_Longitude.Location = new Point(95, 97);
			this.txtBox_Longitude.Name = "txtBox_Longitude";
			this.txtBox_Longitude.Size = new Size(99, 20);
			this.txtBox_Longitude.TabIndex = 4;
			this.txtBox_Longitude.KeyPress += new KeyPressEventHandler(this.ValidateCoordinates_KeyPress);
			this.txtBox_Longitude.Validating += new CancelEventHandler(this.Coordinates_Validating);
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(434, 261);
			this.Controls.Add(this.grpBox_Asset);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Create);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dialog_AssetOne";
			this.Text = "Add Asset";
			this.Load += new EventHandler(this.dialog_AssetOne_Load);
			this.grpBox_Asset.ResumeLayout(false);
			this.grpBox_Asset.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
