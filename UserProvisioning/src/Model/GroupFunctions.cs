/*
 * Creates or updates a node of the group tree, both on disk and in the account store. SaveGroup
 * works out the node's logical path, whose levels are joined by '_', and refuses a duplicate. On
 * edit it moves the folder and renames the groups of the node and its descendants through
 * RenameGroups. On add it creates the folder and both UP_ groups, and when asked it copies the web
 * HMI and replay option folders through CopyFolder. Both cases then store the position, parsed by
 * ToFloat, and the user limit, and report the outcome as a return code after showing a message.
 */
using System;
using System.DirectoryServices.AccountManagement;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Telrelor.Scada.HostRequests;
using Telrelor.Scada.Replication;
using User_Query;

namespace UserProvisioning.Model
{
    /// <summary>
    /// Saves a region, country, customer or asset from its dialog: the node's folder, its
    /// UP_Administrators_ and UP_Users_ groups, its position and its user limit.
    /// </summary>
    public static class GroupFunctions
    {
        /// <summary>
        /// group.NodePath is the logical path (the old one on edit) and group.NodeName the name to
        /// give it. Returns 0 when saved, -1 when the input is refused (the dialog stays open) and
        /// -2 when saving failed; the messages are shown here.
        /// </summary>
        public static int SaveGroup(Configuration config, Group group, string groupType, bool isEdit)
        {
            // On edit the last '_' segment of the old path is replaced by the new name, e.g.
            // "EUROPE_FRANCE" with name "SPAIN" gives "EUROPE_SPAIN"; a region path with no '_'
            // becomes the name itself. On add, NodePath already is the new node's path.
            string strOldPath = group.NodePath;
            int nSplit = strOldPath.LastIndexOf('_');
            string strNewPath = isEdit ? (nSplit < 0 ? "" : strOldPath.Substring(0, nSplit + 1)) + group.NodeName : strOldPath;
            string strFolder = Utils.GetPathFromGroupName(Utils.FormatGroupName(config.Users, strNewPath));
            PrincipalContext context = new PrincipalContext(Utils.GetContextType());

            try
            {
                // Skipped on an edit that keeps the name, where the node's own Administrators
                // group would be found.
                if ((!isEdit || strNewPath != strOldPath) && Utils.GetGroup(context, Utils.FormatGroupName(config.Administrators, strNewPath)) != null)
                {
                    MessageBox.Show(groupType + " " + group.NodeName + " already exists.", config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return -1;
                }

                if (isEdit)
                {
                    string strOldFolder = Utils.GetPathFromGroupName(Utils.FormatGroupName(config.Users, strOldPath));
                    // Checked and kept before the rename, so that a refused limit changes nothing.
                    Utils.SetUserLimit(Utils.FormatGroupName(config.Users, strOldPath), strOldFolder, group.UserLimit);
                    // Only a changed path moves the folder and renames groups; the folder goes
                    // first, so if the move throws, no group is renamed.
                    if (strNewPath != strOldPath)
                    {
                        Directory.Move(strOldFolder, strFolder);
                        RenameGroups(context, Utils.FormatGroupName(config.Administrators, strOldPath), Utils.FormatGroupName(config.Administrators, strNewPath));
                        RenameGroups(context, Utils.FormatGroupName(config.Users, strOldPath), Utils.FormatGroupName(config.Users, strNewPath));
                    }
                }
                else
                {
                    Directory.CreateDirectory(strFolder);
                    if (groupType == "Customer")
                    {
                        // A customer's fields go in its LOGGED_DATA folder (Utils.AddLoggedDataToPath).
                        Directory.CreateDirectory(Path.Combine(strFolder, "LOGGED_DATA"));
                    }
                    foreach (string strType in new[] { config.Administrators, config.Users })
                    {
                        GroupPrincipal newGroup = new GroupPrincipal(context);
                        newGroup.Name = Utils.FormatGroupName(strType, strNewPath);
                        newGroup.Save();
                    }
                    if (group.CopyFiles)
                    {
                        string strWebHMIDir = "";
                        HostRequests.HostGetWebHMIDir(ref strWebHMIDir);
                        CopyFolder(strWebHMIDir, Path.Combine(strFolder, "WEBHMI"));
                        CopyFolder(Replication.GetDirectory(".", "REPLAY_OPTIONS"), Path.Combine(strFolder, "REPLAY_OPTIONS"));
                    }
                }

                // Empty or unparsable coordinates are stored as 0 (see ToFloat).
                Replication.SetReplicationPosition(".", strFolder, "", ToFloat(group.Latitude), ToFloat(group.Longitude));
                // Written against the new group name and folder, which on a rename exist only
                // after the steps above.
                Utils.SetUserLimit(Utils.FormatGroupName(config.Users, strNewPath), strFolder, group.UserLimit);
                return 0;
            }
            catch (Exception ex) when (ex.Message.StartsWith("The specified user limit"))
            {
                MessageBox.Show(ex.Message, config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return -1;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot save " + group.NodeName + ". " + ex.Message, config.ReplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return -2;
            }
        }

        /// <summary>
        /// Renames a group and the groups of its descendants, e.g. UP_Users_A_B and UP_Users_A_B_C
        /// to UP_Users_A_X and UP_Users_A_X_C.
        /// </summary>
        private static void RenameGroups(PrincipalContext context, string strOldName, string strNewName)
        {
            // The exact name matches the node's own group, and name + "_*" is the filter for its
            // descendants.
            foreach (string strFilter in new[] { strOldName, strOldName + "_*" })
            {
                foreach (Principal group in Utils.GetUPGroups(context, strFilter))
                {
                    // Only the leading old name is replaced: for UP_Users_A_B_C the kept tail is
                    // "_C", giving UP_Users_A_X_C.
                    group.Name = strNewName + group.Name.Substring(strOldName.Length);
                    group.Save();
                }
            }
        }

        /// <summary>
        /// Copies a folder tree recursively, overwriting existing files; a null, empty or missing
        /// source copies nothing and creates no target.
        /// </summary>
        private static void CopyFolder(string strFrom, string strTo)
        {
            if (string.IsNullOrEmpty(strFrom) || !Directory.Exists(strFrom))
            {
                return;
            }
            Directory.CreateDirectory(strTo);
            foreach (string strFile in Directory.GetFiles(strFrom))
            {
                File.Copy(strFile, Path.Combine(strTo, Path.GetFileName(strFile)), true);
            }
            foreach (string strDir in Directory.GetDirectories(strFrom))
            {
                CopyFolder(strDir, Path.Combine(strTo, Path.GetFileName(strDir)));
            }
        }

        /// <summary>
        /// Parses with the current culture, whose decimal separator is the one the coordinate boxes
        /// accept; on failure it returns 0.
        /// </summary>
        private static float ToFloat(string strValue)
        {
            float fValue;
            return float.TryParse(strValue, NumberStyles.Float, CultureInfo.CurrentCulture, out fValue) ? fValue : 0f;
        }
    }
}
