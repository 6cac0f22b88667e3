using System;
using System.IO;

namespace SEESpKitSRJobExecutor.Conversion.Extensions
{
	internal class FileExistsResult
	{
		public Exception ExceptionCaught;
		public bool? IsFileExists;
	}

	class IOExtensions
	{
		/// <summary>
		/// Never throws; a failure while probing is returned in ExceptionCaught with IsFileExists
		/// left null, so null means unknown rather than missing.
		/// </summary>
		internal static FileExistsResult FileExists(FileInfo m_sourceAudioFile)
		{
			Exception exceptionToReturn = null;
			bool? fileExists = null;
			try
			{
				fileExists = m_sourceAudioFile.Exists;
			}
			catch (Exception ex)
			{
				exceptionToReturn = ex;
			}
			return new FileExistsResult() { ExceptionCaught = exceptionToReturn, IsFileExists = fileExists };
		}
	}
}
