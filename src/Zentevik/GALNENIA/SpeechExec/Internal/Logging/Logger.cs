using System;
using log4net;
using log4net.Config;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;

namespace Zentevik.GALNENIA.SpeechExec.Internal.Logging
{
    /// <summary>
    /// Hands out the named loggers. log4net reads its appenders from the "log4net" section of the
    /// program's configuration file once, before the first logger is handed out.
    /// </summary>
    public static class Logger
    {
        private static readonly log4net.ILog m_globalLogger;

        static Logger()
        {
            XmlConfigurator.Configure();
            m_globalLogger = LogManager.GetLogger(typeof(Logger));
        }

        public static ILog GetLogger(string name)
        {
            return new Log4NetLog(LogManager.GetLogger(typeof(Logger).Assembly, name));
        }

        public static void LogError(string message)
        {
            m_globalLogger.Error(message);
        }

        public static void LogError(Exception exception)
        {
            m_globalLogger.Error(ExceptionManager.ExceptionString(exception));
        }

        /// <summary>
        /// Usage entries go to the same log, at info level, marked as usage.
        /// </summary>
        private class Log4NetLog : ILog
        {
            private readonly log4net.ILog m_log;

            internal Log4NetLog(log4net.ILog log)
            {
                m_log = log;
            }

            public bool IsDebugEnabled => m_log.IsDebugEnabled;
            public bool IsInfoEnabled => m_log.IsInfoEnabled;
            public bool IsWarnEnabled => m_log.IsWarnEnabled;
            public bool IsErrorEnabled => m_log.IsErrorEnabled;
            public bool IsUsageLogEnabled => m_log.IsInfoEnabled;

            public void Debug(string message) => m_log.Debug(message);
            public void Info(string message) => m_log.Info(message);
            public void Warn(string message) => m_log.Warn(message);
            public void Error(string message) => m_log.Error(message);
            public void Fatal(string message) => m_log.Fatal(message);
            public void UsageLog(string message) => m_log.Info("USAGE " + message);
        }
    }
}
