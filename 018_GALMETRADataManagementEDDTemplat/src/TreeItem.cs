/*
 * Plain data holders for unit categories and units, where UnitItem.CategoryId refers to a
 * category's Id.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.EDDTemplate {
	public class UnitCategoryItem {
		public int Id { get; set; }
		public string Name { get; set; }
		public List<UnitItem> Units { get; set; } = new List<UnitItem>();
	}
	public class UnitItem {
		public int Id { get; set; }
		public string ShortName { get; set; }
		public int CategoryId { get; set; }
	}
}
