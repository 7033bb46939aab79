using System;
using System.Data;

using GALMETRA.Common;
using GALMETRA.Common.WinForms;

using GALMETRA.DataManagement.QualityAC.Persistence;


namespace GALMETRA.DataManagement.QualityAC.Business.Validation
{
	/// <summary>
	/// Represents a the event data that is fired when a violation found
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class TViolationFoundEvent
	{
		#region event delegates and event handlers
		#endregion

		#region constants
		#endregion

		#region enumerations
		#endregion

		#region CTORS / DTORS
        /// <summary>
        /// Filled in by a strategy through the setters before it is raised.
        /// </summary>
        public TViolationFoundEvent()
        {
        }
		#endregion
	
		#region class members

		// The rule that is violated
		private String violatedRuleID = "";

		// The row that was violated
		private System.Data.DataRow violatingRow;

		// The column on the row that was violated by the rule
		private String violatingColumnName = "";

		#endregion

		#region properties
		/// <summary>
		/// The rule that was violated
		/// </summary>
		public String ViolatedRuleID
		{
			get { return this.violatedRuleID; }
			set { this.violatedRuleID = value; }
		}

		/// <summary>
		/// The row that violates the rule
		/// </summary>
		public System.Data.DataRow ViolatingRow
		{
			get { return this.violatingRow; }
			set { this.violatingRow = value; }
		}

		/// <summary>
		/// The column in the violating row that violated the above rule
		/// </summary>
		public string ViolatingColumnName
		{
			get { return this.violatingColumnName; }
			set { this.violatingColumnName = value; }
		}
		#endregion

		#region public methods
		#endregion

		#region private methods
		#endregion
	}
}
