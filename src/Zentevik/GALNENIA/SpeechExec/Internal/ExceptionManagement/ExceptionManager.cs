/*
 * Turns an exception chain into one text block and publishes it to the global log. Publish goes
 * through Logger.LogError, which formats with ExceptionString, so a published error carries every
 * inner exception.
 */
using System;
using System.Text;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;

namespace Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement
{
    public static class ExceptionManager
    {
        /// <summary>
        /// Type, message and stack of the exception and of each inner one, outermost first.
        /// </summary>
        public static string ExceptionString(Exception exception)
        {
            var text = new StringBuilder();
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                // Only inner exceptions get the marker, so a chain of one exception prints no
                // marker line.
                if (current != exception)
                {
                    text.AppendLine("---> Inner exception:");
                }
                text.AppendLine(current.GetType().FullName + ": " + current.Message);
                // StackTrace is null for an exception that was never thrown, and AppendLine then
                // writes just an empty line.
                text.AppendLine(current.StackTrace);
            }
            return text.ToString();
        }

        public static void Publish(Exception exception)
        {
            Logger.LogError(exception);
        }
    }
}
