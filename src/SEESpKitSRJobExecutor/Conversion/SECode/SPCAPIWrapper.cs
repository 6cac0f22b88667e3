/*
 * Wraps a native speech-file library through P/Invoke to convert DSS, MP3, WMA and WAV audio to
 * WAV, to encrypt and decrypt DSS files and to read DPM2 headers. It also has helpers that move
 * header text and timestamps between fixed-size byte arrays and .NET strings and DateTimes.
 * Callers get a header from getEmptyDPM2DssHeader, whose preallocated arrays let the marshaler
 * copy the fixed-size fields, and ReadDpm2Header fills it in place. The Convert methods return the
 * native status code for the caller to compare with SPC_OK. ReadDpm2Header, EncryptDSSFile and
 * DecryptDSSFile instead throw ExSPCAPIError on any other code. The string and timestamp helpers
 * keep no state and work only on the arrays passed in.
 */
using System;
using System.Runtime.InteropServices;

namespace SEESpKitSRJobExecutor.Conversion.SECode
{
    /// <summary>
    /// Turns off best-fit mapping for the ANSI (LPStr) string marshaling below, so a path character
    /// with no ANSI equivalent becomes '?' instead of a look-alike character that could name a
    /// different file.
    /// </summary>
    [BestFitMapping(false)]
    public class SPCAPIWrapper
    {

        /// <summary>
        /// Declares no StructLayout, so the C# default of sequential layout applies and the fields
        /// marshal in the order declared; the leading fields must keep this order to match the
        /// native format block.
        /// </summary>
        public struct CELPFORMAT
        {
            public short wFormatTag;
            public short nChannels;			/* number of channels (i.e. mono, stereo) */
            public int nSamplesPerSec;		/* sample rate */
            public int nAvgBytesPerSec;		/* for buffer estimation */
            public short nBlockAlign;		/* block size of data */
            public short wBitsPerSample;	/* number of bits per sample of mono data */
            public short cbSize;			/* the count in bytes of the size of	extra information (after cbSize) */
            public short usExtraBytes;		/* copy of the PACE_EA_QUALITY extra-bit */
        };

        /// <summary>
        /// Same leading fields as CELPFORMAT, followed by sixteen shorts (usExtraBytes plus
        /// usExtraBytes1 to 15), which gives SMSPCReadWAVFormat 32 bytes of room after cbSize;
        /// lWAVFormatSize tells the native call how large the passed block is.
        /// </summary>
        public struct CELPFORMAT2
        {
            public short wFormatTag;
            public short nChannels;			/* number of channels (i.e. mono, stereo) */
            public int nSamplesPerSec;		/* sample rate */
            public int nAvgBytesPerSec;		/* for buffer estimation */
            public short nBlockAlign;		/* block size of data */
            public short wBitsPerSample;	/* number of bits per sample of mono data */
            public short cbSize;			/* the count in bytes of the size of	extra information (after cbSize) */
            public short usExtraBytes;		/* copy of the PACE_EA_QUALITY extra-bit */
            public short usExtraBytes1;
            public short usExtraBytes2;
            public short usExtraBytes3;
            public short usExtraBytes4;
            public short usExtraBytes5;
            public short usExtraBytes6;
            public short usExtraBytes7;
            public short usExtraBytes8;
            public short usExtraBytes9;
            public short usExtraBytes10;

            public short usExtraBytes11;
            public short usExtraBytes12;
            public short usExtraBytes13;
            public short usExtraBytes14;
            public short usExtraBytes15;
        };

        /// <summary>
        /// Same fields as CELPFORMAT but it ends at cbSize; SMSPCWAVToWAVWithoutExtraBytes takes
        /// this shorter block as its target format.
        /// </summary>
        public struct CELPFORMAT_WITHOUTEXTRABYTES
        {
            public short wFormatTag;
            public short nChannels;			/* number of channels (i.e. mono, stereo) */
            public int nSamplesPerSec;		/* sample rate */
            public int nAvgBytesPerSec;		/* for buffer estimation */
            public short nBlockAlign;		/* block size of data */
            public short wBitsPerSample;	/* number of bits per sample of mono data */
            public short cbSize;			/* the count in bytes of the size of	extra information (after cbSize) */
        };

        /// <summary>
        /// Signature of the native progress callback taken by the conversion, split and join
        /// imports; each Convert method in this class passes null for it and 0 for lCallback.
        /// </summary>
        public delegate int CallBack(int param1, UInt16 param2, int param3);

        /*
         *
         * SIZE OF STRUCTURE IN BYTES
         *
         */
        public const UInt32 DPM2_HEADER_SIZE = 488;

        /*
        // Fixed Parameter type and size Defines
        */
        public const UInt32 DPM2HEADER_AUTHOR_SIZE = 16;
        /// <summary>
        /// Lengths used by getEmptyDPM2DssHeader to allocate the header arrays; each equals the
        /// SizeConst of the matching SMSPC_DPM2_HEADER field, and they must stay equal or
        /// marshaling the header fails.
        /// </summary>
        public const UInt32 DPM2HEADER_DATETIME_SIZE = 6;
        public const UInt32 DPM2HEADER_LENGTH_SIZE = 6;
        public const UInt32 DPM2HEADER_FIRMWARE_SIZE = 4;
        public const UInt32 DPM2HEADER_MACADDRESS_SIZE = 8;
        public const UInt32 DPM2HEADER_OTHER_SIZE = 30;

        public const int OLYMPUSHEADER_WORKTYPE_SIZE = 16;

        public const Int32 OLYMPUSHEADER_WORKTYPE_POSITION = 692; 

        /* SPCapi errorcodes returned */
        public const int SPC_OK = 0;
        public const int SPC_CANCEL = 2;
        /// <summary>
        /// SPC_OK is the only success value; the throwing wrappers treat every other code,
        /// including SPC_CANCEL, as a failure.
        /// </summary>
        public const int SPC_ERR = 10;
        public const int SPC_ERR_NOT_IMPLEMENTED = 11;
        public const int SPC_ERR_INITIALIZE = 12;
        public const int SPC_ERR_FILE_NAME = 13;
        public const int SPC_ERR_OPEN_FILE = 14;
        public const int SPC_ERR_WRITE_FILE = 15;
        public const int SPC_ERR_READ_FILE = 16;
        public const int SPC_ERR_CHANGE_FILESIZE = 17;
        public const int SPC_ERR_INVALID_COMPRESSIONID = 18;
        public const int SPC_ERR_COMPRESSIONID_NOT_SUPPORTED = 19;
        public const int SPC_ERR_MEMORY_ALLOCATION = 20;
        public const int SPC_ERR_INVALID_WAVFMT = 21;
        public const int SPC_ERR_WAVFMT_TOO_SMALL = 22;
        public const int SPC_ERR_WAVFMT_IDENTICAL = 23;
        public const int SPC_ERR_INVALID_CHUNKINFO = 24;
        public const int SPC_ERR_BUFFER_TOO_SMALL = 25;
        public const int SPC_ERR_CHUNK_NOT_EXISTING = 26;
        public const int SPC_ERR_CONVERT = 27;
        public const int SPC_ERR_SNR_TOO_LOW = 28;
        public const int SPC_ERR_CLIPPING_TOO_HIGH = 29;
        public const int SPC_ERR_NOT_ENOUGH_DATA = 30;
        public const int SPC_ERR_CHECKSNDQ_OTHER = 31;
        public const int SPC_ERR_INVALID_POINTER = 32;
        public const int SPC_ERR_NOTPOCKETWAVFILE = 33;
        public const int SPC_ERR_CONSTPASS_TOO_HIGH = 34;
        public const int SPC_ERR_SIGNAL_LEVEL_TOO_LOW = 35;
        public const int SPC_ERR_INVALID_PARAMETER = 36;
        public const int SPC_ERR_FILE_EXISTS = 37;
        public const int SPC_ERR_INVALID_FILE = 38;
        public const int SPC_ERR_FILE_READONLY = 39;
        public const int SPC_ERR_COM_ERROR = 46;
        public const int SPC_ERR_NODSS_HEADER = 47;
        public const int SPC_ERR_NON_ZENTEVIK_DSS = 48;

        /* SMSPCMisc error codes */
        public const int SPC_ERR_FILECOPY = 40;
        public const int SPC_ERR_FILEDELETE = 41;
        public const int SPC_ERR_CRC = 42;
        public const int SPC_ERR_OUT_OF_DISKSPACE = 43;

        /// <summary>
        /// Members after the first take the next implicit values, 1 to 3; SMSPCIsValidDPM2File
        /// writes one of them through its ref argument.
        /// </summary>
        public enum SMSPC_DPM2FILETYPE
        {
            SPCFILETYPE_OTHER = 0,
            SPCFILETYPE_NON_DPM2,
            SPCFILETYPE_DPM2_DICT,
            SPCFILETYPE_DPM2_INS
        }

        /// <summary>
        /// Every ByValArray field is copied inline into the native block, so each managed array
        /// must have exactly its SizeConst length when the struct is passed by ref;
        /// getEmptyDPM2DssHeader allocates the arrays for this.
        /// </summary>
        public struct SMSPC_DPM2_HEADER
        {
            public UInt32 dwSize;
            public UInt32 dwLicenseeId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] szAuthorId;
            public UInt32 dwJobNumber;
            public byte bDictation;
            public byte bEOL;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDictationStartDate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDictationStartTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDictationEndDate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDictationEndTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szLengthOfDictation;
            public byte bPriorityLevel;
            public UInt16 wHeader2VersionID;
            public UInt16 wUSBProductID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public sbyte[] szMACAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public sbyte[] szFirmwareVersion;
            public UInt16 wCompressionMode;
            public UInt32 dwExactLengthOfDictation;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDownloadDate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDownloadTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szBarcodeString;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword1Usage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword1String;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword2Usage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword2String;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword3Usage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword3String;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword4Usage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword4String;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword5Usage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szKeyword5String;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szUserString1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public Byte[] szUserString2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 300)]
            public sbyte[] szTemp;
        };

        /// <summary>
        /// Filled by SMSPCReadDSSHeader; as with the DPM2 header, its ByValArray fields need arrays
        /// of their declared lengths before the struct is passed.
        /// </summary>
        public struct SMSPC_DSSHEADER
        {
            public byte bHeaderSectors;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public sbyte[] szSelfIdentifier;
            public UInt16 wVersionId;
            public UInt16 wReleaseId;
            public UInt32 dwLicenseId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] szAuthorId;
            public UInt32 dwJobNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] bObjectWord;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] bProcessWord;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] bStatusWord;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDictationStartDate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDictationStartTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDictationEndDate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szDictationEndTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public sbyte[] szLengthOfDictation;
            public byte bAttributeFlag;
            public byte bPriorityLevel;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public sbyte[] szTargetTranscriptionistId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] baInstructionMark;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 378)]
            public sbyte[] szReserved;
        };

        public struct QRESULTS
        {
            /// <summary>
            /// UnmanagedType.Bool marshals this field as a 4-byte Win32 BOOL, not a single byte.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool acceptable;
            [MarshalAs(UnmanagedType.I4)]
            public Int64 SNRdB;
            [MarshalAs(UnmanagedType.R8)]
            public double clippingPct;
            [MarshalAs(UnmanagedType.R8)]
            public double constpassRatioPct;
            [MarshalAs(UnmanagedType.I4)]
            public Int64 SignalLeveldB;
        }


        /// <summary>
        /// All imports load from the same native module. Each string parameter is marshaled as an
        /// ANSI, null-terminated copy, and each returns an SPC_ status code.
        /// </summary>
        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCWAVGetSndDataLength")]
        private static extern int SMSPCWAVGetSndDataLength([In, MarshalAs(UnmanagedType.LPStr)] string szWAVFileName,
            ref int iDataLengthMs);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCIsValidDPM2File")]
        private static extern int SMSPCIsValidDPM2File([In, MarshalAs(UnmanagedType.LPStr)] string szDPM2FileName,
            ref SMSPC_DPM2FILETYPE fileType);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCReadDSSHeader")]
        private static extern int SMSPCReadDSSHeader([In, MarshalAs(UnmanagedType.LPStr)] string szDSSFileName,
            ref SMSPC_DSSHEADER pSMSPCDSSHeader);


        /// <summary>
        /// Takes the header by ref, so the native code writes into the caller's struct, including
        /// its preallocated arrays.
        /// </summary>
        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCReadDPM2Header")]
        private static extern int SMSPCReadDPM2Header([In, MarshalAs(UnmanagedType.LPStr)] string szDPM2FileName,
            ref SMSPC_DPM2_HEADER pDPM2Header);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCWriteDPM2Header")]
        private static extern int SMSPCWriteDPM2Header([In, MarshalAs(UnmanagedType.LPStr)] string szDPM2FileName,
            ref SMSPC_DPM2_HEADER pDPM2Header);

        /// <summary>
        /// lWAVFormatSize tells the native code how many bytes pwfxDst can hold; for CELPFORMAT2
        /// this is its full size.
        /// </summary>
        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCReadWAVFormat")]
        private static extern int SMSPCReadWAVFormat([In, MarshalAs(UnmanagedType.LPStr)] string szWAVFileName,
            ref CELPFORMAT2 pwfxDst, int lWAVFormatSize);

        /// <summary>
        /// Six-argument overload with a decryption password; the five-argument private instance
        /// overload further down forwards to this one with a null password.
        /// </summary>
        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCDSSToWAV")]
        private static extern int SMSPCDSSToWAV([In, MarshalAs(UnmanagedType.LPStr)] string szDSSFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szWAVFileName,
            ref WAVEFORMATEX pwfxDst,
            CallBack pfnCallback,
            int lCallback,
            [In, MarshalAs(UnmanagedType.LPStr)] string sDecryptionPwd);

        /// <summary>
        /// Returns a status code and reports the answer separately as a nonzero or zero integer in
        /// iBoolResult.
        /// </summary>
        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCIsEncryptedDSSFile")]
        private static extern int SMSPCIsEncryptedDSSFile([In, MarshalAs(UnmanagedType.LPStr)] string szDSSFileName,
            ref Int32 iBoolResult);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCCheckDSSFilePassword")]
        private static extern int SMSPCCheckDSSFilePassword([In, MarshalAs(UnmanagedType.LPStr)] string szDSSFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string sPassword);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCDecryptDSSFile")]
        private static extern int SMSPCDecryptDSSFile([In, MarshalAs(UnmanagedType.LPStr)] string szSrcFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDstFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szPassword);


        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCEncryptDSSFile")]
        private static extern int SMSPCEncryptDSSFile([In, MarshalAs(UnmanagedType.LPStr)] string szSrcFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDstFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szPassword);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCWAVToWAV")]
        private static extern int SMSPCWAVToWAV([In, MarshalAs(UnmanagedType.LPStr)] string szWAVSrcFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szWAVDstFileName,
            ref WAVEFORMATEX pwfxDst,
            CallBack pfnCallback,
            int lCallback);

        /// <summary>
        /// Same shape as SMSPCWAVToWAV, but the target format is the shorter
        /// CELPFORMAT_WITHOUTEXTRABYTES block.
        /// </summary>
        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCWAVToWAVWithoutExtraBytes")]
        private static extern int SMSPCWAVToWAVWithoutExtraBytes([In, MarshalAs(UnmanagedType.LPStr)] string szWAVSrcFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szWAVDstFileName,
            ref CELPFORMAT_WITHOUTEXTRABYTES pwfxDst,
            CallBack pfnCallback,
            int lCallback);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCDSSToDSS")]
        private static extern int SMSPCDSSToDSS([In, MarshalAs(UnmanagedType.LPStr)] string szSrcFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDstFileName,
            ref WAVEFORMATEX pwfxDst,
            CallBack pfnCallback,
            int lCallback,
            [In, MarshalAs(UnmanagedType.LPStr)] string sDecryptionPwd);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCWAVToDSS")]
        private static extern int SMSPCWAVToDSS([In, MarshalAs(UnmanagedType.LPStr)] string szWAVFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDSSFileName,
            ref WAVEFORMATEX pwfxDst,
            short sHeaders,
            CallBack pfnCallback,
            int lCallback);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCMP3ToWAV")]
        private static extern int SMSPCMP3ToWAV([In, MarshalAs(UnmanagedType.LPStr)] string szMP3FileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szWAVFileName,
            ref WAVEFORMATEX pwfxDst,
            CallBack pfnCallback,
            int lCallback);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCWMAToWAV")]
        private static extern int SMSPCWMAToWAV([In, MarshalAs(UnmanagedType.LPStr)] string szWMAFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szWAVFileName,
            ref WAVEFORMATEX pwfxDst,
            CallBack pfnCallback,
            int lCallback);

        /// <summary>
        /// bWriteThrough marshals as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCCopyFile")]
        private static extern int SMSPCCopyFile([In, MarshalAs(UnmanagedType.LPStr)] string szFullSourcePath,
            [In, MarshalAs(UnmanagedType.LPStr)] string szFullDestinationPath,
            [In, MarshalAs(UnmanagedType.Bool)] bool bWriteThrough);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCDeleteFile")]
        private static extern int SMSPCDeleteFile([In, MarshalAs(UnmanagedType.LPStr)] string szFullPath);

        /// <summary>
        /// createdSplitCount is an output: the native call writes the number of pieces it made into
        /// the caller's variable.
        /// </summary>
        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCSplitDSSFile")]
        private static extern int SMSPCSplitDSSFile(
            [In, MarshalAs(UnmanagedType.LPStr)] string szSrcFileName,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDestinationFolder,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDestinationFileMask,
            [In, MarshalAs(UnmanagedType.LPStr)] string szDSSPassword,
            UInt32 splitLength,
            UInt32 overlapLength,
            UInt32 splitCount,
            ref UInt32 createdSplitCount,
            CallBack pfnCallback,
            int lCallback);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCSplitMP3File")]
        private static extern int SMSPCSplitMP3File(
           [In, MarshalAs(UnmanagedType.LPStr)]  string pcszSrcFileName,
            [In, MarshalAs(UnmanagedType.LPStr)]  string pcszDestinationFolder,
            [In, MarshalAs(UnmanagedType.LPStr)]  string pcszDestinationFileMask,
            UInt32 splitLength,
            UInt32 overlapLength,
            UInt32 splitCount,
            ref UInt32 createdSplitCount,
            CallBack pfnCallback,
            int lCallback);

        [DllImport("SpeechExecSpcapiDelayLoad", EntryPoint = "SMSPCJoinDSS")]
        private static extern int SMSPCJoinDSS(
            [In, MarshalAs(UnmanagedType.LPStr)] string pcszSourceFileNameList,
            [In, MarshalAs(UnmanagedType.LPStr)] string pcszDestinationFileName,
            CallBack pfnCallback,
            int lCallback, 
            int lCallbackProgStart,
            int lCallbackProgEnd);

        /// <summary>
        /// Reads the DPM2 header of the given file and returns it filled, or throws ExSPCAPIError
        /// carrying the status code and the file path.
        /// </summary>
        internal SMSPC_DPM2_HEADER ReadDpm2Header(string dpm2FilePath)
        {
            // Starts from a header whose arrays already have their declared lengths and whose
            // dwSize is set, because the native read writes into those arrays by ref.
            SMSPC_DPM2_HEADER dpm2Header = getEmptyDPM2DssHeader();

            int result = SMSPCReadDPM2Header(dpm2FilePath, ref dpm2Header);

            // Any non-OK code, SPC_CANCEL included, is raised as an exception instead of being
            // returned.
            if (result != SPC_OK)
            {
                throw new ExSPCAPIError(result, "SMSPCReadDPM2Header has failed.", dpm2FilePath);
            }

            return dpm2Header;
        }

        /// <summary>
        /// Writes an encrypted copy of the source DSS file to the destination path; a non-OK code
        /// throws ExSPCAPIError with the code but without either path.
        /// </summary>
        internal void EncryptDSSFile(string sSrcDSSFileName, string sDstDSSFileName, string sPassword)
        {
            int iResult = SMSPCEncryptDSSFile(sSrcDSSFileName, sDstDSSFileName, sPassword);
            if (iResult != SPC_OK)
                throw new ExSPCAPIError(iResult, "EncryptDSSFile: SMSPCEncryptDSSFile() has failed.");
        }

        /// <summary>
        /// Unlike the header and encryption wrappers, these Convert methods do not throw on
        /// failure: they return the native status code, and the caller must check it against
        /// SPC_OK.
        /// </summary>
        public int ConvertDSSToWAV(string szDSSFileName, string szWAVFileName, ref WAVEFORMATEX pwfxDst)
        {
            // Five arguments bind to the private instance overload below, which adds a null
            // decryption password before the native call.
            return SMSPCDSSToWAV(szDSSFileName, szWAVFileName, ref pwfxDst, null, 0);
        }

        public int ConvertMP3ToWAV(string szMP3FileName, string szWAVFileName, ref WAVEFORMATEX pwfxDst)
        {
            return SMSPCMP3ToWAV(szMP3FileName, szWAVFileName, ref pwfxDst, null, 0);
        }

        public int ConvertWAVToWAV(string szWAV1FileName, string szWAV2FileName, ref WAVEFORMATEX pwfxDst)
        {
            return SMSPCWAVToWAV(szWAV1FileName, szWAV2FileName, ref pwfxDst, null, 0);
        }

        public int ConvertWMAToWAV(string szWMAFileName, string szWAVFileName, ref WAVEFORMATEX pwfxDst)
        {
            return SMSPCWMAToWAV(szWMAFileName, szWAVFileName, ref pwfxDst, null, 0);
        }

        /// <summary>
        /// Builds a header ready for marshaling: each text and timestamp field gets an array of the
        /// length its SizeConst declares, and dwSize is set to DPM2_HEADER_SIZE (488).
        /// </summary>
        public SPCAPIWrapper.SMSPC_DPM2_HEADER getEmptyDPM2DssHeader()
        {
            return new SPCAPIWrapper.SMSPC_DPM2_HEADER()
            {
                szAuthorId = new byte[ DPM2HEADER_AUTHOR_SIZE],
                szDictationStartDate = new sbyte[ DPM2HEADER_DATETIME_SIZE],
                szDictationStartTime = new sbyte[ DPM2HEADER_DATETIME_SIZE],
                szDictationEndDate = new sbyte[ DPM2HEADER_DATETIME_SIZE],
                szDictationEndTime = new sbyte[ DPM2HEADER_DATETIME_SIZE],
                szLengthOfDictation = new sbyte[ DPM2HEADER_LENGTH_SIZE],
                szMACAddress = new sbyte[ DPM2HEADER_MACADDRESS_SIZE],
                szFirmwareVersion = new sbyte[ DPM2HEADER_FIRMWARE_SIZE],
                szDownloadDate = new sbyte[ DPM2HEADER_DATETIME_SIZE],
                szDownloadTime = new sbyte[ DPM2HEADER_DATETIME_SIZE],
                szBarcodeString = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword1Usage = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword1String = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword2Usage = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword2String = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword3Usage = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword3String = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword4Usage = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword4String = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword5Usage = new byte[ DPM2HEADER_OTHER_SIZE],
                szKeyword5String = new byte[ DPM2HEADER_OTHER_SIZE],
                szUserString1 = new byte[ DPM2HEADER_OTHER_SIZE],
                szUserString2 = new byte[ DPM2HEADER_OTHER_SIZE],
                dwSize = SPCAPIWrapper.DPM2_HEADER_SIZE,
            };
        }

        // Converter function for signed char array type to string.
        public string sbyteArrayToString(
                sbyte[] sbyteArray,
                int iLen
                )
        {
            // The copy buffer has the full iLen so that the later call to byteArrayToString can
            // index it; only the first i bytes get filled.
            byte[] byteArray = new byte[iLen];
            int i = 0;

            // Stops at the first 0 or -1 byte, or after iLen bytes; sbyteArray must hold at least
            // iLen elements unless one of those terminators comes first.
            while (i < iLen && sbyteArray[i] != '\0' && sbyteArray[i] != -1)
            {
                // A negative byte other than -1 before the terminator makes the whole result
                // empty; for example {65, -5, 0} gives "", while {65, 66, 0} gives "AB".
                if (sbyteArray[i] >= 0)
                    byteArray[i] = Convert.ToByte(sbyteArray[i]);
                else
                    return "";
                i++;
            }

            // Passes only the count of bytes copied, so byteArrayToString sees no trailing zeros.
            iLen = i; // set iLen to the correct chars in string
            return byteArrayToString(byteArray, iLen);
        }

        // Converter function for unsigned char array type to string.
        public string byteArrayToString(
            byte[] byteArray,
            int iLen
            )
        {
            // Counts bytes up to the first zero or iLen, whichever comes first; for example {72,
            // 105, 0, 0} with iLen 4 gives a length of 2 and the string "Hi".
            int i = 0;
            while (i < iLen && byteArray[i] != '\0')
                i++;
            iLen = i; // set iLen to the correct chars in string

            // Each byte maps to the char with the same code (0 to 255), so the text is read as
            // Latin-1 rather than decoded as UTF-8 or an ANSI code page.
            char[] charArray = new char[iLen];
            i = 0;
            while (i < iLen)
            {
                try
                {
                    charArray[i] = Convert.ToChar(byteArray[i]);
                }
                catch
                {
                    charArray[i] = Convert.ToChar(SPC_ERR_INVALID_POINTER);
                }
                i++;
            }

            return new string(charArray, 0, iLen);
        }

        public void StringToSByteArray(
                ref sbyte[] byteArray,
                string sString,
                UInt32 iMaxLen
                )
        {
            // Always writes exactly iMaxLen elements: characters first, then zeros to pad, so a
            // shorter string leaves no old bytes behind; byteArray must already be at least
            // iMaxLen long, and characters past iMaxLen are dropped without a terminator.
            for (UInt32 i = 0; i < iMaxLen; i++)
            {
                if (i < sString.Length)
                {
                    try
                    {
                        byteArray[i] = Convert.ToSByte(sString[(int)i]);
                    }
                    catch
                    {
                        // Convert.ToSByte throws for characters above 127, so such a character is
                        // stored as SPC_ERR_INVALID_POINTER's value, 32, instead.
                        byteArray[i] = (sbyte)SPC_ERR_INVALID_POINTER;
                    }
                }
                else
                    byteArray[i] = 0;
            }
        }

        public void StringToByteArray(
                ref byte[] byteArray,
                string sString,
                UInt32 iMaxLen
                )
        {
            // Same fill-and-pad loop as StringToSByteArray, but for unsigned bytes, so characters
            // up to 255 convert directly.
            for (UInt32 i = 0; i < iMaxLen; i++)
            {
                if (i < sString.Length)
                {
                    try
                    {
                        byteArray[i] = Convert.ToByte(sString[(int)i]);
                    }
                    catch
                    {
                        // Convert.ToByte throws for characters above 255, and such a character is
                        // stored as 32, the value of SPC_ERR_INVALID_POINTER.
                        byteArray[i] = (byte)SPC_ERR_INVALID_POINTER;
                    }
                }
                else
                    byteArray[i] = 0;
            }
        }

        /// <summary>
        /// Parses DPM2 text timestamps: byDate holds six ASCII digits YYMMDD and byTime holds
        /// HHMMSS, and both arrays need at least six elements, since only the DateTime constructor
        /// sits inside the try.
        /// </summary>
        public System.DateTime DPM2Timestamp2DateTime
            (sbyte[] byDate
            , sbyte[] byTime
            )
        {
            int iYear = 0;
            int iMonth = 0;
            int iDay = 0;
            int iHour = 0;
            int iMinute = 0;
            int iSecond = 0;

            // Subtracting 48, the code of '0', turns each ASCII digit into its value; for example
            // "04" gives 0 * 10 + 4 = 4.
            iYear = (byDate[0] - 48) * 10 + (byDate[1] - 48);
            // Two-digit years pivot at 90: 00 to 89 map to 2000 to 2089, and 90 to 99 map to 1990
            // to 1999; for example 4 becomes 104 and then 2004, while 95 becomes 1995.
            if (iYear < 90)
                iYear += 100;
            iYear += 1900;
            iMonth = (byDate[2] - 48) * 10 + (byDate[3] - 48);
            iDay = (byDate[4] - 48) * 10 + (byDate[5] - 48);

            iHour = (byTime[0] - 48) * 10 + (byTime[1] - 48);
            iMinute = (byTime[2] - 48) * 10 + (byTime[3] - 48);
            iSecond = (byTime[4] - 48) * 10 + (byTime[5] - 48);
            // Out-of-range fields such as month 13, or non-digit bytes that produce them, make the
            // constructor throw.
            try
            {
                return new System.DateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond);
            }
            catch (System.Exception)
            {
                // On such failure it returns DateTime with zero ticks (DateTime.MinValue) as an
                // invalid marker, not an exception; callers must check for it.
                return new System.DateTime(0);
            }
        }

        /// <summary>
        /// Writes dt as ASCII digits into the caller's existing arrays, which need at least six
        /// elements each; the ref parameters are never reassigned, so the same arrays come back
        /// filled.
        /// </summary>
        public void DateTime2DPM2TimeStamp
            (ref sbyte[] byDate
            , ref sbyte[] byTime
            , System.DateTime dt
            )
        {
            int iYear = 0; // contains 2 digits only, eg: 2004 is 04
            int iMonth = 0;
            int iDay = 0;
            int iHour = 0;
            int iMinute = 0;
            int iSecond = 0;
            sbyte aux1 = 0;
            sbyte aux2 = 0;

            // Only the last two year digits are kept, so with the pivot of DPM2Timestamp2DateTime
            // a round trip holds only for years 1990 to 2089; for example 2090 would read back as
            // 1990.
            iYear = dt.Year % 100;
            iMonth = dt.Month;
            iDay = dt.Day;
            iHour = dt.Hour;
            iMinute = dt.Minute;
            iSecond = dt.Second;

            // Each field is split into tens and units, and '0' (48) is then added to each; for
            // example month 7 gives 0 and 7, stored as '0' and '7'.
            aux1 = Convert.ToSByte(iYear / 10);
            aux2 = Convert.ToSByte(iYear % 10);
            byDate[0] = aux1;
            byDate[1] = aux2;
            byDate[0] += Convert.ToSByte('0');
            byDate[1] += Convert.ToSByte('0');

            aux1 = Convert.ToSByte(iMonth / 10);
            aux2 = Convert.ToSByte(iMonth % 10);
            byDate[2] = aux1;
            byDate[3] = aux2;
            byDate[2] += Convert.ToSByte('0');
            byDate[3] += Convert.ToSByte('0');

            aux1 = Convert.ToSByte(iDay / 10);
            aux2 = Convert.ToSByte(iDay % 10);
            byDate[4] = aux1;
            byDate[5] = aux2;
            byDate[4] += Convert.ToSByte('0');
            byDate[5] += Convert.ToSByte('0');


            aux1 = Convert.ToSByte(iHour / 10);
            aux2 = Convert.ToSByte(iHour % 10);
            byTime[0] = aux1;
            byTime[1] = aux2;
            byTime[0] += Convert.ToSByte('0');
            byTime[1] += Convert.ToSByte('0');

            aux1 = Convert.ToSByte(iMinute / 10);
            aux2 = Convert.ToSByte(iMinute % 10);
            byTime[2] = aux1;
            byTime[3] = aux2;
            byTime[2] += Convert.ToSByte('0');
            byTime[3] += Convert.ToSByte('0');

            aux1 = Convert.ToSByte(iSecond / 10);
            aux2 = Convert.ToSByte(iSecond % 10);
            byTime[4] = aux1;
            byTime[5] = aux2;
            byTime[4] += Convert.ToSByte('0');
            byTime[5] += Convert.ToSByte('0');
        }

        /// <summary>
        /// Fills in a null decryption password so that ConvertDSSToWAV can call the six-argument
        /// import through a five-argument signature.
        /// </summary>
        private int SMSPCDSSToWAV([In, MarshalAs(UnmanagedType.LPStr)] string szDSSFileName
            , [In, MarshalAs(UnmanagedType.LPStr)] string szWAVFileName
            , ref WAVEFORMATEX pwfxDst
            , CallBack pfnCallback
            , int lCallback
            )
        {
            return SMSPCDSSToWAV(szDSSFileName, szWAVFileName, ref pwfxDst, pfnCallback, lCallback, null);
        }

        /// <summary>
        /// Returns true only when the native call sets iBoolResult to a nonzero value; the status
        /// code is not checked, so if the call fails without writing iBoolResult, the result is
        /// false.
        /// </summary>
        internal static bool IsEncryptedDSSFile(string sDSSFileName)
        {
            Int32 iBoolResult = 0;
            SMSPCIsEncryptedDSSFile(sDSSFileName, ref iBoolResult);

            return iBoolResult != 0;
        }

        /// <summary>
        /// Any code other than SPC_OK, including a missing or unreadable file, returns false, just
        /// as a wrong password does.
        /// </summary>
        internal bool CheckDSSFilePassword(string sDSSFileName, string sPassword)
        {
            return SMSPCCheckDSSFilePassword(sDSSFileName, sPassword) == SPC_OK;
        }

        /// <summary>
        /// Static, unlike EncryptDSSFile, so it can be called without an instance; a non-OK code
        /// throws ExSPCAPIError carrying that code.
        /// </summary>
        internal static void DecryptDSSFile(string sSrcDSSFileName, string sDstDSSFileName, string sPassword)
        {
            int iResult = SMSPCDecryptDSSFile(sSrcDSSFileName, sDstDSSFileName, sPassword);
            if (iResult != SPC_OK)
                throw new ExSPCAPIError(iResult, "DecryptDSSFile: SMSPCDecryptDSSFile() has failed.");
        }
    } //of class SPCAPIWrapper
} //of namespace
