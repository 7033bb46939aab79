/*
 * Exception for a sample that has more than one result for one parameter; it keeps both objects
 * and names them in its message.
 */
using System;

namespace GALMETRA.DataManagement.Chemistry.Services
{
	public class DuplicateAnalysesException : Exception
	{
		public ISample Sample
		{
			get;
			private set;
		}

		public IParameter Parameter
		{
			get;
			private set;
		}

		public DuplicateAnalysesException(
			ISample sample, IParameter parameter)
			: base("Sample " + sample.Name +
			" contains more than one result for parameter " +
			parameter.InternalName + ".")
		{
			Sample = sample;
			Parameter = parameter;
		}
	}
}
