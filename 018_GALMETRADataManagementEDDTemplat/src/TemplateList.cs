/*
 * A named list of allowed values. The name is normalized on construction, and Values exposes the
 * stored list itself, which LoadTemplate fills.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.EDDTemplate {
	public class TemplateList {
		#region Fields
		private List<string> m_values;
		private string m_name;

		public string Name => m_name;

		public List<string> Values => m_values;
		#endregion

		#region Constructor
		public TemplateList(string name) {
			this.m_name = name;
			this.FixName();
			this.m_values = new List<string>();
		}
		#endregion

		#region Methods
		public override string ToString() {
			string output = this.m_name + " Values:";
			foreach (string value in this.m_values) {
				output = output + " " + value;
			}
			return output;
		}

		/// <summary>
		/// Removes hyphens and turns spaces into underscores, so Sample-Type A becomes
		/// SampleType_A. Null or blank names stay as given.
		/// </summary>
		private void FixName() {
			if (string.IsNullOrWhiteSpace(this.m_name))
				return;
			this.m_name = this.m_name.Replace("-", "").Replace(" ", "_");
		}
		#endregion
	}
}
