/*
 * FileExists reads FileInfo.Exists inside a try block and returns both outcomes in one object, so
 * the caller never sees an exception from the check.
 */
using System;
using System.IO;

namespace SEESpKitSRJobExecutor.Conversion.Extensions
{
	internal class FileExistsResult
	{
		public Exception ExceptionCaught;
		/// <summary>
		/// Null means that reading Exists threw, and ExceptionCaught then holds the exception.
		/// Otherwise it is true or false and ExceptionCaught is null.
		/// </summary>
		public bool? IsFileExists;
	}

	static class IOExtensions
	{
		internal static FileExistsResult FileExists(this FileInfo fileInfo)
		{
			Exception exceptionToReturn = null;
			bool? fileExists = null;
			try
			{
				fileExists = fileInfo.Exists;
			}
			catch (Exception ex)
			{
				exceptionToReturn = ex;
			}
			return new FileExistsResult() { ExceptionCaught = exceptionToReturn, IsFileExists = fileExists };
		}
	}
}
