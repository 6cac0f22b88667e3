/*
 * The base exception records environment details when it is created: machine name, thread
 * principal name, Windows account name, app domain name and creation time. It also sets HResult to
 * E_FAIL, which derived classes replace by calling SetErrorCode in their own constructors.
 * GetObjectData and the protected constructor carry these fields through serialization under
 * matching key names. Static helpers walk an exception's InnerException chain to find the deepest
 * exception, the deepest one of a given type, or all messages joined together.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
	/// <summary>
	/// Summary description for ExecBaseException.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ExecBaseException : ApplicationException
	{
		public ExecBaseException() : base()
		{ InitializeEnvironmentInformation(); }
		public ExecBaseException(string message) : base(message)
		{ InitializeEnvironmentInformation(); }
		public ExecBaseException(string message, Exception inner) : base(message, inner)
		{ InitializeEnvironmentInformation(); }

		/// <summary>
		/// Reads back the seven keys that GetObjectData writes, so the names must match exactly. A
		/// missing key makes the SerializationInfo getters throw SerializationException.
		/// </summary>
		protected ExecBaseException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{ 
			machineName = info.GetString("machineName");
			createdDateTime = info.GetDateTime("createdDateTime");
			appDomainName = info.GetString("appDomainName");
			threadIdentity = info.GetString("threadIdentity");
			windowsIdentity = info.GetString("windowsIdentity");
			additionalInformation = (NameValueCollection) info.GetValue("additionalInformation", typeof(NameValueCollection));
			additionalInfo = info.GetString("additionalInfo");
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			//Add your own process–state information which will be available when the exception gets deserialized
			info.AddValue("machineName", machineName, typeof(string));
			// Stored without an explicit type and read back with GetDateTime.
			info.AddValue("createdDateTime", createdDateTime);
			info.AddValue("appDomainName", appDomainName, typeof(string));
			info.AddValue("threadIdentity", threadIdentity, typeof(string));
			info.AddValue("windowsIdentity", windowsIdentity, typeof(string));
			info.AddValue("additionalInformation", additionalInformation, typeof(NameValueCollection));
			info.AddValue("additionalInfo", additionalInfo, typeof(string));

			// Make certain the derived classes  
			// get to serialize their state.
			base.GetObjectData (info, context);                                 
		}

		private string machineName;
		/// <summary>
		/// The initializer runs in every constructor before the body does. The time is therefore
		/// the moment of construction, and after deserialization the stored value replaces it.
		/// </summary>
		private DateTime createdDateTime = DateTime.Now;
		private string appDomainName;
		private string threadIdentity;
		private string windowsIdentity;
		/// <summary>
		/// Protected so that subclasses can fill it in. InitializeEnvironmentInformation resets it
		/// to an empty string.
		/// </summary>
		protected string additionalInfo;
		/// <summary>
		/// Starts as an empty collection for normally created instances, and the deserialization
		/// constructor replaces it with the stored one.
		/// </summary>
		private NameValueCollection additionalInformation = new NameValueCollection();


		public string MachineName
		{
			get{ return machineName; }
		}

		public DateTime CreatedDateTime
		{
			get { return createdDateTime; }
		}

		public string AppDomainName
		{
			get	{ return appDomainName;	}
		}

		public string ThreadIdentityName
		{
			get	{ return threadIdentity; }
		}

		public string WindowsIdentityName
		{
			get	{ return windowsIdentity; }
		}

		public string AdditionalInfo
		{
			get	{ return additionalInfo; }
		}

		public NameValueCollection AdditionalInformation
		{
            get { return additionalInformation; }
        }

        /// <summary>
        /// Each lookup has its own try block, so one failure does not stop the others. A
        /// SecurityException records "Permission Denied", and any other exception records the
        /// generic text.
        /// </summary>
        private void InitializeEnvironmentInformation()
        {
            SetErrorCode(_HResults.E_FAIL);
            additionalInfo = "";

            try
            {
                machineName = System.Environment.MachineName;
            } 
            catch (System.Security.SecurityException)
            {
                machineName = "Permission Denied";
            } 
            catch
            {
                machineName = "Information could not be accessed.";
            }

            try
            {
                // If there is no current principal, the null dereference lands in the general
                // catch and records "Information could not be accessed."
                threadIdentity = System.Threading.Thread.CurrentPrincipal.Identity.Name;
            }
            catch (System.Security.SecurityException)
            {
				threadIdentity = "Permission Denied";
            }
            catch
            {
                threadIdentity = "Information could not be accessed.";
            }
            try
            {
                // The using block disposes the WindowsIdentity, which holds an account token, as
                // soon as the name has been read.
                using (var identity = System.Security.Principal.WindowsIdentity.GetCurrent())
                {
                    windowsIdentity = identity.Name;
                }
            }
            catch (System.Security.SecurityException)
            {
				windowsIdentity = "Permission Denied";
            }
            catch
            {
                windowsIdentity = "Information could not be accessed.";
            }

            try
            {
                appDomainName = System.AppDomain.CurrentDomain.FriendlyName;
            }
            catch (System.Security.SecurityException)
            {
				appDomainName = "Permission Denied";
            } 
            catch
            {
                appDomainName = "Information could not be accessed.";
            }
        }

	    
		/// <summary>
		/// Hides the base property with a getter only, so this type exposes HResult as read-only.
		/// The value is written through SetErrorCode.
		/// </summary>
		new public int HResult
		{
			get { return base.HResult; }
		}

		
		/// <summary>
		/// Casts the enum member to int and stores it as the exception's HResult.
		/// </summary>
		protected void SetErrorCode(_HResults ErrorCode)
		{
			base.HResult = (int)ErrorCode;
		}

		/// <summary>
		/// Returns an empty string for null. Otherwise it follows InnerException to the end of the
		/// chain; for A with inner B with inner C, the result is C.Message.
		/// </summary>
		static public string getInmostExceptionMessage(Exception excep)
		{
            if (excep == null)
				return string.Empty;

            while (excep.InnerException != null)
				excep = excep.InnerException;

            return excep.Message;
        }

		/// <summary>
		/// ex must not be null, because it is dereferenced at once. An exception with no inner
		/// exception is returned as it is.
		/// </summary>
		static public Exception GetDeepestInnerException(Exception ex) 
		{
			Exception inner = ex;
			while (inner.InnerException != null)
				inner = inner.InnerException;
			return inner;
		}

		/// <summary>
		/// Walks the whole chain and overwrites the result on each match, so the deepest match
		/// wins, or null if nothing matches. For example, with an ArgumentException wrapping an
		/// ArgumentNullException and ArgumentException requested, the ArgumentNullException is
		/// returned.
		/// </summary>
		static public Exception GetDeepestInnerException(Exception ex, Type neededExceptionType) 
		{
			Exception inner = null;

			while (ex != null)
			{
				// Matches the exact type or any type derived from it.
				if (ex.GetType() == neededExceptionType || ex.GetType().IsSubclassOf(neededExceptionType))
				{
					inner = ex;
				}
				ex = ex.InnerException;
			}

			return inner;
		}

		/// <summary>
		/// Each message gets a newline in front, so the result starts with a newline. Two
		/// exceptions with messages "a" and "b" give NewLine+"a"+NewLine+"b", and null gives "".
		/// </summary>
		static public string GetExceptionMessages(Exception ex)
		{
			Exception inner = ex;
			String message = "";

			while (inner != null)
			{
				message = message + System.Environment.NewLine + inner.Message;
				inner = inner.InnerException;
			}

			return message;
		}
	}
}
