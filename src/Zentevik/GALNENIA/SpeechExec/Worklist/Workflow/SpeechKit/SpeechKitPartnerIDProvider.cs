/*
 * Resolves the SpeechKit partner ID. It reads a LocalMachine registry value under a key path that
 * ends with the request source. A parseable GUID is returned in normalized form; otherwise, or if
 * the read throws, the built-in default constant is returned. Registry access goes through
 * ISpeechKitPartnerIDRegistryHelper, so another implementation can be passed in at construction.
 */
using System;
using System.Security.Authentication;
using System.Runtime.InteropServices;

using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using System.Runtime.CompilerServices;
using Nuance.SpeechAnywhere;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Workflow.SpeechKit
{
	public class SpeechKitPartnerIDProvider
	{
		private const string DEFAULT_SPS_PARTNER_ID = "<SPEECHKIT_PARTNER_ID>";  

		private const string REGISTRY_KEY_PATH = @"SOFTWARE\WOW6432Node\Zentevik Speech\SpeechExec";
		private const string REGISTRY_KEY_VALUE_NAME = @"SpeechRecognition.SpeechKit.PartnerID";

		private SpeechKitPartnerIDRequestSource _SpeechKitPartnerIDRequestSource;
		private ISpeechKitPartnerIDRegistryHelper _RegistryHelper;

		/// <summary>
		/// The request source is interpolated through its ToString result and becomes the last
		/// segment of the key path under REGISTRY_KEY_PATH.
		/// </summary>
		private string _RegistryKeyName
		{ 
			get { return $@"{REGISTRY_KEY_PATH}\{_SpeechKitPartnerIDRequestSource}"; }
		}

		public SpeechKitPartnerIDProvider(SpeechKitPartnerIDRequestSource speechKitPartnerIDRequestSource, ISpeechKitPartnerIDRegistryHelper registryHelper)
		{
			_SpeechKitPartnerIDRequestSource = speechKitPartnerIDRequestSource;
			_RegistryHelper = registryHelper;
		}

		public string GetSpeechKitPartnerID()
		{
			try
			{
				// A null result means the value is missing or is not a string.
				var registryPartnerIDOverride = _RegistryHelper.GetLocalMachineRegistryKeyValue(_RegistryKeyName, REGISTRY_KEY_VALUE_NAME);
				if (registryPartnerIDOverride == null)
				{
					Trace.Log("Using default SpKit PartnerGUID");
					return DEFAULT_SPS_PARTNER_ID;
				}

				// Accepts any format that Guid.TryParse understands, with or without braces or
				// hyphens. Any other text falls back to the default.
				if (Guid.TryParse(registryPartnerIDOverride, out Guid uuid))
				{
					Trace.Log("Using override PartnerGUID " + registryPartnerIDOverride);
					// Guid.ToString uses the lowercase hyphenated form, so
					// "{1A2B3C4D-0000-4000-8000-00000000ABCD}" is returned as
					// "1a2b3c4d-0000-4000-8000-00000000abcd".
					return uuid.ToString();
				}
				else
				{
					Trace.Log("Using default SpKit PartnerGUID, override non GUID");
					return DEFAULT_SPS_PARTNER_ID;
				}
			}
			catch
			{
				// Reached when the helper throws. With SpeechKitPartnerIDRegistryHelper this
				// includes a missing subkey: OpenSubKey then returns null and the GetValue call
				// fails.
				Trace.Log("Using default SpKit PartnerGUID");
				return DEFAULT_SPS_PARTNER_ID;
			}
		}
	}

	public class SpeechKitPartnerIDRegistryHelper : ISpeechKitPartnerIDRegistryHelper
	{
		public string GetLocalMachineRegistryKeyValue(string keyName, string valueName)
		{
			using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName))
			{
				// The as cast turns a value of any non-string type, such as a DWORD, into null,
				// which the caller treats as no override.
				return key.GetValue(valueName) as string;
			}
		}
	}
}
