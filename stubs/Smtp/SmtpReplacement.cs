// Stand-in for the feedback mail server (SMTP relay), written for runs and tests here: an SMTP server on
// 127.0.0.1 that offers STARTTLS with a self-signed certificate it makes (and writes as PEM), accepts AUTH
// for any user once TLS is up, and keeps each message it receives.
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.ComponentModel;
using SmtpServer.Mail;
using SmtpServer.Net;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace Smtp
{
    public sealed class SmtpReplacement : IDisposable
    {
        private readonly List<ReceivedMail> _messages = new List<ReceivedMail>();
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private Task _serverTask;

        // Raised (on a server thread) for each message received, after it is kept
        public event Action<ReceivedMail> Received;

        public int Port { get; private set; }
        public X509Certificate2 Certificate { get; private set; }
        public string CertificatePemPath { get; private set; }

        // A copy of the messages received so far, oldest first
        public IReadOnlyList<ReceivedMail> Messages
        {
            get
            {
                lock (_messages)
                {
                    return _messages.ToArray();
                }
            }
        }

        private SmtpReplacement()
        {
        }

        #region Start / Stop

        // Listens on 127.0.0.1:port (0 = any free port, see Port) once it returns; writes the certificate
        // as PEM to certificatePemPath (if not null). Messages arriving before Received is subscribed are
        // only kept in Messages.
        public static SmtpReplacement Start(int port, string certificatePemPath)
        {
            SmtpReplacement replacement = new SmtpReplacement();
            replacement.Certificate = CreateCertificate();
            if (certificatePemPath != null)
            {
                replacement.CertificatePemPath = Path.GetFullPath(certificatePemPath);
                File.WriteAllText(replacement.CertificatePemPath, replacement.Certificate.ExportCertificatePem() + "\n");
            }
            replacement.Listen(port);
            return replacement;
        }

        public void Stop()
        {
            if (_cancellation.IsCancellationRequested)
            {
                return;
            }
            _cancellation.Cancel();
            try
            {
                _serverTask.Wait(TimeSpan.FromSeconds(5));
            }
            catch (AggregateException)
            {
                // Cancelled: the server has stopped
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Listen(int port)
        {
            ISmtpServerOptions options = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(endpoint => endpoint
                    .Endpoint(new IPEndPoint(IPAddress.Loopback, port))
                    .Certificate(Certificate)
                    .AuthenticationRequired(true))
                .Build();

            // Learn the bound port, and return only once the server listens
            TaskCompletionSource<int> started = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
            EndpointListenerFactory listenerFactory = new EndpointListenerFactory();
            listenerFactory.EndpointStarted += (sender, e) => started.TrySetResult(((IPEndPoint)e.LocalEndPoint).Port);

            ServiceProvider services = new ServiceProvider();
            services.Add(listenerFactory);
            services.Add(new DelegatingUserAuthenticator((user, password) => true));
            services.Add(new Store(this));

            _serverTask = new SmtpServer.SmtpServer(options, services).StartAsync(_cancellation.Token);
            _serverTask.ContinueWith(task => started.TrySetException(task.Exception?.InnerException ?? new IOException("SMTP server stopped")));

            try
            {
                Port = started.Task.WaitAsync(TimeSpan.FromSeconds(10)).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                _cancellation.Cancel();
                throw;
            }
        }

        #endregion

        #region Certificate

        // Self-signed server certificate for localhost and 127.0.0.1
        private static X509Certificate2 CreateCertificate()
        {
            using (ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                CertificateRequest request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256);

                SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
                names.AddDnsName("localhost");
                names.AddIpAddress(IPAddress.Loopback);
                request.CertificateExtensions.Add(names.Build());
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));

                DateTimeOffset now = DateTimeOffset.UtcNow;
                return request.CreateSelfSigned(now.AddDays(-1), now.AddYears(1));
            }
        }

        #endregion

        #region Store

        private void Keep(ReceivedMail mail)
        {
            lock (_messages)
            {
                _messages.Add(mail);
            }
            Received?.Invoke(mail);
        }

        private sealed class Store : MessageStore
        {
            private readonly SmtpReplacement _replacement;

            public Store(SmtpReplacement replacement)
            {
                _replacement = replacement;
            }

            public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                ReceivedMail mail = new ReceivedMail(
                    buffer.ToArray(),
                    context.Authentication.User,
                    transaction.From.AsAddress(),
                    transaction.To.Select(to => to.AsAddress()).ToArray());
                _replacement.Keep(mail);
                return Task.FromResult(SmtpResponse.Ok);
            }
        }

        #endregion
    }
}
