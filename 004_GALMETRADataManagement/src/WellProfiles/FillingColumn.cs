/*
 * Builds and draws a well-profile column in which filling intervals are shown inside drilled
 * sections, each drawn with the width of its drill diameter. FillData loads the filling rows
 * through the base class, then the drilling table, checks that its from, to and diameter columns
 * exist and hands both to CombineFillingAndDrilling, which replaces Data with one table of
 * drilling rows and filling rows clipped to them. Draw reads that combined Data and the drilling
 * table, so FillData must run before Draw, and when drilling data is missing or failed Draw draws
 * nothing. UpdateWellProfileSettings fixes the column names both steps look up.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.WellProfiles;


namespace GALMETRA.DataManagement.WellProfiles
{
    public class FillingColumn : IntervalColumn
    {
        /// <summary>
        /// Drilling rows for the current station; null until FillData succeeds, and Draw skips
        /// drawing while it is null or empty.
        /// </summary>
        private DataTable m_drillingData;

        public override Brush NoImageFillBrush
        {
            get { return m_noFillingBrush; }
        }

        /// <summary>
        /// One white brush shared by every row that has no image; Draw never disposes it, because
        /// it is reused on each row and each call.
        /// </summary>
        readonly Brush m_noFillingBrush = new SolidBrush(Color.White);

        #region Public properties

        /// <summary>
        /// Drilling table name and its column names, set by UpdateWellProfileSettings and checked
        /// in FillData before use.
        /// </summary>
        internal string DrillingDataSource { get; set; }
        internal string DrillingFrom { get; set; }
        internal string DrillingTo { get; set; }
        internal string DrillingDiameter { get; set; }
        /// <summary>
        /// Largest drilling diameter found by the last CombineFillingAndDrilling; it is reset to 0
        /// at its start, so 0 afterwards means no row had a usable diameter.
        /// </summary>
        public double MaxDiameter { get; set; }

        #endregion

        public FillingColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider)
            : base(parent, dataProvider)
        {
        }

        public FillingColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider, IWellProfileSettings defaults)
            : base(parent, dataProvider)
        {
            UpdateWellProfileSettings(defaults);
        }

        public override string XElementName
        {
            get { return "FillingColumn"; }
        }

        /// <summary>
        /// Only the filling entity names are written; the drilling table, its column names and
        /// MaxDiameter are not part of this element.
        /// </summary>
        public override XElement ToXElement()
        {
            return new XElement("FillingColumn",
                new XElement("Entities",
                    new XAttribute("DataSourceType", DataSourceType),
                    new XAttribute("DataSource", DataSource),
                    new XElement("TopEntity", new XElement("DataSource", TopEntity)),
                    new XElement("BottomEntity", new XElement("DataSource", BottomEntity)),
                    new XElement("ImageEntity", new XElement("DataSource", ImageEntity)),
                    new XElement("TextEntity", new XElement("DataSource", TextEntity))));
        }

        #region Public methods

        /// <summary>
        /// Fills the data for the column based on available settings for the column
        /// </summary>
        public override void FillData(IStation station)
        {
            // Loads the filling rows into Data first, because the combination below reads them.
            base.FillData(station);

            // Cleared first so a failed check below leaves no drilling rows from an earlier
            // station, and Draw then returns without drawing.
            m_drillingData = null;

            try
            {
                var drilling = _dataProvider.GetTable(DrillingDataSource);

                // Each check adds one error and returns before any drilling rows are fetched,
                // leaving Data as the base class filled it.
                if (drilling == null)
                {
                    Errors.Add(string.Format(Resources.InvalidDataSource, DrillingDataSource));
                    return;
                }

                if (drilling[DrillingFrom] == null)
                {
                    Errors.Add(string.Format(Resources.InvalidTopEntity, DrillingDataSource, DrillingFrom));
                    return;
                }

                if (drilling[DrillingTo] == null)
                {
                    Errors.Add(string.Format(Resources.InvalidBottomEntity, DrillingDataSource, DrillingTo));
                    return;
                }

                if (drilling[DrillingDiameter] == null)
                {
                    Errors.Add(string.Format(Resources.InvalidDiameterEntity, DrillingDataSource, DrillingDiameter));
                    return;
                }


                m_drillingData = _dataProvider.GetStationData(drilling);

                CombineFillingAndDrilling();
            }
            catch (System.Exception e)
            {
                // Any failure clears both tables, so Draw returns at its first check and draws
                // nothing for this column.
                Logger.LogException(e, "Error while retrieving data for well profile column");
                Data = null;
                m_drillingData = null;
            }
        }

        
        #endregion

        #region private methods
        
        /// <summary>
        /// Process the Filling data so that we can write the diameter for each pipe section
        /// </summary>
        private void CombineFillingAndDrilling()
        {
            MaxDiameter = 0;

            double fillingTop, fillingBottom, drillTop, drillBottom;
            fillingTop = fillingBottom = drillTop = drillBottom = double.MinValue;

            // The combined table uses the filling column names for depths and the drilling column
            // name for diameter, so Draw reads drilling rows and filling rows alike.
            var combinedDataTable = new DataTable();
            combinedDataTable.Columns.Add(TopEntity, typeof(double));
            combinedDataTable.Columns.Add(BottomEntity, typeof(double));
            combinedDataTable.Columns.Add(ImageColumnName, typeof(byte[]));
            combinedDataTable.Columns.Add(DrillingDiameter, typeof(double));

            // Iterate all drilling data rows - the drilling consists of diameter list
            // The outer loop will split the drilling data into multiple rows based on filler data
            foreach (DataRow drillRow in m_drillingData.Rows)
            {
                drillTop = Convert.ToDouble(drillRow[DrillingFrom]);
                drillBottom = Convert.ToDouble(drillRow[DrillingTo]);

                // Each drilling interval first gets its own row with its diameter and no image,
                // drawn as the white hole that the filling rows then cover.
                DataRow combinedRow = combinedDataTable.NewRow();
                combinedRow[TopEntity] = drillTop;
                combinedRow[BottomEntity] = drillBottom;
                combinedRow[DrillingDiameter] = drillRow[DrillingDiameter];

                // Skip rows with missing diameter data
                if (combinedRow[DrillingDiameter] == DBNull.Value)
                {
                    // The filling rows of a drilling interval without a diameter are dropped too,
                    // since this continue comes before the inner loop.
                    Warnings.Add(string.Format(Resources.DrillingIntervalMissingDiameter, drillTop, drillBottom));
                    continue;
                }

                MaxDiameter = Math.Max(Convert.ToDouble(combinedRow[DrillingDiameter]), MaxDiameter);

                combinedDataTable.Rows.Add(combinedRow);
                
                // inner loop - iterate all filling data which is inside the drilling section
                // any Filling data outside the Drilling data will be irrelevant
                // the Filing will then be drilled through by the Filler using the Diameter (or maximum diameter of drill) as the aperture
                foreach (DataRow fillRow in Data.Rows)
                {
                    fillingTop = Convert.ToDouble(fillRow[TopEntity]);
                    fillingBottom = Convert.ToDouble(fillRow[BottomEntity]);

                    // This overlap test keeps touching intervals: drilling 0–10 with filling 10–12
                    // passes and is clipped below to a 10–10 row of zero height.
                    if (fillingBottom < drillTop || fillingTop > drillBottom)
                        continue;

                    // If Filling top is less than Drilling top then Filling top will be set to drill top
                    // Same goes for bottom level as shoown below
                    if (fillingTop < drillTop) fillingTop = drillTop;
                    // Clips to the drilling interval, e.g. drilling 0–10 and filling 5–15 give a
                    // 5–10 row carrying the drilling diameter.
                    if (fillingBottom > drillBottom) fillingBottom = drillBottom;

                    combinedRow = combinedDataTable.NewRow();
                    combinedRow[TopEntity] = fillingTop;
                    combinedRow[BottomEntity] = fillingBottom;
                    // Image bytes are copied only when the filling table has an image column;
                    // otherwise the row stays DBNull and Draw fills it white.
                    combinedRow[ImageColumnName] = Data.Columns.Contains(ImageColumnName) ? fillRow[ImageColumnName] : DBNull.Value;
                    combinedRow[DrillingDiameter] = drillRow[DrillingDiameter];

                    combinedDataTable.Rows.Add(combinedRow);
                }
            }

            // Warns when no row had a diameter above 0, or when filling rows exist with no
            // drilling rows at all.
            if (MaxDiameter == 0 || (m_drillingData.Rows.Count == 0 && Data.Rows.Count > 0))
            {
                Warnings.Add(Resources.NoDrillingData);
            }

            // From here Data holds the combined rows rather than the raw filling rows.
            Data = combinedDataTable;
        }

        public override void Draw(Graphics g, RectangleF boundary)
        {
            // Nothing is drawn until FillData has left drilling rows in place.
            if (m_drillingData == null || m_drillingData.Rows.Count == 0)
                return;

            if (string.IsNullOrWhiteSpace(TopEntity) || string.IsNullOrWhiteSpace(BottomEntity))
                return;

            float minTop = float.MinValue, minBottom = float.MaxValue, maxDiameter = 0;

            // Get maximum and mimimum depth measures to draw (take the depth of filling)
            foreach (DataRow inner in Data.Rows)
            {
                if (inner[TopEntity] == DBNull.Value || inner[BottomEntity] == DBNull.Value) continue;

                minTop = Math.Max(Convert.ToSingle(inner[TopEntity]), minTop);
                minTop = Math.Max(Convert.ToSingle(inner[BottomEntity]), minTop);

                minBottom = Math.Min(Convert.ToSingle(inner[TopEntity]), minBottom);
                minBottom = Math.Min(Convert.ToSingle(inner[BottomEntity]), minBottom);

                // The widest diameter among the combined rows scales every row's width below.
                if (inner[DrillingDiameter] != DBNull.Value)
                    maxDiameter = Math.Max(Convert.ToSingle(inner[DrillingDiameter]), maxDiameter);
            }

            // Get unit per depth scale
            double origoPerUnit = boundary.Height / (ParentDepth.Bottom - ParentDepth.Top);

            float nextTop = (float) (((minBottom) - ParentDepth.Top) * origoPerUnit) + boundary.Top;
            float nextBottom = (float) (((minTop) - ParentDepth.Top) * origoPerUnit) + boundary.Top;

            foreach (DataRow r in Data.Rows)
            {
                // Skip faulty rows
                if (r[TopEntity] == DBNull.Value || r[BottomEntity] == DBNull.Value) continue;

                // Adjust nextTop and nextBottom based on next row
                nextTop = Convert.ToSingle((Convert.ToDouble(r[TopEntity]) - ParentDepth.Top) * origoPerUnit) +
                          boundary.Top;
                // Depth maps linearly to pixels: with a boundary 500 high and parent depths 0–100,
                // depth 20 lands 100 below boundary.Top.
                nextBottom = Convert.ToSingle((Convert.ToDouble(r[BottomEntity]) - ParentDepth.Top) * origoPerUnit) +
                             boundary.Top;

                // Filling diameter percentage x out of max diameter
                float diameterPercentage = 1;
                // The width fraction runs from 0.5 to 1 of the boundary: diameter 100 with widest
                // 200 gives 100/200/2 + 0.5 = 0.75, and the rectangle is centred with an offset of
                // (W − 0.75W)/2 = 0.125W; rows without a diameter use the full width.
                if (r[DrillingDiameter] != DBNull.Value)
                    diameterPercentage = (Convert.ToSingle(Convert.ToDouble(r[DrillingDiameter])/maxDiameter)/2) + 0.5f;

                // Filling diameter percentage x of max diameter will result in y% of boundary taken
                float remainderPercentage = (boundary.Width - (boundary.Width*diameterPercentage))/2;

                // Starts with the shared white brush; the row's own image replaces it only when it
                // converts, and a failed conversion is logged and the row is drawn white.
                Brush imageFillBrush = NoImageFillBrush;
                Image image = null;

                try
                {
                    if (Data.Columns.Contains(ImageColumnName) && r[ImageColumnName] != DBNull.Value)
                    {
                        image = ImageHelper.BytesToBitmap((byte[])r[ImageColumnName]);
                        imageFillBrush = new TextureBrush(image, WrapMode.Tile);
                    }
                }
                catch (System.Exception e)
                {
                    Logger.LogException(e, "Failed to convert image from byte array");
                }


                // Rows are drawn in table order, so each filling row paints over the white
                // drilling row added before it.
                g.FillRectangle(imageFillBrush, boundary.Left + remainderPercentage, nextTop,
                                 boundary.Width*diameterPercentage,
                                 nextBottom - nextTop);
                // The image and its brush are made for this row only.
                if (imageFillBrush != NoImageFillBrush)
                    imageFillBrush.Dispose();
                if (image != null)
                    image.Dispose();

                g.DrawRectangle(Pens.Black, boundary.Left + remainderPercentage, nextTop,
                                boundary.Width*diameterPercentage,
                                nextBottom - nextTop);

                g.DrawRectangle(Pens.Black, boundary.Left + remainderPercentage, nextTop, (boundary.Width*diameterPercentage) - 1,
                                     nextBottom - nextTop);
            }
        }


        #endregion
        
        /// <summary>
        /// Column names are fixed here and only the table names and material entity come from
        /// settings; text and image both read the same FillingMaterial entity.
        /// </summary>
        public override void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
            DataSource = settings.FillingTable;
            TopEntity = "from_";
            BottomEntity = "to_";
            TextEntity = settings.FillingMaterial;
            ImageEntity = settings.FillingMaterial;
            DrillingDataSource = settings.DrillingTable;
            DrillingFrom = "from_";
            DrillingTo = "to_";
            DrillingDiameter = "diam_";
        }
    }
}
