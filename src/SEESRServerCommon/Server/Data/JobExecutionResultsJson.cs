/*
 * A plain data holder with one settable integer property, RealReturnValue.
 */
namespace SEESRServerCommon.Server.Data
{
    public class JobExecutionResultsJson
    {
        public int RealReturnValue { get; set; }
    }
}
