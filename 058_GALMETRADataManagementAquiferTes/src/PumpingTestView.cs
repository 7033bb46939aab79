/*
 * Implements a modal form for setting up a pumping test. The user picks three saved queries:
 * pumping wells, pumping rates and observation wells. For each query the user maps its columns
 * onto the fields the test needs and chooses units. When a query is chosen, UpdateGrids runs it
 * into a preview grid and offers matching columns in a mapping grid, using five per-query
 * candidate lists built once in InitializeControls. On Analyze, the mapped column indexes are
 * resolved, the preview grids are sorted by well name and time, the row cursors are reset and the
 * presenter's Analyze runs. The public GetNextPumpingWellNode and GetNextObservationWellNode then
 * walk the sorted grids through those cursors and return one WellNode per call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

using GALMETRA.DataManagement.Core.WinForms.Query;
using GALMETRA.DataManagement.Data;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace GALMETRA.DataManagement.AquiferTestModule
{
    /// <summary>
    /// Smart-part view that pairs with PumpingTestViewPresenter; all query selection, mapping and
    /// grid walking happens on the UI thread through the grids declared at the end of the class.
    /// </summary>
    [SmartPart]
    public class PumpingTestView : Form, IPumpingTestView
    {
        #region //-------------------- Fields

        /// <summary>
        /// Column indexes inside each mapping grid: column 0 holds the field label, column 1 the
        /// query column chosen to fill it.
        /// </summary>
        private const int COLDATA = 0;
        private const int COLMATCH = 1;

        /// <summary>
        /// Row indexes inside the mapping grids, whose rows come from the presenter's field mapping
        /// tables; NAME, XCOORD and YCOORD serve every grid, the diameter and elevation rows only
        /// the pumping wells grid.
        /// </summary>
        private const int NAME = 0;
        private const int XCOORD = 1;
        private const int YCOORD = 2;
        private const int SCREENDIAMETER = 3;
        private const int BOREHOLEDIAMETER = 4;
        private const int ELEVATION = 5;
        /// <summary>
        /// The grids overlap in numbering: PUMP, STARTTIME and ENDTIME address rows 1 to 3 of the
        /// rate grid, while OBSERVATIONTIME and DEPTH address rows 3 and 4 of the observation wells
        /// grid.
        /// </summary>
        private const int PUMP = 1;
        private const int STARTTIME = 2;
        private const int ENDTIME = 3;
        private const int OBSERVATIONTIME = 3;
        private const int DEPTH = 4;
        /// <summary>
        /// Unit category ids handed to GenerateUnits to fill the time, length and discharge combo
        /// boxes.
        /// </summary>
        private const int CATEGORY_TIME = 1;
        private const int CATEGORY_LENGTH = 3;
        private const int CATEGORY_PUMPING_RATE = 4;
        /// <summary>
        /// Unit id passed to GetColumnNamesListFromUnit to find the columns offered for the X and Y
        /// coordinate rows.
        /// </summary>
        private const int UNIT_ID_DEGREE = 2602;

        /// <summary>
        /// Names of the queries that qualify for each role, filled in InitializeControls and passed
        /// to the query picker so it lists only those.
        /// </summary>
        private List<string> m_validPumpingWellsQueryNames;
        private List<string> m_validPumpingRateQueryNames;
        private List<string> m_validObservationWellsQueryNames;

        /// <summary>
        /// Index into m_allQueryDataList of the query chosen for each role; -1 means none is
        /// chosen, and ButtonAnalyze_Click then opens the picker for that role.
        /// </summary>
        private int m_queryIndexPumpingWells = -1;
        private int m_queryIndexPumpingRate = -1;
        private int m_queryIndexObservationWells = -1;

        /// <summary>
        /// Row cursors into the sorted preview grids, reset to 0 before each analysis; the first
        /// three are advanced by GetNextPumpingWellNode, the last by GetNextObservationWellNode.
        /// </summary>
        private int m_singlePassPumpingWellsLocation;
        private int m_singlePassPumpingRateLocation;
        private int m_firstPassObservationWellsLocation;
        private int m_secondPassObservationWellsLocation;

        /// <summary>
        /// Preview grid column indexes resolved by GetColumnNumber in ButtonAnalyze_Click; the
        /// optional screen diameter, borehole diameter and elevation indexes are -1 when unmapped,
        /// which ParseDouble turns into NaN.
        /// </summary>
        private int m_colNumPWells_Name;
        private int m_colNumPWells_XCoord;
        private int m_colNumPWells_YCoord;
        private int m_colNumPWells_ScreenDiam;
        private int m_colNumPWells_BHDiam;
        private int m_colNumPWells_Elev;

        private int m_colNumPRate_Name;
        private int m_colNumPRate_Rate;
        private int m_colNumPRate_StartTime;
        private int m_colNumPRate_EndTime;

        private int m_colNumObsWells_Name;
        private int m_colNumObsWells_XCoord;
        private int m_colNumObsWells_YCoord;
        private int m_colNumObsWells_ObsTime;
        private int m_colNumObsWells_Depth;

        /// <summary>
        /// Holds five entries per query at i * 5 + k. For k = 0 to 4 the entries are string
        /// columns, coordinate columns, DateTime columns, discharge-unit columns and dimension-unit
        /// columns. An entry is null when the query has no column of that kind; for example, query
        /// 2's DateTime list sits at index 12.
        /// </summary>
        private List<ValueList> m_allValueLists = new List<ValueList>();

        /// <summary>
        /// Cached queries in the order GetQueries returned them; the QueryData index equals the
        /// list position.
        /// </summary>
        private readonly List<QueryData> m_allQueryDataList = new List<QueryData>();

        /// <summary>
        /// Observation well names already attached to a pumping well node;
        /// GetNextObservationWellNode skips them so each well is returned at most once across both
        /// passes.
        /// </summary>
        private readonly List<string> m_handledObservationWells = new List<string>();

        #endregion

        #region //-------------------- Constructors

        /// <summary>
        /// Builds the controls only; presenter and data setup wait for OnLoad.
        /// </summary>
        public PumpingTestView()
        {
            InitializeComponent();
        }

        #endregion

        #region //-------------------- Properties

        /// <summary>
        /// Path of the XML output; the project path below is derived from it.
        /// </summary>
        public string XmlFilePath { get; set; }

        /// <summary>
        /// Swaps the extension of XmlFilePath, so "test.xml" becomes "test.hyt".
        /// </summary>
        public string AquiferTestProjectFilePath
        {
            get { return Path.ChangeExtension(XmlFilePath, ".hyt"); }
        }

        public string ProjectName
        {
            get { return textBoxProjectName.Text.Trim(); }
        }

        public string ProjectNumber
        {
            get { return textBoxProjectNumber.Text.Trim(); }
        }

        public string ProjectClient
        {
            get { return textBoxProjectClient.Text.Trim(); }
        }

        public string ProjectLocation
        {
            get { return textBoxProjectLocation.Text.Trim(); }
        }

        /// <summary>
        /// Each Index property returns the combo's SelectedIndex as text, giving "-1" when nothing
        /// is selected.
        /// </summary>
        public string IndexMap
        {
            get { return comboBoxSiteMap.SelectedIndex.ToString(CultureInfo.CurrentCulture); }
        }

        public string IndexTime
        {
            get { return comboBoxTime.SelectedIndex.ToString(CultureInfo.CurrentCulture); }
        }

        public string IndexTransmissivity
        {
            get { return comboBoxTransmissivity.SelectedIndex.ToString(CultureInfo.CurrentCulture); }
        }

        public string IndexDimension
        {
            get { return comboBoxDimensions.SelectedIndex.ToString(CultureInfo.CurrentCulture); }
        }

        public string IndexDischarge
        {
            get { return comboBoxDischarge.SelectedIndex.ToString(CultureInfo.CurrentCulture); }
        }

        public string IndexPressure
        {
            get { return comboBoxPressure.SelectedIndex.ToString(CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Each UnitId property parses SelectedValue, which InitializeControls binds to the UnitID
        /// member; SelectedValue is null with no selection, so the call would throw.
        /// </summary>
        public int UnitIdMap
        {
            get { return Int32.Parse(comboBoxSiteMap.SelectedValue.ToString()); }
        }

        public int UnitIdTime
        {
            get { return Int32.Parse(comboBoxTime.SelectedValue.ToString()); }
        }

        public int UnitIdDimension
        {
            get { return Int32.Parse(comboBoxDimensions.SelectedValue.ToString()); }
        }

        public int UnitIdDischarge
        {
            get { return Int32.Parse(comboBoxDischarge.SelectedValue.ToString()); }
        }

        /// <summary>
        /// Returns the query column chosen for this optional row, or empty text when the user left
        /// it unmapped.
        /// </summary>
        public string ColumnAliasScreenDiameter
        {
            get { return ultraGridPumpingWellsMapping.Rows[SCREENDIAMETER].Cells[COLMATCH].Text; }
        }

        public string ColumnAliasBoreholeDiameter
        {
            get { return ultraGridPumpingWellsMapping.Rows[BOREHOLEDIAMETER].Cells[COLMATCH].Text; }
        }

        public string ColumnAliasElevation
        {
            get { return ultraGridPumpingWellsMapping.Rows[ELEVATION].Cells[COLMATCH].Text; }
        }

        public string ColumnAliasRate
        {
            get { return ultraGridPumpingRateMapping.Rows[PUMP].Cells[COLMATCH].Text; }
        }

        public string ColumnAliasDepth
        {
            get { return ultraGridObservationWellsMapping.Rows[DEPTH].Cells[COLMATCH].Text; }
        }

        /// <summary>
        /// Each role's query design; the matching index must already be set, since -1 would throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IQueryXML PumpingWellsQueryXML
        {
            get { return m_allQueryDataList[m_queryIndexPumpingWells].Xml; }
        }

        public IQueryXML PumpingRateQueryXML
        {
            get { return m_allQueryDataList[m_queryIndexPumpingRate].Xml; }
        }

        public IQueryXML ObservationWellsQueryXML
        {
            get { return m_allQueryDataList[m_queryIndexObservationWells].Xml; }
        }

        #endregion

        #region //-------------------- Methods

        /// <summary>
        /// Returns the labels, not the chosen columns, of every pumping wells mapping row whose
        /// match cell is filled, in row order.
        /// </summary>
        public List<string> GeneratePumpingWellsMappingsColumnNames()
        {
            List<string> mappingsColumnNames = new List<string>();

            for (int p = 0; p < ultraGridPumpingWellsMapping.Rows.Count; p++)
            {
                if (!string.IsNullOrEmpty(ultraGridPumpingWellsMapping.Rows[p].Cells[COLMATCH].Text))
                {
                    mappingsColumnNames.Add(ultraGridPumpingWellsMapping.Rows[p].Cells[COLDATA].Text);
                }
            }

            return mappingsColumnNames;
        }
        
        /// <summary>
        /// Returns the next pumping well and its rate and observation rows, or null once all
        /// pumping well rows are used. It relies on the sorting set up in ButtonAnalyze_Click. Each
        /// grid is sorted by name, so a well's rows are contiguous and cursors only move forward.
        /// The caller passes the name returned last time so duplicate rows of that well are stepped
        /// over.
        /// </summary>
        public WellNode GetNextPumpingWellNode(string previousWellName)
        {          
            int start = m_singlePassPumpingWellsLocation;

            // [1] If all wells have been handled, return null.
            if (start == ultraGridPumpingWellsPreview.Rows.Count)
            {
                return null;
            }

            // The name is taken from the cursor row; with name-sorted rows, any later row for the
            // same well follows directly.
            string currentWellName = ultraGridPumpingWellsPreview.Rows[start].Cells[m_colNumPWells_Name].Text;

            // A row that repeats the previous well's name is an extra row for an already returned
            // well, so it is skipped by one recursive call per duplicate row.
            if (currentWellName == previousWellName)
            {
                m_singlePassPumpingWellsLocation++;
                return GetNextPumpingWellNode(previousWellName);
            }

            // [2] Construct a well node that holds info about the current well.
            // The reason it's not done in the constructor is because for some reason
            // the weird Infragistics would not like it.
            WellNode wellNode = new WellNode();
            // Coordinates and diameters that are unmapped or fail to parse become NaN rather than
            // failing the whole node.
            wellNode.WellName = currentWellName;
            wellNode.XLatitude = ParseDouble(ultraGridPumpingWellsPreview, start, m_colNumPWells_XCoord);
            wellNode.YLongitude = ParseDouble(ultraGridPumpingWellsPreview, start, m_colNumPWells_YCoord);
            wellNode.ScreenDiameter = ParseDouble(ultraGridPumpingWellsPreview, start, m_colNumPWells_ScreenDiam);
            wellNode.BoreholeDiameter = ParseDouble(ultraGridPumpingWellsPreview, start, m_colNumPWells_BHDiam);
            wellNode.Elevation = ParseDouble(ultraGridPumpingWellsPreview, start, m_colNumPWells_Elev);

            // Add one or more of the following end-result parameters depending on
            // how many rows exist in the pumping rates preview matrix that hold the
            // current well name. The problem here is that since the rows are
            // sorted, in the case that soon after the current well's rows appear,
            // we will never see them since we break out in the else. For that very
            // reason we have the boolean value MatchingNotFoundInFirstRun which makes
            // sure that we exit out of the loop only once a match has been found.
            string checkedWellName;
            // Two-state scan. Rows are skipped until the first name match, matching rows are
            // collected, and the loop stops at the first mismatch after that. Take rate names A,
            // A, B, C and well B: rows 0 and 1 are skipped, row 2 is taken and the cursor becomes
            // 3, then row 3 breaks. A well with no rate rows scans to the end and leaves the
            // cursor unchanged.
            bool MatchingNotFoundInFirstRun = true;
            for (int i = m_singlePassPumpingRateLocation; i < ultraGridPumpingRatePreview.Rows.Count; i++)
            {
                checkedWellName = ultraGridPumpingRatePreview.Rows[i].Cells[m_colNumPRate_Name].Text;

                // Skip while not matching
                if (!wellNode.WellName.Equals(checkedWellName) && MatchingNotFoundInFirstRun)
                {
                    continue;
                }

                // Get out when you have to
                if (!wellNode.WellName.Equals(checkedWellName) && !MatchingNotFoundInFirstRun)
                {
                    break;
                }
                
                // Match has been found, update member variables
                try
                {
                    // The cursor moves before parsing, so a row with an unreadable time is still
                    // passed over on the next call instead of being retried.
                    m_singlePassPumpingRateLocation = i + 1;
                    MatchingNotFoundInFirstRun = false;
                    // Times are parsed from the cell values' text with the current culture; a
                    // parse failure drops only this row's start, end and rate together.
                    DateTime startTime = DateTime.Parse(ultraGridPumpingRatePreview.Rows[i].Cells[m_colNumPRate_StartTime].Value.ToString());
                    DateTime endTime = DateTime.Parse(ultraGridPumpingRatePreview.Rows[i].Cells[m_colNumPRate_EndTime].Value.ToString());
                    wellNode.StartTimes.Add(startTime);
                    wellNode.EndTimes.Add(endTime);
                    wellNode.PumpingRates.Add(ParseDouble(ultraGridPumpingRatePreview, i, m_colNumPRate_Rate));
                }
                catch (Exception) { }
            }
            

            // Add one or more of the following end-result parameters depending on
            // how many rows exist in the observation wells preview matrix that hold
            // the current well name.
            MatchingNotFoundInFirstRun = true;
            // Same scan over the observation grid. It lets a pumping well carry observations
            // recorded at the pumping well itself, and it moves the first-pass cursor that
            // GetNextObservationWellNode does not share.
            for (int i = m_firstPassObservationWellsLocation; i < ultraGridObservationWellsPreview.Rows.Count; i++)
            {
                checkedWellName = ultraGridObservationWellsPreview.Rows[i].Cells[m_colNumObsWells_Name].Text;

                // Skip while not matching
                if (!wellNode.WellName.Equals(checkedWellName) && MatchingNotFoundInFirstRun)
                {
                    continue;
                }

                // Get out when you have to
                if (!wellNode.WellName.Equals(checkedWellName) && !MatchingNotFoundInFirstRun)
                {
                    break;
                }

                m_firstPassObservationWellsLocation = i + 1;
                MatchingNotFoundInFirstRun = false;
                // One entry is added per matched row, so a well appears several times;
                // IsHandledWellNode only tests membership, so repeats are harmless.
                m_handledObservationWells.Add(checkedWellName);

                try
                {
                    DateTime obsTime = DateTime.Parse(ultraGridObservationWellsPreview.Rows[i].Cells[m_colNumObsWells_ObsTime].Value.ToString());
                    wellNode.ObservationTimes.Add(obsTime);
                    wellNode.Depths.Add(ParseDouble(ultraGridObservationWellsPreview, i, m_colNumObsWells_Depth));
                }
                catch (Exception) { }
            }

            // Steps past the row just used; remaining rows of the same well are skipped by the
            // previous-name check on the next call.
            m_singlePassPumpingWellsLocation++;
            return wellNode;
        }

        /// <summary>
        /// Second pass over the observation grid that returns wells not already claimed by a
        /// pumping well, or null when none is left. Take rows A, A, B with nothing claimed. The
        /// first call returns A and leaves the cursor at 2, and the second returns B with the
        /// cursor still at 2, the last row. A third call, given "B", skips that row by name and
        /// returns null. Passing the previous name is therefore required to end the walk.
        /// </summary>
        public WellNode GetNextObservationWellNode(string previousWellName)
        {
            int start = m_secondPassObservationWellsLocation;
            WellNode wellNode = null;

            for (int i = start; i < ultraGridObservationWellsPreview.Rows.Count; i++)
            {
                // Counts every row looked at, including skipped ones, so the next call starts past
                // them.
                m_secondPassObservationWellsLocation++;

                string currentWellName = ultraGridObservationWellsPreview.Rows[i].Cells[m_colNumObsWells_Name].Text;

                if (currentWellName == previousWellName || IsHandledWellNode(currentWellName))
                    continue;

                wellNode = new WellNode();
                wellNode.WellName = currentWellName;
                wellNode.XLatitude = ParseDouble(ultraGridObservationWellsPreview, i, m_colNumObsWells_XCoord);
                wellNode.YLongitude = ParseDouble(ultraGridObservationWellsPreview, i, m_colNumObsWells_YCoord);

                // Collects the consecutive rows of this well starting at its first row; the cursor
                // is left on the first row of the next well, or on the last row at the end of the
                // grid.
                for (int j = i; j < ultraGridObservationWellsPreview.Rows.Count; j++)
                {
                    m_secondPassObservationWellsLocation = j;
                    if (!wellNode.WellName.Equals(ultraGridObservationWellsPreview.Rows[j].Cells[m_colNumObsWells_Name].Text))
                        break;

                    try
                    {
                        DateTime obsTime = DateTime.Parse(ultraGridObservationWellsPreview.Rows[j].Cells[m_colNumObsWells_ObsTime].Value.ToString());
                        wellNode.ObservationTimes.Add(obsTime);
                        wellNode.Depths.Add(ParseDouble(ultraGridObservationWellsPreview, j, m_colNumObsWells_Depth));
                    }
                    catch (Exception) { }
                }

                // Only one well is built per call, so the outer loop stops here.
                break;
            }

            return wellNode;
        }

        #endregion

        /// <summary>
        /// Pairs a query record with its position in the GetQueries list so a query picked by name
        /// can be mapped back to its five value-list slots; Xml is the query design and is null for
        /// queries without one.
        /// </summary>
        private class QueryData
        {
            private readonly int m_globalQueryIndex;
            private IQueryRecord m_query;

            public QueryData(IQueryRecord query, int index)
            {
                m_query = query;
                m_globalQueryIndex = index;
            }

            public IQueryRecord Query
            {
                get { return m_query; }
            }

            public string Name
            {
                get { return m_query.Name; }
            }

            public int Index
            {
                get { return m_globalQueryIndex; }
            }

            public IQueryXML Xml
            {
                get { return m_query.Design; }
            }
        }

        #region //-------------------- Presenter dependency injection

        /// <summary>
        /// Presenter used for units, mapping tables, query execution and the final Analyze call;
        /// disposed with the form.
        /// </summary>
        private PumpingTestViewPresenter _presenter;

        /// <summary>
        /// This setter is required for smart, automatic presenter creation.
        /// </summary>
        [CreateNew]
        public PumpingTestViewPresenter Presenter
        {
            set
            {
                // OnLoad later assigns its own presenter, so the instance stored here is replaced
                // when the form loads.
                _presenter = value;
                _presenter.View = this;
            }
        }

        #endregion

        #region //-------------------- Private methods

        /// <summary>
        /// Fills the unit combos first, because the candidate lists built below read
        /// UnitIdDischarge and UnitIdDimension from those combos. It then binds the three mapping
        /// grids and caches the queries. Next it builds five candidate lists per query and derives,
        /// for each role, the query names whose required lists are not null. Any exception is
        /// logged and shown, leaving whatever had been filled so far.
        /// </summary>
        private void InitializeControls()
        {
            try
            {
                // Fill out the site map units in the property tab
                List<string> units = new List<string>() { "m", "cm", "mm", "ft", "in" };
                // The site map and dimension combos get separate lists from the same unit names,
                // so their selections stay independent.
                comboBoxSiteMap.DataSource = _presenter.GenerateUnits(CATEGORY_LENGTH, units);
                comboBoxSiteMap.DisplayMember = "ShortName";
                comboBoxSiteMap.ValueMember = "UnitID";
                // Fill out the dimension units in the property tab
                comboBoxDimensions.DataSource = _presenter.GenerateUnits(CATEGORY_LENGTH, units);
                comboBoxDimensions.DisplayMember = "ShortName";
                comboBoxDimensions.ValueMember = "UnitID";
                // Fill out the discharge units in the property tab
                List<string> unitsDischarge = new List<string>() { "m^3/s", "m^3/min", "m^3/hr", "m^3/d",
                    "L/s", "ft^3/s", "ft^3/min", "ft^3/hr", "ft^3/d", "GPM", "GPD" };
                comboBoxDischarge.DataSource = _presenter.GenerateUnits(CATEGORY_PUMPING_RATE, unitsDischarge);
                comboBoxDischarge.DisplayMember = "ShortName";
                comboBoxDischarge.ValueMember = "UnitID";
                // Fill out the time units in the property tab
                List<string> unitsTime = new List<string>() { "s", "min", "hr", "day" };
                comboBoxTime.DataSource = _presenter.GenerateUnits(CATEGORY_TIME, unitsTime);
                comboBoxTime.DisplayMember = "ShortName";
                comboBoxTime.ValueMember = "UnitID";


                // Fill out the mapping grids
                ultraGridPumpingWellsMapping.DataSource = _presenter.GeneratePumpingWellsFieldMappingTable();
                // The label column is read-only and skipped by Tab, while the match column becomes
                // a drop-down list limited to the candidate columns UpdateGrids assigns.
                ultraGridPumpingWellsMapping.DisplayLayout.Bands[0].Columns[COLDATA].CellActivation = Activation.Disabled;
                ultraGridPumpingWellsMapping.DisplayLayout.Bands[0].Columns[COLDATA].TabStop = false;
                ultraGridPumpingWellsMapping.DisplayLayout.Bands[0].Columns[COLMATCH].Style = ColumnStyle.DropDownList;
                ultraGridPumpingWellsMapping.DisplayLayout.Bands[0].Columns[COLMATCH].TabStop = true;
                ultraGridPumpingRateMapping.DataSource = _presenter.GeneratePumpingRateFieldMappingTable();
                ultraGridPumpingRateMapping.DisplayLayout.Bands[0].Columns[COLDATA].CellActivation = Activation.Disabled;
                ultraGridPumpingRateMapping.DisplayLayout.Bands[0].Columns[COLDATA].TabStop = false;
                ultraGridPumpingRateMapping.DisplayLayout.Bands[0].Columns[COLMATCH].Style = ColumnStyle.DropDownList;
                ultraGridPumpingRateMapping.DisplayLayout.Bands[0].Columns[COLMATCH].TabStop = true;
                ultraGridObservationWellsMapping.DataSource = _presenter.GenerateObservationWellsFieldMappingTable();
                ultraGridObservationWellsMapping.DisplayLayout.Bands[0].Columns[COLDATA].CellActivation = Activation.Disabled;
                ultraGridObservationWellsMapping.DisplayLayout.Bands[0].Columns[COLDATA].TabStop = false;
                ultraGridObservationWellsMapping.DisplayLayout.Bands[0].Columns[COLMATCH].Style = ColumnStyle.DropDownList;
                ultraGridObservationWellsMapping.DisplayLayout.Bands[0].Columns[COLMATCH].TabStop = true;

                // Caching queries first
                List<IQueryRecord> queries = _presenter.GetQueries();

                for (int i = 0; i < queries.Count; i++)
                {
                    m_allQueryDataList.Add(new QueryData(queries[i], i));
                }

                // Fill out the value lists
                for (int i = 0; i < m_allQueryDataList.Count; i++)
                {
                    // Query columns that can be name
                    if (m_allQueryDataList[i].Xml != null)
                    {
                        // GenerateValueList returns null for an empty column list, so a null slot
                        // later means the query cannot supply that kind of field.
                        m_allValueLists.Add(GenerateValueList(
                            _presenter.GetColumnNamesListFromType(m_allQueryDataList[i].Xml, DataType.String)));

                        // Query columns can be x coord
                        m_allValueLists.Add(GenerateValueList(
                            _presenter.GetColumnNamesListFromUnit(m_allQueryDataList[i].Xml, UNIT_ID_DEGREE)));
          
                        // Query columns can be start time or end time
                        m_allValueLists.Add(GenerateValueList(
                            _presenter.GetColumnNamesListFromType(m_allQueryDataList[i].Xml, DataType.DateTime)));

                        // Query columns can be discharge
                        m_allValueLists.Add(GenerateValueList(
                            _presenter.GetColumnNamesListFromUnit(m_allQueryDataList[i].Xml, UnitIdDischarge)));

                        // Query columns that can legitimately represent lengths
                        m_allValueLists.Add(GenerateValueList(
                            _presenter.GetColumnNamesListFromUnit(m_allQueryDataList[i].Xml, UnitIdDimension)));
                    }
                    else
                    {
                        // Five null placeholders keep the i * 5 + k layout aligned for queries
                        // without a design, and mark them invalid for every role.
                        for (int j = 0; j < 5; ++j)
                        {
                            m_allValueLists.Add(null);
                        }
                    }
                }

                // Fill out combo boxes for query selection which contain only the indices
                // that meet all the necessary requirements
                m_validPumpingWellsQueryNames = new List<string>();
                m_validPumpingRateQueryNames = new List<string>();
                m_validObservationWellsQueryNames = new List<string>();

                for (int i = 0; i < m_allQueryDataList.Count; i++)
                {
                    // Pumping wells need name and coordinate columns; pumping rates need name,
                    // discharge and DateTime columns; observation wells need name, coordinate,
                    // DateTime and length columns.
                    if (m_allValueLists[i * 5 + 0] != null && m_allValueLists[i * 5 + 1] != null)
                    {
                        m_validPumpingWellsQueryNames.Add(m_allQueryDataList[i].Name);
                    }

                    if (m_allValueLists[i * 5 + 0] != null && m_allValueLists[i * 5 + 3] != null && m_allValueLists[i * 5 + 2] != null)
                    {
                        m_validPumpingRateQueryNames.Add(m_allQueryDataList[i].Name);
                    }

                    if (m_allValueLists[i * 5 + 0] != null && m_allValueLists[i * 5 + 1] != null && m_allValueLists[i * 5 + 2] != null && m_allValueLists[i * 5 + 4] != null)
                    {
                        m_validObservationWellsQueryNames.Add(m_allQueryDataList[i].Name);
                    }
                }
            }
            catch (Exception e)
            {
                Messaging.LogAndShowErrorMessage(e);
            }
        }

        /// <summary>
        /// Builds the presenter from the shared services and signals that the view is ready.
        /// Controls can only be filled after that, because InitializeControls calls into the
        /// presenter. base.OnLoad runs last and is skipped if anything before it throws.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // This is the earliest point at which we can construct the presenter.
                _presenter = new PumpingTestViewPresenter(BaseServices.Queries, BaseServices.TemplateService.Template);
                _presenter.View = this;
                _presenter.OnViewReady();

                InitializeControls();

                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// When focus enters a mapping grid with no active cell, opens editing on row 0's match
        /// cell; COLDATA stands in for row index 0 here, and edit mode is entered only if
        /// UpdateGrids made the cell editable.
        /// </summary>
        private void UltraGridMappingGrid_Enter(object sender, EventArgs e)
        {
            try
            {
                UltraGrid td = (UltraGrid)sender;

                if (td.ActiveCell == null)
                {
                    td.Rows[COLDATA].Cells[COLMATCH].Activate();

                    if (td.Rows[COLDATA].Cells[COLMATCH].Activation == Activation.AllowEdit)
                        td.PerformAction(UltraGridAction.EnterEditMode);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Takes Return away from the grid: with a drop-down open it closes it and commits the
        /// choice through UpdateData, otherwise it behaves like clicking Analyze.
        /// </summary>
        private void UltraGridMappingGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                    return;

                UltraGrid grid = (UltraGrid)sender;
                e.Handled = true;

                if (grid.ActiveCell.DroppedDown)
                {
                    grid.ActiveCell.DroppedDown = false;
                    grid.UpdateData();
                }
                else
                {
                    ButtonAnalyze_Click(buttonAnalyze, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Each click handles only the first missing item, in tab order: pumping wells query and
        /// its name, X and Y, then rate query and its name, rate, start and end, then observation
        /// query and its five required rows. A missing query opens the picker and a missing mapping
        /// focuses that cell. Analysis runs only when nothing required is missing, so the user can
        /// press Analyze repeatedly to be led through setup.
        /// </summary>
        private void ButtonAnalyze_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // Pressure and transmissivity fall back to their first item so the Index
                // properties never report -1 for them.
                if (comboBoxPressure.SelectedIndex < 0) comboBoxPressure.SelectedIndex = 0;
                if (comboBoxTransmissivity.SelectedIndex < 0) comboBoxTransmissivity.SelectedIndex = 0;

                // Browse for Pumping Wells query
                if (m_queryIndexPumpingWells < 0)
                {
                    // Tab indexes passed to Focus follow the order pages are added in
                    // InitializeComponent: 0 settings, 1 pumping wells, 2 pumping rate, 3
                    // observation wells.
                    tabControl.SelectedTab = tabPagePumpingWells;
                    BrowseForPumpingWellsQuery();
                }
                // Displays name
                else if (string.IsNullOrEmpty(ultraGridPumpingWellsMapping.Rows[NAME].Cells[COLMATCH].Text))
                {
                    Focus(1, ultraGridPumpingWellsMapping, NAME);
                }
                // Displays X
                else if (string.IsNullOrEmpty(ultraGridPumpingWellsMapping.Rows[XCOORD].Cells[COLMATCH].Text))
                {
                    Focus(1, ultraGridPumpingWellsMapping, XCOORD);
                }
                // Displays Y
                else if (string.IsNullOrEmpty(ultraGridPumpingWellsMapping.Rows[YCOORD].Cells[COLMATCH].Text))
                {
                    Focus(1, ultraGridPumpingWellsMapping, YCOORD);
                }
                // Browse for Pumping Rate query
                else if (m_queryIndexPumpingRate < 0)
                {
                    tabControl.SelectedTab = tabPagePumpingRate;
                    BrowseForPumpingRatesQuery();
                }
                // Displays name
                else if (string.IsNullOrEmpty(ultraGridPumpingRateMapping.Rows[NAME].Cells[COLMATCH].Text))
                {
                    Focus(2, ultraGridPumpingRateMapping, NAME);
                }
                // Displays rate
                else if (string.IsNullOrEmpty(ultraGridPumpingRateMapping.Rows[PUMP].Cells[COLMATCH].Text))
                {
                    Focus(2, ultraGridPumpingRateMapping, PUMP);
                }
                // Displays start
                else if (string.IsNullOrEmpty(ultraGridPumpingRateMapping.Rows[STARTTIME].Cells[COLMATCH].Text))
                {
                    Focus(2, ultraGridPumpingRateMapping, STARTTIME);
                }
                // Displays end
                else if (string.IsNullOrEmpty(ultraGridPumpingRateMapping.Rows[ENDTIME].Cells[COLMATCH].Text))
                {
                    Focus(2, ultraGridPumpingRateMapping, ENDTIME);
                }
                // Browse for Observation Wells query
                else if (m_queryIndexObservationWells < 0)
                {
                    tabControl.SelectedTab = tabPageObservationWells;
                    BrowseForObservationWellsQuery();
                }
                // Displays name
                else if (string.IsNullOrEmpty(ultraGridObservationWellsMapping.Rows[NAME].Cells[COLMATCH].Text))
                {
                    Focus(3, ultraGridObservationWellsMapping, NAME);
                }
                // Displays x
                else if (string.IsNullOrEmpty(ultraGridObservationWellsMapping.Rows[XCOORD].Cells[COLMATCH].Text))
                {
                    Focus(3, ultraGridObservationWellsMapping, XCOORD);
                }
                // Displays y
                else if (string.IsNullOrEmpty(ultraGridObservationWellsMapping.Rows[YCOORD].Cells[COLMATCH].Text))
                {
                    Focus(3, ultraGridObservationWellsMapping, YCOORD);
                }
                // Displays observation time
                else if (string.IsNullOrEmpty(ultraGridObservationWellsMapping.Rows[OBSERVATIONTIME].Cells[COLMATCH].Text))
                {
                    Focus(3, ultraGridObservationWellsMapping, OBSERVATIONTIME);
                }
                // Displays depth
                else if (string.IsNullOrEmpty(ultraGridObservationWellsMapping.Rows[DEPTH].Cells[COLMATCH].Text))
                {
                    Focus(3, ultraGridObservationWellsMapping, DEPTH);
                }
                else
                {
                    // Reset the member variables to start counting from the first index
                    m_singlePassPumpingWellsLocation = m_singlePassPumpingRateLocation = m_firstPassObservationWellsLocation = m_secondPassObservationWellsLocation = 0;

                    // First set appropriate member variables
                    m_colNumPWells_Name = GetColumnNumber(ultraGridPumpingWellsPreview, ultraGridPumpingWellsMapping.Rows[NAME].Cells[COLMATCH].Text, false);
                    m_colNumPWells_XCoord = GetColumnNumber(ultraGridPumpingWellsPreview, ultraGridPumpingWellsMapping.Rows[XCOORD].Cells[COLMATCH].Text, false);
                    m_colNumPWells_YCoord = GetColumnNumber(ultraGridPumpingWellsPreview, ultraGridPumpingWellsMapping.Rows[YCOORD].Cells[COLMATCH].Text, false);
                    m_colNumPWells_ScreenDiam = GetColumnNumber(ultraGridPumpingWellsPreview, ultraGridPumpingWellsMapping.Rows[SCREENDIAMETER].Cells[COLMATCH].Text, true);
                    m_colNumPWells_BHDiam = GetColumnNumber(ultraGridPumpingWellsPreview, ultraGridPumpingWellsMapping.Rows[BOREHOLEDIAMETER].Cells[COLMATCH].Text, true);
                    m_colNumPWells_Elev = GetColumnNumber(ultraGridPumpingWellsPreview, ultraGridPumpingWellsMapping.Rows[ELEVATION].Cells[COLMATCH].Text, true);

                    m_colNumPRate_Name = GetColumnNumber(ultraGridPumpingRatePreview, ultraGridPumpingRateMapping.Rows[NAME].Cells[COLMATCH].Text, false);
                    m_colNumPRate_Rate = GetColumnNumber(ultraGridPumpingRatePreview, ultraGridPumpingRateMapping.Rows[PUMP].Cells[COLMATCH].Text, false);
                    m_colNumPRate_StartTime = GetColumnNumber(ultraGridPumpingRatePreview, ultraGridPumpingRateMapping.Rows[STARTTIME].Cells[COLMATCH].Text, false);
                    m_colNumPRate_EndTime = GetColumnNumber(ultraGridPumpingRatePreview, ultraGridPumpingRateMapping.Rows[ENDTIME].Cells[COLMATCH].Text, false);

                    m_colNumObsWells_Name = GetColumnNumber(ultraGridObservationWellsPreview, ultraGridObservationWellsMapping.Rows[NAME].Cells[COLMATCH].Text, false);
                    m_colNumObsWells_XCoord = GetColumnNumber(ultraGridObservationWellsPreview, ultraGridObservationWellsMapping.Rows[XCOORD].Cells[COLMATCH].Text, false);
                    m_colNumObsWells_YCoord = GetColumnNumber(ultraGridObservationWellsPreview, ultraGridObservationWellsMapping.Rows[YCOORD].Cells[COLMATCH].Text, false);
                    m_colNumObsWells_ObsTime = GetColumnNumber(ultraGridObservationWellsPreview, ultraGridObservationWellsMapping.Rows[OBSERVATIONTIME].Cells[COLMATCH].Text, false);
                    m_colNumObsWells_Depth = GetColumnNumber(ultraGridObservationWellsPreview, ultraGridObservationWellsMapping.Rows[DEPTH].Cells[COLMATCH].Text, false);

                    // Compute the earliest start time
                    DateTime earliest = GetEarliestStartTime(ultraGridPumpingRatePreview, m_colNumPRate_StartTime);
                    DateTime start = GetEarliestStartTime(ultraGridObservationWellsPreview, m_colNumObsWells_ObsTime);
                    
                    if (start < earliest)
                    {
                        earliest = start;
                    }

                    // Set the grids sorted!!
                    // This reduces the total count dramatically
                    ultraGridPumpingWellsPreview.DisplayLayout.Bands[0].Columns[m_colNumPWells_Name].SortIndicator = SortIndicator.Ascending;
                    ultraGridPumpingRatePreview.DisplayLayout.Bands[0].Columns[m_colNumPRate_Name].SortIndicator = SortIndicator.Ascending;
                    ultraGridPumpingRatePreview.DisplayLayout.Bands[0].Columns[m_colNumPRate_StartTime].SortIndicator = SortIndicator.Ascending;
                    ultraGridObservationWellsPreview.DisplayLayout.Bands[0].Columns[m_colNumObsWells_Name].SortIndicator = SortIndicator.Ascending;
                    ultraGridObservationWellsPreview.DisplayLayout.Bands[0].Columns[m_colNumObsWells_ObsTime].SortIndicator = SortIndicator.Ascending;

                    _presenter.Analyze(earliest);

                    // Setting DialogResult closes the modal form with OK after the presenter has
                    // finished.
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor covers opening the help topic and is restored in finally even if
                // that throws.
                Cursor = Cursors.WaitCursor;
                // This should not change much over time, though it might. Even if this gets renamed to something like
                // "AquiferTestModule" it is not evil that is still called "AquiferTest" because that's specific enough
                // to identify what the help topic refers to.
                CoreServices.Help.ShowHelpTopic(this, "aquifertest.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void BrowseForQueryPumpingWells_Click(object sender, EventArgs e)
        {
            try
            {
                // Each browse button handler only adds error reporting around its Browse method,
                // so a failure in the picker or query run is shown instead of escaping.
                BrowseForPumpingWellsQuery();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void BrowseForQueryPumpingRate_Click(object sender, EventArgs e)
        {
            try
            {
                BrowseForPumpingRatesQuery();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void BrowseForQueryObservationWells_Click(object sender, EventArgs e)
        {
            try
            {
                BrowseForObservationWellsQuery();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region //-------------------- Helper methods

        /// <summary>
        /// Builds a drop-down list whose items use the column name as both value and text; an empty
        /// list returns null so callers can tell that no candidate exists.
        /// </summary>
        private ValueList GenerateValueList(List<string> colNamesList)
        {
            if (colNamesList.Count == 0)
                return null;

            ValueList valueList = new ValueList();

            foreach (string colName in colNamesList)
            {
                valueList.ValueListItems.Add(colName, colName);
            }

            return valueList;
        }

        /// <summary>
        /// Switches to the given tab, focuses the combo box and opens its list.
        /// </summary>
        private void Focus(int tabPageIndex, ComboBox combo)
        {
            tabControl.SelectedTab = tabControl.TabPages[tabPageIndex];
            combo.Select();
            combo.DroppedDown = true;
        }

        // Focusing occurs when
        // 1) Not all mappings are available
        // 2) The first mapping needs to fire (Browse for query)
        private void Focus(int tabPageIndex, UltraGrid mappingGrid, int rowIndex)
        {
            // The tab always switches; the cell is opened only if it is not ActivateOnly, the
            // state UpdateGrids sets when no candidate column exists.
            tabControl.SelectedTab = tabControl.TabPages[tabPageIndex];

            if (mappingGrid.Rows[rowIndex].Cells[COLMATCH].Activation != Activation.ActivateOnly)
            {
                mappingGrid.Rows[rowIndex].Cells[COLMATCH].Activate();
                mappingGrid.Rows[rowIndex].Cells[COLMATCH].Selected = true;
                mappingGrid.Rows[rowIndex].Cells[COLMATCH].DroppedDown = true;
            }
        }

        /// <summary>
        /// Finds a preview column by exact, case-sensitive header caption and returns the first
        /// hit. If the captions are "RowID", "Well", "X" and the alias is "Well", the result is 1.
        /// An empty alias returns -1 when allowed and throws otherwise, and an alias with no
        /// matching header throws ArgumentException.
        /// </summary>
        private int GetColumnNumber(UltraGrid previewGrid, string columnNameAlias, bool allowNull = false)
        {
            if (allowNull && string.IsNullOrEmpty(columnNameAlias))
            {
                return -1;
            }

            if (string.IsNullOrEmpty(columnNameAlias))
            {
                throw new ArgumentNullException(columnNameAlias);
            }
            
            for (int c = 0; c < previewGrid.DisplayLayout.Bands[0].Columns.Count; c++)
            {
                if (previewGrid.DisplayLayout.Bands[0].Columns[c].Header.Caption.Equals(columnNameAlias))
                {
                    return c;
                }
            }

            throw new ArgumentException(Properties.Resources.ExceptionInvalidColumnName);
        }

        /// <summary>
        /// Sorts the column ascending for the scan so the first row that parses as a date is the
        /// earliest, then restores the caller's SortIndicator. With no rows the result stays
        /// DateTime.MaxValue; if rows exist but none parse, TryParse leaves DateTime.MinValue.
        /// </summary>
        private DateTime GetEarliestStartTime(UltraGrid grid, int colStartTime)
        {
            DateTime minDateTime = DateTime.MaxValue;
            SortIndicator sortType = grid.DisplayLayout.Bands[0].Columns[colStartTime].SortIndicator;

            grid.DisplayLayout.Bands[0].Columns[colStartTime].SortIndicator = SortIndicator.Ascending;

            for (int i = 0; i < grid.Rows.Count; i++)
            {
                if (DateTime.TryParse(grid.Rows[i].Cells[colStartTime].Value.ToString(), out minDateTime))
                {
                    break;
                }
            }

            grid.DisplayLayout.Bands[0].Columns[colStartTime].SortIndicator = sortType;
            return minDateTime;
        }

        /// <summary>
        /// Returns NaN for an unmapped column (-1) and for any value that fails double.Parse, which
        /// uses the current culture's number format.
        /// </summary>
        private double ParseDouble(UltraGrid previewGrid, int rowIndex, int colIndex)
        {
            if (colIndex < 0) return double.NaN;

            try
            {
                return double.Parse(previewGrid.Rows[rowIndex].Cells[colIndex].Value.ToString());
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Linear, case-sensitive search of the handled list; cost grows with the number of
        /// observation rows already claimed.
        /// </summary>
        private bool IsHandledWellNode(string wellName)
        {
            for (int i = 0; i < m_handledObservationWells.Count; i++)
            {
                if (wellName == m_handledObservationWells[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This method UPDATES everything!
        /// </summary>
        /// <returns>The new index of the query to be used.</returns>
        private int UpdateGrids(UltraGrid mappingGrid, UltraGrid previewGrid, int index = -1)
        {
            // With no usable query, clears the preview and locks every match cell. Otherwise it
            // runs the query into the preview grid with an added row ID column. It then gives each
            // mapping row the candidate list chosen by its label text and preselects a column
            // where the choice is clear. The index is returned unchanged, or -1 after a logged
            // error.
            try
            {
                int i = index;

                // A valid index whose query has no design is treated like no query, but that index
                // is still returned.
                if (i < 0 || m_allQueryDataList[i].Xml == null)
                {
                    previewGrid.DataSource = null;

                    for (int j = 0; j < mappingGrid.Rows.Count; j++)
                    {
                        UltraGridCell valueCell = mappingGrid.Rows[j].Cells[COLMATCH];

                        valueCell.ValueList = null;
                        valueCell.Value = "";
                        valueCell.Activation = Activation.ActivateOnly;
                    }
                    return i;
                }

                // Runs the query through the presenter each time a query is chosen, so the preview
                // reflects current data.
                DataTable queryResultTable = _presenter.ExecuteQuery(m_allQueryDataList[i].Query);

                previewGrid.DataSource = _presenter.AddRowIDColumn(queryResultTable);

                for (int j = 0; j < mappingGrid.Rows.Count; j++)
                {
                    UltraGridCell labelCell = mappingGrid.Rows[j].Cells[COLDATA];
                    UltraGridCell valueCell = mappingGrid.Rows[j].Cells[COLMATCH];

                    ValueList currentValueList;

                    // Name 
                    if (labelCell.Text.Contains(Properties.Resources.MappingGridRowName))
                    {
                        currentValueList = m_allValueLists[i * 5 + 0];
                    }
                    // X or Y Coordinate
                    else if (labelCell.Text.Contains(Properties.Resources.MappingGridRowXCoordinate)
                        || labelCell.Text.Contains(Properties.Resources.MappingGridRowYCoordinate))
                    {
                        currentValueList = m_allValueLists[i * 5 + 1];
                    }
                    // Start time, End time or Observation time
                    else if (labelCell.Text.Contains(Properties.Resources.MappingGridRowStartTime)
                        || labelCell.Text.Contains(Properties.Resources.MappingGridRowEndTime)
                        || labelCell.Text.Contains(Properties.Resources.MappingGridRowObservationTime))
                    {
                        currentValueList = m_allValueLists[i * 5 + 2];
                    }
                    // Pumping Rate
                    else if (labelCell.Text.Contains(Properties.Resources.MappingGridRowPumpingRate))
                    {
                        currentValueList = m_allValueLists[i * 5 + 3];
                    }
                    // Screen, borehole diam, elevation or depth
                    else
                    {
                        currentValueList = m_allValueLists[i * 5 + 4];
                    }

                    valueCell.ValueList = currentValueList;

                    // Without candidates the cell is blanked and only activatable. On the pumping
                    // wells grid, rows 3 and up (screen diameter, borehole diameter, elevation)
                    // are also disabled and greyed, since the user cannot map them anyway.
                    if (currentValueList == null || valueCell.ValueList.ItemCount < 1)
                    {
                        valueCell.Value = "";
                        valueCell.Activation = Activation.ActivateOnly;

                        if(mappingGrid == ultraGridPumpingWellsMapping && j >= 3)
                        {
                            valueCell.Activation = Activation.Disabled;
                            valueCell.Appearance.BackColor = SystemColors.ButtonFace;
                        }

                        // With a null list there is nothing to preselect, so the rest of this row
                        // is skipped.
                        if (currentValueList == null) continue;
                    }
                    else
                    {
                        valueCell.Activation = Activation.AllowEdit;
                        
                        // Restores the normal background when a later query gives an optional
                        // pumping well row candidates again.
                        if (mappingGrid == ultraGridPumpingWellsMapping && j >= 3)
                        {
                            valueCell.Appearance.BackColor = SystemColors.Window;
                        }
                    }
                    
                    // Don not touch this to reduce lines, this is really confusing code.
                    if (valueCell.ValueList.ItemCount == 1)
                    {
                        valueCell.Value = currentValueList.ValueListItems[0].DisplayText;
                    }
                    else if (labelCell.Text.Contains(Properties.Resources.MappingGridRowXCoordinate))
                    {
                        for (int k = 0; k < currentValueList.ValueListItems.Count; k++)
                        {
                            if (currentValueList.ValueListItems[k].DisplayText.Equals("X", StringComparison.CurrentCultureIgnoreCase))
                            {
                                valueCell.Value = currentValueList.ValueListItems[k].DisplayText;
                            }
                        }
                    }
                    else if (labelCell.Text.Contains(Properties.Resources.MappingGridRowYCoordinate))
                    {
                        for (int k = 0; k < currentValueList.ValueListItems.Count; k++)
                        {
                            if (currentValueList.ValueListItems[k].DisplayText.Equals("Y", StringComparison.CurrentCultureIgnoreCase))
                            {
                                valueCell.Value = currentValueList.ValueListItems[k].DisplayText;
                            }
                        }
                    }
                    else
                    {
                        valueCell.Value = "";
                    }
                }

                return i;
            }
            catch (Exception ex)
            {
                // Errors are logged and shown here, so callers only see the -1.
                Messaging.LogAndShowErrorMessage(ex);
                return -1;
            }
        }

        /// <summary>
        /// A cancelled picker stores -1, so Analyze will ask for this query again.
        /// </summary>
        private void BrowseForPumpingWellsQuery()
        {
            m_queryIndexPumpingWells = BrowseForQuery(ultraGridPumpingWellsMapping, ultraGridPumpingWellsPreview,
                m_validPumpingWellsQueryNames, Properties.Resources.PumpingWellsQueryPrompt);
        }

        private void BrowseForPumpingRatesQuery()
        {
            m_queryIndexPumpingRate = BrowseForQuery(ultraGridPumpingRateMapping, ultraGridPumpingRatePreview,
                m_validPumpingRateQueryNames, Properties.Resources.PumpingRatesQueryPrompt);
        }

        private void BrowseForObservationWellsQuery()
        {
            m_queryIndexObservationWells = BrowseForQuery(ultraGridObservationWellsMapping, ultraGridObservationWellsPreview,
                m_validObservationWellsQueryNames, Properties.Resources.ObservationWellsQueryPrompt);
        }

        /// <summary>
        /// Shows the picker limited to the valid query names and maps the chosen record back to its
        /// global index by name, taking the first match. UpdateGrids then refreshes the mapping and
        /// preview grids, and the index is returned. Cancel returns -1 without touching the grids,
        /// while a name with no cached match calls UpdateGrids with -1, which clears them.
        /// </summary>
        private int BrowseForQuery(UltraGrid mappingGrid, UltraGrid previewGrid, List<string> validNodeNames, string queryPrompt)
        {
            IQueryRecord query = null;

            using (QueryPickerForm dlg = new QueryPickerForm(true, validNodeNames))
            {
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.Text = queryPrompt;
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return -1;
                }

                // The record is read before the using block disposes the dialog.
                query = dlg.Query.QueryRecord as IQueryRecord;
            }

            if (query != null)
            {
                // Find the global query index
                int globalIndex = -1;

                for (int i = 0; i < m_allQueryDataList.Count; i++)
                {
                    if (m_allQueryDataList[i].Name == query.Name)
                    {
                        globalIndex = m_allQueryDataList[i].Index;
                        break;
                    }
                }

                UpdateGrids(mappingGrid, previewGrid, globalIndex);
                return globalIndex;
            }

            return -1;
        }

        #endregion

        #region //-------------------- Designer Generated Code

        /// <summary>
        /// Disposes the presenter along with any designer components when the form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out four tabs. The settings tab holds the project text boxes and unit combos, and
        /// each of the three query tabs has a browse button, a mapping grid and a preview grid. All
        /// three mapping grids share the Enter and KeyDown handlers. Analyze is the form's
        /// AcceptButton and Cancel its CancelButton, which closes the form with
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PumpingTestView));
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAnalyze = new System.Windows.Forms.Button();
            this.tabPageObservationWells = new System.Windows.Forms.TabPage();
            this.groupBoxDataPreview3 = new System.Windows.Forms.GroupBox();
            this.ultraGridObservationWellsPreview = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.groupBoxFieldMapping3 = new System.Windows.Forms.GroupBox();
            this.ultraGridObservationWellsMapping = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.groupBoxDataSource3 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.buttonBrowseForQueryObservationWells = new System.Windows.Forms.Button();
            this.tabPagePumpingRate = new System.Windows.Forms.TabPage();
            this.groupBoxDataPreview2 = new System.Windows.Forms.GroupBox();
            this.ultraGridPumpingRatePreview = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.groupBoxFieldMapping2 = new System.Windows.Forms.GroupBox();
            this.ultraGridPumpingRateMapping = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.groupBoxDataSource2 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.buttonBrowseForQueryPumpingRate = new System.Windows.Forms.Button();
            this.tabPagePumpingWells = new System.Windows.Forms.TabPage();
            this.groupBoxDataPreview1 = new System.Windows.Forms.GroupBox();
            this.ultraGridPumpingWellsPreview = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.groupBoxFieldMapping1 = new System.Windows.Forms.GroupBox();
            this.ultraGridPumpingWellsMapping = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.groupBoxDataSource1 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.buttonBrowseForQueryPumpingWells = new System.Windows.Forms.Button();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.groupBoxProject = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxProjectLocation = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxProjectNumber = new System.Windows.Forms.TextBox();
            this.textBoxProjectName = new System.Windows.Forms.TextBox();
            this.textBoxProjectClient = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBoxUnits = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxPressure = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxTransmissivity = new System.Windows.Forms.ComboBox();
            this.comboBoxDischarge = new System.Windows.Forms.ComboBox();
            this.comboBoxDimensions = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxSiteMap = new System.Windows.Forms.ComboBox();
            this.comboBoxTime = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.panelButtons.SuspendLayout();
            this.tabPageObservationWells.SuspendLayout();
            this.groupBoxDataPreview3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridObservationWellsPreview)).BeginInit();
            this.groupBoxFieldMapping3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridObservationWellsMapping)).BeginInit();
            this.groupBoxDataSource3.SuspendLayout();
            this.tabPagePumpingRate.SuspendLayout();
            this.groupBoxDataPreview2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPumpingRatePreview)).BeginInit();
            this.groupBoxFieldMapping2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPumpingRateMapping)).BeginInit();
            this.groupBoxDataSource2.SuspendLayout();
            this.tabPagePumpingWells.SuspendLayout();
            this.groupBoxDataPreview1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPumpingWellsPreview)).BeginInit();
            this.groupBoxFieldMapping1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPumpingWellsMapping)).BeginInit();
            this.groupBoxDataSource1.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.groupBoxProject.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBoxUnits.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.label11);
            this.panelButtons.Controls.Add(this.buttonHelp);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonAnalyze);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonAnalyze
            // 
            resources.ApplyResources(this.buttonAnalyze, "buttonAnalyze");
            this.buttonAnalyze.Name = "buttonAnalyze";
            this.buttonAnalyze.UseVisualStyleBackColor = true;
            this.buttonAnalyze.Click += new System.EventHandler(this.ButtonAnalyze_Click);
            // 
            // tabPageObservationWells
            // 
            this.tabPageObservationWells.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageObservationWells.Controls.Add(this.groupBoxDataPreview3);
            this.tabPageObservationWells.Controls.Add(this.groupBoxFieldMapping3);
            this.tabPageObservationWells.Controls.Add(this.groupBoxDataSource3);
            resources.ApplyResources(this.tabPageObservationWells, "tabPageObservationWells");
            this.tabPageObservationWells.Name = "tabPageObservationWells";
            // 
            // groupBoxDataPreview3
            // 
            this.groupBoxDataPreview3.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxDataPreview3.Controls.Add(this.ultraGridObservationWellsPreview);
            resources.ApplyResources(this.groupBoxDataPreview3, "groupBoxDataPreview3");
            this.groupBoxDataPreview3.Name = "groupBoxDataPreview3";
            this.groupBoxDataPreview3.TabStop = false;
            // 
            // ultraGridObservationWellsPreview
            // 
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance11.FontData, "appearance11.FontData");
            resources.ApplyResources(appearance11, "appearance11");
            appearance11.ForceApplyResources = "FontData|";
            this.ultraGridObservationWellsPreview.DisplayLayout.Appearance = appearance11;
            appearance16.BorderColor = System.Drawing.Color.Silver;
            appearance16.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            this.ultraGridObservationWellsPreview.DisplayLayout.Override.CellAppearance = appearance16;
            this.ultraGridObservationWellsPreview.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.ultraGridObservationWellsPreview.DisplayLayout.Override.CellPadding = 0;
            resources.ApplyResources(appearance18, "appearance18");
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            appearance18.ForceApplyResources = "|FontData";
            this.ultraGridObservationWellsPreview.DisplayLayout.Override.HeaderAppearance = appearance18;
            appearance20.BackColor = System.Drawing.SystemColors.Window;
            appearance20.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance20.FontData, "appearance20.FontData");
            resources.ApplyResources(appearance20, "appearance20");
            appearance20.ForceApplyResources = "FontData|";
            this.ultraGridObservationWellsPreview.DisplayLayout.Override.RowAppearance = appearance20;
            this.ultraGridObservationWellsPreview.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.ultraGridObservationWellsPreview.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            resources.ApplyResources(this.ultraGridObservationWellsPreview, "ultraGridObservationWellsPreview");
            this.ultraGridObservationWellsPreview.Name = "ultraGridObservationWellsPreview";
            this.ultraGridObservationWellsPreview.TabStop = false;
            // 
            // groupBoxFieldMapping3
            // 
            this.groupBoxFieldMapping3.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxFieldMapping3.Controls.Add(this.ultraGridObservationWellsMapping);
            resources.ApplyResources(this.groupBoxFieldMapping3, "groupBoxFieldMapping3");
            this.groupBoxFieldMapping3.Name = "groupBoxFieldMapping3";
            this.groupBoxFieldMapping3.TabStop = false;
            // 
            // ultraGridObservationWellsMapping
            // 
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
            resources.ApplyResources(appearance19, "appearance19");
            appearance19.ForceApplyResources = "FontData|";
            this.ultraGridObservationWellsMapping.DisplayLayout.Appearance = appearance19;
            this.ultraGridObservationWellsMapping.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance4.BackColorDisabled = System.Drawing.Color.IndianRed;
            appearance4.BorderColor = System.Drawing.Color.Silver;
            appearance4.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            this.ultraGridObservationWellsMapping.DisplayLayout.Override.CellAppearance = appearance4;
            this.ultraGridObservationWellsMapping.DisplayLayout.Override.CellPadding = 0;
            resources.ApplyResources(appearance6, "appearance6");
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            appearance6.ForceApplyResources = "|FontData";
            this.ultraGridObservationWellsMapping.DisplayLayout.Override.HeaderAppearance = appearance6;
            appearance7.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "FontData|";
            this.ultraGridObservationWellsMapping.DisplayLayout.Override.RowAppearance = appearance7;
            this.ultraGridObservationWellsMapping.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGridObservationWellsMapping.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ultraGridObservationWellsMapping.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridObservationWellsMapping.DisplayLayout.Override.SelectTypeGroupByRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridObservationWellsMapping.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridObservationWellsMapping.DisplayLayout.RowSelectorImages.ActiveAndDataChangedImage = ((System.Drawing.Image)(resources.GetObject("ultraGridObservationWellsMapping.DisplayLayout.RowSelectorImages.ActiveAndDataChangedImage")));
            this.ultraGridObservationWellsMapping.DisplayLayout.RowSelectorImages.DataChangedImage = ((System.Drawing.Image)(resources.GetObject("ultraGridObservationWellsMapping.DisplayLayout.RowSelectorImages.DataChangedImage")));
            this.ultraGridObservationWellsMapping.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridObservationWellsMapping.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            resources.ApplyResources(this.ultraGridObservationWellsMapping, "ultraGridObservationWellsMapping");
            this.ultraGridObservationWellsMapping.Name = "ultraGridObservationWellsMapping";
            this.ultraGridObservationWellsMapping.Enter += new System.EventHandler(this.UltraGridMappingGrid_Enter);
            this.ultraGridObservationWellsMapping.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UltraGridMappingGrid_KeyDown);
            // 
            // groupBoxDataSource3
            // 
            this.groupBoxDataSource3.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxDataSource3.Controls.Add(this.label14);
            this.groupBoxDataSource3.Controls.Add(this.buttonBrowseForQueryObservationWells);
            resources.ApplyResources(this.groupBoxDataSource3, "groupBoxDataSource3");
            this.groupBoxDataSource3.Name = "groupBoxDataSource3";
            this.groupBoxDataSource3.TabStop = false;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // buttonBrowseForQueryObservationWells
            // 
            resources.ApplyResources(this.buttonBrowseForQueryObservationWells, "buttonBrowseForQueryObservationWells");
            this.buttonBrowseForQueryObservationWells.Name = "buttonBrowseForQueryObservationWells";
            this.buttonBrowseForQueryObservationWells.UseVisualStyleBackColor = true;
            this.buttonBrowseForQueryObservationWells.Click += new System.EventHandler(this.BrowseForQueryObservationWells_Click);
            // 
            // tabPagePumpingRate
            // 
            this.tabPagePumpingRate.BackColor = System.Drawing.SystemColors.Control;
            this.tabPagePumpingRate.Controls.Add(this.groupBoxDataPreview2);
            this.tabPagePumpingRate.Controls.Add(this.groupBoxFieldMapping2);
            this.tabPagePumpingRate.Controls.Add(this.groupBoxDataSource2);
            resources.ApplyResources(this.tabPagePumpingRate, "tabPagePumpingRate");
            this.tabPagePumpingRate.Name = "tabPagePumpingRate";
            // 
            // groupBoxDataPreview2
            // 
            this.groupBoxDataPreview2.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxDataPreview2.Controls.Add(this.ultraGridPumpingRatePreview);
            resources.ApplyResources(this.groupBoxDataPreview2, "groupBoxDataPreview2");
            this.groupBoxDataPreview2.Name = "groupBoxDataPreview2";
            this.groupBoxDataPreview2.TabStop = false;
            // 
            // ultraGridPumpingRatePreview
            // 
            appearance21.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            resources.ApplyResources(appearance21, "appearance21");
            appearance21.ForceApplyResources = "FontData|";
            this.ultraGridPumpingRatePreview.DisplayLayout.Appearance = appearance21;
            appearance23.BorderColor = System.Drawing.Color.Silver;
            appearance23.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance23.FontData, "appearance23.FontData");
            resources.ApplyResources(appearance23, "appearance23");
            appearance23.ForceApplyResources = "FontData|";
            this.ultraGridPumpingRatePreview.DisplayLayout.Override.CellAppearance = appearance23;
            this.ultraGridPumpingRatePreview.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.ultraGridPumpingRatePreview.DisplayLayout.Override.CellPadding = 0;
            resources.ApplyResources(appearance24, "appearance24");
            resources.ApplyResources(appearance24.FontData, "appearance24.FontData");
            appearance24.ForceApplyResources = "|FontData";
            this.ultraGridPumpingRatePreview.DisplayLayout.Override.HeaderAppearance = appearance24;
            appearance25.BackColor = System.Drawing.SystemColors.Window;
            appearance25.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance25.FontData, "appearance25.FontData");
            resources.ApplyResources(appearance25, "appearance25");
            appearance25.ForceApplyResources = "FontData|";
            this.ultraGridPumpingRatePreview.DisplayLayout.Override.RowAppearance = appearance25;
            this.ultraGridPumpingRatePreview.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.ultraGridPumpingRatePreview.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            resources.ApplyResources(this.ultraGridPumpingRatePreview, "ultraGridPumpingRatePreview");
            this.ultraGridPumpingRatePreview.Name = "ultraGridPumpingRatePreview";
            this.ultraGridPumpingRatePreview.TabStop = false;
            // 
            // groupBoxFieldMapping2
            // 
            this.groupBoxFieldMapping2.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxFieldMapping2.Controls.Add(this.ultraGridPumpingRateMapping);
            resources.ApplyResources(this.groupBoxFieldMapping2, "groupBoxFieldMapping2");
            this.groupBoxFieldMapping2.Name = "groupBoxFieldMapping2";
            this.groupBoxFieldMapping2.TabStop = false;
            // 
            // ultraGridPumpingRateMapping
            // 
            appearance26.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance26.FontData, "appearance26.FontData");
            resources.ApplyResources(appearance26, "appearance26");
            appearance26.ForceApplyResources = "FontData|";
            this.ultraGridPumpingRateMapping.DisplayLayout.Appearance = appearance26;
            this.ultraGridPumpingRateMapping.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance28.BackColorDisabled = System.Drawing.Color.IndianRed;
            appearance28.BorderColor = System.Drawing.Color.Silver;
            appearance28.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance28.FontData, "appearance28.FontData");
            resources.ApplyResources(appearance28, "appearance28");
            appearance28.ForceApplyResources = "FontData|";
            this.ultraGridPumpingRateMapping.DisplayLayout.Override.CellAppearance = appearance28;
            this.ultraGridPumpingRateMapping.DisplayLayout.Override.CellPadding = 0;
            resources.ApplyResources(appearance29, "appearance29");
            resources.ApplyResources(appearance29.FontData, "appearance29.FontData");
            appearance29.ForceApplyResources = "|FontData";
            this.ultraGridPumpingRateMapping.DisplayLayout.Override.HeaderAppearance = appearance29;
            appearance30.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance30.FontData, "appearance30.FontData");
            resources.ApplyResources(appearance30, "appearance30");
            appearance30.ForceApplyResources = "FontData|";
            this.ultraGridPumpingRateMapping.DisplayLayout.Override.RowAppearance = appearance30;
            this.ultraGridPumpingRateMapping.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGridPumpingRateMapping.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ultraGridPumpingRateMapping.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridPumpingRateMapping.DisplayLayout.Override.SelectTypeGroupByRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridPumpingRateMapping.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridPumpingRateMapping.DisplayLayout.RowSelectorImages.ActiveAndDataChangedImage = ((System.Drawing.Image)(resources.GetObject("ultraGridPumpingRateMapping.DisplayLayout.RowSelectorImages.ActiveAndDataChangedImage")));
            this.ultraGridPumpingRateMapping.DisplayLayout.RowSelectorImages.DataChangedImage = ((System.Drawing.Image)(resources.GetObject("ultraGridPumpingRateMapping.DisplayLayout.RowSelectorImages.DataChangedImage")));
            this.ultraGridPumpingRateMapping.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridPumpingRateMapping.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            resources.ApplyResources(this.ultraGridPumpingRateMapping, "ultraGridPumpingRateMapping");
            this.ultraGridPumpingRateMapping.Name = "ultraGridPumpingRateMapping";
            this.ultraGridPumpingRateMapping.Enter += new System.EventHandler(this.UltraGridMappingGrid_Enter);
            this.ultraGridPumpingRateMapping.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UltraGridMappingGrid_KeyDown);
            // 
            // groupBoxDataSource2
            // 
            this.groupBoxDataSource2.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxDataSource2.Controls.Add(this.label13);
            this.groupBoxDataSource2.Controls.Add(this.buttonBrowseForQueryPumpingRate);
            resources.ApplyResources(this.groupBoxDataSource2, "groupBoxDataSource2");
            this.groupBoxDataSource2.Name = "groupBoxDataSource2";
            this.groupBoxDataSource2.TabStop = false;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // buttonBrowseForQueryPumpingRate
            // 
            resources.ApplyResources(this.buttonBrowseForQueryPumpingRate, "buttonBrowseForQueryPumpingRate");
            this.buttonBrowseForQueryPumpingRate.Name = "buttonBrowseForQueryPumpingRate";
            this.buttonBrowseForQueryPumpingRate.UseVisualStyleBackColor = true;
            this.buttonBrowseForQueryPumpingRate.Click += new System.EventHandler(this.BrowseForQueryPumpingRate_Click);
            // 
            // tabPagePumpingWells
            // 
            this.tabPagePumpingWells.BackColor = System.Drawing.SystemColors.Control;
            this.tabPagePumpingWells.Controls.Add(this.groupBoxDataPreview1);
            this.tabPagePumpingWells.Controls.Add(this.groupBoxFieldMapping1);
            this.tabPagePumpingWells.Controls.Add(this.groupBoxDataSource1);
            resources.ApplyResources(this.tabPagePumpingWells, "tabPagePumpingWells");
            this.tabPagePumpingWells.Name = "tabPagePumpingWells";
            // 
            // groupBoxDataPreview1
            // 
            this.groupBoxDataPreview1.Controls.Add(this.ultraGridPumpingWellsPreview);
            resources.ApplyResources(this.groupBoxDataPreview1, "groupBoxDataPreview1");
            this.groupBoxDataPreview1.Name = "groupBoxDataPreview1";
            this.groupBoxDataPreview1.TabStop = false;
            // 
            // ultraGridPumpingWellsPreview
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.ultraGridPumpingWellsPreview.DisplayLayout.Appearance = appearance1;
            appearance5.BorderColor = System.Drawing.Color.Silver;
            appearance5.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.ultraGridPumpingWellsPreview.DisplayLayout.Override.CellAppearance = appearance5;
            this.ultraGridPumpingWellsPreview.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.ultraGridPumpingWellsPreview.DisplayLayout.Override.CellPadding = 0;
            resources.ApplyResources(appearance8, "appearance8");
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            appearance8.ForceApplyResources = "|FontData";
            this.ultraGridPumpingWellsPreview.DisplayLayout.Override.HeaderAppearance = appearance8;
            appearance9.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance9.FontData, "appearance9.FontData");
            resources.ApplyResources(appearance9, "appearance9");
            appearance9.ForceApplyResources = "FontData|";
            this.ultraGridPumpingWellsPreview.DisplayLayout.Override.RowAppearance = appearance9;
            this.ultraGridPumpingWellsPreview.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.ultraGridPumpingWellsPreview.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            resources.ApplyResources(this.ultraGridPumpingWellsPreview, "ultraGridPumpingWellsPreview");
            this.ultraGridPumpingWellsPreview.Name = "ultraGridPumpingWellsPreview";
            this.ultraGridPumpingWellsPreview.TabStop = false;
            // 
            // groupBoxFieldMapping1
            // 
            this.groupBoxFieldMapping1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxFieldMapping1.Controls.Add(this.ultraGridPumpingWellsMapping);
            resources.ApplyResources(this.groupBoxFieldMapping1, "groupBoxFieldMapping1");
            this.groupBoxFieldMapping1.Name = "groupBoxFieldMapping1";
            this.groupBoxFieldMapping1.TabStop = false;
            // 
            // ultraGridPumpingWellsMapping
            // 
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "FontData|";
            this.ultraGridPumpingWellsMapping.DisplayLayout.Appearance = appearance17;
            this.ultraGridPumpingWellsMapping.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance12.BackColorDisabled = System.Drawing.Color.IndianRed;
            appearance12.BorderColor = System.Drawing.Color.Silver;
            appearance12.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "FontData|";
            this.ultraGridPumpingWellsMapping.DisplayLayout.Override.CellAppearance = appearance12;
            this.ultraGridPumpingWellsMapping.DisplayLayout.Override.CellPadding = 0;
            appearance14.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance14, "appearance14");
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            appearance14.ForceApplyResources = "FontData|";
            this.ultraGridPumpingWellsMapping.DisplayLayout.Override.HeaderAppearance = appearance14;
            appearance15.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            this.ultraGridPumpingWellsMapping.DisplayLayout.Override.RowAppearance = appearance15;
            this.ultraGridPumpingWellsMapping.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGridPumpingWellsMapping.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ultraGridPumpingWellsMapping.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridPumpingWellsMapping.DisplayLayout.Override.SelectTypeGroupByRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridPumpingWellsMapping.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGridPumpingWellsMapping.DisplayLayout.RowSelectorImages.ActiveAndDataChangedImage = ((System.Drawing.Image)(resources.GetObject("ultraGridPumpingWellsMapping.DisplayLayout.RowSelectorImages.ActiveAndDataChangedImage")));
            this.ultraGridPumpingWellsMapping.DisplayLayout.RowSelectorImages.DataChangedImage = ((System.Drawing.Image)(resources.GetObject("ultraGridPumpingWellsMapping.DisplayLayout.RowSelectorImages.DataChangedImage")));
            this.ultraGridPumpingWellsMapping.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridPumpingWellsMapping.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            resources.ApplyResources(this.ultraGridPumpingWellsMapping, "ultraGridPumpingWellsMapping");
            this.ultraGridPumpingWellsMapping.Name = "ultraGridPumpingWellsMapping";
            this.ultraGridPumpingWellsMapping.Enter += new System.EventHandler(this.UltraGridMappingGrid_Enter);
            this.ultraGridPumpingWellsMapping.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UltraGridMappingGrid_KeyDown);
            // 
            // groupBoxDataSource1
            // 
            this.groupBoxDataSource1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxDataSource1.Controls.Add(this.label12);
            this.groupBoxDataSource1.Controls.Add(this.buttonBrowseForQueryPumpingWells);
            resources.ApplyResources(this.groupBoxDataSource1, "groupBoxDataSource1");
            this.groupBoxDataSource1.Name = "groupBoxDataSource1";
            this.groupBoxDataSource1.TabStop = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // buttonBrowseForQueryPumpingWells
            // 
            resources.ApplyResources(this.buttonBrowseForQueryPumpingWells, "buttonBrowseForQueryPumpingWells");
            this.buttonBrowseForQueryPumpingWells.Name = "buttonBrowseForQueryPumpingWells";
            this.buttonBrowseForQueryPumpingWells.UseVisualStyleBackColor = true;
            this.buttonBrowseForQueryPumpingWells.Click += new System.EventHandler(this.BrowseForQueryPumpingWells_Click);
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageSettings.Controls.Add(this.groupBoxProject);
            this.tabPageSettings.Controls.Add(this.groupBoxUnits);
            resources.ApplyResources(this.tabPageSettings, "tabPageSettings");
            this.tabPageSettings.Name = "tabPageSettings";
            // 
            // groupBoxProject
            // 
            this.groupBoxProject.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxProject.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.groupBoxProject, "groupBoxProject");
            this.groupBoxProject.Name = "groupBoxProject";
            this.groupBoxProject.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.textBoxProjectLocation, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.label7, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label10, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.textBoxProjectNumber, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.textBoxProjectName, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.textBoxProjectClient, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.label8, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.label9, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // textBoxProjectLocation
            // 
            resources.ApplyResources(this.textBoxProjectLocation, "textBoxProjectLocation");
            this.textBoxProjectLocation.Name = "textBoxProjectLocation";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBoxProjectNumber
            // 
            resources.ApplyResources(this.textBoxProjectNumber, "textBoxProjectNumber");
            this.textBoxProjectNumber.Name = "textBoxProjectNumber";
            // 
            // textBoxProjectName
            // 
            resources.ApplyResources(this.textBoxProjectName, "textBoxProjectName");
            this.textBoxProjectName.Name = "textBoxProjectName";
            // 
            // textBoxProjectClient
            // 
            resources.ApplyResources(this.textBoxProjectClient, "textBoxProjectClient");
            this.textBoxProjectClient.Name = "textBoxProjectClient";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // groupBoxUnits
            // 
            this.groupBoxUnits.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxUnits.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.groupBoxUnits, "groupBoxUnits");
            this.groupBoxUnits.Name = "groupBoxUnits";
            this.groupBoxUnits.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.comboBoxPressure, 4, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label6, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxTransmissivity, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxDischarge, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxDimensions, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label4, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSiteMap, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxTime, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label5, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // comboBoxPressure
            // 
            resources.ApplyResources(this.comboBoxPressure, "comboBoxPressure");
            this.comboBoxPressure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPressure.FormattingEnabled = true;
            this.comboBoxPressure.Items.AddRange(new object[] {
            resources.GetString("comboBoxPressure.Items"),
            resources.GetString("comboBoxPressure.Items1"),
            resources.GetString("comboBoxPressure.Items2"),
            resources.GetString("comboBoxPressure.Items3"),
            resources.GetString("comboBoxPressure.Items4"),
            resources.GetString("comboBoxPressure.Items5")});
            this.comboBoxPressure.Name = "comboBoxPressure";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // comboBoxTransmissivity
            // 
            resources.ApplyResources(this.comboBoxTransmissivity, "comboBoxTransmissivity");
            this.comboBoxTransmissivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTransmissivity.FormattingEnabled = true;
            this.comboBoxTransmissivity.Items.AddRange(new object[] {
            resources.GetString("comboBoxTransmissivity.Items"),
            resources.GetString("comboBoxTransmissivity.Items1"),
            resources.GetString("comboBoxTransmissivity.Items2"),
            resources.GetString("comboBoxTransmissivity.Items3"),
            resources.GetString("comboBoxTransmissivity.Items4"),
            resources.GetString("comboBoxTransmissivity.Items5"),
            resources.GetString("comboBoxTransmissivity.Items6"),
            resources.GetString("comboBoxTransmissivity.Items7"),
            resources.GetString("comboBoxTransmissivity.Items8"),
            resources.GetString("comboBoxTransmissivity.Items9")});
            this.comboBoxTransmissivity.Name = "comboBoxTransmissivity";
            // 
            // comboBoxDischarge
            // 
            resources.ApplyResources(this.comboBoxDischarge, "comboBoxDischarge");
            this.comboBoxDischarge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDischarge.FormattingEnabled = true;
            this.comboBoxDischarge.Name = "comboBoxDischarge";
            // 
            // comboBoxDimensions
            // 
            resources.ApplyResources(this.comboBoxDimensions, "comboBoxDimensions");
            this.comboBoxDimensions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDimensions.FormattingEnabled = true;
            this.comboBoxDimensions.Name = "comboBoxDimensions";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxSiteMap
            // 
            this.comboBoxSiteMap.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.comboBoxSiteMap, "comboBoxSiteMap");
            this.comboBoxSiteMap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSiteMap.FormattingEnabled = true;
            this.comboBoxSiteMap.Name = "comboBoxSiteMap";
            // 
            // comboBoxTime
            // 
            resources.ApplyResources(this.comboBoxTime, "comboBoxTime");
            this.comboBoxTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTime.FormattingEnabled = true;
            this.comboBoxTime.Name = "comboBoxTime";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageSettings);
            this.tabControl.Controls.Add(this.tabPagePumpingWells);
            this.tabControl.Controls.Add(this.tabPagePumpingRate);
            this.tabControl.Controls.Add(this.tabPageObservationWells);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // PumpingTestView
            // 
            this.AcceptButton = this.buttonAnalyze;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panelButtons);
            this.Name = "PumpingTestView";
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.tabPageObservationWells.ResumeLayout(false);
            this.groupBoxDataPreview3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridObservationWellsPreview)).EndInit();
            this.groupBoxFieldMapping3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridObservationWellsMapping)).EndInit();
            this.groupBoxDataSource3.ResumeLayout(false);
            this.groupBoxDataSource3.PerformLayout();
            this.tabPagePumpingRate.ResumeLayout(false);
            this.groupBoxDataPreview2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPumpingRatePreview)).EndInit();
            this.groupBoxFieldMapping2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPumpingRateMapping)).EndInit();
            this.groupBoxDataSource2.ResumeLayout(false);
            this.groupBoxDataSource2.PerformLayout();
            this.tabPagePumpingWells.ResumeLayout(false);
            this.groupBoxDataPreview1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPumpingWellsPreview)).EndInit();
            this.groupBoxFieldMapping1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPumpingWellsMapping)).EndInit();
            this.groupBoxDataSource1.ResumeLayout(false);
            this.groupBoxDataSource1.PerformLayout();
            this.tabPageSettings.ResumeLayout(false);
            this.groupBoxProject.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBoxUnits.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Disposed in Dispose when set; nothing in this class assigns it, so it stays null and the
        /// null check there skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panelButtons;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonAnalyze;
        private Label label11;
        private TabPage tabPageObservationWells;
        private TabPage tabPagePumpingRate;
        private GroupBox groupBoxDataPreview2;
        /// <summary>
        /// Preview grids show the chosen query's rows; after sorting in ButtonAnalyze_Click they
        /// are the data source that the GetNext methods read through the row cursors.
        /// </summary>
        private UltraGrid ultraGridPumpingRatePreview;
        private TabPage tabPagePumpingWells;
        private GroupBox groupBoxDataPreview1;
        private UltraGrid ultraGridPumpingWellsPreview;
        private TabPage tabPageSettings;
        private GroupBox groupBoxProject;
        private GroupBox groupBoxUnits;
        private TabControl tabControl;
        private GroupBox groupBoxDataPreview3;
        private UltraGrid ultraGridObservationWellsPreview;
        private GroupBox groupBoxFieldMapping3;
        private UltraGrid ultraGridObservationWellsMapping;
        private GroupBox groupBoxDataSource3;
        private Label label14;
        private Button buttonBrowseForQueryObservationWells;
        private GroupBox groupBoxFieldMapping2;
        private UltraGrid ultraGridPumpingRateMapping;
        private GroupBox groupBoxDataSource2;
        private Label label13;
        private Button buttonBrowseForQueryPumpingRate;
        private GroupBox groupBoxFieldMapping1;
        /// <summary>
        /// Mapping grids have a label column and a match column per required or optional field;
        /// their row order must match the row constants at the top of the class.
        /// </summary>
        private UltraGrid ultraGridPumpingWellsMapping;
        private GroupBox groupBoxDataSource1;
        private Label label12;
        private Button buttonBrowseForQueryPumpingWells;
        private TableLayoutPanel tableLayoutPanel2;
        private TextBox textBoxProjectLocation;
        private Label label7;
        private Label label10;
        private TextBox textBoxProjectNumber;
        private TextBox textBoxProjectName;
        private TextBox textBoxProjectClient;
        private Label label8;
        private Label label9;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Pressure and transmissivity items come from resources and are never bound to unit ids,
        /// so only their selected index is reported.
        /// </summary>
        private ComboBox comboBoxPressure;
        private Label label1;
        private Label label6;
        private ComboBox comboBoxTransmissivity;
        private ComboBox comboBoxDischarge;
        private ComboBox comboBoxDimensions;
        private Label label4;
        /// <summary>
        /// Site map, time, dimension and discharge combos are bound in InitializeControls, and
        /// their UnitID values are read back through the UnitId properties.
        /// </summary>
        private ComboBox comboBoxSiteMap;
        private ComboBox comboBoxTime;
        private Label label5;
        private Label label3;
        private Label label2;

        #endregion
    }
}
