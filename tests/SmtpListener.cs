/*
 * Accepts SMTP clients one at a time on a loopback port the system picks, using a background
 * thread started by the constructor. For each connection it answers with fixed status replies and
 * gathers the MAIL and RCPT lines, followed by the data lines, into one string that is added to
 * Messages under a lock. Dispose stops the listener, so the blocked accept throws and the thread
 * ends without a sound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Security.Tests
{
    /// <summary>
    /// A mail server on 127.0.0.1 that takes the messages sent to it, for as long as a test runs:
    /// each message is kept as its envelope (MAIL and RCPT lines) and its data.
    /// </summary>
    public sealed class SmtpListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, which is read back through Port.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// The server thread adds under lock(Messages), so a reader on another thread needs the
        /// same lock.
        /// </summary>
        public readonly List<string> Messages = new List<string>();

        public SmtpListener()
        {
            listener.Start();
            // The thread is background, so a listener that is never disposed does not keep the
            // test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    using (var reader = new StreamReader(stream, Encoding.ASCII))
                    using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                    {
                        // One builder per connection, so the envelope lines come before the data
                        // lines in the stored text.
                        var message = new StringBuilder();
                        writer.WriteLine("220 localhost");
                        for (string line; (line = reader.ReadLine()) != null;)
                        {
                            // The upper-cased copy is only for matching; the original line is what
                            // gets stored, so addresses keep their case.
                            string command = line.ToUpperInvariant();
                            if (command.StartsWith("DATA"))
                            {
                                writer.WriteLine("354 go on");
                                // A line holding only a dot ends the data; a closed connection
                                // ends it too.
                                for (string data; (data = reader.ReadLine()) != null && data != ".";)
                                    message.AppendLine(data);
                                lock (Messages) Messages.Add(message.ToString());
                                writer.WriteLine("250 taken");
                            }
                            else if (command.StartsWith("QUIT"))
                            {
                                writer.WriteLine("221 bye");
                                // The using blocks then close this connection, and the outer loop
                                // waits for the next client.
                                break;
                            }
                            else
                            {
                                if (command.StartsWith("MAIL") || command.StartsWith("RCPT"))
                                    message.AppendLine(line);
                                // Every other command, such as HELO, gets a plain 250.
                                writer.WriteLine("250 ok");
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        public void Dispose() { listener.Stop(); }
    }
}
