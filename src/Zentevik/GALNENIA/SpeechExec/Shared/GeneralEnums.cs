using System;
using System.Runtime.InteropServices;


namespace Zentevik.GALNENIA.SpeechExec.Shared
{
    #region enAcousticRecordingStartedIndicationLevel

    /// <summary>
    /// The fixed Guid gives the enum a stable identity in the exported COM type library. Changing
    /// it breaks COM clients built against it.
    /// </summary>
    [Guid("DE6347C8-6B0B-4AA1-BF71-5AE0B452FEDC")]
    public enum enAcousticRecordingStartedIndicationLevel
    {
        Low         = 0,
        Mid         = 1,
        High        = 2
    }

    #endregion

    #region enAudioFormat

    /// <summary>
    /// Values 1 to 100 are unused. The SpeechAir formats start at 101. The byte rates are 16-bit
    /// samples × rate × 60 s. For example, 16,000 × 2 × 60 = 1,920,000 bytes/min, shown as 1920
    /// Kbyte/min.
    /// </summary>
    [Guid("F1EA2006-9C21-42d7-8D30-C61C964976A2")]
    public enum enAudioFormat
    {
        Unspecified = 0,
        CustomAudioFormat = 3,
        // SpeechAir audio formats:
        CELP = 101,                    // 8 kHz,  ADPCM, 16 Kbyte/min, end-to-end delay  75 ms, encoding & decoding:   1 MIPS
        LPCBB = 102,                   // 8 kHz,   LPC, 19 Kbyte/min, end-to-end delay 180 ms, encoding & decoding:   8 MIPS
        PCM16Bit16kHzMono = 103,       // 16 kHz, PCM, 1920 Kbyte/min                                      encoding & decoding: <1 MIPS
        /// <summary>
        /// 11,025 × 2 × 60 = 1,323,000 bytes/min, consistent with the value shown.
        /// </summary>
        PCM16Bit11025HzMono = 104,     // 11 kHz, PCM, 1323 Kbyte/min                                      encoding & decoding: <1 MIPS
        PCM16Bit8kHzMono = 105,        //  8 kHz, PCM,  960 Kbyte/min                                      encoding & decoding: <1 MIPS
        PCM16Bit22050HzMono = 106,     // 22 kHz, PCM, 2756 Kbyte/min                                      encoding & decoding: <1 MIPS
        CELP8kHzMono = 107,
        STANDARDPLAY = 108,            // 16 kHz, ADPCM, 64Kbyte/min
        LONGPLAYmobile = 109,          //  8 kHz, GSM,   61Kbyte/min    --encoded only if license available
        GSM610_11025HzMono = 110,      // 11 kHz, GSM,  128Kbyte/min   --encoded only if license available
        GSM610_8kHzMono = 111,         //  8 kHz, GSM,   96Kbyte/min    --encoded only if license available
        IMAADPCM4Bit8kHzMono = 112,
        CCITTALaw8Bit8kHzMono = 113,
        CCITTuLaw8Bit8kHzMono = 114,
        QUALITYPLAY = 115,             // 16 kHz, ADPCM
        ZentevikSpeexHQ = 116,          // 16 kHz, Speex
        ZentevikSpeexLQ = 117           // 11 kHz, Speex
    }

    #endregion

    #region enBasicTypes

    /// <summary>
    /// UNKNOWN is -1, so default(enBasicTypes) is BOOL and not UNKNOWN. enGridColumnDataTypes
    /// copies these values, so renumbering here changes that enum too.
    /// </summary>
    public enum enBasicTypes
    {
        UNKNOWN = -1,
        BOOL = 0,
        DATETIME = 1,
        DATE = 2,
        DIRECTORY = 3,
        ENUM = 4,
        FILE = 5,
        FLOAT = 6,
        INTEGER = 7,
        MULTIENUM = 8,
        STRING   = 9,
        DOCUMENT = 10
    }

    #endregion

    #region enStringEditTypes

    /// <summary>
    /// Simple is 0 and is the default. The two list modes differ only in whether free text may be
    /// entered.
    /// </summary>
    public enum enStringEditTypes
    {
        Simple = 0,
        EditableList = 1,
        ReadOnlyList = 2
    }

    #endregion

    #region enWorklistUserRoleEnum

    /// <summary>
    /// The fixed Guid keeps this enum's COM identity stable. Undefined is -1, so
    /// default(enWorklistUserRoleEnum) is Author.
    /// </summary>
    [Guid("F1EA3103-9C21-42d7-8D30-C61C964976A2")]
    public enum enWorklistUserRoleEnum
    {
        Undefined = -1,
        Author = 0,
        Transcriptionist = 1,
        /// <summary>
        /// Kept far from the real roles so it can never collide with an added role.
        /// </summary>
        RESERVED_PlayerRecorder = 1000000    // Reserved for DS Player and DS Scheduler 
    }

    #endregion
}
