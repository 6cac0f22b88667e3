/*
 * Translates the speech SDK's DotNetErrorReason values into the application's RejectionCode
 * values, so rejection handling works with one enum. Each listed reason maps by name to the
 * RejectionCode with the same suffix, almost all of them prefixed SpeechKitInternal_. Any reason
 * without a case is logged and reported as SpeechKit_Base_code.
 */
using Zentevik.GALNENIA.SpeechExec;

using NuanceSpeechAnywhereDotNetSdkCore;

namespace SEESpKitSRJobExecutor.Extensions
{
    public static class DotNetErrorReasonExtensions
    {
        /// <summary>
        /// Extension method, so a reason converts with reason.ToRejectionCode(). Matching is by
        /// enum member, not by number, so the mapping stays right if either enum's underlying
        /// values change.
        /// </summary>
        public static SpeechExec.Recognition.Common.Enums.RejectionCode ToRejectionCode(this DotNetErrorReason source)
        {
            switch (source)
            {
				// The base code maps to itself. The default branch returns the same value, so a
				// caller cannot tell a real base code from an unmapped reason except through the
				// trace log.
				case DotNetErrorReason.SpeechKit_Base_code:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKit_Base_code;
				// Audio-device failures keep their subcategory suffix, e.g.
				// AudioError_RecordingDeviceInUse becomes
				// SpeechKitInternal_AudioError_RecordingDeviceInUse.
				case DotNetErrorReason.AudioError:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_AudioError;
				case DotNetErrorReason.AudioError_RecordingDeviceInUse:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_AudioError_RecordingDeviceInUse;
				case DotNetErrorReason.AudioError_PlaybackDeviceInUse:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_AudioError_PlaybackDeviceInUse;
				case DotNetErrorReason.AudioError_NotSupportedByAudioDevice:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_AudioError_NotSupportedByAudioDevice;
				case DotNetErrorReason.AudioError_NoAudioDeviceAvailable:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_AudioError_NoAudioDeviceAvailable;
				case DotNetErrorReason.AudioError_FailureActionStopped:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_AudioError_FailureActionStopped;
				case DotNetErrorReason.AudioError_DeviceInvalidated:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_AudioError_DeviceInvalidated;
				case DotNetErrorReason.Aborted:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_Aborted;
				// Connection-level failures (certificate, DNS lookup, unsupported request) each
				// get their own code.
				case DotNetErrorReason.InvalidSslCertificate:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_InvalidSslCertificate;
				case DotNetErrorReason.DnsLookupFailed:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_DnsLookupFailed;
				case DotNetErrorReason.RequestNotSupported:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_RequestNotSupported;
				// ErrorEvent reasons carry over one-to-one, including ErrorEvent_Unknown, which
				// stays distinct from the default fallback.
				case DotNetErrorReason.ErrorEvent_LanguageNotSupported:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_ErrorEvent_LanguageNotSupported;
				case DotNetErrorReason.ErrorEvent_ErrorAbortingProcessing:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_ErrorEvent_ErrorAbortingProcessing;
				case DotNetErrorReason.ErrorEvent_ErrorSettingFocus:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_ErrorEvent_ErrorSettingFocus;
				case DotNetErrorReason.ErrorEvent_ErrorSettingTextSurrounding:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_ErrorEvent_ErrorSettingTextSurrounding;
				case DotNetErrorReason.ErrorEvent_InternalServiceError:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_ErrorEvent_InternalServiceError;
				case DotNetErrorReason.ErrorEvent_OutOfResources:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_ErrorEvent_OutOfResources;
				case DotNetErrorReason.ErrorEvent_InvalidConfig:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_ErrorEvent_InvalidConfig;
				case DotNetErrorReason.ErrorEvent_Unknown:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_ErrorEvent_Unknown;
				// SyncResponse reasons cover session, license and configuration failures, and each
				// one maps to its own code, so licensing problems stay distinguishable from
				// connection problems.
				case DotNetErrorReason.SyncResponse_NoVuiFormOpen:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_NoVuiFormOpen;
				case DotNetErrorReason.SyncResponse_InvalidBase64String:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_InvalidBase64String;
				case DotNetErrorReason.SyncResponse_UserIdIsEmpty:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_UserIdIsEmpty;
				case DotNetErrorReason.SyncResponse_InvalidConnectionInfo:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_InvalidConnectionInfo;
				case DotNetErrorReason.SyncResponse_InvalidSessionId:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_InvalidSessionId;
				case DotNetErrorReason.SyncResponse_ApplicationNameIsEmpty:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_ApplicationNameIsEmpty;
				case DotNetErrorReason.SyncResponse_VersionNotSupported:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_VersionNotSupported;
				case DotNetErrorReason.SyncResponse_ErrorOpenSession:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_ErrorOpenSession;
				case DotNetErrorReason.SyncResponse_InvalidOnPremiseMode:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_InvalidOnPremiseMode;
				case DotNetErrorReason.SyncResponse_InvalidPartnerGuid:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_InvalidPartnerGuid;
				case DotNetErrorReason.SyncResponse_InvalidLicenseGuid:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_InvalidLicenseGuid;
				case DotNetErrorReason.SyncResponse_UserNotLicensed:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_UserNotLicensed;
				case DotNetErrorReason.SyncResponse_LicenseExpired:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_LicenseExpired;
				// Microphone-state failures keep their exact names, including the combined On/Off
				// variant.
				case DotNetErrorReason.CantTurnMicOn_AudioOnly_Backgrounded:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_CantTurnMicOn_AudioOnly_Backgrounded;
				case DotNetErrorReason.CantTurnMicOnOff_AudioOnly_Unresponsive:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_CantTurnMicOnOff_AudioOnly_Unresponsive;
				// SyncResponse_Unknown sits apart from the other SyncResponse cases but maps the
				// same way; the order of cases does not affect a switch.
				case DotNetErrorReason.SyncResponse_Unknown:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_SyncResponse_Unknown;
				case DotNetErrorReason.PlayerError:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_PlayerError;
				case DotNetErrorReason.RecorderError:
					return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKitInternal_RecorderError;
				// Reached for any reason this switch does not list. A message naming the value is
				// written through Trace.LogC, and the base code is returned instead of an
				// exception, so supporting a new reason means adding a case above.
				default:
				    Trace.LogC($"RejectionCode.ToRejectionCode: No RejectionCode mapping found for DotNetErrorReason.{source}", nameof(ToRejectionCode));
				    return SpeechExec.Recognition.Common.Enums.RejectionCode.SpeechKit_Base_code;
            }
        }
    }
}
