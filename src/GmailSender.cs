/// <summary>
/// Sends a mail from a Gmail account to itself through Gmail's SMTP server.
/// </summary>
public class GmailSender
{
    const string smtpHost = "smtp.gmail.com";
    const int smtpPort = 587;

    string address;
    string password;

    public GmailSender(string address, string password)
    {
        this.address = address;
        this.password = password;
    }

    /// <summary>
    /// onDone is called once the message has been handed to the server.
    /// </summary>
    public void Send(string subject, string body, System.Action onDone)
    {
        SmtpRelay.Send(smtpHost, smtpPort, address, password, address, address, subject, body);
        if (onDone != null)
        {
            onDone();
        }
    }
}
