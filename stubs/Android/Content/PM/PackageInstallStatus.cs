// Stand-in for Mono.Android's Android.Content.PM.PackageInstallStatus (the installer's result codes).
namespace Android.Content.PM
{
    public enum PackageInstallStatus
    {
        PendingUserAction = -1,
        Success = 0,
        Failure = 1,
        FailureBlocked = 2,
        FailureAborted = 3,
        FailureInvalid = 4,
        FailureConflict = 5,
        FailureStorage = 6,
        FailureIncompatible = 7,
    }
}
