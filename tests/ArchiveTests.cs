/*
 * These xUnit tests cover the chat archive, the chat participant lists, the replay store and data
 * export, each test inside its own Sample fixture. The fixture's Home folder holds settings.txt
 * and logs/W1.log, and the expected values pin down that sample log. Most calls follow a
 * buffer-passing style: results come back through ref strings and preallocated arrays, each with a
 * capacity argument, and a bool or count reports success. Expected series values are traced from
 * the log's four records, taken 60 seconds apart from 1796000000.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Telrelor.Scada.ChatArchive;
using Telrelor.Scada.ChatParticipantRequests;
using Telrelor.Scada.Common;
using Telrelor.Scada.Replays;
using Telrelor.Scada.Replays.DataExport;
using Xunit;

namespace Security.Tests
{
    /// <summary>Chat archives and participants, the replay store and data export.</summary>
    public class ArchiveTests
    {
        [Fact]
        public void ChatEntriesAreStoredAndReadBackParsed()
        {
            using (var sample = new Sample())
            {
                // The names and error strings are filled by StoreChatArchiveEntry. The 256 passed
                // after each is its capacity.
                string names = "", error = "";
                uint[] offsets = null;
                byte[] report = Encoding.ASCII.GetBytes("pressure report");
                // No offsets array is wanted for an entry without attachments.
                ChatArchive.StoreChatArchiveEntry("W1", "Europe\\France", "chat", 1, "Valve closed", "alice", 0, "", new ulong[0], new byte[0], ref names, 256, ref offsets, ref error, 256);
                // The second entry carries one attachment. It passes the file name, a one-element
                // size list holding report.Length (15) and the bytes. The names string comes back
                // beginning with the attachment's name.
                offsets = new uint[2];
                ChatArchive.StoreChatArchiveEntry("W1", "Europe\\France", "chat", 1, "See the report\nattached", "bob", 1, "report.txt", new ulong[] { (ulong)report.Length }, report, ref names, 256, ref offsets, ref error, 256);
                Assert.StartsWith("report.txt", names);

                string text = null;
                uint size = 0;
                uint[] lines = null;
                // The first read passes null text and lines. Only the second call, with a string
                // and a four-slot lines array, is checked; it returns the entry count 2. The lines
                // array receives each entry's start offset in text.
                ChatArchive.ReadChatArchiveEntries("W1", "Europe\\France", "chat", 1, ref text, ref size, ref lines, ref error, 256);
                text = "";
                lines = new uint[4];
                Assert.Equal(2, ChatArchive.ReadChatArchiveEntries("W1", "Europe\\France", "chat", 1, ref text, ref size, ref lines, ref error, 256));
                // A substring from an offset holds that entry and everything after it. The parsers
                // read only the first entry they meet. For example, first also contains bob's
                // entry, yet its text parses as "Valve closed". The embedded newline survives
                // storage.
                string first = text.Substring((int)lines[0]), second = text.Substring((int)lines[1]);

                Assert.Equal("Valve closed", ChatArchive.GetChatArchiveEntryText(first));
                Assert.Equal("See the report\nattached", ChatArchive.GetChatArchiveEntryText(second));
                string user = "";
                Assert.True(ChatArchive.GetChatArchiveEntryUser(second, ref user, 33));
                Assert.Equal("bob", user);
                // With capacity 3, "alice" comes back as "al", one character short of the
                // capacity. Capacity 33 fits "bob" whole.
                Assert.True(ChatArchive.GetChatArchiveEntryUser(first, ref user, 3));
                Assert.Equal("al", user);
                // The entry time is a time_et seconds value, expected within a minute either side
                // of now as converted by Common.DateTimeToTimeet.
                Assert.InRange(ChatArchive.GetChatArchiveEntryTime(first), (int)Common.DateTimeToTimeet(DateTime.UtcNow) - 60, (int)Common.DateTimeToTimeet(DateTime.UtcNow) + 60);
                Assert.Equal(0, ChatArchive.GetChatArchiveEntryNumberofAttachments(first));
                Assert.Equal(1, ChatArchive.GetChatArchiveEntryNumberofAttachments(second));
                string path = "";
                uint pathLength = 1024;
                // Attachment 0 of the second entry resolves to a file holding the stored bytes.
                // The entry without attachments gives false.
                Assert.True(ChatArchive.GetChatArchiveEntryAttachmentFileName("W1", "Europe\\France", "chat", second, 1, 0, ref path, ref pathLength));
                Assert.Equal("pressure report", File.ReadAllText(path));
                Assert.False(ChatArchive.GetChatArchiveEntryAttachmentFileName("W1", "Europe\\France", "chat", first, 1, 0, ref path, ref pathLength));

                int read = 0;
                // Bob has no last-read time yet, so the get fails. After the set, it returns the
                // same 1796000000.
                Assert.False(ChatArchive.ChatArchiveGetUserLastReadTime("W1", "Europe\\France", "chat", 1, "bob", ref read, ref error, 256));
                Assert.True(ChatArchive.ChatArchiveSetUserLastReadTime("W1", "Europe\\France", "chat", 1, "bob", 1796000000, ref error, 256));
                Assert.True(ChatArchive.ChatArchiveGetUserLastReadTime("W1", "Europe\\France", "chat", 1, "bob", ref read, ref error, 256));
                Assert.Equal(1796000000, read);
            }
        }

        [Fact]
        public void ChatParticipantsFollowTheUserFlagsAndGroups()
        {
            using (var sample = new Sample())
            {
                // Dave is added directly to the account file, in UP_HIDDEN and bob's group. Then
                // settings.txt gains per-user Customer, ChatAllowed and Host flags.
                XDocument accounts = XDocument.Load(sample.Accounts);
                accounts.Root.AddFirst(new XElement("User", new XAttribute("Name", "dave"), new XAttribute("Description", "dave@example.org")));
                foreach (string group in new[] { "UP_HIDDEN", "UP_Users_Europe_France_Acme" })
                    accounts.Root.Elements("Group").Single(g => (string)g.Attribute("Name") == group).Add(new XElement("Member", new XAttribute("Name", "dave")));
                accounts.Save(sample.Accounts);
                File.AppendAllText(Path.Combine(sample.Home, "settings.txt"), "user.Customer.dave=1\nuser.ChatAllowed.dave=1\nuser.ChatAllowed.bob=1\nuser.Host.alice=1\n");

                string site = "SCADA\\root\\Europe\\France\\Acme";
                // Expected results: bob's private customer participants are only dave. Bob gets
                // null for host participants, while root gets alice. Root's public customer list
                // is alice, bob and dave. Carol gets null for public participants.
                Assert.Equal(new[] { "dave" }, ChatParticipantRequests.GetPrivateChatCustomerParticipants(site, "bob"));
                Assert.Null(ChatParticipantRequests.GetPrivateChatHostParticipants(site, "bob"));
                Assert.Equal(new[] { "alice" }, ChatParticipantRequests.GetPrivateChatHostParticipants(site, "root"));
                Assert.Equal(new[] { "alice", "bob", "dave" }, ChatParticipantRequests.GetPublicChatCustomerParticipants(site, "root").OrderBy(n => n));
                Assert.Null(ChatParticipantRequests.GetPublicParticipants(site, "carol"));
            }
        }

        [Fact]
        public void ReplayStoreGivesItsInfoSectionsAndSeries()
        {
            using (var sample = new Sample())
            {
                string log = Path.Combine(sample.Home, "logs", "W1.log");
                var start = new Common.time_et();
                var stop = new Common.time_et();
                uint logs = 0, textSize = 0;
                bool live = true;
                // Both flags before start and stop are false, so the whole log is described: 4
                // logs from 1796000000 to 1796000180, not live.
                Assert.True(Store.StoreGetInfo(0, log, false, ref start, false, ref stop, ref logs, ref textSize, ref live));
                Assert.Equal(4u, logs);
                Assert.Equal(1796000000, start.time);
                Assert.Equal(1796000180, stop.time);
                Assert.False(live);

                string header = "";
                uint headerSize = 256;
                // headerSize is the capacity of header. Each header line comes back ending in
                // CRLF.
                Assert.True(Store.StoreGetTextSection(0, log, "Header", ref header, ref headerSize));
                Assert.Equal("Job Number: J-100\r\nClient: Acme\r\n", header);

                // With the start flag now true and start at 1796000060, only the logs at 060, 120
                // and 180 are returned. That makes three, with times[1] at 120.
                start.time = 1796000060;
                var times = new Common.time_et[10];
                var values = new float[20];
                uint noLogs = 0;
                string text = "";
                // "A,1,2" selects channels 1 and 2 of A. Values are written log by log, A,1 then
                // A,2. For example, (43.0, 61.5) at 060 and (41.0, 62.5) at 180, matching the
                // export row at 558.
                Assert.True(Store.StoreGetChannelSeries(0, log, true, ref start, false, ref stop, "A,1,2", ref noLogs, ref times, ref values, ref text, ref textSize, ref live));
                Assert.Equal(3u, noLogs);
                Assert.Equal(1796000120, times[1].time);
                Assert.Equal(new[] { 43.0f, 61.5f, 44.5f, 62.0f, 41.0f, 62.5f }, values.Take(6));

                // Only noLogs slots are written. groups[2] is preset to 7 to show that the unused
                // slot stays untouched.
                var groups = new Common.time_et_open_close[3];
                groups[2].close_time.time = 7;
                var ranges = new Common.fvalue_open_close[2];
                string list = "A,1";
                var updated = new Common.time_et();
                // With the start flag false, the four A,1 logs form two groups of two. The first
                // group, 42.5 then 43.0, gives open 42.5, close 43.0, min 42.5 and max 43.0. The
                // second group, 44.5 then 41.0, has min 41.0 and closes at 1796000180.
                Assert.True(Store.StoreGetGraphFilteredChannelValues(0, log, false, ref start, false, ref stop, ref list, 2, ref noLogs, ref groups, ref ranges, ref text, ref textSize, ref live, ref updated));
                Assert.Equal(2u, noLogs);
                Assert.Equal(new[] { 42.5f, 43.0f, 42.5f, 43.0f }, new[] { ranges[0].open_value, ranges[0].close_value, ranges[0].min_value, ranges[0].max_value });
                Assert.Equal(41.0f, ranges[1].min_value);
                Assert.Equal(1796000180, groups[1].close_time.time);
                Assert.Equal(7, groups[2].close_time.time);

                // The log defines one channel list, named wellhead.
                Assert.Equal(new[] { "wellhead" }, Store.GetChannelLists(log));
            }
        }

        [Fact]
        public void DefaultExportSettingsAreWrittenReadBackAndExportALog()
        {
            using (var sample = new Sample())
            {
                // The default settings are written to a .mec file, and reading that file back must
                // give the same destination, content and source choices.
                string mec = Export.CreateMecFileFromSettings(DataExportSettings.DefaultDataExportSettings());
                DataExportSettings read = Export.ReadDataExportSettingsFromFile(mec);
                Assert.Equal(",", read.Destination.Delimiter);
                Assert.Equal(FileTypes.XLSX, read.Destination.FileType);
                Assert.Equal(2, read.Destination.ValuePrecision);
                Assert.True(read.Content.DataSheet.ColumnHeaders.ExportTags);
                Assert.Equal(ExportSelection.AllChannels, read.Source.ExportChannelSelection);

                string log = Path.Combine(sample.Home, "logs", "W1.log");
                // DefaultDataExport returns the path of the exported file, which is read back as
                // text lines. The header quotes channel names that contain commas. Row 4 is the
                // fourth log, at 1796000180, where B,1 is 0.
                string exported = Store.DefaultDataExport(log);
                string[] rows = File.ReadAllLines(exported);
                Assert.Equal("Time,\"A,1\",\"A,2\",\"B,1\"", rows[0]);
                Assert.Equal("1796000180,41.0,62.5,0", rows[4]);
                // The text the fixture records for datae_lt.exe must show the tool run with the
                // log path as its argument.
                Assert.Contains("datae_lt.exe " + log, sample.ToolsLog("datae_lt.exe"));
            }
        }
    }
}
