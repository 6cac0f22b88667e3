/*
 * Job outcome codes: 0 for success, 10 and 11 for kinds of failure.
 */
namespace SEESpKitSRJobExecutor
{
    public enum ExecutionResult
    {
        SUCCESS = 0, 
        FAILED = 10,
        IMPLICIT_DISPOSED = 11
    }
}
