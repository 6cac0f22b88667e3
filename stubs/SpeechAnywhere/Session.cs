// Stand-in for the SpeechAnywhere .NET SDK, the client of a recognition service that can't be had
// here. Only the members that SEESpKitSRJobExecutor calls are here. Recognition of the file given
// to SetInputFileForRecording is handed on to Debian's pocketsphinx (pocketsphinx_continuous, with
// the model that Debian's pocketsphinx packages install per language). There is no partner-id or
// licence check.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using NuanceSpeechAnywhereDotNetSdkCore;
using Nuance.SpeechAnywhere.Internal;
using Nuance.SpeechAnywhere.WindowsForms;

namespace NuanceSpeechAnywhereDotNetSdkCore
{
    public enum DotNetErrorReason
    {
        SpeechKit_Base_code,
        AudioError,
        AudioError_RecordingDeviceInUse,
        AudioError_PlaybackDeviceInUse,
        AudioError_NotSupportedByAudioDevice,
        AudioError_NoAudioDeviceAvailable,
        AudioError_FailureActionStopped,
        AudioError_DeviceInvalidated,
        Aborted,
        InvalidSslCertificate,
        DnsLookupFailed,
        RequestNotSupported,
        ErrorEvent_LanguageNotSupported,
        ErrorEvent_ErrorAbortingProcessing,
        ErrorEvent_ErrorSettingFocus,
        ErrorEvent_ErrorSettingTextSurrounding,
        ErrorEvent_InternalServiceError,
        ErrorEvent_OutOfResources,
        ErrorEvent_InvalidConfig,
        ErrorEvent_Unknown,
        SyncResponse_NoVuiFormOpen,
        SyncResponse_InvalidBase64String,
        SyncResponse_UserIdIsEmpty,
        SyncResponse_InvalidConnectionInfo,
        SyncResponse_InvalidSessionId,
        SyncResponse_ApplicationNameIsEmpty,
        SyncResponse_VersionNotSupported,
        SyncResponse_ErrorOpenSession,
        SyncResponse_InvalidOnPremiseMode,
        SyncResponse_InvalidPartnerGuid,
        SyncResponse_InvalidLicenseGuid,
        SyncResponse_UserNotLicensed,
        SyncResponse_LicenseExpired,
        CantTurnMicOn_AudioOnly_Backgrounded,
        CantTurnMicOnOff_AudioOnly_Unresponsive,
        SyncResponse_Unknown,
        PlayerError,
        RecorderError
    }
}

namespace Nuance.SpeechAnywhere
{
    public enum DocumentMode
    {
        PingPong
    }

    public interface ISession
    {
        event Action RecordingStarted;
        event Action RecordingStopped;
        string ServiceURL { get; set; }
        void Open(string userId, string organizationToken, string partnerGuid, string applicationName);
        void StartRecording();
        void StopRecording();
        void TurnOffMicrophone();
        void Close();
    }

    public static class Session
    {
        public static ISession SharedSession => SessionInternal.Instance;
    }
}

namespace Nuance.SpeechAnywhere.Internal
{
    public delegate void ShowErrorMessageHandler(DotNetErrorReason reason, string message, string title, string htmlMessage);

    public class GlobalGuiControl
    {
        public event ShowErrorMessageHandler OnShowErrorMessage;

        internal void ShowErrorMessage(DotNetErrorReason reason, string message)
        {
            OnShowErrorMessage?.Invoke(reason, message, "Speech recognition", message);
        }
    }

    /// <summary>
    /// The shared session; Session.SharedSession is this same object.
    /// </summary>
    public class SessionInternal : ISession
    {
        private const string ModelFolder = "/usr/share/pocketsphinx/model";

        private bool m_isOpen;
        private string m_inputFile;
        private Process m_recognizer;
        private volatile bool m_stopRequested;

        public static SessionInternal Instance { get; } = new SessionInternal();

        public event Action RecordingStarted;
        public event Action RecordingStopped;

        public string ServiceURL { get; set; }
        public bool IntegratorButtonHandling { get; set; }
        public GlobalGuiControl GlobalGuiControl { get; } = new GlobalGuiControl();

        internal VuiController OpenController { get; set; }

        /// <summary>
        /// The stand-in has one document mode, ping-pong.
        /// </summary>
        public void SetDocumentMode(DocumentMode mode)
        {
        }

        /// <summary>
        /// The stand-in records from the input file alone, so no property changes what it does.
        /// </summary>
        public void SetProperty(string name, string value)
        {
        }

        public void SetInputFileForRecording(string fileName)
        {
            m_inputFile = fileName;
        }

        /// <summary>
        /// Throws UriFormatException when ServiceURL is not an absolute URI.
        /// </summary>
        public void Open(string userId, string organizationToken, string partnerGuid, string applicationName)
        {
            if (!Uri.TryCreate(ServiceURL, UriKind.Absolute, out _))
            {
                throw new UriFormatException("The service URL is not an absolute URI: " + ServiceURL);
            }
            m_isOpen = true;
        }

        /// <summary>
        /// Recognizes the input file off the calling thread; every event is raised on the caller's
        /// SynchronizationContext: RecordingStarted, then for each utterance ProcessingStarted, the
        /// text inserted into the open VuiController's field and ProcessingFinished, then
        /// RecordingStopped. Errors are reported through GlobalGuiControl.OnShowErrorMessage.
        /// </summary>
        public void StartRecording()
        {
            if (!m_isOpen)
            {
                throw new InvalidOperationException("The session is not open.");
            }
            VuiController controller = OpenController ?? throw new InvalidOperationException("No VuiController is open.");
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            void raise(Action action) => context.Post(_ => action(), null);

            string language = (controller.Language ?? "").ToLowerInvariant();
            string model = Path.Combine(ModelFolder, language);
            if (language.Length == 0 || !Directory.Exists(Path.Combine(model, language)))
            {
                raise(() => GlobalGuiControl.ShowErrorMessage(DotNetErrorReason.ErrorEvent_LanguageNotSupported, "No recognition model for language " + controller.Language));
                return;
            }
            try
            {
                File.OpenRead(m_inputFile).Dispose();
            }
            catch (Exception ex)
            {
                raise(() => GlobalGuiControl.ShowErrorMessage(DotNetErrorReason.AudioError, ex.Message));
                return;
            }

            m_stopRequested = false;
            var startInfo = new ProcessStartInfo("pocketsphinx_continuous",
                $"-infile \"{m_inputFile}\" -hmm \"{Path.Combine(model, language)}\" -lm \"{Path.Combine(model, language + ".lm.bin")}\" -dict \"{Path.Combine(model, "cmudict-" + language + ".dict")}\" -logfn /dev/null")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            new Thread(() =>
            {
                raise(() => RecordingStarted?.Invoke());
                try
                {
                    using (m_recognizer = Process.Start(startInfo))
                    {
                        string utterance;
                        while ((utterance = m_recognizer.StandardOutput.ReadLine()) != null)
                        {
                            string text = utterance.Trim();
                            if (text.Length > 0 && !m_stopRequested)
                            {
                                raise(() => controller.RaiseProcessingStarted());
                                raise(() => controller.InsertText(text));
                                raise(() => controller.RaiseProcessingFinished());
                            }
                        }
                        m_recognizer.WaitForExit();
                        if (m_recognizer.ExitCode != 0 && !m_stopRequested)
                        {
                            raise(() => GlobalGuiControl.ShowErrorMessage(DotNetErrorReason.ErrorEvent_InternalServiceError, "The recognizer ended with " + m_recognizer.ExitCode));
                        }
                    }
                }
                catch (Exception ex)
                {
                    raise(() => GlobalGuiControl.ShowErrorMessage(DotNetErrorReason.ErrorEvent_InternalServiceError, ex.Message));
                }
                finally
                {
                    m_recognizer = null;
                    raise(() => RecordingStopped?.Invoke());
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Ends a running recognition.
        /// </summary>
        public void StopRecording()
        {
            m_stopRequested = true;
            try
            {
                m_recognizer?.Kill();
            }
            catch (Exception)
            {
                // it has already ended
            }
        }

        /// <summary>
        /// The input comes from a file, so there is no microphone to turn off.
        /// </summary>
        public void TurnOffMicrophone()
        {
        }

        /// <summary>
        /// Nothing is played back by this stand-in.
        /// </summary>
        public void StopPlayback()
        {
        }

        public void Close()
        {
            StopRecording();
            m_isOpen = false;
        }

        public void DisposeSdk()
        {
            Close();
            OpenController = null;
        }
    }
}
