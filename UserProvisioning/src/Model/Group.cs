/*
 * Holds the descriptive fields of one node in a group tree, with string constants for the group
 * types; the class does no checking or conversion of its own.
 */
namespace UserProvisioning.Model
{
    public class Group
    {
        public string PermissionLevel
        {
            get { return _permissionLevel; }
            set { _permissionLevel = value; }
        }

        /// <summary>
        /// The setter accepts any string; nothing here ties it to the constants below.
        /// </summary>
        public string GroupType
        {
            get { return _groupType; }
            set { _groupType = value; }
        }

        public string NodeName
        {
            get { return _nodeName; }
            set { _nodeName = value; }
        }

        public string NodePath
        {
            get { return _nodePath; }
            set { _nodePath = value; }
        }

        /// <summary>
        /// Latitude, Longitude and UserLimit are kept as raw strings; no parsing or range check is
        /// made here.
        /// </summary>
        public string Latitude
        {
            get { return _latitude; }
            set { _latitude = value; }
        }

        public string Longitude
        {
            get { return _longitude; }
            set { _longitude = value; }
        }

        public string UserLimit
        {
            get { return _userLimit; }
            set { _userLimit = value; }
        }

        /// <summary>
        /// False until set, as for any bool field.
        /// </summary>
        public bool CopyFiles
        {
            get { return _copyFiles; }
            set { _copyFiles = value; }
        }

        /// <summary>
        /// These are static fields, so they are shared by all Group instances.
        /// </summary>
        public static string REGION = "region";
        public static string COUNTRY = "country";
        public static string CUSTOMER = "customer";
        public static string FIELD = "field";
        public static string WELL = "well";
        public static string LOGGED_DATA = "data";        

        private string _permissionLevel;
        private string _groupType;

        private string _nodeName;
        private string _nodePath;
        private string _latitude;
        private string _longitude;
        private string _userLimit;
        private bool _copyFiles;
    }
}
