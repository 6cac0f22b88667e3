namespace Zentevik.GALNENIA.SpeechExec.Internal.Logging
{
    /// <summary>
    /// A named logger; the writing is handed on to log4net, configured in the program's App.config.
    /// </summary>
    public interface ILog
    {
        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsUsageLogEnabled { get; }

        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Fatal(string message);
        void UsageLog(string message);
    }
}
