/*
 * Runs a loopback SMTP server on a background thread that serves one connection at a time, answers
 * commands line by line and stores finished messages in a list that test code reads under a lock.
 * The constructor starts the listener before the thread, so Port is valid as soon as construction
 * returns. Dispose stops the listener and closes the active client to unblock the thread.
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
    /// A small SMTP server on 127.0.0.1 (a free port) that speaks just enough SMTP for
    /// System.Net.Mail (220/250/354/221) and keeps each mail it is given. It refuses any recipient
    /// whose address contains "refused" with 550.
    /// </summary>
    public sealed class SmtpSink : IDisposable
    {
        public sealed class Mail
        {
            public string From;
            public readonly List<string> To = new List<string>();
            public string Data;
        }

        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<Mail> mails = new List<Mail>();
        private readonly Thread thread;
        /// <summary>
        /// Holds the connection being served so that Dispose, running on another thread, can close
        /// it; it is not cleared after a client leaves.
        /// </summary>
        private TcpClient current;

        public SmtpSink()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>
        /// Copies under the lock, so callers can enumerate the result while Serve is still adding
        /// mails.
        /// </summary>
        public List<Mail> Mails { get { lock (mails) return new List<Mail>(mails); } }

        private void Serve()
        {
            try
            {
                while (true)
                    using (TcpClient client = current = listener.AcceptTcpClient())
                    {
                        client.ReceiveTimeout = 10000;   // a client that leaves without QUIT does not hold the thread
                        Talk(client.GetStream());
                    }
            }
            catch (Exception) { }   // the listener was stopped
        }

        private void Talk(Stream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            writer.WriteLine("220 localhost SMTP sink");
            var mail = new Mail();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Matches on the first four characters, ignoring case, so "mail FROM:<a@b>" gives
                // "MAIL"; shorter lines are compared whole.
                string verb = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
                if (verb == "QUIT") { writer.WriteLine("221 bye"); return; }
                if (verb == "MAIL") mail.From = Address(line);
                else if (verb == "RCPT")
                {
                    // Searches the whole line, so "RCPT TO:<Refused@x>" gets 550 and is not
                    // recorded; continue skips the 250 reply.
                    if (line.IndexOf("refused", StringComparison.OrdinalIgnoreCase) >= 0) { writer.WriteLine("550 mailbox unavailable"); continue; }
                    mail.To.Add(Address(line));
                }
                else if (verb == "DATA")
                {
                    writer.WriteLine("354 end with .");
                    var data = new StringBuilder();
                    // Stops at a line that is exactly "."; AppendLine rejoins the lines with
                    // Environment.NewLine.
                    while ((line = reader.ReadLine()) != null && line != ".")
                        data.AppendLine(line);
                    mail.Data = data.ToString();
                    lock (mails) mails.Add(mail);
                    // Starting a fresh Mail lets one connection deliver several messages.
                    mail = new Mail();
                }
                else if (verb == "RSET") mail = new Mail();
                // Every other command, including HELO, EHLO and unknown verbs, gets 250.
                writer.WriteLine("250 ok");
            }
        }

        private static string Address(string line)
        {
            int open = line.IndexOf('<'), close = line.LastIndexOf('>');
            // "MAIL FROM:<a@b>" gives "a@b"; "RCPT TO: x@y" has no brackets, so the text after the
            // first colon is used, giving "x@y".
            return open >= 0 && close > open ? line.Substring(open + 1, close - open - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
        }

        public void Dispose()
        {
            listener.Stop();
            TcpClient client = current;
            if (client != null)
                client.Close();
            thread.Join(5000);
        }
    }
}
