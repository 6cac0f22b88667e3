/*
 * Tests how the program starts: which exit codes it gives for missing arguments, a missing job
 * file, invalid fields or missing audio, and what each run writes to the log, including that token
 * values are hidden. The last test calls ExceptionManager.ExceptionString directly, without
 * starting the program.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;

namespace SEESpKitSRJobExecutor.Tests
{
    public class StartupTests
    {
        [Fact]
        public void BadStartsAreRejectedWithTheirCodes()
        {
            using (var job = new JobRun())
            {
                // With no arguments only the exit code is checked; RealReturnValue is not read,
                // because this case is not asserted through JobExecutionResults.json.
                Assert.Equal(100, job.Run().ExitCode);

                // The folder is still empty, so the job file path does not exist yet; that case is
                // code 101.
                job.Run(job.JobFile);
                job.AssertResult(101);

                job.WriteJob(job.Speak(), j => j["SpeechKitTopic"] = "").Run(job.JobFile);
                job.AssertResult(103);
                Assert.Contains("The following parameters are invalid: SpeechKitTopic", job.Log);
                // Even a rejected job file is removed by the program.
                Assert.False(File.Exists(job.JobFile));

                job.WriteJob("missing.wav").Run(job.JobFile);
                job.AssertResult(6);
            }
        }

        [Fact]
        public void EveryRunIsTraced()
        {
            using (var job = new JobRun())
            {
                job.WriteJob(job.Speak(), j =>
                {
                    // A whitespace-only profile name counts as invalid just like the empty topic,
                    // and both names appear in one log line, profile first.
                    j["SpeechKitProfileName"] = " ";
                    j["SpeechKitTopic"] = "";
                }).Run(job.JobFile);

                // Exactly one entry-assembly line in this run's log section shows the startup
                // trace is written once per run.
                Assert.Single(Regex.Matches(job.Log, "Entry assembly: SEESpKitSRJobExecutor"));
                Assert.Contains("File version  :", job.Log);
                Assert.Contains("OS            :", job.Log);
                Assert.Contains("DPI scaling   :", job.Log);
                Assert.Contains("name:JobID, value:job-", job.Log);
                Assert.Contains("name:SpeechKitLanguage, value:en-US", job.Log);
                Assert.Contains("name:SpeechKitOrganizationToken, value:*HIDDEN*", job.Log);
                Assert.Contains("name:DocumentToken, value:*HIDDEN*", job.Log);
                // The token values themselves must not appear anywhere in the log, only the
                // *HIDDEN* placeholder.
                Assert.DoesNotContain("organization-token", job.Log);
                Assert.DoesNotContain("document-token", job.Log);
                Assert.Contains("ERROR ValidateExecutorParameters - The following parameters are invalid: SpeechKitProfileName SpeechKitTopic", job.Log);
            }
        }

        [Fact]
        public void ExceptionStringCarriesTheInnerException()
        {
            var inner = new IOException("disk gone");
            string text = ExceptionManager.ExceptionString(new ApplicationException("outer failed", inner));

            Assert.Contains("System.ApplicationException: outer failed", text);
            Assert.Contains("System.IO.IOException: disk gone", text);
            // The outer message comes before the inner one in the text.
            Assert.True(text.IndexOf("outer failed") < text.IndexOf("disk gone"));
        }
    }
}
