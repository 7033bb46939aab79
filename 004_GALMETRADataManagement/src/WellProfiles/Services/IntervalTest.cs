/*
 * Holds an initially empty map from one Field to another; callers fill it but cannot replace it.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.WellProfiles.Services
{
	public class IntervalTest 
	{
		public Dictionary<Field, Field> FromToFields { get; private set; } = new Dictionary<Field, Field>();
	}
}
