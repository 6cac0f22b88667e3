/*
 * Runs the executor once per test, the way the server does, and collects what it leaves behind. A
 * JobRun owns a fresh temporary folder: tests write a job file and audio there, call Run, then
 * read the exit code, the result JSON, the RTF, the remaining file names and the part of the
 * shared log written by that run. Dispose removes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SEESpKitSRJobExecutor.Tests
{
    /// <summary>
    /// One job of the program: a fresh job folder, the job file, the program started as the server
    /// starts it (mono, under the test run's display), and what it left behind.
    /// </summary>
    internal sealed class JobRun : IDisposable
    {
        internal const string Words = "one two three four five";
        internal const string RecognizedWord = "three";

        /// <summary>
        /// The executor location comes from an assembly metadata attribute keyed "ExecutorFolder";
        /// Single throws unless exactly one such attribute exists.
        /// </summary>
        internal static readonly string ExecutorFolder = typeof(JobRun).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "ExecutorFolder").Value;
        internal static readonly string LogFile = Path.Combine(ExecutorFolder, "Logs", "SEESpKitSRJobExecutor.log");

        /// <summary>
        /// Each instance gets its own folder named by a new GUID without dashes, so runs never see
        /// each other's files.
        /// </summary>
        internal string Folder { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "seespkit-tests", Guid.NewGuid().ToString("N"))).FullName;
        internal string JobFile => Path.Combine(Folder, "job.json");
        internal int ExitCode { get; private set; }
        internal string Output { get; private set; }
        internal string Log { get; private set; }

        internal string PathOf(string name) => Path.Combine(Folder, name);

        /// <summary>
        /// Names only, without the folder, sorted ordinally so tests can compare against a fixed
        /// array.
        /// </summary>
        internal string[] Files => Directory.GetFiles(Folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();

        internal int RealReturnValue => JObject.Parse(File.ReadAllText(PathOf("JobExecutionResults.json")))["RealReturnValue"].Value<int>();

        internal string Rtf => File.ReadAllText(PathOf("RecognitionResult.rtf"));

        /// <summary>
        /// Writes a job file for the dictation in the folder; each field can be overridden.
        /// </summary>
        internal JobRun WriteJob(string dictation, Action<JObject> change = null)
        {
            // JobID is built from the folder name, so it is unique per JobRun, and both dictation
            // paths point at the same file in the folder.
            var job = new JObject
            {
                ["JobID"] = "job-" + Path.GetFileName(Folder),
                ["OriginalDictationFullFileSpec"] = PathOf(dictation),
                ["SourceDictationFullFileSpec"] = PathOf(dictation),
                ["AudioLengthInSeconds"] = 5,
                ["SpeechKitServiceUrl"] = "https://speechkit.invalid/",
                ["SpeechKitOrganizationToken"] = "organization-token",
                ["SpeechKitProfileName"] = "drsmith",
                ["SpeechKitLanguage"] = "en-US",
                ["SpeechKitTopic"] = "GeneralMedicine",
                ["IsEncrypted"] = false,
                ["DocumentToken"] = "document-token",
            };
            // The change callback edits the object before it is written, which is how tests make
            // single fields invalid.
            change?.Invoke(job);
            File.WriteAllText(JobFile, job.ToString(Formatting.Indented));
            return this;
        }

        /// <summary>
        /// Speaks the test words into a WAV file in the folder.
        /// </summary>
        internal string Speak(string name = "dictation.wav")
        {
            // Voice en-us at speed 140 speaks Words, which contains RecognizedWord, so recognition
            // tests can look for that word.
            Tool("espeak-ng", "-v", "en-us", "-s", "140", "-w", PathOf(name), Words);
            return name;
        }

        internal JobRun Run(params string[] arguments)
        {
            // The length of the log before the run is the offset where this run's lines begin; if
            // there is no log yet, reading starts at 0.
            long logStart = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
            var start = new ProcessStartInfo("mono", Quote(new[] { Path.Combine(ExecutorFolder, "SEESpKitSRJobExecutor.exe") }.Concat(arguments)))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                // Standard error is read asynchronously while standard output is read to the end,
                // so neither pipe can fill up and block the program.
                var error = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd();
                // 180000 ms gives the program three minutes before the test fails.
                Assert.True(process.WaitForExit(180000), "the program did not end");
                Output += error.Result;
                ExitCode = process.ExitCode;
            }
            // FileShare.ReadWrite lets the log be opened even while another handle still has it
            // open for writing.
            using (var log = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                log.Seek(logStart, SeekOrigin.Begin);
                Log = new StreamReader(log).ReadToEnd();
            }
            return this;
        }

        /// <summary>
        /// Exit codes reach a Unix parent modulo 256; JobExecutionResults.json holds the real one.
        /// </summary>
        internal void AssertResult(int code)
        {
            // For example, 1006 reaches the test as exit code 238 (1006 % 256), while
            // JobExecutionResults.json still holds 1006.
            Assert.Equal(code % 256, ExitCode);
            Assert.Equal(code, RealReturnValue);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        internal static string Protect(string password)
        {
            // Uses ProtectedData with CurrentUser scope and no extra entropy, then Base64, so the
            // result is one plain argument string.
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser));
        }

        internal static void Tool(string name, params string[] arguments)
        {
            var start = new ProcessStartInfo(name, Quote(arguments)) { UseShellExecute = false, RedirectStandardError = true };
            using (Process process = Process.Start(start))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // Any nonzero exit fails the test with the tool's standard error in the message.
                Assert.True(process.ExitCode == 0, name + " failed: " + error);
            }
        }

        private static string Quote(IEnumerable<string> arguments)
        {
            // Each argument is wrapped in double quotes with inner quotes backslash-escaped, so
            // "pass:right password" stays one argument despite its space.
            return string.Join(" ", arguments.Select(a => "\"" + a.Replace("\"", "\\\"") + "\""));
        }
    }
}
