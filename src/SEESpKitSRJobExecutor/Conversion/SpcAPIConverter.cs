/*
 * Converts the audio file named by the first command-line argument into a WAV with a fixed 16 kHz
 * mono 16-bit PCM format, using the native SPCAPI wrapper. Init checks the arguments and that the
 * file exists, throws a specific exception for each failure, and returns the instance so Convert
 * can be chained. Convert derives the output path, and PerformConvert picks the wrapper method
 * from the extension. Native result codes become a MainReturnValue by adding them to SPC_ERR_BASE;
 * both 0 and the identical-format code count as success.
 */
using System;
using System.IO;
using System.Diagnostics;
using SEESpKitSRJobExecutor.Conversion.Extensions;
using SEESpKitSRJobExecutor.Conversion.SECode;

namespace SEESpKitSRJobExecutor.Conversion
{
    /// <summary>
    /// Code converted from native Visual Studio application: SPCAPIConvApp
    /// </summary>
    public class SpcAPIConverter
    {
        private String[] m_args;
        /// <summary>
        /// Null until Init succeeds; Convert checks it to detect that Init was not called.
        /// </summary>
        private FileInfo m_sourceAudioFile;

        public SpcAPIConverter Init(String[] commandLineArgs)
        {
            // A null argument array, an empty array or an empty first argument are all reported as
            // an incorrect command line.
            if (commandLineArgs == null || commandLineArgs.Length == 0 || string.IsNullOrEmpty(commandLineArgs[0]))
            {
                throw new Exceptions.SPCAPIConvCommandLineIncorrectException();
            }

            if (string.IsNullOrEmpty(commandLineArgs[0]))
            {
                throw new Exceptions.SPCAPIConvInputFileNameEmptyException();
            }

            m_args = commandLineArgs;

            m_sourceAudioFile = new FileInfo(m_args[0]);

            // FileExists reports both a caught exception and a nullable flag. An exception or a
            // null flag means the path itself is unusable, while false means the path is well
            // formed but the file is absent.
            var doesFileExists = m_sourceAudioFile.FileExists();

            if (doesFileExists.ExceptionCaught != null || !doesFileExists.IsFileExists.HasValue)
            {
                throw new Exceptions.SPCAPIConvInputFileNameInvalidException(doesFileExists.ExceptionCaught);
            }

            if (!doesFileExists.IsFileExists.Value)
            {
                throw new Exceptions.SPCAPIConvInputFileNotExistsException();
            }

            return this;
        }

        public MainReturnValue Convert()
        {
            if (m_sourceAudioFile == null)
            {
                return MainReturnValue.InputFileNameIsEmpty;
            }

            String extensionToLower = m_sourceAudioFile.Extension.ToLower();
            // The output sits next to the source with only the extension replaced, e.g.
            // C:\in\memo.dss becomes C:\in\memo.convertedwav, so a .convertedwav source targets
            // itself.
            ConvertedAudioFileName = Path.ChangeExtension(m_sourceAudioFile.FullName, ".convertedwav");

            return PerformConvert(extensionToLower, ConvertedAudioFileName);
        }

        private MainReturnValue PerformConvert(String extensionToLower, String targetAudioFileName)
        {
            // The starting value SPC_ERR is what remains if the native call throws, since the
            // exception is only logged. That case is returned as status 1010.
            int iret = (int)SPCAPIErrorCodes.SPC_ERR;

            Console.WriteLine("Starting to convert {0} file to {1}", extensionToLower, targetAudioFileName);
            
            var sw = Stopwatch.StartNew();

            try
            {
                var targetWaveFormat = getTargetWaveFormat(m_sourceAudioFile);
                var apiWrapper = new SPCAPIWrapper();

                // Extensions are matched with Contains on the lowercased text, and .wav is tested
                // first. An unknown extension returns straight out of the try and skips the result
                // log, but finally still stops the timer.
                if(extensionToLower.Contains(".wav") || extensionToLower.Contains(".convertedwav"))
                {
                    iret = apiWrapper.ConvertWAVToWAV(m_sourceAudioFile.FullName, targetAudioFileName, ref targetWaveFormat);
                }
                else if (extensionToLower.Contains(".dss") || extensionToLower.Contains(".ds2"))
                {
                    iret = apiWrapper.ConvertDSSToWAV(m_sourceAudioFile.FullName, targetAudioFileName, ref targetWaveFormat);
                }
                else if (extensionToLower.Contains(".mp3"))
                {
                    iret = apiWrapper.ConvertMP3ToWAV(m_sourceAudioFile.FullName, targetAudioFileName, ref targetWaveFormat);
                }
                else if (extensionToLower.Contains(".wma"))
                {
                    iret = apiWrapper.ConvertWMAToWAV(m_sourceAudioFile.FullName, targetAudioFileName, ref targetWaveFormat);
                }
                else
                    return MainReturnValue.InputAudioFileExtensionIsNotSupported;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error when converting file: {0} ", m_sourceAudioFile);
                Console.WriteLine("Exception details: {0} ", ex);
                Console.WriteLine("InnerException details: {0} ", ex.InnerException);
            }
            finally
            {
                sw.Stop();
            }

            Console.WriteLine("Conversion result: {0} millisecs: {1}", iret, sw.ElapsedMilliseconds);
                        
            // An identical-format result means the source already has the target format. The
            // source is copied over the output with overwrite, unless the source is that output
            // already, and the result is counted as success.
            if (iret != 0 && iret == (int)SPCAPIErrorCodes.SPC_ERR_WAVFMT_IDENTICAL)
            {
                if (m_sourceAudioFile.FullName != targetAudioFileName)
                    File.Copy(m_sourceAudioFile.FullName, targetAudioFileName, true);
                iret = 0;
            }

            // Any other nonzero code becomes SPC_ERR_BASE plus that code, so the caller can get
            // the native code back by subtracting the base.
            if (iret != 0)
                return (MainReturnValue)((int)MainReturnValue.SPC_ERR_BASE + iret);

            return MainReturnValue.Success;
        }
        /// <summary>
        /// Builds the same target format whatever the source: PCM tag 1, one channel, 16000
        /// samples/s at 16 bits. Block align is therefore 1 × 16 / 8 = 2 bytes, and the byte rate
        /// is 16000 × 2 = 32000.
        /// </summary>
        private WAVEFORMATEX getTargetWaveFormat(FileInfo sourceFileInfo)
        {
            var targetWaveFormat = new WAVEFORMATEX(0);

            targetWaveFormat.wFormatTag = 1;
            targetWaveFormat.nChannels = 1;
            targetWaveFormat.nSamplesPerSec = 16000;
            targetWaveFormat.nAvgBytesPerSec = 32000;
            targetWaveFormat.nBlockAlign = 2;
            targetWaveFormat.wBitsPerSample = 16;

            return targetWaveFormat;
        }

        /// <summary>
        /// Set by Convert before the native call, so it holds the intended output path even when
        /// conversion fails; null before Convert.
        /// </summary>
        public String ConvertedAudioFileName { get; private set; }
    }
}
