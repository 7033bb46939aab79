/*
 * An exception that carries any enum value as its error code, so callers can tell failures apart
 * by code rather than by message text. The other arguments pass through to the base exception.
 */
using System;

namespace telnetia.aoc.business.util
{
	/// <summary>
	/// Summary description for InternalException.
	/// </summary>
	public class InternalException:ApplicationException
	{
		private Enum errorCode;

		public InternalException(Enum error)
		{
			errorCode = error;
		}

		public InternalException(Enum error, Exception innerException) : base(null, innerException)
		{
			errorCode = error;
		}

		public InternalException(Enum error, String programmerMessage) : base(programmerMessage)
		{
			errorCode = error;
		}

		public InternalException(Enum error, String programmerMessage, Exception innerException) : base(programmerMessage, innerException)
		{
			errorCode = error;
		}

		public Enum ErrorCode
		{
			get
			{
				return errorCode;
			}
		}

	}
}
