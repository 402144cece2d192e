using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace User_Query
{
    public class UserQuery
    {
        #region IWebServiceMethods

        // One document per thread, so that concurrent calls do not build into each other's.
        [ThreadStatic]
        static XDocument XDoc;
        [ThreadStatic]
        static XElement xGroupMembers;

        public static string[] GetAllLocalSystemUsers()
        {
            try
            {
                GroupPrincipal groupPrincipal = Utils.GetGroup(new PrincipalContext(Utils.GetContextType()), "UP_HIDDEN");
                string[] strArrMembers = null;

                if (groupPrincipal != null)
                {
                    strArrMembers = groupPrincipal.Members.Select(r => r.Name).ToArray();
                }

                return strArrMembers;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public static string[] GetAccessibleUsers(string strLoggedInUser)
        {
            if (string.IsNullOrEmpty(strLoggedInUser))
            {
                throw new Exception("No logged in user name.");
            }

            try
            {
                PrincipalContext principalContext = new PrincipalContext(Utils.GetContextType());
                // Get the logged in user
                UserPrincipal userPrincipal = Utils.GetUser(principalContext, strLoggedInUser);
                if (userPrincipal == null)
                {
                    throw new Exception("Logged in user does not exist in system.");
                }

                List<string> strAccessibleMembers = new List<string>();
                // Get logged in user groups
                foreach (GroupPrincipal groupPrincipal in userPrincipal.GetGroups())
                {
                    // If member of Admin group, then show all
                    if (groupPrincipal.Name.Equals("UP_Administrators"
                        ) || groupPrincipal.Name.Equals("UP_Users"))
                    {
                        return GetAllLocalSystemUsers();
                    }

                    // The group name is used as prefix to get its sub groups
                    foreach (GroupPrincipal groupPrincipalUP in Utils.GetUPGroups(principalContext, groupPrincipal + "*"))
                    {
                        if (groupPrincipalUP == null || groupPrincipalUP.Name == "UP_HIDDEN"
                            || groupPrincipalUP.Name == "UP_NonGlobal_Administrators"
                            || groupPrincipalUP.Name == "UP_KeyGen_Administrators"
                            || !groupPrincipalUP.Name.StartsWith("UP"))
                        {
                            continue;
                        }

                        strAccessibleMembers.AddRange(groupPrincipalUP.Members.Select(r => r.Name).ToArray());
                    }

                    // Administrators group is replaced with users group to show users assigned for Users_groups
                    if (groupPrincipal.Name.Contains("UP_Administrators"))
                    {
                        string strAssignedUserGroup = groupPrincipal.Name.Replace("UP_Administrators", "UP_Users");
                        // Get Assigned Users (UP_Users)
                        foreach (GroupPrincipal groupPrincipalUP in Utils.GetUPGroups(principalContext, strAssignedUserGroup + "*"))
                        {
                            if (groupPrincipalUP == null || groupPrincipalUP.Name == "UP_HIDDEN"
                            || groupPrincipalUP.Name == "UP_NonGlobal_Administrators"
                            || groupPrincipalUP.Name == "UP_KeyGen_Administrators"
                            || !groupPrincipalUP.Name.StartsWith("UP"))
                            {
                                continue;
                            }

                            strAccessibleMembers.AddRange(groupPrincipalUP.Members.Select(r => r.Name).ToArray());
                        }
                    }
                }

                return strAccessibleMembers.Distinct().ToArray();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public static string GetUserType(string userName)
        {
            string strUserType = "";
#if !E3KHOST
            bool bIsHostUser = false;

            if (Telrelor.Scada.UserRequests.UserRequests.UserIsHostUser(userName))
            {
                bIsHostUser = true;
            }

            if (Telrelor.Scada.UserRequests.UserRequests.UserIsCustomerUser(userName))
            {
                string[] strArrUserPermissions = GetUserPermissions(userName);
                if (strArrUserPermissions != null)
                {
                    foreach (string strUserPermission in strArrUserPermissions)
                    {
                        if (strUserPermission.Contains("UP_Administrators") || strUserPermission.Contains("UP_Users"))
                        {
                            int codes = (strUserPermission.Split('_').Length - 1);
                            if (codes <= 3)
                            {
                                Telrelor.Scada.UserRequests.UserRequests.UserSetAsHostUser(userName);
                                bIsHostUser = true;
                            }
                            else if (codes >= 4)
                            {
                                strUserType = Utils.GetCustomerNameFromGroupPath(strUserPermission);
                            }
                        }
                    }
                }
            }

            if (bIsHostUser)
            {
                Telrelor.Scada.HostRequests.HostRequests.HostGetCompanyName(ref strUserType);
            }
#endif // E3KHOST
            return strUserType;
        }

        public static string[] GetUserPermissions(string strUserName)
        {
            if (string.IsNullOrEmpty(strUserName))
            {
                throw new ArgumentNullException("Invalid User Name");
            }
            try
            {
                PrincipalContext principalContext = new PrincipalContext(Utils.GetContextType());
                List<string> strUserPermissions = new List<string>();

                UserPrincipal userPrincipal = new UserPrincipal(principalContext);
                GroupPrincipal groupUPHidden = Utils.GetGroup(principalContext, "UP_HIDDEN");
                // Added this loop to check for user case sensitivity as light directory seems to have case sensitivity
                foreach (UserPrincipal user in groupUPHidden.GetMembers())
                {
                    if (user.Name.ToLower().Equals(strUserName.ToLower()))
                    {
                        userPrincipal = user;
                    }
                }

                foreach (Principal groupPrincipal in userPrincipal.GetGroups())
                {
                    if (groupPrincipal.Name.StartsWith("UP_") && !groupPrincipal.Name.Equals("UP_HIDDEN")
                        && !groupPrincipal.Name.Equals("UP_NonGlobal_Administrators")
                        && !groupPrincipal.Name.Equals("UP_KeyGen_Administrators"))
                    {
                        strUserPermissions.Add(groupPrincipal.Name);
                    }
                }

                if (strUserPermissions == null)
                {
                    return null;
                }
                return strUserPermissions.ToArray();
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public static string GetUserEmailAddress(string strLoggedInUser)
        {
            string strUserEmailAddress = "";

            UserPrincipal principal = Utils.GetUser(new PrincipalContext(Utils.GetContextType()), strLoggedInUser);

            if (principal != null)
            {
                // For Local System User
                if (principal.ContextType == ContextType.Machine)
                {
                    strUserEmailAddress = principal.Description;
                }
                else
                {
                    strUserEmailAddress = principal.EmailAddress;
                }
            }
            return strUserEmailAddress;
        }

        // UserRequest: Added Methods for User Management
        public static XDocument GetAccessibleUserDetails(string strLoggedInUser)
        {
            if (string.IsNullOrEmpty(strLoggedInUser))
            {
                throw new Exception("No logged in user name.");
            }

            try
            {
                PrincipalContext principalContext = new PrincipalContext(Utils.GetContextType());
                // Get the logged in user
                UserPrincipal userPrincipal = Utils.GetUser(principalContext, strLoggedInUser);
                if (userPrincipal == null)
                {
                    throw new Exception("Logged in user does not exist in system.");
                }

                List<string> lstAccessibleUsers = new List<string>();

                XDoc = new XDocument
                (
                new XDeclaration("1.0", "utf-8", "yes")
                );

                xGroupMembers = new XElement("GroupMembers", "");

                // Get logged in user groups
                foreach (GroupPrincipal groupPrincipal in userPrincipal.GetGroups())
                {
                    // If member of Admin Group or user group, then show all
                    if (groupPrincipal.Name.Equals("UP_Administrators") ||
                        groupPrincipal.Name.Equals("UP_Users"))
                    {
                        return GetAllSystemUsersDetails();
                    }

                    // The group name is used as prefix to get its sub groups
                    foreach (GroupPrincipal groupPrincipalUP in Utils.GetUPGroups(principalContext, groupPrincipal + "*"))
                    {
                        if (groupPrincipalUP == null || groupPrincipalUP.Name == "UP_HIDDEN"
                            || groupPrincipalUP.Name == "UP_NonGlobal_Administrators"
                            || groupPrincipalUP.Name == "UP_KeyGen_Administrators"
                            || !groupPrincipalUP.Name.StartsWith("UP"))
                        {
                            continue;
                        }

                        foreach (UserPrincipal member in groupPrincipalUP.GetMembers())
                        {
                            if (!lstAccessibleUsers.Contains(member.Name))
                            {
                                lstAccessibleUsers.Add(member.Name);
                                string strEmailAddress = null;
                                // For Local System User
                                if (member.ContextType == ContextType.Machine)
                                {
                                    strEmailAddress = member.Description;
                                }
                                else
                                {
                                    strEmailAddress = member.EmailAddress;
                                }
                                XElement xMembers = new XElement("Members",
                                new XElement("Name", member.SamAccountName),
                                new XElement("Email", strEmailAddress),
                                new XElement("Expiry", member.AccountExpirationDate.ToString()),
                                new XElement("Password", "")
                                );

                                xGroupMembers.Add(xMembers);
                            }
                        }
                    }

                    // Administrators group is replaced with users group to show users assigned for Users_groups
                    if (groupPrincipal.Name.Contains("UP_Administrators"))
                    {
                        string strAssignedUserGroup = groupPrincipal.Name.Replace("UP_Administrators", "UP_Users");
                        // Get Assigned Users (UP_Users)
                        foreach (GroupPrincipal groupPrincipalUP in Utils.GetUPGroups(principalContext, strAssignedUserGroup + "*"))
                        {
                            if (groupPrincipalUP == null || groupPrincipalUP.Name == "UP_HIDDEN"
                            || groupPrincipalUP.Name == "UP_NonGlobal_Administrators"
                            || groupPrincipalUP.Name == "UP_KeyGen_Administrators"
                            || !groupPrincipalUP.Name.StartsWith("UP"))
                            {
                                continue;
                            }

                            foreach (UserPrincipal member in groupPrincipalUP.GetMembers())
                            {
                                if (!lstAccessibleUsers.Contains(member.Name))
                                {
                                    lstAccessibleUsers.Add(member.Name);
                                    string strEmailAddress = null;
                                    // For Local System User
                                    if (member.ContextType == ContextType.Machine)
                                    {
                                        strEmailAddress = member.Description;
                                    }
                                    else
                                    {
                                        strEmailAddress = member.EmailAddress;
                                    }
                                    XElement xMembers = new XElement("Members",
                                    new XElement("Name", member.SamAccountName),
                                    new XElement("Email", strEmailAddress),
                                    new XElement("Expiry", member.AccountExpirationDate.ToString()),
                                    new XElement("Password", "")
                                    );

                                    xGroupMembers.Add(xMembers);
                                }
                            }
                        }
                    }
                }

                XDoc.Add(xGroupMembers);
                return XDoc;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public static XDocument GetAllSystemUsersDetails()
        {
            try
            {
                GroupPrincipal groupPrincipal = Utils.GetGroup(new PrincipalContext(Utils.GetContextType()), "UP_HIDDEN");

                XDoc = new XDocument
                (
                new XDeclaration("1.0", "utf-8", "yes")
                );

                xGroupMembers = new XElement("GroupMembers", "");

                foreach (UserPrincipal userPrincipal in groupPrincipal.GetMembers())
                {
                    string strEmailAddress = null;
                    // For Local System User
                    if (userPrincipal.ContextType == ContextType.Machine)
                    {
                        strEmailAddress = userPrincipal.Description;
                    }
                    else
                    {
                        strEmailAddress = userPrincipal.EmailAddress;
                    }
                    XElement xMembers = new XElement("Members",
                    new XElement("Name", userPrincipal.SamAccountName),
                    new XElement("Email", strEmailAddress),
                    new XElement("Expiry", userPrincipal.AccountExpirationDate.ToString()),
                    new XElement("Password", "")
                    );

                    xGroupMembers.Add(xMembers);
                }

                XDoc.Add(xGroupMembers);
                return XDoc;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public static bool IsInGroup(string strUserName, string strGroupName)
        {
            if (string.IsNullOrEmpty(strUserName))
            {
                throw new ArgumentNullException("Invalid User Name");
            }
            if (string.IsNullOrEmpty(strGroupName))
            {
                throw new ArgumentNullException("Invalid User Name");
            }

            try
            {
                PrincipalContext principalContext = new PrincipalContext(Utils.GetContextType());
                UserPrincipal userPrincipal = Utils.GetUser(principalContext, strUserName);

                foreach (Principal groupPrincipal in userPrincipal.GetGroups())
                {
                    if (groupPrincipal.Name.Equals(strGroupName))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }
            return false;
        }

        public static string[] ViewUserPermissions(string strUserName)
        {
            if (string.IsNullOrEmpty(strUserName))
            {
                throw new ArgumentNullException("Invalid User Name");
            }
            try
            {
                PrincipalContext principalContext = new PrincipalContext(Utils.GetContextType());
                List<string> strUserPermissions = new List<string>();

                UserPrincipal userPrincipal = Utils.GetUser(principalContext, strUserName);
                foreach (Principal groupPrincipal in userPrincipal.GetGroups())
                {
                    if (groupPrincipal.Name.StartsWith("UP_") && !groupPrincipal.Name.Equals("UP_HIDDEN")
                     && !groupPrincipal.Name.Equals("UP_NonGlobal_Administrators")
                     && !groupPrincipal.Name.Equals("UP_KeyGen_Administrators"))
                    {
                        strUserPermissions.Add(groupPrincipal.Name);
                    }
                }
                if (strUserPermissions == null)
                {
                    return null;
                }
                return strUserPermissions.ToArray();
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public static XDocument GetAllLocalGroupMembers()
        {
            try
            {
                XDoc = new XDocument
                (
                new XDeclaration("1.0", "utf-8", "yes")
                );
                xGroupMembers = new XElement("GroupMembers", "");

                // Get All System Users
                PrincipalSearcher ps = new PrincipalSearcher(new UserPrincipal(new PrincipalContext(Utils.GetContextType())));

                foreach (UserPrincipal result in ps.FindAll())
                {
                    string strEmailAddress = null;
                    // For Local System User
                    if (result.ContextType == ContextType.Machine)
                    {
                        strEmailAddress = result.Description;
                    }
                    else
                    {
                        strEmailAddress = result.EmailAddress;
                    }
                    XElement xMembers = new XElement("Administrators",
                    new XElement("Name", result.SamAccountName),
                    new XElement("Email", strEmailAddress),
                    new XElement("Expiry", result.AccountExpirationDate.ToString()),
                    new XElement("Password", "")
                    );

                    xGroupMembers.Add(xMembers);
                }

                XDoc.Add(xGroupMembers);
                return XDoc;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public static XDocument GetGroupMembers(string strLogicalGroup)
        {
            Telrelor.Scada.Replication.Replication.GetReplicationProductName();
            string strGroupNameAdmins = "";
            string strGroupNameUsers = "";
            if (String.IsNullOrEmpty(strLogicalGroup))
            {
                strGroupNameAdmins = "UP_Administrators";
                strGroupNameUsers = "UP_Users";
            }
            else
            {
                strGroupNameAdmins = "UP_Administrators_" + strLogicalGroup;
                strGroupNameUsers = "UP_Users_" + strLogicalGroup;
            }

            try
            {
                XDoc = new XDocument
                (
                new XDeclaration("1.0", "utf-8", "yes")
                );
                xGroupMembers = new XElement("GroupMembers", "");

                PrincipalContext principalContext = new PrincipalContext(Utils.GetContextType());

                foreach (Principal principal in Utils.GetUPGroups(principalContext, strGroupNameAdmins))
                {
                    CreateGroupXML((GroupPrincipal)principal, "Administrators");
                }

                foreach (Principal principal in Utils.GetUPGroups(principalContext, strGroupNameUsers))
                {
                    CreateGroupXML((GroupPrincipal)principal, "Users");
                }

                XDoc.Add(xGroupMembers);
                return XDoc;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        private static void CreateGroupXML(GroupPrincipal groupPrincipal, string strGroupType)
        {
            foreach (UserPrincipal user in groupPrincipal.GetMembers())
            {
                string strEmailAddress = null;
                // For Local System User
                if (user.ContextType == ContextType.Machine)
                {
                    strEmailAddress = user.Description;
                }
                else
                {
                    strEmailAddress = user.EmailAddress;
                }
                XElement xMembers = new XElement(strGroupType,
                new XElement("Name", user.SamAccountName),
                new XElement("Email", strEmailAddress),
                new XElement("Expiry", user.AccountExpirationDate.ToString()),
                new XElement("Password", "")
                );

                xGroupMembers.Add(xMembers);
            }

        }
        #endregion IWebServiceMethods
    }
}
