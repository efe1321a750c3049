// Stand-in for the Firebase core SDK's FirebaseApp (Firebase), written for this project from its callers.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public class FirebaseApp
    {
        // Nothing to fix on this machine: the stand-ins are always available.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
