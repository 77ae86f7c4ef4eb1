using System.Reflection;

namespace Brimeto.AuthAPI
{
    public class UserStatus
    {
        public static UserStatus Status { get; } = new UserStatus();

        /// <summary>
        /// The lease manager of the app, whose lease lies beside the assembly.
        /// </summary>
        public LeaseManager LeaseManagerFromAssembly(string appName, Assembly assembly, string publicKeyJwk, bool trialAllowed)
        {
            return new LeaseManager(appName, assembly, publicKeyJwk, trialAllowed);
        }
    }
}
