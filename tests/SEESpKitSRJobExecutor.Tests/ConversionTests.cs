/*
 * End-to-end xUnit tests of the dictation conversion step. Each test builds a dictation in a
 * JobRun folder with ffmpeg, runs the job, and checks the exit result, the recognized text in the
 * RTF and the files that are left.
 */
using System;
using System.IO;
using Xunit;

namespace SEESpKitSRJobExecutor.Tests
{
    public class ConversionTests
    {
        [Theory]
        [InlineData("dictation.mp3")]
        [InlineData("dictation.wma")]
        [InlineData("dictation.dss")]
        [InlineData("stereo.wav")]
        public void TheDictationIsConvertedTo16KHzMono16BitPcmFirst(string dictation)
        {
            using (var job = new JobRun())
            {
                // Every case is made stereo at 44100 Hz, so none of them is already 16 kHz mono.
                // Only .wma is written as ASF; the others hold WAV data under their own extension,
                // which names the mp3 and dss cases but not their content.
                JobRun.Tool("ffmpeg", "-loglevel", "error", "-i", job.PathOf(job.Speak("spoken.wav")), "-ac", "2", "-ar", "44100",
                    "-f", Path.GetExtension(dictation) == ".wma" ? "asf" : "wav", job.PathOf(dictation));
                File.Delete(job.PathOf("spoken.wav"));
                job.WriteJob(dictation).Run(job.JobFile);

                job.AssertResult(0);
                Assert.Contains(JobRun.RecognizedWord, job.Rtf);
                byte[] header = File.ReadAllBytes(job.PathOf(Path.ChangeExtension(dictation, ".convertedwav")));
                // The offsets are those of a canonical WAV header whose fmt chunk starts at byte
                // 12: byte 20 is the format tag (1 = PCM), 22 the channels (1), 24 the sample rate
                // (16000) and 34 the bits per sample (16).
                Assert.Equal(1, BitConverter.ToInt16(header, 20));
                Assert.Equal(1, BitConverter.ToInt16(header, 22));
                Assert.Equal(16000, BitConverter.ToInt32(header, 24));
                Assert.Equal(16, BitConverter.ToInt16(header, 34));
            }
        }

        /// <summary>
        /// A dictation that is already a converted file is its own output, and is kept.
        /// </summary>
        [Theory]
        [InlineData("dictation.wav")]
        [InlineData("dictation.convertedwav")]
        public void AWavAlreadyInTheTargetFormatIsCopiedAsItIs(string dictation)
        {
            using (var job = new JobRun())
            {
                JobRun.Tool("ffmpeg", "-loglevel", "error", "-i", job.PathOf(job.Speak("spoken.wav")), "-ac", "1", "-ar", "16000", "-c:a", "pcm_s16le", "-f", "wav", job.PathOf(dictation));
                byte[] original = File.ReadAllBytes(job.PathOf(dictation));
                job.WriteJob(dictation).Run(job.JobFile);

                job.AssertResult(0);
                Assert.Contains(JobRun.RecognizedWord, job.Rtf);
                Assert.Contains("Conversion result: 23 ", job.Output);
                // The converted file must equal the input byte for byte. For
                // dictation.convertedwav it is the same path, so that file was kept in place.
                Assert.Equal(original, File.ReadAllBytes(job.PathOf("dictation.convertedwav")));
            }
        }

        [Theory]
        [InlineData("dictation.ogg")]
        [InlineData("noaudio.mp3")]
        public void AnUnsupportedOrBrokenDictationFailsTheConversion(string dictation)
        {
            using (var job = new JobRun())
            {
                if (dictation == "noaudio.mp3")
                {
                    // Plain text under an .mp3 name, so the extension looks supported but the
                    // content is not audio.
                    File.WriteAllText(job.PathOf(dictation), "this is no audio");
                }
                else
                {
                    JobRun.Tool("ffmpeg", "-loglevel", "error", "-i", job.PathOf(job.Speak("spoken.wav")), job.PathOf(dictation));
                    File.Delete(job.PathOf("spoken.wav"));
                }
                job.WriteJob(dictation).Run(job.JobFile);

                job.AssertResult(23);
                // After a failed conversion, job.Files must list the results file and nothing
                // else.
                Assert.Equal(new[] { "JobExecutionResults.json" }, job.Files);
            }
        }
    }
}
