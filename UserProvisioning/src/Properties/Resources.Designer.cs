namespace UserProvisioning.Properties {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    
    
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode()]
    [CompilerGenerated()]
    internal class Resources {
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("UserProvisioning.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static Bitmap AddIcon {
            get {
                object obj = ResourceManager.GetObject("AddIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap ConfigureIcon {
            get {
                object obj = ResourceManager.GetObject("ConfigureIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap DeleteIcon {
            get {
                object obj = ResourceManager.GetObject("DeleteIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap EditIcon {
            get {
                object obj = ResourceManager.GetObject("EditIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap EditUserIcon {
            get {
                object obj = ResourceManager.GetObject("EditUserIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap ExploreIcon {
            get {
                object obj = ResourceManager.GetObject("ExploreIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap FolderIcon {
            get {
                object obj = ResourceManager.GetObject("FolderIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap GenerateKeyIcon {
            get {
                object obj = ResourceManager.GetObject("GenerateKeyIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap HelpIcon {
            get {
                object obj = ResourceManager.GetObject("HelpIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap SearchIcon {
            get {
                object obj = ResourceManager.GetObject("SearchIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap SettingsIcon {
            get {
                object obj = ResourceManager.GetObject("SettingsIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap UsersLargeIcon {
            get {
                object obj = ResourceManager.GetObject("UsersLargeIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap UsersSmallIcon {
            get {
                object obj = ResourceManager.GetObject("UsersSmallIcon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
    }
}
