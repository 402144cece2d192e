// Stand-in for the WinNT:// provider of System.DirectoryServices over the XML account store
// (Store.cs): a computer entry whose children are its users; only the members that the Security
// parts call. Windows account names are matched case-insensitively here.
using System.Collections.Generic;
using System.Xml.Linq;
using AccountStore;

namespace System.DirectoryServices
{
    public class DirectoryEntry : IDisposable
    {
        readonly string kind;
        readonly string name;
        readonly Dictionary<string, object> changes = new Dictionary<string, object>();

        public DirectoryEntry(string path)
        {
            if (!path.StartsWith("WinNT://", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Only the WinNT:// provider is served: " + path);
            kind = "Computer";
        }

        internal DirectoryEntry(string kind, string name)
        {
            this.kind = kind;
            this.name = name;
        }

        public DirectoryEntries Children { get { return new DirectoryEntries(); } }

        public PropertyCollection Properties
        {
            get { return new PropertyCollection(Element(Store.Load())); }
        }

        XElement Element(XDocument doc)
        {
            XElement e = name == null ? null : Store.Find(doc, kind, name);
            if (e == null)
                throw new InvalidOperationException("The entry is not in the account store.");
            return e;
        }

        /// <summary>
        /// Only SetPassword with exactly one argument is served, and it writes the password
        /// straight to the store file. The real Invoke passes any named method on to the underlying
        /// ADSI object; this stub throws NotSupportedException for every other name or argument
        /// count.
        /// </summary>
        public object Invoke(string methodName, params object[] args)
        {
            if (methodName != "SetPassword" || args.Length != 1)
                throw new NotSupportedException(methodName);
            XDocument doc = Store.Load();
            Element(doc).SetAttributeValue("Password", (string)args[0]);
            Store.Write(doc);
            return null;
        }

        // Takes effect at CommitChanges.
        public void InvokeSet(string propertyName, params object[] args)
        {
            changes[propertyName] = args[0];
        }

        public void CommitChanges()
        {
            if (kind == "Computer")
                return;
            XDocument doc = Store.Load();
            XElement e = Element(doc);
            foreach (KeyValuePair<string, object> change in changes)
                e.SetAttributeValue(change.Key, change.Value);
            Store.Write(doc);
            changes.Clear();
        }

        public void Dispose() { }
    }

    public class DirectoryEntries
    {
        internal DirectoryEntries() { }

        // Throws when there is no such child, as the WinNT provider does.
        public DirectoryEntry Find(string name, string schemaClassName)
        {
            XElement e = Store.Find(Store.Load(), schemaClassName, name, true);
            if (e == null)
                throw new InvalidOperationException("The " + schemaClassName + " " + name + " could not be found.");
            return new DirectoryEntry(schemaClassName, Store.Attr(e, "Name"));
        }
    }

    public class PropertyCollection
    {
        readonly XElement element;
        internal PropertyCollection(XElement element) { this.element = element; }
        public PropertyValueCollection this[string propertyName]
        {
            get { return new PropertyValueCollection(Store.Attr(element, propertyName)); }
        }
    }

    public class PropertyValueCollection
    {
        internal PropertyValueCollection(string value) { Value = value; }
        public object Value { get; private set; }
    }
}
