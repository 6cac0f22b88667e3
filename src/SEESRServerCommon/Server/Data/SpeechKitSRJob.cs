/*
 * Two plain data classes. SpeechKitSRJobParams holds the settings for one speech recognition job:
 * source and original file paths, audio length, service connection values, profile, language,
 * topic, an encryption flag and a document token. SpeechKitSRJob pairs one such settings object
 * with a separate file path string. Only the wait time has logic behind it: it has a default and a
 * lower bound.
 */
using Newtonsoft.Json;
using SEESpKitSRJobExecutor.Conversion.SECode;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SEESRServerCommon.Server.Data
{
    public class SpeechKitSRJobParams 
    {
        public string JobID { get; set; }

        public string OriginalDictationFullFileSpec { get; set; }
        public string SourceDictationFullFileSpec { get; set; }
        public int AudioLengthInSeconds { get; set; }
        public string SpeechKitServiceUrl { get; set; }
        public string SpeechKitOrganizationToken { get; set; }
        public string SpeechKitProfileName { get; set; }
        public string SpeechKitLanguage { get; set; }
        public string SpeechKitTopic { get; set; }

        public bool IsEncrypted { get; set; }

        /// <summary>
        /// Starts at 10000 ms, and that value stands until code in this assembly assigns through
        /// the internal setter.
        /// </summary>
        private long m_waitMillisecondsAfterSessionCloseBeforeClosingWindow = 10000; // 10 sec
        public long WaitMillisecondsAfterSessionCloseBeforeClosingWindow
        {
            get
            {
                return m_waitMillisecondsAfterSessionCloseBeforeClosingWindow;
            }
            internal set
            {
                // Values below 1 are raised to 1, so zero or a negative value gives 1 ms. Outside
                // this assembly the property is read-only.
                m_waitMillisecondsAfterSessionCloseBeforeClosingWindow = Math.Max(1, value);
            }
        }

        public string DocumentToken { get; set; }
    }

	public class SpeechKitSRJob
	{
		/// <summary>
		/// Holds the settings object, while JsonFilePath holds a separate path string.
		/// </summary>
		public SpeechKitSRJobParams JsonObject { get; set; }
		public string JsonFilePath { get; set; }
	}
}
