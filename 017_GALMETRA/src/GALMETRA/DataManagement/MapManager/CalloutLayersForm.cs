/*
 * Edits a host's callout layers through a checked list and buttons to add a table or plot callout,
 * edit, remove and show or hide one. Every handler runs through Run, so an exception is logged and
 * shown and the form stays open. Each change goes straight to the host's CalloutLayers collection
 * or to the layer itself, and FillList then rebuilds the list from that collection, so the list
 * order always matches it. New layers receive the host cast to ICalloutSource, so the host must
 * implement that interface.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Controls;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// The callout layers of a station or query layer: a checked list (checked ones are shown)
    /// with buttons to add a table or plot callout layer, edit the selected one and remove it.
    /// </summary>
    public class CalloutLayersForm : Form
    {
        /// <summary>
        /// The host whose CalloutLayers collection this form edits. It is also passed, cast to
        /// ICalloutSource, to each new layer.
        /// </summary>
        private readonly CalloutHost m_host;
        private readonly IMap m_map;
        private readonly IProblemReporter m_problemReporter;
        /// <summary>
        /// Each item is the CalloutLayer itself, so the list shows its ToString text. CheckOnClick
        /// toggles visibility with one click.
        /// </summary>
        private readonly CheckedListBox listBoxCallouts = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly Button buttonAddTable = new Button { Text = Properties.Resources.Table, Width = 90 };
        private readonly Button buttonAddPlot = new Button { Text = Properties.Resources.Plot, Width = 90 };
        private readonly Button buttonEdit = new Button { Text = "Edit...", Width = 90 };
        private readonly Button buttonRemove = new Button { Text = Properties.Resources.ContextMenuDelete, Width = 90 };
        /// <summary>
        /// Because DialogResult is set, a click closes the form when it is shown modally.
        /// </summary>
        private readonly Button buttonClose = new Button { Text = "Close", Width = 90, DialogResult = DialogResult.OK };

        public CalloutLayersForm(CalloutHost host, IMap map, IProblemReporter problemReporter)
        {
            m_host = host;
            m_map = map;
            m_problemReporter = problemReporter;

            Text = "Callouts";
            ClientSize = new Size(360, 240);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, Width = 100, Padding = new Padding(4) };
            buttons.Controls.AddRange(new Control[] { buttonAddTable, buttonAddPlot, buttonEdit, buttonRemove, buttonClose });
            // The list is added before the right-docked panel, so the panel takes its strip first
            // and the list fills what is left.
            Controls.Add(listBoxCallouts);
            Controls.Add(buttons);
            AcceptButton = buttonClose;

            buttonAddTable.Click += (s, e) => Run(() => Add(new TableCalloutLayer(m_map, (ICalloutSource)m_host)));
            buttonAddPlot.Click += (s, e) => Run(() => Add(new PlotCalloutLayer(m_map, (ICalloutSource)m_host, m_problemReporter)));
            buttonEdit.Click += (s, e) => Run(EditSelected);
            buttonRemove.Click += (s, e) => Run(RemoveSelected);
            // ItemCheck fires before the box changes, so the new visibility is read from
            // e.NewValue and not from the item's current state.
            listBoxCallouts.ItemCheck += (s, e) => Run(() => ((CalloutLayer)listBoxCallouts.Items[e.Index]).Show = e.NewValue == CheckState.Checked);
            listBoxCallouts.DoubleClick += (s, e) => Run(EditSelected);
            FillList();
        }

        /// <summary>
        /// Clearing drops the selection. Each check is restored from the layer's Show.
        /// </summary>
        private void FillList()
        {
            listBoxCallouts.Items.Clear();
            foreach (CalloutLayer calloutLayer in m_host.CalloutLayers)
            {
                listBoxCallouts.Items.Add(calloutLayer, calloutLayer.Show);
            }
        }

        /// <summary>
        /// The new layer joins the host before its editor opens: the editor refreshes the host's
        /// data last, which is how a query layer hands its rows to the plots of its callouts.
        /// </summary>
        private void Add(CalloutLayer calloutLayer)
        {
            m_host.CalloutLayers.Add(calloutLayer);
            calloutLayer.ShowEditor();
            FillList();
            // The new layer was appended to the host's collection, so after the refill it is the
            // last item. Selecting Count - 1 highlights it.
            listBoxCallouts.SelectedIndex = listBoxCallouts.Items.Count - 1;
        }

        private void EditSelected()
        {
            // With nothing selected, SelectedItem is null and the pattern fails, so nothing
            // happens.
            if (listBoxCallouts.SelectedItem is CalloutLayer calloutLayer)
            {
                calloutLayer.ShowEditor();
                FillList();
            }
        }

        private void RemoveSelected()
        {
            if (listBoxCallouts.SelectedItem is CalloutLayer calloutLayer)
            {
                // Remove is called while the layer is still in the host's collection. Only then is
                // it taken out.
                calloutLayer.Remove();
                m_host.CalloutLayers.Remove(calloutLayer);
                FillList();
            }
        }

        /// <summary>
        /// Every action on this form goes through here. An exception is logged and shown by
        /// Messaging and is not rethrown.
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
    }
}
