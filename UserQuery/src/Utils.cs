/*
 * Helpers shared by the user management code. They build and parse UP_<type>_<segment> group
 * names, map those names to folders under the replication product root, look up and change local
 * accounts and groups, and read or set per-folder user limits and the Terminal Services initial
 * program. Each segment after the type is one level: Region, Country, Customer, then the asset
 * terms. GetPathFromGroupName and AddLoggedDataToPath together place asset folders inside the
 * customer's LOGGED_DATA folder.
 */
using Telrelor.Scada.Channels;
using Telrelor.Scada.HostRequests;
using Telrelor.Scada.Replication;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using Tools;

namespace User_Query
{
    public class Utils
    {
        /// <summary>
        /// Every PrincipalContext built in this class uses this value, so accounts and groups are
        /// those of the local machine.
        /// </summary>
        public static ContextType GetContextType()
        {
            return ContextType.Machine;
        }

        /// <summary>
        /// "Europe_France" becomes "\Europe\France", and an empty group gives "\".
        /// </summary>
        public static string FormatGroupPath(string group)
        {
            string strSplitter = "\\";
            return strSplitter + group.Replace("_", strSplitter);
        }

        /// <summary>
        /// ("Users", "Europe_France") gives "UP_Users_Europe_France". An empty logical name gives
        /// "UP_Users" with no trailing "_".
        /// </summary>
        public static string FormatGroupName(string strGroupType, string strLogicalGroupName)
        {
            string strGroupName = "UP_" + strGroupType;

            if (strLogicalGroupName != "")
            {
                strGroupName = strGroupName + "_" + strLogicalGroupName;
            }

            return strGroupName;
        }

        /// <summary>
        /// Returns true when any of the user's UP groups already grants access that covers the
        /// given group. A group can match as UP_Administrators, as the requested hierarchical name
        /// or one above it, or, for Users requests, as an admin group whose sub-path is groupName
        /// or one above it.
        /// </summary>
        public static bool CheckUserAlreadyAdminOfGroup(string groupName, string grouptype, string userName)
        {
            UserPrincipal userPrin = Utils.GetUser(new PrincipalContext(Utils.GetContextType()), userName);
            bool isAlready = false;
            // "Users" and "Europe_France" give "UP_Users_Europe_France".
            string hierarchicalName = "UP_" + grouptype + "_" + groupName;

            // A user who is not found has no groups, so nothing covers the group.
            foreach (GroupPrincipal group in userPrin?.GetGroups() ?? Enumerable.Empty<Principal>())
            {
                // Only UP_ groups count. The three named special groups never grant coverage, even
                // though they start with UP_.
                if (group.Name.StartsWith("UP_") && !group.Name.Equals("UP_HIDDEN") && !group.Name.Equals("UP_NonGlobal_Administrators") && !group.Name.Equals("UP_KeyGen_Administrators"))
                {
                    if (group.Name.Equals("UP_Administrators"))
                    {
                        isAlready = true;
                        break;
                    }

                    // Whole "_" segments only: UP_Users_A covers UP_Users_A_B, not UP_Users_AB.
                    if ((hierarchicalName + "_").StartsWith(group.Name + "_"))
                    {
                        isAlready = true;
                        break;
                    }

                    if (grouptype.Equals("Users"))
                    {
                        if (group.Name.StartsWith("UP_Administrators_"))
                        {
                            // "Up_Administrator_" has 17 characters, so the substring starts at
                            // index 18, just after "UP_Administrators_".
                            // "UP_Administrators_Europe" gives "Europe", which covers Users
                            // requests for "Europe" and "Europe_France".
                            string adminSubname = group.Name.Substring("Up_Administrator_".Length + 1);
                            if ((groupName + "_").StartsWith(adminSubname + "_"))
                            {
                                isAlready = true;
                                break;
                            }
                        }
                    }
                }
            }
            return isAlready;
        }

        /// <summary>
        /// "UP_Users_Europe_France" becomes "UP\Users\Europe\France" and then "\Europe\France". It
        /// has fewer than four parts, so AddLoggedDataToPath only appends "\", which is removed
        /// again after the product root is prefixed. "UP_Administrators" alone reduces to "" and so
        /// to the product root. Each prefix removal affects only its first occurrence.
        /// </summary>
        public static string GetPathFromGroupName(string strGroupName)
        {
            strGroupName = strGroupName.Replace("_", "\\");


            int index = strGroupName.IndexOf("UP\\Administrators");

            if (index >= 0)
            {
                strGroupName = strGroupName.Remove(index, "UP\\Administrators".Length);
            }

            index = strGroupName.IndexOf("UP\\Users");
            if (index >= 0)
            {
                strGroupName = strGroupName.Remove(index, "UP\\Users".Length);
            }

            string strGroupPath = (Replication.GetReplicationProductRoot(".") + AddLoggedDataToPath(strGroupName));
            // AddLoggedDataToPath always returns a path ending in "\", so the trailing one is
            // removed here.
            if (strGroupPath.EndsWith("\\"))
            {
                strGroupPath = strGroupPath.Remove(strGroupPath.Length - 1);
            }
            return strGroupPath;
        }

        /// <summary>
        /// "UP_Users_Europe_France" gives "Europe_France". The bare type names, and names
        /// containing neither prefix, give "".
        /// </summary>
        public static string RemoveUPFromGroupName(string strFullGroupName)
        {
            string str = "";

            if (strFullGroupName.Contains("UP_Administrators"))
            {                
                if (strFullGroupName.Equals("UP_Administrators"))
                {
                    return str;
                }

                int index = strFullGroupName.IndexOf("UP_Administrators_");
                if (index >= 0)
                {
                    str = strFullGroupName.Remove(index, "UP_Administrators_".Length);
                }
            }
            if (strFullGroupName.Contains("UP_Users"))
            {
                if (strFullGroupName.Equals("UP_Users"))
                {
                    return str;
                }

                int index = strFullGroupName.IndexOf("UP_Users_");
                if (index >= 0)
                {
                    str = strFullGroupName.Remove(index, "UP_Users_".Length);
                }
            }
            
            return str;

        }

        public static string GetBCCEmails(string strGroupName)
        {
            string emails = "";            

            GetPathFromGroupName(strGroupName);

            int n = strGroupName.Split('_').Length;

            return emails;
        }

        /// <summary>
        /// Only levels 3 to 5 (Customer and the next two levels) read the stored limit, and any
        /// other level returns -1. "UP_Users_Europe_France_Acme" has five parts, so it is level 3.
        /// </summary>
        public static int GetUserLimit(string strGroupName)
        {
            int nCurLevel = 0;
            int nUserLimit = -1;

            string strGroupPath = GetPathFromGroupName(strGroupName);

            nCurLevel = strGroupName.Split('_').Length - 1 - 1;

            if (nCurLevel >= 3 & nCurLevel <= 5)
            {
                nUserLimit = Replication.GetReplicationUserLimit(".", strGroupPath, "");
            }

            return nUserLimit;

        }

        /// <summary>
        /// Adds the members of the group to those of its counterpart of the other type, e.g.
        /// UP_Users_Europe with UP_Administrators_Europe. When the counterpart is not found, only
        /// the group's own members are counted.
        /// </summary>
        public static int GetTotalGroupLimit(GroupPrincipal group)
        {
            string strOppositeGroupName = "";

            if (group.Name.Contains("UP_Administrators"))
            {
                strOppositeGroupName = group.Name.Replace("UP_Administrators", "UP_Users");
            }
            else if (group.Name.Contains("UP_Users"))
            {
                strOppositeGroupName = group.Name.Replace("UP_Users", "UP_Administrators");
            }

            GroupPrincipal OppositeGroup = GetGroup(group.Context, strOppositeGroupName);

            if (OppositeGroup != null)
                return group.Members.Count() + OppositeGroup.Members.Count();
            else
                return group.Members.Count();
        }

        /// <summary>
        /// Names indexed by level. With two asset terms this gives
        /// ["ROOT","REGION","COUNTRY","CUSTOMER", term 1, term 2]. Asset terms are numbered from 1,
        /// which is level minus 3 in UserTree.
        /// </summary>
        public static string[] NodeList()
        {             
            int numAssetTerms = Replication.GetReplicationNumberAssetTerms(".");

            string[] str = new string[4 + numAssetTerms];
            str[0] = "ROOT";
            str[1] = "REGION";
            str[2] = "COUNTRY";
            str[3] = "CUSTOMER";

            for (int i = 1; i <= numAssetTerms; i++)
            {
                str[3 + i] = Replication.GetReplicationAssetTerm(".", i);
            }

            return str;
        }

        /// <summary>
        /// Searches by example on Name. Any error is rethrown as a plain Exception that keeps only
        /// the message.
        /// </summary>
        public static PrincipalSearchResult<Principal> GetUPGroups(PrincipalContext principalContext, String strFilter)
        {
            try
            {
                GroupPrincipal principalGroup = new GroupPrincipal(principalContext);
                PrincipalSearcher principalSearcher = new PrincipalSearcher(principalGroup);

                principalGroup.Name = strFilter;

                principalSearcher.QueryFilter = principalGroup;

                return principalSearcher.FindAll();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// Searches users by example on Name, and rethrows errors the same way as GetUPGroups.
        /// </summary>
        public static PrincipalSearchResult<Principal> GetUPUsers(PrincipalContext principalContext, String strFilter)
        {
            try
            {
                UserPrincipal principalUser = new UserPrincipal(principalContext);
                PrincipalSearcher principalSearcher = new PrincipalSearcher();

                principalUser.Name = strFilter;

                principalSearcher.QueryFilter = principalUser;

                return principalSearcher.FindAll();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// Matches on SamAccountName. Returns null both when no account matches and when the search
        /// throws.
        /// </summary>
        public static UserPrincipal GetUser(PrincipalContext principalContext, String strFilter)
        {
            try
            {
                UserPrincipal userprincipal = new UserPrincipal(principalContext);
                
                userprincipal.SamAccountName = strFilter;
                PrincipalSearcher principalSearcher = new PrincipalSearcher(userprincipal);

                return principalSearcher.FindOne() as UserPrincipal;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Matches on Name and returns the first group found. Returns null when none matches or
        /// when the search throws.
        /// </summary>
        public static GroupPrincipal GetGroup(PrincipalContext principalContext, String strFilter)
        {

            try
            {
                GroupPrincipal principalGroup = new GroupPrincipal(principalContext);
                PrincipalSearcher principalSearcher = new PrincipalSearcher();

                principalGroup.Name = strFilter;

                principalSearcher.QueryFilter = principalGroup;

                principalGroup = (GroupPrincipal)principalSearcher.FindOne();

                return principalGroup;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true for any OS whose major version is 10 or higher, e.g. "10.0". Version 6.3
        /// returns false.
        /// </summary>
        public static bool IsOSWindow2016()
        {
            OperatingSystem os = Environment.OSVersion;

            // The text is parsed as a decimal with "." as separator in every culture. For example,
            // "6.3" becomes 6.3.
            if (Convert.ToDecimal(os.Version.Major.ToString() + "." + os.Version.Minor.ToString(), System.Globalization.CultureInfo.InvariantCulture) >= 10)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Points the account's Terminal Services initial program at logon.bat in the ORC_BIN
        /// channel folder, so remote desktop sessions start that script. Any failure, including the
        /// folder lookup, is rethrown with one generic message.
        /// </summary>
        public static void AddRemoteDesktopRestriction(UserPrincipal userPrincipal)
        {
            try
            {
                string strShellDir = Channels.GetChannelDir(".", "ORC_BIN");

                DirectoryEntry de = (DirectoryEntry)userPrincipal.GetUnderlyingObject();
                de.InvokeSet("TerminalServicesInitialProgram", new object[1] { strShellDir + "\\logon.bat" });
                de.CommitChanges();
            }
            catch (Exception)
            {
                throw new Exception("Cannot add Terminal Services Initial Program.");
            }
        }

        /// <summary>
        /// Clears the initial program to "" so sessions start normally. Failures are rethrown with
        /// a generic message.
        /// </summary>
        public static void RemoveRemoteDesktopRestriction(UserPrincipal userPrincipal)
        {
            try
            {
                DirectoryEntry de = (DirectoryEntry)userPrincipal.GetUnderlyingObject();
                de.InvokeSet("TerminalServicesInitialProgram", new object[1] { "" });
                de.CommitChanges();
            }
            catch (Exception)
            {
                throw new Exception("Cannot remove Terminal Services Initial Program.");
            }
        }

        /// <summary>
        /// Only levels 3 to 5 are written, as in GetUserLimit, and other groups are left untouched.
        /// An empty text stores -1, which the tree shows as an empty UserLimit. Other text is
        /// parsed as a 16-bit integer, so non-numbers and values above 32767 throw. The limit must
        /// also be at least the member count of both group types: with 4 members, 4 is accepted and
        /// 3 throws. The return value is always 0.
        /// </summary>
        public static int SetUserLimit(string strGroup, string strPath, string strUserLimit)
        {
            int nLayer = 0;
            nLayer = strGroup.Split('_').Length - 1 - 1;

            if (nLayer >= 3 && nLayer <= 5)
            {
                int nLimit;

                if (strUserLimit.Equals(""))
                {
                    nLimit = -1;
                }
                else
                {
                    nLimit = Convert.ToInt16(strUserLimit);

                    //New code to explicitly check if the user limit set is greater than the number of users currently added to the group - including the other group access level (Admin for users, users for Admin). Necessary because these are stored as seperate groups that have to be examined for the total number of users in each. 
                    GroupPrincipal group = GetGroup(new PrincipalContext(GetContextType()), strGroup);
                    if (group == null)
                    {
                        throw new Exception("Group cannot be found - cannot set limit.");
                    }

                    int nCurrentLimit = GetTotalGroupLimit(group);
                    if (nCurrentLimit > nLimit)
                    {
                        throw new Exception("The specified user limit has already been reached. Total amount of current users: " + nCurrentLimit.ToString());
                    }
                }

                Replication.SetReplicationUserLimit(".", strPath, "", nLimit);
            }

            return 0;
        }

        /// <summary>
        /// "UP_Users_Europe_France_Acme" gives "Acme". Names with five parts or fewer give null.
        /// </summary>
        public static string GetCustomerNameFromGroupPath(string group)
        {
            string customerName = null;
            string[] arr = group.Split('_');
            if (arr.Count() > 4)
            {
                customerName = arr[4];
            }
            return customerName;
        }

        /// <summary>
        /// Works on a name without the UP_ prefix: "Europe_France_Acme" gives "Acme". Names with
        /// fewer than three parts give null.
        /// </summary>
        public static string GetCustomerNameFromGroup(string group)
        {
            string customerName = null;
            string[] arr = group.Split('_');
            if (arr.Count() > 2)
            {
                customerName = arr[2];
            }
            return customerName;
        }

        /// <summary>
        /// A site counts as customised when the WebHMI folder contains
        /// Content\Brands\&lt;customerName&gt;. A null or empty customer name, or an empty WebHMI
        /// folder, gives false.
        /// </summary>
        public static bool IsWebhmiCustomisedSite(string customerName)
        {
            bool isCustomised = false;

            if (string.IsNullOrEmpty(customerName))
            {
                return isCustomised;
            }

            string dir = "";
            HostRequests.HostGetWebHMIDir(ref dir);

            if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir + "\\Content\\Brands\\" + customerName))
            {
                isCustomised = true;
            }

            return isCustomised;
        }

        /// <summary>
        /// Joins the segments from index 2 onward with a leading '_'. If the result ends in '_',
        /// the last segment is dropped again. For a path with fewer than three segments, groupName
        /// stays null and null is returned.
        /// </summary>
        public static string GetGroupNameFromPath(string path)
        {
            string groupName = null;
            // "C:\Root\Europe\France" gives "_Europe_France". With a trailing "\" the last part is
            // empty, so "_Europe_" results, and the second pass turns it into "_Europe".
            string[] arr = path.Split('\\');
            for (int i = 2; i < arr.Length; i++)
            {
                groupName += "_" + arr[i];
            }
            if (groupName != null && groupName.EndsWith("_"))
            {
                string[] arr1 = groupName.Split('_');
                groupName = null;
                for (int i = 1; i < arr1.Length - 1; i++)
                {
                    groupName += "_" + arr1[i];
                }
            }
            return groupName;
        }

        /// <summary>
        /// Users in no group whose name starts with UP_Administrators have their Terminal Services
        /// initial program set to "". Users in such a group are left unchanged. Failures are
        /// rethrown with a generic message.
        /// </summary>
        public static void CheckAccessRights(UserPrincipal userPrincipal)
        {
            PrincipalContext context = new PrincipalContext(Utils.GetContextType());
            bool isAdminGroup = false;

            foreach (GroupPrincipal group in userPrincipal.GetGroups())
            {
                if (group.Name.StartsWith("UP_Administrators"))
                {
                    isAdminGroup = true;
                }
            }

            if (!isAdminGroup)
            {
                try
                {
                    DirectoryEntry de = (DirectoryEntry)userPrincipal.GetUnderlyingObject();
                    de.InvokeSet("TerminalServicesInitialProgram", new object[1] { "" });
                    de.CommitChanges();
                }
                catch (Exception)
                {
                    throw new Exception("Cannot not set Terminal Services Initial Program.");
                }
            }
        }

        /// <summary>
        /// Returns null when the replication product is not installed, so callers must check before
        /// using the result.
        /// </summary>
        public static Impersonator GetSTOImpersonation()
        {
            Impersonator impersonator = null;

            if (Replication.IsReplicationProductInstalled())
            {
                impersonator = new Impersonator("up_administrator", "", "PASSWORD_PLACEHOLDER");
            }

            return impersonator;
        }

        //Method created because the added LOGGED_DATA folder had to be added in the path names for access control during asset viewer UI operation. This was problematic because querying assets did not include the logged data directory in their path. 
        public static string AddLoggedDataToPath(string strPath)
        {
            // "\Europe\France\Acme\Pump1" splits into ["", "Europe", "France", "Acme", "Pump1"].
            // Index 4 is the first asset, so the result is
            // "\Europe\France\Acme\LOGGED_DATA\Pump1\". A Customer path has four parts and goes
            // through the loop unchanged, because index 4 is never reached. The result always ends
            // with "\".
            string[] split = strPath.Split('\\');

            if (split.Length < 4) // If this is not included as a threshold, it will be added even to the product root path
            {
                return strPath + "\\";
            }

            int n = 0;
            byte insert_at = 4;    //the point at which logged data should be added, counted from the top of the tree
            string newPath = "";

            foreach (string str in split)
            {
                if (n == insert_at)
                {
                    newPath += "LOGGED_DATA\\";
                }

                newPath += str + "\\";
                n++;
            }

            return newPath;
        }

    }
}
