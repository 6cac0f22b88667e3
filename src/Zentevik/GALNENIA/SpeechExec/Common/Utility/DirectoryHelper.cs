using System;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// Deletes the file and never throws; a failure is logged.
        /// </summary>
        public static void deleteFileSafe(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, nameof(deleteFileSafe));
            }
        }

        /// <summary>
        /// FileExists asks File.Exists; GetAttributes takes a file as present when its attributes can
        /// be read and it is no folder.
        /// </summary>
        public static bool CommonFastFileExists(string path, FileExistsCheckMethod method)
        {
            if (method == FileExistsCheckMethod.GetAttributes)
            {
                try
                {
                    return (File.GetAttributes(path) & FileAttributes.Directory) == 0;
                }
                catch
                {
                    return false;
                }
            }
            return File.Exists(path);
        }
    }
}
