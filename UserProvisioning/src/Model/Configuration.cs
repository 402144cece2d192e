/*
 * Gathers the application's startup settings. The constructor fills the logged-in user and
 * replication details from the replication library, then creates a GlobalSettings and loads its
 * saved host settings. GetXmlDom reads the directory tree for the user captured at construction.
 * Failures during setup or while reading the tree are rethrown as a plain Exception whose message
 * includes the original message.
 */
using System;
using System.Xml.Linq;

using User_Query;

using Telrelor.Scada.Replication;
using Telrelor.Scada.HostRequests;

// configuration class which holds application configuration details
namespace UserProvisioning.Model
{
    public class Configuration
    {
        private string _loggedUser;
        private string _serverName;
        private string _replicationName;
        private string _replicationRoot;
        private string _replicationLoggerDir;
        private int _replicationLoggerNum;
        private string[] _assetTerms;
        private int _numAssetTerms;
        private string _administrators;
        private string _users;
        private GlobalSettings _globalSettings;

        public Configuration()
        {
            // This runs first, so a library or setup failure throws before any GlobalSettings is
            // created. GetSavedSettings can write default colours and expiry values back to the
            // host when none are stored, so constructing a Configuration is not read-only.
            InitialiseConfiguration();
            GlobalSettings = new GlobalSettings();
            GlobalSettings.GetSavedSettings();
        }

        private void InitialiseConfiguration()
        {
            try
            {
                LoggedUser = UserAccessControl.getUserName();
                // "." is passed as the server to every replication query below.
                ServerName = ".";
                ReplicationRoot = Replication.GetReplicationProductRoot(ServerName);
                ReplicationName = Replication.GetReplicationProductName();
                // Only the directory of logger number 1 is fetched, whatever ReplicationLoggerNum
                // returns.
                ReplicationLoggerDir = Replication.GetReplicationLoggerDir(ServerName, 1);
                ReplicationLoggerNum = Replication.GetReplicationNumberLoggers(ServerName);
                NumAssetTerms = Replication.GetReplicationNumberAssetTerms(ServerName);

                // A negative count makes this allocation throw an OverflowException, which the
                // general catch below turns into the setup-failure message.
                AssetTerms = new string[NumAssetTerms];

                // The library numbers asset terms from 1 while the array starts at 0. With a count
                // of 3, terms 1, 2 and 3 land in slots 0, 1 and 2.
                for (int i = 0; i < NumAssetTerms; i++)
                {
                    AssetTerms[i] = Replication.GetReplicationAssetTerm(ServerName, i + 1);
                }

                Administrators = "Administrators";
                Users = "Users"; 
            }
            catch (DllNotFoundException ex)
            {
                throw new Exception("User Provisioning DLL cannot be found. Exiting Application." + ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception("User Provisioning configuration cannot be setup. Exiting Application.\nError " + ex.Message);
            }
        }

        public XDocument GetXmlDom()
        {
            try
            {
                // Each call queries the tree again for LoggedUser; no result is cached.
                return UserTree.GetTreeData(LoggedUser);
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot read directory. Exiting Application.\nError " + ex.Message);
            }
        }

        public int ReplicationLoggerNum
        {
            get { return _replicationLoggerNum; }
            set { _replicationLoggerNum = value; }
        }

        public string[] AssetTerms
        {
            get { return _assetTerms; }
            set { _assetTerms = value; }
        }

        public string ReplicationLoggerDir
        {
            get { return _replicationLoggerDir; }
            set { _replicationLoggerDir = value; }
        }

        public string LoggedUser
        {
            get { return _loggedUser; }
            set { _loggedUser = value; }
        }

       public string ServerName
       {
           get { return _serverName; }
           set { _serverName = value; }
       }
       
       public string ReplicationName
       {
           get { return _replicationName; }
           set { _replicationName = value; }
       }

        public string ReplicationRoot
        {
            get { return _replicationRoot; }
            set { _replicationRoot = value; }
        }

        public int NumAssetTerms
        {
            get { return _numAssetTerms; }
            set { _numAssetTerms = value; }
        }

        public string Administrators
        {
            get { return _administrators; }
            set { _administrators = value; }
        }

        public string Users
        {
            get { return _users; }
            set { _users = value; }
        }

        public GlobalSettings GlobalSettings
        {
            get { return _globalSettings; }
            set { _globalSettings = value; }
        }
    }
}
