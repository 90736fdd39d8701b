// Stand-in for the feedback mail server (SMTP relay), written for runs and tests here: one message it
// received, its MIME text read by MimeKit.
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Smtp
{
    public sealed class ReceivedMail
    {
        // from and to are the envelope's (MAIL FROM, RCPT TO)
        public ReceivedMail(byte[] message, string user, string from, string[] to)
        {
            User = user;
            From = from;
            To = to;
            Message = MimeMessage.Load(new MemoryStream(message));
        }

        public string User { get; }
        public string From { get; }
        public string[] To { get; }
        public MimeMessage Message { get; }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            text.Append("Mail received (user ").Append(User).Append(")\n");
            text.Append("From: ").Append(From).Append('\n');
            text.Append("To: ").Append(string.Join(", ", To)).Append('\n');
            text.Append("Subject: ").Append(Message.Subject).Append('\n');
            text.Append("Body:\n").Append(Message.TextBody).Append('\n');
            foreach (MimePart attachment in Message.Attachments.OfType<MimePart>())
            {
                text.Append("Attachment: ").Append(attachment.FileName).Append(" (").Append(attachment.ContentType.MimeType).Append(")\n");
            }
            return text.ToString();
        }
    }
}
