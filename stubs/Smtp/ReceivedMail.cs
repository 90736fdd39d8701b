// Stand-in for the feedback mail server (SMTP relay), written for runs and tests here: one message it
// received, read from its MIME text plainly (headers, multipart, base64 and quoted-printable, encoded words).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Smtp
{
    public sealed class ReceivedAttachment
    {
        public string Name { get; set; }
        public string ContentType { get; set; }
        public byte[] Data { get; set; }
    }

    public sealed class ReceivedMail
    {
        public string User { get; set; }
        public string From { get; set; }
        public string[] To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<ReceivedAttachment> Attachments { get; } = new List<ReceivedAttachment>();
        public string Raw { get; set; }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            text.Append("Mail received (user ").Append(User).Append(")\n");
            text.Append("From: ").Append(From).Append('\n');
            text.Append("To: ").Append(string.Join(", ", To)).Append('\n');
            text.Append("Subject: ").Append(Subject).Append('\n');
            text.Append("Body:\n").Append(Body).Append('\n');
            foreach (ReceivedAttachment attachment in Attachments)
            {
                text.Append("Attachment: ").Append(attachment.Name).Append(" (").Append(attachment.ContentType)
                    .Append(", ").Append(attachment.Data.Length).Append(" bytes)\n");
            }
            return text.ToString();
        }

        #region Parse

        // from and to are the envelope's (MAIL FROM, RCPT TO)
        public static ReceivedMail Parse(byte[] message, string user, string from, string[] to)
        {
            ReceivedMail mail = new ReceivedMail();
            mail.User = user;
            mail.From = from;
            mail.To = to;
            mail.Raw = Encoding.UTF8.GetString(message);

            Dictionary<string, string> headers = ReadPart(mail.Raw, out string body);
            mail.Subject = DecodeWords(Header(headers, "Subject"));
            mail.ReadEntity(headers, body);
            mail.Body = (mail.Body ?? string.Empty).Replace("\r\n", "\n");
            return mail;
        }

        private void ReadEntity(Dictionary<string, string> headers, string body)
        {
            string contentType = Header(headers, "Content-Type") ?? "text/plain";
            string mediaType = contentType.Split(';')[0].Trim().ToLowerInvariant();
            string boundary = Parameter(contentType, "boundary");

            if (mediaType.StartsWith("multipart/") && boundary != null)
            {
                string[] sections = body.Split("--" + boundary);
                // sections[0] is the preamble; the last starts with "--" (the closing delimiter)
                for (int i = 1; i < sections.Length && !sections[i].StartsWith("--"); i++)
                {
                    Dictionary<string, string> partHeaders = ReadPart(sections[i].TrimStart('\r', '\n').TrimEnd('\r', '\n') , out string partBody);
                    ReadEntity(partHeaders, partBody);
                }
                return;
            }

            byte[] data = Decode(Header(headers, "Content-Transfer-Encoding"), body);
            string disposition = Header(headers, "Content-Disposition") ?? string.Empty;
            string name = Parameter(disposition, "filename") ?? Parameter(contentType, "name");

            if (name != null || disposition.Trim().StartsWith("attachment", StringComparison.OrdinalIgnoreCase) || Body != null || !mediaType.StartsWith("text/"))
            {
                Attachments.Add(new ReceivedAttachment { Name = DecodeWords(name), ContentType = mediaType, Data = data });
            }
            else
            {
                Body = CharsetEncoding(Parameter(contentType, "charset")).GetString(data);
            }
        }

        // Headers (unfolded, names case-insensitive) and the body after the first blank line
        private static Dictionary<string, string> ReadPart(string text, out string body)
        {
            int end = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            string head = end < 0 ? text : text.Substring(0, end);
            body = end < 0 ? string.Empty : text.Substring(end + 4);

            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string unfolded = Regex.Replace(head, "\r\n[ \t]+", " ");
            foreach (string line in unfolded.Split("\r\n"))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            return headers;
        }

        private static string Header(Dictionary<string, string> headers, string name)
        {
            return headers.TryGetValue(name, out string value) ? value : null;
        }

        // A parameter of a header value: name=value or name="value"
        private static string Parameter(string value, string name)
        {
            Match match = Regex.Match(value, @";\s*" + name + @"\s*=\s*(""(?<v>[^""]*)""|(?<v>[^;\s]+))", RegexOptions.IgnoreCase);
            return match.Success ? match.Groups["v"].Value : null;
        }

        private static byte[] Decode(string transferEncoding, string body)
        {
            switch ((transferEncoding ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "base64":
                    return Convert.FromBase64String(Regex.Replace(body, @"\s", string.Empty));
                case "quoted-printable":
                    return QuotedPrintable(Regex.Replace(body, "=\r\n", string.Empty), false);
                default:
                    return Encoding.UTF8.GetBytes(body);
            }
        }

        private static byte[] QuotedPrintable(string text, bool underscoreIsSpace)
        {
            MemoryStream bytes = new MemoryStream();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '=' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
                {
                    bytes.WriteByte(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else if (text[i] == '_' && underscoreIsSpace)
                {
                    bytes.WriteByte((byte)' ');
                }
                else
                {
                    byte[] character = Encoding.UTF8.GetBytes(text[i].ToString());
                    bytes.Write(character, 0, character.Length);
                }
            }
            return bytes.ToArray();
        }

        // RFC 2047 encoded words (=?charset?B|Q?text?=), as .NET writes non-ASCII subjects and names
        private static string DecodeWords(string value)
        {
            if (value == null)
            {
                return null;
            }
            value = Regex.Replace(value, @"\?=\s+=\?", "?==?");
            return Regex.Replace(value, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=", match =>
            {
                string encoded = match.Groups[3].Value;
                byte[] data = match.Groups[2].Value.ToUpperInvariant() == "B"
                    ? Convert.FromBase64String(encoded)
                    : QuotedPrintable(encoded, true);
                return CharsetEncoding(match.Groups[1].Value).GetString(data);
            });
        }

        private static Encoding CharsetEncoding(string charset)
        {
            try
            {
                return charset == null ? Encoding.UTF8 : Encoding.GetEncoding(charset);
            }
            catch (ArgumentException)
            {
                return Encoding.UTF8;
            }
        }

        #endregion
    }
}
