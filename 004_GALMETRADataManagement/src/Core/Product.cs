using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core
{
  /// <summary>
  /// The product defines the version of the application being used
  /// </summary>
  public class Product
  {
    /// <summary>
    /// The field is public and can be written directly, which bypasses SetProduct. CurrentProduct
    /// stays null until a product is set.
    /// </summary>
    public static IProduct m_currentProduct;
    public static IProduct CurrentProduct { get { return m_currentProduct; } }
    public static void SetProduct(IProduct product) { m_currentProduct = product; }
  }

}
