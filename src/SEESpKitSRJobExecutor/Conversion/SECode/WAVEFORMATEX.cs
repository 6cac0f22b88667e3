using System.Runtime.InteropServices;

namespace SEESpKitSRJobExecutor.Conversion.SECode
{
    /// <summary>
    /// Sequential layout matching the native format structure that the converter library reads;
    /// field order and widths must not change. The extra format bytes follow cbSize.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WAVEFORMATEX
    {
        public short wFormatTag;
        public short nChannels;         /* number of channels (i.e. mono, stereo) */
        public int nSamplesPerSec;      /* sample rate */
        public int nAvgBytesPerSec;     /* for buffer estimation */
        public short nBlockAlign;       /* block size of data */
        public short wBitsPerSample;    /* number of bits per sample of mono data */
        public short cbSize;            /* the count in bytes of the extra information (after cbSize) */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = WAVEFORMATEXConstants.MAX_WAVEFORMATEX_EXTRA_SIZE)]
        public byte[] extraBytes;

        /// <summary>
        /// All fields zero but cbSize; the extra bytes are allocated at their full size.
        /// </summary>
        public WAVEFORMATEX(short cbSize)
        {
            wFormatTag = 0;
            nChannels = 0;
            nSamplesPerSec = 0;
            nAvgBytesPerSec = 0;
            nBlockAlign = 0;
            wBitsPerSample = 0;
            this.cbSize = cbSize;
            extraBytes = new byte[WAVEFORMATEXConstants.MAX_WAVEFORMATEX_EXTRA_SIZE];
        }
    }
}
