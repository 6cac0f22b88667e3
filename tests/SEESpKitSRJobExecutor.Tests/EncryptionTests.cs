/*
 * Tests that encrypted dictations are decrypted with the password given as the second program
 * argument, and that a wrong password rejects the job. Encrypt builds the encrypted file from
 * spoken test words with openssl, and each theory runs once for a plain WAV name and once for a
 * DSS name, which also gets a leading marker.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace SEESpKitSRJobExecutor.Tests
{
    public class EncryptionTests
    {
        private const string Password = "right password";

        /// <summary>
        /// The salted format of openssl enc, named .wav; the converter library stand-in's encrypted
        /// DSS has the marker 0x03 'e' 'n' 'c' before it. The salt is fixed (openssl then writes no
        /// header, so it is written here) so that a wrong password always fails the same way.
        /// </summary>
        private static string Encrypt(JobRun job, string dictation)
        {
            string spoken = job.Speak("spoken.wav");
            // The hex after -S is the same salt whose eight bytes are written into the header
            // below, so header and ciphertext agree.
            JobRun.Tool("openssl", "enc", "-aes-256-cbc", "-pbkdf2", "-iter", "10000", "-md", "sha256", "-S", "0011223344556677",
                "-pass", "pass:" + Password, "-in", job.PathOf(spoken), "-out", job.PathOf("encrypted"));
            // Only names ending in .dss get the four marker bytes; a .wav name gets an empty
            // prefix, so the file starts directly with "Salted__".
            byte[] marker = dictation.EndsWith(".dss") ? new byte[] { 3, (byte)'e', (byte)'n', (byte)'c' } : new byte[0];
            byte[] header = Encoding.ASCII.GetBytes("Salted__").Concat(new byte[] { 0x00, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77 }).ToArray();
            File.WriteAllBytes(job.PathOf(dictation), marker.Concat(header).Concat(File.ReadAllBytes(job.PathOf("encrypted"))).ToArray());
            // Only the assembled dictation is left in the folder, which is why the file lists
            // asserted below need not allow for these intermediate files.
            File.Delete(job.PathOf(spoken));
            File.Delete(job.PathOf("encrypted"));
            return dictation;
        }

        [Theory]
        [InlineData("dictation.wav")]
        [InlineData("dictation.dss")]
        public void AnEncryptedDictationIsDecryptedWithThePasswordArgument(string dictation)
        {
            using (var job = new JobRun())
            {
                // The password goes through JobRun.Protect, so the program receives it protected
                // for the current user and Base64-encoded, not as clear text.
                job.WriteJob(Encrypt(job, dictation)).Run(job.JobFile, JobRun.Protect(Password));

                job.AssertResult(0);
                Assert.Contains(JobRun.RecognizedWord, job.Rtf);
                // The encrypted input and the job file are no longer in the folder; the audio is
                // left only as the converted file with the _decrypted suffix.
                Assert.Equal(new[] { "JobExecutionResults.json", "RecognitionResult.rtf", "dictation_decrypted.convertedwav" }, job.Files);
            }
        }

        [Theory]
        [InlineData("dictation.wav")]
        [InlineData("dictation.dss")]
        public void AWrongPasswordRejectsTheJobAndLeavesNoAudio(string dictation)
        {
            using (var job = new JobRun())
            {
                job.WriteJob(Encrypt(job, dictation)).Run(job.JobFile, JobRun.Protect("wrong password"));

                // Rejection code 26 is checked both as the exit code and in
                // JobExecutionResults.json, and no decrypted or converted audio may remain.
                job.AssertResult(26);
                Assert.Equal(new[] { "JobExecutionResults.json" }, job.Files);
                // The log line is checked only for DSS input, because the asserted text comes from
                // the DSS decryption path.
                if (dictation.EndsWith(".dss"))
                {
                    Assert.Contains("DecryptInputAudioFile - DecryptDSSFile: SMSPCDecryptDSSFile() has failed.", job.Log);
                }
            }
        }
    }
}
