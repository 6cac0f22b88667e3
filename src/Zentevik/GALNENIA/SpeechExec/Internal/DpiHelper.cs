using System;
using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.Internal
{
    public static class DpiHelper
    {
        private const float DEFAULT_DPI = 96f;

        /// <summary>
        /// The screen's DPI against the default 96 DPI: 1.0 for 100 %, 1.5 for 150 %. The horizontal
        /// DPI is used unless vertical is set.
        /// </summary>
        public static float GetScaleFactor(bool vertical)
        {
            using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
            {
                return (vertical ? screen.DpiY : screen.DpiX) / DEFAULT_DPI;
            }
        }
    }
}
