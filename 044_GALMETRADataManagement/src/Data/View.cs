namespace GALMETRA.DataManagement.Data
{
	/// <summary> 
	/// Represents a view on a collection of other objects.
	/// </summary>
	/// <creation date="Aug 27, 2010" />
	public class View : Table
    {
		public View()
        {
          
        }
    }
}
