/*
 * Delegate for query-deletion notifications; it takes only the event arguments and no sender.
 */
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using System.Data.OleDb;

namespace GALMETRA.DataManagement.Core.Services
{
    public delegate void DeleteQueryEventHandler(QueryDeletingEventArgs e);
}
