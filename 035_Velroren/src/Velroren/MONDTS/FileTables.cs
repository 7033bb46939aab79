/*
 * Wraps the array of tables read from one data file and finds a table by name or position. A new
 * instance has no array, so Length is 0, but the indexer and GetTableIndex cannot be used until
 * Tables, Resize or Clear sets one.
 */
namespace Velroren.MONDTS
{
	public class FileTables
	{
		#region Properties

		private		FileTable[]		m_tables;

		public FileTables()
		{
			m_tables = null;
		}

		public FileTable[] Tables
		{
			get {	return m_tables;	}
			set {	m_tables = value;	}

		}

		public int Length
		{
			get 				
			{	
				int nLength = 0;
				if (m_tables != null)
				{
					nLength = m_tables.Length;
				}
					
				return nLength;
			}
		}

		public FileTable this[int index] 
		{
			get 
			{ 
				return m_tables[index]; 
			}
			set 
			{
				m_tables[index] = value; 
			}
		}

		#endregion

		#region Public Method

		public FileFieldDef GetField(int nIndexTable, int nIndexField)
		{
			FileFieldDef fld = null;

			try
			{
				// Out-of-range indexes give null here, and an empty name in GetTable, instead of
				// throwing.
				if (nIndexTable >= 0 && nIndexTable < this.Length)
				{
					FileTable tbl = this[nIndexTable];
					if (nIndexField >=0 && nIndexField < tbl.Length)
					{
						fld = tbl[nIndexField];
					}
				}
			}
			catch
			{
			}

			return fld;
		}

		public string GetTable(int nIndexTable)
		{
			string strTable = "";

			try
			{
				if (nIndexTable >= 0 && nIndexTable < this.Length)
				{
					strTable = this[nIndexTable].Name;
				}
			}
			catch
			{
			}

			return strTable;
		}

		public void Resize(int n)
		{
			// Replaces the array; every slot of the new one is null until assigned.
			m_tables = new FileTable[n];
		}

		public void Clear()
		{
			Resize(0);
		}

		public int GetTableIndex(string strTableName)
		{
			int n = m_tables.Length;
			for (int i=0; i<n; i++)
			{
				// Name comparison ignores case, so "comment" finds "Comment".
				if (string.Compare(m_tables[i].Name, strTableName, true) == 0)
				{
					return i;
				}
			}
		
			return -1;
		}

        #endregion
    }
}
