/*
 * Builds an XML tree of the product folder hierarchy as one user may see it. GetUserPaths maps the
 * user's UP_ groups to folders, with user groups first and admin groups after, each sorted.
 * GetTreeData walks that map in order, turns each folder and its subfolders into a node with
 * DirToXml, and merges the nodes under a root that CreateNode makes for the product root. A later
 * group whose folder is already in the tree replaces the earlier node. Where a group's ancestors
 * are missing, placeholder nodes without children are built from their own group folders. Depth
 * comes from the group name's "_" segments: 0 Root, 1 Region, 2 Country, 3 Customer, higher levels
 * the replication asset terms.
 */
using Telrelor.Scada.Replication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace User_Query
{
    public static class UserTree
    {
        /// <summary>
        /// The result starts as a bare root, and each group's node is merged in by folder Path. An
        /// admin group at level 0 whose folder matches a node already in the tree ends the walk
        /// early.
        /// </summary>
        public static XDocument GetTreeData(string strUserName)
        {            
            Dictionary<string, string> dictPaths = GetUserPaths(strUserName);

            // GetUserPaths returns null when the user has no groups at all, and an empty map when
            // none of the groups contains UP_Administrators or UP_Users.
            if (dictPaths == null)
            {
                throw new Exception(strUserName + " has no security privileges to use the system.");
            }
            else if (dictPaths.Count <= 0)
            {
                throw new Exception("Logged on user has no group access.");
            }

            // The root and every placeholder get AdminAccess 2. Nodes built from groups get 1 for
            // admin groups and 0 for user groups.
            XDocument xDocumentTree = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
            // CreateNode adds no subfolder nodes, so the root starts empty and only the groups
            // fill it.
            XElement elementRoot = new XElement(CreateNode(0, new System.IO.DirectoryInfo(Replication.GetReplicationProductRoot(".")), 2));            
            xDocumentTree.Add(elementRoot);

            foreach (string strGroupPath in dictPaths.Keys)
            {
                int AccessLevel;
                bool bAddRoot = true;
                // This counts the segments after the UP_<type> prefix. "UP_Users" gives 0,
                // "UP_Users_Europe" gives 1 (Region), and "UP_Users_Europe_France_Acme" gives 3
                // (Customer).
                int nLevel = strGroupPath.Split('_').Length - 1 - 1;
                
                // Any name containing UP_Administrators marks its whole subtree with AdminAccess
                // 1, even when the name has further segments.
                if (strGroupPath.Contains("UP_Administrators"))
                { AccessLevel = 1; }
                else
                { AccessLevel = 0; }

                // DirToXml names the top element by nLevel and recurses from there, so nLevel must
                // match how deep the group's folder sits under the product root.
                XElement childToAdd = new XElement(DirToXml(new System.IO.DirectoryInfo(dictPaths[strGroupPath]), nLevel, AccessLevel));

                // The search covers every Path in the tree, including those inside subtrees added
                // by earlier groups. A match means the folder is already shown, so the new node
                // takes the place of the node that owns that Path instead of being added a second
                // time.
                foreach (XElement element in xDocumentTree.Descendants("Path"))
                {
                    if (element.Value.Equals((childToAdd.Element("Path")).Value))
                    {
                        //child duplicated
                        bAddRoot = false;

                        //Remove old node
                        if (nLevel == 0)
                        {
                            // A level 0 group's folder is the whole product, so its node becomes
                            // the root together with its subtree.
                            elementRoot.ReplaceWith(childToAdd);
                            // Later groups go into the new root.
                            elementRoot = childToAdd;

                            // An admin group for the whole product already shows everything with
                            // AdminAccess 1, so the remaining groups are not merged.
                            if (AccessLevel == 1)
                            {
                                return xDocumentTree;
                            }
                            else
                            {
                                // Only the first matching Path is replaced.
                                break;
                            }
                        }
                        else
                        {
                            // Here element is the Path child, so its Parent is the node for that
                            // folder. That node is swapped out together with everything below it.
                            element.Parent.ReplaceWith(childToAdd);
                            break;
                        }
                    }
                }

                // No node had this folder yet, so the node is attached under its ancestors, found
                // by name or built as placeholders.
                if (bAddRoot == true)
                {
                    // A Region goes straight under the current root, which may be a level 0
                    // group's node that replaced the first root.
                    if (nLevel == 1)
                    {
                        elementRoot.Add(childToAdd);
                    }
                    if (nLevel > 1)
                    {
                        // For "UP_Users_Europe_France_Acme" this yields ["Europe", "France",
                        // "Acme"]. Index 0 names the Region, 1 the Country, 2 the Customer and 3
                        // the first asset.
                        string[] strSplit = SplitPath(strGroupPath);
                       
                        // Ancestors are looked up by their Name text. When none exists, a
                        // placeholder chain is created, each with the folder of its own group.
                        var reg = from XElement el in elementRoot.Elements("Region") where el.Element("Name").Value.Equals(strSplit[0]) select el;
                        // Each Region whose Name text matches receives the lookups below. A Region
                        // that a group added has the folder name as its Name.
                        foreach (XElement regionEl in reg)
                        { 
                            if (nLevel == 2)
                            {
                                regionEl.Add(childToAdd);
                            }    
                            if (nLevel > 2)
                            {                                 
                                // A group at level 3 attaches here. Deeper groups continue the
                                // lookup by the Country name in strSplit[1].
                                var country = from XElement x in regionEl.Elements("Country") where x.Element("Name").Value.Equals(strSplit[1]) select x;
                                foreach (XElement countryEl in country)
                                {
                                    if (nLevel == 3)
                                    {
                                        countryEl.Add(childToAdd);
                                    }
                                    if (nLevel > 3)
                                    {
                                        // The Customer is matched by strSplit[2] inside this
                                        // Country only, so equal customer names in other countries
                                        // are not searched.
                                        var cus = from XElement x in countryEl.Elements("Customer") where x.Element("Name").Value.Equals(strSplit[2]) select x;
                                        foreach (XElement customerEl in cus)
                                        {
                                            if (nLevel == 4)
                                            {
                                                customerEl.Add(childToAdd);
                                            }
                                            if (nLevel > 4)
                                            {
                                                // Assets are looked up by the element name of the
                                                // first asset term. Every group deeper than 4 is
                                                // attached directly under the matched asset,
                                                // whatever its own depth.
                                                var asset = from XElement x in customerEl.Elements(Replication.GetReplicationAssetTerm(".", 1)) where x.Element("Name").Value.Equals(strSplit[3]) select x;
                                                foreach (XElement assetEl in asset)
                                                {
                                                    assetEl.Add(childToAdd);                                                    
                                                }

                                                // Count() runs the query again after the loop. The
                                                // loop only adds below the matches, so zero still
                                                // means no asset of that name, and a placeholder
                                                // asset is made to hold the node.
                                                if (asset.Count() == 0)
                                                { 
                                                    // PlaceholderDir(strSplit, 4) resolves the folder of
                                                    // the first four segments, e.g.
                                                    // UP_Users_Europe_France_Acme_Pump1. That folder
                                                    // sits under Acme's LOGGED_DATA, so the placeholder
                                                    // gets its Name, Path and position data but no
                                                    // children.
                                                    XElement newEl = new XElement(CreateNode(4, PlaceholderDir(strSplit, 4), 2));
                                                    customerEl.Add(newEl);
                                                    newEl.Add(childToAdd);
                                                }
                                            }
                                        }

                                        // No Customer of that name exists in this Country. A
                                        // placeholder Customer is built, plus a placeholder asset
                                        // when the group is deeper than 4, and the node goes at
                                        // the bottom.
                                        if (cus.Count() == 0)
                                        { 
                                            XElement newEl = new XElement(CreateNode(3, PlaceholderDir(strSplit, 3), 2));
                                            countryEl.Add(newEl);
                                            if (nLevel == 4)
                                            {
                                                newEl.Add(childToAdd);
                                            }
                                            if (nLevel > 4)
                                            { 
                                                XElement chldEl = new XElement(CreateNode(4, PlaceholderDir(strSplit, 4), 2));
                                                newEl.Add(chldEl);
                                                chldEl.Add(childToAdd);
                                            }
                                        }
                                    }                                    
                                }

                                // No Country of that name exists in this Region. The missing chain
                                // is built from Country down to the node's parent level, each link
                                // from its own group folder.
                                if (country.Count() == 0)
                                {
                                    XElement newEl = new XElement(CreateNode(2, PlaceholderDir(strSplit, 2), 2));
                                    regionEl.Add(newEl);
                                    if (nLevel == 3)
                                    {
                                        newEl.Add(childToAdd);
                                    }
                                    if (nLevel > 3)
                                    {
                                        XElement chldEl = new XElement(CreateNode(3, PlaceholderDir(strSplit, 3), 2));
                                        newEl.Add(chldEl);
                                        if (nLevel == 4)
                                        {
                                            chldEl.Add(childToAdd);
                                        }
                                        if (nLevel > 4)
                                        {
                                            XElement chEl = new XElement(CreateNode(4, PlaceholderDir(strSplit, 4), 2));
                                            chldEl.Add(chEl);
                                            chEl.Add(childToAdd); 
                                        }
                                    }                                    
                                }
                            }                            
                        }

                        // No Region of that name exists. The whole chain from Region down to the
                        // node's parent is built first, and only then added to the root.
                        if (reg.Count() == 0)
                        {
                            XElement newEl = new XElement(CreateNode(1, PlaceholderDir(strSplit, 1), 2));
                            if (nLevel == 2)
                            {
                                newEl.Add(childToAdd);
                            }
                            if (nLevel > 2)
                            {
                                // Each link is named by PlaceholderDir from one more segment of
                                // strSplit. The Country for ["Europe","France","Acme"] comes from
                                // UP_Users_Europe_France.
                                XElement childEl = new XElement(CreateNode(2, PlaceholderDir(strSplit, 2), 2));
                                newEl.Add(childEl);
                                if (nLevel == 3)
                                {
                                    childEl.Add(childToAdd);
                                }
                                if (nLevel > 3)
                                {
                                    XElement grandchildEl = new XElement(CreateNode(3, PlaceholderDir(strSplit, 3), 2));
                                    childEl.Add(grandchildEl);
                                    if (nLevel == 4)
                                    {
                                        grandchildEl.Add(childToAdd);
                                    }
                                    if (nLevel > 4)
                                    {
                                        XElement newgrandchildEl = new XElement(CreateNode(4, PlaceholderDir(strSplit, 4), 2));
                                        grandchildEl.Add(newgrandchildEl);
                                        newgrandchildEl.Add(childToAdd);
                                    }
                                }
                            }
                            // The chain is finished before it is added, so it appears under the
                            // root in a single step.
                            elementRoot.Add(newEl);
                        }
                    }

                }

            }
            
            return xDocumentTree;
        }

        /// <summary>
        /// The folder of the placeholder parent for the first nCount names of a split group name,
        /// from its group name as the real nodes' folders are, so with LOGGED_DATA for the assets.
        /// </summary>
        static System.IO.DirectoryInfo PlaceholderDir(string[] strSplit, int nCount)
        {
            // For ["Europe","France","Acme"] and nCount 2 this resolves the group
            // UP_Users_Europe_France. GetPathFromGroupName strips either prefix, so using the
            // UP_Users form gives the same folder an admin group of that name would.
            return new System.IO.DirectoryInfo(Utils.GetPathFromGroupName("UP_Users_" + string.Join("_", strSplit, 0, nCount)));
        }

        /// <summary>
        /// Removes the first UP_Administrators or, failing that, UP_Users, then one leading "_",
        /// and splits the rest on "_". "UP_Users_Europe_France" gives ["Europe", "France"]. A bare
        /// prefix leaves an empty string and returns null. GetTreeData calls this only when nLevel
        /// is above 1.
        /// </summary>
        static string[] SplitPath(string strPath)
        {
            if (strPath.Contains("UP_Administrators"))
            {
                int index = strPath.IndexOf("UP_Administrators");
                if (index >= 0)
                {
                    strPath = strPath.Remove(index, ("UP_Administrators".Length));
                }
            }
            else if (strPath.Contains("UP_Users"))
            {
                int index = strPath.IndexOf("UP_Users");
                if (index >= 0)
                {
                    strPath = strPath.Remove(index, ("UP_Users".Length));
                }
            }

            if (!string.IsNullOrEmpty(strPath))
            {
                if (strPath.StartsWith("_"))
                {
                    strPath = strPath.Substring(1);
                }

                string[] strSplit = new string[5];
                strSplit = strPath.Split('_');

                return strSplit;
            }
            else
                return null;
        }

        /// <summary>
        /// Builds the node for one folder and, by recursion, a node for each subfolder one level
        /// deeper. If the folder has a LOGGED_DATA subfolder, the children are read from it
        /// instead, so at the Customer level the assets become children and LOGGED_DATA is never a
        /// node itself. A level that maps to no name yields null. XElement ignores null content, so
        /// the recursion ends there.
        /// </summary>
        static XElement DirToXml(System.IO.DirectoryInfo dir, int level, int nAccessLevel)
        {
            //Necessary section for 'RemoveSource=true' option for asset filters - if this exists then only the logged data should be returned            
            var subdirs = dir.GetDirectories();
            System.IO.DirectoryInfo LoggedDir = dir;
            // Full paths are compared, so only a direct subfolder named LOGGED_DATA counts.
            if (subdirs.Any(r => r.FullName.Equals(System.IO.Path.Combine(dir.FullName, "LOGGED_DATA"))))            
            {                
                LoggedDir = new System.IO.DirectoryInfo(dir.FullName + @"\LOGGED_DATA");
            }
            
            string strDirName = "null";
            bool bAddnode = true; 
            switch (level)
            {
                case 0:
                    strDirName = "Root";
                    break;
                case 1:
                    strDirName = "Region";
                    break;
                case 2:
                    strDirName = "Country";
                    break;
                case 3:
                    strDirName = "Customer";
                    break;

                default:
                    // Level 6 is tested first, so it is Data even when the configuration defines
                    // three or more asset terms.
                    if (level == 6)
                    {
                        strDirName = "Data";

                    }
                    else if ((level - 3) >= 1 && (level - 3) <= Replication.GetReplicationNumberAssetTerms("."))
                    {
                        bAddnode = true;
                        strDirName = Replication.GetReplicationAssetTerm(".",level - 3);
                    }
                    else
                    {
                        bAddnode = false;
                    }
                    break;
            }

            // The level is raised before the recursive call, so subfolders are built one level
            // deeper than this folder.
            level++;

            if (bAddnode)
            {
                float fLon = 0f;
                float fLat = 0f;
                // Both position calls write into fLat and fLon by reference. The boundary call
                // gets them again and also fills fLatB and fLonB.
                Replication.GetReplicationPosition(".", dir.FullName, "", ref fLat, ref fLon);

                float fLonB = 0f;
                float fLatB = 0f;
                Replication.GetReplicationPositionBoundary(".", dir.FullName, "", ref fLat, ref fLon, ref fLatB, ref fLonB);

                int nLimit = Replication.GetReplicationUserLimit(".", dir.FullName, "");
                string strUserLimit = nLimit.ToString();

                // -1 and -2 are written as an empty UserLimit. SetUserLimit stores -1 when given
                // an empty limit.
                if (nLimit == -1 || nLimit == -2)
                {
                    strUserLimit = "";
                }

                // Children are the direct subfolders of LoggedDir only, in the order
                // GetDirectories returns them.
                return new XElement(strDirName, new XElement("AdminAccess", nAccessLevel.ToString()), new XElement("Name", dir.Name), new XElement("Path", dir.FullName)
                    , new XElement("Latitude", fLat.ToString()), new XElement("Longitude", fLon.ToString()), new XElement("BoundaryLatitude", fLatB.ToString()), new XElement("BoundaryLongitude", fLonB.ToString())
                    , new XElement("UserLimit", strUserLimit), LoggedDir.GetDirectories().Select(d => DirToXml(d, level, nAccessLevel)));
            }
            else
            { 
                return null;
            }   
        }

        /// <summary>
        /// Builds a node with the same child elements as DirToXml but no subfolder nodes.
        /// GetTreeData uses it for the root and for placeholder ancestors, always passing access
        /// level 2.
        /// </summary>
        static XElement CreateNode(int nlevel, System.IO.DirectoryInfo directory, int nAccessLevel)
        {
            string nodeident = "";
            float fLon = 0f;
            float fLat = 0f;
            switch (nlevel)
            {
                case 0:
                    nodeident = "Root";
                    break;
                case 1:
                    nodeident = "Region";
                    break;
                case 2:
                    nodeident = "Country";
                    break;
                case 3:
                    nodeident = "Customer";
                    break;

                default:
                    if (nlevel == 6)
                    {
                        nodeident = "Data";
                    }
                    else if ((nlevel - 3) >= 1 && (nlevel - 3) <= Replication.GetReplicationNumberAssetTerms("."))
                    {
                        nodeident = Replication.GetReplicationAssetTerm(".", nlevel - 3);
                    }                    
                    break;
            }

            Replication.GetReplicationPosition(".", directory.FullName, "", ref fLat, ref fLon);

            float fLonB = 0f;
            float fLatB = 0f;
            Replication.GetReplicationPositionBoundary(".", directory.FullName, "", ref fLat, ref fLon, ref fLatB, ref fLonB);

            int nLimit = Replication.GetReplicationUserLimit(".", directory.FullName, "");

            string strUserLimit = nLimit.ToString();

            if (nLimit == -1 || nLimit == -2)
            {
                strUserLimit = "";
            }

            return new XElement(nodeident, new XElement("AdminAccess", nAccessLevel.ToString()), new XElement("Name", directory.Name), new XElement("Path", directory.FullName),
                    new XElement("Latitude", fLat.ToString()), new XElement("Longitude", fLon.ToString()), new XElement("BoundaryLatitude", fLatB.ToString()), new XElement("BoundaryLongitude", fLonB.ToString())
                    , new XElement("UserLimit", strUserLimit));   
            
        }

        /// <summary>
        /// Maps each of the user's groups that contains UP_Administrators or UP_Users to its folder
        /// through GetPathFromGroupName. Sorting puts a parent group before its subgroups, because
        /// a string sorts before any longer string that starts with it: UP_Users_Europe comes
        /// before UP_Users_Europe_France. GetTreeData then finds the parent node by name instead of
        /// building a placeholder.
        /// </summary>
        static Dictionary<string, string> GetUserPaths(string strUserName)
        {
            string[] listOfGroups = UserQuery.ViewUserPermissions(strUserName);
            // Null here becomes the "no security privileges" exception in GetTreeData.
            if (listOfGroups == null || listOfGroups.Length < 1) { return null; }

            Dictionary<string, string> adminPaths = new Dictionary<string, string>();
            Dictionary<string, string> userPaths = new Dictionary<string, string>();

            foreach (string strGroupName in listOfGroups)
            {
                // A name containing neither prefix is skipped, so the map can be empty even when
                // the user has groups.
                if (strGroupName.Contains("UP_Administrators"))
                { 
                    adminPaths.Add(strGroupName, Utils.GetPathFromGroupName(strGroupName));                    
                }
                if (strGroupName.Contains("UP_Users"))
                {
                    userPaths.Add(strGroupName, Utils.GetPathFromGroupName(strGroupName));
                }
            }

            //User group paths added before admin group paths so that admin access takes priority
            Dictionary<string, string> dictPaths = new Dictionary<string, string>();           

            if (userPaths.Count > 0)
            {
                List<string> templist = userPaths.Keys.ToList();
                templist.Sort();
                foreach (string str in templist)
                {
                    dictPaths.Add(str, userPaths[str]);
                }
            }

            if (adminPaths.Count > 0)
            {
                List<string> templist = adminPaths.Keys.ToList();
                templist.Sort();
                foreach (string str in templist)
                {
                    dictPaths.Add(str, adminPaths[str]);
                }                
            }
            return dictPaths;
        } 

    }
}
