/*
 * Builds the list of users a requester may chat with, for private customer chat, private host chat
 * and public chat. Each method returns null unless the requester passes a role check and has chat
 * allowed. Otherwise it takes candidates from one of two sources and keeps those allowed to chat
 * that pass the role filter. When the replication product is installed, candidates are the users
 * accessible to the requester who can also reach the group derived from the server path. Otherwise
 * they are all system users minus the requester. The two public-chat methods share one
 * implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrelor.Scada.Replication;
using Telrelor.Scada.UserRequests;

namespace Telrelor.Scada.ChatParticipantRequests
{
  /// <summary>
  /// ChatParticipantRequests
  /// </summary>
  public class ChatParticipantRequests
  {
    /// <summary>
    /// The value of PUBLIC chat type
    /// </summary>
    public static int PUBLIC = 0;

    /// <summary>
    /// The value of CUSTOMER chat type
    /// </summary>
    public static int CUSTOMER = 1;

    /// <summary>
    /// The value of HOST chat type
    /// </summary>
    public static int HOST = 2;

    /// <summary>
    /// Returns null when the requester fails a guard, and an empty list when no candidate matches;
    /// callers must handle both.
    /// </summary>
    public static List<string> GetPrivateChatCustomerParticipants(string server, string username)
    {
      if (!(UserRequests.UserRequests.UserIsCustomerUser(username))) return null;
      if (!(UserRequests.UserRequests.UserGetChatAllowed(username))) return null;

      List<string> filteredList = new List<string>();
      List<string> usernames = new List<string>();

      // The server argument is used only in this branch, to derive the group name.
      if (Replication.Replication.IsReplicationProductInstalled())
      {
        // Candidates come as GetAccessibleUsers returns them; this branch does not remove the
        // requester explicitly.
        usernames = UserQuery.GetAccessibleUsers(username).ToList<string>();
        string groupName = UserQuery.GetGroupNameFromPath(server);

        foreach (string s in usernames)
        {
          if (UserRequests.UserRequests.UserGetChatAllowed(s)
         && UserRequests.UserRequests.UserIsCustomerUser(s)
         && UserQuery.HasUserAccessToGroup(s, groupName)) filteredList.Add(s);
        }
      }
      else
      {
        usernames = UserQuery.GetAllSystemUsers().ToList<string>();
        // RemoveAt drops only the first match, so a name listed twice would leave one copy among
        // the candidates.
        int userIndex = usernames.IndexOf(username);

        if (userIndex != -1)
        {
          usernames.RemoveAt(userIndex);
        }

        foreach (string s in usernames)
        {
          if (UserRequests.UserRequests.UserGetChatAllowed(s)
         && UserRequests.UserRequests.UserIsCustomerUser(s)) filteredList.Add(s);
        }
      }
      return filteredList;
    }

    /// <summary>
    /// Mirrors the customer method, with host checks in place of customer checks.
    /// </summary>
    public static List<string> GetPrivateChatHostParticipants(string server, string username)
    {
      if (!(UserRequests.UserRequests.UserIsHostUser(username))) return null;
      if (!(UserRequests.UserRequests.UserGetChatAllowed(username))) return null;

      List<string> filteredList = new List<string>();
      List<string> usernames = new List<string>();

      if (Replication.Replication.IsReplicationProductInstalled())
      {
        usernames = UserQuery.GetAccessibleUsers(username).ToList<string>();
        string groupName = UserQuery.GetGroupNameFromPath(server);

        foreach (string s in usernames)
        {
          if (UserRequests.UserRequests.UserGetChatAllowed(s)
         && UserRequests.UserRequests.UserIsHostUser(s)
         && UserQuery.HasUserAccessToGroup(s, groupName)) filteredList.Add(s);
        }
      }
      else
      {
        usernames = UserQuery.GetAllSystemUsers().ToList<string>();
        int userIndex = usernames.IndexOf(username);

        if (userIndex != -1)
        {
          usernames.RemoveAt(userIndex);
        }

        foreach (string s in usernames)
        {
          if (UserRequests.UserRequests.UserGetChatAllowed(s)
         && UserRequests.UserRequests.UserIsHostUser(s)) filteredList.Add(s);
        }
      }
      return filteredList;
    }

    public static List<string> GetPublicParticipants(string server, string username)
    {
      // The requester must be a host or a customer user; either role passes.
      if (!(UserRequests.UserRequests.UserIsHostUser(username))
       && !(UserRequests.UserRequests.UserIsCustomerUser(username))) return null;

      if (!(UserRequests.UserRequests.UserGetChatAllowed(username))) return null;

      List<string> filteredList = new List<string>();
      List<string> usernames = new List<string>();

      if (Replication.Replication.IsReplicationProductInstalled())
      {
        usernames = UserQuery.GetAccessibleUsers(username).ToList<string>();
        string groupName = UserQuery.GetGroupNameFromPath(server);

        foreach (string s in usernames)
        {
            // The role test here is on the requester, which the entry check already required, so
            // candidates are filtered only by chat permission and group access, whatever their
            // role.
            if ((UserRequests.UserRequests.UserIsHostUser(username)
          || (UserRequests.UserRequests.UserIsCustomerUser(username)))
          && UserRequests.UserRequests.UserGetChatAllowed(s)
          && UserQuery.HasUserAccessToGroup(s, groupName)) filteredList.Add(s);
        }
      }
      else
      {
        usernames = UserQuery.GetAllSystemUsers().ToList<string>();
        int userIndex = usernames.IndexOf(username);

        if (userIndex != -1)
        {
          usernames.RemoveAt(userIndex);
        }

        foreach (string s in usernames)
        {
          // As above, candidates are kept on chat permission alone, so hosts and customers are
          // mixed in the result.
          if ((UserRequests.UserRequests.UserIsHostUser(username)
        || (UserRequests.UserRequests.UserIsCustomerUser(username)))
        && UserRequests.UserRequests.UserGetChatAllowed(s)) filteredList.Add(s);
        }
      }
      return filteredList;
    }

    /// <summary>
    /// Host and customer public lists are the same list, built by GetPublicParticipants.
    /// </summary>
    public static List<string> GetPublicChatHostParticipants(string server, string username)
    {
      return GetPublicParticipants(server, username);
    }

    public static List<string> GetPublicChatCustomerParticipants(string server, string username)
    {
      return GetPublicParticipants(server, username);
    }
  }
}
