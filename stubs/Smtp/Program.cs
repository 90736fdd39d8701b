// Stand-in for the feedback mail server (SMTP relay), written for runs and tests here: the console program.
// Usage: Smtp [PORT [CERTIFICATE_PEM]]  (else SMTP_PORT and SMTP_CERT_FILE, else 2525 and smtp-cert.pem).
// Prints each message received until Ctrl+C or SIGTERM. A .NET client trusts it with SSL_CERT_FILE=<the PEM>.
using System;
using System.Threading;

namespace Smtp
{
    internal static class Program
    {
        public static int Main(string[] args)
        {
            int port = int.Parse(Setting(args, 0, "SMTP_PORT", "2525"));
            string certificatePemPath = Setting(args, 1, "SMTP_CERT_FILE", "smtp-cert.pem");

            SmtpReplacement server;
            try
            {
                server = SmtpReplacement.Start(port, certificatePemPath);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("SMTP replacement could not start on 127.0.0.1:" + port + ": " + e.Message);
                return 1;
            }

            using (server)
            {
                server.Received += mail => Console.Write(mail.ToString());
                Console.WriteLine("SMTP replacement listening on 127.0.0.1:" + server.Port + " (STARTTLS), certificate " + server.CertificatePemPath);

                ManualResetEventSlim stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
                stop.Wait();
            }
            return 0;
        }

        private static string Setting(string[] args, int index, string variable, string fallback)
        {
            if (args.Length > index)
            {
                return args[index];
            }
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
