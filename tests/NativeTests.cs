/*
 * Calls the Telrelor.Scada request classes directly against a Sample, with no window. It checks
 * what each call returns for the sample's alarms, channels, logins, loggers, product details, site
 * notifications, text substitution and systems. Each test opens its own Sample in a using block,
 * and changes such as acknowledging an alarm or writing a channel are read back by later calls in
 * the same test. The server "." is the local server, while names such as W1 are systems the sample
 * knows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrelor.Scada.AlarmRequest;
using Telrelor.Scada.Channels;
using Telrelor.Scada.Common;
using Telrelor.Scada.Login;
using Telrelor.Scada.LoggerRequests;
using Telrelor.Scada.Product;
using Telrelor.Scada.SiteNotifications;
using Telrelor.Scada.SubstituteText;
using Telrelor.Scada.SystemRequests;
using Xunit;

namespace Security.Tests
{
    /// <summary>The TelrelorScada library's requests to the product, over the native stand-in.</summary>
    public class NativeTests
    {
        /// <summary>
        /// Asks for alarm indexes 0 to 9 into a ten-slot array and trims it to the count returned,
        /// so callers see only filled entries.
        /// </summary>
        static AlarmRequest.MS_CLIENT_ALARM[] Alarms()
        {
            var criteria = new AlarmRequest.MS_SELECTION_CRITERIA { index_range = new AlarmRequest.INDEX_RANGE { start_index = 0, end_index = 9 } };
            var alarms = new AlarmRequest.MS_CLIENT_ALARM[10];
            int n = AlarmRequest.GetAlarms(".", ref criteria, "PD", new AlarmRequest.ALARM_DATA_OPTIONS(), ref alarms);
            return alarms.Take(n).ToArray();
        }

        [Fact]
        public void AlarmsAreFetchedAcknowledgedMaskedAndCancelled()
        {
            using (new Sample())
            {
                // The sample holds two alarms, A,1 and B,1.
                Assert.Equal(2, AlarmRequest.GetAlarmSize("."));
                AlarmRequest.MS_CLIENT_ALARM first = Alarms()[0];
                Assert.Equal("A", first.alm_struct.name);
                Assert.Equal(1, first.alm_struct.num);
                Assert.Equal(5u, first.alm_struct.al_priority);
                Assert.Equal(0u, first.alm_struct.ack);
                Assert.Equal("PT101", first.chan_cnfg.tag);
                Assert.Equal(42.5f, first.value);
                Assert.Equal(1, AlarmRequest.GetAlarmAckCommentRequired("."));

                // The first acknowledgement returns 1; repeating it returns -2 because the alarm
                // is already acknowledged.
                Assert.Equal(1, AlarmRequest.SetAlarmAck(".", "A,1", "seen"));
                Assert.Equal(-2, AlarmRequest.SetAlarmAck(".", "A,1", "seen"));
                Assert.Equal(1u, Alarms()[0].alm_struct.ack);
                // Alarms are named as source,number pairs separated by semicolons, so one call
                // masks both.
                Assert.Equal(1, AlarmRequest.SetAlarmMask(".", "A,1;B,1", ""));
                Assert.Equal(new uint[] { 1, 1 }, Alarms().Select(a => a.alm_struct.masked));
                Assert.Equal(1, AlarmRequest.SetAlarmUnMask(".", "A,1", ""));
                Assert.Equal(0u, Alarms()[0].alm_struct.masked);

                // Two alarms match, but the array holds one.
                var criteria = new AlarmRequest.MS_SELECTION_CRITERIA { index_range = new AlarmRequest.INDEX_RANGE { start_index = 0, end_index = 9 } };
                var one = new AlarmRequest.MS_CLIENT_ALARM[1];
                // GetAlarms fills no more entries than the array holds and returns that count.
                Assert.Equal(1, AlarmRequest.GetAlarms(".", ref criteria, "PD", new AlarmRequest.ALARM_DATA_OPTIONS(), ref one));
                Assert.Equal("A", one[0].alm_struct.name);

                // Only B,1 is acknowledged and no longer active.
                Assert.Equal(1, AlarmRequest.CancelAlarmCommon("."));
                Assert.Equal("A", Alarms().Single().alm_struct.name);
                // With nothing left to cancel, the call returns -2.
                Assert.Equal(-2, AlarmRequest.CancelAlarmCommon("."));
            }
        }

        [Fact]
        public void ChannelValuesAndConfigsAreReadAndWritten()
        {
            using (new Sample())
            {
                // Only existing channels are kept, so A's channel 5 and the source C are dropped,
                // leaving "A,1,2,".
                Assert.Equal("A,1,2,", Channels.GetValidSources(".", "A,1,2,5,C,1"));

                var times = new List<Common.time_et>();
                var status = new List<MS_D_STATUS>();
                var values = new List<float>();
                // Three channels across two sources give three values and statuses but only two
                // times.
                Channels.GetChannelValues(".", "A,1,2,B,1", ref times, ref status, ref values);
                Assert.Equal(new[] { 42.5f, 61.25f, 1f }, values);
                Assert.Equal(2, times.Count);
                // Only A,1 is in alarm; an_dig is 1 for the analog A channels and 0 for the
                // digital B,1.
                Assert.Equal(new uint[] { 1, 0, 0 }, status.Select(s => s.alarm));
                Assert.Equal(new uint[] { 1, 1, 0 }, status.Select(s => s.an_dig));

                var configs = new List<MS_CHAN_CONFIG>();
                Channels.GetChannelConfigs(".", "A,2,B,1", ref times, ref configs);
                // Configs come back in request order, with units on the analog A,2 and on and off
                // texts on the digital B,1.
                Assert.Equal(new[] { "TT102", "XV201" }, configs.Select(c => c.tag));
                Assert.Equal("Wellhead temperature", configs[0].desc);
                Assert.Equal("degC", configs[0].chan.an.units);
                Assert.Equal("Open", configs[1].chan.dig.on_desc);
                Assert.Equal("Closed", configs[1].chan.dig.off_desc);

                Assert.True(Channels.SetChannelValue(".", "A,2", 70.5));
                // Writing a channel that does not exist returns false.
                Assert.False(Channels.SetChannelValue(".", "A,9", 1));
                // The string written to B,1 becomes its description, read back below by
                // RemReadConfig.
                Assert.Equal(1, Channels.SetChannelString(".", "B,1", "Main valve"));
                float[] block = new float[2];
                // RemReadAn reads a count of channels of one source from a start number, so A from
                // 1 for 2 gives A,1 and the 70.5 just written to A,2.
                Assert.Equal(2, Channels.RemReadAn(".", "A", 1, 2, ref block));
                Assert.Equal(new[] { 42.5f, 70.5f }, block);
                float[] pair = { 12f, 71f };
                // RemWriteAn overwrites the same two channels, which the single-channel reads
                // below confirm.
                Assert.Equal(2, Channels.RemWriteAn(".", "A", 1, 2, ref pair));
                var config = new MS_CHAN_CONFIG();
                Channels.RemReadConfig(".", "B", 1, 1, ref config);
                Assert.Equal("Main valve", config.desc);
                var configs2 = new MS_CHAN_CONFIG[2];
                Assert.Equal(2, Channels.RemReadConfig(".", "A", 1, 2, ref configs2));
                Assert.Equal(new[] { "PT101", "TT102" }, configs2.Select(c => c.tag));
                // values is cleared first so Single sees only this read's entry.
                values.Clear();
                Channels.GetChannelValues(".", "A,1", ref times, ref status, ref values);
                Assert.Equal(12f, values.Single());
                values.Clear();
                Channels.GetChannelValues(".", "A,2", ref times, ref status, ref values);
                Assert.Equal(71f, values.Single());
            }
        }

        [Fact]
        public void LoginsAreRegisteredAndTheActiveOnesListed()
        {
            using (new Sample())
            {
                string error = "";
                // The last argument is the size allowed for the error text.
                Assert.True(Login.UserLoginListRegisterLogin("alice", "Sample Hosting", ref error, 256));
                Assert.True(Login.UserLoginListRegisterLogin("bob", "Acme", ref error, 256));
                Assert.True(Login.UserLoginListIsUserLoggedIn("bob"));
                Assert.True(Login.UserLoginListRegisterLogout("bob"));
                Assert.False(Login.UserLoginListIsUserLoggedIn("bob"));
                // After logging out, the second user is no longer active and only the first
                // remains.
                Assert.Equal(new[] { "alice" }, Login.UserLoginListGetAllActive().Select(u => u.szUser));
                // Logging out a user who never logged in returns false.
                Assert.False(Login.UserLoginListRegisterLogout("carol"));
                // The full list keeps logged-out users, in registration order.
                Assert.Equal(new[] { "alice", "bob" }, Login.UserLoginListGetAll().Select(u => u.szUser));
                // bob logs in again after his logout and is active again.
                Assert.True(Login.UserLoginListRegisterLogin("bob", "Acme", ref error, 256));
                Login.USER_LOGIN_LIST_ENTRY[] active = Login.UserLoginListGetAllActive().ToArray();
                Assert.Equal(new[] { "alice", "bob" }, active.Select(u => u.szUser));
                // Entries carry the user's description, and the re-registered user's entry still
                // reports bLoggedOut.
                Assert.Equal("alice@example.org", active[0].szUserDesc);
                Assert.True(active[1].bLoggedOut);
            }
        }

        [Fact]
        public void LoggersAndProductAreDescribed()
        {
            using (new Sample())
            {
                string names = "", collections = "", error = "";
                uint namesSize = 256, collectionsSize = 256;
                uint[] offsets = new uint[4];
                // Two loggers come back: the names as one semicolon-terminated string, and the
                // collections as a NUL-separated buffer with each logger's start offset in
                // offsets.
                Assert.Equal(2, LoggerRequests.GetLoggerNamesAndCollections(".", ref names, ref namesSize, ref collections, ref collectionsSize, ref offsets, ref error, 256));
                Assert.Equal("JOB INFO;TRENDS;", names);
                // Each collection is read from its offset up to the next NUL.
                Assert.Equal("A,1,2", collections.Substring((int)offsets[0]).Split('\0')[0]);
                Assert.Equal("A,1,2,B,1", collections.Substring((int)offsets[1]).Split('\0')[0]);

                Assert.Equal("Sample Replication", Product.GetProductName());
                Assert.True(Product.IsDataSourceValid("A"));
                Assert.False(Product.IsDataSourceValid("Z"));
                Assert.Equal(1, SystemRequests.IsServiceInstalled("."));
            }
        }

        [Fact]
        public void SiteMessagesAreSentPolledAndCancelled()
        {
            using (new Sample())
            {
                string error = "", response = "", shortcut = "", url = "";
                Assert.True(SiteNotifications.SiteNotificationIsAvailable("W1", ref error, 256));
                Assert.True(SiteNotifications.SiteNotificationSendNotification("W1", "alice", "Pressure high", "http://127.0.0.1/w1", 60, ref error, 256));
                // A check before any reply fails and sets the error text to say no response has
                // come yet.
                Assert.False(SiteNotifications.SiteNotificationCheckForResponse("W1", "alice", ref response, 256, ref error, 256));
                Assert.Equal("No response yet.", error);
                Assert.True(SiteNotifications.SiteNotificationCancelNotifications("alice"));
                // After cancelling, the same check fails with a different message because the
                // notification is gone.
                Assert.False(SiteNotifications.SiteNotificationCheckForResponse("W1", "alice", ref response, 256, ref error, 256));
                Assert.Equal("No notification was sent to this user.", error);
                // Invited users are listed separated by semicolons.
                Assert.True(SiteNotifications.SiteNotificationSendChatInvitation("W1", "alice", "bob;carol", "http://127.0.0.1/chat", ref error, 256));

                // The size argument limits the shortcut to 32 characters.
                Assert.True(SiteNotifications.SiteNotificationURLToShortcut("http://127.0.0.1/w1?page=2", ref shortcut, 32, ref error, 256));
                uint size = 0;
                url = null;
                // The call succeeds even with a null buffer and zero size; the second call, with
                // an empty string, receives the full URL.
                Assert.True(SiteNotifications.SiteNotificationShortcutToURL(shortcut, ref url, ref size, ref error, 256));
                url = "";
                Assert.True(SiteNotifications.SiteNotificationShortcutToURL(shortcut, ref url, ref size, ref error, 256));
                Assert.Equal("http://127.0.0.1/w1?page=2", url);
                // An unknown shortcut returns false.
                Assert.False(SiteNotifications.SiteNotificationShortcutToURL("S999", ref url, ref size, ref error, 256));
            }
        }

        [Fact]
        public void TextIsSubstituted()
        {
            using (var sample = new Sample())
            {
                string text = "";
                // Known %NAME% tokens are replaced for system W1, and an unknown token is left as
                // it is.
                Substitute.SubstituteText("W1", ref text, "%PRODUCT% at %SITE% on %SERVER% (%UNKNOWN%)", 256);
                Assert.Equal("Sample Replication at Acme North on W1 (%UNKNOWN%)", text);
                // The delimited form substitutes each semicolon-separated part on its own.
                Substitute.SubstituteDelimitedText(".", ref text, "%SITE%;plain;%PRODUCT%", 256);
                Assert.Equal("Acme North;plain;Sample Replication", text);
                // The path form expands %ROOT%, turns the backslash into a forward slash and drops
                // the trailing separator.
                Substitute.SubstituteTextPath(".", ref text, "%ROOT%\\Europe\\", 256);
                Assert.Equal(sample.Root + "/Europe", text);
                // A size of 7 cuts the result to its first six characters.
                Substitute.SubstituteText(".", ref text, "%PRODUCT%", 7);
                Assert.Equal("Sample", text);
            }
        }

        [Fact]
        public void SystemsAreEnabledAndDescribed()
        {
            using (new Sample())
            {
                // EnableSystem and DisableSystem switch the status that GetSystemStatus reads from
                // 0 to 1 and back.
                Assert.Equal(0, SystemRequests.GetSystemStatus("W1"));
                SystemRequests.EnableSystem("W1");
                Assert.Equal(1, SystemRequests.GetSystemStatus("W1"));
                SystemRequests.DisableSystem("W1");
                Assert.Equal(0, SystemRequests.GetSystemStatus("W1"));
                Assert.Equal(0, SystemRequests.SystemOpened("W1"));

                var now = new Common.time_et();
                var zone = new Common.TIME_ZONE_INFORMATION();
                SystemRequests.GetSystemTimeAndTimeZoneInfo(".", ref now, ref zone);
                // Server time is UTC and must fall within a minute of now.
                Assert.InRange(Common.TimeetToDateTime(now.time), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
                // Bias is UTC minus local time in minutes, so a machine at UTC+2 expects -120.
                Assert.Equal(-(int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes, zone.Bias);

                // The local server is reached over a pipe, while a system name has no connection
                // type.
                Assert.Equal(SystemRequests.ConnectionTypes.Pipe, SystemRequests.GetConnectionType("."));
                Assert.Equal(SystemRequests.ConnectionTypes.None, SystemRequests.GetConnectionType("W1"));
                Assert.Equal(1, SystemRequests.IsLocalServer("."));
                Assert.Equal(0, SystemRequests.IsLocalServer("plant-server"));
                // A drive path counts as local and a UNC share path does not.
                Assert.Equal(1, SystemRequests.IsLocalPath("C:\\Data"));
                Assert.Equal(0, SystemRequests.IsLocalPath("\\\\plant-server\\data"));
            }
        }
    }
}
