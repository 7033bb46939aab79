namespace Velroren.WellDTS
{
	/// <summary>
	/// Description of WellDTSPackageRec.
	/// </summary>
	public class WellDTSPackageRec
	{
		private	int             m_id;
		private	string          m_strName;
		private	string          m_strDesc;
		private	int             m_nProject;
		private	DSType   m_nType;
		private	WellDTSPackage   m_pkg;

		public WellDTSPackageRec()
		{
			// -1 marks a record that has no stored id yet. A fresh record always has an empty
			// package, never null.
			m_id = -1;
			m_pkg = new WellDTSPackage();
		}
		
		/// <summary>
		/// retrieve the ID of the tem
		/// </summary>
		public int	id {
			get {return m_id;}set {m_id = value;}
		}
		
		/// <summary>
		/// package name
		/// </summary>
		public string Name {
			get {return m_strName;}set {m_strName = value;}
		}

		/// <summary>
		/// package description
		/// </summary>
		public string Description {
			get {return m_strDesc;}set {m_strDesc = value;}
		}

		/// <summary>
		/// project ID
		/// </summary>
		public int Project {
			get {return m_nProject;}set {m_nProject = value;}
		}

		/// <summary>
		/// the DTS package
		/// </summary>
		public WellDTSPackage DTSPackage {
			get {return m_pkg;}set {m_pkg = value;}
		}

		/// <summary>
		/// the data source type
		/// </summary>
		public DSType DSType {
			// The only value defined is LAS_FILE.
			get {return m_nType;}set {m_nType = value;}
		}
	}
}
