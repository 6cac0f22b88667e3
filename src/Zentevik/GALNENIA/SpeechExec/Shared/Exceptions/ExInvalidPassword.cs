/*
 * An exception whose HResult is SPX_E_INVALIDPASSWORD. Each constructor calls Init after the base
 * constructor, which replaces the base class's E_FAIL code.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
	/// <summary>
	/// Summary description for ExInvalidPassword.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ExInvalidPassword : ExecBaseException
	{
		public ExInvalidPassword() : base ("ExInvalidPassword")
		{
			Init ();
		}

		public ExInvalidPassword(String message) : base(message)
		{
			Init ();
		}

		public ExInvalidPassword(String message, Exception innerException) : base(message, innerException)
		{
			Init ();
		}

		void Init()
		{
			SetErrorCode(_HResults.SPX_E_INVALIDPASSWORD);
		}
	}
}
