/*
 * Keeps the animation settings in private fields and copies them to and from the dialog's
 * hand-placed controls. The caller sets the properties first, including the model time span and
 * the stored period count, which only bound the inputs. It then calls ConfigGui before showing the
 * form, and ConfigGui clamps every value into its control's range. Pressing OK copies the controls
 * back into the fields through ReadControls, so the properties then return the edited values.
 * Cancel leaves the fields as the caller set them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Animation settings dialog of the view: rotation axes, transient run over the model time
    /// span, timer delay and the optional video file. ConfigGui fills the controls from the values
    /// the view set; the properties read the controls back after OK.
    /// </summary>
    public class AnimationParamsForm : Form
    {
        private readonly CheckBox chkRotate = new CheckBox { Text = "Rotate", Location = new Point(12, 12), AutoSize = true };
        private readonly CheckBox chkRotateX = new CheckBox { Text = "X", Location = new Point(30, 36), AutoSize = true };
        private readonly CheckBox chkRotateY = new CheckBox { Text = "Y", Location = new Point(80, 36), AutoSize = true };
        private readonly CheckBox chkRotateZ = new CheckBox { Text = "Z", Location = new Point(130, 36), AutoSize = true };
        private readonly CheckBox chkTransient = new CheckBox { Text = "Transient", Location = new Point(12, 64), AutoSize = true };
        /// <summary>
        /// Start and finish get their Minimum and Maximum from the model time span in ConfigGui;
        /// until then they keep the control's default range.
        /// </summary>
        private readonly NumericUpDown numStart = new NumericUpDown { Location = new Point(120, 88), Width = 120, DecimalPlaces = 3 };
        private readonly NumericUpDown numFinish = new NumericUpDown { Location = new Point(120, 114), Width = 120, DecimalPlaces = 3 };
        /// <summary>
        /// The Maximum is raised in ConfigGui to at least the stored period count, so a value of 1
        /// is the only fixed limit here.
        /// </summary>
        private readonly NumericUpDown numPeriods = new NumericUpDown { Location = new Point(120, 140), Width = 120, Minimum = 1 };
        private readonly NumericUpDown numDelay = new NumericUpDown { Location = new Point(120, 166), Width = 120, Minimum = 1, Maximum = 60000 };
        private readonly CheckBox chkVideo = new CheckBox { Text = "Write video", Location = new Point(12, 196), AutoSize = true };
        private readonly TextBox txtVideoFile = new TextBox { Location = new Point(120, 194), Width = 200 };
        private readonly ComboBox cmbSelection = new ComboBox { Location = new Point(120, 220), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly NumericUpDown numQuality = new NumericUpDown { Location = new Point(120, 246), Width = 120, Minimum = 1, Maximum = 100 };
        private readonly NumericUpDown numWidth = new NumericUpDown { Location = new Point(120, 272), Width = 120, Minimum = 16, Maximum = 8192 };
        private readonly NumericUpDown numHeight = new NumericUpDown { Location = new Point(120, 298), Width = 120, Minimum = 16, Maximum = 8192 };

        private bool m_rotateX, m_rotateY, m_rotateZ, m_rotate, m_transient, m_videoWrite;
        /// <summary>
        /// These are the defaults when the caller sets nothing, and they still go through
        /// ConfigGui's clamping; for example, width 1920 fits the 16 to 8192 range unchanged.
        /// </summary>
        private int m_delay = 200, m_periods = 1, m_allPeriods = 1, m_videoSelection, m_videoQuality = 70;
        private int m_videoWidth = 1920, m_videoHeight = 1080;
        /// <summary>
        /// The min and max times only bound the start and finish inputs; ReadControls never writes
        /// them back.
        /// </summary>
        private double m_minTime, m_maxTime, m_startTime, m_finishTime;
        private string m_videoFilename = "video.avi";

        public AnimationParamsForm()
        {
            Text = "Animation parameters";
            ClientSize = new Size(340, 370);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // The item order fixes the index stored as VideoSelection: 0 for the whole view, 1 for
            // the selection.
            cmbSelection.Items.AddRange(new object[] { "Whole view", "Selection" });
            AddLabel("Start time", 90); AddLabel("Finish time", 116); AddLabel("Periods", 142);
            AddLabel("Delay, ms", 168); AddLabel("Region", 222); AddLabel("Quality", 248);
            AddLabel("Width", 274); AddLabel("Height", 300);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(160, 330) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, 330) };
            // The fields are updated only through this OK handler, so closing with Cancel or
            // Escape keeps the values the caller put in.
            ok.Click += (s, e) => ReadControls();
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { chkRotate, chkRotateX, chkRotateY, chkRotateZ, chkTransient, numStart, numFinish,
                numPeriods, numDelay, chkVideo, txtVideoFile, cmbSelection, numQuality, numWidth, numHeight, ok, cancel });
        }

        private void AddLabel(string text, int y)
        {
            Controls.Add(new System.Windows.Forms.Label { Text = text, Location = new Point(12, y), AutoSize = true });
        }

        public bool RotateX { get { return m_rotateX; } set { m_rotateX = value; } }
        public bool RotateY { get { return m_rotateY; } set { m_rotateY = value; } }
        public bool RotateZ { get { return m_rotateZ; } set { m_rotateZ = value; } }
        public bool Rotate { get { return m_rotate; } set { m_rotate = value; } }
        public bool Transient { get { return m_transient; } set { m_transient = value; } }
        public int Delay { get { return m_delay; } set { m_delay = value; } }
        /// <summary>
        /// MinAnimationTime, MaxAnimationTime and AllPeriods are inputs for ConfigGui only; the
        /// dialog shows no control for them and never changes them.
        /// </summary>
        public double MinAnimationTime { get { return m_minTime; } set { m_minTime = value; } }
        public double MaxAnimationTime { get { return m_maxTime; } set { m_maxTime = value; } }
        public double AnimationStartTime { get { return m_startTime; } set { m_startTime = value; } }
        public double AnimationFinishTime { get { return m_finishTime; } set { m_finishTime = value; } }
        public int Periods { get { return m_periods; } set { m_periods = value; } }
        public int AllPeriods { get { return m_allPeriods; } set { m_allPeriods = value; } }
        public bool VideoWrite { get { return m_videoWrite; } set { m_videoWrite = value; } }
        public string VideoFilename { get { return m_videoFilename; } set { m_videoFilename = value; } }
        public int VideoSelection { get { return m_videoSelection; } set { m_videoSelection = value; } }
        public int VideoQuality { get { return m_videoQuality; } set { m_videoQuality = value; } }
        public int VideoWidth { get { return m_videoWidth; } set { m_videoWidth = value; } }
        public int VideoHeight { get { return m_videoHeight; } set { m_videoHeight = value; } }

        /// <summary>
        /// Puts the values into the controls. The time fields are limited to the model span and the
        /// periods to the number of stored time steps.
        /// </summary>
        public void ConfigGui()
        {
            chkRotate.Checked = m_rotate;
            chkRotateX.Checked = m_rotateX;
            chkRotateY.Checked = m_rotateY;
            chkRotateZ.Checked = m_rotateZ;
            chkTransient.Checked = m_transient;
            // A transient run needs a non-empty time span, so the checkbox is disabled when max is
            // not above min.
            chkTransient.Enabled = m_maxTime > m_minTime;
            foreach (NumericUpDown n in new[] { numStart, numFinish })
            {
                // Min and Max are taken in either order so a reversed span still gives a valid
                // range; for example, min 5 and max 2 give 2 to 5.
                n.Minimum = (decimal)Math.Min(m_minTime, m_maxTime);
                n.Maximum = (decimal)Math.Max(m_minTime, m_maxTime);
            }
            // The limits are set before the values, because a NumericUpDown rejects a Value
            // outside its current range; Clamp keeps each value inside it.
            numStart.Value = Clamp(numStart, m_startTime);
            numFinish.Value = Clamp(numFinish, m_finishTime);
            // The Maximum is at least 1 and never below the current Periods; for example,
            // AllPeriods 4 with Periods 6 gives a Maximum of 6, so 6 is kept.
            numPeriods.Maximum = Math.Max(1, Math.Max(m_allPeriods, m_periods));
            numPeriods.Value = Clamp(numPeriods, m_periods);
            numDelay.Value = Clamp(numDelay, m_delay);
            chkVideo.Checked = m_videoWrite;
            txtVideoFile.Text = m_videoFilename;
            // The index is pinned to the two items; for example, 5 becomes 1 and -1 becomes 0.
            cmbSelection.SelectedIndex = Math.Max(0, Math.Min(m_videoSelection, cmbSelection.Items.Count - 1));
            numQuality.Value = Clamp(numQuality, m_videoQuality);
            numWidth.Value = Clamp(numWidth, m_videoWidth);
            numHeight.Value = Clamp(numHeight, m_videoHeight);
        }

        private static decimal Clamp(NumericUpDown n, double value)
        {
            // The value is pinned to the control's own range; for example, a quality of 150
            // becomes 100 and a width of 8 becomes 16.
            return Math.Max(n.Minimum, Math.Min(n.Maximum, (decimal)value));
        }

        private void ReadControls()
        {
            m_rotate = chkRotate.Checked;
            // The per-axis flags are stored only while Rotate is checked; unchecking Rotate clears
            // all three even when the axis boxes stay checked.
            m_rotateX = m_rotate && chkRotateX.Checked;
            m_rotateY = m_rotate && chkRotateY.Checked;
            m_rotateZ = m_rotate && chkRotateZ.Checked;
            m_transient = chkTransient.Checked;
            m_startTime = (double)numStart.Value;
            m_finishTime = (double)numFinish.Value;
            m_periods = (int)numPeriods.Value;
            m_delay = (int)numDelay.Value;
            m_videoWrite = chkVideo.Checked;
            // The file name is taken as typed, with no check of the path or extension.
            m_videoFilename = txtVideoFile.Text;
            m_videoSelection = cmbSelection.SelectedIndex;
            m_videoQuality = (int)numQuality.Value;
            m_videoWidth = (int)numWidth.Value;
            m_videoHeight = (int)numHeight.Value;
        }
    }
}
