using System.Drawing;

namespace GALMETRA.DataManagement.Core
{
	/// <summary>
	/// Describes a feature of a product with its name, description and image.
	/// </summary>
  public class ProductFeature
  {
    public string Name { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// The Image is a disposable drawing resource, and this class does not dispose it.
    /// </summary>
    public Image Image { get; set; }
  }
}
