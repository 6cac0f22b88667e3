using System;
using Microsoft.Win32;

namespace Zentevik.GALNENIA.SpeechExec.Internal
{
    public static class OSFriendlyNameHelper
    {
        /// <summary>
        /// The product name that Windows records, for example "Windows 10 Pro"; where there is none,
        /// the version string of the OS.
        /// </summary>
        public static string FriendlyName
        {
            get
            {
                return Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", null) as string
                    ?? Environment.OSVersion.VersionString;
            }
        }
    }
}
