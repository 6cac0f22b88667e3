/*
 * Shared small enums, including device buttons, dictation kinds, file system search and watch
 * depth, settings scopes, service URL checks, SpeechLive reject reasons, template kinds and grid
 * column types. Each is an int enum with explicit values, so stored or transmitted numbers keep
 * their meaning if members are reordered. Grid column types reuse the enBasicTypes numbers so that
 * the two types convert by cast, and the template kinds are bit flags.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Shared;


namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
   #region DeviceButton

   /// <summary>
   /// Numbering starts at 1, so default(DeviceButton), which is 0, matches no button.
   /// </summary>
   public enum DeviceButton
   {
      FunctionButton1 = 1,
      FunctionButton2 = 2,
      FunctionButton3 = 3,
      FunctionButton4 = 4,
      Eol             = 5,
      InsOvr          = 6,
      Instruction     = 7,
      Menu            = 8,
      FastForward     = 9,
      FastRewind      = 10
   }

   #endregion

   #region DictationSubType

   /// <summary>
   /// DD is 0, so it is the subtype that any unset value reads as.
   /// </summary>
   public enum DictationSubType
   {
      DD               = 0,
      DNS_AuthCorr     = 1,
      DNS_TypistCorr   = 2,
      SpKit_AuthCorr   = 3,
      SpKit_TypistCorr = 4
   }

   #endregion

   #region FileExistsCheckMethod

   public enum FileExistsCheckMethod
   {
      FileExists    = 0,
      GetAttributes = 1
   }

   #endregion

   #region FileSystemSearchOption

   public enum FileSystemSearchOption
   {
      TopDirectoryOnly       = 0,
      AllDirectories         = 1,
      AllDirectoriesWithFiles = 2
   }

   #endregion

   #region FileSystemWatcherSubfolderHierarchyLevelsEnum

   /// <summary>
   /// Depths 2 to 9999 have no name. TopLevelWithAllSubfolders at 10000 stays above any depth given
   /// as a small count.
   /// </summary>
   public enum FileSystemWatcherSubfolderHierarchyLevelsEnum
   {
      OnlyTopLevel                   = 0,
      TopLevelAndFirstLevelChildren  = 1,
      TopLevelWithAllSubfolders      = 10000
   }

   #endregion

   #region ManagerAppType

   public enum ManagerAppType
   {
      #region Values

      NONE               = 0,
      ENTERPRISE_MANAGER = 1,
      WORKFLOW_MANAGER   = 2,
      LICENSE_MANAGER    = 3

      #endregion Values
   }

   #endregion

   #region MediaExtension

   /// <summary>
   /// Starts at 1 like DeviceButton; an uninitialized field holds 0, which Enum.IsDefined rejects.
   /// </summary>
   public enum MediaExtension
   {
      DSS = 1,
      DS2 = 2,
      WAV = 3,
      MP3 = 4,
      WMA = 5,
      DRA = 6,
      M4A = 7,
   }

   #endregion

   #region PendingFolderDisplayedUserNameMode

   public enum PendingFolderDisplayedUserNameMode
   {
      AuthorUserName                       = 0,
      AuthorDisplayedNameAsFirstNameLastName  = 1,
      AuthorDisplayedNameAsLastNameFirstName  = 2
   }

   #endregion

   #region SEEDictRecorderState

   public enum SEEDictRecorderState
   {
      RecorderNotAvailable = 0,
      RecorderAvailable    = 1,
      RecorderOpen         = 2
   }

   #endregion

   #region SRServiceRestartMode

   public enum SRServiceRestartMode
   {
      Never = 0,
      AfterXMinutes = 1
   }

   #endregion

   #region ServiceUrlValidationResult

   public enum ServiceUrlValidationResult
   {
      Valid = 0,
      Empty = 1,
      WrongProtocol = 2,
      MissingDomain = 3,
      HasWhitespaces = 4
   }

   #endregion

   #region SettingsType

   public enum SettingsType
   {
      SYSTEM             = 0,
      USER               = 1,
      AUDIO              = 2,
      ENTERPRISE_MANAGER = 3,
      /// <summary>
      /// UNKNOWN is set apart from the other scopes at 1000, leaving 4 to 999 unused.
      /// </summary>
      UNKNOWN            = 1000
   }

   #endregion

   #region SpeechLiveServiceRejectReasonCode

   /// <summary>
   /// Codes are banded by thousands. The value 1 stands alone, and the 1000s, 2000s and 5000s hold
   /// the specific reasons. 10000 and 20000 hold the general Other and NDEVOther, and Unknown takes
   /// int.MaxValue, 2147483647.
   /// </summary>
   public enum SpeechLiveServiceRejectReasonCode
   {
      #region Values

      MSTNotEnabledInSELive                              = 1,

      BadAudioQuality                                    = 1000,
      NotEnoughCredit                                    = 1001,
      UnsupportedLanguage                                = 1002,
      SpeakerNumberMismatchFullCreditBack                = 1003,
      SpeakerNumberMismatchChargeAnalysisFee             = 1004,

      NDEVSRNotEnabled                                   = 2000,
      NDEVLanguageNotSupported                           = 2001,
      NDEVErrorFromNuance                                = 2002,
      NDEVAudioFormatNotSupported                        = 2003,
      NDEVAudioChunkingFailed                            = 2004,
      NDEVAudioLengthTooShort                            = 2005,

      AutoDequeueTooLongInUploadQueue                    = 5000,
      AutoDequeueNoSuitableSpeechLiveAccount             = 5001,
      AutoDequeueTooLongInDownloadQueue                  = 5002,
      AutoDequeueTSNotEnabledForService                  = 5003,
      AutoDequeueTSMultiSpeakerNotEnabledForService      = 5004,
      AutoDequeueSRNotEnabledForService                  = 5005,
      AutoDequeueServiceNotEnabledForGroup               = 5006,
      AutoDequeueTSNotEnabledForGroup                    = 5007,
      AutoDequeueTSMultiSpeakerNotEnabledForGroup        = 5008,
      AutoDequeueSRNotEnabledForGroup                    = 5009,
      AutoDequeueDictationWasDeletedFromSpeechLive       = 5010,
      AutoDequeueDictationIsEncrypted                    = 5011,

      Other                                              = 10000,

      NDEVOther                                          = 20000,
      Unknown                                            = int.MaxValue

      #endregion
   }

   #endregion

   #region SupportedTemplateType

   /// <summary>
   /// Each member is a separate bit, so Rtf | Txt is 3 and HasFlag(Any) on that value is false. Any
   /// is its own bit, not a union of the others, and no member names 0.
   /// </summary>
   [Flags]
   public enum SupportedTemplateType
   {
      Rtf    = 1,
      Txt    = 2,
      Any    = 4
   }

   #endregion

   #region WorklistAppType

   /// <summary>
   /// The hex literals 0x00 to 0x03 are plain 0 to 3, with PRO as the default.
   /// </summary>
   public enum WorklistAppType
   {
      PRO          = 0x00,
      DPM_DICTATE  = 0x01,
      TRANSCRIBE   = 0x02,
      SRSERVER     = 0x03,
   }

   #endregion

   #region YesNoEnum

   public enum YesNoEnum
   {
      NO = 0,
      YES = 1,
   }

   #endregion

   #region enGridColumnDataTypes

   /// <summary>
   /// Each column type copies its enBasicTypes number, for example STRING as 9 and BOOLEAN as 0
   /// from BOOL, so (enBasicTypes)column keeps its meaning. UNKNOWN, DIRECTORY, FILE and DOCUMENT
   /// have no column counterpart.
   /// </summary>
   public enum enGridColumnDataTypes
   {
      STRING   = enBasicTypes.STRING,
      INTEGER  = enBasicTypes.INTEGER,
      FLOAT    = enBasicTypes.FLOAT,
      DATETIME = enBasicTypes.DATETIME,
      DATE     = enBasicTypes.DATE,
      BOOLEAN  = enBasicTypes.BOOL,
      ENUM     = enBasicTypes.ENUM,
      MULTIENUM= enBasicTypes.MULTIENUM
   }

   #endregion
}
