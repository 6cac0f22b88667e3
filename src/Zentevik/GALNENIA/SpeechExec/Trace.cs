/*
 * A static logging facade over one module logger, which the static constructor obtains together
 * with a one-time startup banner. Each logging method first checks that the logger exists and that
 * its level is enabled. It then calls innerLogStartupInfo, which writes the banner once per
 * process at Fatal level using the shared StartupTimeLogFlag, and finally writes its own entry.
 * The error methods fall back to Logger.LogError when the module logger is missing or has error
 * logging disabled. Methods with a C suffix get the calling member's name from CallerMemberName
 * and put it in front of the message.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

using System.Windows.Forms;
using System.Resources;
using System.Windows;

using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;
using System.Reflection;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;


namespace Zentevik.GALNENIA.SpeechExec
{
	/// <summary>
	/// Summary description for Trace.
	/// </summary>
	[ExcludeFromCodeCoverage]
	class Trace
	{
		// Members ILog
		private static Zentevik.GALNENIA.SpeechExec.Internal.Logging.ILog ModuleLogger = null;
        /// <summary>
        /// Stays empty if building the banner throws, and the banner call then logs an empty
        /// string.
        /// </summary>
        private static string m_sStartupInfo = "";

        static Trace()
		{
			// This call sits outside the try below. An exception here fails type initialization,
			// and every later use of Trace then throws TypeInitializationException.
			ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
            try
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // GetEntryAssembly can return null, for example when the process was started from
                // unmanaged code, so the assembly containing this code is used instead.
                entryAssembly = entryAssembly ?? Assembly.GetExecutingAssembly();


                if (entryAssembly != null)
                {
                    var entryAssemblyInfo = entryAssembly.GetName();
                    // Any exception from the version, OS name or DPI lookups is swallowed by the
                    // empty catch, and the banner stays empty. The DPI factor is multiplied by 100
                    // and truncated, so a factor of 1.25 prints 125%.
                    m_sStartupInfo = Environment.NewLine
                        + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine
                        + "Entry assembly: " + entryAssemblyInfo.Name + Environment.NewLine
                        + "File version  : " + entryAssemblyInfo.Version.ToString()
                        + string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName)
                        + GetSensitiveInformation()
                        + string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100))
                        + Environment.NewLine
                        + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }

            }
            catch { }
		}

        static string GetSensitiveInformation()
        {
            return Environment.NewLine + "Workstation   : " + Environment.MachineName
            + Environment.NewLine + "User name     : " + Environment.UserDomainName + "\\" + Environment.UserName;
        }

        /// <summary>
        /// Logs the message unchanged at Info level, writing the banner first if no earlier call
        /// has written it yet.
        /// </summary>
        internal static void Log(string message)
        {
            if ((ModuleLogger != null) && (ModuleLogger.IsInfoEnabled))
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

		/// <summary>
		/// The compiler fills functionName with the calling member's name, so a call from Run with
		/// "done" logs "Run - done".
		/// </summary>
		internal static void LogC(string message = "", [CallerMemberName] string functionName = "")
		{
			if ((ModuleLogger != null) && (ModuleLogger.IsInfoEnabled))
			{
				innerLogStartupInfo();
				innerLogInfo(functionName + " - " + message);
			}
		}

        internal static void LogCBegin([CallerMemberName] string functionName = "")
        {
            if ((ModuleLogger != null) && (ModuleLogger.IsInfoEnabled))
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - BEGIN");
            }
        }

        internal static void LogCEnd([CallerMemberName] string functionName = "")
        {
            if ((ModuleLogger != null) && (ModuleLogger.IsInfoEnabled))
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - END");
            }
        }

        /// <summary>
        /// Returns its argument unchanged, so it can wrap a return expression and log the value on
        /// the way out. Logging does not change what the caller receives.
        /// </summary>
        internal static T LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if ((ModuleLogger != null) && (ModuleLogger.IsInfoEnabled))
            {
                innerLogStartupInfo();
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
            return message;
        }

        /// <summary>
        /// Logs at Debug level, has no return value, and is gated by IsDebugEnabled rather than
        /// IsInfoEnabled.
        /// </summary>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if ((ModuleLogger != null) && (ModuleLogger.IsDebugEnabled))
            {
                innerLogStartupInfo();
                innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// Every logging method except LogWarning and PublishException calls this before writing,
        /// so the banner precedes their first entry.
        /// </summary>
        private static void innerLogStartupInfo()
        {
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
                return;
            // The flag is set before writing, and it is set even when ModuleLogger is null, in
            // which case the banner is never written.
            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;

            if (ModuleLogger != null)
                ModuleLogger.Fatal(m_sStartupInfo);
        }

        private static void innerLogInfo(string message)
        {
            if (ModuleLogger != null)
                ModuleLogger.Info(message);
        }

        private static void innerLogDebug(string message)
        {
            if (ModuleLogger != null)
                ModuleLogger.Debug(message);
        }

        /// <summary>
        /// Gated by a separate usage-log switch rather than by a level.
        /// </summary>
        internal static void LogUsage(string message)
		{
			if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
			{
				innerLogStartupInfo();
				ModuleLogger.UsageLog(message);
			}
		}

		internal static bool IsLogEnabled()
		{
			if (ModuleLogger == null || !ModuleLogger.IsInfoEnabled)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Never triggers the startup banner, and writes nothing when warnings are disabled; there
		/// is no fallback.
		/// </summary>
		internal static void LogWarning(string message)
		{
			if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
			{
				ModuleLogger.Warn(message);
			}
		}

        /// <summary>
        /// A null exception produces a placeholder message. The exception itself, possibly null, is
        /// passed on so that its details are logged when present.
        /// </summary>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            string errorMsg = exception?.Message ?? "<no error message provided>";
            LogErrorC(errorMsg, exception, functionName);
        }

        /// <summary>
        /// When the module logger is available, the function name and message go in one entry and
        /// the exception's full text follows in a second entry.
        /// </summary>
        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);
                if (exception != null)
                {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                // The fallback receives only the message, so the function name and the exception
                // details are lost on this path.
                Logger.LogError(message);
            }
        }

        internal static void LogError(string message, Exception exception = null)
		{
			if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
			{
				innerLogStartupInfo();
				ModuleLogger.Error(message);
				if (exception != null)
					ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
			}
			else
			{
				Logger.LogError(message);
			}
		}

		internal static bool IsLogErrorEnabled()
		{
			if (ModuleLogger == null || !ModuleLogger.IsErrorEnabled)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The fallback receives the whole exception, unlike the fallback in the message-based
		/// overloads.
		/// </summary>
		internal static void LogError(Exception ex)
		{
			if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
			{
				innerLogStartupInfo();
				ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
			}
			else
			{
				Logger.LogError(ex);
			}
		}

		/// <summary>
		/// If formatting fails, for example "{1}" with only one argument, the error goes to the
		/// console and the argument list is logged as empty. Errors from the debug write are
		/// swallowed.
		/// </summary>
		internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
				string argumentValues = "";
				try
				{
					// A null format becomes "", which yields an empty argument list instead of an
					// exception.
					argumentValues = string.Format(argumentFormat ?? "", args);
				}
				catch (Exception formatEx)
				{
					Console.WriteLine(formatEx.ToString());
				}
				try
				{
					ModuleLogger.Debug(ClassName + "." + functionName + "(" + argumentValues + ")");
				}
				catch
				{
				}
			}
		}

        /// <summary>
        /// The caller supplies the parameter text already formatted. ClassName defaults to "", so a
        /// call from Run with "x=1" logs ".Run(x=1)".
        /// </summary>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "")
        {
            {
                if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
                {
                    innerLogStartupInfo();
                    try
                    {
                        ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                    }
                    catch
                    {
                    }
                }
            }
        }

        internal static void LogEnter(string ClassName, string functionName)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
				ModuleLogger.Debug(ClassName + "." + functionName + "()");
			}
		}

		/// <summary>
		/// Produces the same "Class.Function(args)" shape as LogEnter. The outer try also swallows
		/// failures of the debug write.
		/// </summary>
		internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
				try
				{
					string argumentValues = "";
					try
					{
						argumentValues = string.Format(argumentFormat ?? "", args);
					}
					catch (Exception formatEx)
					{
						Console.WriteLine(formatEx.ToString());
					}
					ModuleLogger.Debug(ClassName + "." + functionName + "(" + argumentValues + ")");
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// With no arguments the format string is logged literally, so text containing braces such
		/// as "a{b}" does not throw a FormatException.
		/// </summary>
		internal static void LogDebug(string format, params object[] args)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
				if (args.Length == 0)
				{
					ModuleLogger.Debug(format);
				}
				else
				{
					ModuleLogger.Debug(string.Format(format, args));
				}
			}
		}

		internal static void LogDebug(Exception ex)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
				ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
			}
		}

		/// <summary>
		/// Hands the exception straight to ExceptionManager.Publish, with no level check and no
		/// startup banner.
		/// </summary>
		internal static void PublishException(Exception exception)
		{
			ExceptionManager.Publish(exception);
		}
	}
}
