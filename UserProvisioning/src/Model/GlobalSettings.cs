/*
 * Reads and writes host-wide settings through the host request library. Colour, expiry, company
 * name and logo values are kept in static fields, so every GlobalSettings instance sees the same
 * cache. The URL, web directory and email getters return the host's value without caching it. The
 * chat-colour and expiry getters fill the cache and, where the host holds only zeros, write
 * defaults back to the host. Each Set method updates the cache first, where one exists, and then
 * passes the value to the host, with colours converted to 32-bit ARGB integers. The properties
 * touch only the cache and never reach the host.
 */
using System;
using System.Drawing;

using Telrelor.Scada.Replication;
using Telrelor.Scada.HostRequests;

// class that holds the global settings accessible by the user provisioning system
namespace UserProvisioning.Model
{
    public class GlobalSettings
    {
        string root;

        private static int _userWarningDaysCount;
        private static int _userExiryDaysCount;

        private static Color _userWarningColour;
        private static Color _userExpiryColour;

        private static int _keyWarningDaysCount;
        private static int _keyExiryDaysCount;
        private static Color _keyWarningColour;
        private static Color _keyExpiryColour;

        private static string _hostCompanyName;
        private static string _hostCompanyLogoDir;

        private static Color _privateChatColour;
        private static Color _publicChatColour;

        /// <summary>
        /// The URL, web directory and email reads return values that are not kept here. The
        /// remaining calls fill the static cache, and the expiry and chat-colour calls may write
        /// defaults to the host.
        /// </summary>
        public void GetSavedSettings()
        {
            root = Replication.GetReplicationProductRoot(".");
            GetServerURLDetails();
            GetWebhmiDirectoryDetails();
            GetBCCEmailDetails();
            GetEmailServerDetails();
            GetUserExpiry();
            GetKeyExpiry();
            GetHostCompanyName();
            GetHostCompanyLogoDir();
            GetHostCompanyPrivateChatColour();
            GetHostCompanyPublicChatColour();
        }

        public string GetHostCompanyName()
        {
            // The host writes the name straight into the static field through ref, so the cache
            // and the return value agree after this call.
            HostRequests.HostGetCompanyName(ref _hostCompanyName);
            return _hostCompanyName;
        }

        public void SetHostCompanyName(string name)
        {
            _hostCompanyName = name;
            HostRequests.HostSetCompanyName(_hostCompanyName);
        }

        public string GetHostCompanyLogoDir()
        {
            HostRequests.HostGetCompanyLogoDirectory(ref _hostCompanyLogoDir);
            return _hostCompanyLogoDir;
        }

        public void SetHostCompanyLogoDir(string logDir)
        {
            _hostCompanyLogoDir = logDir;
            HostRequests.HostSetCompanyLogoDirectory(_hostCompanyLogoDir);            
        }

        public void GetHostCompanyPrivateChatColour()
        {
            // 0 is both the starting value and the marker for no stored colour. A colour whose
            // ARGB is 0 (fully transparent black) is read as unset and replaced by the defaults.
            int colour = 0;
            HostRequests.HostGetCompanyPrivateChatColour(ref colour);
            if (colour == 0)
            {
                SetPrivateChatColourDefaults();
                return;
            }
            // Color.FromArgb(int) restores what ToArgb stored. For example, Color.Blue is stored
            // as 0xFF0000FF, which is -16776961 as an int, and reads back as blue.
            _privateChatColour = Color.FromArgb(colour);
        }

        public void GetHostCompanyPublicChatColour()
        {
            int colour = 0;
            HostRequests.HostGetCompanyPublicChatColour(ref colour);
            if (colour == 0)
            {
                SetPublicChatColourDefaults();
                return;
            }
            _publicChatColour = Color.FromArgb(colour);
        }

        public void SetPublicChatColourDefaults()
        {
            // The default depends on the replication product name: one name gets a fixed RGB
            // colour and every other name gets red, and the private default follows the same rule.
            // Going through the Set method writes the default to the host, so the next read finds
            // a nonzero value and skips this path.
            if (Replication.GetReplicationProductName().Equals("Data To Desk"))
            {
                SetHostCompanyPublicChatColour(Color.FromArgb(91, 103, 112));
            }
            else
            {
                SetHostCompanyPublicChatColour(Color.Red);
            }
        }

        public void SetPrivateChatColourDefaults()
        {
            if (Replication.GetReplicationProductName().Equals("Data To Desk"))
            {
                SetHostCompanyPrivateChatColour(Color.FromArgb(0, 119, 139));
            }
            else
            {
                SetHostCompanyPrivateChatColour(Color.Blue);
            }
        }

        /// <summary>
        /// Color.ToArgb includes the alpha byte, so a named opaque colour never converts to 0 and
        /// is not mistaken for unset on the next read.
        /// </summary>
        public void SetHostCompanyPrivateChatColour(Color privateChatColour)
        {
            _privateChatColour = privateChatColour;
            HostRequests.HostSetCompanyPrivateChatColour(_privateChatColour.ToArgb());
        }

        public void SetHostCompanyPublicChatColour(Color publicChatColour)
        {
            _publicChatColour = publicChatColour;
            HostRequests.HostSetCompanyPublicChatColour(_publicChatColour.ToArgb());  
        }

        /// <summary>
        /// Not cached: every call asks the host again.
        /// </summary>
        public string GetServerURLDetails()
        {
            string serverURL = "";
            HostRequests.HostGetServerURL(ref serverURL);
            return serverURL;
        }

        public void SetServerURLDetails(string address)
        {
            HostRequests.HostSetServerURL(address);
        }

        public string GetWebhmiDirectoryDetails()
        {
            string webDirectory = "";
            HostRequests.HostGetWebHMIDir(ref webDirectory);
            return webDirectory;
        }

        public void SetWebhmiDirectoryDetails(string directory)
        {
            HostRequests.HostSetWebHMIDir(directory);
        }

        public string GetEmailServerDetails()
        {
            string server = "";
            HostRequests.HostGetEmailServerAddress(ref server);
            return server;
        }

        /// <summary>
        /// Pairs with GetEmailServerDetails; this writes the email server address.
        /// </summary>
        public void SetServerDetails(string address)
        {
            HostRequests.HostSetEmailServerAddress(address);
        }

        public string GetBCCEmailDetails()
        {
            string emails = "";
            HostRequests.HostGetBccEmails(ref emails);
            return emails;
        }

        /// <summary>
        /// Pairs with GetBCCEmailDetails; the string goes to the host as given, with no splitting
        /// or checking here.
        /// </summary>
        public void SetEmailDetails(string emails)
        {
            HostRequests.HostSetBccEmails(emails);
        }

        public void SetKeyExpiry(int keyWarningDaysCount, int keyExiryDaysCount, Color keyWarningColour, Color keyExpiryColour)
        {
            // The cache is updated as well, like the chat colours, so the defaults written by
            // GetKeyExpiry are what the properties give.
            _keyWarningDaysCount = keyWarningDaysCount;
            _keyExiryDaysCount = keyExiryDaysCount;
            _keyWarningColour = keyWarningColour;
            _keyExpiryColour = keyExpiryColour;
            HostRequests.HostSetKeyExpiryDetails(keyWarningDaysCount, keyExiryDaysCount, keyWarningColour.ToArgb(), keyExpiryColour.ToArgb());
        }

        /// <summary>
        /// Caches all four values before sending them. The properties then match what the host was
        /// given, even when this runs as the default path of GetUserExpiry.
        /// </summary>
        public void SetUserExpiry(int userWarningDaysCount, int userExiryDaysCount, Color userWarningColour, Color userExpiryColour)
        {
            _userWarningDaysCount = userWarningDaysCount;
            _userExiryDaysCount = userExiryDaysCount;
            _userWarningColour = userWarningColour;
            _userExpiryColour = userExpiryColour;
            HostRequests.HostSetUserExpiryDetails(userWarningDaysCount, userExiryDaysCount, userWarningColour.ToArgb(), userExpiryColour.ToArgb());
        }

        public void GetUserExpiry()
        {
            int warningColour = 0;
            int expirColour = 0;
            // The two day counts arrive by ref straight into the static fields, so they are cached
            // on every path. The colours come back as ARGB integers in locals.
            HostRequests.HostGetUserExpiryDetails(ref _userWarningDaysCount, ref _userExiryDaysCount, ref warningColour, ref expirColour);
            // Defaults apply only when all four values are 0; SetUserDefaults also caches them. If
            // any one is nonzero, the read values are kept, including zero day counts.
            if (_userWarningDaysCount == 0 && _userExiryDaysCount == 0 && warningColour == 0 && expirColour == 0)
            {
                SetUserDefaults();
                return;
            }

            // For example, a host holding 3, 0 and the ARGB integers for orange and red keeps 3
            // and 0 as read and turns the integers back into Color values.
            _userWarningColour = Color.FromArgb(warningColour);
            _userExpiryColour = Color.FromArgb(expirColour);

        }

        /// <summary>
        /// Same rule as GetUserExpiry, applied to the key values: all four zero means no stored
        /// settings. SetKeyDefaults then overwrites the zero day counts with 7 and 0 and writes
        /// them to the host.
        /// </summary>
        public void GetKeyExpiry()
        {
            int warningColour = 0;
            int expirColour = 0;
            HostRequests.HostGetKeyExpiryDetails(ref _keyWarningDaysCount, ref _keyExiryDaysCount, ref warningColour, ref expirColour);
            if (_keyWarningDaysCount == 0 && _keyExiryDaysCount == 0 && warningColour == 0 && expirColour == 0)
            {
                SetKeyDefaults();
                return;
            }

            _keyWarningColour = Color.FromArgb(warningColour);
            _keyExpiryColour = Color.FromArgb(expirColour);
        }

        public void SetKeyDefaults()
        {
            // Default: 7 as the warning count, 0 as the expiry count, orange for warning and red
            // for expiry; users get the same values.
            SetKeyExpiry(7, 0, Color.Orange, Color.Red);
        }

        public void SetUserDefaults()
        {
            SetUserExpiry(7, 0, Color.Orange, Color.Red);
        }

        /// <summary>
        /// Like the other properties, setting this changes only the static cache;
        /// SetHostCompanyPrivateChatColour is what reaches the host.
        /// </summary>
        public Color PrivateChatColour
        {
            get { return _privateChatColour; }
            set { _privateChatColour = value; }
        }

        public Color PublicChatColour
        {
            get { return _publicChatColour; }
            set { _publicChatColour = value; }
        }

        public int KeyWarningDaysCount
        {
            get { return _keyWarningDaysCount; }
            set { _keyWarningDaysCount = value; }
        }

        public int KeyExiryDaysCount
        {
            get { return _keyExiryDaysCount; }
            set { _keyExiryDaysCount = value; }
        }

        public Color KeyWarningColour
        {
            get { return _keyWarningColour; }
            set { _keyWarningColour = value; }
        }


        public Color KeyExpiryColour
        {
            get { return _keyExpiryColour; }
            set { _keyExpiryColour = value; }
        }


        public Color UserExpiryColour
        {
            get { return _userExpiryColour; }
            set { _userExpiryColour = value; }
        }

        public Color UserWarningColour
        {
            get { return _userWarningColour; }
            set { _userWarningColour = value; }
        }

        public int UserExiryDaysCount
        {
            get { return _userExiryDaysCount; }
            set { _userExiryDaysCount = value; }
        }

        public int UserWarningDaysCount
        {
            get { return _userWarningDaysCount; }
            set { _userWarningDaysCount = value; }
        }
    }
}
