/*
 * An exception whose HResult is COR_E_ARGUMENT. The base constructor first sets E_FAIL and gathers
 * environment details, and Init then overwrites the code with this one.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>
    /// Summary description for ExArgument.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ExArgument : ExecBaseException
    {
        /// <summary>
        /// Chains through both other constructors, so Init runs three times. Each run writes the
        /// same HResult, so the repeats change nothing.
        /// </summary>
        public ExArgument() : this("InvalidArgumentException")
        {
            Init();
        }


        public ExArgument(string message) : this(message, null)
        {
            Init();
        }

        public ExArgument(string message, Exception ex) : base(message, ex)
        {
            Init();
        }


        /// <summary>
        /// Must run after the base constructor, because the base constructor sets HResult to
        /// E_FAIL.
        /// </summary>
        void Init()
        {
            SetErrorCode(_HResults.COR_E_ARGUMENT);
        }
    }
}
