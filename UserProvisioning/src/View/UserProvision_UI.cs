/*
 * Runs the main provisioning window. It shows a tree of groups built by Nodes from the replication
 * directory, an actions pane and a context menu chosen by the selected node's depth and
 * permissions, and lists of administrators, users and generated keys for that group. It also has a
 * tab that polls login entries once a second. Handlers find a node's Group record, with its
 * NodePath directory and PermissionLevel, by looking up the node's FullPath in _nodeList, so every
 * rebuild must refresh that map before any handler reads it. Dialogs opened from the menus return
 * OK, after which the tree is rebuilt and the earlier selection is restored by node Name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

using UserProvisioning.Model;

using User_Query;
using Telrelor.Scada.Replication;
using Telrelor.Scada.Common;
using Telrelor.Scada.Channels;
using Telrelor.Scada.Login;
using System.Xml.Linq;
using Telrelor.Scada.LoggerRequests;
using System.Diagnostics;
using Microsoft.VisualBasic.PowerPacks;
using System.Linq;
using System.Collections.Generic;

namespace UserProvisioning.View
{
    public class UserProvision_UI : System.Windows.Forms.Form    
    { 
        #region Fields
        /// <summary>
        /// Supplies the server name, replication name and root, logged-on user, the element names
        /// used for administrator and user groups, the asset terms and the colour and day
        /// thresholds. The same object is handed to most dialogs opened from this form.
        /// </summary>
        private Configuration _config;
        /// <summary>
        /// Built from _config in the constructor. It supplies the tree root (GetNodes), the
        /// path-to-Group map (GetNodeList) and key-to-path lookups (GetPathFromKeyName), and it is
        /// passed to several dialogs as their node source.
        /// </summary>
        private Nodes _nodes;
        /// <summary>
        /// Maps a tree node's FullPath text to its Group. Handlers read it with "as Group" and then
        /// dereference the result, so a path missing from the map ends in a NullReferenceException.
        /// The keys are full paths, so they only match nodes from the most recent rebuild.
        /// </summary>
        private Hashtable _nodeList;
        /// <summary>
        /// Login entries from the previous poll, compared with the newest list to decide whether
        /// the monitoring view needs redrawing.
        /// </summary>
        List<Login.USER_LOGIN_LIST_ENTRY> allUsersPrevious = new List<Login.USER_LOGIN_LIST_ENTRY>();
        /// <summary>
        /// Newest result of Login.UserLoginListGetAll; updateUserMonitoringList draws its rows from
        /// this list only.
        /// </summary>
        List<Login.USER_LOGIN_LIST_ENTRY> allUsersUpdatedList = new List<Login.USER_LOGIN_LIST_ENTRY>();
        /// <summary>
        /// Logical group name last passed to InitalizeAdminUserLists, either an underscore-joined
        /// path or "" for global. Edit, Delete and RemovePermission act on this value, so it
        /// follows the lists last loaded rather than whatever node is selected now.
        /// </summary>
        private string _selectedGroup;
        /// <summary>
        /// Set to true when the root's PermissionLevel is "1". Only the constructor sets it to
        /// false, so once true it stays true for the life of the form. It unlocks admin items at
        /// lower levels and is passed to several dialogs.
        /// </summary>
        private bool _globalAdmin;
        /// <summary>
        /// Makes the first poll redraw even when its result compares equal to the empty starting
        /// list.
        /// </summary>
        private bool bFirstOpen;

        /// <summary>
        /// All six panes are created in InitalizeForm and share the actionsPane parent, where they
        /// overlap. DisablePanels hides every one of them, and AfterSelect then shows at most one
        /// per selection.
        /// </summary>
        private UserProvisioning.ActionPanes.ActionsPaneGlobal globalActionsPane;
        private UserProvisioning.ActionPanes.ActionsPaneRegion regionActionsPane;
        private UserProvisioning.ActionPanes.ActionsPaneCountry countryActionsPane;
        private UserProvisioning.ActionPanes.ActionsPaneCustomer customerActionsPane;
        private UserProvisioning.ActionPanes.ActionsPaneField fieldActionsPane;
        private UserProvisioning.ActionPanes.ActionsPaneWell wellActionsPane;
        /// <summary>
        /// Column currently sorted in monitorlistView. Its header text carries a two-character
        /// "&gt; " or "&lt; " prefix, which monitorlistView_ColumnClick strips with Substring(2)
        /// before marking the new column.
        /// </summary>
        private System.Windows.Forms.ColumnHeader SortingColumn = null;

        #endregion 

        #region Designer Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ImageList imageListTree;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusbar;
        private System.Windows.Forms.TabPage tab_JobInfo;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton back_toolStripButton;
        private System.Windows.Forms.ToolStripButton forward_toolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.TabPage tab_UserP;
        private System.Windows.Forms.Panel mainPanelHeading;
        private System.Windows.Forms.Label lblHeaderText;
        private System.Windows.Forms.Panel controlPanel;
        private System.Windows.Forms.Panel actionsPane;
        private System.Windows.Forms.Panel panelActionsLabel;
        private System.Windows.Forms.Label lbl_Actions;
        public System.Windows.Forms.TreeView TreeViewUP;
        private System.Windows.Forms.ToolStripMenuItem viewPermissionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteKeyToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip generatedKeys_ContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteKeyToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem removeAdministratorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editAdministratorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewUserPermissionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteUserToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editUserToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip user_contextMenu;
        private System.Windows.Forms.ContextMenuStrip admin_contextMenu;
        private System.Windows.Forms.ToolStripMenuItem deleteUserToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem viewAllPermissionsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip User_ContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem explore_UserContextMenuStrip;
        private System.Windows.Forms.ToolStripSeparator seperator_toolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem monitorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem trendToolStripMenuItem;
        public System.Windows.Forms.Panel main_panel;
        private System.Windows.Forms.ListView userListView;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        public System.Windows.Forms.Label userListLabel;
        public System.Windows.Forms.ListView generatedKeys_ListView;
        private System.Windows.Forms.ColumnHeader GeneratedKeys;
        private System.Windows.Forms.ColumnHeader ExpiryDate;
        public System.Windows.Forms.Label adminListLabel;
        public System.Windows.Forms.Label generatedKeysListLabel;
        public System.Windows.Forms.ListView adminListView;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.ToolStripButton Help_toolStripButton;
        private System.Windows.Forms.ToolStripButton Refresh_toolStripButton;
        private System.IO.FileSystemWatcher fsw;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TabPage tabUserMonitoring;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.ListView monitorlistView;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Timer timerLoginUsers;
        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because it creates the tree, timer and list views
        /// used below. The action panes do not exist yet; the Load handler creates them.
        /// </summary>
        public UserProvision_UI(Configuration configuration)
		{
            InitializeComponent();
			_config = configuration;
			_nodes = new Nodes(_config);
            this._globalAdmin = false;
            // The designer creates the timer already enabled, so it is stopped here. Polling then
            // starts only when the monitoring tab raises Enter.
            this.timerLoginUsers.Stop();
            bFirstOpen = true;
		}

        #endregion
        
        #region Public 
        /// <summary>
        /// Selects the top-level node at index num. Only emptiness is checked, so num must be a
        /// valid index. UpdateTreeView adds a single root, so 0 is the only index that exists after
        /// a rebuild.
        /// </summary>
        public void SelectNode(int num)
        {          
            TreeNodeCollection theNodes = TreeViewUP.Nodes;

            if (theNodes.Count > 0)
            {
                TreeViewUP.SelectedNode = theNodes[num];
            }
        }
     

        #endregion 

        #region Form Events

        /// <summary>
        /// Responsible for setting the programming state on Forl load
        /// </summary>
        [STAThread]
        private void UserProvision_UI_Load(object sender, System.EventArgs e)
        {
            // Must come before InitalizeDialogText, which writes into the panes' labels, and
            // before UpdateTreeView. UpdateTreeView selects the root, which runs AfterSelect, and
            // that handler sets the visibility of these panes.
            InitalizeForm();

            this.InitalizeDialogText();

            this.UpdateTreeView();

            // The lookup below uses the root's Text as the key, which equals its FullPath because
            // the root has no parent.
            this._nodeList = this._nodes.GetNodeList();

            // UpdateTreeView has already selected the root, and its AfterSelect ran before the
            // root's PermissionLevel is checked below.
            this.SelectNode(0);

            // A root missing from the map yields null and throws here. A PermissionLevel of "1"
            // marks the logged user as an administrator of that node; at the root that means a
            // global administrator.
            if ((this._nodeList[this.TreeViewUP.SelectedNode.Text] as Group).PermissionLevel.Equals("1"))
            {
                this._globalAdmin = true;
            }

            // Keeps the selected node highlighted while focus moves to the lists or panes on the
            // right.
            this.TreeViewUP.HideSelection = false;
            this.TreeViewUP.SelectedNode = TreeViewUP.TopNode;
            // Image index 0 is used for the root in both its normal and selected states, while
            // other nodes use the tree's default index 1 from the designer.
            this.TreeViewUP.TopNode.ImageIndex = 0;
            this.TreeViewUP.TopNode.SelectedImageIndex = 0;
            this.TreeViewUP.TopNode.Expand();
        }

        /// <summary>
        /// Each pane receives this form in its constructor. Adding all six to actionsPane makes
        /// them siblings, so only their Visible flags decide which one shows.
        /// </summary>
        private void InitalizeForm()
        {
            this.globalActionsPane = new UserProvisioning.ActionPanes.ActionsPaneGlobal(this);
            this.regionActionsPane = new UserProvisioning.ActionPanes.ActionsPaneRegion(this);
            this.countryActionsPane = new UserProvisioning.ActionPanes.ActionsPaneCountry(this);
            this.customerActionsPane = new UserProvisioning.ActionPanes.ActionsPaneCustomer(this);
            this.fieldActionsPane = new UserProvisioning.ActionPanes.ActionsPaneField(this);
            this.wellActionsPane = new UserProvisioning.ActionPanes.ActionsPaneWell(this);

            this.actionsPane.Controls.Add(this.globalActionsPane);
            this.actionsPane.Controls.Add(this.regionActionsPane);
            this.actionsPane.Controls.Add(this.countryActionsPane);
            this.actionsPane.Controls.Add(this.customerActionsPane);
            this.actionsPane.Controls.Add(this.fieldActionsPane);
            this.actionsPane.Controls.Add(this.wellActionsPane);
        }

        /// <summary>
        /// AssetTerms[0] names the level-4 asset and AssetTerms[1] the level-5 asset, matching how
        /// AfterSelect uses them. Both entries must exist and be non-null here, because ToString is
        /// called on each without the empty checks AfterSelect applies.
        /// </summary>
        private void InitalizeDialogText()
        {
            lblStatusbar.Text = this._config.LoggedUser;

            // This header is replaced by the selected node's FullPath as soon as AfterSelect runs
            // for a node whose directory exists.
            this.lblHeaderText.Text = this._config.ReplicationName + " Overview";
            this.Text = this._config.ReplicationName;
            wellActionsPane.lblAddAsset.Text = "Add " + this._config.AssetTerms[1].ToString() + " User";
            wellActionsPane.label_AddAssetAdmin.Text = "Add " + this._config.AssetTerms[1].ToString() + " Admin";
            wellActionsPane.label_editAsset.Text = "Edit " + this._config.AssetTerms[1].ToString();
            wellActionsPane.label_deleteAsset.Text = "Delete " + this._config.AssetTerms[1].ToString();
            this.customerActionsPane.label_addAsset.Text = "Add " + this._config.AssetTerms[0].ToString();
            this.fieldActionsPane.label_addAsset.Text = "Add " + this._config.AssetTerms[1].ToString();
            this.fieldActionsPane.label_addAssetUser.Text = "Add " + this._config.AssetTerms[0].ToString() + " User";
            this.fieldActionsPane.label_addAssetAdmin.Text = "Add " + this._config.AssetTerms[0].ToString() + " Admin";
            this.fieldActionsPane.label_editAsset.Text = "Edit " + this._config.AssetTerms[0].ToString();
            this.fieldActionsPane.label_deleteAsset.Text = "Delete " + this._config.AssetTerms[0].ToString();
        }

        /// <summary>
        /// Runs near the start of every AfterSelect that passes the directory check, so each
        /// selection begins with every pane, list and key view hidden.
        /// </summary>
        private void DisableAllMenus()
        {
            //Hide all navigation panes
            DisablePanels();
            
            //Hide all direcotry lists
            DisplayListViews(false);

            //Hide key Folder
            DisplayKeyView(false);
        }

        private void DisablePanels()
        {
            this.globalActionsPane.Visible = false;
            this.regionActionsPane.Visible = false;
            this.countryActionsPane.Visible = false;
            this.customerActionsPane.Visible = false;
            this.fieldActionsPane.Visible = false;
            this.wellActionsPane.Visible = false;

        }

        /// <summary>
        /// Each label is toggled with its list so a heading never shows over a hidden view.
        /// InitalizeAdminUserLists switches both pairs on.
        /// </summary>
        private void DisplayListViews(bool bVisible)
        {
            //Hide the administrator List
            this.adminListView.Visible = bVisible;
            this.adminListLabel.Visible = bVisible;

            //Hide the user list
            this.userListView.Visible = bVisible;
            this.userListLabel.Visible = bVisible;
        }

        /// <summary>
        /// Only DisplayKeys turns this on, and only for members of the key-generation
        /// administrators group. DisableAllMenus hides it again on the next selection.
        /// </summary>
        public void DisplayKeyView(bool bVisible)
        {
            this.generatedKeys_ListView.Visible = bVisible;
            this.generatedKeysListLabel.Visible = bVisible;
        }

        /// <summary>
        /// Setting SynchronizingObject to this form raises the watcher's events on the UI thread,
        /// so OnChanged can touch the tree directly. Handlers are added with +=, so each extra call
        /// to this method makes OnChanged run once more per change. If setting Path throws, the
        /// error is shown and raising is not switched on here.
        /// </summary>
        private void SetupWatcher()
        {
            try
            {
                this.fsw.Path = this._config.ReplicationRoot + "\\";
                this.fsw.SynchronizingObject = this;
                this.fsw.Created += new System.IO.FileSystemEventHandler(OnChanged);
                this.fsw.Deleted += new System.IO.FileSystemEventHandler(OnChanged);
                // The Renamed delegate can point at OnChanged because RenamedEventArgs derives
                // from FileSystemEventArgs.
                this.fsw.Renamed += new System.IO.RenamedEventHandler(OnChanged);
                this.fsw.EnableRaisingEvents = true;
            }
            catch (Exception n)
            {
                MessageBox.Show("Error: " + n.Message + n.InnerException);
            }
        }

        /// <summary>
        /// Rebuilds only when the XML built by UserTree.GetTreeData for the logged user differs
        /// from _config.GetXmlDom by XNode.DeepEquals. A node must be selected, because its Name is
        /// read before the rebuild. If no rebuilt node carries that Name, the root chosen by
        /// UpdateTreeView stays selected.
        /// </summary>
        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            if (!(XNode.DeepEquals(UserTree.GetTreeData(_config.LoggedUser), _config.GetXmlDom())))
            {
                string SelectedNode = this.TreeViewUP.SelectedNode.Name;

                UpdateTreeView();

                // SetRefreshedNode selects every node whose Name matches, so if names repeat, the
                // last match in depth-first order ends up selected.
                foreach (TreeNode node in this.TreeViewUP.Nodes)
                    SetRefreshedNode(node, SelectedNode);
            }
        }

        
        /// <summary>
        /// Clearing drops the selection and every node's menu. _nodeList is refreshed so its
        /// FullPath keys match the new nodes, then the top node is selected, so that a caller that
        /// restores the selection by Name and finds nothing leaves the root selected.
        /// </summary>
        private void UpdateTreeView()
        {
            Cursor.Current = Cursors.WaitCursor;

            // Clearing drops every node's context menu, so menus exist again only after
            // AfterSelect rebuilds them.
            this.TreeViewUP.Nodes.Clear();
            this.TreeViewUP.BeginUpdate();

            try
            {
                // GetNodes returns the single root with all its descendants. If it throws, the
                // message is shown and the process exits with code 0, so the lines after the try
                // only run after a successful load.
                TreeViewUP.Nodes.Add(_nodes.GetNodes());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error Accesssing Directory", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                System.Environment.Exit(0);
            }

            this.TreeViewUP.EndUpdate();
            this.TreeViewUP.Refresh();

            // Must come before the selection on the next line, because the AfterSelect that
            // selection raises looks the root up in this map.
            this._nodeList = this._nodes.GetNodeList();
            this.TreeViewUP.SelectedNode = this.TreeViewUP.TopNode;
            Cursor.Current = Cursors.Default;
        }

        #endregion 

        #region IDE Built Methods
           

        /// <summary>
        /// Looks up the node's Group, hides everything, gives the node a fresh context menu holding
        /// Explore, then branches on Level from 0 to 5. At levels 1 to 5 the node's own
        /// PermissionLevel "1" decides whether its pane and lists appear at all. Edit, delete and
        /// add-administrator items also need a wider right: _globalAdmin, admin rights on the
        /// parent, or key-generation group membership, depending on the level. Nodes deeper than
        /// level 5 get only Explore.
        /// </summary>
        private void TreeViewUP_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            //makes sure tree is updated if folder has been removed outwith UI
            string selectedGroup = (this._nodeList[e.Node.FullPath] as Group).NodePath;
            
            // Rebuilding selects the top node, whose own AfterSelect fills the panes, so the handler
            // stops here instead of filling them for a node that no longer exists. A node missing
            // from _nodeList throws on the lookup above.
            if (!Directory.Exists(selectedGroup))
            {
                this.UpdateTreeView();
                return;
            }

            //Update header text
            this.lblHeaderText.Text = e.Node.FullPath;

            //Hide all menus
            DisableAllMenus();

            //Get context menu for selection
            ContextMenuStrip contextMenu = this.GetContextMenu(e.Node.Level);
            // A new strip is attached on every selection, so items never pile up from earlier
            // selections of the same node.
            e.Node.ContextMenuStrip = contextMenu;
            contextMenu.Items.Clear();

            //Add an explore command to the menu
            contextMenu.Items.Add("Explore", global::UserProvisioning.Properties.Resources.ExploreIcon, this.Explore_Click);

            // The root has no parent, so Back is disabled there. If the root's permission is not
            // "1" and _globalAdmin is false, the menu holds only Explore and no pane or list
            // appears.
            if (e.Node.Level == 0)
            {
                this.back_toolStripButton.Enabled = false;
                this.forward_toolStripButton.Enabled = true;

                // During AfterSelect SelectedNode is already e.Node, and for the root its Text
                // equals its FullPath, so this is the same lookup as above.
                if ((this._nodeList[this.TreeViewUP.SelectedNode.Text] as Group).PermissionLevel.Equals("1"))
                {
                    this._globalAdmin = true;
                }

                if (_globalAdmin)
                {
                    //enable global admins buttons / menus
                    globalActionsPane.Visible = true;

                    contextMenu.Items.Add("-");
                    contextMenu.Items.Add(new ToolStripMenuItem("Add Region", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(RegionClick)));
                    contextMenu.Items.Add(new ToolStripMenuItem("Add Global User", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddUser_Click)));
                    contextMenu.Items.Add(new ToolStripMenuItem("Add Global Administrator", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddAdministrator_Click)));
                    
                    // "" is the global group name; InitalizeAdminUserLists then shows the "Global"
                    // list headings.
                    InitalizeAdminUserLists("");
                    DisplayKeys(selectedGroup, e.Node.Level);
                }
            }
            else
            {                
                // Enables or disables Forward depending on whether a next sibling or next visible
                // node exists.
                CheckPosition();
                this.back_toolStripButton.Enabled = true;
                string permissionLevel = (this._nodeList[e.Node.FullPath] as Group).PermissionLevel;
                // Worked example: with root Text "Top" and FullPath "Top\\R1\\C1", removing 4
                // characters (3 plus the separator) leaves "R1\\C1", and replacing backslashes
                // gives "R1_C1". This logical name is what the list queries use.
                string logicalpath = e.Node.FullPath.Remove(0, TreeViewUP.Nodes[0].Text.Length + 1).Replace('\\', '_');

                //Handle Region Level
                if (e.Node.Level == 1)
                {
                    // A region administrator gets its pane, lists and the add-country and add-user
                    // items. Region edit, delete and add-administrator are reserved for global
                    // administrators below.
                    if (permissionLevel.Equals("1"))
                    {
                        regionActionsPane.Visible = true;

                        //enable region admins buttons / menus
                        
                        InitalizeAdminUserLists(logicalpath);
                        contextMenu.Items.Add("-");
                        contextMenu.Items.Add(new ToolStripMenuItem("Add Country", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(Country_Click)));
                        contextMenu.Items.Add(new ToolStripMenuItem("Add Region User", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddUser_Click)));
                        
                        if (this._globalAdmin)
                        {
                            contextMenu.Items.Add(new ToolStripMenuItem("Add Region Administrator", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddAdministrator_Click)));
                            contextMenu.Items.Add("-");
                            contextMenu.Items.Add(new ToolStripMenuItem("Edit Region", global::UserProvisioning.Properties.Resources.EditIcon, new EventHandler(RegionClick)));                            
                            contextMenu.Items.Add(new ToolStripMenuItem("Delete Region", global::UserProvisioning.Properties.Resources.DeleteIcon, new EventHandler(DeleteGroup_Click)));
                        }

                        // The pane's administrator controls follow _globalAdmin, so the pane and
                        // the context menu offer the same region actions.
                        regionActionsPane.lineShape_Global.Visible = this._globalAdmin;
                        regionActionsPane.label_addRegionAdmin.Visible = this._globalAdmin;
                        regionActionsPane.label_EditRegion.Visible = this._globalAdmin;
                        regionActionsPane.label_RemoveRegion.Visible = this._globalAdmin;
                        regionActionsPane.pictureBox_AddAdmin.Visible = this._globalAdmin;
                        regionActionsPane.pictureBox_Delete.Visible = this._globalAdmin;
                        regionActionsPane.pictureBox_Edit.Visible = this._globalAdmin;

                        //enable region admins buttons 
                        DisplayKeys(selectedGroup, e.Node.Level);
                    }
                }

                //Handle Country Level
                if (e.Node.Level == 2)
                {
                    if (permissionLevel.Equals("1"))
                    {
                        InitalizeAdminUserLists(logicalpath);
                        countryActionsPane.Visible = true;

                        //enable country admins buttons
                        contextMenu.Items.Add("-");
                        contextMenu.Items.Add(new ToolStripMenuItem("Add Customer", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(Customer_Click)));
                        contextMenu.Items.Add(new ToolStripMenuItem("Add Country User", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddUser_Click)));

                        bool bIsAdmin = false;

                        // Country edit, delete and add-administrator need a global administrator
                        // or an administrator of the parent region. A level-2 node always has a
                        // parent, so Parent is not null here.
                        if (_globalAdmin || (this._nodeList[e.Node.Parent.FullPath] as Group).PermissionLevel.Equals("1"))
                        {
                            contextMenu.Items.Add(new ToolStripMenuItem("Add Country Administrator", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddAdministrator_Click)));
                            contextMenu.Items.Add("-");
                            contextMenu.Items.Add(new ToolStripMenuItem("Edit Country", global::UserProvisioning.Properties.Resources.EditIcon, new EventHandler(Country_Click)));                          
                            contextMenu.Items.Add(new ToolStripMenuItem("Delete Country", global::UserProvisioning.Properties.Resources.DeleteIcon, new EventHandler(DeleteGroup_Click)));
                            bIsAdmin = true;
                        }

                        countryActionsPane.lineShapeCountry.Visible = bIsAdmin;
                        countryActionsPane.label_addCountryAdmin.Visible = bIsAdmin;
                        countryActionsPane.label_editCountry.Visible = bIsAdmin;
                        countryActionsPane.label_deleteCountry.Visible = bIsAdmin;
                        countryActionsPane.pictureBoxAddAdmin.Visible = bIsAdmin;
                        countryActionsPane.pictureBoxDelete.Visible = bIsAdmin;
                        countryActionsPane.pictureBoxEdit.Visible = bIsAdmin;
                        DisplayKeys(selectedGroup, e.Node.Level);
                    }
                }

                //Handle Customer level
                if (e.Node.Level == 3)
                {
                    if (permissionLevel.Equals("1"))
                    {
                        InitalizeAdminUserLists(logicalpath);
                        customerActionsPane.Visible = true;

                        // Customer Admins buttons / menus
                        contextMenu.Items.Add("-");
                        if (!string.IsNullOrEmpty(_config.AssetTerms[0]))
                        {
                            contextMenu.Items.Add(new ToolStripMenuItem("Add " + _config.AssetTerms[0], global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AssetOne_Click)));
                        }
                        contextMenu.Items.Add(new ToolStripMenuItem("Add Customer User", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddUser_Click)));

                        bool bIsAdmin = false;

                        // At this level the key-generation group result is computed first and
                        // stands in for the parent check. The parent region or country's
                        // permission is never consulted for customers.
                        bool bDisplayKeyAdmin = DisplayKeys(selectedGroup, e.Node.Level);

                        if (this._globalAdmin || bDisplayKeyAdmin)
                        {

                            contextMenu.Items.Add(new ToolStripMenuItem("Add Customer Administrator", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddAdministrator_Click)));
                            contextMenu.Items.Add("-");
                            contextMenu.Items.Add(new ToolStripMenuItem("Edit Customer", global::UserProvisioning.Properties.Resources.EditIcon, new EventHandler(Customer_Click)));
                            contextMenu.Items.Add(new ToolStripMenuItem("Delete Customer", global::UserProvisioning.Properties.Resources.DeleteIcon, new EventHandler(DeleteGroup_Click)));
                            bIsAdmin = true;
                        }
                        // The key and search controls follow bIsAdmin here, so a global
                        // administrator outside the key-generation group still sees them on
                        // customer nodes.
                        customerActionsPane.label_viewGeneratedKeys.Visible = bIsAdmin;
                        customerActionsPane.pictureBoxKeys.Visible = bIsAdmin;
                        customerActionsPane.pictureBoxSearch.Visible = bIsAdmin;
                        customerActionsPane.label_SearchUsers.Visible = bIsAdmin;
                        customerActionsPane.lineShape2.Visible = bIsAdmin;
                        customerActionsPane.lineShape3.Visible = bIsAdmin;
                        customerActionsPane.lineShapeCustomer.Visible = bIsAdmin;
                        customerActionsPane.label_addCustomerAdmin.Visible = bIsAdmin;
                        customerActionsPane.label_editCustomer.Visible = bIsAdmin;
                        customerActionsPane.label_deleteCustomer.Visible = bIsAdmin;
                        customerActionsPane.pictureBoxAddAdmin.Visible = bIsAdmin;
                        customerActionsPane.pictureBoxDelete.Visible = bIsAdmin;
                        customerActionsPane.pictureBoxEdit.Visible = bIsAdmin;
                    }
                }

                //Handle Field level
                if (e.Node.Level == 4)
                {
                    if (permissionLevel.Equals("1"))
                    {
                        // bAdminSettings is the key-generation group result. It alone gates the
                        // key and search controls further down, while bIsAdmin gates edit, delete
                        // and add-administrator.
                        bool bAdminSettings = DisplayKeys(selectedGroup, e.Node.Level);

                        InitalizeAdminUserLists(logicalpath);
                        fieldActionsPane.Visible = true;

                        //Enable field admins buutons / menus 
                        contextMenu.Items.Add("-");
                        if (!string.IsNullOrEmpty(_config.AssetTerms[1]))
                        {
                            contextMenu.Items.Add(new ToolStripMenuItem("Add " + _config.AssetTerms[1], global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AssetTwo_Click)));
                        }

                        if (!string.IsNullOrEmpty(_config.AssetTerms[0]))
                        {
                            contextMenu.Items.Add(new ToolStripMenuItem("Add " + this._config.AssetTerms[0] + " User", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddUser_Click)));
                        }

                        bool bIsAdmin = false;

                        if (this._globalAdmin || bAdminSettings || (this._nodeList[e.Node.Parent.FullPath] as Group).PermissionLevel.Equals("1"))
                        {
                            // If AssetTerms[0] is empty, bIsAdmin stays false even for a global
                            // administrator, which hides the pane's edit, delete and
                            // add-administrator controls.
                            if (!string.IsNullOrEmpty(_config.AssetTerms[0]))
                            {
                                contextMenu.Items.Add(new ToolStripMenuItem("Add " + _config.AssetTerms[0] + " Administrator", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddAdministrator_Click)));
                                contextMenu.Items.Add("-");
                                contextMenu.Items.Add(new ToolStripMenuItem("Edit " + _config.AssetTerms[0], global::UserProvisioning.Properties.Resources.EditIcon, new EventHandler(AssetOne_Click)));
                                contextMenu.Items.Add(new ToolStripMenuItem("Delete " + _config.AssetTerms[0], global::UserProvisioning.Properties.Resources.DeleteIcon, new EventHandler(DeleteGroup_Click)));
                                bIsAdmin = true;
                            }
                        }
                        this.fieldActionsPane.label_addAssetAdmin.Visible = bIsAdmin ; //Visible or not ***
                        this.fieldActionsPane.label_deleteAsset.Visible = bIsAdmin; //Visible or not ***
                        this.fieldActionsPane.label_editAsset.Visible = bIsAdmin; //Visible or not ***
                        this.fieldActionsPane.pictureBoxAddAdmin.Visible = bIsAdmin;//Visible or not ***
                        this.fieldActionsPane.pictureBoxDelete.Visible = bIsAdmin;//Visible or not ***
                        this.fieldActionsPane.pictureBoxEdit.Visible = bIsAdmin;//Visible or not ***
                        this.fieldActionsPane.lineShape2.Visible = bIsAdmin; //first line ***
                        // These use bAdminSettings rather than bIsAdmin, so key listing and user
                        // search depend only on key-generation group membership.
                        this.fieldActionsPane.lineShape3.Visible = bAdminSettings; 
                        this.fieldActionsPane.lineShape4.Visible = bAdminSettings; 
                        this.fieldActionsPane.label_viewGeneratedKeys.Visible = bAdminSettings;
                        this.fieldActionsPane.label_SearchUsers.Visible = bAdminSettings;
                        this.fieldActionsPane.pictureBoxKeys.Visible = bAdminSettings;
                        this.fieldActionsPane.pictureBoxSearch.Visible = bAdminSettings;

                    }
                }

                //Handle Well levelss
                if (e.Node.Level == 5)
                {
                    // The well pane, its lists and the job-information item appear only when the
                    // node's own permission is "1". The logged-data menus that follow are built
                    // for any user who can select the node.
                    if (permissionLevel.Equals("1"))
                    {
                        bool bAdminSettings = DisplayKeys(selectedGroup, e.Node.Level);

                        //enable well admins buttons / menus
                        InitalizeAdminUserLists(logicalpath);
                        wellActionsPane.Visible = true;

                        contextMenu.Items.Add("-");
                        if (!string.IsNullOrEmpty(_config.AssetTerms[1]))
                        {
                            contextMenu.Items.Add(new ToolStripMenuItem("Add " + _config.AssetTerms[1] + " User", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddUser_Click)));
                        }

                        bool bIsAdmin = false;

                        if (_globalAdmin || bAdminSettings || (this._nodeList[e.Node.Parent.FullPath] as Group).PermissionLevel.Equals("1"))
                        {
                            if (!string.IsNullOrEmpty(_config.AssetTerms[1]))
                            {
                                contextMenu.Items.Add(new ToolStripMenuItem("Add " + _config.AssetTerms[1] + " Administrator", global::UserProvisioning.Properties.Resources.AddIcon, new EventHandler(AddAdministrator_Click)));
                                contextMenu.Items.Add("-");
                                contextMenu.Items.Add(new ToolStripMenuItem("Edit " + _config.AssetTerms[1], global::UserProvisioning.Properties.Resources.EditIcon, new EventHandler(AssetTwo_Click)));
                                contextMenu.Items.Add(new ToolStripMenuItem("Delete " + _config.AssetTerms[1], global::UserProvisioning.Properties.Resources.DeleteIcon, new EventHandler(DeleteGroup_Click)));
                                bIsAdmin = true;
                            }
                        }
                        this.wellActionsPane.label_AddAssetAdmin.Visible = bIsAdmin;
                        this.wellActionsPane.label_deleteAsset.Visible = bIsAdmin;
                        this.wellActionsPane.label_editAsset.Visible = bIsAdmin;
                        this.wellActionsPane.pictureBoxAddAdmin.Visible = bIsAdmin;
                        this.wellActionsPane.pictureBoxDelete.Visible = bIsAdmin;
                        this.wellActionsPane.pictureBoxEdit.Visible = bIsAdmin;
                        this.wellActionsPane.lineShape1.Visible = bIsAdmin;

                        // Clicking this item opens the job-information form, unless the block
                        // below turns it into a submenu.
                        ToolStripMenuItem enterJobInfo = new ToolStripMenuItem("Enter Job Information");
                        enterJobInfo.Click += EnterJobInfo_Click;

                        contextMenu.Items.Add("-");
                        contextMenu.Items.Add(enterJobInfo);

                        if (Directory.Exists(selectedGroup + "\\LOGGED_DATA\\JOB INFO"))
                        {
                            // Once a JOB INFO folder exists, the parent item's own Click is
                            // removed so it only opens its dropdown of start, stop and enter
                            // commands.
                            enterJobInfo.Click -= EnterJobInfo_Click;

                            enterJobInfo.DropDownItems.Add("Start Job", null, this.Start_Click);
                            enterJobInfo.DropDownItems.Add("Stop Job", null, this.Stop_Click);
                            enterJobInfo.DropDownItems.Add("Enter Job Information", null, this.EnterJobInfo_Click);
                        }
                    }

                    // Three cases are handled here. If LOGGED_DATA has subfolders, Monitor, Trend
                    // and, for administrators, Configure become submenus with one entry per
                    // folder. If it has only .odl files, these commands are added as plain items.
                    // If there is no LOGGED_DATA but the node folder holds .odl files, only
                    // Monitor and Trend are added.
                    if (Directory.Exists(selectedGroup + "\\LOGGED_DATA"))
                    {
                        ToolStripMenuItem configure = new ToolStripMenuItem("Configure");
                        ToolStripMenuItem monitor = new ToolStripMenuItem("Monitor");
                        ToolStripMenuItem trend = new ToolStripMenuItem("Trend");

                        // If LOGGED_DATA exists but holds neither subfolders nor .odl files, the
                        // three items made above are never added to the menu.
                        if ((Directory.GetDirectories(selectedGroup + "\\LOGGED_DATA")).Length != 0)
                        {

                            if (permissionLevel.Equals("1"))
                            {

                                contextMenu.Items.Add(configure);
                            }
                            contextMenu.Items.Add(monitor);
                            contextMenu.Items.Add(trend);

                            // When the replication name is "Data To Desk", only subfolders named
                            // SLOW_LOG or FAST_LOG are listed and other folders are skipped. Any
                            // other name lists every subfolder.
                            if (!_config.ReplicationName.Equals("Data To Desk"))
                            {
                                foreach (string directory in Directory.GetDirectories(selectedGroup + "\\LOGGED_DATA"))
                                {
                                    if (permissionLevel.Equals("1"))
                                    {
                                        // Submenu entries carry the folder name as their Text.
                                        // Configure_Click, Monitor_Click and Trend_Click read that
                                        // Text to tell a folder entry from the plain command.
                                        configure.DropDownItems.Add(Path.GetFileName(directory), null, Configure_Click);
                                    }

                                    monitor.DropDownItems.Add(Path.GetFileName(directory), null, Monitor_Click);
                                    trend.DropDownItems.Add(Path.GetFileName(directory), null, Trend_Click);
                                }
                            }
                            else
                            {
                                foreach (string directory in Directory.GetDirectories(selectedGroup + "\\LOGGED_DATA"))
                                {
                                    if (Path.GetFileName(directory).Equals("SLOW_LOG"))
                                    {
                                        if (permissionLevel.Equals("1"))
                                        {
                                            configure.DropDownItems.Add("SLOW_LOG", null, Configure_Click);
                                        }
                                        monitor.DropDownItems.Add("SLOW_LOG", null, Monitor_Click);
                                        trend.DropDownItems.Add("SLOW_LOG", null, Trend_Click);
                                    }

                                    if (Path.GetFileName(directory).Equals("FAST_LOG"))
                                    {
                                        if (permissionLevel.Equals("1"))
                                        {
                                            configure.DropDownItems.Add("FAST_LOG", null, Configure_Click);
                                        }
                                        
                                        monitor.DropDownItems.Add("FAST_LOG", null, Monitor_Click);
                                        trend.DropDownItems.Add("FAST_LOG", null, Trend_Click);
                                    }
                                }
                            }
                        }
                        else if (Directory.EnumerateFileSystemEntries(selectedGroup + "\\LOGGED_DATA", "*.odl").Any())
                        {
                            if (permissionLevel.Equals("1"))
                            {
                                contextMenu.Items.Add("Configure", null, this.Configure_Click);
                            }
                            contextMenu.Items.Add("Monitor", null, this.Monitor_Click);
                            contextMenu.Items.Add("Trend", null, this.Trend_Click);

                        }
                    }
                    else if (Directory.EnumerateFileSystemEntries(selectedGroup, "*.odl").Any())
                    {
                        // Only this branch adds a separator before the commands; the LOGGED_DATA
                        // branches add theirs straight after earlier items.
                        contextMenu.Items.Add("-");
                        contextMenu.Items.Add("Monitor", null, this.Monitor_Click);
                        contextMenu.Items.Add("Trend", null, this.Trend_Click);

                    }

                    if (permissionLevel.Equals("1"))
                    {
                        // DisplayKeys is called again here, which refills the key list. Generate
                        // Key is offered only to key-generation group members who have permission
                        // "1" on the well.
                        bool bAdminSettings = DisplayKeys(selectedGroup, e.Node.Level);                        

                        if (bAdminSettings)
                        {
                            contextMenu.Items.Add("-");
                            contextMenu.Items.Add("Generate Key", global::UserProvisioning.Properties.Resources.FolderIcon, this.GenerateKey_Click);
                        }
                        this.wellActionsPane.label_generateKey.Visible = bAdminSettings;
                        this.wellActionsPane.label_SearchUsers.Visible = bAdminSettings;
                        this.wellActionsPane.pictureBoxKey.Visible = bAdminSettings;
                        this.wellActionsPane.pictureBoxSearch.Visible = bAdminSettings;
                        this.wellActionsPane.lineShape3.Visible = bAdminSettings;
                        this.wellActionsPane.lineShape4.Visible = bAdminSettings;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new, empty strip whatever level is passed; AfterSelect fills it and attaches
        /// it to the node.
        /// </summary>
        private ContextMenuStrip GetContextMenu(int selectedGroup)
        {
            ContextMenuStrip menu = new ContextMenuStrip();

            return menu;
        }

       

        /// <summary>
        /// Clears the tooltip first, so a node that yields no header shows none. Only level-5 nodes
        /// are handled, and only when at least one replication logger is configured. The logger's
        /// child node path is FullPath plus ReplicationLoggerDir. If that path is not in _nodeList,
        /// the null Group throws, the message goes to the console and the tooltip stays empty.
        /// </summary>
        private void TreeViewUP_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            TreeNode currentNode = e.Node;
            currentNode.ToolTipText = "";
            if ((currentNode.Level == 5) && (this._config.ReplicationLoggerNum >= 1))
            {
                string loggerDirectory = currentNode.FullPath + "\\" + this._config.ReplicationLoggerDir;
                
                try
                {
                    string selectedGroup = (this._nodeList[loggerDirectory] as Group).NodePath;
                
                if (!string.IsNullOrEmpty(selectedGroup))
                {
                    int rcb = 0;
                    Common.SYSTEMTIME timeEarliest = new Common.SYSTEMTIME(DateTime.Now);

                    // rcb and timeEarliest are passed by reference as the call requires, but only
                    // the returned header string is used.
                    string tooltipBuffer = Replication.GetReplicationLoggerHeader(this._config.ServerName, selectedGroup, "", ref rcb, ref timeEarliest);
                    

                    if (!string.IsNullOrEmpty(tooltipBuffer))
                    {
                        currentNode.ToolTipText = tooltipBuffer;
                    }
                }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Right-clicking selects the node first, so the context-menu handlers, which all read
        /// SelectedNode, act on the node that was clicked.
        /// </summary>
        private void TreeViewUP_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.TreeViewUP.SelectedNode = e.Node;
            }
        }

        /// <summary>
        /// Tests only the children of the node passed in, never the node itself, so
        /// SelectMatchingNodes can never select the root. Every match is selected and expanded, and
        /// the last one visited wins.
        /// </summary>
        private void SelectMatchingNodesBelow(TreeNode treeNode, string search)
        {           
            // Visit each node recursively.
            foreach (TreeNode tn in treeNode.Nodes)
            {
                if (tn.Name == search)
                {
                    this.TreeViewUP.SelectedNode = tn;
                    this.TreeViewUP.SelectedNode.Expand();
                }
                SelectMatchingNodesBelow(tn, search);
            }
        }

        /// <summary>
        /// Selection is left unchanged when no node below the root matches, which after a rebuild
        /// means the root stays selected.
        /// </summary>
        private void SelectMatchingNodes(TreeView treeView, string search)
        {           
            // Visit each node recursively.
            foreach (TreeNode n in treeView.Nodes)
            {
                SelectMatchingNodesBelow(n, search);
            }
        }

        /// <summary>
        /// Unlike SelectMatchingNodesBelow, this also tests the node it was given, so it can
        /// reselect the root or a childless well.
        /// </summary>
        private void SetRefreshedNode(TreeNode treeNode, string strSelectedNode)
        {
            /* Highlight the node itself, a well with no children too. */
            if (treeNode.Name == strSelectedNode) {
                TreeViewUP.SelectedNode = treeNode;
                TreeViewUP.SelectedNode.Expand();
            }

            // Visit each node recursively.
            foreach (TreeNode tn in treeNode.Nodes)
            {
                SetRefreshedNode(tn, strSelectedNode);
            }
        }

        /// <summary>
        /// Restores a selection by Name across every top-level node, the same walk that
        /// Refresh_Click and OnChanged do inline.
        /// </summary>
        private void RefreshTree(string strNode)
        {
            foreach (TreeNode n in TreeViewUP.Nodes)
            {
                SetRefreshedNode(n, strNode);
            }
        }

        public void Settings_Click(object sender, EventArgs e)
        {
            // Uses the Group of TopNode, the first node visible in the tree, rather than the
            // selected node.
            Group groupInfo = this._nodeList[TreeViewUP.TopNode.FullPath] as Group;
            using (dialog_GlobalSettings propertiesForm = new dialog_GlobalSettings())
            {
                propertiesForm.GroupInfo = groupInfo;
                propertiesForm.Config = this._config;
                propertiesForm.StartPosition = FormStartPosition.CenterParent;
                if (propertiesForm.ShowDialog() == DialogResult.OK)
                {
                    UpdateTreeView();
                    this.TreeViewUP.SelectedNode = TreeViewUP.TopNode;
                    this.TreeViewUP.TopNode.Expand();
                }
            }
        }

        /// <summary>
        /// Handles both "Add Region" from the root menu and "Edit Region" from a region menu;
        /// IsGroupEdit tells them apart by the sender's Text. groupInfo is the selected node's
        /// Group, which is the root when adding and the region when editing.
        /// </summary>
        public void RegionClick(object sender, EventArgs e)
        {

            bool isGroupEdited = IsGroupEdit(sender);
            
            using (dialog_Region propertiesForm = new dialog_Region())
            {
                // The new Group is replaced straight away by the map lookup, which can be null if
                // the path is absent.
                Group groupInfo = new Group();
                groupInfo = this._nodeList[TreeViewUP.SelectedNode.FullPath] as Group;

                string selectedPath = TreeViewUP.SelectedNode.Text;
             
                propertiesForm.StartPosition = FormStartPosition.CenterParent;
                
                propertiesForm.config = this._config;
                
                propertiesForm.groupInfo = groupInfo;

                propertiesForm.isRegionEdit = isGroupEdited;

                // The Name is saved before the dialog because the rebuild that follows OK replaces
                // every node and clears the selection.
                string strSelectedNode = this.TreeViewUP.SelectedNode.Name;
              
                if (propertiesForm.ShowDialog() == DialogResult.OK)
                {
                    UpdateTreeView();
                    SelectMatchingNodes(this.TreeViewUP, strSelectedNode);
                   
                }
            }
        }

        public void Country_Click(object sender, EventArgs e)
        {

            bool isGroupEdited = IsGroupEdit(sender);

            using (dialog_Country propertiesForm = new dialog_Country())
            {
                Group groupInfo = this._nodeList[TreeViewUP.SelectedNode.FullPath] as Group;
                string selectedPath = TreeViewUP.SelectedNode.Text;
                // When adding, the selected node is the region itself. When editing, the selected
                // node is a country, so the region is its parent.
                string regionName = isGroupEdited ? TreeViewUP.SelectedNode.Parent.Text : TreeViewUP.SelectedNode.Text;
                propertiesForm.StartPosition = FormStartPosition.CenterParent;
                propertiesForm.config = this._config;
                propertiesForm.groupInfo = groupInfo;

                propertiesForm.isCountryEdit = isGroupEdited;

                propertiesForm.regionName = regionName;

                propertiesForm.node = this._nodes;

                string strSelectedNode = this.TreeViewUP.SelectedNode.Name;

                if (propertiesForm.ShowDialog() == DialogResult.OK)
                {
                    UpdateTreeView();
                    SelectMatchingNodes(this.TreeViewUP, strSelectedNode);
                }
            }
        }

        public void Customer_Click(object sender, EventArgs e)
        {
            bool isGroupEdited = IsGroupEdit(sender);

            using (dialog_Customer propertiesForm = new dialog_Customer())
            {
                Group groupInfo = this._nodeList[TreeViewUP.SelectedNode.FullPath] as Group;
                string selectedPath = TreeViewUP.SelectedNode.Text;
                string regionName;
                string countryName;
                // Editing starts from a customer node, so region and country are its grandparent
                // and parent. Adding starts from a country node, so they are its parent and
                // itself.
                if (isGroupEdited)
                {
                    regionName = TreeViewUP.SelectedNode.Parent.Parent.Text;
                    countryName = TreeViewUP.SelectedNode.Parent.Text;
                }
                else
                {
                    regionName = TreeViewUP.SelectedNode.Parent.Text;
                    countryName = TreeViewUP.SelectedNode.Text;
                }
                propertiesForm.StartPosition = FormStartPosition.CenterParent;
                propertiesForm.config = this._config;
                propertiesForm.groupInfo = groupInfo;

                propertiesForm.isCustomerEdit = isGroupEdited;

                propertiesForm.regionName = regionName;
                propertiesForm.countryName = countryName;

                propertiesForm.node = this._nodes;

                string strSelectedNode = this.TreeViewUP.SelectedNode.Name;

                if (propertiesForm.ShowDialog() == DialogResult.OK)
                {
                    UpdateTreeView();
                    SelectMatchingNodes(this.TreeViewUP, strSelectedNode);
                }
            }
        }

        public void AssetOne_Click(object sender, EventArgs e)
        {
            bool isGroupEdited = IsGroupEdit(sender);

            using (dialog_AssetOne propertiesForm = new dialog_AssetOne())
            {
                Group groupInfo = this._nodeList[TreeViewUP.SelectedNode.FullPath] as Group;
                string selectedPath = TreeViewUP.SelectedNode.Text;
                propertiesForm.StartPosition = FormStartPosition.CenterParent;
                propertiesForm.config = this._config;

                propertiesForm.groupInfo = groupInfo;

                propertiesForm.isAssetEdit = isGroupEdited;

                propertiesForm.node = this._nodes;

                // Same logical-path rule as in AfterSelect. The root must not be selected, because
                // its FullPath is one character shorter than the count removed, and Remove would
                // throw ArgumentOutOfRangeException.
                propertiesForm.logicalPath = this.TreeViewUP.SelectedNode.FullPath.Remove(0, this.TreeViewUP.Nodes[0].Text.Length + 1).Replace('\\', '_');

                string strSelectedNode = this.TreeViewUP.SelectedNode.Name;

                if (propertiesForm.ShowDialog() == DialogResult.OK)
                {
                    UpdateTreeView();
                    SelectMatchingNodes(this.TreeViewUP, strSelectedNode);
                }
            }
        }

        public void AssetTwo_Click(object sender, EventArgs e)
        {
            // Does nothing when no node is selected; the other group handlers assume a selection
            // exists.
            if (TreeViewUP.SelectedNode != null)
            {
                using (dialog_AssetTwo propertiesForm = new dialog_AssetTwo())
                {
                    Group groupInfo = this._nodeList[TreeViewUP.SelectedNode.FullPath] as Group;
                    string selectedPath = TreeViewUP.SelectedNode.Text;
                    propertiesForm.StartPosition = FormStartPosition.CenterParent;
                    
                    propertiesForm.config = this._config;
                    
                    propertiesForm.groupInfo = groupInfo;

                    propertiesForm.isAssetEdit = IsGroupEdit(sender);

                    propertiesForm.logicalPath = this.TreeViewUP.SelectedNode.FullPath.Remove(0, this.TreeViewUP.Nodes[0].Text.Length + 1).Replace('\\', '_');

                    string strSelectedNode = this.TreeViewUP.SelectedNode.Name;

                    if (propertiesForm.ShowDialog() == DialogResult.OK)
                    {
                        UpdateTreeView();
                        SelectMatchingNodes(this.TreeViewUP, strSelectedNode);
                    }
                }
            }
        }

        /// <summary>
        /// After confirmation the group is deleted by its logical path. The parent's Name is kept
        /// so the parent can be reselected after the rebuild, since the deleted node no longer
        /// exists.
        /// </summary>
        public void DeleteGroup_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete " + this.TreeViewUP.SelectedNode.Text + "? This will delete all files below it and this change cannot be undone.", "Delete - " + this.TreeViewUP.SelectedNode.FullPath, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {

                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // At the root Parent is null, so this throws and the catch reports that the
                    // node cannot be deleted.
                    string parent = this.TreeViewUP.SelectedNode.Parent.Text;
                    string logicalPath = this.TreeViewUP.SelectedNode.FullPath.Remove(0, this.TreeViewUP.Nodes[0].Text.Length + 1).Replace('\\', '_');

                    string strSelectedNode = this.TreeViewUP.SelectedNode.Parent.Name;

                    Actions.DeleteGroup(logicalPath);

                    UpdateTreeView();
                    SelectMatchingNodes(this.TreeViewUP, strSelectedNode);                    
                    Cursor.Current = Cursors.Default;

                }
                catch (Exception n)
                {
                    MessageBox.Show("Cannot delete " + this.TreeViewUP.SelectedNode.Text + ". " + n.Message, _config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Returns true only when the sender is a ToolStripMenuItem or Label whose Text contains
        /// "Edit", case-sensitively. "Edit Region" gives true and "Add Region" gives false. Any
        /// other sender type, such as a PictureBox, counts as an add.
        /// </summary>
        private bool IsGroupEdit(object sender)
        {
            bool isGroupEdited = false;
            if (sender is ToolStripMenuItem)
            {
                if ((sender as ToolStripMenuItem).Text.Contains("Edit"))
                {
                    isGroupEdited = true;
                }
            }
            else if (sender is Label)
            {
                if ((sender as Label).Text.Contains("Edit"))
                {
                    isGroupEdited = true;
                }
            }
            return isGroupEdited;
        }

        /// <summary>
        /// A selected root maps to the global group ""; any other node maps to its
        /// underscore-joined path. _config.Users supplies the group type.
        /// </summary>
        public void AddUser_Click(object sender, EventArgs e)
        {
            string selectedGroup;
            if (TreeViewUP.SelectedNode.FullPath.Equals(TreeViewUP.Nodes[0].Text))
            {
                selectedGroup = "";
            }
            else
            {
                selectedGroup = TreeViewUP.SelectedNode.FullPath.Remove(0, TreeViewUP.Nodes[0].Text.Length + 1).Replace("\\", "_");
            }
            AddToGroup(selectedGroup, this._config.Users);                
        }

        public void AddAdministrator_Click(object sender, EventArgs e)
        {
            string selectedGroup;
            if (TreeViewUP.SelectedNode.FullPath.Equals(TreeViewUP.Nodes[0].Text))
            {
                selectedGroup = "";
            }
            else
            {
                selectedGroup = TreeViewUP.SelectedNode.FullPath.Remove(0, TreeViewUP.Nodes[0].Text.Length + 1).Replace("\\", "_");
            }
            AddToGroup(selectedGroup, this._config.Administrators);
        }

        public void AddGlobalAdministrator_Click(object sender, EventArgs e)
        {
            AddToGroup("", this._config.Administrators);
        }

        public void AddGlobalUser_Click(object sender, EventArgs e)
        {
            AddToGroup("", this._config.Users);
        }

        /// <summary>
        /// CheckGroupLimit returns -1 when the group does not exist, 0 when it is full, and 1 when
        /// there is room. Any other value does nothing. After OK the lists are reloaded for
        /// strGroupName, which also makes it the new _selectedGroup. An InvalidOperationException
        /// is shown; any other exception is dropped with no message.
        /// </summary>
        private void AddToGroup(string strGroupName, string strGroupType)
        {
            try
            {
                int count = Actions.CheckGroupLimit(strGroupName, strGroupType);

                if (count == -1)
                {                    
                    MessageBox.Show("Error - The specified group has not been created in the system.\n\nCannot add a user to " + strGroupName + ".", this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                }
                else if (count == 0) //No
                {
                    MessageBox.Show("Group Limit reached, cannot add anyone else to group.", this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                }
                else if (count == 1)
                {
                    using (dialog_UserMethods userMethodsForm = new dialog_UserMethods(strGroupName, strGroupType, this._globalAdmin))
                    {
                        userMethodsForm.StartPosition = FormStartPosition.CenterParent;
                        if (userMethodsForm.ShowDialog() == DialogResult.OK)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            
                            //update user and admin screens
                            InitalizeAdminUserLists(strGroupName);

                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
            }
            catch (InvalidOperationException i)
            {
                MessageBox.Show(i.Message, this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            }
            catch (Exception) 
            { 
            }
        }

        /// <summary>
        /// The selection count is checked, but the focused row is the one read. Its cells, in
        /// FormatRow's order of name, email and expiry, are copied into the array passed to Edit.
        /// </summary>
        private void EditUser_Click(object sender, EventArgs e)
        {
            try
            {
                string selectedGroup;
                if (TreeViewUP.SelectedNode.FullPath.Equals(TreeViewUP.Nodes[0].Text))
                {
                    selectedGroup = "";
                }
                else
                {
                    selectedGroup = TreeViewUP.SelectedNode.FullPath.Remove(0, TreeViewUP.Nodes[0].Text.Length + 1).Replace("\\", "_");
                }

                if (userListView.SelectedItems.Count >= 1)
                {
                    string[] personDetails = new string[userListView.FocusedItem.SubItems.Count];
                    for (int i = 0; i < userListView.FocusedItem.SubItems.Count; i++)
                    {
                        personDetails[i] = userListView.FocusedItem.SubItems[i].Text;
                    }
                    Edit(personDetails, this._config.Users, selectedGroup);
                }
            }
            catch (InvalidOperationException i)
            {
                MessageBox.Show(i.Message, this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            }
            catch (Exception) 
            {

            }
        }

        private void EditAdministrator_Click(object sender, EventArgs e)
        {
            try
            {
                string selectedGroup;
                if (TreeViewUP.SelectedNode.FullPath.Equals(TreeViewUP.Nodes[0].Text))
                {
                    selectedGroup = "";
                }
                else
                {
                    selectedGroup = TreeViewUP.SelectedNode.FullPath.Remove(0, TreeViewUP.Nodes[0].Text.Length + 1).Replace("\\", "_");
                }

                if (adminListView.SelectedItems.Count >= 1)
                {
                    string[] personDetails = new string[adminListView.FocusedItem.SubItems.Count];
                    for (int i = 0; i < adminListView.FocusedItem.SubItems.Count; i++)
                    {
                        personDetails[i] = adminListView.FocusedItem.SubItems[i].Text;
                    }
                    Edit(personDetails, this._config.Administrators, selectedGroup);
                }
            }
            catch (InvalidOperationException i)
            {
                MessageBox.Show(i.Message, this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            }
            catch (Exception) 
            { 
            }
        }

        /// <summary>
        /// The dialog receives the group name through m_strGroupName. After OK the lists are
        /// reloaded for _selectedGroup rather than for strSelectedPath.
        /// </summary>
        private void Edit(string[] strPersonDetails, string strGroupType, string strSelectedPath)
        {
            try
            {
                using (dialog_UserMethods userMethodsForm = new dialog_UserMethods(strPersonDetails, strGroupType, this._globalAdmin))
                {
                    userMethodsForm.m_strGroupName = strSelectedPath;
                    userMethodsForm.StartPosition = FormStartPosition.CenterParent;
                    if (userMethodsForm.ShowDialog() == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        InitalizeAdminUserLists(this._selectedGroup);
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch (InvalidOperationException i)
            {
                MessageBox.Show(i.Message, this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            }
            catch (Exception) 
            { 
            }
        }

        private void DeleteUser_Click(object sender, EventArgs e)
        {
            if (userListView.SelectedItems.Count >= 1)
            {
                this.Delete(userListView.FocusedItem.Text, this._config.Users);
            }
        }

        private void DeleteAdministrator_Click(object sender, EventArgs e)
        {
            if (adminListView.SelectedItems.Count >= 1)
            {
                this.Delete(adminListView.FocusedItem.Text, this._config.Administrators);
            }
        }

        /// <summary>
        /// Confirmation is asked before the logged-user check, so trying to delete yourself shows
        /// two messages. If DeleteUser throws anything, the user is offered removal of their
        /// permission from the current group instead.
        /// </summary>
        private void Delete(string strPerson, string strGroupType)
        {
            if (MessageBox.Show("Are you sure you want to delete: " + strPerson + "?", this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    if (strPerson.Equals(this._config.LoggedUser))
                        MessageBox.Show("Cannot delete the logged in user: " + strPerson, this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    else
                    {
                        Actions.DeleteUser(strPerson, this._config.LoggedUser);
                        InitalizeAdminUserLists(this._selectedGroup);
                    }
                }
                catch (Exception) 
                {
                    if (MessageBox.Show("Could not delete: " + strPerson + "\r\nDo you want to remove their permission from this group?", this._config.ReplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        RemovePermission(strPerson, strGroupType);
                }
                Cursor.Current = Cursors.Default;
            }
        }

        private void RemoveUserPermission_Click(object sender, EventArgs e)
        {
            if (userListView.SelectedItems.Count >= 1)
            {
                RemovePermission(userListView.FocusedItem.Text, this._config.Users);
            }
        }

        private void RemoveAdministratorPermission_Click(object sender, EventArgs e)
        {
            if (adminListView.SelectedItems.Count >= 1)
            {
                RemovePermission(adminListView.FocusedItem.Text.ToString(), this._config.Administrators);
            }
        }

        /// <summary>
        /// Acts on _selectedGroup, so the permission removed is the one for the group whose lists
        /// were loaded last. For the global group the prompt reads "Global" plus the group type.
        /// The lists are reloaded whether or not the removal threw.
        /// </summary>
        private void RemovePermission(string strPerson, string strGroupType)
        {
            if (strPerson.Equals(this._config.LoggedUser))
            {
                MessageBox.Show("Can not remove permission of logged on user:" + strPerson, this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                return;
            }
            string strTemp = "";
            if (this._selectedGroup.Equals(""))
            {
                strTemp = "Global " + strGroupType;
            }
            else
            {
                strTemp = this._selectedGroup;
            }
            if (MessageBox.Show("Remove access to " + strTemp + "?", this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    Actions.RemoveUserPermission(this._selectedGroup, strGroupType, strPerson);
                }
                catch (SystemException s)
                {
                    MessageBox.Show("Could not remove permission to " + strTemp + " " + s.Message, this._config.ReplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                }
                InitalizeAdminUserLists(this._selectedGroup);
                Cursor.Current = Cursors.Default;
            }
        }
        
        private void ViewUserPermissions_Click(object sender, EventArgs e)
        {
            if (userListView.SelectedItems.Count >= 1)
            {
                this.ViewPermissions(userListView.FocusedItem.Text);
            }
        }

        private void ViewAdminPermissions_Click(object sender, EventArgs e)
        {
            if (adminListView.SelectedItems.Count >= 1)
            {
                this.ViewPermissions(adminListView.FocusedItem.Text);
            }
        }

        private void ViewPermissions(string strUser)
        {
            using (dialog_ViewPermissions viewPermissionsForm = new dialog_ViewPermissions(strUser))
            {
                viewPermissionsForm.StartPosition = FormStartPosition.CenterParent;
                viewPermissionsForm.ShowDialog();
            }
        }
        
        /// <summary>
        /// Targets the JOB INFO logger under the node's LOGGED_DATA folder; true starts it and
        /// Stop_Click passes false to stop it.
        /// </summary>
        private void Start_Click(object sender, EventArgs e)
        {
            string selectedNode = this.TreeViewUP.SelectedNode.FullPath;

            string nodePath = (this._nodeList[selectedNode] as Group).NodePath + "\\LOGGED_DATA\\JOB INFO";

            if (!Replication.SetReplicationLoggerStatus(this._config.ServerName, nodePath, "", true))
            {
                MessageBox.Show("Warning - could not start Job Information job. ", this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void Stop_Click(object sender, EventArgs e)
        {
            string selectedNode = this.TreeViewUP.SelectedNode.FullPath;

            string nodePath = (this._nodeList[selectedNode] as Group).NodePath + "\\LOGGED_DATA\\JOB INFO";

            if (!Replication.SetReplicationLoggerStatus(this._config.ServerName, nodePath, "", false))
            {
                MessageBox.Show("Warning - could not stop Job Information job. ", this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void EnterJobInfo_Click(object sender, EventArgs e)
        {

            TreeNode st = TreeViewUP.SelectedNode;
            string selectedNode = this.TreeViewUP.SelectedNode.FullPath;
            
            string selectedGroup = (this._nodeList[selectedNode] as Group).NodePath;

            String strSelectedNode = this.TreeViewUP.SelectedNode.Name;
            
            // rbc starts at 256 and is passed by reference with the header string for the template
            // call to fill.
            string jobInfoHeader = null;
            uint rbc = 256;
            bool bSuccess = Replication.GetReplicationLoggerHeaderTemplate(this._config.ServerName, selectedGroup, "", ref jobInfoHeader, ref rbc);
            string[] JobNames = null;
            if (bSuccess)
            {
                if (jobInfoHeader != "")
                {
                    var delimiter = new[] { "\r\n" };
                    // Each non-empty line of the template is one field, and its label is the text
                    // before the first colon.
                    var tempJobNames = jobInfoHeader.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                    JobNames = new string[tempJobNames.Length];
                    string[] delimiter2 = null;

                    //Get valid labels
                    for (int n = 0; n < tempJobNames.Length; n++)
                    {

                        delimiter2 = tempJobNames[n].Split(':');
                        JobNames[n] = delimiter2[0];
                    }

                    // Returns null when the form is cancelled, in which case nothing is saved or
                    // rebuilt.
                    string[] jobInfoDataBuffer = GetEnterInformationForm(JobNames);
                    if(jobInfoDataBuffer != null)
                    {
                        int indexOfQuote = 0;
                        indexOfQuote = jobInfoHeader.IndexOf('"');

                        // For field n, the quoted span in template line n, from its first quote to
                        // its last inclusive, gives a length. That many characters are removed
                        // from the first quote still present in the whole header, and the entered
                        // value is inserted there. Example: with "Name:\"abc\"" first, the span is
                        // 5 characters, so "\"abc\"" becomes the typed value. The next search then
                        // lands on the second line's quote, provided the typed value contains no
                        // quote character.
                        for (int n = 0; n < jobInfoDataBuffer.Length; n++)
                        {
                            delimiter2 = tempJobNames[n].Split(':');
                            JobNames[n] = delimiter2[0];

                            int start = tempJobNames[n].IndexOf('"');
                            int end = tempJobNames[n].LastIndexOf('"');
                            end += 1;

                            StringBuilder original = new StringBuilder(jobInfoHeader);
                            original.Remove(indexOfQuote, end - start);
                            original.Insert(indexOfQuote, jobInfoDataBuffer[n]);
                            jobInfoHeader = original.ToString();

                            //reget next colon position from new updated string
                            indexOfQuote = jobInfoHeader.IndexOf('"');
                        }

                        // The save may create folders, so the tree is rebuilt and the node is
                        // reselected by its Name.
                        SaveJobInformationHeaderData(this._config.ServerName, selectedGroup, "", jobInfoHeader);
                        UpdateTreeView();
                        SelectMatchingNodes(this.TreeViewUP, strSelectedNode);
                    }
                }
                else
                {
                    MessageBox.Show("No Job Information header details found.\r\n\r\nPlease check " + selectedGroup + " for information.ini header details.", this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// CreateDirectory does nothing if LOGGED_DATA already exists. A warning appears if the
        /// header write fails, or if it succeeds but the JOB INFO folder still does not exist. The
        /// logger is then started whatever happened.
        /// </summary>
        private void SaveJobInformationHeaderData(string serverName, string path, string v, string buffer)
        {
            //added to automatically make LOGGED_DATA and JOB INFO folders - so users dont have to have ODLs in there already.
            Directory.CreateDirectory(path + "\\LOGGED_DATA");
            string jobInfoLogFile = path + "\\LOGGED_DATA\\JOB INFO";

            if (!Replication.SetReplicationLoggerHeader(serverName, jobInfoLogFile, "", buffer))
            {
                MessageBox.Show("Warning - could not save Job Information data. ", this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                if (!Directory.Exists(jobInfoLogFile))
                {
                    MessageBox.Show("Warning - could not save Job Information data. ", this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            //start job up once the data is entered.
            Replication.SetReplicationLoggerStatus(serverName, jobInfoLogFile, "", true);
        }

        /// <summary>
        /// Builds a modal form at run time with one label and text box per name, row i sitting at y
        /// = 32 + 28 * i, so the third row (i = 2) is at y 88. Each box takes at most 32
        /// characters. It returns null on Cancel; on OK it returns one string per name, with "" for
        /// empty boxes.
        /// </summary>
        private string[] GetEnterInformationForm(string[] JobInfoNames)
        {
            Form EnterInformationForm = new Form();

            Panel panelEnterInformation = new Panel();
            panelEnterInformation.Location = new System.Drawing.Point(16, 17);
            panelEnterInformation.Size = new System.Drawing.Size(371, 400);
            panelEnterInformation.TabIndex = 3;
            panelEnterInformation.AutoScroll = false;

            // AutoScroll is switched off while the horizontal bar is disabled and hidden, then
            // switched back on, so the panel scrolls vertically only.
            panelEnterInformation.HorizontalScroll.Enabled = false;
            panelEnterInformation.HorizontalScroll.Visible = false;
            panelEnterInformation.HorizontalScroll.Maximum = 0;
            panelEnterInformation.AutoScroll = true;

            EnterInformationForm.Controls.Add(panelEnterInformation);
            EnterInformationForm.Text = "Enter Job Information";
            EnterInformationForm.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            EnterInformationForm.AutoScaleMode = AutoScaleMode.Font;
            EnterInformationForm.ClientSize = new Size(400, 495);

            TextBox[] textBox = new TextBox[JobInfoNames.Length];
            Label[] label = new Label[JobInfoNames.Length];
            string[] labelNames = new string[JobInfoNames.Length];

            for (int i = 0; i < textBox.Length; i++)
            {
                TextBox newTextBox = new TextBox();
                textBox[i] = newTextBox;

                newTextBox.MaxLength = 32;
                newTextBox.Location = new System.Drawing.Point(172, 32 + (i * 28));
                newTextBox.Visible = true;
                panelEnterInformation.Controls.Add(newTextBox);

                labelNames[i] = JobInfoNames[i];

                Label newLabel = new Label();
                label[i] = newLabel;

                newLabel.Name = labelNames[i];
                newLabel.Text = labelNames[i];
                newLabel.Location = new System.Drawing.Point(10, 32 + (i * 28));
                newLabel.Visible = true;
                panelEnterInformation.Controls.Add(newLabel);                                
            }

            Button EnterInfoOkButton = new Button();
            Button EnterInfoCancelButton = new Button();

            EnterInformationForm.Controls.Add(EnterInfoOkButton);
            EnterInformationForm.Controls.Add(EnterInfoCancelButton);

            EnterInformationForm.AcceptButton = EnterInfoOkButton;
            EnterInformationForm.CancelButton = EnterInfoCancelButton;
            
            EnterInfoOkButton.Text = "OK";
            EnterInfoOkButton.Location = new System.Drawing.Point(226, 430);
            EnterInfoOkButton.Size = new System.Drawing.Size(83, 29);
            EnterInfoOkButton.TabIndex = 1;
            EnterInfoOkButton.UseVisualStyleBackColor = true;
            
            EnterInfoCancelButton.Text = "Cancel";
            EnterInfoCancelButton.Location = new System.Drawing.Point(315, 430);
            EnterInfoCancelButton.Size = new System.Drawing.Size(73, 28);
            EnterInfoCancelButton.TabIndex = 2;
            EnterInfoCancelButton.UseVisualStyleBackColor = true;

            // The buttons' DialogResult values close the form and become ShowDialog's result
            // without any click handlers.
            EnterInfoOkButton.DialogResult = DialogResult.OK;
            EnterInfoCancelButton.DialogResult = DialogResult.Cancel;

            EnterInformationForm.StartPosition = FormStartPosition.CenterScreen;
            EnterInformationForm.FormBorderStyle = FormBorderStyle.FixedDialog;

            DialogResult dialogResult = EnterInformationForm.ShowDialog();

            string[] buffer = null;

            if (dialogResult == DialogResult.OK)
            {
                buffer = new string[JobInfoNames.Length];
                for (int n = 0; n < textBox.Length; n++)
                {
                    if (textBox[n].Text != string.Empty)
                    {
                        buffer[n] = Convert.ToString(textBox[n].Text);
                    }
                    else
                    {
                        buffer[n] = "";
                    }
                }
            }

            return buffer;
        }

        /// <summary>
        /// The Text is a folder name or "Configure". ConfigureLogger uses it only in its error
        /// message; the logger is found from the selected node.
        /// </summary>
        private void Configure_Click(object sender, EventArgs e)
        {

            ToolStripItem menuItem = sender as ToolStripItem;
            ConfigureLogger(menuItem.Text);
        }

        /// <summary>
        /// The plain "Monitor" item targets the selected node, or its LOGGED_DATA folder when one
        /// exists. A submenu entry targets the child node at FullPath plus the folder name, which
        /// must be present in _nodeList. The monitor program is started from the ORC_BIN channel
        /// directory, and any failure shows one generic message.
        /// </summary>
        private void Monitor_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripItem menuItem = sender as ToolStripItem;
                string selectedPath = "";
                string selectedGroup = "";
                if (menuItem.Text.Equals("Monitor"))
                {
                    selectedPath = this.TreeViewUP.SelectedNode.FullPath;
                }
                else
                {
                    selectedPath = this.TreeViewUP.SelectedNode.FullPath + "\\" + menuItem.Text;
                }
                selectedGroup = (this._nodeList[selectedPath] as Group).NodePath;
                if (menuItem.Text.Equals("Monitor"))
                {
                    if (Directory.Exists(selectedGroup + "\\LOGGED_DATA"))
                    {
                        selectedGroup = selectedGroup + "\\LOGGED_DATA";
                    }
                }
                string channelFile = Channels.GetChannelDir(_config.ServerName, "ORC_BIN");

                StartProcess("start.orm /S \"" + selectedGroup + "\"", channelFile + "\\cfmon_nt.exe");
            }
            catch
            {
                MessageBox.Show("Could not open Configurable Monitor.", _config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Same path rules as Monitor_Click, with the plain "Trend" item and the trend program.
        /// </summary>
        private void Trend_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripItem menuItem = sender as ToolStripItem;
                string selectedPath = "";
                if (menuItem.Text.Equals("Trend"))
                {
                    selectedPath = this.TreeViewUP.SelectedNode.FullPath;
                }
                else
                {
                    selectedPath = this.TreeViewUP.SelectedNode.FullPath + "\\" + menuItem.Text;
                }
                string selectedGroup = (this._nodeList[selectedPath] as Group).NodePath;
                if (menuItem.Text.Equals("Trend"))
                {
                    if (Directory.Exists(selectedGroup + "\\LOGGED_DATA"))
                    {
                        selectedGroup = selectedGroup + "\\LOGGED_DATA";
                    }
                }
                string channelFile = Channels.GetChannelDir(_config.ServerName, "ORC_BIN");

                StartProcess("start.ort /S \"" + selectedGroup + "\"", channelFile + "\\trend_nt.exe");
            }
            catch
            {
                MessageBox.Show("Could not open Trends.", _config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Logger 1 is used only when at least one replication logger exists; FASTLOG_Click needs
        /// at least two and uses logger 2.
        /// </summary>
        private void SLOWLOG_Click(object sender, EventArgs e)
        {
            if (Replication.GetReplicationNumberLoggers(this._config.ServerName) >= 1)
            {
                string strDirName = Replication.GetReplicationLoggerDir(this._config.ServerName, 1);

                ConfigureLogger(strDirName);
            }
        }

        private void FASTLOG_Click(object sender, EventArgs e)
        {
            if (Replication.GetReplicationNumberLoggers(this._config.ServerName) >= 2)
            {
                string strDirName = Replication.GetReplicationLoggerDir(this._config.ServerName, 2);

                ConfigureLogger(strDirName);
            }

        }


        /// <summary>
        /// Gets the subscriber logger key for the selected node's directory, converts it to a
        /// logger number and starts resub_cf.exe. For logger 3 on server SRV the arguments are
        /// "3/SSRV". Any exception is reported as the named logger not existing.
        /// </summary>
        private void ConfigureLogger(string strDirName)
        {
            try
            {
                string selectedGroup = (this._nodeList[this.TreeViewUP.SelectedNode.FullPath] as Group).NodePath;

                int rcb = 0;
                string strSubscribingLoggerKey = Replication.GetSubscriberLoggerKey(this._config.ServerName, selectedGroup, "", ref rcb);

                int iLoggerNumber = Replication.GetLoggerNumber(this._config.ServerName, strSubscribingLoggerKey);
                string channelFile = Channels.GetChannelDir(_config.ServerName, "ORC_BIN");
                Process procSLOW = new Process();
                ProcessStartInfo startSLOW = new ProcessStartInfo();
                startSLOW.Arguments = (iLoggerNumber).ToString() + "/S" + this._config.ServerName;
                startSLOW.FileName = channelFile + "\\resub_cf.exe";
                procSLOW.StartInfo = startSLOW;
                procSLOW.Start();
            }
            catch
            {
                MessageBox.Show(strDirName + " logger does not exist.", this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Starts the process and returns at once, without waiting for it or reading its output.
        /// </summary>
        private void StartProcess(string strArguments, string strFileName)
        {
            Process proc = new Process();
            ProcessStartInfo start = new ProcessStartInfo();
            start.Arguments = strArguments;
            start.FileName = strFileName;
            proc.StartInfo = start;
            proc.Start();
        }

        /// <summary>
        /// Passes the node's directory to explorer.exe as its argument, after checking that the
        /// directory still exists.
        /// </summary>
        private void Explore_Click(object sender, EventArgs e)
        {
            string selectedGroup = (this._nodeList[this.TreeViewUP.SelectedNode.FullPath] as Group).NodePath;

            if (Directory.Exists(selectedGroup))
            {
                StartProcess(selectedGroup, "explorer.exe");
            }
            else
            {
                MessageBox.Show("System cannot find the directory specified.", _config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Membership of the logged user in the UP_KeyGen_Administrators group decides the result.
        /// For members the key view is shown and filled: levels other than 5 get a trailing
        /// backslash on the path, and wells use the bare path. Callers treat the returned flag as
        /// an administrator right.
        /// </summary>
        private bool DisplayKeys(string strRelevantNodePath, int groupLevel)
        {
            bool isAdmin = User_Query.UserQuery.IsInGroup(this._config.LoggedUser, "UP_KeyGen_Administrators");
            if (isAdmin)
            {
                //display key ...
                DisplayKeyView(isAdmin);

                if (groupLevel != 5)
                {
                    IntializeKeyList(strRelevantNodePath + "\\");
                }
                else
                {
                    IntializeKeyList(strRelevantNodePath);
                }
            }
            return isAdmin;
        }

        /// <summary>
        /// _selectedGroup is set before the query, so it changes even when the query fails. Both
        /// lists are cleared first. Any exception leaves them empty or partly filled, with no
        /// message.
        /// </summary>
        private void InitalizeAdminUserLists(string groupName)
        {
            DisplayListViews(true);

            if (groupName.Equals(""))
            {
                this.adminListLabel.Text = "Global Administrator List:";
                this.userListLabel.Text = "Global User List:";
            }
            else
            {
                this.adminListLabel.Text = "Administrator List:";
                this.userListLabel.Text = "User List:";
            }
            
            this._selectedGroup = groupName;

            this.adminListView.Items.Clear();
            this.userListView.Items.Clear();
            
            try
            {
                XDocument xmlDom = new XDocument();
                xmlDom = UserQuery.GetGroupMembers(groupName);

                // Matching is by element name, using the Administrators and Users names from
                // configuration at any depth of the returned document.
                IEnumerable<XElement> admins = from node in xmlDom.Descendants(this._config.Administrators) select node;
                foreach (XElement admin in admins)
                {
                    FormatRow(this.adminListView, admin);
                }

                IEnumerable<XElement> users = from node in xmlDom.Descendants(this._config.Users) select node;
                foreach (XElement user in users)
                {
                    FormatRow(this.userListView, user);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each element needs Name, Email and Expiry children; a missing one makes Element return
        /// null and throw. Only the part of the expiry text before the first space is displayed.
        /// Saved settings are reloaded for every row.
        /// </summary>
        private void FormatRow(ListView view, XElement element)
        {
            //Populate User Information
            ListViewItem listItem = new ListViewItem(element.Element("Name").Value);
            listItem.SubItems.Add(element.Element("Email").Value);

            string expiryDate = element.Element("Expiry").Value;
            if (!expiryDate.Equals(""))
            {
                DateTime chosenDate = DateTime.Parse(expiryDate);
                TimeSpan remainingDays = chosenDate.Subtract(DateTime.Now);
                string[] userExpiryDisplayCount = expiryDate.Split(' '); //Strip time out as it clutters box distracting the user if expired
                listItem.SubItems.Add(userExpiryDisplayCount[0]);

                _config.GlobalSettings.GetSavedSettings();
                // The expiry colour applies at or below its day count, and the warning colour then
                // overrides it while the date is still ahead. With counts 0 and 7: 3 days left
                // gives warning, -2 days gives expiry, 10 days keeps the default colour.
                if (remainingDays.TotalDays <= this._config.GlobalSettings.UserExiryDaysCount)
                {
                    listItem.ForeColor = this._config.GlobalSettings.UserExpiryColour;                    
                }
                
                if (remainingDays.TotalDays > 0 && remainingDays.TotalDays <= this._config.GlobalSettings.UserWarningDaysCount)
                {
                    listItem.ForeColor = this._config.GlobalSettings.UserWarningColour;
                }
            }
            else
            {
                listItem.SubItems.Add(expiryDate);
            }

            view.Items.Add(listItem);
        }

        /// <summary>
        /// The menu opens at the cursor only for a right click with a row selected; the
        /// non-short-circuit &amp; still evaluates both sides.
        /// </summary>
        private void AdminListView_MouseUp(object sender, MouseEventArgs e)
        {          
            if (e.Button == MouseButtons.Right & adminListView.SelectedItems.Count > 0)
            {
                admin_contextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
        }

        private void UserListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right & userListView.SelectedItems.Count > 0)
            {
                this.user_contextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
        }

        /// <summary>
        /// The dialog receives the node's FullPath and its directory. After OK the key list is
        /// reloaded, but here the trailing backslash below level 5 is added only when
        /// ReplicationName is "Data To Desk". DeleteKey_Click, ExtendKey_Click and ViewKeys_Click
        /// add it below level 5 for any replication.
        /// </summary>
        public void GenerateKey_Click(object sender, EventArgs e)
        {
            using (dialog_CreateKeyGen newKeyDialog = new dialog_CreateKeyGen())
            {
                newKeyDialog.StartPosition = FormStartPosition.CenterParent;
                newKeyDialog.config = this._config;
                newKeyDialog.assetPath = this.TreeViewUP.SelectedNode.FullPath;
                newKeyDialog.logicalKeyPath = (this._nodeList[newKeyDialog.assetPath] as Group).NodePath;
                if (newKeyDialog.ShowDialog() == DialogResult.OK)
                {
                    // Re-draw generated keys list ... and buttons if global admin
                    string selectedGroup;
                    selectedGroup = (this._nodeList[newKeyDialog.assetPath] as Group).NodePath;
                    if (_config.ReplicationName.Equals("Data To Desk")
                        && TreeViewUP.SelectedNode.Level < 5)
                    {
                        selectedGroup = selectedGroup + "\\";
                    }
                    IntializeKeyList(selectedGroup);
                }
            }
        }

        /// <summary>
        /// DeleteSubscriberLoggerKey returns 1 when deleted, 0 when the key's job is still active,
        /// and -1 on failure. On 1 the key's .krl file is removed and the list reloaded. On 0 only
        /// a global administrator can force it: expire the key, disable its slow and fast loggers,
        /// delete it again, remove the file, reload. If removing the .krl file throws IOException,
        /// the method returns without reloading the list.
        /// </summary>
        private void DeleteKey_Click(object sender, EventArgs e)
        {
            if (generatedKeys_ListView.SelectedItems.Count == 1)
            {
                string selectedKeyPath = this.generatedKeys_ListView.FocusedItem.Text.Trim();

                //Changed to accommodate expired keys and extend action in key list functions
                if (MessageBox.Show("Are you sure you wish to delete " + selectedKeyPath + " key?", this._config.ReplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // The list is single-select, so the focused item is the one row counted
                        // above.
                        int iKeyDeletionResults = Replication.DeleteSubscriberLoggerKey(this._config.ServerName, selectedKeyPath);
                     
                        if (iKeyDeletionResults == 1)
                        {
                            // The .krl file sits in the folder of the node that GetPathFromKeyName
                            // names, and is named after the key.
                            string strKeyFile = Utils.GetPathFromGroupName("UP_Administrators_" + this._nodes.GetPathFromKeyName(selectedKeyPath)) + @"\" + selectedKeyPath + ".krl";
                            if (File.Exists(strKeyFile))
                            {
                                try
                                {
                                    File.Delete(strKeyFile);
                                }
                                catch (IOException ex)
                                {
                                    Console.WriteLine(ex.Message);
                                    return;
                                }
                            }

                            string selectedGroup;
                            selectedGroup = (this._nodeList[this.TreeViewUP.SelectedNode.FullPath] as Group).NodePath;
                            if (TreeViewUP.SelectedNode.Level < 5)
                            {
                                selectedGroup = selectedGroup + "\\";
                            }
                            IntializeKeyList(selectedGroup);
                        }
                        else if (iKeyDeletionResults == 0)
                        {
                            if (_globalAdmin)
                            {
                                //Update key log file to the current time making the key expired
                                Common.SYSTEMTIME tmEarliest = new Common.SYSTEMTIME(DateTime.Now);
                                Replication.ExtendSubscriberLoggerKey(this._config.ServerName, selectedKeyPath, ref tmEarliest);

                                //Added to disable keys on delete button pressed to override job still being active.
                                LoggerRequests.DisableLogger(this._config.ServerName, selectedKeyPath + "_Slow_Log");
                                LoggerRequests.DisableLogger(this._config.ServerName, selectedKeyPath + "_Fast_Log");

                                //Delete key from directory
                                Replication.DeleteSubscriberLoggerKey(this._config.ServerName, selectedKeyPath);
                                File.Delete(Utils.GetPathFromGroupName("UP_Administrators_" + _nodes.GetPathFromKeyName(selectedKeyPath)) + @"\" + selectedKeyPath + ".krl");

                                string selectedGroup;
                                selectedGroup = (this._nodeList[this.TreeViewUP.SelectedNode.FullPath] as Group).NodePath;
                                if (TreeViewUP.SelectedNode.Level < 5)
                                {
                                    selectedGroup = selectedGroup + "\\";
                                }
                                IntializeKeyList(selectedGroup);
                            }
                            else
                            {
                                MessageBox.Show("Unable to delete key - job is still active.", this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        else if (iKeyDeletionResults == -1)
                        {
                            MessageBox.Show("Unable to delete key: " + selectedKeyPath, this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        Cursor.Current = Cursors.Default;
                    }
                    catch (SystemException)
                    {
                        MessageBox.Show("Error trying to delete key: " + selectedKeyPath, this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            else
            {
                MessageBox.Show("No key selected for deletion.", this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Rows for keys with no expiry have a single cell, so SubItems[1] throws and the date
        /// passed on becomes "". A focused row is required; the context menu only opens when a row
        /// is selected.
        /// </summary>
        private void ExtendKey_Click(object sender, EventArgs e)
        {
            string expiryDate;
            try
            {
                expiryDate = this.generatedKeys_ListView.FocusedItem.SubItems[1].Text;
            }
            catch (ArgumentOutOfRangeException)
            {
                expiryDate = "";
            }
            using (dialog_ExtendKeyGen newKeyDialog = new dialog_ExtendKeyGen())
            {
                newKeyDialog.StartPosition = FormStartPosition.CenterParent;
                newKeyDialog.config = this._config;
                newKeyDialog.selectedKeyPath = this.generatedKeys_ListView.FocusedItem.Text.Trim();
                newKeyDialog.expiryDate = expiryDate;
                newKeyDialog.node = this._nodes;
                if(newKeyDialog.ShowDialog() == DialogResult.OK)
                {
                    // Re-draw generated keys list ... and buttons if global admin
                    string selectedGroup;
                    selectedGroup = (this._nodeList[this.TreeViewUP.SelectedNode.FullPath] as Group).NodePath;
                    if (TreeViewUP.SelectedNode.Level < 5)
                    {
                        selectedGroup = selectedGroup + "\\";
                    }
                    IntializeKeyList(selectedGroup);
                }

            }
        }

        /// <summary>
        /// The key list is reloaded after the dialog closes, whatever result it returns.
        /// </summary>
        public void ViewKeys_Click(object sender, EventArgs e)
        {
            using (dialog_GeneratedKeys viewGeneratedKeysForm = new dialog_GeneratedKeys())
            {
                viewGeneratedKeysForm.StartPosition = FormStartPosition.CenterParent;
                viewGeneratedKeysForm.config = this._config;
                viewGeneratedKeysForm.node = this._nodes;

                viewGeneratedKeysForm.globalAdmin = this._globalAdmin;

                string selectedGroup;

                selectedGroup = (this._nodeList[this.TreeViewUP.SelectedNode.FullPath] as Group).NodePath;
                if (TreeViewUP.SelectedNode.Level < 5)
                {
                    selectedGroup = selectedGroup + "\\";
                }
                viewGeneratedKeysForm.selectedKeyPath = selectedGroup;
                viewGeneratedKeysForm.ShowDialog();
                IntializeKeyList(selectedGroup);
            }
        }

        /// <summary>
        /// Walks the keys under strPath by passing the previous key name back in, starting from "",
        /// until the call returns null. A non-zero bBuf means the key has an expiry date, shown as
        /// Day/Month/Year without zero padding and coloured by the key thresholds, as FormatRow
        /// does for users. Image 7 marks a disabled key and 8 an enabled one.
        /// </summary>
        public void IntializeKeyList(string strPath)
        {
            string strKeyName = "";
            int bBuf = 0;
            int enabled = 0;
            Common.SYSTEMTIME tmEarliest = new Common.SYSTEMTIME(DateTime.Now);
            this.generatedKeys_ListView.Items.Clear();
            generatedKeys_ListView.BeginUpdate();
            while (strKeyName != null)
            {
                ListViewItem listItem = new ListViewItem();
                strKeyName = Replication.GetNextSubscriberLoggerKey(this._config.ServerName, strPath, "", strKeyName, ref bBuf, ref tmEarliest, ref enabled);

                listItem.Text = strKeyName;
                if (strKeyName != null)
                {
                    // if 1 no expiry job is live, no expiry date on job
                    // if 0 expiry job is dead, live date = expiry date
                    if (bBuf != 0)
                    {
                        listItem.SubItems.Add(tmEarliest.Day + "/" + tmEarliest.Month + "/" + tmEarliest.Year);

                        // SYSTEMTIME fields outside DateTime's ranges, such as month 0, make this
                        // constructor throw to the caller.
                        DateTime chosenDate = new DateTime(Convert.ToUInt16(tmEarliest.Year), Convert.ToInt32(tmEarliest.Month), Convert.ToInt32(tmEarliest.Day), Convert.ToInt32(tmEarliest.Hour), Convert.ToInt32(tmEarliest.Minute), Convert.ToInt32(tmEarliest.Second));
                        TimeSpan remainingDays = chosenDate.Subtract(DateTime.Now);

                        _config.GlobalSettings.GetSavedSettings();
                        if (remainingDays.TotalDays <= this._config.GlobalSettings.KeyExiryDaysCount)
                        {
                            listItem.ForeColor = this._config.GlobalSettings.KeyExpiryColour;
                        }

                        if (remainingDays.TotalDays > 0 && remainingDays.TotalDays <= this._config.GlobalSettings.KeyWarningDaysCount)
                        {
                            listItem.ForeColor = this._config.GlobalSettings.KeyWarningColour;
                        }
                    }

                    if (enabled == 0)
                    {
                        listItem.ImageIndex = 7;
                    }
                    else
                    {
                        listItem.ImageIndex = 8;
                    }
                    
                    this.generatedKeys_ListView.Items.Add(listItem);
                }
            }
            generatedKeys_ListView.EndUpdate();            
            generatedKeys_ListView.Refresh();
        }

        private void KeyListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right & generatedKeys_ListView.SelectedItems.Count > 0)
            {
                this.generatedKeys_ContextMenuItem.Show(Cursor.Position.X, Cursor.Position.Y);
            }
        }

        /// <summary>
        /// At the root Parent is null, which clears the selection; AfterSelect disables Back on the
        /// root.
        /// </summary>
        private void Back_Click(object sender, EventArgs e)
        {
            TreeViewUP.SelectedNode = TreeViewUP.SelectedNode.Parent;
        }

        /// <summary>
        /// Moves to the next sibling if there is one. Otherwise it moves to the next visible node,
        /// such as a child of an expanded node or a node further down another branch.
        /// </summary>
        private void Forward_Click(object sender, EventArgs e)
        {
            if (TreeViewUP.SelectedNode.NextNode != null)
            {
                TreeViewUP.SelectedNode = TreeViewUP.SelectedNode.NextNode;                
            }
            else if (TreeViewUP.SelectedNode.NextVisibleNode != null)
            {
                TreeViewUP.SelectedNode = TreeViewUP.SelectedNode.NextVisibleNode;
            }
            CheckPosition();
        }

        /// <summary>
        /// Disables Forward only when the node has neither a next sibling nor a next visible node.
        /// </summary>
        private void CheckPosition()
        {
            if (TreeViewUP.SelectedNode.NextNode == null && TreeViewUP.SelectedNode.NextVisibleNode == null)
            {
                this.forward_toolStripButton.Enabled = false;
            }
            else
            {
                this.forward_toolStripButton.Enabled = true;
            }
        }

        private void Help_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this._config.ReplicationName + " Help Documentation.", this._config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);                        
        }

        /// <summary>
        /// Rebuilds without the XML comparison OnChanged makes. SetRefreshedNode tests the top node
        /// too, so even the root or a childless well is reselected.
        /// </summary>
        private void Refresh_Click(object sender, EventArgs e)
        {
            string SelectedNode = this.TreeViewUP.SelectedNode.Name;

            UpdateTreeView();

            foreach (TreeNode node in this.TreeViewUP.Nodes)
                SetRefreshedNode(node, SelectedNode);       
        }

        public void SearchUsers()
        {
            using (dialog_SearchUsers searchForm = new dialog_SearchUsers(this._globalAdmin))
            {
                searchForm.StartPosition = FormStartPosition.CenterParent;
                searchForm.ShowDialog();
            }
        }

        /// <summary>
        /// Clicking a new column sorts it ascending and marks it "&gt; ". Clicking the same column
        /// again flips between "&gt; " ascending and "&lt; " descending. The old marker is stripped
        /// before the new column is marked, so one header carries a marker at a time. The chosen
        /// column index and order go to ListViewComparer.
        /// </summary>
        private void monitorlistView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ColumnHeader new_sorting_column = monitorlistView.Columns[e.Column];

            // Figure out the new sorting order.
            SortOrder sort_order;
            if (SortingColumn == null)
            {
                // New column. Sort ascending.
                sort_order = SortOrder.Ascending;
            }
            else
            {
                // See if this is the same column.
                if (new_sorting_column == SortingColumn)
                {
                    // Same column. Switch the sort order.
                    if (SortingColumn.Text.StartsWith("> "))
                        sort_order = SortOrder.Descending;
                    else
                        sort_order = SortOrder.Ascending;
                }
                else
                {
                    // New column. Sort ascending.
                    sort_order = SortOrder.Ascending;
                }

                // Remove the old sort indicator.
                SortingColumn.Text = SortingColumn.Text.Substring(2);
            }

            // Display the new sort order.
            SortingColumn = new_sorting_column;
            if (sort_order == SortOrder.Ascending)
                SortingColumn.Text = "> " + SortingColumn.Text;
            else
                SortingColumn.Text = "< " + SortingColumn.Text;

            // Create a comparer.
            monitorlistView.ListViewItemSorter =
                    new ListViewComparer(e.Column, sort_order);


            // Sort.
            this.monitorlistView.Sort();
        }


        

        /// <summary>
        /// Enter and Leave are focus events of the tab page, and Start is skipped when the timer is
        /// already running.
        /// </summary>
        private void tabUserMonitoring_Enter(object sender, EventArgs e)
        {
            if (!this.timerLoginUsers.Enabled)
                this.timerLoginUsers.Start();
        }

        private void tabUserMonitoring_Leave(object sender, EventArgs e)
        {
            timerLoginUsers.Stop();
        }


        /// <summary>
        /// Polled by timerLoginUsers every 1000 ms while the User Monitoring tab holds focus. The
        /// first call always redraws. Later calls redraw when Except finds an entry of either list
        /// missing from the other, using the entry type's default equality.
        /// </summary>
        private void processUsersList()
        {
            // Replaces the stored list on every tick before the comparison below.
            this.allUsersUpdatedList = Login.UserLoginListGetAll();
            if (bFirstOpen)
            {
                bFirstOpen = false;
                updateUserMonitoringList();
            }
            else
            {
                //If an entry is missing from either list updated the monitoring list (there's an add or subtraction)
                if (allUsersPrevious.Except(allUsersUpdatedList).Count() > 0 || allUsersUpdatedList.Except(allUsersPrevious).Count() > 0)
                    updateUserMonitoringList();
            }
            // The list reference is kept as the baseline for the next tick, whether or not a
            // redraw happened.
            this.allUsersPrevious = this.allUsersUpdatedList;
        }

        /// <summary>
        /// Rebuilds every row from allUsersUpdatedList. The columns are user, company, description,
        /// logon time and logoff time, with the logoff cell empty until the entry is marked logged
        /// out. Times are converted by Common.TimeetToDateTime and formatted with the current
        /// culture.
        /// </summary>
        private void updateUserMonitoringList()
        {
            monitorlistView.Items.Clear();

            monitorlistView.BeginUpdate();

            DateTime logonTime;
            DateTime logOffTime;
            string strlog_off_time = "";

            foreach (Login.USER_LOGIN_LIST_ENTRY entry in allUsersUpdatedList)
            {
                logonTime = new DateTime();
                logOffTime = new DateTime();
                strlog_off_time = "";

                logonTime = Common.TimeetToDateTime(entry.login_time.time);

                if (entry.bLoggedOut)
                {
                    logOffTime = Common.TimeetToDateTime(entry.logout_time.time);
                    strlog_off_time = logOffTime.ToString();
                }


                monitorlistView.Items.Add(new ListViewItem(new string[] { entry.szUser, entry.szCompany, entry.szUserDesc, logonTime.ToString(), strlog_off_time }));
            }

            monitorlistView.EndUpdate();
            monitorlistView.Refresh();
        }

        /// <summary>
        /// Fires every 1000 ms while the timer runs.
        /// </summary>
        private void timerLoginUsers_Tick(object sender, EventArgs e)
        {
            processUsersList();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// components holds the container-created parts (image list, context menus and timer). The
        /// base class disposes the child controls, including the action panes added to actionsPane.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires every designer event handler used above, including AfterSelect, NodeMouseHover,
        /// NodeMouseClick, the list MouseUp handlers, the context-menu clicks and the monitoring
        /// tab's Enter and Leave. It enables the timer, which the constructor then stops. The image
        /// list entries at indexes 7 and 8 are the key-list icons used by IntializeKeyList.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserProvision_UI));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatusbar = new System.Windows.Forms.ToolStripStatusLabel();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.tab_JobInfo = new System.Windows.Forms.TabPage();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tab_UserP = new System.Windows.Forms.TabPage();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.main_panel = new System.Windows.Forms.Panel();
            this.userListView = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.userListLabel = new System.Windows.Forms.Label();
            this.generatedKeys_ListView = new System.Windows.Forms.ListView();
            this.GeneratedKeys = new System.Windows.Forms.ColumnHeader();
            this.ExpiryDate = new System.Windows.Forms.ColumnHeader();
            this.adminListLabel = new System.Windows.Forms.Label();
            this.generatedKeysListLabel = new System.Windows.Forms.Label();
            this.adminListView = new System.Windows.Forms.ListView();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.mainPanelHeading = new System.Windows.Forms.Panel();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.controlPanel = new System.Windows.Forms.Panel();
            this.actionsPane = new System.Windows.Forms.Panel();
            this.panelActionsLabel = new System.Windows.Forms.Panel();
            this.lbl_Actions = new System.Windows.Forms.Label();
            this.TreeViewUP = new System.Windows.Forms.TreeView();
            this.tabUserMonitoring = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.monitorlistView = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.back_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.forward_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Refresh_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.Help_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.viewPermissionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generatedKeys_ContextMenuItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteKeyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.viewUserPermissionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.user_contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUserToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.admin_contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editAdministratorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeAdministratorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.viewAllPermissionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.User_ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.explore_UserContextMenuStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.seperator_toolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.monitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fsw = new System.IO.FileSystemWatcher();
            this.timerLoginUsers = new System.Windows.Forms.Timer(this.components);
            this.statusStrip.SuspendLayout();
            this.tab_JobInfo.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tab_UserP.SuspendLayout();
            this.main_panel.SuspendLayout();
            this.mainPanelHeading.SuspendLayout();
            this.controlPanel.SuspendLayout();
            this.panelActionsLabel.SuspendLayout();
            this.tabUserMonitoring.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.generatedKeys_ContextMenuItem.SuspendLayout();
            this.user_contextMenu.SuspendLayout();
            this.admin_contextMenu.SuspendLayout();
            this.User_ContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fsw)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatusbar});
            this.statusStrip.Location = new System.Drawing.Point(0, 676);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1037, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip";
            // 
            // lblStatusbar
            // 
            this.lblStatusbar.Name = "lblStatusbar";
            this.lblStatusbar.Size = new System.Drawing.Size(153, 17);
            this.lblStatusbar.Text = "Label: Logged on username";
            // 
            // imageListTree
            // 
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTree.Images.SetKeyName(0, "1_019.png");
            this.imageListTree.Images.SetKeyName(1, "1_039.png");
            this.imageListTree.Images.SetKeyName(2, "1_032.png");
            this.imageListTree.Images.SetKeyName(3, "1_035.png");
            this.imageListTree.Images.SetKeyName(4, "1_036.png");
            this.imageListTree.Images.SetKeyName(5, "1_031.png");
            this.imageListTree.Images.SetKeyName(6, "1_034.png");
            this.imageListTree.Images.SetKeyName(7, "1_031.png");
            this.imageListTree.Images.SetKeyName(8, "1_034.png");
            // 
            // tab_JobInfo
            // 
            this.tab_JobInfo.Controls.Add(this.webBrowser);
            this.tab_JobInfo.Location = new System.Drawing.Point(4, 22);
            this.tab_JobInfo.Name = "tab_JobInfo";
            this.tab_JobInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tab_JobInfo.Size = new System.Drawing.Size(1029, 677);
            this.tab_JobInfo.TabIndex = 1;
            this.tab_JobInfo.Text = "Map";
            this.tab_JobInfo.UseVisualStyleBackColor = true;
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(3, 3);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(1023, 671);
            this.webBrowser.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tab_UserP);
            this.tabControl.Controls.Add(this.tabUserMonitoring);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 25);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(1037, 651);
            this.tabControl.TabIndex = 1;
            // 
            // tab_UserP
            // 
            this.tab_UserP.Controls.Add(this.splitter1);
            this.tab_UserP.Controls.Add(this.main_panel);
            this.tab_UserP.Controls.Add(this.mainPanelHeading);
            this.tab_UserP.Controls.Add(this.controlPanel);
            this.tab_UserP.Controls.Add(this.TreeViewUP);
            this.tab_UserP.Location = new System.Drawing.Point(4, 22);
            this.tab_UserP.Name = "tab_UserP";
            this.tab_UserP.Padding = new System.Windows.Forms.Padding(3);
            this.tab_UserP.Size = new System.Drawing.Size(1029, 625);
            this.tab_UserP.TabIndex = 0;
            this.tab_UserP.Text = "User and Site Provisioning";
            this.tab_UserP.UseVisualStyleBackColor = true;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(275, 32);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 590);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // main_panel
            // 
            this.main_panel.AutoScroll = true;
            this.main_panel.BackColor = System.Drawing.Color.White;
            this.main_panel.Controls.Add(this.userListView);
            this.main_panel.Controls.Add(this.userListLabel);
            this.main_panel.Controls.Add(this.generatedKeys_ListView);
            this.main_panel.Controls.Add(this.adminListLabel);
            this.main_panel.Controls.Add(this.generatedKeysListLabel);
            this.main_panel.Controls.Add(this.adminListView);
            this.main_panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.main_panel.Location = new System.Drawing.Point(275, 32);
            this.main_panel.Name = "main_panel";
            this.main_panel.Size = new System.Drawing.Size(576, 590);
            this.main_panel.TabIndex = 3;
            // 
            // userListView
            // 
            this.userListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader10});
            this.userListView.FullRowSelect = true;
            this.userListView.ImeMode = System.Windows.Forms.ImeMode.On;
            this.userListView.Location = new System.Drawing.Point(16, 250);
            this.userListView.Name = "userListView";
            this.userListView.Size = new System.Drawing.Size(457, 166);
            this.userListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.userListView.TabIndex = 3;
            this.userListView.UseCompatibleStateImageBehavior = false;
            this.userListView.View = System.Windows.Forms.View.Details;
            this.userListView.Visible = false;
            this.userListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UserListView_MouseUp);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "User Name";
            this.columnHeader8.Width = 226;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Email Address";
            this.columnHeader9.Width = 226;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Expiry Date";
            this.columnHeader10.Width = 82;
            // 
            // userListLabel
            // 
            this.userListLabel.AutoSize = true;
            this.userListLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.userListLabel.Location = new System.Drawing.Point(18, 222);
            this.userListLabel.Name = "userListLabel";
            this.userListLabel.Size = new System.Drawing.Size(89, 15);
            this.userListLabel.TabIndex = 2;
            this.userListLabel.Text = "adminListLabel";
            // 
            // generatedKeys_ListView
            // 
            this.generatedKeys_ListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.generatedKeys_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.GeneratedKeys,
            this.ExpiryDate});
            this.generatedKeys_ListView.FullRowSelect = true;
            this.generatedKeys_ListView.ImeMode = System.Windows.Forms.ImeMode.On;
            this.generatedKeys_ListView.Location = new System.Drawing.Point(16, 456);
            this.generatedKeys_ListView.MultiSelect = false;
            this.generatedKeys_ListView.Name = "generatedKeys_ListView";
            this.generatedKeys_ListView.Size = new System.Drawing.Size(457, 166);
            this.generatedKeys_ListView.SmallImageList = this.imageListTree;
            this.generatedKeys_ListView.TabIndex = 5;
            this.generatedKeys_ListView.UseCompatibleStateImageBehavior = false;
            this.generatedKeys_ListView.View = System.Windows.Forms.View.Details;
            this.generatedKeys_ListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.KeyListView_MouseUp);
            // 
            // GeneratedKeys
            // 
            this.GeneratedKeys.Text = "Generated Keys";
            this.GeneratedKeys.Width = 341;
            // 
            // ExpiryDate
            // 
            this.ExpiryDate.Text = "Expiry Date";
            this.ExpiryDate.Width = 193;
            // 
            // adminListLabel
            // 
            this.adminListLabel.AutoSize = true;
            this.adminListLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.adminListLabel.Location = new System.Drawing.Point(18, 15);
            this.adminListLabel.Name = "adminListLabel";
            this.adminListLabel.Size = new System.Drawing.Size(89, 15);
            this.adminListLabel.TabIndex = 0;
            this.adminListLabel.Text = "adminListLabel";
            // 
            // generatedKeysListLabel
            // 
            this.generatedKeysListLabel.AutoSize = true;
            this.generatedKeysListLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.generatedKeysListLabel.Location = new System.Drawing.Point(18, 429);
            this.generatedKeysListLabel.Name = "generatedKeysListLabel";
            this.generatedKeysListLabel.Size = new System.Drawing.Size(98, 15);
            this.generatedKeysListLabel.TabIndex = 4;
            this.generatedKeysListLabel.Text = "Keys Generated:";
            // 
            // adminListView
            // 
            this.adminListView.AllowDrop = true;
            this.adminListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.adminListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader11,
            this.columnHeader12,
            this.columnHeader13});
            this.adminListView.FullRowSelect = true;
            this.adminListView.ImeMode = System.Windows.Forms.ImeMode.On;
            this.adminListView.Location = new System.Drawing.Point(16, 39);
            this.adminListView.Name = "adminListView";
            this.adminListView.Size = new System.Drawing.Size(457, 166);
            this.adminListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.adminListView.TabIndex = 1;
            this.adminListView.UseCompatibleStateImageBehavior = false;
            this.adminListView.View = System.Windows.Forms.View.Details;
            this.adminListView.Visible = false;
            this.adminListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AdminListView_MouseUp);
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "User Name";
            this.columnHeader11.Width = 223;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Email Address";
            this.columnHeader12.Width = 228;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Expiry Date";
            this.columnHeader13.Width = 82;
            // 
            // mainPanelHeading
            // 
            this.mainPanelHeading.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.mainPanelHeading.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mainPanelHeading.Controls.Add(this.lblHeaderText);
            this.mainPanelHeading.Dock = System.Windows.Forms.DockStyle.Top;
            this.mainPanelHeading.Location = new System.Drawing.Point(275, 3);
            this.mainPanelHeading.Name = "mainPanelHeading";
            this.mainPanelHeading.Size = new System.Drawing.Size(576, 29);
            this.mainPanelHeading.TabIndex = 1;
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.AutoSize = true;
            this.lblHeaderText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeaderText.ForeColor = System.Drawing.SystemColors.Window;
            this.lblHeaderText.Location = new System.Drawing.Point(11, 5);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(95, 13);
            this.lblHeaderText.TabIndex = 0;
            this.lblHeaderText.Text = "Overview Label";
            // 
            // controlPanel
            // 
            this.controlPanel.BackColor = System.Drawing.SystemColors.Window;
            this.controlPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.controlPanel.Controls.Add(this.actionsPane);
            this.controlPanel.Controls.Add(this.panelActionsLabel);
            this.controlPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.controlPanel.Location = new System.Drawing.Point(851, 3);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new System.Drawing.Size(175, 619);
            this.controlPanel.TabIndex = 12;
            // 
            // actionsPane
            // 
            this.actionsPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.actionsPane.Location = new System.Drawing.Point(0, 29);
            this.actionsPane.Name = "actionsPane";
            this.actionsPane.Size = new System.Drawing.Size(173, 588);
            this.actionsPane.TabIndex = 1;
            // 
            // panelActionsLabel
            // 
            this.panelActionsLabel.BackColor = System.Drawing.SystemColors.Menu;
            this.panelActionsLabel.Controls.Add(this.lbl_Actions);
            this.panelActionsLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActionsLabel.Location = new System.Drawing.Point(0, 0);
            this.panelActionsLabel.Name = "panelActionsLabel";
            this.panelActionsLabel.Size = new System.Drawing.Size(173, 29);
            this.panelActionsLabel.TabIndex = 0;
            // 
            // lbl_Actions
            // 
            this.lbl_Actions.AutoSize = true;
            this.lbl_Actions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Actions.Location = new System.Drawing.Point(6, 7);
            this.lbl_Actions.Name = "lbl_Actions";
            this.lbl_Actions.Size = new System.Drawing.Size(49, 13);
            this.lbl_Actions.TabIndex = 0;
            this.lbl_Actions.Text = "Actions";
            // 
            // TreeViewUP
            // 
            this.TreeViewUP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TreeViewUP.Dock = System.Windows.Forms.DockStyle.Left;
            this.TreeViewUP.ImageIndex = 1;
            this.TreeViewUP.ImageList = this.imageListTree;
            this.TreeViewUP.LineColor = System.Drawing.Color.DimGray;
            this.TreeViewUP.Location = new System.Drawing.Point(3, 3);
            this.TreeViewUP.Name = "TreeViewUP";
            this.TreeViewUP.ShowNodeToolTips = true;
            this.TreeViewUP.SelectedImageIndex = 1;
            this.TreeViewUP.Size = new System.Drawing.Size(272, 619);
            this.TreeViewUP.TabIndex = 0;
            this.TreeViewUP.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.TreeViewUP_NodeMouseHover);
            this.TreeViewUP.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewUP_AfterSelect);
            this.TreeViewUP.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeViewUP_NodeMouseClick);
            // 
            // tabUserMonitoring
            // 
            this.tabUserMonitoring.Controls.Add(this.panel1);
            this.tabUserMonitoring.Location = new System.Drawing.Point(4, 22);
            this.tabUserMonitoring.Name = "tabUserMonitoring";
            this.tabUserMonitoring.Padding = new System.Windows.Forms.Padding(3);
            this.tabUserMonitoring.Size = new System.Drawing.Size(1029, 625);
            this.tabUserMonitoring.TabIndex = 1;
            this.tabUserMonitoring.Text = "User Monitoring";
            this.tabUserMonitoring.UseVisualStyleBackColor = true;
            this.tabUserMonitoring.Enter += new System.EventHandler(this.tabUserMonitoring_Enter);
            this.tabUserMonitoring.Leave += new System.EventHandler(this.tabUserMonitoring_Leave);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.monitorlistView);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1023, 619);
            this.panel1.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(18, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(147, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "WebHMI User Monitoring";
            // 
            // monitorlistView
            // 
            this.monitorlistView.AllowDrop = true;
            this.monitorlistView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.monitorlistView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader14,
            this.columnHeader1,
            this.columnHeader2});
            this.monitorlistView.FullRowSelect = true;
            this.monitorlistView.GridLines = true;
            this.monitorlistView.ImeMode = System.Windows.Forms.ImeMode.On;
            this.monitorlistView.Location = new System.Drawing.Point(21, 40);
            this.monitorlistView.Name = "monitorlistView";
            this.monitorlistView.Size = new System.Drawing.Size(989, 560);
            this.monitorlistView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.monitorlistView.TabIndex = 1;
            this.monitorlistView.UseCompatibleStateImageBehavior = false;
            this.monitorlistView.View = System.Windows.Forms.View.Details;
            this.monitorlistView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.monitorlistView_ColumnClick);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "User Name";
            this.columnHeader6.Width = 117;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "User Type";
            this.columnHeader7.Width = 150;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Email Address";
            this.columnHeader14.Width = 180;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Logon Time";
            this.columnHeader1.Width = 124;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Log Off Time";
            this.columnHeader2.Width = 160;
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.back_toolStripButton,
            this.forward_toolStripButton,
            this.toolStripSeparator1,
            this.Refresh_toolStripButton,
            this.Help_toolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1037, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip";
            // 
            // back_toolStripButton
            // 
            this.back_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.back_toolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("back_toolStripButton.Image")));
            this.back_toolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.back_toolStripButton.Name = "back_toolStripButton";
            this.back_toolStripButton.Size = new System.Drawing.Size(23, 22);
            this.back_toolStripButton.Text = "back_toolStripButton";
            this.back_toolStripButton.ToolTipText = "Back";
            this.back_toolStripButton.Click += new System.EventHandler(this.Back_Click);
            // 
            // forward_toolStripButton
            // 
            this.forward_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.forward_toolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("forward_toolStripButton.Image")));
            this.forward_toolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.forward_toolStripButton.Name = "forward_toolStripButton";
            this.forward_toolStripButton.Size = new System.Drawing.Size(23, 22);
            this.forward_toolStripButton.Text = "forward_toolStripButton";
            this.forward_toolStripButton.ToolTipText = "Forward";
            this.forward_toolStripButton.Click += new System.EventHandler(this.Forward_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // Refresh_toolStripButton
            // 
            this.Refresh_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Refresh_toolStripButton.Image = global::UserProvisioning.Properties.Resources.UsersSmallIcon;
            this.Refresh_toolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Refresh_toolStripButton.Name = "Refresh_toolStripButton";
            this.Refresh_toolStripButton.Size = new System.Drawing.Size(23, 22);
            this.Refresh_toolStripButton.Text = "toolStripButton2";
            this.Refresh_toolStripButton.ToolTipText = "Refresh Directory Tree";
            this.Refresh_toolStripButton.Click += new System.EventHandler(this.Refresh_Click);
            // 
            // Help_toolStripButton
            // 
            this.Help_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Help_toolStripButton.Image = global::UserProvisioning.Properties.Resources.HelpIcon;
            this.Help_toolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Help_toolStripButton.Name = "Help_toolStripButton";
            this.Help_toolStripButton.Size = new System.Drawing.Size(23, 22);
            this.Help_toolStripButton.Text = "toolStripButton1";
            this.Help_toolStripButton.ToolTipText = "Help";
            this.Help_toolStripButton.Click += new System.EventHandler(this.Help_Click);
            // 
            // viewPermissionsToolStripMenuItem
            // 
            this.viewPermissionsToolStripMenuItem.Name = "viewPermissionsToolStripMenuItem";
            this.viewPermissionsToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.viewPermissionsToolStripMenuItem.Text = "Remove This Permission";
            this.viewPermissionsToolStripMenuItem.Click += new System.EventHandler(this.RemoveAdministratorPermission_Click);
            // 
            // generatedKeys_ContextMenuItem
            // 
            this.generatedKeys_ContextMenuItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteKeyToolStripMenuItem,
            this.deleteKeyToolStripMenuItem1});
            this.generatedKeys_ContextMenuItem.Name = "generatedKeys_ContextMenu";
            this.generatedKeys_ContextMenuItem.Size = new System.Drawing.Size(177, 48);
            // 
            // deleteKeyToolStripMenuItem
            // 
            this.deleteKeyToolStripMenuItem.Image = global::UserProvisioning.Properties.Resources.ConfigureIcon;
            this.deleteKeyToolStripMenuItem.Name = "deleteKeyToolStripMenuItem";
            this.deleteKeyToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.deleteKeyToolStripMenuItem.Text = "Change Expiry Date";
            this.deleteKeyToolStripMenuItem.Click += new System.EventHandler(this.ExtendKey_Click);
            // 
            // deleteKeyToolStripMenuItem1
            // 
            this.deleteKeyToolStripMenuItem1.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.deleteKeyToolStripMenuItem1.Name = "deleteKeyToolStripMenuItem1";
            this.deleteKeyToolStripMenuItem1.Size = new System.Drawing.Size(176, 22);
            this.deleteKeyToolStripMenuItem1.Text = "Delete Key";
            this.deleteKeyToolStripMenuItem1.Click += new System.EventHandler(this.DeleteKey_Click);
            // 
            // viewUserPermissionsToolStripMenuItem
            // 
            this.viewUserPermissionsToolStripMenuItem.Name = "viewUserPermissionsToolStripMenuItem";
            this.viewUserPermissionsToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.viewUserPermissionsToolStripMenuItem.Text = "View All Permissions";
            this.viewUserPermissionsToolStripMenuItem.Click += new System.EventHandler(this.ViewUserPermissions_Click);
            // 
            // deleteUserToolStripMenuItem
            // 
            this.deleteUserToolStripMenuItem.Name = "deleteUserToolStripMenuItem";
            this.deleteUserToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.deleteUserToolStripMenuItem.Text = "Remove This Permission";
            this.deleteUserToolStripMenuItem.Click += new System.EventHandler(this.RemoveUserPermission_Click);
            // 
            // user_contextMenu
            // 
            this.user_contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editUserToolStripMenuItem,
            this.deleteUserToolStripMenuItem1,
            this.toolStripMenuItem8,
            this.deleteUserToolStripMenuItem,
            this.viewUserPermissionsToolStripMenuItem});
            this.user_contextMenu.Name = "user_contextMenu";
            this.user_contextMenu.Size = new System.Drawing.Size(204, 98);
            // 
            // editUserToolStripMenuItem
            // 
            this.editUserToolStripMenuItem.Image = global::UserProvisioning.Properties.Resources.EditIcon;
            this.editUserToolStripMenuItem.Name = "editUserToolStripMenuItem";
            this.editUserToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.editUserToolStripMenuItem.Text = "Edit User";
            this.editUserToolStripMenuItem.Click += new System.EventHandler(this.EditUser_Click);
            // 
            // deleteUserToolStripMenuItem1
            // 
            this.deleteUserToolStripMenuItem1.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.deleteUserToolStripMenuItem1.Name = "deleteUserToolStripMenuItem1";
            this.deleteUserToolStripMenuItem1.Size = new System.Drawing.Size(203, 22);
            this.deleteUserToolStripMenuItem1.Text = "Delete User";
            this.deleteUserToolStripMenuItem1.Click += new System.EventHandler(this.DeleteUser_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(200, 6);
            // 
            // admin_contextMenu
            // 
            this.admin_contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editAdministratorToolStripMenuItem,
            this.removeAdministratorToolStripMenuItem,
            this.toolStripMenuItem9,
            this.viewPermissionsToolStripMenuItem,
            this.viewAllPermissionsToolStripMenuItem});
            this.admin_contextMenu.Name = "admin_contextMenu";
            this.admin_contextMenu.Size = new System.Drawing.Size(204, 98);
            // 
            // editAdministratorToolStripMenuItem
            // 
            this.editAdministratorToolStripMenuItem.Image = global::UserProvisioning.Properties.Resources.EditIcon;
            this.editAdministratorToolStripMenuItem.Name = "editAdministratorToolStripMenuItem";
            this.editAdministratorToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.editAdministratorToolStripMenuItem.Text = "Edit Administrator";
            this.editAdministratorToolStripMenuItem.Click += new System.EventHandler(this.EditAdministrator_Click);
            // 
            // removeAdministratorToolStripMenuItem
            // 
            this.removeAdministratorToolStripMenuItem.Image = global::UserProvisioning.Properties.Resources.DeleteIcon;
            this.removeAdministratorToolStripMenuItem.Name = "removeAdministratorToolStripMenuItem";
            this.removeAdministratorToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.removeAdministratorToolStripMenuItem.Text = "Delete Administrator";
            this.removeAdministratorToolStripMenuItem.Click += new System.EventHandler(this.DeleteAdministrator_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(200, 6);
            // 
            // viewAllPermissionsToolStripMenuItem
            // 
            this.viewAllPermissionsToolStripMenuItem.Name = "viewAllPermissionsToolStripMenuItem";
            this.viewAllPermissionsToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.viewAllPermissionsToolStripMenuItem.Text = "View All Permissions";
            this.viewAllPermissionsToolStripMenuItem.Click += new System.EventHandler(this.ViewAdminPermissions_Click);
            // 
            // User_ContextMenuStrip
            // 
            this.User_ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.explore_UserContextMenuStrip,
            this.seperator_toolStripMenuItem,
            this.monitorToolStripMenuItem,
            this.trendToolStripMenuItem});
            this.User_ContextMenuStrip.Name = "User_ContextMenuStrip";
            this.User_ContextMenuStrip.Size = new System.Drawing.Size(118, 76);
            // 
            // explore_UserContextMenuStrip
            // 
            this.explore_UserContextMenuStrip.Image = global::UserProvisioning.Properties.Resources.ExploreIcon;
            this.explore_UserContextMenuStrip.Name = "explore_UserContextMenuStrip";
            this.explore_UserContextMenuStrip.Size = new System.Drawing.Size(117, 22);
            this.explore_UserContextMenuStrip.Text = "Explore";
            this.explore_UserContextMenuStrip.Click += new System.EventHandler(this.Explore_Click);
            // 
            // seperator_toolStripMenuItem
            // 
            this.seperator_toolStripMenuItem.Name = "seperator_toolStripMenuItem";
            this.seperator_toolStripMenuItem.Size = new System.Drawing.Size(114, 6);
            this.seperator_toolStripMenuItem.Visible = false;
            // 
            // monitorToolStripMenuItem
            // 
            this.monitorToolStripMenuItem.Name = "monitorToolStripMenuItem";
            this.monitorToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.monitorToolStripMenuItem.Text = "Monitor";
            this.monitorToolStripMenuItem.Visible = false;
            // 
            // trendToolStripMenuItem
            // 
            this.trendToolStripMenuItem.Name = "trendToolStripMenuItem";
            this.trendToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.trendToolStripMenuItem.Text = "Trend";
            this.trendToolStripMenuItem.Visible = false;
            // 
            // fsw
            // 
            this.fsw.EnableRaisingEvents = true;
            this.fsw.IncludeSubdirectories = true;
            this.fsw.NotifyFilter = ((System.IO.NotifyFilters)((System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.DirectoryName)));
            this.fsw.SynchronizingObject = this;
            // 
            // timerLoginUsers
            // 
            this.timerLoginUsers.Enabled = true;
            this.timerLoginUsers.Interval = 1000;
            this.timerLoginUsers.Tick += new System.EventHandler(this.timerLoginUsers_Tick);
            // 
            // UserProvision_UI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1037, 698);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UserProvision_UI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "User Provisioning System";
            this.Load += new System.EventHandler(this.UserProvision_UI_Load);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tab_JobInfo.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tab_UserP.ResumeLayout(false);
            this.main_panel.ResumeLayout(false);
            this.main_panel.PerformLayout();
            this.mainPanelHeading.ResumeLayout(false);
            this.mainPanelHeading.PerformLayout();
            this.controlPanel.ResumeLayout(false);
            this.panelActionsLabel.ResumeLayout(false);
            this.panelActionsLabel.PerformLayout();
            this.tabUserMonitoring.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.generatedKeys_ContextMenuItem.ResumeLayout(false);
            this.user_contextMenu.ResumeLayout(false);
            this.admin_contextMenu.ResumeLayout(false);
            this.User_ContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fsw)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
