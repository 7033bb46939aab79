/*
 * One page of a report layout, holding a name, its page kind and the hosted components. Size
 * defaults to 21.5 by 27.94, with 2.54 on every margin. ToString returns Name, which is null until
 * set.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GALMETRA.DataManagement.ReportEditor.Services
{
    public class ReportPage
    {
        public string Name { get; set; }

        public PageType PageType { get; set; }

        public List<ReportComponentHost> Components { get; set; } = new List<ReportComponentHost>();

        public SizeF PageSize { get; set; } = new SizeF(21.5f, 27.94f);

        public PaddingF PageMargin { get; set; } = new PaddingF { All = 2.54f };

        public override string ToString()
        {
            return Name;
        }
    }

    public enum PageType
    {
        StandAlone,
        Query,
        Station
    }
}
