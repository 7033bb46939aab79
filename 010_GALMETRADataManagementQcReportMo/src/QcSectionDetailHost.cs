/*
 * Shows the options panel for whichever report section is selected, under a bold title. An editor
 * is created on the first visit to a section, loaded once from that section's config, cached by
 * section id and reused afterwards, and its Changed events are forwarded. Sections without an
 * editor get a fixed explanatory label instead. SaveInstantiated gathers config only from editors
 * that were opened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.QcReportModule
{
    internal sealed class QcSectionDetailHost : UserControl
    {
        private IQcSectionEditor _current;
        private readonly Label _header = new Label
        {
            Dock = DockStyle.Top,
            AutoSize = false,
            Height = 24,
            Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold),
            Padding = new Padding(4, 4, 0, 0),
        };
        private readonly Panel _body = new Panel { Dock = DockStyle.Fill };
        private readonly Label _noOptions = new Label
        {
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.TopLeft,
            Padding = new Padding(6),
            Text = "Data-driven list — this section has no options. It prints the exceedances found in the "
                  + "data (\"None found.\" when there are none).",
        };

        private readonly Dictionary<string, IQcSectionEditor> _editors = new Dictionary<string, IQcSectionEditor>();

        public QcSectionDetailHost()
        {
            Controls.Add(_body);
            // The header is added after the fill panel so that the top-docked header is laid out
            // first and the panel fills the remaining space.
            Controls.Add(_header);
        }

        public event EventHandler Changed;

        public string CurrentSectionId { get; private set; }

        public void ShowSection(IQcSection section, JObject config)
        {
            if (section == null) throw new ArgumentNullException(nameof(section));
            CurrentSectionId = section.Id;
            _header.Text = section.Title;

            // Clear only detaches; cached editor controls stay alive for the next visit.
            _body.Controls.Clear();
            if (!section.HasEditor)
            {
                _current = null;
                _body.Controls.Add(_noOptions);
                return;
            }

            if (!_editors.TryGetValue(section.Id, out IQcSectionEditor editor))
            {
                editor = section.CreateEditor();
                if (editor == null)
                {
                    _current = null;
                    _body.Controls.Add(_noOptions);
                    return;
                }
                editor.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
                // Config is loaded only at creation; a later call for the same section ignores its
                // config argument and shows the cached editor as it was left.
                editor.Load(config);
                _editors[section.Id] = editor;
            }

            _current = editor;
            Control view = editor.Control;
            view.Dock = DockStyle.Fill;
            _body.Controls.Add(view);
        }

        public IReadOnlyDictionary<string, JObject> SaveInstantiated()
        {
            var result = new Dictionary<string, JObject>();
            foreach (KeyValuePair<string, IQcSectionEditor> pair in _editors)
                result[pair.Key] = pair.Value.Save();
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Editors not currently shown are outside the control tree, so they are disposed
                // here explicitly.
                foreach (IQcSectionEditor editor in _editors.Values)
                    editor.Control?.Dispose();
                _editors.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
