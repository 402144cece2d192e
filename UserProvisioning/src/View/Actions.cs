using System;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using Telrelor.Scada.HostRequests;
using User_Query;

namespace UserProvisioning.View
{
    /// <summary>
    /// Group, user and mail actions of the main window and its dialogs. Each throws with a message
    /// for the user when it fails.
    /// </summary>
    public static class Actions
    {
        /// <summary>
        /// -1 when UP_groupType[_logicalGroup] does not exist, 0 when the limit of the group's folder
        /// is reached by its users and administrators together, 1 when there is room.
        /// </summary>
        public static int CheckGroupLimit(string logicalGroup, string groupType)
        {
            string strGroupName = Utils.FormatGroupName(groupType, logicalGroup);
            GroupPrincipal group = Utils.GetGroup(new PrincipalContext(Utils.GetContextType()), strGroupName);
            if (group == null)
            {
                return -1;
            }

            int nLimit = Utils.GetUserLimit(strGroupName);
            if (nLimit >= 0 && Utils.GetTotalGroupLimit(group) >= nLimit)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Deletes the node's folder with everything below it, and the UP_ groups of the node and
        /// of its descendants.
        /// </summary>
        public static void DeleteGroup(string logicalPath)
        {
            string strFolder = Utils.GetPathFromGroupName(Utils.FormatGroupName("Administrators", logicalPath));
            if (Directory.Exists(strFolder))
            {
                Directory.Delete(strFolder, true);
            }

            PrincipalContext context = new PrincipalContext(Utils.GetContextType());
            foreach (string strType in new[] { "Administrators", "Users" })
            {
                string strGroupName = Utils.FormatGroupName(strType, logicalPath);
                foreach (Principal group in Utils.GetUPGroups(context, strGroupName).Concat(Utils.GetUPGroups(context, strGroupName + "_*")))
                {
                    group.Delete();
                }
            }
        }

        public static void DeleteUser(string userName, string loggedUser)
        {
            if (userName.Equals(loggedUser))
            {
                throw new InvalidOperationException("Cannot delete the logged in user: " + userName);
            }

            UserPrincipal user = Utils.GetUser(new PrincipalContext(Utils.GetContextType()), userName);
            if (user == null)
            {
                throw new InvalidOperationException(userName + " does not exist.");
            }
            user.Delete();
        }

        /// <summary>
        /// Removes the user from UP_groupType[_logicalGroup], or from the group named by
        /// logicalGroup when groupType is null.
        /// </summary>
        public static void RemoveUserPermission(string logicalGroup, string groupType, string userName)
        {
            PrincipalContext context = new PrincipalContext(Utils.GetContextType());
            string strGroupName = groupType == null ? logicalGroup : Utils.FormatGroupName(groupType, logicalGroup);
            GroupPrincipal group = Utils.GetGroup(context, strGroupName);
            UserPrincipal user = Utils.GetUser(context, userName);
            if (group == null || user == null || !group.Members.Remove(user))
            {
                throw new InvalidOperationException(userName + " is not a member of " + strGroupName + ".");
            }
            group.Save();
            Utils.CheckAccessRights(user);
        }

        /// <summary>
        /// Sends an HTML mail with one attachment through the host's e-mail server, with a blind
        /// copy to the host's BCC addresses.
        /// </summary>
        public static void SendSMTP(string to, string subject, string htmlBody, string attachmentPath)
        {
            string strServer = "";
            HostRequests.HostGetEmailServerAddress(ref strServer);
            int nEncryption = 0, nPort = 0;
            bool bAuthenticate = false;
            string strUser = "", strPassword = "";
            HostRequests.HostGetEmailServerSettings(ref nEncryption, ref nPort, ref bAuthenticate, ref strUser, ref strPassword);
            string strBccEmails = "";
            HostRequests.HostGetBccEmails(ref strBccEmails);

            using (MailMessage message = new MailMessage())
            using (SmtpClient client = new SmtpClient(strServer, nPort == 0 ? 25 : nPort))
            {
                message.From = new MailAddress(strUser.Contains("@") ? strUser : Environment.UserName + "@" + Environment.MachineName);
                message.To.Add(to);
                foreach (string strBcc in strBccEmails.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    message.Bcc.Add(strBcc.Trim());
                }
                message.Subject = subject;
                message.Body = htmlBody;
                message.IsBodyHtml = true;
                message.Attachments.Add(new Attachment(attachmentPath));

                client.EnableSsl = nEncryption != 0;
                if (bAuthenticate)
                {
                    client.Credentials = new NetworkCredential(strUser, strPassword);
                }
                client.Send(message);
            }
        }
    }
}
