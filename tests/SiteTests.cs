/*
 * These tests run the password-reset site by starting serve.sh on a free loopback port for each
 * test and talking to it over HTTP. Site waits until the expired page answers, turns off redirect
 * following and stops the server with SIGTERM on dispose. Reply captures the status, the Location
 * header and the body. Link builds a reset link with the email hashed and the token supplied by
 * the test. Form rebuilds the fields the reset page would post. The tests check the redirects and
 * read the password back from the Sample account store after each post.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Password_Reset;
using Xunit;

namespace Security.Tests
{
    /// <summary>The password-reset site over HTTP on 127.0.0.1, served as the README serves it.</summary>
    public class SiteTests
    {
        sealed class Site : IDisposable
        {
            readonly Process server;
            public readonly string Url;

            public Site()
            {
                // Binding to port 0 lets the system pick a free port. The listener is stopped so
                // that the server can bind that port.
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                int port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                Url = "http://127.0.0.1:" + port + "/";
                string script = Path.Combine(Sample.Repository, "PasswordReset", "serve.sh");
                server = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\" " + port) { UseShellExecute = false });
                // The site is polled up to 120 times at 500 ms, about a minute, before giving up.
                for (int i = 0; i < 120; i++)
                {
                    // Refused connections and error statuses raise WebException, which is ignored
                    // so the loop retries.
                    try { if (Get("expired.aspx").Status == HttpStatusCode.OK) return; }
                    catch (WebException) { }
                    System.Threading.Thread.Sleep(500);
                }
                throw new TimeoutException("The site did not start.");
            }

            public Reply Get(string path)
            {
                var request = (HttpWebRequest)WebRequest.Create(Url + path);
                // Redirects are not followed, so tests can read where a link sends the browser
                // from Location.
                request.AllowAutoRedirect = false;
                return new Reply((HttpWebResponse)request.GetResponse());
            }

            public string Post(string path, string form)
            {
                var request = (HttpWebRequest)WebRequest.Create(Url + path);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // ASCII is enough because Form has already percent-escaped every value.
                byte[] body = Encoding.ASCII.GetBytes(form);
                using (Stream stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
                return new Reply((HttpWebResponse)request.GetResponse()).Body;
            }

            public void Dispose()
            {
                // kill sends SIGTERM to the script's process, and the test then waits up to ten
                // seconds for it to exit.
                Process.Start("kill", "-TERM " + server.Id).WaitForExit();
                server.WaitForExit(10000);
            }
        }

        sealed class Reply
        {
            public readonly HttpStatusCode Status;
            public readonly string Location, Body;

            public Reply(HttpWebResponse response)
            {
                // The response is disposed only after its body has been read.
                using (response)
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    Status = response.StatusCode;
                    Location = response.Headers["Location"];
                    Body = reader.ReadToEnd();
                }
            }
        }

        static string Link(string user, string email, string token)
        {
            // The email is hashed with Encryption.HashPassword, and each value is escaped for the
            // query string.
            return "default.aspx?user=" + Uri.EscapeDataString(user) + "&email=" + Uri.EscapeDataString(Encryption.HashPassword(email)) + "&token=" + Uri.EscapeDataString(token);
        }

        /// <summary>The reset form's fields as a browser posts them, with the two passwords.</summary>
        static string Form(string page, string password, string confirm)
        {
            // Hidden and text inputs are collected, with each value HTML-decoded and then
            // percent-escaped.
            var fields = Regex.Matches(page, "<input type=\"(?:hidden|text)\"[^>]*>").Cast<Match>()
                .Select(m => new { Name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value, Value = Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value })
                .Select(f => f.Name + "=" + Uri.EscapeDataString(WebUtility.HtmlDecode(f.Value)));
            // The two password fields are appended last, under the names the page posts.
            return string.Join("&", fields) + "&passwordTextbox=" + Uri.EscapeDataString(password) + "&confirmPasswordTextbox=" + Uri.EscapeDataString(confirm);
        }

        static string Password(Sample sample, string user)
        {
            // The Password attribute of the user in accounts.xml is read as stored.
            return (string)XDocument.Load(sample.Accounts).Root.Elements("User").Single(u => (string)u.Attribute("Name") == user).Attribute("Password");
        }

        [Fact]
        public void ResetLinkLeadsToTheFormThatChangesThePassword()
        {
            using (var sample = new Sample())
            using (var site = new Site())
            {
                // A valid link redirects to the reset page for that user and carries only the user
                // name.
                Assert.Equal("/reset.aspx?user=bob", site.Get(Link("bob", "bob@example.org", Encryption.EncryptDateTime())).Location);
                string page = site.Get("reset.aspx?user=bob").Body;
                Assert.Matches("value=\"bob\" readonly", page);
                Assert.Contains("action=\"password_reset.aspx\"", page);

                // Mismatched passwords are refused, and the stored password stays bob-pass.
                Assert.Contains("do not match", site.Post("password_reset.aspx", Form(page, "N3w-pass", "other")));
                Assert.Equal("bob-pass", Password(sample, "bob"));

                Assert.Contains("The password of bob has been changed.", site.Post("password_reset.aspx", Form(page, "N3w-pass", "N3w-pass")));
                Assert.Equal("N3w-pass", Password(sample, "bob"));
            }
        }

        [Fact]
        public void ExpiredOrForeignLinksAreTurnedAway()
        {
            using (new Sample())
            using (var site = new Site())
            {
                // The token encrypts a time one minute in the past, in the format dd/MM/yyyy
                // HH:mm:ss, so the link has expired.
                string past = Encryption.EncryptData(DateTime.Now.AddMinutes(-1).ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.CurrentCulture));
                Assert.Equal("/expired.aspx", site.Get(Link("bob", "bob@example.org", past)).Location);
                // Another user's email and an unknown user both redirect to the error page.
                Assert.Equal("/error.aspx", site.Get(Link("bob", "alice@example.org", Encryption.EncryptDateTime())).Location);
                Assert.Equal("/error.aspx", site.Get(Link("nobody", "bob@example.org", Encryption.EncryptDateTime())).Location);
                Assert.Contains("This link has expired", site.Get("expired.aspx").Body);
            }
        }
    }
}
