/*
 * A small dialog that edits a plot column's list of series in place. A list box on the left shows
 * the series and a property grid edits the selected one. Buttons add a depth series, add an
 * interval series or remove the selection. Every change goes straight into the list the caller
 * passed in, so OK has nothing to apply. Fill rebuilds the list box from that list after each
 * change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.WellProfiles;
using Resources = GALMETRA.DataManagement.Core.Properties.Resources;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// The series editor of a plot column: the column's series (the list is edited in place), each
    /// edited in a property grid; new depth or interval series read the design's data.
    /// </summary>
    public class PlotCollectionEditor : Form
    {
        private readonly List<Plot> m_plots;
        private readonly IMeasuredDepth m_parentDepth;
        private readonly ListBox listSeries = new ListBox() { Dock = DockStyle.Left, Width = 160 };
        private readonly PropertyGrid propertyGrid = new PropertyGrid() { Dock = DockStyle.Fill, ToolbarVisible = false };

        public PlotCollectionEditor(List<Plot> plots, IMeasuredDepth parentDepth)
        {
            m_plots = plots;
            m_parentDepth = parentDepth;
            Text = "Series";
            Width = 520;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;

            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.LeftToRight };
            var addDepth = new Button() { Name = "buttonAddDepthSeries", Text = Resources.DepthSeries, AutoSize = true };
            var addInterval = new Button() { Name = "buttonAddIntervalSeries", Text = Resources.IntervalSeries, AutoSize = true };
            var remove = new Button() { Name = "buttonRemove", Text = "Remove", AutoSize = true };
            var ok = new Button() { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { addDepth, addInterval, remove, ok });
            // Docked controls are laid out from the last added to the first, so the bottom buttons
            // and the left list take their edges before the property grid, added first, fills what
            // remains.
            Controls.Add(propertyGrid);
            Controls.Add(listSeries);
            Controls.Add(buttons);
            AcceptButton = ok;

            // The parent depth is also passed as the column data provider; if it does not
            // implement that interface, the cast gives null.
            addDepth.Click += (s, e) => Add(new DepthSeries(m_parentDepth, m_parentDepth as IColumnDataProvider));
            addInterval.Click += (s, e) => Add(new IntervalSeries(m_parentDepth, m_parentDepth as IColumnDataProvider));
            remove.Click += (s, e) =>
            {
                // Nothing happens when no series is selected; after a removal no series stays
                // selected.
                if (listSeries.SelectedItem is Plot plot)
                {
                    m_plots.Remove(plot);
                    Fill(null);
                }
            };
            // The property grid edits the selected Plot object itself, so changes need no copying
            // back.
            listSeries.SelectedIndexChanged += (s, e) => propertyGrid.SelectedObject = listSeries.SelectedItem;
            // Redraws the list after any property edit so entries that show a changed value are
            // updated.
            propertyGrid.PropertyValueChanged += (s, e) => listSeries.Refresh();
            Fill(null);
        }

        private void Add(Plot plot)
        {
            m_plots.Add(plot);
            // The new series is selected at once so it can be set up in the grid.
            Fill(plot);
        }

        private void Fill(Plot selected)
        {
            // Refilling from m_plots keeps the list in step after adds and removals; a null
            // selection also empties the property grid.
            listSeries.Items.Clear();
            foreach (Plot plot in m_plots)
                listSeries.Items.Add(plot);
            listSeries.SelectedItem = selected;
            propertyGrid.SelectedObject = selected;
        }
    }
}
