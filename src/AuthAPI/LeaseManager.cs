using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Brimeto.AuthAPI
{
    /// <summary>
    /// Checks the app's stored lease, the file "appName.lease" beside its assembly: a JWT signed
    /// with RS256, whose claims are "app", "exp" (Unix seconds) and "trial".
    /// </summary>
    public class LeaseManager
    {
        private readonly string appName;
        private readonly string leasePath;
        private readonly string publicKeyJwk;
        private readonly bool trialAllowed;

        public LeaseManager(string appName, Assembly assembly, string publicKeyJwk, bool trialAllowed)
        {
            this.appName = appName;
            this.publicKeyJwk = publicKeyJwk;
            this.trialAllowed = trialAllowed;
            leasePath = Path.Combine(Path.GetDirectoryName(assembly.Location), appName + ".lease");
        }

        public ApplicationGUIStatus Status { get; private set; } = ApplicationGUIStatus.Checking;

        public ApplicationGUIStatus Check()
        {
            Status = ReadLease();
            return Status;
        }

        /// <summary>
        /// Licensed, or Trial, only for a lease that the key signed, for this app and unexpired;
        /// anything else, a missing file or an unreadable key included, is Unlicensed.
        /// </summary>
        private ApplicationGUIStatus ReadLease()
        {
            try
            {
                string[] parts = File.ReadAllText(leasePath).Trim().Split('.');
                using JsonDocument key = JsonDocument.Parse(publicKeyJwk);
                using RSA rsa = RSA.Create(new RSAParameters
                {
                    Modulus = FromBase64Url(key.RootElement.GetProperty("n").GetString()),
                    Exponent = FromBase64Url(key.RootElement.GetProperty("e").GetString()),
                });
                if (!rsa.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), FromBase64Url(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                    return ApplicationGUIStatus.Unlicensed;

                using JsonDocument lease = JsonDocument.Parse(FromBase64Url(parts[1]));
                JsonElement claims = lease.RootElement;
                if (claims.GetProperty("app").GetString() != appName
                    || DateTimeOffset.FromUnixTimeSeconds(claims.GetProperty("exp").GetInt64()) <= DateTimeOffset.UtcNow)
                    return ApplicationGUIStatus.Unlicensed;

                if (claims.TryGetProperty("trial", out JsonElement trial) && trial.GetBoolean())
                    return trialAllowed ? ApplicationGUIStatus.Trial : ApplicationGUIStatus.Unlicensed;
                return ApplicationGUIStatus.Licensed;
            }
            catch (Exception)
            {
                return ApplicationGUIStatus.Unlicensed;
            }
        }

        private static byte[] FromBase64Url(string text)
        {
            string base64 = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }
    }
}
