/*
 * Edits a section's free text in a multiline box and stores it as a single "body" string; every
 * text change raises Changed.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.QcReportModule.Editors
{
    /// <summary>The custom-note section's free text.</summary>
    internal sealed class NoteEditor : UserControl, IQcSectionEditor
    {
        private static readonly string BodyKey = "body";

        /// <summary>
        /// AcceptsReturn lets Enter insert a line break instead of pressing a form's default
        /// button.
        /// </summary>
        private readonly TextBox _body = new TextBox
        {
            Dock = DockStyle.Fill,
            Multiline = true,
            ScrollBars = ScrollBars.Vertical,
            AcceptsReturn = true,
            WordWrap = true,
        };

        public NoteEditor()
        {
            Controls.Add(_body);
            _body.TextChanged += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Changed;

        public Control Control => this;

        public void Load(JObject config)
        {
            // A missing config or body key loads as an empty box rather than null.
            _body.Text = (string)config?[BodyKey] ?? string.Empty;
        }

        public JObject Save()
        {
            return new JObject { [BodyKey] = _body.Text };
        }
    }
}
