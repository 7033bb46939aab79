/*
 * Maps plot field names to source column names through a hashtable. SetTemplate fills a fixed set
 * of pairs and never reads its argument; the indexer then looks names up.
 */
using System.Collections;
using System.Xml.XPath;
using Telnetia.Utilities;
using Telnetia.Utilities.IO;
using Telnetia.Utilities.XML;
using Telnetia.NotifyManager;
using Telnetia.Serialization.ArraySerialization;
using Telnetia.QuickCheckLibrary;
using Telnetia.ChemUnits;

namespace telnetia.aoc.business {
	public class TAoMapping {
		#region fields...
		private Hashtable m_mapping = new Hashtable();
		#endregion

		#region public members...
		public string this[ string plot_field ] {
			get {
				// Returns null for a name that was never set; ND_factor and DetectionLimit map to
				// an empty string instead.
				return (string)m_mapping[ plot_field ];
			}
		}
		#endregion

		#region ctors & dtors...
		public TAoMapping() {
		}
		#endregion

		#region private...
		#endregion

		#region public members...
		public void SetTemplate( string template ) {
			// Writing the same keys again overwrites them, so repeated calls leave the same six
			// entries.
			m_mapping[ "AxTime" ] = "Date";
			m_mapping[ "AyValue" ] = "Conc";
			m_mapping[ "ND_factor" ] = "";
			m_mapping[ "DetectionLimit" ] = "";
			m_mapping[ "Uncertainty" ] = "Uncert";
			m_mapping[ "Standards" ] = "MCL(Fed)";
		}
		#endregion
	}
}
