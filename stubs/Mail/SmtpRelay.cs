// Stand-in for an SMTP mail server: records each message handed to it; nothing is sent.
using System.Collections.Generic;

public static class SmtpRelay
{
    public class Message
    {
        public string host;
        public int port;
        public string userName;
        public string from;
        public string to;
        public string subject;
        public string body;
    }

    /// <summary>Every message handed over, in order (the password is not kept).</summary>
    public static List<Message> sent = new List<Message>();

    public static void Send(string host, int port, string userName, string password, string from, string to, string subject, string body)
    {
        sent.Add(new Message { host = host, port = port, userName = userName, from = from, to = to, subject = subject, body = body });
    }
}
