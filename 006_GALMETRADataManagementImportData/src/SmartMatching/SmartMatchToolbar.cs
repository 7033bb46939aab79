/*
 * Hosts a button that raises MatchRequested and a 1-10 strictness slider whose position stands for
 * a 50-100 fuzzy-match threshold. Callers pass and read the threshold as a percentage, while the
 * slider and its label work only in dial steps. DialToThreshold and ThresholdToDial convert
 * between the two scales, and both clamp out-of-range input rather than throwing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.ImportData.SmartMatching
{
    /// <summary>
    /// Toolbar host for the smart-match control: a button that fires the request
    /// (<c>IsExplicit = true</c>) and a strictness slider.
    /// </summary>
    public sealed class SmartMatchToolbar : UserControl
    {
        /// <summary>
        /// The dial and threshold ranges together set both conversion step sizes, so changing any
        /// one of them changes every mapping.
        /// </summary>
        private const int MinDial = 1;
        private const int MaxDial = 10;
        private const int MinThreshold = 50;
        private const int MaxThreshold = 100;

        private readonly Button _button;
        private readonly Label _label;
        private readonly TrackBar _slider;
        /// <summary>
        /// Stays null when no tooltip text is given.
        /// </summary>
        private readonly ToolTip _toolTip;

        /// <summary>
        /// Raised only by the button click, with IsExplicit set to true.
        /// </summary>
        public event EventHandler<SmartMatchRequestedEventArgs> MatchRequested;

        public SmartMatchToolbar(int initialThreshold, string buttonText = "Smart Match", string buttonToolTip = null)
        {
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.MinimumSize = new Size(0, 28);

            FlowLayoutPanel flow = new FlowLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                Location = Point.Empty,
                Margin = Padding.Empty,
                Padding = new Padding(2, 3, 2, 3)
            };

            _button = new Button
            {
                Text = buttonText,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Height = 23,
                MinimumSize = new Size(90, 23),
                UseVisualStyleBackColor = true,
                Margin = new Padding(0, 0, 8, 0)
            };

            // Clicking is the only path in this control that raises MatchRequested.
            _button.Click += (s, e) => OnMatchRequested(true);

            if (!string.IsNullOrEmpty(buttonToolTip))
            {
                _toolTip = new ToolTip();
                _toolTip.SetToolTip(_button, buttonToolTip);
            }

            _label = new Label
            {
                AutoSize = true,
                TextAlign = ContentAlignment.MiddleLeft,
                Margin = new Padding(0, 5, 4, 0)
            };

            // The 1-10 slider maps linearly onto a 50-100% fuzzy-match threshold. Dial 1 is
            // the loosest probe, dial 10 the strictest.
            _slider = new TrackBar
            {
                Minimum = MinDial,
                Maximum = MaxDial,
                SmallChange = 1,
                LargeChange = 1,
                TickStyle = TickStyle.BottomRight,
                TickFrequency = 1,
                AutoSize = false,
                Width = 130,
                Height = 32,
                Value = ThresholdToDial(initialThreshold)
            };

            // Keeps the label in step when the user drags the slider.
            _slider.ValueChanged += (s, e) => UpdateLabel();

            flow.Controls.Add(_button);
            flow.Controls.Add(_label);
            flow.Controls.Add(_slider);

            this.Controls.Add(flow);

            // The slider's initial Value is set in its initializer, before this handler is
            // attached, so the first label text has to be written here.
            UpdateLabel();
        }

        /// <summary>
        /// Reads are quantized to the ten dial levels, so a set value may read back differently: 80
        /// becomes dial 6, which reads back as 78.
        /// </summary>
        public int Threshold
        {
            get => DialToThreshold(_slider.Value);
            set
            {
                _slider.Value = ThresholdToDial(value);
                // Setting the current value again raises no ValueChanged, and this call keeps the
                // label right either way.
                UpdateLabel();
            }
        }

        private void UpdateLabel()
        {
            // Shows the dial step, not the percentage.
            _label.Text = $"Strictness: {_slider.Value}";
        }

        private void OnMatchRequested(bool isExplicit)
        {
            // Does nothing when no handler is attached.
            MatchRequested?.Invoke(this, new SmartMatchRequestedEventArgs(isExplicit));
        }

        private static int ClampDial(int dial)
        {
            if (dial < MinDial)
            {
                return MinDial;
            }

            if (dial > MaxDial)
            {
                return MaxDial;
            }

            return dial;
        }

        private static int DialToThreshold(int dial)
        {
            dial = ClampDial(dial);

            // 50%-100% across the 10 dial steps. Float arithmetic + Math.Round so the exact
            // endpoints (50 / 100) and mid-levels round correctly instead of being truncated.
            double step = (double)(MaxThreshold - MinThreshold) / (MaxDial - MinDial);
            // The step is 50/9, about 5.56, so dial 5 gives 50 + 4 × 5.56 = 72.2, which rounds to
            // 72.
            return (int)Math.Round(MinThreshold + (dial - MinDial) * step);
        }

        private static int ThresholdToDial(int threshold)
        {
            if (threshold < MinThreshold)
            {
                threshold = MinThreshold;
            }

            if (threshold > MaxThreshold)
            {
                threshold = MaxThreshold;
            }

            // Inverse of DialToThreshold over the 50-100% range.
            double inverseStep = (double)(MaxDial - MinDial) / (MaxThreshold - MinThreshold);
            // The inverse step is 9/50 = 0.18, so 72 gives 1 + 22 × 0.18 = 4.96, which rounds to
            // dial 5, and a threshold of 40 is first clamped to 50, giving dial 1.
            return ClampDial((int)Math.Round(MinDial + (threshold - MinThreshold) * inverseStep));
        }
    }
}
