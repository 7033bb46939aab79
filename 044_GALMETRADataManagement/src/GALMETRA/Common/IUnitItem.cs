/*
 * Describes a unit item by id, category, names, offset and multiplier, and exposes its categories,
 * powers and ids each both as an ArrayList and as a string; IsVisible is read-only.
 */
using System.Collections;

namespace GALMETRA.Common
{
    public interface IUnitItem
    { 
        int UnitId { get; set; }
        int CategoryId { get; set; }
        string Name { get; set; }
        string ShortName { get; set; }
        double Offset { get; set; }
        double Multiplier { get; set; }
        bool IsVisible { get;}
        bool IsComplex { get; set; }
        ArrayList CategoriesList { get;}
        string CategoriesString { get; set; }
        ArrayList PowersList { get;}
        string PowersString { get; set; }
        ArrayList IdList { get; }
        string IdString { get; set; }
    }
}
