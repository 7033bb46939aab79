/*
 * Hosts a NumericUpDown on a ToolStrip. Each property reads or writes the hosted control directly,
 * and its value changes are raised again as this host's ValueChanged event.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Controls.UserControls;

public class ToolStripUpDown : ToolStripControlHost
{
    NumericUpDown m_upDown;

    public event EventHandler<EventArgs> ValueChanged;

    public ToolStripUpDown()
        : base(new NumericUpDown())
    {
        // Control is the NumericUpDown passed to the base constructor, so this cast returns that
        // same instance.
        m_upDown = Control as NumericUpDown;
        m_upDown.ValueChanged += UpDown_ValueChanged;
    }

    private void UpDown_ValueChanged(object sender, EventArgs e)
    {
        // The sender passed on is the inner NumericUpDown, not this host.
        ValueChanged?.Invoke(sender, e);
    }

    public decimal Value
    {
        get
        {
            return m_upDown.Value;
        }
        set
        {
            // NumericUpDown throws ArgumentOutOfRangeException for values outside Minimum to
            // Maximum, so set the range first.
            m_upDown.Value = value;
        }
    }

    public decimal Maximum
    {
        get
        {
            return m_upDown.Maximum;
        }
        set
        {
            m_upDown.Maximum = value;
        }
    }

    public decimal Minimum
    {
        get
        {
            return m_upDown.Minimum;
        }
        set
        {
            m_upDown.Minimum = value;
        }
    }

    public int DecimalPlaces
    {
        get
        {
            return m_upDown.DecimalPlaces;
        }
        set
        {
            m_upDown.DecimalPlaces = value;
        }
    }

    public decimal Increment
    {
        get
        {
            return m_upDown.Increment;
        }
        set
        {
            m_upDown.Increment = value;
        }
    }
}
