/*
 * An exception with HResult SPX_E_INVALIDFILE that can also carry the name of the file involved.
 * Init overrides the base class's E_FAIL code in every constructor.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
	/// <summary>
	/// Description for ExInvalidFile
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ExInvalidFile : ExecBaseException
	{
		/// <summary>
		/// Stays null unless one of the two constructors that take fileName is used.
		/// </summary>
		private String m_strFileName;

		public ExInvalidFile() : base("InvalidFileException")
		{
			Init ();
		}


		public ExInvalidFile(String message) : base(message)
		{
			Init ();
		}


		public ExInvalidFile(String message, Exception innerException) : base(message, innerException)
		{
			Init ();
		}


		public ExInvalidFile(String message, String fileName) : base(message)
		{
			Init();
			// Assigned after Init, so the file name is stored alongside the error code set there.
			m_strFileName = fileName;
		}

		public ExInvalidFile(String message, String fileName, Exception innerException) : base(message, innerException)
		{
			Init ();
			m_strFileName = fileName;
		}

		public String FileName
		{
			get { return m_strFileName; }
		}

		private void Init()
		{
			SetErrorCode(_HResults.SPX_E_INVALIDFILE);
		}
	}
}
