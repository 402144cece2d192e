// Stand-in for the Windows local account store, which Mono lacks: users and groups kept in one XML
// file named by the environment variable ACCOUNT_STORE. The file is read at each search and written
// at each Save or CommitChanges, so that separate processes see the same accounts.
//
//   <Accounts>
//     <User Name="root" Description="root@example.org" Password="..." Expiry="2027-01-01T00:00:00Z"
//           TerminalServicesInitialProgram="" />
//     <Group Name="UP_HIDDEN"><Member Name="root" /></Group>
//   </Accounts>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace AccountStore
{
    internal static class Store
    {
        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("ACCOUNT_STORE");
                if (string.IsNullOrEmpty(path))
                    throw new InvalidOperationException("ACCOUNT_STORE names no account store file.");
                return path;
            }
        }

        internal static XDocument Load()
        {
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("Accounts"));
        }

        internal static void Write(XDocument doc)
        {
            doc.Save(FilePath);
        }

        internal static IEnumerable<XElement> All(XDocument doc, string kind)
        {
            return doc.Root.Elements(kind);
        }

        internal static XElement Find(XDocument doc, string kind, string name, bool ignoreCase = false)
        {
            StringComparison cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return All(doc, kind).FirstOrDefault(e => string.Equals((string)e.Attribute("Name"), name, cmp));
        }

        internal static string Attr(XElement e, string name)
        {
            return (string)e.Attribute(name);
        }
    }
}
