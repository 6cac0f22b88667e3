/*
 * Names HRESULT failure codes as members of a signed 32-bit enum, so COM return values and
 * exception HResult numbers can be compared and logged by name. The members fall into standard
 * Windows codes, runtime exception codes, operating system codes and an SPX series that runs
 * mostly in steps of one from 0x80043110. Two pairs of members share a value. One member is
 * positive while all the others are negative, which matters to any code that sorts, names or
 * sign-tests these values.
 */
using System.Runtime.InteropServices;

namespace SEESpKitSRJobExecutor.Conversion.SECode
{
   /// <summary>
   /// Keeps the enum out of any exported COM type library; managed callers still see it normally.
   /// </summary>
   [ComVisible(false)]
   public enum _HResults
   {
      #region OpenSpeech COM return values

      /// <summary>
      /// A literal above int.MaxValue needs unchecked to fit the int base type. The bits are kept,
      /// so 0x80004005 becomes -2147467259.
      /// </summary>
      E_FAIL                                 = unchecked((int)0x80004005),
      /// <summary>
      /// Shares its value with COR_E_NULLREFERENCE, so ToString or Enum.GetName on 0x80004003 may
      /// return either name, and parsing the text back cannot tell them apart.
      /// </summary>
      E_POINTER                              = unchecked((int)0x80004003),
      E_NOTIMPL                              = unchecked((int)0x80004001),

      /// <summary>
      /// Runtime exception codes follow. Comparing one with an exception's HResult property needs a
      /// cast to int, or a cast of that int to this enum.
      /// </summary>
      COR_E_ARGUMENT                         = unchecked((int)0x80070057),
      COR_E_ARGUMENTOUTOFRANGE               = unchecked((int)0x80131502),
      COR_E_ARITHMETIC                       = unchecked((int)0x80070216),
      COR_E_CLASS_NOT_REGISTERED             = unchecked((int)0x80040154),
      COR_E_ARRAYTYPEMISMATCH                = unchecked((int)0x80131503),
      COR_E_COMEMULATE                       = unchecked((int)0x80131535),
      COR_E_DIVIDEBYZERO                     = unchecked((int)0x80020012),
      COR_E_EXCEPTION                        = unchecked((int)0x80131500),
      COR_E_INDEXOUTOFRANGE                  = unchecked((int)0x80131508),
      COR_E_INVALIDCAST                      = unchecked((int)0x80004002),
      COR_E_INVALIDCOMOBJECT                 = unchecked((int)0x80131527),
      COR_E_INVALIDFILTERCRITERIA            = unchecked((int)0x80131601),
      COR_E_INVALIDOPERATION                 = unchecked((int)0x80131509),
      COR_E_MEMBERACCESS                     = unchecked((int)0x8013151A),
      COR_E_METHODACCESS                     = unchecked((int)0x80131510),
      COR_E_MISSINGFIELD                     = unchecked((int)0x80131511),
      COR_E_MISSINGMANIFESTRESOURCE          = unchecked((int)0x80131532),
      COR_E_MISSINGMEMBER                    = unchecked((int)0x80131512),
      COR_E_MISSINGMETHOD                    = unchecked((int)0x80131513),
      COR_E_MULTICASTNOTSUPPORTED            = unchecked((int)0x80131514),
      COR_E_PLATFORMNOTSUPPORTED             = unchecked((int)0x80131539),
      COR_E_NOTSUPPORTED                     = unchecked((int)0x80131515),
      COR_E_NULLREFERENCE                    = unchecked((int)0x80004003),
      COR_E_OUTOFMEMORY                      = unchecked((int)0x8007000E),
      COR_E_OVERFLOW                         = unchecked((int)0x80131516),
      COR_E_SAFEARRAYRANKMISMATCH            = unchecked((int)0x80131538),
      COR_E_SAFEARRAYTYPEMISMATCH            = unchecked((int)0x80131533),
      COR_E_SECURITY                         = unchecked((int)0x8013150A),
      COR_E_SERIALIZATION                    = unchecked((int)0x8013150C),
      COR_E_STACKOVERFLOW                    = unchecked((int)0x800703E9),
      COR_E_DLLNOTFOUND                      = unchecked((int)0x80131524),
      COR_E_UNAUTHORIZEDACCESS               = unchecked((int)0x80070005),
      COR_E_UNSUPPORTEDFORMAT                = unchecked((int)0x80131523),
      COR_E_IO                               = unchecked((int)0x80131620),
      COR_E_IOUSEDBYANOTHEPROCESS            = unchecked((int)0x80070020),

      /// <summary>
      /// Fits in an int without unchecked because its high bit is clear. That makes it the only
      /// positive member, so a check such as value &lt; 0 does not match it.
      /// </summary>
      OS_E_MEDIA_WRITE_PROTECTED             = 0x7FF8FFED,

      /// <summary>
      /// Has the same value as SPX_E_IO, so formatting 0x80043116 may print either name.
      /// </summary>
      OS_E_FILE_BEING_USED_BY_OTHER_PROCESS_1 = unchecked((int)0x80043116),
      OS_E_SPECIFIED_NETWORK_NAME_NO_LONGER_AVAILABLE = unchecked((int)0x80070040),

      /// <summary>
      /// Start of the SPX series. Each later member adds one to the previous value, except where a
      /// value is skipped or placed elsewhere.
      /// </summary>
      SPX_E_ENUMVALUENOTFOUND                = unchecked((int)0x80043110),
      SPX_E_INVALIDFILENAME                  = unchecked((int)0x80043111),
      SPX_E_FILENOTFOUND                     = unchecked((int)0x80043112),
      /// <summary>
      /// No member holds 0x80043113, the value between SPX_E_FILENOTFOUND and this member. Casting
      /// it yields an enum value that prints as its number.
      /// </summary>
      SPX_E_FILEXISTS                        = unchecked((int)0x80043114),
      SPX_E_FILEREADONLY                     = unchecked((int)0x80043115),
      SPX_E_IO                               = unchecked((int)0x80043116),
      /// <summary>
      /// Lies outside the 0x800431xx run, so range checks over the SPX series from 0x80043110 to
      /// 0x80043140 exclude it.
      /// </summary>
      SPX_E_NOT_INITIALIZED                  = unchecked((int)0x80040A01),
      /// <summary>
      /// 0x80043117 is likewise unnamed; this member follows SPX_E_IO after a step of two.
      /// </summary>
      SPX_E_INVALIDFILE                      = unchecked((int)0x80043118),
      SPX_E_AUDIOCONTROL_NOT_INITIALIZED     = unchecked((int)0x80043119),
      SPX_E_CUSTOMBUTTON_ALREADY_EXISITS     = unchecked((int)0x8004311A),
      SPX_E_KEYNOTFOUND                      = unchecked((int)0x8004311B),
      SPX_E_NOSOUNDFILE                      = unchecked((int)0x8004311C),
      SPX_E_NETWORK_ACCESS_FAILED            = unchecked((int)0x8004311D),
      SPX_E_INVALIDAUDIOFORMAT               = unchecked((int)0x8004311E),
      SPX_E_INVALIDLICENSE                   = unchecked((int)0x8004311F),
      SPX_E_MISSINGCOMPONENT                 = unchecked((int)0x80043120),
      SPX_E_INVALIDPASSWORD                  = unchecked((int)0x80043121),
      SPX_E_OUT_OF_DISK_SPACE                = unchecked((int)0x80043122),
      SPX_E_PATHNOTFOUND                     = unchecked((int)0x80043123),
      SPX_E_DRIVEREADONLY                    = unchecked((int)0x80043124),
      SPX_E_NO_DEVICE_CONNECTED              = unchecked((int)0x80043125),
      SPX_E_USB_COMMUNICATION                = unchecked((int)0x80043126),
      SPX_E_NO_DPM_DISK_DRIVE                = unchecked((int)0x80043127),
      SPX_E_DEVICE_NOT_READY                 = unchecked((int)0x80043128),
      SPX_E_READ_DEVICE_CONFIGURATION        = unchecked((int)0x80043129),
      SPX_E_WRITE_DEVICE_CONFIGURATION       = unchecked((int)0x8004312A),
      SPX_E_DPM_FILECOPY                     = unchecked((int)0x8004312B),
      SPX_E_DPM_FILEDELETE                   = unchecked((int)0x8004312C),
      SPX_E_ERROR_CRC                        = unchecked((int)0x8004312D),
      SPX_E_ACM_FORMAT_ENUM_INVALPARAM       = unchecked((int)0x8004312E),
      SPX_E_UNSUPPORTED_SETTING_DATATYPE     = unchecked((int)0x8004312F),
      SPX_E_UNSUPPORTED_SETTING_FOLDER_TYPE  = unchecked((int)0x80043130),
      SPX_E_WAVFMT_IDENTICAL                 = unchecked((int)0x80043131),
      SPX_E_FILE_CONVERSION                  = unchecked((int)0x80043132),
      SPX_E_TRIAL_PERIOD_EXPIRED             = unchecked((int)0x80043133),
      SPX_E_DRIVER_NOT_INSTALLED             = unchecked((int)0x80043134),
      SPX_E_UNSUPPORTED_CONVERSION           = unchecked((int)0x80043135),
      SPX_E_INVALIDSITELICENSE               = unchecked((int)0x80043136),
      SPX_E_CANTCONNECTSITELICENSESERVER     = unchecked((int)0x80043137),
      SPX_E_INVALIDENTERPRISELICENSE         = unchecked((int)0x80043138),
      SPX_E_CANTCONNECTENTERPRISELICENSESERVER = unchecked((int)0x80043139),
      SPX_E_ENTLICSERVERTIMEDOUT             = unchecked((int)0x8004313A),
      SPX_E_ENTLICERROR                      = unchecked((int)0x8004313B),
      SPX_E_ENTLICSERVERNOTSPECIFIED         = unchecked((int)0x8004313C),
      SPX_E_CANNOTPLAYVBRMP3FILE             = unchecked((int)0x8004313D),
      SPX_E_NON_ZENTEVIK_DSS                  = unchecked((int)0x8004313E),
      SPX_E_CURRENTDEVICEUSEDDURINGPLAYBACK  = unchecked((int)0x8004313F),
      /// <summary>
      /// Last and highest SPX member; Enum.IsDefined returns false for any value above it in this
      /// series.
      /// </summary>
      SPX_E_CURRENTDEVICEUSEDDURINGRECORDING = unchecked((int)0x80043140)
      #endregion
   }
}
