using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;

namespace Telrelor.Scada.UserRequests
{
    public class UserQuery
    {
        /// <summary>
        /// This is the single place that selects the local machine account store for the searches
        /// that use it. DoesUserExist names the store directly.
        /// </summary>
        private static ContextType GetContextType()
        {
            return ContextType.Machine;
        }

        /// <summary>
        /// Gets the email address of a user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <returns>Email address string.</returns>
        public static string UserGetEmailAddress(string userName)
        {
            // An empty name returns null, but a name that is not found returns "". Callers can
            // tell these two cases apart.
            if (userName == "")
            {
                return null;
            }

            string mailAddress = "";
            UserPrincipal findUser = new UserPrincipal(new PrincipalContext(GetContextType()));
            findUser.SamAccountName = userName;
            PrincipalSearcher _searcher = new PrincipalSearcher(findUser);
            findUser = _searcher.FindOne() as UserPrincipal;
            try
            {
                if (findUser != null)
                {
                    if (findUser.ContextType == ContextType.Machine)
                    {
                        // On machine accounts the e-mail address is kept in the Description field,
                        // because local accounts have no e-mail attribute.
                        mailAddress = findUser.Description;
                    }
                    else
                    {
                        mailAddress = findUser.EmailAddress;
                    }
                }
            }
            catch (InvalidOperationException)
            { } //user has no email address

            return mailAddress;
        }

        /// <summary>
        /// Sets the email address of a user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="emailAddress">The email address string.</param>
        /// <returns>Save okay flag.</returns>
        public static bool UserSetEmailAddress(string userName, string emailAddress)
        {
            bool saveok = false;
            UserPrincipal findUser = new UserPrincipal(new PrincipalContext(GetContextType()));
            findUser.SamAccountName = userName;
            PrincipalSearcher _searcher = new PrincipalSearcher(findUser);
            findUser = _searcher.FindOne() as UserPrincipal;
            try
            {
                if (findUser != null)
                {
                    if (findUser.ContextType == ContextType.Machine)
                    {
                        // Stores the address where UserGetEmailAddress reads it, so the two
                        // methods stay symmetric.
                        findUser.Description = emailAddress;
                    }
                    else
                    {
                        findUser.EmailAddress = emailAddress;
                    }
                    // Returns true only after Save succeeds. An unknown user gives false without
                    // any exception.
                    findUser.Save();
                    saveok = true;
                }
            }
            catch (InvalidOperationException)
            { saveok = false; } //user has no email address

            return saveok;
        }

        /// <summary>
        /// Determines if a user has access to a group.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="groupname">The group name.</param>
        /// <returns>Has access flag.</returns>
        public static bool HasUserAccessToGroup(string user, string groupname)
        {
            bool hasaccess = false;
            try
            {
                PrincipalContext context = new PrincipalContext(GetContextType());
                UserPrincipal finduser = new UserPrincipal(new PrincipalContext(GetContextType()));
                finduser.SamAccountName = user;
                PrincipalSearcher _searcher = new PrincipalSearcher(finduser);
                // An unknown user makes FindOne return null and has no groups, so no access.
                foreach (GroupPrincipal g in (_searcher.FindOne() as UserPrincipal)?.GetGroups() ?? Enumerable.Empty<Principal>())
                {
                    if (!g.Name.Equals("UP_HIDDEN") && !g.Name.Equals("UP_NonGlobal_Administrators") && !g.Name.Equals("UP_KeyGen_Administrators")) //exclude special groups
                    {
                        string groupsubstr = g.Name;
                        // Strips the role part so that administrators and users of the same
                        // sub-group compare alike, e.g. "UP_Administrators_Local_X" becomes
                        // "_Local_X". Other group names are compared whole.
                        if (g.Name.Contains("UP_Administrators"))
                        {
                            groupsubstr = g.Name.Replace("UP_Administrators", "");
                        }
                        else if (g.Name.Contains("UP_Users"))
                        {
                            groupsubstr = g.Name.Replace("UP_Users", "");
                        }
                        // The sub-group must stand in groupname as whole "_" segments, so
                        // "_Local_X" does not match "_Local_XY". A group named exactly
                        // "UP_Administrators" or "UP_Users" strips to "", so such a member has
                        // access to every group name.
                        if ((groupname + "_").Contains(groupsubstr + "_"))
                        {
                            hasaccess = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept. The original exception type and stack trace are lost
                // to callers.
                throw new Exception(ex.Message);
            }
            return hasaccess;
        }

        /// <summary>
        /// Gets all local system users.
        /// </summary>
        /// <returns>An array of user names.</returns>
        public static string[] GetAllLocalSystemUsers()
        {
            try
            {
                PrincipalContext context = new PrincipalContext(GetContextType());
                GroupPrincipal principal = GetGroup(context, "UP_HIDDEN");
                string[] members = null;
                if (principal != null)
                {
                    // Member names, not SamAccountNames, are returned. GetAccessibleUsers compares
                    // the logged-in user against these names.
                    members = principal.Members.Select(r => r.Name).ToArray();
                }
                return members;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Gets all the system users.
        /// </summary>
        /// <returns>An array of all system user names.</returns>
        public static string[] GetAllSystemUsers()
        {
            List<string> allusers = new List<string>();
            try
            {
                UserPrincipal usergroup = new UserPrincipal(new PrincipalContext(GetContextType()));
                PrincipalSearcher searcher = new PrincipalSearcher(usergroup);
                foreach (UserPrincipal user in searcher.FindAll())
                {
                    allusers.Add(user.SamAccountName);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // Distinct keeps the array free of repeated account names.
            return allusers.Distinct().ToArray();
        }

        /// <summary>
        /// Gets the accessible users of the system of a logged-in user.
        /// </summary>
        /// <param name="strLoggedInUser">The logged-in user.</param>
        /// <returns>The users of the system.</returns>
        public static string[] GetAccessibleUsers(string strLoggedInUser)
        {
            if (string.IsNullOrEmpty(strLoggedInUser))
            {
                throw new Exception("No logged in user name.");
            }

            try
            {
                PrincipalContext context = new PrincipalContext(GetContextType());
                UserPrincipal user = new UserPrincipal(context) { SamAccountName = strLoggedInUser };
                PrincipalSearcher searcher = new PrincipalSearcher(user);
                user = searcher.FindOne() as UserPrincipal;
                if (user == null)
                {
                    throw new Exception("Logged in user does not exist in system.");
                }
                List<string> lstusers = new List<string>();
                foreach (GroupPrincipal group in user.GetGroups())
                {
                    // Members of the top-level role groups see every member of UP_HIDDEN except
                    // themselves. The method returns here, so the caller's other groups are not
                    // examined.
                    if (group.Name.Equals("UP_Administrators") || group.Name.Equals("UP_Users"))
                    {
                        // GetAllLocalSystemUsers returns null when UP_HIDDEN is missing. ToList
                        // then throws, and the caller gets an exception instead of an empty list.
                        lstusers = GetAllLocalSystemUsers().ToList();
                        lstusers.RemoveAll(u => u.Equals(strLoggedInUser, StringComparison.OrdinalIgnoreCase));
                        return lstusers.Distinct().ToArray();
                    }
                    if (!group.Name.Equals("UP_HIDDEN") && !group.Name.Equals("UP_NonGlobal_Administrators") && !group.Name.Equals("UP_KeyGen_Administrators")) //exclude special groups
                    {
                        // Concatenating the principal uses its name, so the trailing "*" makes
                        // this a wildcard search that also finds every group whose name begins
                        // with this group's name.
                        foreach (GroupPrincipal foundgroup in GetUPGroups(context, group + "*"))
                        {
                            if (foundgroup != null)
                            {
                                if (foundgroup.Name.StartsWith("UP"))
                                {
                                    lstusers.AddRange(foundgroup.Members.Select(r => r.Name).ToArray());
                                }
                            }
                        }
                        // An administrator of a sub-group also sees the members of the matching
                        // users sub-group, e.g. "UP_Administrators_X" adds "UP_Users_X*".
                        if (group.Name.Contains("UP_Administrators"))
                        {
                            string strusersgroup = group.Name.Replace("UP_Administrators", "UP_Users");
                            foreach (GroupPrincipal foundusersgroup in GetUPGroups(context, strusersgroup + "*"))
                            {
                                if (foundusersgroup != null)
                                {
                                    if (foundusersgroup.Name.StartsWith("UP"))
                                    {
                                        lstusers.AddRange(foundusersgroup.Members.Select(r => r.Name).ToArray());
                                    }
                                }
                            }
                        }
                    }
                }
                // Every entry of the caller is removed, whatever its case, also when the caller
                // is reached through more than one group. Distinct then drops users reached
                // through more than one group.
                lstusers.RemoveAll(u => u.Equals(strLoggedInUser, StringComparison.OrdinalIgnoreCase));
                return lstusers.Distinct().ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Gets the UP groups.
        /// </summary>
        /// <param name="principalContext">The principal context.</param>
        /// <param name="strFilter">The filter.</param>
        /// <returns>UP group members in a search result.</returns>
        public static PrincipalSearchResult<Principal> GetUPGroups(PrincipalContext principalContext, string strFilter)
        {
            try
            {
                GroupPrincipal gp = new GroupPrincipal(principalContext);
                PrincipalSearcher ps = new PrincipalSearcher(gp);
                // The filter may hold wildcards such as a trailing "*", which the searcher applies
                // to Name.
                gp.Name = strFilter;
                ps.QueryFilter = gp;
                return ps.FindAll();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Gets the UP users.
        /// </summary>
        /// <param name="principalContext">The principal context.</param>
        /// <param name="strFilter">The filter.</param>
        /// <returns>UP users in a search result.</returns>
        public static PrincipalSearchResult<Principal> GetUPUsers(PrincipalContext principalContext, string strFilter)
        {
            try
            {
                UserPrincipal up = new UserPrincipal(principalContext);
                PrincipalSearcher ps = new PrincipalSearcher();
                up.Name = strFilter;
                ps.QueryFilter = up;
                return ps.FindAll();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Gets the user.
        /// </summary>
        /// <param name="principalContext">The principal context.</param>
        /// <param name="strFilter">The filter.</param>
        /// <returns>The user principal.</returns>
        public static UserPrincipal GetUser(PrincipalContext principalContext, string strFilter)
        {
            try
            {
                UserPrincipal userp = new UserPrincipal(principalContext);
                // Only members of UP_HIDDEN are searched, and Name is matched without regard to
                // case. If no member matches, a new unsaved principal is returned instead of null.
                // If the group is missing, the exception is caught and null is returned.
                foreach (UserPrincipal member in GetGroup(principalContext, "UP_HIDDEN").GetMembers())
                {
                    if (member.Name.ToLower().Equals(strFilter.ToLower()))
                    {
                        userp = member;
                    }
                }
                return userp;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Determines if a user exists on the system.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <returns>Exists flag.</returns>
        public static bool DoesUserExist(string userName)
        {
            bool exists = false;
            try
            {
                UserPrincipal userp = null;

                using (PrincipalContext principalContext = new PrincipalContext(ContextType.Machine))
                {
                    userp = new UserPrincipal(principalContext);

                    using (PrincipalSearcher ps = new PrincipalSearcher(userp))
                    {
                        // Lists every machine user and compares SamAccountName without regard to
                        // case. Any failure is reported as the user not existing.
                        userp = ps.FindAll().FirstOrDefault(x => x.SamAccountName.Equals(userName, StringComparison.InvariantCultureIgnoreCase)) as UserPrincipal;
                    }
                }

                if (userp != null)
                {
                    exists = true;
                }
            }
            catch (Exception)
            {
                return exists;
            }
            return exists;
        }

        /// <summary>
        /// Gets the group.
        /// </summary>
        /// <param name="principalContext">The principal context.</param>
        /// <param name="strFilter">The filter.</param>
        /// <returns>The group principal.</returns>
        public static GroupPrincipal GetGroup(PrincipalContext principalContext, string strFilter)
        {
            try
            {
                GroupPrincipal groupp = new GroupPrincipal(principalContext);
                PrincipalSearcher ps = new PrincipalSearcher();
                groupp.Name = strFilter;
                ps.QueryFilter = groupp;
                // FindOne returns null when no group has this name. Errors are also turned into
                // null, so callers cannot tell the two apart.
                groupp = (GroupPrincipal)ps.FindOne();
                return groupp;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the customer name from a sub-group.
        /// </summary>
        /// <param name="group">The sub-group name (ex. _UP_Administrators_Local_Default - "Default" would be holding the customer name, default is returned).</param>
        /// <returns>The customer name string.</returns>
        public static string GetCustomerNameFromGroupPath(string group)
        {
            string customerName = null;
            // Position 4 relies on the leading underscore. "_UP_Administrators_Local_Default"
            // splits into "", "UP", "Administrators", "Local", "Default", so the result is
            // "Default". Names with fewer than five parts give null.
            string[] words = group.Split('_');
            if (words.Count() > 4)
            {
                customerName = words[4];
            }

            return customerName;
        }

        public static string[] ViewUserPermissions(string strUserName)
        {
            if (string.IsNullOrEmpty(strUserName))
            {
                throw new ArgumentNullException("Invalid User Name");
            }
            try
            {
                PrincipalContext context = new PrincipalContext(GetContextType());
                List<string> lstgroups = new List<string>();

                foreach (Principal group in GetUser(context, strUserName).GetGroups())
                {
                    // Keeps only the permission groups with the UP_ prefix and drops the marker
                    // groups. Any failure, including an unknown user, gives null instead of an
                    // exception.
                    if (group.Name.StartsWith("UP_") && !group.Name.Equals("UP_HIDDEN") && !group.Name.Equals("UP_NonGlobal_Administrators") && !group.Name.Equals("UP_KeyGen_Administrators")) //exclude special groups
                    {
                        lstgroups.Add(group.Name);
                    }
                }

                if (lstgroups == null)
                {
                    return null;
                }
                return lstgroups.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the group name from path.
        /// </summary>
        /// <param name="path">The path.</param>
        public static string GetGroupNameFromPath(string path)
        {
            string strname = null;
            string[] words = path.Split('\\');

            // Joins path segments from the third onward with a leading underscore, e.g. "A\B\C\D"
            // gives "_C_D". With fewer than three segments strname stays null, and null is
            // returned.
            for (int i = 2; i < words.Length; i++)
            {
                strname = strname + "_" + words[i];
            }

            // A trailing backslash leaves an empty last segment, e.g. "A\B\C\" gives "_C_".
            // Splitting on '_' gives ["", "C", ""], and the loop below keeps the inner parts only,
            // giving "_C". Underscores inside a segment are rejoined unchanged.
            if (strname != null && strname.EndsWith("_"))
            {
                string[] asplits = strname.Split('_');
                strname = null;
                for (int i = 1; i < (asplits.Length - 1); i++)
                {
                    strname = strname + "_" + asplits[i];
                }
            }

            //remove LOGGED_DATA_
            strname = strname?.Replace("LOGGED_DATA_", "");
            return strname;
        }

    }


}
