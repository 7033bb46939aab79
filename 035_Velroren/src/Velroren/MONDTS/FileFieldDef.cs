/*
 * Plain holder for one field definition of a table: its name, type, description, unit and format.
 */
namespace Velroren.MONDTS
{
	public class FileFieldDef
	{
		public string				m_strName;
		public GALMETRA.DataManagement.Import.FieldType	m_nType;
		public string				m_strDesc;
		public string				m_strUnit;
		public string				m_strFormat;

		public FileFieldDef()
		{
		}
	}

}
