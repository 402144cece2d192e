using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace UserProvisioning.Model
{
    /// <summary>
    /// Builds the tree of the folders the logged user may see from UserTree's XML, and the list that
    /// maps each node's FullPath to its Group. The LOGGED_DATA sub-folders of an asset (level 6)
    /// are not shown as nodes; they are listed under FullPath + "\" + folder name.
    /// </summary>
    public class Nodes
    {
        private Configuration _config;
        private TreeNode _root;
        private List<KeyValuePair<TreeNode, Group>> _dataFolders = new List<KeyValuePair<TreeNode, Group>>();

        private static readonly string[] GroupTypes = { "", Group.REGION, Group.COUNTRY, Group.CUSTOMER, Group.FIELD, Group.WELL, Group.LOGGED_DATA };

        public Nodes(Configuration config)
        {
            _config = config;
        }

        /// <summary>
        /// Throws with a message for the user when the tree cannot be read.
        /// </summary>
        public TreeNode GetNodes()
        {
            XDocument xmlDom = _config.GetXmlDom();
            _dataFolders.Clear();
            _root = CreateNode(xmlDom.Root, 0);
            return _root;
        }

        private TreeNode CreateNode(XElement element, int level)
        {
            Group group = CreateGroup(element, level);
            // The folder path does not change when the tree is rebuilt, so it names the node.
            TreeNode node = new TreeNode(group.NodeName, level, level);
            node.Name = group.NodePath;
            node.Tag = group;

            foreach (XElement child in element.Elements().Where(e => e.Element("Path") != null))
            {
                if (level + 1 == 6)
                {
                    _dataFolders.Add(new KeyValuePair<TreeNode, Group>(node, CreateGroup(child, level + 1)));
                }
                else if (level + 1 < 6)
                {
                    node.Nodes.Add(CreateNode(child, level + 1));
                }
            }
            return node;
        }

        private static Group CreateGroup(XElement element, int level)
        {
            Group group = new Group();
            group.PermissionLevel = (string)element.Element("AdminAccess");
            group.NodeName = (string)element.Element("Name");
            group.NodePath = (string)element.Element("Path");
            group.Latitude = (string)element.Element("Latitude");
            group.Longitude = (string)element.Element("Longitude");
            group.UserLimit = (string)element.Element("UserLimit");
            group.GroupType = GroupTypes[level];
            return group;
        }

        /// <summary>
        /// Call once the tree from GetNodes is in its TreeView, since the keys are FullPaths.
        /// </summary>
        public Hashtable GetNodeList()
        {
            Hashtable nodeList = new Hashtable();
            foreach (TreeNode node in AllNodes(_root))
            {
                nodeList[node.FullPath] = node.Tag;
            }
            foreach (KeyValuePair<TreeNode, Group> data in _dataFolders)
            {
                nodeList[data.Key.FullPath + "\\" + data.Value.NodeName] = data.Value;
            }
            return nodeList;
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNode node)
        {
            yield return node;
            foreach (TreeNode child in node.Nodes)
            {
                foreach (TreeNode descendant in AllNodes(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// The names of the countries under a region, or null when there are none.
        /// </summary>
        public string[] GetCountryList(string regionName)
        {
            TreeNode region = _root.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text.Equals(regionName));
            if (region == null || region.Nodes.Count == 0)
            {
                return null;
            }
            return region.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// The logical path (e.g. "Europe_France_Acme_North_W1") of the node whose folder holds the
        /// key's file, which stays there after the key itself is deleted; null when none does.
        /// </summary>
        public string GetPathFromKeyName(string keyName)
        {
            TreeNode node = AllNodes(_root).FirstOrDefault(n => n.Level > 0 && File.Exists((n.Tag as Group).NodePath + "\\" + keyName + ".krl"));
            return node == null ? null : node.FullPath.Remove(0, _root.Text.Length + 1).Replace('\\', '_');
        }
    }
}
