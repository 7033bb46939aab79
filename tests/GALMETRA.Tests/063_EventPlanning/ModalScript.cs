using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GALMETRA.Tests.EventPlanning
{
    /// <summary>
    /// Drives the modal windows the code under test opens, one action per timer tick inside their
    /// own message loops: a script for a window type acts on it (it returns true when it is done
    /// with that window); a message box is recorded in Seen and answered with the next queued
    /// button (OK when none is queued). Windows without a script are left to their script-less
    /// fate: they are closed after a few seconds so a test cannot hang. Use it instead of the
    /// project's Dialogs (dispose that first): that one closes every window it has no answer for.
    /// </summary>
    internal sealed class ModalScript : IDisposable
    {
        private readonly Timer m_timer = new Timer { Interval = 50 };
        private readonly List<KeyValuePair<string, Func<Form, bool>>> m_scripts = new List<KeyValuePair<string, Func<Form, bool>>>();
        private readonly Queue<DialogResult> m_answers = new Queue<DialogResult>();
        private readonly Dictionary<Form, int> m_ticks = new Dictionary<Form, int>();
        private readonly HashSet<Form> m_busy = new HashSet<Form>();

        public ModalScript()
        {
            m_timer.Tick += (sender, e) => Tick();
            m_timer.Start();
        }

        public List<string> Seen { get; } = new List<string>();

        /// <summary>
        /// The next window of the given type name is driven by the script, one call per tick,
        /// until the script returns true.
        /// </summary>
        public void On(string typeName, Func<Form, bool> script)
        {
            m_scripts.Add(new KeyValuePair<string, Func<Form, bool>>(typeName, script));
        }

        /// <summary>
        /// The next message box is answered with this button.
        /// </summary>
        public void Press(DialogResult result)
        {
            m_answers.Enqueue(result);
        }

        private void Tick()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f.Modal || f.TopLevel)).ToList())
            {
                if (m_busy.Contains(form) || form is GALMETRA.DataManagement.Core.ShellForm)
                {
                    continue;
                }
                m_ticks.TryGetValue(form, out int ticks);
                m_ticks[form] = ++ticks;
                if (form.GetType().Name == "MessageBoxForm")
                {
                    if (ticks < 2)
                    {
                        continue;
                    }
                    var text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form);
                    Seen.Add(form.Text + ": " + text);
                    form.DialogResult = m_answers.Count > 0 ? m_answers.Dequeue() : DialogResult.OK;
                    form.Close();
                    continue;
                }
                int index = m_scripts.FindIndex(s => s.Key == form.GetType().Name);
                if (index >= 0)
                {
                    // One action per tick, posted to the message loop: Mono does not tick a timer
                    // again while its Tick handler runs, so a modal loop the action opens must not
                    // be entered from here. This window is not acted on again until the action
                    // returns.
                    var script = m_scripts[index];
                    m_busy.Add(form);
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            if (script.Value(form))
                            {
                                m_scripts.Remove(script);
                            }
                        }
                        catch (Exception ex)
                        {
                            Seen.Add("script failed on " + form.GetType().Name + ": " + ex);
                            m_scripts.Remove(script);
                            form.Close();
                        }
                        finally
                        {
                            m_busy.Remove(form);
                        }
                    }));
                }
                else if (form.Modal && ticks > 100)
                {
                    Seen.Add("closed " + form.GetType().Name + " '" + form.Text + "'");
                    form.DialogResult = DialogResult.Cancel;
                    form.Close();
                }
            }
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}
