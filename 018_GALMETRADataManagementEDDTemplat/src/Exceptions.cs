/*
 * Two exception types raised by DataTemplate.LoadTemplate. InvalidTemplateException wraps any
 * parsing failure as its inner exception; OutOfDateException reports a template that targets a
 * newer EDD major version.
 */
using System;

namespace GALMETRA.DataManagement.EDDTemplate {

	public class InvalidTemplateException : Exception {
		public InvalidTemplateException() { }
		public InvalidTemplateException(string message) : base(message) { }
		public InvalidTemplateException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class OutOfDateException : Exception {
		public OutOfDateException() { }
		public OutOfDateException(string message) : base(message) { }
		public OutOfDateException(string message, Exception innerException) : base(message, innerException) { }
	}
}
