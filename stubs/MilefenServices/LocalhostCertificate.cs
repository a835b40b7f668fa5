// A stand-in for the Milefen backend services: the self-signed HTTPS certificate of localhost that it serves with.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MilefenServices
{
    /// <summary>
    /// Makes the certificate on first start, keeps it in the user's profile, and puts it in the current
    /// user's Root store so that the proxies on this machine trust it with no manual step.
    /// </summary>
    public static class LocalhostCertificate
    {
        private const string Subject = "CN=localhost, O=Milefen services stand-in";

        private static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
            "MilefenServices", "localhost.pfx");

        public static X509Certificate2 GetOrCreate()
        {
            X509Certificate2 certificate = File.Exists(FilePath)
                ? X509CertificateLoader.LoadPkcs12FromFile(FilePath, null)
                : Create();
            Trust(certificate);
            return certificate;
        }

        private static X509Certificate2 Create()
        {
            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest(Subject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(
                X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(
                new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));

            using X509Certificate2 created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
            byte[] pfx = created.Export(X509ContentType.Pfx);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllBytes(FilePath, pfx);
            return X509CertificateLoader.LoadPkcs12(pfx, null);
        }

        /// <summary>
        /// Certificates that share a subject break chain building: an older one of this stand-in leaves the store.
        /// </summary>
        private static void Trust(X509Certificate2 certificate)
        {
            using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            bool trusted = false;
            foreach (X509Certificate2 stored in store.Certificates)
            {
                if (stored.Thumbprint == certificate.Thumbprint)
                {
                    trusted = true;
                }
                else if (stored.Subject == certificate.Subject)
                {
                    store.Remove(stored);
                }
            }

            if (!trusted)
            {
                store.Add(X509CertificateLoader.LoadCertificate(certificate.RawData));
            }
        }
    }
}
