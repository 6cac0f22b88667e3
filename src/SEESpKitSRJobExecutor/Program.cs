/*
 * Runs one speech recognition job in its own process, taking the path of a JSON job file as the
 * first argument and an optional encrypted password as the second. Startup checks the job file and
 * its folder, deserializes and validates the parameters, decrypts and converts the audio, and then
 * runs a hidden WinForms form that does the recognition. Every failure path and the normal end go
 * through ExitApplication. It writes the numeric result into JobExecutionResultsJson in the job
 * folder once, shuts down WPF, releases the SpeechKit session if the flag is set, and calls
 * Environment.Exit. The static fields carry the working directory, the form's error code and the
 * "already written" flag between startup and these exit paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Newtonsoft.Json;
using Nuance.SpeechAnywhere.Internal;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using SEESpKitSRJobExecutor.Conversion;
using SEESpKitSRJobExecutor.Conversion.SECode;
using SEESpKitSRJobExecutor.Forms;
using SEESRServerCommon.Server.Data;
using SpeechExec.Recognition.Common.Enums;

namespace SEESpKitSRJobExecutor
{
    /// <summary>
    /// Pairs each element with its zero-based position, so that dumpArguments can tell the first
    /// argument from the rest in a single foreach.
    /// </summary>
    internal static class IEnumerableExtensions
    {
        internal static IEnumerable<(T item, int index)> WithIndex<T>(this IEnumerable<T> self) =>
            self.Select((item, index) => (item, index));
    }

    static class Program
    {
        /// <summary>
        /// exit code gets written into this file
        /// </summary>
        public const string JobExecutionResultsJsonFileName = @"JobExecutionResults.json";
        /// <summary>
        /// Null until the main form ends with Cancel. Once set, CommonHandlerForUnhandledExceptions
        /// reports this code instead of deriving one from the exception.
        /// </summary>
        private static int? m_exitCode;
        /// <summary>
        /// The job file's folder, which receives the results file. It stays null until InternalMain
        /// reads args[0], so an exit before that point, such as one for missing arguments, makes
        /// Path.Combine throw in PrintResultCodeToFile and no results file is written.
        /// </summary>
        private static string m_workingDirectory;
        /// <summary>
        /// Holds 0 or 1 rather than a bool so that it can be set with Interlocked.Exchange. Once it
        /// is 1, later exits skip writing the results file.
        /// </summary>
        private static int m_resultCodeAlreadyPrinted;
        /// <summary>
        /// Public flag that is only read in this class, by DisposeSpeechKitSessionIfNeeded, to
        /// decide whether the SDK must be disposed at exit.
        /// </summary>
        public static bool IsSharedSessionInitialized;


        /// <summary>
        /// WinForms and WPF both need the UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Trace.LogC($"SEESpKitSRJobExecutor process (ID:{System.Diagnostics.Process.GetCurrentProcess().Id}) started");
            dumpArguments(args);
            try
            {
                // Any exception that escapes startup or the form's message loop ends the process
                // with UnknownError.
                InternalMain(args);
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, nameof(Main));
                ExitApplication(RejectionCode.UnknownError);
            }
        }

        private static void InternalMain(string[] args)
        {
            Trace.LogC(nameof(InternalMain));
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // Fixes formatting and resource lookup on this thread to en-US, whatever the machine's
            // regional settings are.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

            System.Windows.Forms.Application.ThreadException += OnUnhandledWinFormsApplicationThreadException;
            // CatchException sends exceptions from the WinForms UI thread to the ThreadException
            // handler above, instead of the default error dialog.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledCurrentDomainException;

            // Creating the WPF Application sets Application.Current, which the next line and
            // ShutdownWpfApplication use. OnExplicitShutdown keeps it alive until Shutdown is
            // called.
            new System.Windows.Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            System.Windows.Application.Current.DispatcherUnhandledException += OnUnhandledWPFApplicationThreadException;
            CheckCommandLineArguments(args);
            // args[0] is safe here because an empty argument list has already ended the process in
            // CheckCommandLineArguments.
            string executorInputJsonFile = args[0];
            m_workingDirectory = Path.GetDirectoryName(executorInputJsonFile);

            //Note:Exits the process if the input file is not accessible
            CheckInputFileExistence(executorInputJsonFile);
            //Note:Exits the process if the folder is not accessible
            CheckInputFolderAccessibility(executorInputJsonFile);

            // Trimming the token before validation makes a token of only spaces fail like an empty
            // one; a null token stays null.
            SpeechKitSRJobParams executorParams = SanitizeExecutorParams(ReadInputJsonFileContent(executorInputJsonFile));

            ValidateExecutorParameters(executorParams);

            string inputAudioFile = executorParams.SourceDictationFullFileSpec;
            string decryptedAudioFile = null;
            // The second argument is the encrypted password. Without it the source audio goes to
            // conversion unchanged.
            if(args.Length >= 2)
            {
                decryptedAudioFile = DecryptInputAudioFile(inputAudioFile, args[1]);
            }
            string convertedAudioFile = ConvertInputAudioFile(inputAudioFile, decryptedAudioFile);
            LoadSpeechKitStyleResourceDictionary();
            // The job parameters are pointed at the converted file before the form is built, so
            // recognition never sees the original or decrypted audio.
            executorParams.SourceDictationFullFileSpec = convertedAudioFile;

            StartSRJobExecution(executorParams);

            // Reaching here means the form did not end with Cancel, so the job reports result code
            // 0.
            ExitApplication(0);
        }

        private static SpeechKitSRJobParams SanitizeExecutorParams(SpeechKitSRJobParams executorParams)
        {
            executorParams.SpeechKitOrganizationToken = executorParams.SpeechKitOrganizationToken?.Trim();
            return executorParams;
        }

        private static bool ShouldWaitAfterStart(string[] args)
        {
            return false;
        }

        private static void CheckCommandLineArguments(string[] args)
        {
            Trace.LogC(nameof(CheckCommandLineArguments));
            if (args.Length == 0)
            {
                Trace.LogErrorC("Command line argument is missing");
                ExitApplication(RejectionCode.StartupFailed_CommandLineIncorrect);
            }
        }

        private static void CheckInputFileExistence(string inputFile)
        {
            Trace.LogC(nameof(CheckInputFileExistence));

            // Path.GetDirectoryName returns an empty string for a bare name such as "job.json",
            // and Directory.Exists("") is false, so the job file must be given with a folder.
            if (!Directory.Exists(Path.GetDirectoryName(inputFile)) || !File.Exists(inputFile))
            {
                Trace.LogErrorC("Input file not found: " + inputFile);
                ExitApplication(RejectionCode.StartupFailed_JobSpecFileInaccessible);
            }
        }
        private static void CheckInputFolderAccessibility(string inputFile)
        {
            Trace.LogC(nameof(CheckInputFolderAccessibility));
            // Probes write access by writing a fixed text to test.tmp in the job folder and
            // reading it back. A mismatch or any I/O exception rejects the job with
            // JobFolderNotWritable. Any existing test.tmp there is overwritten and then deleted.
            string tempFile = Path.Combine(Path.GetDirectoryName(inputFile), @"test.tmp");
            string arbitraryData = @"ram nemet nem lel elmentem en mar";
            try
            {
                File.WriteAllText(tempFile, arbitraryData);
                if (string.Compare(File.ReadAllText(tempFile), arbitraryData) != 0)
                {
                    ExitApplication(RejectionCode.StartupFailed_JobFolderNotWritable);
                }
                File.Delete(tempFile);
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, nameof(CheckInputFolderAccessibility));
                ExitApplication(RejectionCode.StartupFailed_JobFolderNotWritable);
            }
        }

        private static SpeechKitSRJobParams ReadInputJsonFileContent(string inputJsonFile)
        {
            Trace.LogC(nameof(ReadInputJsonFileContent));
            string json = null;
            try
            {
                json = File.ReadAllText(inputJsonFile);
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, nameof(ReadInputJsonFileContent));
                ExitApplication(RejectionCode.StartupFailed_JobSpecFileInaccessible);
            }
            SpeechKitSRJobParams jobParams = null;
            try
            {
                // Every backslash is doubled so that unescaped Windows paths in the file parse as
                // JSON. For example, C:\jobs\a.wav becomes C:\\jobs\\a.wav and deserializes back
                // to C:\jobs\a.wav. A path already written with doubled backslashes comes out with
                // doubled backslashes.
                jobParams = JsonConvert.DeserializeObject<SpeechKitSRJobParams>(json.Replace("\\", "\\\\"));
            }
            catch(Exception ex)
            {
                Trace.LogErrorC(ex, nameof(ReadInputJsonFileContent));
                ExitApplication(RejectionCode.StartupFailed_InputPropertyMissing);
            }
            // The job file is deleted on a background task that is not awaited, after its content
            // is in memory, so parsing does not wait for the delete.
            Task.Factory.StartNew(() =>
            {
                DirectoryHelper.deleteFileSafe(inputJsonFile);
            });
            return jobParams;
        }

        /// <summary>
        /// Collects the names of all invalid parameters before exiting, so that one log line lists
        /// every problem. Strings that are null, empty or whitespace are invalid, and ints below
        /// zero are invalid, so zero seconds of audio passes. A missing source file is checked
        /// afterwards and gets its own rejection code.
        /// </summary>
        private static void ValidateExecutorParameters(SpeechKitSRJobParams executorParams)
        {
            // A failure to log is swallowed, so logging can never stop validation.
            void logJobParam(string _value, string _name)
            {
                try
                {
                    Trace.Log($"  name:{_name}, value:{_value}");
                }
                catch
                {
                }
            }
            // Used for the organization token and the document token, so their values never reach
            // the log.
            void logJobParamHideValue(string value, string name)
            {
                logJobParam("*HIDDEN*", name);
            }
            Trace.LogEnterC();
            var invalidExecutorParams = new List<string>();
            void validateIntParam(int _value, string _name)
            {
                logJobParam(_value.ToString(), _name);
                
                if (_value < 0)
                {
                    invalidExecutorParams.Add(_name);
                }
            }
            void validateStringParam(string _value, string _name)
            {
                validateStringParamWithLogger(_value, _name, logJobParam);
            }
            void validateStringParamWithLogger(string _value, string _name, Action<string, string> logger)
            {
                logger?.Invoke(_value, _name);
                if (string.IsNullOrWhiteSpace(_value))
                {
                    invalidExecutorParams.Add(_name);
                }
            }
            Trace.Log("  ValidateExecutorParameters");
            validateStringParam(executorParams.JobID, nameof(SpeechKitSRJobParams.JobID));
            validateStringParam(executorParams.OriginalDictationFullFileSpec, nameof(SpeechKitSRJobParams.OriginalDictationFullFileSpec));
            validateStringParam(executorParams.SourceDictationFullFileSpec, nameof(SpeechKitSRJobParams.SourceDictationFullFileSpec));
            validateIntParam(executorParams.AudioLengthInSeconds, nameof(SpeechKitSRJobParams.AudioLengthInSeconds));
            validateStringParam(executorParams.SpeechKitServiceUrl, nameof(SpeechKitSRJobParams.SpeechKitServiceUrl));
            validateStringParamWithLogger(executorParams.SpeechKitOrganizationToken, nameof(SpeechKitSRJobParams.SpeechKitOrganizationToken), logJobParamHideValue);
            validateStringParam(executorParams.SpeechKitProfileName, nameof(SpeechKitSRJobParams.SpeechKitProfileName));
            validateStringParam(executorParams.SpeechKitLanguage, nameof(SpeechKitSRJobParams.SpeechKitLanguage));
            validateStringParam(executorParams.SpeechKitTopic, nameof(SpeechKitSRJobParams.SpeechKitTopic));
            validateStringParamWithLogger(executorParams.DocumentToken, nameof(SpeechKitSRJobParams.DocumentToken), logJobParamHideValue);
            // IsEncrypted is only logged, never validated; decryption depends on the second
            // command-line argument.
            logJobParam($"{executorParams.IsEncrypted}", nameof(SpeechKitSRJobParams.IsEncrypted));

            if (invalidExecutorParams.Any())
            {
                string errMessage = @"The following parameters are invalid: ";
                foreach (string item in invalidExecutorParams)
                {
                    errMessage += $"{item} ";
                }
                Trace.LogErrorC(errMessage);
                ExitApplication(RejectionCode.StartupFailed_InputPropertyMissing);
            }

            if (!File.Exists(executorParams.SourceDictationFullFileSpec))
            {
                Trace.LogErrorC("Input audio file does not exist: " + executorParams.SourceDictationFullFileSpec);
                ExitApplication(RejectionCode.SOURCE_FILE_INACCESSIBLE_OR_NOT_EXIST);
            }
        }

        

        private static string DecryptInputAudioFile(string inputAudioFile, string encryptionPassword)
        {
            Trace.LogEnterC();
            // The decrypted copy goes beside the source with "_decrypted" before the extension,
            // for example C:\jobs\a.dss becomes C:\jobs\a_decrypted.dss.
            string decryptedAudioFile = Path.Combine(Path.GetDirectoryName(inputAudioFile), Path.GetFileNameWithoutExtension(inputAudioFile) + "_decrypted" + Path.GetExtension(inputAudioFile));
            try
            {
                // The command-line password is itself encrypted and is decrypted first. The file
                // is then tested for the general encryption format before the encrypted DSS
                // format. If it matches neither, null is returned and the original file is
                // converted as it is.
                var password = Encryption.I.DecryptString(encryptionPassword);
                if (Encryption.I.IsEncrypted(inputAudioFile))
                {
                    var encryptionUtil = new Encryption();
                    encryptionUtil.DecryptFile(inputAudioFile, decryptedAudioFile, password);
                } else if (SPCAPIWrapper.IsEncryptedDSSFile(inputAudioFile))
                {
                    SPCAPIWrapper.DecryptDSSFile(inputAudioFile, decryptedAudioFile, password);
                }
                else
                {
                    return null;
                }
            }
            catch(Exception ex)
            {
                Trace.LogErrorC(ex, nameof(DecryptInputAudioFile));
                // On any decryption failure, both the source and any partly written decrypted file
                // are deleted before the process exits.
                cleanUpInputFolder(new[] { inputAudioFile, decryptedAudioFile});
                ExitApplication(RejectionCode.OFFLINE_RECOGNITION_REJECT_REASON_ENCRYPTION);
            }
            return decryptedAudioFile;
        }

        private static string ConvertInputAudioFile(string inputAudioFile, string decryptedAudioFile)
        {
            Trace.LogEnterC();
            // Created outside the try so that the catch block can still read
            // ConvertedAudioFileName and delete a partial output.
            var converter = new SpcAPIConverter();
            try
            {
                // The decrypted copy takes priority; the original file is used only when no
                // decryption happened.
                converter.Init(new string[] { decryptedAudioFile ?? inputAudioFile });
                MainReturnValue convertResult = converter.Convert();
                if (convertResult != MainReturnValue.Success)
                {
                    string msg = $@"Failed to convert audio file. Error reason: {convertResult}";
                    Trace.LogErrorC(msg);
                    // A non-success result is turned into an exception, so that it shares the
                    // cleanup and rejection path with thrown errors.
                    throw new ApplicationException(msg);
                }
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, nameof(ConvertInputAudioFile));
                cleanUpInputFolder(new[] { inputAudioFile, decryptedAudioFile, converter.ConvertedAudioFileName });
                ExitApplication(RejectionCode.OFFLINE_RECOGNITION_REJECT_REASON_CONVERSION_FAILED);
            }

            // After a successful conversion only the converted file remains; the source and the
            // decrypted intermediate are deleted here, unless one of them is the converted file.
            cleanUpInputFolder(new[] { inputAudioFile, decryptedAudioFile }.Except(new[] { converter.ConvertedAudioFileName }).ToArray());
            return converter.ConvertedAudioFileName;
        }


        private static void LoadSpeechKitStyleResourceDictionary()
        {
            Trace.LogEnterC();
            try
            {
                // Merges the SpeechKit XAML styles into the WPF application's resources. A failure
                // is only logged, and the job continues without the styles.
                System.Windows.Application.Current.Resources.MergedDictionaries.Add((ResourceDictionary)System.Windows.Application.LoadComponent(new Uri(@"\SEESpKitSRJobExecutor;component/Resources/SpeechKitStyle.xaml", UriKind.Relative)));
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, nameof(LoadSpeechKitStyleResourceDictionary));
            }
        }

        private static void StartSRJobExecution(SpeechKitSRJobParams executorParams)
        {
            Trace.LogEnterC();
            var mainForm = FrmHiddenAppMain.Build(executorParams);
            try
            {
     
                // Blocks on the WinForms message loop until the hidden form closes.
                System.Windows.Forms.Application.Run(mainForm);
            }
            catch (Exception ex)
            {
                Trace.LogErrorC("Exception from Application.Run, calling ExitApplication");
                Trace.LogErrorC(ex, nameof(StartSRJobExecution));
                ExitApplication(RejectionCode.UnknownError);
            }

            // Cancel is how the form reports failure. Its ErrorCode is stored in m_exitCode first,
            // so that an unhandled exception raised during shutdown reports the same code instead
            // of a derived one.
            if (mainForm.DialogResult == DialogResult.Cancel)
            {
                m_exitCode = mainForm.ErrorCode;

                // The empty using block only disposes the form.
                using (mainForm)
                {
                }

                Trace.LogErrorC($@"Main window returned with DialogResult.Cancel, calling ExitApplication");
                ExitApplication(m_exitCode.Value);
            }
        }

        #region Exception handling

        /// <summary>
        /// WPF UI thread exception handler.
        /// </summary>
        private static void OnUnhandledWPFApplicationThreadException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Trace.LogC();
            CommonHandlerForUnhandledExceptions(e?.Exception);
        }

        /// <summary>
        /// Handle exceptions that are unhandled anywhere in the current domain (thread).
        /// </summary>
        private static void OnUnhandledCurrentDomainException(object sender, UnhandledExceptionEventArgs e)
        {
            Trace.LogC();
            CommonHandlerForUnhandledExceptions(e?.ExceptionObject as System.Exception);
        }

        private static void OnUnhandledWinFormsApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Trace.LogC();
            CommonHandlerForUnhandledExceptions(e?.Exception);
        }

        /// <summary>
        /// CallerMemberName gives the name of the handler that forwarded the exception, which is
        /// logged. The finally block makes sure ExitApplication runs even if reading the code or
        /// logging throws.
        /// </summary>
        private static void CommonHandlerForUnhandledExceptions(System.Exception ex, [CallerMemberName] string callerFunctionName = "")
        {
            try
            {
                Trace.LogC();
            }
            catch
            {
            }
            RejectionCode resultCode = RejectionCode.UnknownError;
            try
            {
                if (m_exitCode.HasValue)
                {
                    // A code already chosen by the main form wins over anything derived from this
                    // exception.
                    resultCode = (RejectionCode)m_exitCode.Value;
                }
                else
                {
                    Trace.LogError($"Exception in {callerFunctionName}");
                    Trace.LogError(ex);
                    Trace.LogError($"Calling {nameof(DetermineExitCode)} to determine exit code");
                    resultCode = DetermineExitCode(ex);
                }
            }
            catch
            { }
            finally
            {
                Trace.LogErrorC($@"{nameof(ExitApplication)} with final return code: {resultCode}");
                ExitApplication(resultCode);
            }
        }
        /// <summary>
        /// Maps an exception to a result code. A ConfigurationErrorsException and an
        /// OutOfMemoryException have specific mappings; null and everything else give UnknownError.
        /// </summary>
        internal static RejectionCode DetermineExitCode(System.Exception ex)
        {
            if (ex == null)
            {
                return RejectionCode.UnknownError;
            }
            RejectionCode resultCode = RejectionCode.UnknownError;
            try
            {
                // The is checks also match derived types, so a subclass of either exception type
                // gets the same mapping.
                if (ex is ConfigurationErrorsException)
                {
                    resultCode = RejectionCode.SpeechKitInternal_UnhandledConfigurationError;
                }
                else if (ex is OutOfMemoryException)
                {
                    resultCode = RejectionCode.SpeechKitInternal_ErrorEvent_OutOfResources;
                }
            }
            catch (Exception ex2)
            {
                Trace.LogErrorC(ex2, nameof(DetermineExitCode));
            }
            return resultCode;
        }

        #endregion

        #region Common code

        private static void dumpArguments(string[] args)
        {
            Trace.LogC(nameof(dumpArguments));
            try
            {
                Trace.LogC($"args length: {args.Length}");
                // Only the first argument, the job file path, is logged in clear; the second is
                // the password and is shown as *HIDDEN*.
                foreach(var (arg, index) in args.WithIndex())
                    Trace.LogC($"{index}: {(index == 0 ? arg : "*HIDDEN*")}");
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex);
            }
        }

        /// <summary>
        /// Deletes each file that is not null and exists. A failed delete is retried after a 200 ms
        /// pause, up to five attempts in total, so a file can hold up cleanup for about one second.
        /// After the fifth failure the error is logged and the loop moves on to the next file.
        /// </summary>
        private static void cleanUpInputFolder(string[] inputAudioFiles)
        {
            Trace.LogC(nameof(cleanUpInputFolder));
            foreach(var inputAudioFile in inputAudioFiles)
            { 
                if (inputAudioFile != null && DirectoryHelper.CommonFastFileExists(inputAudioFile, FileExistsCheckMethod.GetAttributes))
                {
                    Trace.LogC(new FileInfo(inputAudioFile).Directory.FullName);
                    int counter = 0;
                    try
                    {
                        while (true)
                        {
                            try
                            {
                                ++counter;
                                File.Delete(inputAudioFile);
                                break;
                            }
                            catch
                            {
                                Thread.Sleep(200);
                                // The pause also happens after the fifth failure, just before the
                                // exception is rethrown to the outer catch.
                                if (5 == counter)
                                    throw;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.LogErrorC(ex);
                    }
                }
            }
        }

        private static void ExitApplication(RejectionCode resultCode)
        {
            Trace.LogC($"Application exit resultCode: {resultCode}");
            ExitApplication((int)resultCode);
        }

        /// <summary>
        /// Exit steps run in this order: write the results file, shut down WPF, release the
        /// SpeechKit SDK, then end the process. If the write fails, the flag stays 0, so a later
        /// exit call tries to write the file again.
        /// </summary>
        private static void ExitApplication(int intResultCode)
        {
            Trace.LogC($"Application exit intResultCode: {intResultCode}");
            if (m_resultCodeAlreadyPrinted == 0 && PrintResultCodeToFile(intResultCode))
            {
                Interlocked.Exchange(ref m_resultCodeAlreadyPrinted, 1);
            }
            ShutdownWpfApplication();
            DisposeSpeechKitSessionIfNeeded();
            EnvironmentExitSafe(intResultCode);
        }

        private static bool PrintResultCodeToFile(int intResultCode)
        {
            Trace.LogEnterC($"intResultCode: {intResultCode}");
            try
            {
                // Only RealReturnValue is set; the file is overwritten on each successful write,
                // and the flag normally prevents a second write.
                var jobExecutionResultsJson = new JobExecutionResultsJson
                {
                    RealReturnValue = intResultCode,
                };
                string json = JsonConvert.SerializeObject(jobExecutionResultsJson, Formatting.Indented);

                // Write the file to the working directory
                File.WriteAllText(Path.Combine(m_workingDirectory, JobExecutionResultsJsonFileName), json);
                return true;
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex);
                return false;
            }
        }

        private static void ShutdownWpfApplication()
        {
            Trace.LogEnterC(nameof(Program));
            try
            {

                // Application.Current is null only when the WPF Application was never created, for
                // example when Main fails before InternalMain constructs it.
                var wpfApp = System.Windows.Application.Current;
                if(wpfApp != null)
                {
                    Trace.LogDebug("_wpfAppIsNotNull is not null, trying to shut down...");
                    try
                    {
                        System.Windows.Application.Current?.Shutdown();
                    }
                    catch (Exception ex)
                    {
                        Trace.LogDebug("Exception in ShutdownWpfApplication : ");
                        Trace.LogDebug(ex);
                    }
                    try
                    {
                        // Detaching the handler stops exceptions raised during the rest of
                        // shutdown from coming back into CommonHandlerForUnhandledExceptions.
                        System.Windows.Application.Current.DispatcherUnhandledException -= OnUnhandledWPFApplicationThreadException;
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex);
            }
        }
        
        private static void DisposeSpeechKitSessionIfNeeded()
        {
            Trace.LogEnterC();
            // The SDK is disposed only when the flag has been set, so exits during startup skip
            // it.
            if (IsSharedSessionInitialized)
            {
                try
                {
                    SessionInternal.Instance.DisposeSdk();
                }
                catch (Exception ex)
                {
                    Trace.LogErrorC("The following error occured when calling SessionInternal.Instance.DisposeSdk:");
                    Trace.LogErrorC(ex);
                }
            }
        }

        private static void EnvironmentExitSafe(int intResultCode)
        {
            Trace.LogEnterC();
            try
            {
                // Environment.Exit does not return normally. If it throws, the exception is logged
                // and control goes back to the caller, whose code then keeps running.
                System.Environment.Exit(intResultCode);
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex);
            }
        }

        #endregion
    }
}
