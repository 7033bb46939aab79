/*
 * Lets the user check cross sections in a list and, on OK, writes the shown well profile into each
 * one. The constructor builds the list and the buttons, and the OK handler calls Send with the
 * checked items before it closes the dialog. Send reads the panel's current station and template
 * once and applies them to every checked section.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile
{
    /// <summary>
    /// Sends the profile shown to cross sections: in each section picked, the profile's station
    /// shows this well-profile template (the station is added when the section lacks it), and the
    /// section is saved.
    /// </summary>
    public class ExportToCrossSectionForm : Form
    {
        /// <summary>
        /// One click toggles a check mark, so no separate selection step is needed.
        /// </summary>
        private readonly CheckedListBox listCrossSections = new CheckedListBox() { Name = "listCrossSections", Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly WellProfiles.BHLPPanel m_panel;

        public ExportToCrossSectionForm(List<ICrossSection> crossSections, WellProfiles.BHLPPanel panel)
        {
            m_panel = panel;
            Text = "Send to Cross Section";
            Width = 320;
            Height = 320;
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button() { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button() { Name = "buttonOK", Text = "OK" };
            ok.Click += (s, e) =>
            {
                // If Send throws, DialogResult is not set and the dialog stays open.
                Send(listCrossSections.CheckedItems.Cast<ICrossSection>());
                DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(listCrossSections);
            Controls.Add(new Label() { Text = "Cross sections:", Dock = DockStyle.Top, Height = 20 });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // Sections are shown by their ToString text.
            listCrossSections.Items.AddRange(crossSections.Cast<object>().ToArray());
        }

        private void Send(IEnumerable<ICrossSection> crossSections)
        {
            // Station and template are read once, so every chosen section gets the same pair.
            var station = m_panel.Design.CurrentStation;
            var template = WellProfiles.Services.WellProfileService.Instance.GetTemplate(m_panel.Design.TemplateId);
            foreach (ICrossSection crossSection in crossSections)
            {
                ICrossSectionData data = CrossSectionService.Instance.GetCrossSectionData(crossSection, out List<string> errors);
                // Stations are matched by Id; when none matches, the station returned by
                // AddStation is used.
                ICrossSectionStation crossSectionStation = data.Stations.FirstOrDefault(s => s.Station != null && s.Station.Id == station.Id)
                    ?? data.AddStation(station);
                crossSectionStation.WellProfileTemplate = template;
                crossSectionStation.ShowWellProfile = true;
                // Each section is saved on its own, so sections handled before a failure stay
                // saved.
                CrossSectionService.Instance.SaveCrossSection(crossSection, data);
            }
        }
    }
}
