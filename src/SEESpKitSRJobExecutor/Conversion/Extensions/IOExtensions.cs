using System;
using System.IO;

namespace SEESpKitSRJobExecutor.Conversion.Extensions
{
	internal class FileExistsResult
	{
		public Exception ExceptionCaught;
		public bool? IsFileExists;
	}

	static class IOExtensions
	{
		/// <summary>
		/// Never throws; a failure while probing is returned in ExceptionCaught with IsFileExists
		/// left null, so null means unknown rather than missing.
		/// </summary>
		internal static FileExistsResult FileExists(this FileInfo m_sourceAudioFile)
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
