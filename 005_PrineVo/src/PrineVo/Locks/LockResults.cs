/*
 * Result codes for acquiring and releasing a lock, with every member pinned to an explicit integer
 * value.
 */
namespace PrineVo.Locks
{
    internal enum AcquireLockResult
    {
        Immediately = 0,
        AfterRelease = 1,
        FailedDueToTimeout = -1,
        AcquisitionCancelled = -2,
        FailedDueToDeadlock = -3,
        ParameterValidationOrOtherError = -999
    }

    internal enum ReleaseLockResult
    {
        ReleasedSuccessfully = 0,
        ParameterValidationOrOtherError = -999
    }
}
