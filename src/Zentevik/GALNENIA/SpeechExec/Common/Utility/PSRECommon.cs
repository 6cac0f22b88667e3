/*
 * Declares a COM-hidden callback that receives an encryption completion percentage.
 */
using System.Runtime.InteropServices;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
   [ComVisible(false)]
   public delegate void EncryptionProgressDelegate(int iPercentCompleted);
}
