/*
 * Names the converter library's numeric result codes, so that an int returned through
 * SPCAPIWrapper can be cast to SPCAPIErrorCodes and then compared or logged by name. Each member
 * takes its value from the wrapper constant at compile time, so the two lists cannot drift apart
 * in value. A cast int that matches no member is still legal: Enum.IsDefined gives false for it,
 * and ToString prints the bare number.
 */
namespace SEESpKitSRJobExecutor.Conversion.SECode
{
   /// <summary>
   /// The converter library's error codes; each has the value of SPCAPIWrapper's SPC_* constant of
   /// the same name.
   /// </summary>
   public enum SPCAPIErrorCodes
   {
      /// <summary>
      /// Initializers must be compile-time constants convertible to int, the enum's underlying
      /// type. If two wrapper constants shared a value, their members would become aliases:
      /// ToString of that value could print either name, and a switch could not list both as cases.
      /// </summary>
      SPC_ERR                                 = SPCAPIWrapper.SPC_ERR,
      SPC_ERR_NOT_IMPLEMENTED                 = SPCAPIWrapper.SPC_ERR_NOT_IMPLEMENTED,
      SPC_ERR_INITIALIZE                      = SPCAPIWrapper.SPC_ERR_INITIALIZE,
      SPC_ERR_FILE_NAME                       = SPCAPIWrapper.SPC_ERR_FILE_NAME,
      SPC_ERR_OPEN_FILE                       = SPCAPIWrapper.SPC_ERR_OPEN_FILE,
      SPC_ERR_WRITE_FILE                      = SPCAPIWrapper.SPC_ERR_WRITE_FILE,
      SPC_ERR_READ_FILE                       = SPCAPIWrapper.SPC_ERR_READ_FILE,
      SPC_ERR_CHANGE_FILESIZE                 = SPCAPIWrapper.SPC_ERR_CHANGE_FILESIZE,
      SPC_ERR_INVALID_COMPRESSIONID           = SPCAPIWrapper.SPC_ERR_INVALID_COMPRESSIONID,
      SPC_ERR_COMPRESSIONID_NOT_SUPPORTED     = SPCAPIWrapper.SPC_ERR_COMPRESSIONID_NOT_SUPPORTED,
      SPC_ERR_MEMORY_ALLOCATION               = SPCAPIWrapper.SPC_ERR_MEMORY_ALLOCATION,
      SPC_ERR_INVALID_WAVFMT                  = SPCAPIWrapper.SPC_ERR_INVALID_WAVFMT,
      SPC_ERR_WAVFMT_TOO_SMALL                = SPCAPIWrapper.SPC_ERR_WAVFMT_TOO_SMALL,
      SPC_ERR_WAVFMT_IDENTICAL                = SPCAPIWrapper.SPC_ERR_WAVFMT_IDENTICAL,
      SPC_ERR_INVALID_CHUNKINFO               = SPCAPIWrapper.SPC_ERR_INVALID_CHUNKINFO,
      SPC_ERR_BUFFER_TOO_SMALL                = SPCAPIWrapper.SPC_ERR_BUFFER_TOO_SMALL,
      SPC_ERR_CHUNK_NOT_EXISTING              = SPCAPIWrapper.SPC_ERR_CHUNK_NOT_EXISTING,
      SPC_ERR_CONVERT                         = SPCAPIWrapper.SPC_ERR_CONVERT,
      SPC_ERR_SNR_TOO_LOW                     = SPCAPIWrapper.SPC_ERR_SNR_TOO_LOW,
      SPC_ERR_CLIPPING_TOO_HIGH               = SPCAPIWrapper.SPC_ERR_CLIPPING_TOO_HIGH,
      SPC_ERR_NOT_ENOUGH_DATA                 = SPCAPIWrapper.SPC_ERR_NOT_ENOUGH_DATA,
      SPC_ERR_CHECKSNDQ_OTHER                 = SPCAPIWrapper.SPC_ERR_CHECKSNDQ_OTHER,
      SPC_ERR_INVALID_POINTER                 = SPCAPIWrapper.SPC_ERR_INVALID_POINTER,
      SPC_ERR_NOTPOCKETWAVFILE                = SPCAPIWrapper.SPC_ERR_NOTPOCKETWAVFILE,
      SPC_ERR_CONSTPASS_TOO_HIGH              = SPCAPIWrapper.SPC_ERR_CONSTPASS_TOO_HIGH,
      SPC_ERR_SIGNAL_LEVEL_TOO_LOW            = SPCAPIWrapper.SPC_ERR_SIGNAL_LEVEL_TOO_LOW,
      SPC_ERR_INVALID_PARAMETER               = SPCAPIWrapper.SPC_ERR_INVALID_PARAMETER,
      SPC_ERR_FILE_EXISTS                     = SPCAPIWrapper.SPC_ERR_FILE_EXISTS,
      SPC_ERR_INVALID_FILE                    = SPCAPIWrapper.SPC_ERR_INVALID_FILE,
      SPC_ERR_FILE_READONLY                   = SPCAPIWrapper.SPC_ERR_FILE_READONLY,
      SPC_ERR_FILECOPY                        = SPCAPIWrapper.SPC_ERR_FILECOPY,
      SPC_ERR_FILEDELETE                      = SPCAPIWrapper.SPC_ERR_FILEDELETE,
      SPC_ERR_CRC                             = SPCAPIWrapper.SPC_ERR_CRC,
      SPC_ERR_OUT_OF_DISKSPACE                = SPCAPIWrapper.SPC_ERR_OUT_OF_DISKSPACE,
      /// <summary>
      /// A member added here needs a matching constant in SPCAPIWrapper, or the enum does not
      /// compile.
      /// </summary>
      SPC_ERR_NON_ZENTEVIK_DSS                = SPCAPIWrapper.SPC_ERR_NON_ZENTEVIK_DSS
   }
}
