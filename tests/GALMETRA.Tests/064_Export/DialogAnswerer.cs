using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GALMETRA.Tests
{
    /// <summary>
    /// Answers the windows the code under test opens, as a user would: each new top-level form (not
    /// the shell window) is
    /// recorded (its type, title and text); a form the test handles (Handle returns true) is left
    /// to it, any other one is closed with its default answer. Runs on the UI thread's timer, so it
    /// acts inside ShowDialog's message loop.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        private readonly Timer m_timer = new Timer { Interval = 200 };
        private readonly HashSet<Form> m_ignored;
        private readonly HashSet<Form> m_seen = new HashSet<Form>();

        public readonly List<string> Texts = new List<string>();

        /// <summary>The button a message box is answered with.</summary>
        public DialogResult MessageAnswer = DialogResult.OK;

        /// <summary>Given a form and how many ticks it has been open, acts on it and returns true, or returns false to have it closed.</summary>
        public Func<Form, int, bool> Handle = (f, n) => false;

        private readonly Dictionary<Form, int> m_ticks = new Dictionary<Form, int>();

        public DialogAnswerer()
        {
            m_ignored = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            m_timer.Tick += Tick;
            m_timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (m_ignored.Contains(form) || form.IsMdiContainer || !form.Visible || !form.TopLevel) continue;
                m_ticks.TryGetValue(form, out int ticks);
                m_ticks[form] = ++ticks;
                if (m_seen.Add(form)) Texts.Add(form.GetType().Name + " '" + form.Text + "': " + TextOf(form));
                bool handled;
                try { handled = Handle(form, ticks); }
                catch (Exception ex) { Texts.Add("handler failed: " + ex); handled = false; }
                if (ticks < 2 || handled) continue;
                if (form.GetType().Name == "MessageBoxForm")
                {
                    // The box's own button for the answer, as a click.
                    Button button = form.Controls.OfType<Button>().FirstOrDefault(c => c.DialogResult == MessageAnswer);
                    if (button != null)
                    {
                        button.PerformClick();
                        continue;
                    }
                    form.DialogResult = MessageAnswer;
                }
                else
                {
                    form.DialogResult = DialogResult.Cancel;
                }
                form.Close();
            }
        }

        /// <summary>A message box's text, or the texts of a form's labels and text boxes.</summary>
        public static string TextOf(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (text != null) return Convert.ToString(text.GetValue(form));
            var parts = new List<string>();
            Collect(form, parts);
            return string.Join(" | ", parts);
        }

        private static void Collect(Control control, List<string> parts)
        {
            foreach (Control child in control.Controls)
            {
                if ((child is Label || child is TextBox) && !string.IsNullOrWhiteSpace(child.Text)) parts.Add(child.Text);
                Collect(child, parts);
            }
        }

        public string All => string.Join("\n", Texts);

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}
