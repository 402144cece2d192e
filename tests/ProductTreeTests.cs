/*
 * These tests cover the user-tree, user-limit, user-type and subscriber-key calls. Each test opens
 * a Sample, which is a fresh temporary copy of the sample data that SCADA_HOME and ACCOUNT_STORE
 * point at, and the copy is deleted on dispose. Group membership is changed through Sample.Member
 * before the call under test, so each query sees the account store as the test left it. The key
 * test runs one pair of keys through creation, listing, extension and deletion in that order,
 * because each step asserts on the state the step before it left.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Telrelor.Scada.Common;
using Telrelor.Scada.Replication;
using Xunit;

namespace Security.Tests
{
    /// <summary>The product tree, limits, user types and keys over the native stand-in.</summary>
    public class ProductTreeTests
    {
        [Fact]
        public void RegionAdministratorSeesItsRegionDownToTheWell()
        {
            using (var sample = new Sample())
            {
                // The expected values below come from the sample accounts and folders, where alice
                // administers the Europe region.
                XElement root = User_Query.UserTree.GetTreeData("alice").Root;
                Assert.Equal("Root", root.Name.LocalName);
                XElement region = root.Element("Region");
                Assert.Equal("1", region.Element("AdminAccess").Value);
                Assert.Equal("Europe", region.Element("Name").Value);
                // The region path is checked against this test's own temporary root, so tree paths
                // follow SCADA_HOME rather than a fixed location.
                Assert.Equal(Path.Combine(sample.Root, "Europe"), region.Element("Path").Value);
                XElement well = region.Element("Country").Element("Customer").Element("Field").Element("Well");
                Assert.Equal("W1", well.Element("Name").Value);
                // The sample stores no limit for W1, so the element is present but empty.
                Assert.Equal("", well.Element("UserLimit").Value);
                Assert.Equal("TRENDS", well.Element("Data").Element("Name").Value);

                // A user with no groups makes GetTreeData throw instead of returning an empty
                // tree.
                Assert.ThrowsAny<Exception>(() => User_Query.UserTree.GetTreeData("nobody"));

                // A global user who is also a global administrator gets the whole tree as administrator.
                sample.Member("bob", "UP_Users", true);
                // Member rewrites accounts.xml at once, and the GetTreeData call that follows sees
                // bob's new groups.
                sample.Member("bob", "UP_Administrators", true);
                root = User_Query.UserTree.GetTreeData("bob").Root;
                Assert.Equal("1", root.Element("AdminAccess").Value);
                // Single also asserts that the sample holds exactly one well anywhere in the tree.
                Assert.Equal("W1", root.Descendants("Well").Single().Element("Name").Value);
            }
        }

        [Fact]
        public void OsVersionIsReadTheSameInEveryCulture()
        {
            // The culture is saved so that the finally block can restore it for later tests on
            // this thread.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // A period is the thousands separator there, so 6.18 must not read as 618.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                // The expected answer uses the numeric major version directly, for example 10.0
                // gives true and 6.3 gives false, and this must match however the method parses
                // the version text.
                Assert.Equal(Environment.OSVersion.Version.Major >= 10, User_Query.Utils.IsOSWindow2016());
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void PlaceholderParentsHaveTheFoldersOfTheirGroups()
        {
            using (var sample = new Sample())
            {
                // W1 brings placeholders Europe, France, Acme and North; Beta then brings Spain
                // under the placeholder Europe.
                Directory.CreateDirectory(Path.Combine(sample.Root, "Europe", "Spain", "Beta"));
                // Taking bob out of the Acme group leaves the W1 group as his only way to Acme, so
                // Europe, France, Acme and North appear only as parents of his well.
                sample.Member("bob", "UP_Users_Europe_France_Acme", false);
                sample.Member("bob", "UP_Users_Europe_France_Acme_North_W1", true);
                sample.Member("bob", "UP_Users_Europe_Spain_Beta", true);
                XElement region = User_Query.UserTree.GetTreeData("bob").Root.Element("Region");
                // A field's folder sits under LOGGED_DATA inside its customer, so North resolves
                // to root/Europe/France/Acme/LOGGED_DATA/North.
                Assert.Equal(Path.Combine(sample.Root, "Europe", "France", "Acme", "LOGGED_DATA", "North"), region.Descendants("Field").Single().Element("Path").Value);
                // The Spain node under the shared Europe placeholder takes its path from the Beta
                // group, not from W1.
                Assert.Equal(Path.Combine(sample.Root, "Europe", "Spain"), region.Elements("Country").Single(c => c.Element("Name").Value == "Spain").Element("Path").Value);
            }
        }

        [Fact]
        public void CustomerUserLimitIsStoredAndCannotFallBelowTheMembers()
        {
            using (var sample = new Sample())
            {
                // The customer's folder is derived from the group name and then passed to
                // SetUserLimit together with that name.
                string path = User_Query.Utils.GetPathFromGroupName("UP_Users_Europe_France_Acme");
                User_Query.Utils.SetUserLimit("UP_Users_Europe_France_Acme", path, "5");
                Assert.Equal(5, User_Query.Utils.GetUserLimit("UP_Users_Europe_France_Acme"));
                // root sees the stored limit through the tree as the text "5".
                Assert.Equal("5", User_Query.UserTree.GetTreeData("root").Root.Descendants("Customer").Single().Element("UserLimit").Value);

                // A limit of 0 is below Acme's existing member count (bob at least), so the call
                // throws.
                Exception refused = Assert.ThrowsAny<Exception>(() => User_Query.Utils.SetUserLimit("UP_Users_Europe_France_Acme", path, "0"));
                Assert.Contains("already been reached", refused.Message);
                // The refused call leaves the earlier limit of 5 in place.
                Assert.Equal(5, User_Query.Utils.GetUserLimit("UP_Users_Europe_France_Acme"));
            }
        }

        [Fact]
        public void UserTypeIsTheHostCompanyOrTheCustomer()
        {
            using (new Sample())
            {
                // root's type is the hosting company, while bob's is the customer whose group he
                // belongs to.
                Assert.Equal("Sample Hosting", User_Query.UserQuery.GetUserType("root"));
                Assert.Equal("Acme", User_Query.UserQuery.GetUserType("bob"));
            }
        }

        [Fact]
        public void SubscriberKeysAreCreatedListedExtendedAndDeleted()
        {
            using (var sample = new Sample())
            {
                string well = User_Query.Utils.GetPathFromGroupName("UP_Users_Europe_France_Acme_North_W1");
                var expiry = new Common.SYSTEMTIME(new DateTime(2030, 1, 2, 3, 4, 5));
                // The bool decides whether the key expires. The returned name is also the base
                // name of a .krl file written in the well folder.
                string first = Replication.CreateSubscriberLoggerKey(".", well, "", true, ref expiry);
                string second = Replication.CreateSubscriberLoggerKey(".", well, "", false, ref expiry);
                Assert.True(File.Exists(Path.Combine(well, first + ".krl")));

                int expires = 0, status = 0;
                var time = new Common.SYSTEMTIME(DateTime.Now);
                // Listing starts from an empty name. It returns the key after the one given and
                // fills expires and time for that key: 1 and the year 2030 for the first key.
                Assert.Equal(first, Replication.GetNextSubscriberLoggerKey(".", well, "", "", ref expires, ref time, ref status));
                Assert.Equal(1, expires);
                Assert.Equal(2030, time.Year);
                Assert.Equal(second, Replication.GetNextSubscriberLoggerKey(".", well, "", first, ref expires, ref time, ref status));
                // The second key was created with false, so expires reads 0.
                Assert.Equal(0, expires);
                // Null marks the end of the list after the last key.
                Assert.Null(Replication.GetNextSubscriberLoggerKey(".", well, "", second, ref expires, ref time, ref status));
                // Giving the parent folder with a trailing backslash still finds the well's first
                // key.
                Assert.Equal(first, Replication.GetNextSubscriberLoggerKey(".", Path.GetDirectoryName(well) + "\\", "", "", ref expires, ref time, ref status));

                var later = new Common.SYSTEMTIME(new DateTime(2031, 1, 2, 3, 4, 5));
                // Extending the second key sets a 2031 expiry. Reading the key after first then
                // shows expires as 1 and the new year.
                Assert.True(Replication.ExtendSubscriberLoggerKey(".", second, ref later));
                Replication.GetNextSubscriberLoggerKey(".", well, "", first, ref expires, ref time, ref status);
                Assert.Equal(1, expires);
                Assert.Equal(2031, time.Year);

                // While replication is on, deletion returns 0 and keeps the key. Once replication
                // is off it returns 1, and deleting the same key again returns -1.
                Replication.SetReplicationLoggerStatus(".", well, "", true);
                Assert.Equal(0, Replication.DeleteSubscriberLoggerKey(".", first));
                Replication.SetReplicationLoggerStatus(".", well, "", false);
                Assert.Equal(1, Replication.DeleteSubscriberLoggerKey(".", first));
                Assert.Equal(-1, Replication.DeleteSubscriberLoggerKey(".", first));
                // With first gone, second is now the first key listed.
                Assert.Equal(second, Replication.GetNextSubscriberLoggerKey(".", well, "", "", ref expires, ref time, ref status));
            }
        }
    }
}
