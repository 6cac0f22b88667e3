/*
 * Reasons why a dictation was not recognized or a recognition job failed, kept in one int enum so
 * that a single value can travel from the recognizer process to the caller. Zero means not
 * recognized and 1 means success. The remaining codes are grouped in bands: small numbers for
 * dictation and offline checks, 100 to 111 for startup, SpeechKit initialization and recognition
 * failures, and 1000 upward for SpeechKit-internal errors. Several names share a value, so
 * comparisons by value are exact but converting a value to its name is not.
 */
namespace SpeechExec.Recognition.Common.Enums
{
   public enum RejectionCode
   {
      /// <summary>
      /// The only negative member. It is distinct from
      /// RecognitionFailed_RecognizerProcessTerminatedExternally at 109, so the two never compare
      /// equal.
      /// </summary>
      NeverUseDirectly_RecognizerProcessTerminatedExternally       = -1,
      /// <summary>
      /// As the zero value, this is what default(RejectionCode) and any unassigned field hold.
      /// </summary>
      NotRecognized                                                =  0,

      /// <summary>
      /// NotRejected and Successful are two names for 1. ToString on 1 may give either name, so
      /// logs and parsed text should not depend on which one appears.
      /// </summary>
      NotRejected                                                  =  1,
      Successful                                                   =  1,
      UnknownError                                                 =  2,
      AUDIO_INFO_CANNOT_BE_READ                                    =  3,
      AUDIO_LENGTH_SHOULD_BE_ABOVE_ZERO                            =  4,
      AUDIO_LENGTH_CANNOT_BE_READ                                  =  5,
      SOURCE_FILE_INACCESSIBLE_OR_NOT_EXIST                        =  6,
      AUDIO_FILE_SAMPLING_RATE_IS_INSUFFICIENT                     =  7,
      DICTATION_IS_DRA_FILE                                        =  8,
      DICTATION_PROPERTY_CREATION_FAILED                           =  9,
      DICTATION_IS_SR_DICTATION                                    = 10,
      DICTATION_IS_IN_ADAPTATION_STATE                             = 11,
      DICTATION_IS_IN_CORRECTION_STATE                             = 12,
      DICTATION_IS_NOT_IN_TRAN_PENDING_STATE                       = 13,
      DICTATION_IS_LOCKED                                          = 14,
      DICTATION_IS_ENCRYPTED                                       = 15,
      DICTATION_PROPERTY_SAVING_FAILED                             = 16,
      RECOGNITION_RTF_DOCUMENT_COULD_NOT_BE_ATTACHED               = 17,
      COULD_NOT_SAVE_RECOGNITION_RTF_DOCUMENT                      = 18,
      COULD_NOT_COPY_DICT_TO_LOCAL_TEMP                            = 19,
      DICTATION_IS_TEST_EMAIL                                      = 20,
      DRAGON_CALL_RESTART_SE                                       = 21,
      DRAGON_CAN_NOT_OPEN_USER_X_ROAMING_CACHE_ROOT_PATH_Y_IS_NOT_ACCESSIBLE = 22,
      /// <summary>
      /// Codes 23 to 35 and 40 to 42 form the offline recognition reject group; 36 to 39 have no
      /// name and print as numbers.
      /// </summary>
      OFFLINE_RECOGNITION_REJECT_REASON_CONVERSION_FAILED          = 23,
      OFFLINE_RECOGNITION_REJECT_REASON_AUDIO_LENGTH_IS_NULL_AFTER_SPOKEN_INSTR_SEPARATION = 24,
      OFFLINE_RECOGNITION_REJECT_REASON_NOT_FOUND                  = 25,
      OFFLINE_RECOGNITION_REJECT_REASON_ENCRYPTION                 = 26,
      OFFLINE_RECOGNITION_REJECT_REASON_NOT_TRAN_PENDING_STATE     = 27,
      OFFLINE_RECOGNITION_REJECT_REASON_NOT_QUEUED_FOR_RECOGNITION = 28,
      OFFLINE_RECOGNITION_REJECT_REASON_NOT_HAVE_AUTHOR_PROP       = 29,
      OFFLINE_RECOGNITION_REJECT_REASON_AUTHOR_PROFILE_DOES_NOT_EXISTS_IN_DRAGON = 30,
      OFFLINE_RECOGNITION_REJECT_REASON_BACKUP_EXISTING_DOCUMENT_FAILED = 31,
      OFFLINE_RECOGNITION_REJECT_REASON_DICTATION_SENT_TO_SPEECHLIVE_VOICE_RECOGNITION = 32,
      OFFLINE_RECOGNITION_REJECT_REASON_DICTATION_SENT_TO_TRANSCRIPTION_SERVICES = 33,
      OFFLINE_RECOGNITION_REJECT_REASON_MULTIPLE_MATCHING_PROFILES_FOUND = 34,
      OFFLINE_RECOGNITION_REJECT_REASON_CONNECTION_LOST_DURING_WEBDRIVE_SYNCHRONIZATION = 35,
      /// <summary>
      /// The three SR language topic and retry codes start a separate run at 40.
      /// </summary>
      OFFLINE_RECOGNITION_REJECT_REASON_SR_LANGUAGE_TOPIC_SYSTEM_SETTINGS_UNDEFINED = 40,
      OFFLINE_RECOGNITION_REJECT_REASON_SR_LANGUAGE_TOPIC_NOT_FOUND = 41,
      OFFLINE_RECOGNITION_REJECT_REASON_SR_RETRY_COUNT_EXCEEDED_MAX_RETRY_COUNT = 42,

      /// <summary>
      /// Startup failures occupy 100 to 103, ahead of SpeechKit initialization at 104 to 106, so
      /// each band can be tested with simple range comparisons.
      /// </summary>
      StartupFailed_CommandLineIncorrect                           = 100,
      StartupFailed_JobSpecFileInaccessible                        = 101,
      StartupFailed_JobFolderNotWritable                           = 102,
      StartupFailed_InputPropertyMissing                           = 103,

      SpeechKitInitFailed_SessionOpeningFailed                     = 104,
      SpeechKitInitFailed_TemplateLoadingFailed                    = 105,
      SpeechKitInitFailed_VUIControllerOpeningFailed               = 106,

      /// <summary>
      /// Recognition failures run from 107 to 111, with
      /// SpeechKitInternal_UnhandledConfigurationError placed inside that run at 110.
      /// </summary>
      RecognitionFailed_StartRecordingTimeOut                      = 107,
      RecognitionFailed_FinishRecordingTimeOut                     = 108,
      RecognitionFailed_RecognizerProcessTerminatedExternally      = 109,
      SpeechKitInternal_UnhandledConfigurationError                = 110,
      RecognitionFailed_JobResultFileNotAccessible                 = 111,

      /// <summary>
      /// SpeechKit_Base_code and SpeechKitInternal_Communication are both 1000. The band of
      /// SpeechKit-internal codes starts at this value, and formatting 1000 may yield either name.
      /// </summary>
      SpeechKit_Base_code                                          = 1000,
      SpeechKitInternal_Communication                              = 1000,
      /// <summary>
      /// From 1001 on, each member adds one up to 1037 with no gaps, so value minus 1000 gives a
      /// dense index for this band. For example, SpeechKitInternal_ErrorEvent_Unknown is 1013,
      /// which gives index 13.
      /// </summary>
      SpeechKitInternal_AudioError                                 = 1001,
      SpeechKitInternal_Aborted                                    = 1002,
      SpeechKitInternal_InvalidSslCertificate                      = 1003,
      SpeechKitInternal_DnsLookupFailed                            = 1004,
      SpeechKitInternal_RequestNotSupported                        = 1005,
      SpeechKitInternal_ErrorEvent_LanguageNotSupported            = 1006,
      SpeechKitInternal_ErrorEvent_ErrorAbortingProcessing         = 1007,
      SpeechKitInternal_ErrorEvent_ErrorSettingFocus               = 1008,
      SpeechKitInternal_ErrorEvent_ErrorSettingTextSurrounding     = 1009,
      SpeechKitInternal_ErrorEvent_InternalServiceError            = 1010,
      SpeechKitInternal_ErrorEvent_OutOfResources                  = 1011,
      SpeechKitInternal_ErrorEvent_InvalidConfig                   = 1012,
      SpeechKitInternal_ErrorEvent_Unknown                         = 1013,
      /// <summary>
      /// The SyncResponse codes span 1014 to 1027 and end in their own Unknown member.
      /// </summary>
      SpeechKitInternal_SyncResponse_NoVuiFormOpen                 = 1014,
      SpeechKitInternal_SyncResponse_InvalidBase64String           = 1015,
      SpeechKitInternal_SyncResponse_UserIdIsEmpty                 = 1016,
      SpeechKitInternal_SyncResponse_InvalidConnectionInfo         = 1017,
      SpeechKitInternal_SyncResponse_InvalidSessionId              = 1018,
      SpeechKitInternal_SyncResponse_ApplicationNameIsEmpty        = 1019,
      SpeechKitInternal_SyncResponse_VersionNotSupported           = 1020,
      SpeechKitInternal_SyncResponse_ErrorOpenSession              = 1021,
      SpeechKitInternal_SyncResponse_InvalidOnPremiseMode          = 1022,
      SpeechKitInternal_SyncResponse_InvalidPartnerGuid            = 1023,
      SpeechKitInternal_SyncResponse_InvalidLicenseGuid            = 1024,
      SpeechKitInternal_SyncResponse_UserNotLicensed               = 1025,
      SpeechKitInternal_SyncResponse_LicenseExpired                = 1026,
      SpeechKitInternal_SyncResponse_Unknown                       = 1027,

      /// <summary>
      /// Audio, microphone, player and recorder errors continue from 1028 to 1037, after the
      /// SyncResponse run.
      /// </summary>
      SpeechKitInternal_AudioError_RecordingDeviceInUse            = 1028,
      SpeechKitInternal_AudioError_PlaybackDeviceInUse             = 1029,
      SpeechKitInternal_AudioError_NotSupportedByAudioDevice       = 1030,
      SpeechKitInternal_AudioError_NoAudioDeviceAvailable          = 1031,
      SpeechKitInternal_AudioError_FailureActionStopped            = 1032,
      SpeechKitInternal_AudioError_DeviceInvalidated               = 1033,
      SpeechKitInternal_CantTurnMicOn_AudioOnly_Backgrounded       = 1034,
      SpeechKitInternal_CantTurnMicOnOff_AudioOnly_Unresponsive    = 1035,
      SpeechKitInternal_PlayerError                                = 1036,
      /// <summary>
      /// Highest value; a value above 1037 casts without error but has no name.
      /// </summary>
      SpeechKitInternal_RecorderError                              = 1037
   }
}
