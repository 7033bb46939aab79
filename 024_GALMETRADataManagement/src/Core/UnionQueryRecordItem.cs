/*
 * A query record item that shows the red databases icon and the union query tooltip, inheriting
 * all other behaviour from QueryRecordItem.
 */
using System.Drawing;
using GALMETRA.DataManagement.ProjectManager;

namespace GALMETRA.DataManagement.Core
{
  public class UnionQueryRecordItem : QueryRecordItem
  {
    public UnionQueryRecordItem(IQueryRecord queryRecord): base(queryRecord)
    {}

    public override Image Icon
    {
      get
      {
        return Properties.Resources.databases_red_16;
      }
    }
    public override string Description { get => Properties.Resources.UnionQueryToolTip; }
  }
}
