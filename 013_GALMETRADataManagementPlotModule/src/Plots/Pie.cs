/*
 * Draws a pie chart in which each series supplies one slice sized by the first value of its first
 * point, with optional outlines, rim labels and leader lines. DrawPlot sums those values and
 * measures each label, then shrinks the drawing area so the labels fit. It then links labels whose
 * boxes overlap a neighbour into chains and rotates them apart one degree at a time, before
 * filling slices and drawing text. Pie options live in a PieSettings object rebuilt from the
 * inherited CustomSettings string by DeserializeCustomSettings, and written back to that string
 * when missing slice colors are generated, so colors persist between draws.
 */
namespace GALMETRA.DataManagement.PlotModule.Plots
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using Newtonsoft.Json;

    using GALMETRA.DataManagement.Chemistry;
    using GALMETRA.DataManagement.Chemistry.Data;
    using GALMETRA.DataManagement.PlotModule.Properties;

    public class Pie : Plot
    {
        /// <summary>
        /// Tracks one slice label. TargetAngle is the slice's middle angle and FinalAngle the angle
        /// after overlap nudging; TargetBox and FinalBox are the text rectangles at those angles,
        /// and LeaderStartPoint is where its leader line meets the label. Prev and Next link a
        /// label to the neighbouring labels it overlaps, forming the chains that DrawPlot spreads
        /// apart.
        /// </summary>
        private class LabelHitBox
        {
            public PointF LeaderStartPoint { get; set; }
            public RectangleF TargetBox { get; set; }
            public RectangleF FinalBox { get; set; }
            public string Label { get; set; }
            public float TargetAngle { get; set; }
            public float FinalAngle { get; set; }
            public LabelHitBox Prev { get; set; }
            public LabelHitBox Next { get; set; }

            /// <summary>
            /// Counts this label plus every label reachable backwards through Prev and forwards
            /// through Next; for A-B-C linked in order, calling it on B gives 3.
            /// </summary>
            public int GetChainLength()
            {
                int length = 1;
                for (LabelHitBox iter = Prev; iter != null; iter = iter.Prev)
                {
                    length++;
                }

                for (LabelHitBox iter = Next; iter != null; iter = iter.Next)
                {
                    length++;
                }

                return length;
            }
        }

        
        /// <summary>
        /// Replaced wholesale by DeserializeCustomSettings, so anything still holding the old
        /// instance, such as a control from GetCustomControl, no longer affects drawing.
        /// </summary>
        private PieSettings m_customSettings = new PieSettings();

        protected PlotAxis Axis => Settings.Axes[0];

        public override bool SupportsSymbols => false;

        public override PlotType PlotType => PlotType.Pie;

        public SliceLabel SliceOption => m_customSettings.SliceOption;

        public override int MinimumNumberOfParameters => 2;

        public Pie()
        {
            this.InitializeAxes();
        }

        protected override string GenerateTitle()
        {
            return this.GetDataSourceName() + " " + this.Name;
        }

        /// <summary>
        /// With the chemistry feature licensed, registers six default slice parameters in slots 0
        /// to 5 and gives the single radial axis the SO4 unit. Otherwise it adds a unitless radial
        /// axis and points every existing parameter at it. Either way it then pads the palette to
        /// six random colors, matching the six default parameters.
        /// </summary>
        protected override void InitializeAxes()
        {
            if (DataManagement.Core.Licensing.Instance.ChemistryFeatureAvailable())
            {
                this.AddPlotParameter(0, new List<IParameter> { KnownParameters.SO4 }, Resources.RadialAxis);
                this.AddPlotParameter(1, new List<IParameter> { KnownParameters.HCO3 }, Resources.RadialAxis);
                this.AddPlotParameter(2, new List<IParameter> { KnownParameters.Cl }, Resources.RadialAxis);
                this.AddPlotParameter(3, new List<IParameter> { KnownParameters.Mg }, Resources.RadialAxis);
                this.AddPlotParameter(4, new List<IParameter> { KnownParameters.Ca }, Resources.RadialAxis);
                this.AddPlotParameter(5, new List<IParameter> { KnownParameters.Na }, Resources.RadialAxis);

                this.Settings.Axes.Add(new PlotAxis(Resources.RadialAxis, Resources.RadialAxis) { Unit = KnownParameters.SO4.Unit, Style = AxisStyle.Pie });
            }
            else
            {
                this.Settings.Axes.Add(new PlotAxis(Resources.RadialAxis, Resources.RadialAxis) { Style = AxisStyle.Pie });
                foreach (PlotParameter parameter in this.DataSettings.Parameters)
                {
                    parameter.Axis = Resources.RadialAxis;
                }
            }


            Random random = new Random();
            while (m_customSettings.ColorsStore.Count < 6)
            {
                m_customSettings.ColorsStore.Add(random.NextColor().ToArgb());
            }
        }

        /// <summary>
        /// Draws into boundary in two passes over Series that must keep the same order: the first
        /// builds hitBoxes with index i matching series i, and the second draws slice i with
        /// Colors[i] and label hitBoxes[i]. Angles follow the GDI+ convention, starting at the
        /// positive x axis and increasing clockwise on screen, so 0 to 90 is the lower-right
        /// quarter.
        /// </summary>
        protected override void DrawPlot(Graphics g, RectangleF boundary)
        {
            Pen pen = new Pen(m_customSettings.LineColor, m_customSettings.LineThickness);
            // Only Points[0][0] of each series counts toward the slice size.
            float total = 0;

            foreach (PlotSeries item in Series)
            {
                total += item.Points[0][0];
            }

            // With nothing to divide by, an empty white disc (plus its outline if ShowLines)
            // stands in for the pie, and no labels are drawn.
            if (total == 0)
            {
                g.FillPie(new SolidBrush(Color.White), boundary.X, boundary.Y, boundary.Width, boundary.Height, 0, 360);

                if (m_customSettings.ShowLines)
                {
                    g.DrawPie(pen, boundary, 0, 360);
                }

                return;
            }

            // Each series needs its own palette entry; missing ones are filled randomly and the
            // whole settings object is serialized back into CustomSettings so the next draw reuses
            // the same colors.
            if (m_customSettings.ColorsStore.Count < Series.Count)
            {
                var random = new Random();

                while (m_customSettings.ColorsStore.Count < Series.Count)
                {
                    m_customSettings.ColorsStore.Add(random.NextColor().ToArgb());
                }

                CustomSettings = m_customSettings.Serialize();
            }

            float angleStart = 0, iteratingTotal = 0;
            Brush axisLabelBrush = new SolidBrush(this.Axis.AxisTitle.Color);

            // Largest distance, in pixels, that any label box would reach past boundary; the area
            // is later shrunk by this on every side.
            float minimumMargin = 0;
            List<LabelHitBox> hitBoxes = new List<LabelHitBox>();

            float leaderMargin = 0;
            if (Axis.AxisTitle.Show)
            {
                if (m_customSettings.ShowLeaders)
                {
                    // Reserves a 20 pixel ring between the pie and the label circle for leader
                    // lines; the pie itself is drawn inset by this amount.
                    leaderMargin = 20f;
                }

                foreach (PlotSeries series in Series)
                {
                    iteratingTotal += series.Points[0][0];

                    // For values 30, 60 and 90 (total 180) the slices span 60, 120 and 180 degrees
                    // with middle angles 30, 120 and 270; 270 is not greater than 270, so the last
                    // label takes the 180 to 270 branch below.
                    float extentAngle = (series.Points[0][0] / total) * 360;
                    float middleAngle = angleStart + (extentAngle / 2);
                    // Anchor point on the circle inscribed in boundary at the slice's middle
                    // angle; boundary.Width / 2 serves as the radius for both coordinates.
                    float xTargetLabel = boundary.Width / 2 + boundary.X + (float)Math.Cos((middleAngle * Math.PI) / 180) * (boundary.Width / 2);
                    float yTargetLabel = (boundary.Height / 2 + boundary.Y + (float)Math.Sin((middleAngle * Math.PI) / 180) * (boundary.Width / 2));

                    // Taken from the running total rather than by adding extentAngle, so the last
                    // slice ends at exactly 360.
                    angleStart = (iteratingTotal / total) * 360;

                    string text = string.Empty;
                    if (this.SliceOption == SliceLabel.Series)
                    {
                        text = series.Title;
                    }
                    else if (this.SliceOption == SliceLabel.Value)
                    {
                        var v = series.Points[0][0];
                        text = v.ToString();
                    }
                    else if (this.SliceOption == SliceLabel.Percentage)
                    {
                        // 25 out of 200 gives "12.50%", using the current culture's decimal
                        // separator.
                        text = $"{series.Points[0][0] / total * 100:F}%";
                    }

                    var textSize = g.MeasureString(text, this.Axis.AxisTitle.Font);

                    // The box is only sized here; it is positioned later, once the final boundary
                    // is known.
                    hitBoxes.Add(new LabelHitBox()
                    {
                        TargetBox = new RectangleF(0, 0, textSize.Width, textSize.Height),
                        Label = text,
                        TargetAngle = middleAngle,
                        FinalAngle = middleAngle,
                    });

                    // Each quarter checks the two edges its label grows towards, measured against
                    // the unshrunk boundary: the box extends right and down from the anchor for 0
                    // to 90, left and down for 90 to 180, left and up for 180 to 270, and right
                    // and up above 270.
                    if (middleAngle > 270)
                    {
                        minimumMargin = Math.Max(minimumMargin, (xTargetLabel + textSize.Width - boundary.Right) * 2);
                        minimumMargin = Math.Max(minimumMargin, ((boundary.Top - (yTargetLabel - textSize.Height)) * 2));
                    }
                    else if (middleAngle > 180)
                    {
                        minimumMargin = Math.Max(minimumMargin, boundary.Left - (xTargetLabel - textSize.Width));
                        minimumMargin = Math.Max(minimumMargin, boundary.Top - (yTargetLabel - textSize.Height));
                    }
                    else if (middleAngle > 90)
                    {
                        minimumMargin = Math.Max(minimumMargin, boundary.Left - (xTargetLabel - textSize.Width));
                        minimumMargin = Math.Max(minimumMargin, (yTargetLabel + textSize.Height) - boundary.Bottom);
                    }
                    else
                    {
                        minimumMargin = Math.Max(minimumMargin, xTargetLabel + textSize.Width - boundary.Right);
                        minimumMargin = Math.Max(minimumMargin, (yTargetLabel + textSize.Height) - boundary.Bottom);
                    }
                }

                // Recalculate boundary
                if (minimumMargin.Equals(float.NaN) == false)
                {
                    // Shrinks by the margin rounded to whole pixels on each side; a margin of 12.4
                    // moves X and Y by 12 but removes 25 from width and height, since 24.8 rounds
                    // to 25.
                    boundary = new RectangleF(boundary.X + Convert.ToInt32(minimumMargin), boundary.Y + Convert.ToInt32(minimumMargin), boundary.Width - Convert.ToInt32(minimumMargin * 2), boundary.Height - Convert.ToInt32(minimumMargin * 2));
                }

                // Too little room is left after making space for labels, so nothing is drawn,
                // slices included.
                if (boundary.Width < 2)
                {
                    return;
                }

                //  Recalculate target boxes
                for (int i = 0; i < hitBoxes.Count; i++)
                {
                    LabelHitBox hitBox = hitBoxes[i];

                    // Recomputes each anchor on the shrunk circle; this point is also where the
                    // leader line ends at the label.
                    float xTargetLabel = boundary.Width / 2 + boundary.X + (float)Math.Cos((hitBox.TargetAngle * Math.PI) / 180) * (boundary.Width / 2);
                    float yTargetLabel = (boundary.Height / 2 + boundary.Y + (float)Math.Sin((hitBox.TargetAngle * Math.PI) / 180) * (boundary.Width / 2));
                    hitBox.LeaderStartPoint = new PointF(xTargetLabel, yTargetLabel);

                    // Adjust for text in quadrant 2,3,4
                    if (hitBox.TargetAngle > 270)
                    {
                        // Shifts the box so it grows away from the pie: upward for angles over 180
                        // and leftward for angles between 90 and 270.
                        yTargetLabel -= hitBox.TargetBox.Height;
                    }
                    else if (hitBox.TargetAngle > 180)
                    {
                        yTargetLabel -= hitBox.TargetBox.Height;
                        xTargetLabel -= hitBox.TargetBox.Width;
                    }
                    else if (hitBox.TargetAngle > 90)
                    {
                        xTargetLabel -= hitBox.TargetBox.Width;
                    }

                    hitBox.TargetBox = new RectangleF(xTargetLabel, yTargetLabel, hitBox.TargetBox.Width, hitBox.TargetBox.Height);
                    // FinalBox starts equal to TargetBox and only moves if its label sits in an
                    // overlapping chain.
                    hitBox.FinalBox = new RectangleF(xTargetLabel, yTargetLabel, hitBox.TargetBox.Width, hitBox.TargetBox.Height);
                }

                // First we determine what hitBoxes intersect
                for (int i = 0; i < hitBoxes.Count; i++)
                {
                    // Links each label to the next slice's label when their boxes overlap, with
                    // the last wrapping round to the first because the pie is circular; a label
                    // with no overlapping neighbour keeps null links and is never moved.
                    int j = (i + 1) % hitBoxes.Count;
                    if (hitBoxes[i].TargetBox.IntersectsWith(hitBoxes[j].TargetBox))
                    {
                        hitBoxes[i].Next = hitBoxes[j];
                        hitBoxes[j].Prev = hitBoxes[i];
                    }
                }

                // Visits chain members in slice order, so a chain is handled again from each of
                // its members; later visits only move boxes that still overlap their neighbour.
                for (int i = 0; i < Series.Count - 1; i++)
                {
                    LabelHitBox currHitBox = hitBoxes[i];

                    if (currHitBox.Next != null)
                    {
                        // Walk the hitBox chain
                        int chainLength = currHitBox.GetChainLength();
                        int halfChainLength = chainLength / 2;

                        
                        LabelHitBox counterClockIteration = currHitBox;
                        while (counterClockIteration.Prev != null)
                        {
                            counterClockIteration = counterClockIteration.Prev;
                        }
                        // From the chain's head, steps forward halfChainLength - 1 times to the
                        // last label of the first half, which moves counterclockwise.
                        // clockIteration starts after it, skipping one extra label when the length
                        // is odd so that the middle label keeps its angle. For A-B-C-D-E, half is
                        // 2: A and B move back, C stays, D and E move forward; for A-B-C-D, A and
                        // B move back, C and D forward.
                        for (int k = 1; k < halfChainLength; k++)
                        {
                            counterClockIteration = counterClockIteration.Next;
                        }

                        LabelHitBox clockIteration = counterClockIteration.Next;
                        if (chainLength % 2 == 1)
                        {
                            clockIteration = clockIteration.Next;
                        }

                        // Counter-clock adjust from the index
                        while (counterClockIteration != null)
                        {
                            // Moves this label until it no longer overlaps its clockwise
                            // neighbour, then moves on to the previous label; the loop ends after
                            // the chain's head, whose Prev is null.
                            if (counterClockIteration.FinalBox.IntersectsWith(counterClockIteration.Next.FinalBox) == false)
                            {
                                counterClockIteration = counterClockIteration.Prev;
                                continue;
                            }

                            // Steps back one degree per pass, recomputing the anchor and box from
                            // FinalAngle with the same quadrant shift used for TargetBox.
                            counterClockIteration.FinalAngle = counterClockIteration.FinalAngle - 1;
                            counterClockIteration.FinalAngle = counterClockIteration.FinalAngle % 360;
                            float yBoxLabel = (boundary.Height / 2 + boundary.Y + (float)Math.Sin((counterClockIteration.FinalAngle * Math.PI) / 180) * (boundary.Width / 2));
                            float xBoxLabel = (boundary.Width / 2 + boundary.X + (float)Math.Cos((counterClockIteration.FinalAngle * Math.PI) / 180) * (boundary.Width / 2));

                            counterClockIteration.LeaderStartPoint = new PointF(xBoxLabel, yBoxLabel);

                            // Adjust for text in quadrant 2,3,4
                            if (counterClockIteration.FinalAngle > 270)
                            {
                                yBoxLabel -= counterClockIteration.FinalBox.Height;
                            }
                            else if (counterClockIteration.FinalAngle > 180)
                            {
                                yBoxLabel -= counterClockIteration.FinalBox.Height;
                                xBoxLabel -= counterClockIteration.FinalBox.Width;
                            }
                            else if (counterClockIteration.FinalAngle > 90)
                            {
                                xBoxLabel -= counterClockIteration.FinalBox.Width;
                            }

                            counterClockIteration.FinalBox = new RectangleF(xBoxLabel, yBoxLabel, counterClockIteration.FinalBox.Width, counterClockIteration.FinalBox.Height);
                        }

                        while (clockIteration != null)
                        {
                            // Mirror of the loop above: moves each label in the clockwise half
                            // forward one degree at a time until it clears its counterclockwise
                            // neighbour, then continues through Next to the chain's tail.
                            if (clockIteration.FinalBox.IntersectsWith(clockIteration.Prev.FinalBox) == false)
                            {
                                clockIteration = clockIteration.Next;
                                continue;
                            }

                            clockIteration.FinalAngle = clockIteration.FinalAngle + 1;
                            clockIteration.FinalAngle = clockIteration.FinalAngle % 360;
                            float yBoxLabel = (boundary.Height / 2 + boundary.Y + (float)Math.Sin((clockIteration.FinalAngle * Math.PI) / 180) * (boundary.Width / 2));
                            float xBoxLabel = (boundary.Width / 2 + boundary.X + (float)Math.Cos((clockIteration.FinalAngle * Math.PI) / 180) * (boundary.Width / 2));

                            clockIteration.LeaderStartPoint = new PointF(xBoxLabel, yBoxLabel);

                            // Adjust for text in quadrant 2,3,4
                            if (clockIteration.FinalAngle > 270)
                            {
                                yBoxLabel -= clockIteration.FinalBox.Height;
                            }
                            else if (clockIteration.FinalAngle > 180)
                            {
                                yBoxLabel -= clockIteration.FinalBox.Height;
                                xBoxLabel -= clockIteration.FinalBox.Width;
                            }
                            else if (clockIteration.FinalAngle > 90)
                            {
                                xBoxLabel -= clockIteration.FinalBox.Width;
                            }

                            clockIteration.FinalBox = new RectangleF(xBoxLabel, yBoxLabel, clockIteration.FinalBox.Width, clockIteration.FinalBox.Height);
                        }
                    }
                }
            }

            angleStart = 0;
            iteratingTotal = 0;
            int index = 0;
            // The pie is drawn inside the label circle, inset by leaderMargin, so labels anchored
            // on the outer circle sit clear of the slices.
            RectangleF pieBoundary = new RectangleF(boundary.X + leaderMargin, boundary.Y + leaderMargin, boundary.Width - leaderMargin * 2, boundary.Height - leaderMargin * 2);
            Pen leaderPen = new Pen(m_customSettings.LeaderColor, m_customSettings.LeaderThickness)
            {
                DashStyle = m_customSettings.LeaderStyle,
            };

            foreach (PlotSeries series in Series)
            {
                iteratingTotal += series.Points[0][0];

                float sweepAngle = (series.Points[0][0] / total) * 360;
                // Writes the slice color onto the series so the legend shows the same color as the
                // slice.
                series.Color = m_customSettings.Colors[index];

                g.FillPie(new SolidBrush(m_customSettings.Colors[index]), pieBoundary.X, pieBoundary.Y, pieBoundary.Width, pieBoundary.Height, angleStart, sweepAngle);

                if (m_customSettings.ShowLines)
                {
                    g.DrawPie(pen, pieBoundary, angleStart, sweepAngle);
                }
                
                angleStart = (iteratingTotal / total) * 360;

                if (Axis.AxisTitle.Show)
                {
                    // hitBoxes holds one entry per series only when AxisTitle.Show was true in the
                    // first pass, which is why this step is guarded by the same flag.
                    g.DrawText(hitBoxes[index].Label, this.Axis.AxisTitle.Font, axisLabelBrush, hitBoxes[index].FinalBox.X, hitBoxes[index].FinalBox.Y);

                    if (m_customSettings.ShowLeaders)
                    {
                        // The leader runs from the pie edge at the slice's own middle angle to
                        // LeaderStartPoint on the outer circle at the label's FinalAngle, so a
                        // nudged label stays tied to its slice.
                        float angle = hitBoxes[index].TargetAngle;

                        float xLeaderEnd = pieBoundary.Width / 2 + pieBoundary.X + (float)Math.Cos((angle * Math.PI) / 180) * (pieBoundary.Width / 2);
                        float yLeaderEnd = (pieBoundary.Height / 2 + pieBoundary.Y + (float)Math.Sin((angle * Math.PI) / 180) * (pieBoundary.Width / 2));

                        g.DrawLine(leaderPen, xLeaderEnd, yLeaderEnd, hitBoxes[index].LeaderStartPoint.X, hitBoxes[index].LeaderStartPoint.Y);
                    }
                }

                index++;
            }

            // Outline around the whole pie, drawn with the slice border pen but regardless of
            // ShowLines.
            g.DrawEllipse(pen, pieBoundary);
        }

        /// <summary>
        /// Indexes Colors by series position, so at least one stored color per series is needed;
        /// DrawPlot tops up the palette when it draws a non-empty pie.
        /// </summary>
        internal override LegendRenderer.LegendEntryIndexer GetLegendIndexer()
        {
            for (int index = 0; index < Series.Count; index++)
            {
                Series[index].Color = m_customSettings.Colors[index];
            }

            return new LegendRenderer.AdditionalLegendEntryIndexer(this, true);
        }

        public override CustomSettingsControl GetCustomControl()
        {
            return new PieSettingsControl(m_customSettings);
        }

        /// <summary>
        /// An empty or whitespace string yields default settings; otherwise the JSON from
        /// PieSettings.Serialize is read back, restoring colors through their integer store
        /// properties.
        /// </summary>
        protected override void DeserializeCustomSettings()
        {
            if (string.IsNullOrWhiteSpace(CustomSettings))
            {
                m_customSettings = new PieSettings();
            }
            else
            {
                m_customSettings = JsonConvert.DeserializeObject<PieSettings>(CustomSettings);
            }
        }
    }
}
