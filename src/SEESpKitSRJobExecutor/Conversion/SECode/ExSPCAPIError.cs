/*
 * Wraps a numeric error code from the native SPCAPI conversion library in an exception and turns
 * it into a readable code name and a matching HResult. Most constructors chain down to the
 * message-only constructor to set the base message, then store the code and call Init, which runs
 * the switch in CreateSpcApiInfo. The code must be stored before Init because the switch reads it.
 * The constructor that takes an inner exception skips that chain, and for a DllNotFoundException
 * it sets the HResult directly without naming the code. The code, its name and an optional file
 * name are exposed through read-only properties, and ToString puts the name in front.
 */
using System;
using System.Runtime.InteropServices;

namespace SEESpKitSRJobExecutor.Conversion.SECode
{
    [System.Serializable()]
    [ComVisible(false)]
    public class ExSPCAPIError : System.ApplicationException
    {
        /// <summary>
        /// The native code as passed in; it stays 0 when only the message-only constructor runs.
        /// </summary>
        private int m_iSPCAPIErrorCode;
        /// <summary>
        /// Code name chosen by CreateSpcApiInfo. It stays null when that switch never runs, as with
        /// the message-only constructor and the DllNotFoundException path.
        /// </summary>
        private String m_strSPCAPIErrorMsg;
        /// <summary>
        /// Set only by the constructors that take a file name; null otherwise.
        /// </summary>
        private String m_strFileName;
        /// <summary>
        /// Copy of the message, assigned only inside the message-only constructor, so the
        /// inner-exception constructor leaves it null.
        /// </summary>
        private String m_message;

        /// <summary>
        /// Chains through the int constructor, so it ends with code SPC_ERR, name "SPC_ERR",
        /// HResult E_FAIL and message "SPCAPIErrorException".
        /// </summary>
        public ExSPCAPIError() : this((int)SPCAPIErrorCodes.SPC_ERR)
        {
        }

        /// <summary>
        /// This constructor only sets the message. The error code stays 0 and HResult stays at
        /// the base default, because Init is not called.
        /// </summary>
        public ExSPCAPIError(String msg) : base(msg)
        {
            m_message = msg;
        }

        /// <summary>
        /// This constructor supplies a fixed default message, which Message returns.
        /// </summary>
        public ExSPCAPIError(int iSPCAPIErrorCode) : this(iSPCAPIErrorCode, "SPCAPIErrorException")
        {
        }

        /// <summary>
        /// this(message) runs first and only sets the base message. The code is stored next and
        /// Init then maps it; calling Init before the assignment would map the unset field instead.
        /// </summary>
        public ExSPCAPIError(int iSPCAPIErrorCode, String message) : this(message)
        {
            m_iSPCAPIErrorCode = iSPCAPIErrorCode;
            Init();
        }

        /// <summary>
        /// Same order as the two-argument form, and it also records the file name for the FileName
        /// property.
        /// </summary>
        public ExSPCAPIError(int iSPCAPIErrorCode, String message, String strFilename) : this(message)
        {
            m_iSPCAPIErrorCode = iSPCAPIErrorCode;
            m_strFileName = strFilename;
            Init();
        }

        /// <summary>
        /// Calls the base constructor directly so the inner exception is kept, which means the
        /// message-only constructor does not run here.
        /// </summary>
        public ExSPCAPIError(int iSPCAPIErrorCode, String message, String strFilename, System.Exception innerException) : base(message, innerException)
        {
            m_iSPCAPIErrorCode = iSPCAPIErrorCode;
            m_strFileName = strFilename;

            // A missing native DLL is reported as SPX_E_MISSINGCOMPONENT whatever code was passed.
            // Init is not called, so SPCAPIErrorMsg stays null while SPCAPIErrorCode still holds
            // the passed code.
            if (innerException is DllNotFoundException)
            {
                SetErrorCode(_HResults.SPX_E_MISSINGCOMPONENT);
            }
            else
            {
                Init();
            }
        }

        public String FileName
        {
            get { return m_strFileName; }
        }

        /// <summary>
        /// Maps the stored code to its name and an HResult in a single switch. Several codes share
        /// one HResult, so HResult alone cannot tell them apart. For example, SPC_ERR_CONVERT gives
        /// the name "SPC_ERR_CONVERT" and HResult SPX_E_FILE_CONVERSION, while SPC_ERR_SNR_TOO_LOW
        /// and SPC_ERR_BUFFER_TOO_SMALL both give E_FAIL.
        /// </summary>
        private void CreateSpcApiInfo()
        {
            switch (m_iSPCAPIErrorCode)
            {
                case (int)SPCAPIErrorCodes.SPC_ERR:
                    m_strSPCAPIErrorMsg = "SPC_ERR";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_NOT_IMPLEMENTED:
                    m_strSPCAPIErrorMsg = "SPC_ERR_NOT_IMPLEMENTED";
                    SetErrorCode(_HResults.E_NOTIMPL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_INITIALIZE:
                    m_strSPCAPIErrorMsg = "SPC_ERR_INITIALIZE";
                    SetErrorCode(_HResults.SPX_E_NOT_INITIALIZED);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_FILE_NAME:   /* e.g. file name to long */
                    m_strSPCAPIErrorMsg = "SPC_ERR_FILE_NAME";
                    SetErrorCode(_HResults.SPX_E_INVALIDFILENAME);
                    break;
                // Open, write, read and file-size failures all map to the same file-in-use
                // HResult, so only SPCAPIErrorCode tells them apart.
                case (int)SPCAPIErrorCodes.SPC_ERR_OPEN_FILE:
                    m_strSPCAPIErrorMsg = "SPC_ERR_OPEN_FILE";
                    SetErrorCode(_HResults.OS_E_FILE_BEING_USED_BY_OTHER_PROCESS_1);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_WRITE_FILE:  /* e.g. file access denied */
                    m_strSPCAPIErrorMsg = "SPC_ERR_WRITE_FILE";
                    SetErrorCode(_HResults.OS_E_FILE_BEING_USED_BY_OTHER_PROCESS_1);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_READ_FILE:   /* e.g. file access denied */
                    m_strSPCAPIErrorMsg = "SPC_ERR_READ_FILE";
                    SetErrorCode(_HResults.OS_E_FILE_BEING_USED_BY_OTHER_PROCESS_1);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_CHANGE_FILESIZE: /* e.g. file access denied */
                    m_strSPCAPIErrorMsg = "SPC_ERR_CHANGE_FILESIZE";
                    SetErrorCode(_HResults.OS_E_FILE_BEING_USED_BY_OTHER_PROCESS_1);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_INVALID_COMPRESSIONID:
                    m_strSPCAPIErrorMsg = "SPC_ERR_INVALID_COMPRESSIONID";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_COMPRESSIONID_NOT_SUPPORTED:
                    m_strSPCAPIErrorMsg = "SPC_ERR_COMPRESSIONID_NOT_SUPPORTED";
                    SetErrorCode(_HResults.COR_E_NOTSUPPORTED);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_MEMORY_ALLOCATION:
                    m_strSPCAPIErrorMsg = "SPC_ERR_MEMORY_ALLOCATION";
                    SetErrorCode(_HResults.COR_E_OUTOFMEMORY);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_INVALID_WAVFMT:
                    m_strSPCAPIErrorMsg = "SPC_ERR_INVALID_WAVFMT";
                    SetErrorCode(_HResults.COR_E_UNSUPPORTEDFORMAT);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_WAVFMT_TOO_SMALL:
                    m_strSPCAPIErrorMsg = "SPC_ERR_WAVFMT_TOO_SMALL";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_WAVFMT_IDENTICAL:
                    m_strSPCAPIErrorMsg = "SPC_ERR_WAVFMT_IDENTICAL";
                    SetErrorCode(_HResults.SPX_E_WAVFMT_IDENTICAL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_INVALID_CHUNKINFO:
                    m_strSPCAPIErrorMsg = "SPC_ERR_INVALID_CHUNKINFO";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_BUFFER_TOO_SMALL:
                    m_strSPCAPIErrorMsg = "SPC_ERR_BUFFER_TOO_SMALL";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_CHUNK_NOT_EXISTING:
                    m_strSPCAPIErrorMsg = "SPC_ERR_CHUNK_NOT_EXISTING";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_CONVERT:
                    m_strSPCAPIErrorMsg = "SPC_ERR_CONVERT";
                    SetErrorCode(_HResults.SPX_E_FILE_CONVERSION);
                    break;
                // The sound-quality codes that follow (SNR, clipping, too little data, other check
                // failures) all fall back to E_FAIL.
                case (int)SPCAPIErrorCodes.SPC_ERR_SNR_TOO_LOW:
                    m_strSPCAPIErrorMsg = "SPC_ERR_SNR_TOO_LOW";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_CLIPPING_TOO_HIGH:
                    m_strSPCAPIErrorMsg = "SPC_ERR_CLIPPING_TOO_HIGH";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_NOT_ENOUGH_DATA:
                    m_strSPCAPIErrorMsg = "SPC_ERR_NOT_ENOUGH_DATA";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_CHECKSNDQ_OTHER:
                    m_strSPCAPIErrorMsg = "SPC_ERR_CHECKSNDQ_OTHER";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_INVALID_POINTER:
                    m_strSPCAPIErrorMsg = "SPC_ERR_INVALID_POINTER";
                    SetErrorCode(_HResults.E_POINTER);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_NOTPOCKETWAVFILE:
                    m_strSPCAPIErrorMsg = "SPC_ERR_NOTPOCKETWAVFILE";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_CONSTPASS_TOO_HIGH:
                    m_strSPCAPIErrorMsg = "SPC_ERR_CONSTPASS_TOO_HIGH";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_SIGNAL_LEVEL_TOO_LOW:
                    m_strSPCAPIErrorMsg = "SPC_ERR_SIGNAL_LEVEL_TOO_LOW";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_INVALID_PARAMETER:
                    m_strSPCAPIErrorMsg = "SPC_ERR_INVALID_PARAMETER";
                    SetErrorCode(_HResults.COR_E_ARGUMENT);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_FILE_EXISTS:
                    m_strSPCAPIErrorMsg = "SPC_ERR_FILE_EXISTS";
                    SetErrorCode(_HResults.SPX_E_FILEXISTS);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_INVALID_FILE:
                    m_strSPCAPIErrorMsg = "SPC_ERR_INVALID_FILE";
                    SetErrorCode(_HResults.SPX_E_INVALIDFILE);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_FILE_READONLY:
                    m_strSPCAPIErrorMsg = "SPC_ERR_FILE_READONLY";
                    SetErrorCode(_HResults.SPX_E_FILEREADONLY);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_FILECOPY:
                    m_strSPCAPIErrorMsg = "SPC_ERR_FILECOPY";
                    SetErrorCode(_HResults.SPX_E_DPM_FILECOPY);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_FILEDELETE:
                    m_strSPCAPIErrorMsg = "SPC_ERR_FILEDELETE";
                    SetErrorCode(_HResults.SPX_E_DPM_FILEDELETE);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_CRC:
                    m_strSPCAPIErrorMsg = "SPC_ERR_CRC";
                    SetErrorCode(_HResults.SPX_E_ERROR_CRC);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_OUT_OF_DISKSPACE:
                    m_strSPCAPIErrorMsg = "SPC_ERR_OUT_OF_DISKSPACE";
                    SetErrorCode(_HResults.SPX_E_OUT_OF_DISK_SPACE);
                    break;
                case (int)SPCAPIErrorCodes.SPC_ERR_NON_ZENTEVIK_DSS: /* Dss file contains a recording mode type of another vendor */
                    m_strSPCAPIErrorMsg = "SPC_ERR_NON_ZENTEVIK_DSS"; 
                    SetErrorCode(_HResults.SPX_E_NON_ZENTEVIK_DSS);
                    break;
                // Any code without a case, including a value outside the enum, gets a generic name
                // and E_FAIL instead of an exception.
                default:
                    m_strSPCAPIErrorMsg = "Unknown error reported by SPCAPI";
                    SetErrorCode(_HResults.E_FAIL);
                    break;
            }
        }

        /// <summary>
        /// Single route into the mapping, called only after the code field has been assigned.
        /// </summary>
        private void Init()
        {
            CreateSpcApiInfo();
        }

        /// <summary>
        /// Stores the enum as its int value. It is protected, so derived types can replace the
        /// mapped HResult after construction.
        /// </summary>
        protected void SetErrorCode(_HResults ErrorCode)
        {
            this.HResult = (int)ErrorCode;
        }

        /// <summary>
        /// Returns the raw code, even when the mapping was skipped.
        /// </summary>
        public int SPCAPIErrorCode
        {
            get { return m_iSPCAPIErrorCode; }
        }

        /// <summary>
        /// Null whenever CreateSpcApiInfo did not run.
        /// </summary>
        public String SPCAPIErrorMsg
        {
            get { return m_strSPCAPIErrorMsg; }
        }

        /// <summary>
        /// Prefixes the code name to the base text (message, inner exception and stack trace).
        /// When the name was never set, the output starts with a space.
        /// </summary>
        public override String ToString()
        {
            return m_strSPCAPIErrorMsg + ' ' + base.ToString();
        }
    }
}
