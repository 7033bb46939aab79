/*
 * In-memory report layout with an ID and a name defaulting to "NewTemplate". Its page list can be
 * changed but not replaced, and its size and margin defaults match ReportPage.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GALMETRA.DataManagement.ReportEditor.Services
{
    public class ReportTemplate
    {
        public int Id { get;  set; }

        public string Name { get; set; } = "NewTemplate";

        public List<ReportPage> Pages { get; private set; } = new List<ReportPage>();

        public SizeF PageSize { get; set; } = new SizeF(21.5f, 27.94f);

        public PaddingF PageMargin { get; set; } = new PaddingF { All = 2.54f };
    }
}
