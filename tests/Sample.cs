using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// A temporary copy of the sample data in stubs/ (SCADA_HOME, the tools in bin/ and the account
    /// store), with SCADA_HOME and ACCOUNT_STORE pointing at it for as long as the test runs.
    /// </summary>
    public sealed class Sample : IDisposable
    {
        public readonly string Folder, Home, Accounts, Root;

        /// <summary>The checkout the tests run from.</summary>
        public static string Repository
        {
            get
            {
                string folder = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(folder, "stubs", "scada_home")))
                    folder = Path.GetDirectoryName(folder);
                return folder;
            }
        }

        public Sample()
        {
            string stubs = Path.Combine(Repository, "stubs");
            Folder = Path.Combine(Path.GetTempPath(), "security-" + Guid.NewGuid().ToString("N"));
            Home = Path.Combine(Folder, "scada_home");
            Copy(Path.Combine(stubs, "scada_home"), Home);
            if (Directory.Exists(Path.Combine(stubs, "bin")))
                Copy(Path.Combine(stubs, "bin"), Path.Combine(Folder, "bin"));
            Accounts = Path.Combine(Folder, "accounts.xml");
            File.Copy(Path.Combine(stubs, "accounts.xml"), Accounts);
            Root = Path.Combine(Home, "root");
            Environment.SetEnvironmentVariable("SCADA_HOME", Home);
            Environment.SetEnvironmentVariable("ACCOUNT_STORE", Accounts);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Folder, "bin") + Path.PathSeparator + path);
        }

        static readonly string path = Environment.GetEnvironmentVariable("PATH");

        /// <summary>What the tool stand-ins in bin/ were started with, once the expected line is in.</summary>
        public string ToolsLog(string expected)
        {
            string log = Path.Combine(Home, "tools.log"), text = "";
            for (int i = 0; i < 100 && !text.Contains(expected); i++)
            {
                System.Threading.Thread.Sleep(50);
                text = File.Exists(log) ? File.ReadAllText(log) : "";
            }
            return text;
        }

        /// <summary>Puts the user in a group of the account store, made if missing, or takes him out.</summary>
        public void Member(string user, string group, bool member)
        {
            XDocument accounts = XDocument.Load(Accounts);
            XElement element = accounts.Root.Elements("Group").SingleOrDefault(g => (string)g.Attribute("Name") == group);
            if (element == null) accounts.Root.Add(element = new XElement("Group", new XAttribute("Name", group)));
            element.Elements("Member").Where(m => (string)m.Attribute("Name") == user).Remove();
            if (member) element.Add(new XElement("Member", new XAttribute("Name", user)));
            accounts.Save(Accounts);
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
