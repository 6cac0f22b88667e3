/*
 * Tests recognition runs end to end: a spoken dictation becomes RecognitionResult.rtf, a
 * template's marker is replaced by the text, and errors from the speech service, silent audio or a
 * bad service URL map to their rejection codes. The last test writes a partner ID override into
 * the registry and reads which ID the program reports in its log.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace SEESpKitSRJobExecutor.Tests
{
    public class RecognitionTests
    {
        [Fact]
        public void ADictationIsRecognizedIntoRecognitionResultRtf()
        {
            using (var job = new JobRun())
            {
                job.WriteJob(job.Speak()).Run(job.JobFile);

                job.AssertResult(0);
                Assert.Contains(JobRun.RecognizedWord, job.Rtf);
                // The job file and the input WAV are gone after a successful run; only the
                // results, the RTF and the converted audio remain.
                Assert.Equal(new[] { "JobExecutionResults.json", "RecognitionResult.rtf", "dictation.convertedwav" }, job.Files);
            }
        }

        [Fact]
        public void TheWordsStandAtTheTemplateMarker()
        {
            using (var job = new JobRun())
            {
                // A template in the job folder is used for the result; the regular expression
                // below allows any lowercase words, apostrophes and spaces around the recognized
                // word between "Findings:" and "End.".
                File.WriteAllText(job.PathOf("SKSRTemplate.rtf"), @"{\rtf1\ansi Findings: [RECOGNITION_STARTS_HERE] End.\par}");
                job.WriteJob(job.Speak()).Run(job.JobFile);

                job.AssertResult(0);
                Assert.DoesNotContain("RECOGNITION_STARTS_HERE", job.Rtf);
                Assert.Matches(@"Findings: [a-z' ]*\b" + JobRun.RecognizedWord + @"\b[a-z' ]* End\.", job.Rtf);
            }
        }

        [Fact]
        public void ASpeechKitErrorBecomesItsRejectionCode()
        {
            using (var job = new JobRun())
            {
                // An unknown language code yields rejection code 1006, and no RTF is written.
                job.WriteJob(job.Speak(), j => j["SpeechKitLanguage"] = "xx-XX").Run(job.JobFile);

                job.AssertResult(1006);
                Assert.False(File.Exists(job.PathOf("RecognitionResult.rtf")));
            }
        }

        [Fact]
        public void ASilentDictationOrABadServiceUrlFailsTheJob()
        {
            using (var job = new JobRun())
            {
                // ffmpeg's anullsrc writes two seconds of silence at 16 kHz mono, so there is
                // nothing to recognize and the job ends with 1011.
                JobRun.Tool("ffmpeg", "-loglevel", "error", "-f", "lavfi", "-i", "anullsrc=r=16000:cl=mono", "-t", "2", job.PathOf("silent.wav"));
                job.WriteJob("silent.wav").Run(job.JobFile);
                job.AssertResult(1011);

                // The same folder is reused; WriteJob writes a new job file for this second run,
                // which expects 104 for an unparsable URL.
                job.WriteJob(job.Speak(), j => j["SpeechKitServiceUrl"] = "not a url").Run(job.JobFile);
                job.AssertResult(104);
            }
        }

        [Fact]
        public void ThePartnerIdIsTakenFromTheRegistry()
        {
            // The key is under HKLM, so the test needs rights to create and delete it there.
            const string keyName = @"SOFTWARE\WOW6432Node\Zentevik Speech\SpeechExec\SRServer";
            void setPartnerId(string value)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
                {
                    key.SetValue("SpeechRecognition.SpeechKit.PartnerID", value);
                }
            }
            using (var job = new JobRun())
            {
                try
                {
                    string partnerId = Guid.NewGuid().ToString();
                    setPartnerId(partnerId);
                    job.WriteJob(job.Speak(), j => j["SpeechKitServiceUrl"] = "not a url").Run(job.JobFile);
                    // Log holds only the latest run's lines, so each assertion checks only the run
                    // just made; result codes are not checked here.
                    Assert.Contains("Using override PartnerGUID " + partnerId, job.Log);

                    setPartnerId("not a guid");
                    job.WriteJob(job.Speak(), j => j["SpeechKitServiceUrl"] = "not a url").Run(job.JobFile);
                    Assert.Contains("Using default SpKit PartnerGUID, override non GUID", job.Log);
                }
                finally
                {
                    // The key is removed even when an assertion fails, so later tests do not pick
                    // up an override.
                    Registry.LocalMachine.DeleteSubKey(keyName);
                }
            }
        }
    }
}
