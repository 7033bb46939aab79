/*
 * File formats an export can target, from CSV through PowerPoint.
 */
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Services
{
    public enum ExportFileType { CSV, XLS, XLSX, XML, MDB, ACCDB, HTML, PDF, DOC, DOCX, PPT, PPTX }

}
