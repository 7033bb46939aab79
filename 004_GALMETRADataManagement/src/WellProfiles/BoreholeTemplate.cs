/*
 * Plain record for a borehole template, holding its XML design text and an optional folder.
 * IsGrouped is true exactly when FolderId has a value, and ToString shows the Name.
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles
{
  internal class BoreholeTemplate: IBoreholeTemplate, IGroupedItem
  {
    #region Properties

    public int Id { get; set; }

    public int ProjectID { get; set; }

    public string Name { get; set; }

    public string XMLDesign { get; set; }

    public int? FolderId { get; set; }

    public string Description { get; set; }

    #endregion

    #region IGroupedItem

    public bool IsGrouped
    {
      get { return FolderId.HasValue; }
    }

    #endregion

    #region Methods

    public override string ToString()
    {
      return Name;
    }

    #endregion
  }
}
