/*
 * Runs one speech-recognition job in a hidden Windows Forms window. It opens the shared SpeechKit
 * session with the dictation file as recording input, loads an optional RTF template into a rich
 * text box and opens a VUI controller bound to that box. It then starts recording, so recognized
 * text lands in the box. Session and controller events set shared flags that decide when the job
 * is done; a 2-second close timer confirms success before the RTF is saved next to the dictation.
 * Any failure goes through performJobFail, and CloseApplication disposes the SpeechKit objects
 * before a one-second polling timer closes the window after a configurable wait.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using NuanceSpeechAnywhereDotNetSdkCore;
using Nuance.SpeechAnywhere;
using Nuance.SpeechAnywhere.Internal;
using Nuance.SpeechAnywhere.WindowsForms;
using SpeechExec.Recognition.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow.SpeechKit;
using SEESpKitSRJobExecutor.Extensions;
using SEESRServerCommon.Server.Data;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace SEESpKitSRJobExecutor.Forms
{
    /// <summary>
    /// The caller reads DialogResult (OK only after the result RTF was saved, Cancel otherwise) and
    /// ErrorCode, which holds the rejection code of the failure that ended the job.
    /// </summary>
    public class FrmHiddenAppMain : Form
    {
        /// <summary>
        /// Passed to SetDocumentFieldId so the VUI controller identifies richTextBox1 by this id.
        /// </summary>
        private readonly string DocumentFieldId = "SEESpeechKitBodyTextFieldID";
        /// <summary>
        /// Base names only; SaveTo and TemplateFilePath append ".rtf" and place them in the
        /// dictation file's directory.
        /// </summary>
        private readonly string RecognitionResultFileName = "RecognitionResult";
        private readonly string TemplateFileName = "SKSRTemplate";
        /// <summary>
        /// Marker text that a template may contain: the caret is put in front of it before
        /// recognition, and it is deleted from the text before saving.
        /// </summary>
        private const string TEXTUAL_START_POSITION = "[RECOGNITION_STARTS_HERE]";

        private VuiController m_vuiController;

        /// <summary>
        /// One-shot thread-pool timer armed for 30 seconds by StartFinishRecordingTimeoutTimer; it
        /// fails the job if RecordingStarted has not arrived by then.
        /// </summary>
        private readonly System.Threading.Timer m_isRecordingStartedTimer;
        /// <summary>
        /// Set to 1 through Interlocked.Exchange by the first RecordingStarted event, so only that
        /// event disarms the start timer.
        /// </summary>
        private static int m_handleRecordingStartedLock;

        /// <summary>
        /// One-shot timer due after the audio length plus 120 seconds; when it fires it fails the
        /// job whatever the current state is.
        /// </summary>
        private readonly System.Threading.Timer m_isRecordingFinishedOnTimeTimer;

        /// <summary>
        /// _hasFailed makes performJobFail act once and blocks every later success close, while
        /// _hasCompleted makes the tentative close start at most once.
        /// </summary>
        private bool _hasFailed = false;
        private bool _isRecording = false;
        private bool _isRecognitionStarted = false;
        private bool _isProcessing = false;
        /// <summary>
        /// Set by ProcessingFinished; the close timer treats a success without it as an
        /// out-of-resources failure.
        /// </summary>
        private bool _processingFinishedOccured = false;
        private bool _hasCompleted = false;
        /// <summary>
        /// 0 or 1, switched with Interlocked.Exchange so only the first SDK error message triggers
        /// performJobFailWithSpeechKitError.
        /// </summary>
        private int _speechKitErrorAlreadyBeingHandled = 0;
        /// <summary>
        /// Guards ManagedDispose so the controller and session teardown runs once, whether
        /// CloseApplication or Dispose reaches it first.
        /// </summary>
        private bool m_disposedValue;

        /// <summary>
        /// Serializes start and stop of m_timCloseTimer, since failure paths stop it from timer and
        /// SDK event handlers.
        /// </summary>
        private readonly object m_timerStartLockObj = new object();

        /// <summary>
        /// Grace period between the job looking complete and the success close, during which a late
        /// failure can still cancel it.
        /// </summary>
        private const int CLOSE_WITH_SUCCESS_DELAY_TIMER_INTERVAL_MILLISEC = 2000;
        /// <summary>
        /// Default used only when Build is not called; Build overwrites it from the job parameters.
        /// </summary>
        internal long WaitMillisecondsAfterSessionCloseBeforeClosingWindow = 30000;
        /// <summary>
        /// Started by CloseApplication and read on each m_timFormCloseTimer tick to decide when
        /// Close is called.
        /// </summary>
        private Stopwatch m_swFormCloseTimeOut = new Stopwatch();

        /// <summary>
        /// The only place that sets the private-setter job properties, through an object
        /// initializer after the constructor has run.
        /// </summary>
        internal static FrmHiddenAppMain Build(SpeechKitSRJobParams jobParams)
        {
            return new FrmHiddenAppMain
            {
                DocumentId = jobParams.JobID,
                FileName = jobParams.SourceDictationFullFileSpec,
                AudioLengthInSeconds = jobParams.AudioLengthInSeconds,

                ServiceUrl = jobParams.SpeechKitServiceUrl,
                OrganizationToken = jobParams.SpeechKitOrganizationToken,
                UserId = jobParams.SpeechKitProfileName,
                SrLanguage = jobParams.SpeechKitLanguage,
                SrTopic = jobParams.SpeechKitTopic,

                DocumentToken = jobParams.DocumentToken,

                WaitMillisecondsAfterSessionCloseBeforeClosingWindow = jobParams.WaitMillisecondsAfterSessionCloseBeforeClosingWindow
            };
        }
        
        public string ServiceUrl { get; private set; }
        public string OrganizationToken { get; private set; }
        public string SrLanguage { get; private set; }
        public string SrTopic { get; private set; }
        public string UserId { get; private set; }
        public string DocumentId { get; private set; }
        public string DocumentToken { get; private set; }
        public string FileName { get; private set; }
        public int AudioLengthInSeconds { get; private set; }

        /// <summary>
        /// Example: FileName C:\jobs\d1\audio.wav gives C:\jobs\d1\RecognitionResult.rtf.
        /// </summary>
        public string SaveTo => Path.Combine(Path.GetDirectoryName(FileName), RecognitionResultFileName + ".rtf");

        /// <summary>
        /// Same directory rule as SaveTo, so C:\jobs\d1\audio.wav gives
        /// C:\jobs\d1\SKSRTemplate.rtf.
        /// </summary>
        public string TemplateFilePath => Path.Combine(Path.GetDirectoryName(FileName), TemplateFileName + ".rtf");

        /// <summary>
        /// Stays 0 unless a failure path assigns it; holds the integer value of a RejectionCode.
        /// </summary>
        public int ErrorCode { get; private set; }
        
        /// <summary>
        /// The job does not start here. It starts from the Load handler once the form is shown,
        /// after Build has filled in the properties.
        /// </summary>
        public FrmHiddenAppMain()
        {
            Trace.LogC("FrmHiddenAppMain.ctor: entered", ".ctor");

            InitializeComponent();

            Trace.Log("FrmHiddenAppMain.ctor: after InitializeComponent");

            Load += FrmHiddenAppMain_Load;
            FormClosing += FrmHiddenAppMain_FormClosing;

            // Both timers are created disarmed (due time Infinite) and are armed only in
            // StartFinishRecordingTimeoutTimer.
            m_isRecordingStartedTimer = new System.Threading.Timer(OnRecordingStartedTimerTick, null, Timeout.Infinite, Timeout.Infinite);          
            m_isRecordingFinishedOnTimeTimer = new System.Threading.Timer(OnRecordingFinishedTimerTick, null, Timeout.Infinite, Timeout.Infinite);          
        }

        /// <summary>
        /// Runs on a thread-pool thread. It fails the job only if recognition never started;
        /// performJobFail itself ignores a second failure.
        /// </summary>
        private void OnRecordingStartedTimerTick(object state)
        {
            Trace.LogC("OnRecordingStartedTimerTick", "OnRecordingStartedTimerTick");

            if (!_isRecognitionStarted)
            {
                performJobFail(RejectionCode.RecognitionFailed_StartRecordingTimeOut);
            }
        }

        /// <summary>
        /// If this fires while the 2-second close timer is pending, performJobFail stops that
        /// timer, so a timeout overrides a pending success.
        /// </summary>
        private void OnRecordingFinishedTimerTick(object state)
        {
            Trace.LogC("OnRecordingFinishedTimerTick", "OnRecordingFinishedTimerTick");

            performJobFail(RejectionCode.RecognitionFailed_FinishRecordingTimeOut);
        }

        /// <summary>
        /// Unsubscribes itself so repeated closing attempts log only once.
        /// </summary>
        private void FrmHiddenAppMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Trace.LogC($"{nameof(FrmHiddenAppMain_FormClosing)} - {e.CloseReason}", "FrmHiddenAppMain_FormClosing");
            try
            {
                FormClosing -= FrmHiddenAppMain_FormClosing;
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, "FrmHiddenAppMain_FormClosing");
            }
        }

        /// <summary>
        /// Unsubscribes first so StartJob runs once. It then hides the window and runs the whole
        /// job start on the UI thread.
        /// </summary>
        private void FrmHiddenAppMain_Load(object sender, EventArgs e)
        {
            Trace.LogC($"FrmHiddenAppMain_Load", "FrmHiddenAppMain_Load");

            try
            {
                Load -= FrmHiddenAppMain_Load;
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, "FrmHiddenAppMain_Load");
            }

            ControlBox = false;
            Visible = false;
            ShowInTaskbar = false;
            StartJob();
        }

        /// <summary>
        /// Steps run in a fixed order (session, template, controller, caret position, recording).
        /// Each failing step ends the job through performJobFail and returns before the later
        /// steps.
        /// </summary>
        public void StartJob()
        {
            Trace.LogC("StartJob", "StartJob");

            try
            {
                Trace.LogC("New recognition job created for dictation: " + FileName + " Details:", "StartJob");
                Trace.LogC("UserID: " + UserId, "StartJob");
                Trace.LogC("Language: " + SrLanguage + " Topic: " + SrTopic, "StartJob");
                Trace.LogC($"DictationLength (seconds): {AudioLengthInSeconds}", "StartJob");
                Trace.LogC("DocumentID: " + DocumentId, "StartJob");
                // Masks the token for the log: "abcdefgh" becomes "abc...fgh"; a null token or one
                // shorter than 6 characters is logged as "*".
                string docTokenDisplayable = "*";
                if (!string.IsNullOrEmpty(DocumentToken) && DocumentToken.Length >= 6)
                {
                    docTokenDisplayable = DocumentToken.Substring(0, 3) + "..." + DocumentToken.Substring(DocumentToken.Length - 3);
                }
                Trace.LogC("DocumentToken: " + docTokenDisplayable, "StartJob");
            }
            catch (Exception e)
            {
                Trace.LogErrorC(e, "StartJob");
            }

            // If the session fails to open, performJobFail has already ended the job, so StartJob
            // stops here.
            OpenSpeechKitSession();
            if (_hasFailed)
            {
                return;
            }

            // A missing or unreadable template only makes this false; the job continues with an
            // empty text box.
            bool hasTemplate = LoadTemplate();

            try
            {
                var res = OpenVUIController();
                if (res != OpenVUIControllerResult.OK)
                {
                    performJobFail(RejectionCode.SpeechKitInitFailed_VUIControllerOpeningFailed);
                    return;
                }
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, "StartJob");
                performJobFail(RejectionCode.SpeechKitInitFailed_VUIControllerOpeningFailed);
                return;
            }

            // The caret is positioned only when a template was loaded, because only then can the
            // marker be in the box.
            if (hasTemplate)
            {
                SetPositionInRTFControl();
            }

            StartRecognition();
        }

        /// <summary>
        /// Everything on the shared session is configured before Open: error messages routed to
        /// this form, RecordingStarted hooked, service URL, ping-pong document mode and the
        /// dictation file as recording input. An exception from Open becomes SessionOpeningFailed,
        /// which StartJob detects through _hasFailed.
        /// </summary>
        private void OpenSpeechKitSession()
        {
            Trace.LogC("OpenSpeechKitSession", "OpenSpeechKitSession");

            var sharedSessionAsInterface = Session.SharedSession;
            Program.IsSharedSessionInitialized = true;

            var sharedSessionInternalized = SessionInternal.Instance;

            sharedSessionInternalized.IntegratorButtonHandling = true;
            sharedSessionInternalized.GlobalGuiControl.OnShowErrorMessage += InternalSharedSession_OnShowErrorMessage;

            sharedSessionAsInterface.RecordingStarted += SharedSession_RecordingStarted;

            sharedSessionAsInterface.ServiceURL = ServiceUrl;

            sharedSessionInternalized.SetDocumentMode(DocumentMode.PingPong);
            sharedSessionInternalized.SetProperty("EnableRecordingInMultipleApplications", "true");
            sharedSessionInternalized.SetInputFileForRecording(FileName);

            try
            {
                // The partner ID is looked up through the provider with the registry helper, for
                // the SR-server request source.
                var provider = new SpeechKitPartnerIDProvider(SpeechKitPartnerIDRequestSource.SRServer, new SpeechKitPartnerIDRegistryHelper());
                openSpeechKitSession(sharedSessionAsInterface, UserId, OrganizationToken, provider);
            }
            catch (Exception e)
            {
                Trace.LogError(e);
                performJobFail(RejectionCode.SpeechKitInitFailed_SessionOpeningFailed);
            }
        }

        /// <summary>
        /// Opens the session for the profile and organization token, passing the partner ID and the
        /// current process name.
        /// </summary>
        private void openSpeechKitSession(ISession sharedSessionAsInterface, string userId, string organizationToken, SpeechKitPartnerIDProvider partnerIdProvider)
        {
            Trace.LogEnterC(userId ?? "", "", "openSpeechKitSession");
            var partnerID = partnerIdProvider.GetSpeechKitPartnerID();
            sharedSessionAsInterface.Open(userId, organizationToken, partnerID, Process.GetCurrentProcess().ProcessName);
        }

        /// <summary>
        /// Adapter for the SDK error event; only the reason and plain message are used, the title
        /// and HTML text are dropped.
        /// </summary>
        private void InternalSharedSession_OnShowErrorMessage(DotNetErrorReason reason, string message, string title, string htmlMessage)
        {
            sharedSessionOnShowErrorMessageInternalImpl(reason, message);
        }

        /// <summary>
        /// Stops the close timer before anything else, so a pending success close cannot run after
        /// an SDK error. Interlocked.Exchange returns the previous value, so only the first error
        /// (previous 0) fails the job with the mapped code.
        /// </summary>
        private void sharedSessionOnShowErrorMessageInternalImpl(DotNetErrorReason reason, string message)
        {
            try
            {
                Trace.LogError($"{nameof(sharedSessionOnShowErrorMessageInternalImpl)}: {reason} - {message}");
            }
            catch
            {
                //ignore
            }
            finally
            {
                stopCloseTimer();
            }

            try
            {
                if (Interlocked.Exchange(ref this._speechKitErrorAlreadyBeingHandled, 1) != 1)
                {
                    Trace.LogError("SharedSession_OnShowErrorMessage: calling performJobFailWithSpeechKitError");
                    performJobFailWithSpeechKitError(reason);
                }
                else
                {
                    Trace.LogError("SharedSession_OnShowErrorMessage: skipping calling performJobFailWithSpeechKitError");
                }
            }
            catch (Exception ex)
            {
                Trace.LogError($"Unexpected error when trying to close SpKit session and exit with: {reason} - {message}");
                Trace.LogErrorC(ex, "sharedSessionOnShowErrorMessageInternalImpl");
                // This is the last resort when error handling itself throws. It releases the
                // session and ends the process with UnknownError instead of leaving a hidden window
                // running.
                this.ManagedDisposeSafe(ExecutionResult.FAILED);
                Environment.Exit((int)RejectionCode.UnknownError);
            }
        }

        /// <summary>
        /// Returns true only when the template file exists and RichTextBox.LoadFile succeeded; load
        /// exceptions are logged and give false.
        /// </summary>
        private bool LoadTemplate()
        {
            Trace.LogC("LoadTemplate", "LoadTemplate");

            if (File.Exists(TemplateFilePath))
            {
                try
                {
                    Trace.LogC("Loading template file: " + TemplateFilePath, "LoadTemplate");
                    richTextBox1.LoadFile(TemplateFilePath);
                    return true;
                }
                catch (Exception e)
                {
                    Trace.LogError(e);
                }
            }

            return false;
        }

        /// <summary>
        /// Subscribes to processing events and sets language, topic and the document field before
        /// Open, then opens with this form, document id and token. An Open exception is logged and
        /// turned into Unknown_Error.
        /// </summary>
        private OpenVUIControllerResult OpenVUIController()
        {
            Trace.LogC("OpenVUIController", "OpenVUIController");   

            m_vuiController = new VuiController();
            m_vuiController.ProcessingStarted += VuiController_ProcessingStarted;
            m_vuiController.ProcessingFinished += VuiController_ProcessingFinished;
            m_vuiController.Language = SrLanguage;
            m_vuiController.Topic = SrTopic;
            m_vuiController.SetDocumentFieldId(richTextBox1, DocumentFieldId);
            m_vuiController.EnableControl(richTextBox1, true);

            Exception openingError = null;
            try
            {
                m_vuiController.Open(this, DocumentId, DocumentToken);
            }
            catch (Exception ex)
            {
                openingError = ex;
            }

            if (openingError != null)
            {
                Trace.LogError(openingError);
                return OpenVUIControllerResult.Unknown_Error;
            }

            return OpenVUIControllerResult.OK;
        }

        /// <summary>
        /// Find returns -1 when the marker is absent, in which case the caret is left as is;
        /// otherwise Select(pos, 0) puts the caret in front of the marker with nothing selected.
        /// </summary>
        private void SetPositionInRTFControl()
        {
            Trace.LogC("SetPositionInRTFControl", "SetPositionInRTFControl");

            int pos = richTextBox1.Find(TEXTUAL_START_POSITION);
            if (pos > -1)
            {
                richTextBox1.Select(pos, 0);
            }
        }

        /// <summary>
        /// Both timeout timers are armed before StartRecording so a hang in recording is caught. An
        /// exception here closes with FAILED directly, without going through performJobFail, so
        /// ErrorCode and _hasFailed are not set on this path.
        /// </summary>
        private void StartRecognition()
        {
            Trace.LogC("StartRecognition", "StartRecognition");
            try
            {
                StartFinishRecordingTimeoutTimer();
                Trace.Log("Starting recognition");

                Session.SharedSession.StartRecording();

                Trace.Log("StartRecording successfully called, BUT it doesn't mean recording IS actually RUNNING! Look for arrival of SharedSession_RecordingStarted events!");
            }
            catch (Exception e)
            {
                Trace.LogError("Starting recognition miserably failed!", e);
                CloseApplication(ExecutionResult.FAILED);
            }
        }

        /// <summary>
        /// Example: a 60-second dictation arms the finish timer for 180 seconds, while the start
        /// timer always gets 30 seconds.
        /// </summary>
        private void StartFinishRecordingTimeoutTimer()
        {
            Trace.LogC("StartFinishRecordingTimeoutTimer", "StartFinishRecordingTimeoutTimer");

            // occurs if startRecording callbacks is not called within 30 sec
            m_isRecordingStartedTimer.Change(TimeSpan.FromSeconds(30), Timeout.InfiniteTimeSpan);

            m_isRecordingFinishedOnTimeTimer.Change(TimeSpan.FromSeconds(AudioLengthInSeconds + 120), Timeout.InfiniteTimeSpan);
        }

        private void performJobFail(RejectionCode errorCode)
        {
            Trace.LogC($"performJobFail: {errorCode}", "performJobFail");
            performJobFail((int)errorCode);
        }

        /// <summary>
        /// The SDK error reason is turned into a RejectionCode by the ToRejectionCode extension
        /// before failing.
        /// </summary>
        private void performJobFailWithSpeechKitError(DotNetErrorReason speechKitErrorCode)
        {
            var errorCode = speechKitErrorCode.ToRejectionCode();
            Trace.LogC($"performJobFailWithSpeechKitError: Error code: {errorCode}, SpeechKit error code: {speechKitErrorCode}", "performJobFailWithSpeechKitError");

            performJobFail(errorCode);
        }

        /// <summary>
        /// The close timer is stopped on every call, but only the first call sets _hasFailed, stops
        /// recording, stores ErrorCode and closes with FAILED; later calls leave the first code in
        /// place.
        /// </summary>
        private void performJobFail(int errorCode)
        {
            Trace.LogC($"{errorCode}", "performJobFail");
            stopCloseTimer();

            if (!_hasFailed)
            {
                _hasFailed = true;

                Session.SharedSession.StopRecording();

                ErrorCode = errorCode;
                CloseApplication(ExecutionResult.FAILED);
            }
        }

        /// <summary>
        /// Null-safe stop under the shared lock; exceptions are logged so callers on failure paths
        /// keep going.
        /// </summary>
        private void stopCloseTimer()
        {
            Trace.LogEnterC("", "", "stopCloseTimer");
            try
            {
                lock (m_timerStartLockObj)
                {
                    m_timCloseTimer?.Stop();
                    Trace.LogC("timer stopped", "stopCloseTimer");
                    Trace.LogDebug("stopCloseTimer() - timer stopped");
                }
            }
            catch (Exception ex)
            { Trace.LogErrorC(ex, "stopCloseTimer"); }
        }

        /// <summary>
        /// Success is only tentative here: the close happens on the timer tick, unless a failure
        /// stops the timer first.
        /// </summary>
        private void initiateTentativeCloseApplication()
        {
            Trace.LogEnterC("", "", "initiateTentativeCloseApplication");
            startCloseTimer();
        }

        /// <summary>
        /// Starts only when not already running, so a second trigger does not extend the 2-second
        /// delay.
        /// </summary>
        private void startCloseTimer()
        {
            Trace.LogEnterC("", "", "startCloseTimer");
            lock (m_timerStartLockObj)
            {
                if (!m_timCloseTimer.Enabled)
                {
                    m_timCloseTimer.Interval = CLOSE_WITH_SUCCESS_DELAY_TIMER_INTERVAL_MILLISEC;

                    m_timCloseTimer.Start();
                }
            }
        }

        /// <summary>
        /// The 2-second close timer gives late processing events time to arrive. A failure in the
        /// meantime stops this timer and sets _hasFailed. A success without any ProcessingFinished
        /// is treated as a failure with SpeechKitInternal_ErrorEvent_OutOfResources.
        /// </summary>
        private void m_timCloseTimer_Tick(object sender, EventArgs e)
        {
            stopCloseTimer();

            if (!_hasFailed)
            {
                if (_processingFinishedOccured)
                {
                    CloseApplication(ExecutionResult.SUCCESS);
                }
                else
                {
                    // An unexpected situation, where there was no processing (at least started & finish) infos, but takes so long that the timer elapsed during that...
                    Trace.LogC("Recording finished without any processing started/finished block - failing executor with SpeechKitInternal_ErrorEvent_OutOfResources", "m_timCloseTimer_Tick");
                    ErrorCode = (int)RejectionCode.SpeechKitInternal_ErrorEvent_OutOfResources;
                    CloseApplication(ExecutionResult.FAILED);
                }
            }
        }
        /// <summary>
        /// Timer and SpeechKit threads re-post this call to the UI thread with BeginInvoke. On
        /// success the text is logged, the marker removed and the RTF saved; a save error becomes a
        /// failure, which re-enters this method with FAILED.
        /// </summary>
        private void CloseApplication(ExecutionResult result)
        {
            Trace.Log($"{nameof(CloseApplication)} result:{result}");

            if (this.InvokeRequired)
            { //Cross thread call, wo cannot access all the windows objects directly from the SpeechKit or timer thread
                this.BeginInvoke(new Action<ExecutionResult>(this.CloseApplication), result);
                return;
            }

            if (result == ExecutionResult.SUCCESS)
            {
                logTailEndOfRecognizedTextSafe();

                DeleteStartPositionPlaceHolderIfExist();

                try
                {
                    richTextBox1.SaveFile(SaveTo);
                }
                catch (Exception e)
                {
                    Trace.LogError(e);
                    performJobFail(RejectionCode.COULD_NOT_SAVE_RECOGNITION_RTF_DOCUMENT);
                    return;
                }

                // Set before disposal so the caller sees the outcome even though the window closes
                // later.
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }

            // Releases the controller and session now; the window itself closes later from
            // m_timFormCloseTimer.
            this.ManagedDisposeSafe(result); // This closes the current session also

            Trace.LogC($"ExecutionResult: {result}, calling window Close() indirectly, from a timer", "CloseApplication");
            m_swFormCloseTimeOut.Start();
            m_timFormCloseTimer.Interval = 1000; // we test the elapsedTime at every 1000ml
            m_timFormCloseTimer.Start();
        }

        /// <summary>
        /// The timer is stopped during each check and restarted if the wait has not passed. With
        /// the default 30000 ms and 1000 ms interval, Close runs on about the 31st tick, because
        /// the comparison is strictly greater.
        /// </summary>
        private void m_timFormCloseTimer_Tick(object sender, EventArgs e)
        {
            m_timFormCloseTimer?.Stop();
            Trace.LogDebug($"m_timFormCloseTimer_Tick: {m_swFormCloseTimeOut.ElapsedMilliseconds}");
            if (this.m_swFormCloseTimeOut.ElapsedMilliseconds > this.WaitMillisecondsAfterSessionCloseBeforeClosingWindow)
            {
                m_timFormCloseTimer.Tick -= m_timFormCloseTimer_Tick;
                m_swFormCloseTimeOut.Stop();
                Trace.LogC($"{m_swFormCloseTimeOut.ElapsedMilliseconds} ", "m_timFormCloseTimer_Tick");
                Close();
            }
            else
            {
                m_timFormCloseTimer?.Start();
            }

        }

        /// <summary>
        /// Selects exactly the marker's length at the found position and replaces it with an empty
        /// string, leaving the surrounding recognized text unchanged.
        /// </summary>
        private void DeleteStartPositionPlaceHolderIfExist()
        {
            int pos = richTextBox1.Find(TEXTUAL_START_POSITION);
            if (pos > -1)
            {
                richTextBox1.Select(pos, TEXTUAL_START_POSITION.Length);
                richTextBox1.SelectedText = "";
            }
        }

        /// <summary>
        /// The first event disarms the start timer. RecordingStopped is subscribed here, so a stop
        /// is only observed after a start.
        /// </summary>
        private void SharedSession_RecordingStarted()
        {
            Trace.LogC("", "SharedSession_RecordingStarted");

            if (!_isRecognitionStarted && Interlocked.Exchange(ref m_handleRecordingStartedLock, 1) == 0)
            {
                // disable timer
                m_isRecordingStartedTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            _isRecording = true;
            _isRecognitionStarted = true;

            Trace.Log("SharedSession_RecordingStarted: " + FileName);

            Session.SharedSession.RecordingStopped += SharedSession_RecordingStopped;
        }

        /// <summary>
        /// Starts the tentative close only if processing is idle and the job has neither completed
        /// nor failed. If processing is still running, ProcessingFinished starts it instead.
        /// </summary>
        private void SharedSession_RecordingStopped()
        {
            _isRecording = false;

            Trace.Log("SharedSession_RecordingStopped: " + FileName);

            if (!_isRecording && !_isProcessing && !_hasCompleted && !_hasFailed)
            {
                _hasCompleted = true;

                Trace.LogC("Calling initiateTentativeCloseApplication", "SharedSession_RecordingStopped");
                initiateTentativeCloseApplication();
            }
        }

        /// <summary>
        /// Keeps RecordingStopped from closing while recognized text is still being processed.
        /// </summary>
        private void VuiController_ProcessingStarted()
        {
            _isProcessing = true;
            Trace.LogDebug("VuiController_ProcessingStarted");
        }

        /// <summary>
        /// Whichever of RecordingStopped and ProcessingFinished arrives last with the other state
        /// idle starts the tentative close; _hasCompleted keeps it to one start.
        /// </summary>
        private void VuiController_ProcessingFinished()
        {
            _isProcessing = false;
            _processingFinishedOccured = true;
            Trace.LogC("", "VuiController_ProcessingFinished");

            if (!_isRecording && !_isProcessing && !_hasCompleted && !_hasFailed)
            {
                _hasCompleted = true;

                Trace.LogC("Calling initiateTentativeCloseApplication", "VuiController_ProcessingFinished");
                initiateTentativeCloseApplication();
            }
        }

        /// <summary>
        /// Logs only a short tail of the recognized text through the Right extension;
        /// null-conditional access and the catch keep logging from breaking the success close.
        /// </summary>
        private void logTailEndOfRecognizedTextSafe()
        {
            try
            {
                Trace.LogC("tail end of recognized text: " + richTextBox1?.Text?.Right(10), "logTailEndOfRecognizedTextSafe");
            }
            catch(Exception ex)
            {
                Trace.LogErrorC(ex, "logTailEndOfRecognizedTextSafe");
            }
        }

        #region IDisposable stuff

        /// <summary>
        /// CallerMemberName records which method started the teardown; any exception is logged so
        /// closing can go on.
        /// </summary>
        protected void ManagedDisposeSafe(ExecutionResult result, [CallerMemberName] string callerMemberName = "")
        {
            Trace.LogC($"ManagedDisposeSafeX: result:{result}; callerMemberName: {callerMemberName}", "ManagedDisposeSafe");
            try
            {
                ManagedDispose(result);
              }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        /// <summary>
        /// Teardown order: close the controller as uncorrected (success) or discarded (otherwise),
        /// dispose it, stop recording and playback, turn off the microphone, unhook events, dispose
        /// the timeout timers. The finally block closes the session even if any earlier step
        /// throws.
        /// </summary>
        protected void ManagedDispose(ExecutionResult result)
        {
            Trace.LogC($"ManagedDispose: {result}, m_disposedValue = {m_disposedValue}", "ManagedDispose");
            if (m_disposedValue)
            {
                return;
            }
            m_disposedValue = true;

            var sharedSessionAsInterface = Session.SharedSession;
            var sharedSessionInternalized = SessionInternal.Instance;

            try
            {
                if (m_vuiController != null)
                {
                    m_vuiController.ProcessingStarted -= VuiController_ProcessingStarted;
                    m_vuiController.ProcessingFinished -= VuiController_ProcessingFinished;

                    closeVUIControllerSafe(this.DocumentId, result);
                }

                Trace.LogC("Attempting to dispose m_vuiController...", "ManagedDispose");
                // A using block with an empty body disposes the field when it is not null and
                // skips it when it is null.
                using (m_vuiController) { } //The 'using' statement should guarantee to Dispose() object
                m_vuiController = null; 

                Trace.LogC("Attempting to stop recording ...", "ManagedDispose");
                sharedSessionAsInterface?.StopRecording();

                Trace.LogC("Attempting to stop playback ...", "ManagedDispose");
                sharedSessionInternalized?.StopPlayback();

                Trace.LogC("Attempting to turn off microphone...", "ManagedDispose");
                sharedSessionAsInterface?.TurnOffMicrophone();

                if(sharedSessionAsInterface != null)
                {
                    sharedSessionAsInterface.RecordingStarted -= SharedSession_RecordingStarted;
                    sharedSessionAsInterface.RecordingStopped -= SharedSession_RecordingStopped;
                }

                if (sharedSessionInternalized != null)
                {
                    if(sharedSessionInternalized?.GlobalGuiControl != null)
                    {
                        sharedSessionInternalized.GlobalGuiControl.OnShowErrorMessage -= InternalSharedSession_OnShowErrorMessage;
                    }
                }

              
                // Disposing the timeout timers here keeps them from firing into a torn-down job.
                using (m_isRecordingStartedTimer)
                {
                }

                using (m_isRecordingFinishedOnTimeTimer)
                {
                }
            }
            finally
            {
                try
                {
                    Trace.LogC("Initiating close session ...", "ManagedDispose");
                    closeSpeechKitSession(sharedSessionAsInterface);

                    sharedSessionAsInterface = null;
                }
                catch (Exception ex)
                {
                    Trace.LogErrorC(ex, "ManagedDispose");
                }
            }
        }

        private void closeSpeechKitSession(ISession sess)
        {
            Trace.LogC("", "closeSpeechKitSession");

            sess?.Close();
        }

        /// <summary>
        /// Exceptions from either close path are logged and swallowed so session teardown still
        /// runs.
        /// </summary>
        private void closeVUIControllerSafe(string documentId, ExecutionResult executionResult)
        {
            Trace.LogC($"{documentId} , {executionResult}", "closeVUIControllerSafe");
            try
            {
                if(executionResult == ExecutionResult.SUCCESS)
                {
                   closeVUIControllerAsUncorrected(documentId);
                }
                else
                {
                    closeVUIControllerWithDiscardingJob();
                }
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, "closeVUIControllerSafe");
            }
        }

        /// <summary>
        /// Closes the controller for the document with the correction state named by the constant.
        /// </summary>
        private void closeVUIControllerAsUncorrected(string documentId)
        {
            Trace.LogC(documentId ?? "", "closeVUIControllerAsUncorrected");
            try
            {
                const int DOCUMENT_CORRECTION_STATE_UNCORRECTED = 2;
                m_vuiController.Close(documentId, DOCUMENT_CORRECTION_STATE_UNCORRECTED);
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, "closeVUIControllerAsUncorrected");
            }
        }

        /// <summary>
        /// Failure path: closes the controller through the single-argument Close; a null controller
        /// is skipped.
        /// </summary>
        private void closeVUIControllerWithDiscardingJob()
        {
            Trace.LogC("", "closeVUIControllerWithDiscardingJob");

            string documentId = "";
            m_vuiController?.Close(documentId);
        }
        
        /// <summary>
        /// If CloseApplication already ran ManagedDispose, only the components and base form are
        /// disposed here; otherwise teardown runs with IMPLICIT_DISPOSED.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }

                if (!m_disposedValue)
                {
                    ManagedDisposeSafe(ExecutionResult.IMPLICIT_DISPOSED);
                }

                m_disposedValue = true;
            }
            base.Dispose(disposing);
        }

        #endregion IDisposable stuff

        #region Windows form generated code

        /// <summary>
        /// Owns both Windows Forms timers, so components.Dispose in Dispose also disposes them.
        /// </summary>
        private IContainer components;

        private RichTextBox richTextBox1;

        /// <summary>
        /// Windows Forms timer whose ticks run on the UI thread; it carries the 2-second success
        /// delay.
        /// </summary>
        private System.Windows.Forms.Timer m_timCloseTimer;

        /// <summary>
        /// UI-thread timer that polls m_swFormCloseTimeOut once per second until the window may
        /// close.
        /// </summary>
        private System.Windows.Forms.Timer m_timFormCloseTimer;

        /// <summary>
        /// Wires both Tick handlers but sets no intervals; CloseApplication and startCloseTimer set
        /// the intervals when they start these timers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.richTextBox1 = new RichTextBox();
            this.m_timCloseTimer = new System.Windows.Forms.Timer(this.components);
            this.m_timFormCloseTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            // richTextBox1
            //
            this.richTextBox1.Location = new Point(12, 12);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new Size(100, 96);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            //
            // m_timCloseTimer
            //
            this.m_timCloseTimer.Tick += new EventHandler(this.m_timCloseTimer_Tick);
            // m_timFormCloseTimer
            //
            this.m_timFormCloseTimer.Tick += new EventHandler(this.m_timFormCloseTimer_Tick);

            //
            // FrmHiddenAppMain
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 119);
            this.Controls.Add(this.richTextBox1);
            this.Name = "FrmHiddenAppMain";
            this.Text = "FrmHiddenAppMain";
            this.ResumeLayout(false);
        }

        #endregion Windows form generated code
    }
}
