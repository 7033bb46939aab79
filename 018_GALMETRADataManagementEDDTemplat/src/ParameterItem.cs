/*
 * Holds one parameter read from a template. Its Name and ToString come from the first alias, or
 * are empty when there is none.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.EDDTemplate {
	public class ParameterItem {
		public int Id { get; set; }
		public string Name => Aliases != null && Aliases.Count > 0 ? Aliases[0] : "";
		public int? UnitCategoryId { get; set; }
		public List<string> Aliases { get; } = new List<string>();
		public override string ToString() {
			return Name;
		}
	}
}
