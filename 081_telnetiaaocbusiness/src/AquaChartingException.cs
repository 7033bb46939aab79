/*
 * Carries a user-facing message code, an optional extra code that is shown untranslated, and a
 * category from the nested ExceptionType enum through the business layer. MessagePublisher.publish
 * later resolves MessageCode through Messages.get and shows the result in an error dialog. Every
 * constructor sets the code, and the others add a programmer message, an inner exception or a
 * type.
 */
using System;


namespace telnetia.aoc.business
{
	/// <summary>
	/// Summary description for AquaChartingException.
	/// </summary>
	public class AquaChartingException: ApplicationException
	{
		/// <summary>
		/// Key set by every constructor; publish falls back to a generic text when lookup of this
		/// key yields null.
		/// </summary>
		private string messageCode;
		private string NotInternacionalizedMessageCode;
		/// <summary>
		/// Stays Default unless a type-taking constructor or the Type setter changes it.
		/// </summary>
		private ExceptionType type = ExceptionType.Default;

		public AquaChartingException(string userMessageCode)
		{
			messageCode = userMessageCode;
		}

		public AquaChartingException(string userMessageCode, ExceptionType type)
		{
			messageCode = userMessageCode;
			this.type = type;
		}

		/// <summary>
		/// Passing null as the programmer message keeps the inner exception without adding a
		/// developer text of its own.
		/// </summary>
		public AquaChartingException(string userMessageCode, ExceptionType type, Exception innerException) : base(null, innerException)
		{
			messageCode = userMessageCode;
			this.type = type;
		}

		public AquaChartingException(string userMessageCode, string programmerMessage) : base(programmerMessage)
		{
			messageCode = userMessageCode;
		}

		public AquaChartingException(string userMessageCode, string programmerMessage, Exception innerException) : base(programmerMessage, innerException)
		{
			messageCode = userMessageCode;
		}

		/// <summary>
		/// The only constructor that fills the untranslated code, so the
		/// notInternacionalizedMessageCode property returns null for every other construction path.
		/// </summary>
		public AquaChartingException(string userMessageCode, string userMessageCodeNotInternationalized, string programmerMessage) : base(programmerMessage)
		{
			messageCode = userMessageCode;
			NotInternacionalizedMessageCode = userMessageCodeNotInternationalized;
		}

		public string MessageCode
		{
			get
			{
				return messageCode;
			}
		}

		public string notInternacionalizedMessageCode
		{
			get
			{
				return NotInternacionalizedMessageCode;
			}
		}

		public ExceptionType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public enum ExceptionType
		{
			Default = 0,
			Validation = 1,
			Internationalization = 2
		}
	}
}
