/*
 * Holds one table read from a data file: its name, its field definitions and an array of values,
 * one per field. Length counts fields and DataLength counts values. The controller reads each
 * value from Data at the same position as its field.
 */
namespace Velroren.MONDTS
{
	public class FileTable
	{
		#region Properties

			private		string			m_strName;
			private		FileFieldDef[]	m_fields;
			private		string[]		m_data;

			public string Name
			{
				get {	return m_strName;	}
				set {	m_strName = value;	}
			}

			public FileFieldDef[] Fields
			{
				get {	return m_fields;	}
				set {	m_fields = value;	}
			}

			public int Length
			{
				get  
				{	
					int nLength = 0;
					if (m_fields != null)
					{
						nLength = m_fields.Length;
					}
					
					return nLength;
				}
			}
			public int DataLength
			{
				get  
				{	
					int nLength = 0;
					if (m_data != null)
					{
						nLength = m_data.Length;
					}
					
					return nLength;
				}

			}

			public FileFieldDef this[int index] 
			{
				get 
				{ 
					return m_fields[index]; 
				}
				set 
				{
					m_fields[index] = value; 
				}
			}

			public string[] Data
			{
				get {	return m_data;	}
				set {	m_data = value;	}
			}
		#endregion

		#region public method
			public int GetFieldIndex(string strFieldName)
			{
				// Fields must be set before this is called; names are compared without regard to
				// case, and the first match wins.
				int n = m_fields.Length;
				for (int i=0; i<n; i++)
				{
					if (string.Compare(m_fields[i].m_strName, strFieldName, true) == 0)
					{
						return i;
					}
				}
				return -1;
			}
		#endregion
	}
}
