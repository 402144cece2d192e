// Stand-in for System.DirectoryServices.AccountManagement over the XML account store (Store.cs):
// only the members that the Security parts call.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using AccountStore;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType { Machine, Domain, ApplicationDirectory }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType) { ContextType = contextType; }
        public ContextType ContextType { get; private set; }
        /// <summary>
        /// Nothing is opened or released here, whereas a real machine context connects to the local
        /// account store and its Dispose releases that connection.
        /// </summary>
        public void Dispose() { }
    }

    public abstract class Principal : IDisposable
    {
        string name;
        internal string storedName;      // the name under which the principal is saved; null until then
        internal abstract string Kind { get; }

        protected Principal(PrincipalContext context) { Context = context; }

        public PrincipalContext Context { get; private set; }
        public ContextType ContextType { get { return Context.ContextType; } }
        public string Description { get; set; }

        // On the machine store, Name and SamAccountName are one value.
        public string Name
        {
            get { return name; }
            set { if (string.IsNullOrEmpty(value)) throw new ArgumentNullException("value"); name = value; }
        }
        public string SamAccountName { get { return Name; } set { Name = value; } }

        internal virtual void Read(XElement e)
        {
            name = storedName = Store.Attr(e, "Name");
            Description = Store.Attr(e, "Description");
        }

        internal virtual void Write(XElement e)
        {
            e.SetAttributeValue("Name", name);
            e.SetAttributeValue("Description", Description);
        }

        internal static Principal From(XElement e, PrincipalContext context)
        {
            Principal p = e.Name == "User" ? (Principal)new UserPrincipal(context) : new GroupPrincipal(context);
            p.Read(e);
            return p;
        }

        // The groups that hold this principal directly; none for a principal never saved.
        public PrincipalSearchResult<Principal> GetGroups()
        {
            XDocument doc = Store.Load();
            return new PrincipalSearchResult<Principal>(Store.All(doc, "Group")
                .Where(g => storedName != null && g.Elements("Member").Any(m => Store.Attr(m, "Name") == storedName))
                .Select(g => From(g, Context)).ToList());
        }

        public void Save()
        {
            XDocument doc = Store.Load();
            XElement e = storedName == null ? null : Store.Find(doc, Kind, storedName);
            if (e == null)
            {
                if (name == null || Store.Find(doc, Kind, name) != null)
                    throw new PrincipalExistsException("The principal already exists or has no name.");
                e = new XElement(Kind);
                doc.Root.Add(e);
            }
            else if (name != storedName)
            {
                foreach (XElement m in doc.Root.Descendants("Member").Where(m => Store.Attr(m, "Name") == storedName))
                    m.SetAttributeValue("Name", name);
            }
            Write(e);
            Store.Write(doc);
            storedName = name;
        }

        public void Delete()
        {
            XDocument doc = Store.Load();
            XElement e = storedName == null ? null : Store.Find(doc, Kind, storedName);
            if (e == null)
                throw new InvalidOperationException("The principal has not been saved.");
            e.Remove();
            doc.Root.Descendants("Member").Where(m => Store.Attr(m, "Name") == storedName).Remove();
            Store.Write(doc);
            storedName = null;
        }

        public object GetUnderlyingObject()
        {
            return new DirectoryEntry(Kind, storedName);
        }

        public override string ToString() { return Name; }

        public void Dispose() { }
    }

    public class AuthenticablePrincipal : Principal
    {
        internal string password;

        protected AuthenticablePrincipal(PrincipalContext context) : base(context) { }

        internal override string Kind { get { return "User"; } }

        public DateTime? AccountExpirationDate { get; set; }

        // Takes effect at the next Save.
        public void SetPassword(string newPassword) { password = newPassword; }

        internal override void Read(XElement e)
        {
            base.Read(e);
            password = Store.Attr(e, "Password");
            string expiry = Store.Attr(e, "Expiry");
            AccountExpirationDate = string.IsNullOrEmpty(expiry) ? (DateTime?)null
                : DateTime.Parse(expiry, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }

        internal override void Write(XElement e)
        {
            base.Write(e);
            e.SetAttributeValue("Password", password);
            e.SetAttributeValue("Expiry", AccountExpirationDate.HasValue
                ? AccountExpirationDate.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture) : null);
        }
    }

    public class UserPrincipal : AuthenticablePrincipal
    {
        public UserPrincipal(PrincipalContext context) : base(context) { }

        public string EmailAddress { get; set; }

        internal override void Read(XElement e)
        {
            base.Read(e);
            EmailAddress = Store.Attr(e, "EmailAddress");
        }

        internal override void Write(XElement e)
        {
            base.Write(e);
            e.SetAttributeValue("EmailAddress", EmailAddress);
        }
    }

    public class GroupPrincipal : Principal
    {
        public GroupPrincipal(PrincipalContext context) : base(context) { Members = new PrincipalCollection(this); }

        internal override string Kind { get { return "Group"; } }

        public PrincipalCollection Members { get; private set; }

        // The direct members, read from the store, each as a UserPrincipal.
        public PrincipalSearchResult<Principal> GetMembers()
        {
            // Only member names that match a User element are returned, so a nested group is left
            // out. The real GetMembers also returns member groups.
            return new PrincipalSearchResult<Principal>(Members.ToList());
        }

        internal override void Read(XElement e)
        {
            base.Read(e);
            XDocument doc = e.Document;
            Members.names = e.Elements("Member").Select(m => Store.Attr(m, "Name")).ToList();
            Members.doc = doc;
        }

        internal override void Write(XElement e)
        {
            base.Write(e);
            e.Elements("Member").Remove();
            foreach (string member in Members.names)
                e.Add(new XElement("Member", new XAttribute("Name", member)));
        }
    }

    // The member names of a group; Add and Remove take effect at the group's Save.
    public class PrincipalCollection : IEnumerable<Principal>
    {
        readonly GroupPrincipal group;
        internal List<string> names = new List<string>();
        internal XDocument doc;

        internal PrincipalCollection(GroupPrincipal group) { this.group = group; }

        public void Add(UserPrincipal user)
        {
            if (names.Contains(user.Name))
                throw new PrincipalExistsException("The principal is already a member of the group.");
            names.Add(user.Name);
        }

        public bool Remove(UserPrincipal user) { return names.Remove(user.Name); }

        public bool Contains(UserPrincipal user) { return names.Contains(user.Name); }

        public IEnumerator<Principal> GetEnumerator()
        {
            XDocument source = doc ?? Store.Load();
            return names.Select(n => Store.Find(source, "User", n)).Where(e => e != null)
                .Select(e => Principal.From(e, group.Context)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class PrincipalSearchResult<T> : IEnumerable<T>, IDisposable
    {
        readonly List<T> items;
        internal PrincipalSearchResult(List<T> items) { this.items = items; }
        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public void Dispose() { }
    }

    // Query by example: the filter is read when FindOne or FindAll runs. An empty example finds all
    // of its kind; '*' in a name stands for any characters; the match is case-sensitive.
    public class PrincipalSearcher : IDisposable
    {
        public PrincipalSearcher() { }
        public PrincipalSearcher(Principal queryFilter) { QueryFilter = queryFilter; }

        public Principal QueryFilter { get; set; }

        public PrincipalSearchResult<Principal> FindAll()
        {
            if (QueryFilter == null)
                throw new InvalidOperationException("The searcher has no query filter.");
            // Only Name filters the search here; Description and any other property set on the
            // example are ignored, unlike the real searcher, which matches every property that is
            // set. Names also match case-sensitively here, whereas Windows account names compare
            // without regard to case.
            string name = QueryFilter.Name;
            Regex pattern = name == null ? null
                : new Regex(@"\A" + string.Join(".*", name.Split('*').Select(Regex.Escape)) + @"\z", RegexOptions.Singleline);
            XDocument doc = Store.Load();
            return new PrincipalSearchResult<Principal>(Store.All(doc, QueryFilter.Kind)
                .Where(e => pattern == null || pattern.IsMatch(Store.Attr(e, "Name")))
                .Select(e => Principal.From(e, QueryFilter.Context)).ToList());
        }

        public Principal FindOne()
        {
            return FindAll().FirstOrDefault();
        }

        public void Dispose() { }
    }

    public class PrincipalExistsException : InvalidOperationException
    {
        public PrincipalExistsException(string message) : base(message) { }
    }
}
