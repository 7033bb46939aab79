/*
 * Tests NumericEntry's key filter and its commit step. The private subclass feeds characters one
 * by one through the protected OnKeyPress and inserts each accepted one at the caret, so the
 * filter always judges a key against the text typed so far. The constructor sets the thread
 * culture to invariant so that '.' is the decimal separator. The second test writes Text directly
 * and calls CommitText, which clamps to Min and Max, keeps the last number for text that does not
 * parse and turns empty text into null only when Nullable is set.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using GALMETRA.Common.WinForms.Controls;
using Xunit;

namespace GALMETRA.Tests.Common
{
    public class NumericEntryTests
    {
        /// <summary>
        /// Exposes typing through the real key handler, so the test exercises the same path a
        /// user's keystrokes take.
        /// </summary>
        private class TypingEntry : NumericEntry
        {
            /// <summary>
            /// Types the text at the caret; returns the keys the box refused.
            /// </summary>
            public string Type(string keys)
            {
                // A key the handler marks Handled is refused and added to the result in order; any
                // other key replaces the selection, which inserts it at the caret when nothing is
                // selected.
                string refused = string.Empty;
                foreach (char c in keys)
                {
                    var e = new KeyPressEventArgs(c);
                    OnKeyPress(e);
                    if (e.Handled)
                        refused += c;
                    else
                        SelectedText = c.ToString();
                }
                return refused;
            }
        }

        public NumericEntryTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void AcceptsNumberKeysAndRefusesOthers()
        {
            using (var entry = new TypingEntry { Min = -100 })
            {
                // Traced: '-' is accepted at the start because Min is negative, 'x' is refused,
                // the first '.' is accepted, the second '.' is refused, 'e' and the '-' after it
                // are accepted, and the trailing '-' is refused.
                Assert.Equal("x.-", entry.Type("-1x2.5.e-3-"));
                // The accepted keys give -12.5 × 10^-3, which is -0.0125.
                Assert.Equal("-12.5e-3", entry.Text);
                Assert.Equal(-0.0125, entry.ValueAsDouble, 10);
            }
            using (var entry = new TypingEntry { IntegerOnly = true, Min = 0 })
            {
                // With IntegerOnly set and Min at 0, '-', '.' and 'e' are all refused, so only the
                // digits 4 and 2 remain.
                Assert.Equal("-.e", entry.Type("-4.e2"));
                Assert.Equal(42, entry.ValueAsInt);
            }
        }

        [Fact]
        public void LeavingTheBoxClampsToTheRangeAndRestoresTheLastNumberForBadText()
        {
            using (var entry = new NumericEntry { Min = 0, Max = 10, Value = 4 })
            {
                // 25 lies above Max 10, so committing it clamps the value to 10.
                entry.Text = "25";
                entry.CommitText();
                Assert.Equal(10, entry.Value);

                // "1e" does not parse, so Value keeps its last number, 10.
                entry.Text = "1e";
                entry.CommitText();
                Assert.Equal(10, entry.Value);

                // Empty text is not accepted while Nullable is false, so the value stays at 10.
                entry.Text = "";
                entry.CommitText();
                Assert.Equal(10, entry.Value);
                // Only once Nullable is set does committing empty text clear the value to null.
                entry.Nullable = true;
                entry.Text = "";
                entry.CommitText();
                Assert.Null(entry.Value);
            }
        }
    }
}
