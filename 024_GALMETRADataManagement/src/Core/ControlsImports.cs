/*
 * Event handler signature whose arguments carry an Infragistics grid row.
 */
using System;
using Infragistics.Win.UltraWinGrid;

namespace GALMETRA.DataManagement.Core
{
    public delegate void RowActivatedEventHandler(object sender, EventArgs<UltraGridRow> e);
}
