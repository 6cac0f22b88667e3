/*
 * Exceptions that each map a failure to one fixed MainReturnValue. Code that catches the abstract
 * base can read ReturnValue without knowing the concrete type. Every subclass passes a null
 * message, so Message falls back to the framework's default text. Only the invalid-file-name
 * exception also carries an inner exception.
 */
using System;

namespace SEESpKitSRJobExecutor.Conversion.Exceptions
{
    [Serializable]
	public abstract class SPCAPIConvBaseException : ApplicationException
    {
		/// <summary>
		/// Each subclass returns a constant here, so the value depends only on the exception's
		/// type.
		/// </summary>
		public abstract MainReturnValue ReturnValue { get; }

		/// <summary>
		/// Chains to the other constructor with a null inner exception, so no cause is recorded.
		/// </summary>
		public SPCAPIConvBaseException()
			: this(null)
		{ 
		}

        /// <summary>
        /// The message is null, so ApplicationException supplies its default message text. The
        /// inner exception is kept as given.
        /// </summary>
        public SPCAPIConvBaseException(Exception innerException) : base(null, innerException)
		{
		}
    }

	internal class SPCAPIConvCommandLineIncorrectException : SPCAPIConvBaseException
	{
		public override MainReturnValue ReturnValue
		{
			get
			{
				return MainReturnValue.CommandLineIncorrect;
			}
		}

		public SPCAPIConvCommandLineIncorrectException()
			: base()
		{
		}
	}

	internal class SPCAPIConvInputFileNameEmptyException : SPCAPIConvBaseException
	{
		public override MainReturnValue ReturnValue
		{
			get
			{
				return MainReturnValue.InputFileNameIsEmpty;
			}
		}

		public SPCAPIConvInputFileNameEmptyException()
			: base()
		{
		}
	}

	internal class SPCAPIConvInputFileNameInvalidException : SPCAPIConvBaseException
	{
		/// <summary>
		/// The only subclass that keeps an inner exception, which lets the underlying cause of a
		/// rejected path travel with it.
		/// </summary>
		public SPCAPIConvInputFileNameInvalidException(Exception innerException) : base(innerException)
		{

		}

		public override MainReturnValue ReturnValue
		{
			get
			{
				return MainReturnValue.InputFileNameInvalid;
			}
		}

	}

	internal class SPCAPIConvInputFileNotExistsException : SPCAPIConvBaseException
	{
		public override MainReturnValue ReturnValue
		{
			get
			{
				return MainReturnValue.InputFileNotExists;
			}
		}
		public SPCAPIConvInputFileNotExistsException()
			: base()
		{
		}
	}

}
