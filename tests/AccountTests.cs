/*
 * These xUnit tests drive the account jobs of User_Query, Telrelor.Scada.UserRequests and
 * Password_Reset against a Sample fixture. Each test works inside its own using block, and the
 * fixture's Accounts path names the XML account file the tests read back directly. The expected
 * users, groups and e-mails pin down the sample data. Among those expectations, root is a global
 * administrator, alice administers Europe, carol administers a group below Europe, and bob is a
 * plain user of Europe_France_Acme.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Security.Tests
{
    /// <summary>The account jobs of TelrelorScada, PasswordReset and UserQuery over the account store stand-in.</summary>
    public class AccountTests
    {
        [Fact]
        public void GroupMembersComeBackWithNameEmailAndExpiry()
        {
            using (new Sample())
            {
                // The result is an XML document whose root holds Administrators and Users
                // elements, each with Name, Email and Expiry children.
                XDocument members = User_Query.UserQuery.GetGroupMembers("Europe");
                XElement admin = members.Root.Elements("Administrators").Single();
                Assert.Equal("alice", admin.Element("Name").Value);
                Assert.Equal("alice@example.org", admin.Element("Email").Value);
                Assert.Equal(new DateTime(2027, 6, 30), DateTime.Parse(admin.Element("Expiry").Value));
                // Europe's only member is its administrator. Bob, who belongs to a group below
                // Europe, is not listed under Europe.
                Assert.Empty(members.Root.Elements("Users"));
                Assert.Equal("bob", User_Query.UserQuery.GetGroupMembers("Europe_France_Acme").Root.Element("Users").Element("Name").Value);

                // Two requests at once each get their own group's members.
                var answers = new System.Collections.Concurrent.ConcurrentBag<string>();
                // Each of the two threads queries its own group 20 times. A successful answer is
                // recorded as "group:names" and a failure as "group:message". A mixed-up or failed
                // result therefore adds an extra distinct string, and the check at 313 fails.
                var threads = new[] { "Europe", "Europe_France_Acme" }.Select(group => new System.Threading.Thread(() =>
                {
                    for (int i = 0; i < 20; i++)
                    {
                        try { answers.Add(group + ":" + string.Join(",", User_Query.UserQuery.GetGroupMembers(group).Root.Elements().Select(e => e.Element("Name").Value))); }
                        catch (Exception e) { answers.Add(group + ":" + e.Message); }
                    }
                })).ToArray();
                foreach (var thread in threads) thread.Start();
                foreach (var thread in threads) thread.Join();
                Assert.Equal(new[] { "Europe:alice", "Europe_France_Acme:bob" }, answers.Distinct().OrderBy(a => a));
            }
        }

        [Fact]
        public void GlobalAdministratorSeesAllUsersAndRegionAdministratorItsRegion()
        {
            using (new Sample())
            {
                // Ordering the names makes the comparison independent of the order the query
                // returns. Root sees all four users, itself included. Alice sees everyone but
                // root. Carol sees only bob and herself.
                Assert.Equal(new[] { "alice", "bob", "carol", "root" }, User_Query.UserQuery.GetAccessibleUsers("root").OrderBy(u => u).ToArray());
                Assert.Equal(new[] { "alice", "bob", "carol" }, User_Query.UserQuery.GetAccessibleUsers("alice").OrderBy(u => u).ToArray());
                Assert.Equal(new[] { "bob", "carol" }, User_Query.UserQuery.GetAccessibleUsers("carol").OrderBy(u => u).ToArray());
            }
        }

        [Fact]
        public void PermissionsAndMembershipAreTheUsersOwnGroups()
        {
            using (new Sample())
            {
                // The permissions are the names of the groups bob belongs to. The test expects the
                // differently cased "Bob" to give null instead of bob's groups.
                Assert.Equal(new[] { "UP_Users_Europe_France_Acme" }, User_Query.UserQuery.ViewUserPermissions("bob"));
                Assert.Null(User_Query.UserQuery.ViewUserPermissions("Bob"));
                Assert.True(User_Query.UserQuery.IsInGroup("root", "UP_KeyGen_Administrators"));
                Assert.False(User_Query.UserQuery.IsInGroup("alice", "UP_KeyGen_Administrators"));
                Assert.Equal("carol@example.org", User_Query.UserQuery.GetUserEmailAddress("carol"));
            }
        }

        [Fact]
        public void AnAdministratorGroupAboveCoversTheRequestedGroup()
        {
            using (new Sample())
            {
                // Group names are underscore-separated paths. An administrator of an ancestor
                // counts as an administrator of every descendant. Alice's Europe role covers
                // Europe_France, carol's role covers Acme below it, and root covers Europe_Spain.
                Assert.True(User_Query.Utils.CheckUserAlreadyAdminOfGroup("Europe_France", "Administrators", "alice"));
                Assert.True(User_Query.Utils.CheckUserAlreadyAdminOfGroup("Europe_France_Acme", "Users", "carol"));
                Assert.True(User_Query.Utils.CheckUserAlreadyAdminOfGroup("Europe_Spain", "Users", "root"));
                // Carol's administrator group lies below Europe, so it does not reach up to Europe
                // itself.
                Assert.False(User_Query.Utils.CheckUserAlreadyAdminOfGroup("Europe", "Administrators", "carol"));
                // A sibling whose name begins with France is not covered.
                Assert.False(User_Query.Utils.CheckUserAlreadyAdminOfGroup("Europe_FranceNord", "Administrators", "carol"));
                // Being a prefix of the name does not make a group an ancestor, whether the
                // requested role is Administrators or Users.
                Assert.False(User_Query.Utils.CheckUserAlreadyAdminOfGroup("Europe_FranceNord", "Users", "carol"));
            }
        }

        [Fact]
        public void AccessRightsClearTheStartProgramOfAUserWithoutAdministratorGroup()
        {
            using (var sample = new Sample())
            {
                // The context is built with the context type that Utils chooses, and the users are
                // then fetched through that context.
                var context = new System.DirectoryServices.AccountManagement.PrincipalContext(User_Query.Utils.GetContextType());
                // The restriction sets a start program ending in logon.bat. CheckAccessRights then
                // empties it for bob, who holds no administrator group, but leaves it in place for
                // alice.
                User_Query.Utils.AddRemoteDesktopRestriction(User_Query.Utils.GetUser(context, "bob"));
                Assert.EndsWith("logon.bat", StartProgram(sample, "bob"));
                User_Query.Utils.CheckAccessRights(User_Query.Utils.GetUser(context, "bob"));
                Assert.Equal("", StartProgram(sample, "bob"));

                User_Query.Utils.AddRemoteDesktopRestriction(User_Query.Utils.GetUser(context, "alice"));
                User_Query.Utils.CheckAccessRights(User_Query.Utils.GetUser(context, "alice"));
                Assert.EndsWith("logon.bat", StartProgram(sample, "alice"));
            }
        }

        /// <summary>
        /// Reads the attribute straight from the sample's XML file, bypassing the code under test.
        /// Single throws if the user is missing or listed twice.
        /// </summary>
        static string StartProgram(Sample sample, string user)
        {
            return XDocument.Load(sample.Accounts).Root.Elements("User").Single(u => (string)u.Attribute("Name") == user)
                .Attribute("TerminalServicesInitialProgram").Value;
        }

        [Fact]
        public void LibraryEmailIsStoredAndGroupAccessFollowsTheGroups()
        {
            using (new Sample())
            {
                // An address written through the Telrelor library is read back by both libraries,
                // so the two share one storage for it.
                Assert.True(Telrelor.Scada.UserRequests.UserQuery.UserSetEmailAddress("bob", "robert@example.org"));
                Assert.Equal("robert@example.org", Telrelor.Scada.UserRequests.UserQuery.UserGetEmailAddress("bob"));
                Assert.Equal("robert@example.org", User_Query.UserQuery.GetUserEmailAddress("bob"));
                // Group access needs an exact group name. The parent UP_Users_Europe gives false,
                // and so does a name that merely begins with bob's group name.
                Assert.True(Telrelor.Scada.UserRequests.UserQuery.HasUserAccessToGroup("bob", "UP_Users_Europe_France_Acme"));
                Assert.False(Telrelor.Scada.UserRequests.UserQuery.HasUserAccessToGroup("bob", "UP_Users_Europe"));
                Assert.False(Telrelor.Scada.UserRequests.UserQuery.HasUserAccessToGroup("bob", "UP_Users_Europe_France_AcmeCorp"));
            }
        }

        [Fact]
        public void SiteReadsTheEmailHashAndChangesThePassword()
        {
            using (var sample = new Sample())
            {
                // getUserEmail returns the hash of the address, not the address itself. The user
                // is found by "BOB", so the lookup ignores case. An unknown user gives the string
                // "Error" rather than an exception.
                Assert.Equal(Password_Reset.Encryption.HashPassword("bob@example.org"), Password_Reset._default.getUserEmail("BOB"));
                // The new password is checked by reading the XML file directly. An unknown user
                // gives false instead of throwing.
                Assert.True(new Password_Reset.password_reset().changeUserPassword("bob", "n3w-Secret"));
                Assert.Equal("n3w-Secret", XDocument.Load(sample.Accounts).Root.Elements("User")
                    .Single(u => (string)u.Attribute("Name") == "bob").Attribute("Password").Value);
                Assert.False(new Password_Reset.password_reset().changeUserPassword("nobody", "n3w-Secret"));
                Assert.Equal("Error", Password_Reset._default.getUserEmail("nobody"));
            }
        }
    }
}
