/*
 * Applies column formatting, editors and dropdown lists to Infragistics UltraGrid band 0, driven
 * by the field metadata behind each column. There are two Format overloads. One matches DataTable
 * columns to a Table's fields. The other resolves column aliases through a query and formats a
 * smaller set of features. FormatColumn and FormatUnitColumn format one column at a time. The
 * static display-mapping dictionaries are filled through AddFieldDisplayMapping and read when
 * columns are formatted, so a mapping only affects grids formatted after it is registered. For
 * each column, earlier formats are cleared and then activation, visibility, default value and
 * header are set, followed by exactly one editor or dropdown chosen in priority order.
 */
using Infragistics;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Extensions;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;
using static GALMETRA.DataManagement.Core.Services.BaseServices;
using static GALMETRA.DataManagement.Core.Services.CoreServices;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Resources = GALMETRA.DataManagement.Core.Properties.Resources;

namespace GALMETRA.DataManagement.Core.WinForms
{
    /// <summary>
    /// Static, so the mappings, the per-grid key handlers and HyperlinkClicked are shared by every
    /// grid in the process.
    /// </summary>
    public static class UltraGridFormatter
    {
        #region Private Members
        /// <summary>
        /// Maps a foreign-key value field to the field whose values are shown in its dropdown.
        /// Format uses it both to pick the described foreign-key dropdown and to keep a mapped
        /// station foreign key visible.
        /// </summary>
        private static Dictionary<Field, Field> m_fkDisplayMappings =
            new Dictionary<Field, Field>();

        /// <summary>
        /// Maps a value field to a pair of reference field (Key) and display field (Value).
        /// AddFieldDisplayMapping requires both fields of the pair to be from the same table, and
        /// AddReferenceDropDownList builds its list from the pair.
        /// </summary>
        private static Dictionary<Field, KeyValuePair<Field, Field>> m_displayMappings =
            new Dictionary<Field, KeyValuePair<Field, Field>>();

        /// <summary>
        /// Remembers the KeyPress handler attached to each grid by the Table overload of Format, so
        /// it can be detached on the next call. The table holds grids weakly, so an entry does not
        /// keep a disposed grid alive.
        /// </summary>
        private static ConditionalWeakTable<UltraGrid, KeyPressEventHandler> m_keyPressHandlers =
            new ConditionalWeakTable<UltraGrid, KeyPressEventHandler>();
        #endregion

        #region Public Members
        public static bool HyperlinkClicked;

        /// <summary>
        /// The first registration for a value field wins. A later call with the same valueField is
        /// ignored silently, so call RemoveFieldDisplayMapping first to change the display field.
        /// </summary>
        public static void AddFieldDisplayMapping(Field valueField, Field displayField)
        {
            if (!m_fkDisplayMappings.ContainsKey(valueField))
            {
                m_fkDisplayMappings.Add(valueField, displayField);
            }
        }

        /// <summary>
        /// Also first-wins. The same-table check only runs for a new valueField, so a repeated call
        /// with mismatched tables returns without throwing. On a mismatch nothing is stored.
        /// </summary>
        public static void AddFieldDisplayMapping(Field valueField,
            Field referenceField, Field displayField)
        {
            if (!m_displayMappings.ContainsKey(valueField))
            {
                if (referenceField.Table != displayField.Table)
                {
                    throw new InvalidOperationException
                        ("Cannot add display field. referenceField and displayField " +
                            "must be from the same table.");
                }

                m_displayMappings.Add(valueField,
                    new KeyValuePair<Field, Field>(referenceField, displayField));
            }
        }

        /// <summary>
        /// True when the field is in either dictionary. A field can be registered in both at once.
        /// </summary>
        public static bool FieldHasDisplayMapping(Field valueField)
        {
            return
                m_fkDisplayMappings.ContainsKey(valueField) ||
                m_displayMappings.ContainsKey(valueField);
        }

        /// <summary>
        /// The foreign-key mapping takes precedence over the reference mapping. For a reference
        /// mapping the display field is returned, not the reference field. Null means the field has
        /// no mapping.
        /// </summary>
        public static Field FieldDisplayMapping(Field valueField)
        {
            if (m_fkDisplayMappings.ContainsKey(valueField))
            {
                return m_fkDisplayMappings[valueField];
            }

            if (m_displayMappings.ContainsKey(valueField))
            {
                return m_displayMappings[valueField].Value;
            }

            return null;
        }

        /// <summary>
        /// Removes the field from both dictionaries. A field with no mapping is a no-op.
        /// </summary>
        public static void RemoveFieldDisplayMapping(Field field)
        {
            if (m_fkDisplayMappings.ContainsKey(field))
            {
                m_fkDisplayMappings.Remove(field);
            }

            if (m_displayMappings.ContainsKey(field))
            {
                m_displayMappings.Remove(field);
            }
        }

        /// <summary>
        /// Formats every DataTable column that has a same-named field in table. Columns with no
        /// matching field are left with whatever formatting they already have. Calling it again on
        /// the same grid resets each matched column and replaces the key handler rather than
        /// stacking a second one.
        /// </summary>
        public static void Format(UltraGrid grid, DataTable dataTable, Table table)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("cannot format null ultragrid");
            }
            if (dataTable == null)
            {
                throw new ArgumentNullException("cannot format grid with null dataTable");
            }
            if (table == null)
            {
                throw new ArgumentNullException("cannot format grid with null table");
            }

            // Applied to the whole layout on every call, not per column.
            grid.DisplayLayout.Override.FilterRowAppearance.BackColor =
                Color.FromArgb(192, 192, 255);
            foreach (DataColumn column in dataTable.Columns)
            {
                var columnName = column.ColumnName;
                var dataField = table.GetFieldByName(columnName);
                if (dataField == null)
                {
                    continue;
                }

                // Resets style, format and mask first, so a column reformatted after a field
                // change does not keep an editor or mask from the previous call. Everything set
                // below assumes this clean start.
                CleanColumnFormats(grid.DisplayLayout.Bands[0].Columns[columnName]);

                // Every matched column is explicitly set to Disabled or AllowEdit here. This also
                // undoes an earlier disable when the field no longer qualifies.
                DisableColumnIfPKorIdentityField(grid, columnName, dataField);

                // showFk lets a station foreign-key column stay visible when it has a registered
                // display mapping.
                bool showFk = false;
                if (m_fkDisplayMappings.ContainsKey(dataField))
                {
                    showFk = true;
                }
                SetGridColumnVisibility(grid, columnName, dataField, showFk);

                #region Format DefaultValue

                // Whitespace-only defaults are ignored. Any exception while converting or
                // assigning is caught below and reported, and formatting of the column continues.
                if (!String.IsNullOrWhiteSpace(dataField.DefaultValue))
                {
                    try
                    {
                        var isDateType = dataField.DataType.IsDateAndOrTime();
                        // Contains is case-sensitive, so only lowercase getdate and getutcdate
                        // count as dynamic. Either substring anywhere in the default is enough.
                        var hasDynamicDate = dataField.DefaultValue.Contains("getutcdate") ||
                                             dataField.DefaultValue.Contains("getdate");

                        // A Boolean default stored as -1 becomes 1 in the column.
                        if (dataField.DataType == DataType.Boolean &&
                            dataField.DefaultValue == "-1")
                        {
                            column.DefaultValue = 1;
                        }
                        else if (dataField.DataType.IsNumeric())
                        {
                            var parsedNumeric = 0.0;
                            // Parsed with the user's culture and NumberStyles.Any. For example,
                            // "2.5" gives 2.5 under en-US. If parsing fails the column default is
                            // simply left unset.
                            if (Double.TryParse(dataField.DefaultValue, NumberStyles.Any,
                                CultureInfo.CurrentCulture, out parsedNumeric))
                            {
                                column.DefaultValue = parsedNumeric;
                            }
                        }
                        #region TimeSpans
                        else
                        {
                            DateTime parserDateTime;
                            // Time fields get a TimeSpan default: "08:30" parses to a DateTime
                            // whose TimeOfDay is 08:30:00. An unparseable Time default falls
                            // through to the next test.
                            if (dataField.DataType == DataType.Time &&
                                DateTime.TryParse(dataField.DefaultValue, out parserDateTime))
                            {
                                column.DefaultValue = parserDateTime.TimeOfDay;
                            }
                            else if (!isDateType || (isDateType && !hasDynamicDate))
                            {
                                column.DefaultValue = dataField.DefaultValue;
                            }
                        }
                        #endregion

                    }
                    catch (Exception ex)
                    {
                        // The message is filled with the default value and the field's text form,
                        // and the exception is passed along with it.
                        Messaging.ShowInformationMessage
                            (
                                String.Format(Resources.InvalidDefaultValue,
                                dataField.DefaultValue,
                                dataField.ToString()),
                                ex
                            );
                    }
                }

                #endregion

                // The header and format are set before the editor branch, so the date, time and
                // list branches below can override the format set here.
                SetGridHeaderFormat(grid, dataField.Name, dataField);
                // The branches are exclusive and checked in priority order. A hyperlink String
                // field never gets a list or FK dropdown, and a list field wins over a foreign
                // key.
                if (dataField.Hyperlink && dataField.DataType == DataType.String)
                {
                    grid.ApplyHyperlinkColumn(columnName);
                }
                else if (dataField.DataType == DataType.Image)
                {
                    SetGridColumnImageFormat(grid, columnName);
                }
                else if (dataField.ListStyle != ListStyle.None)
                {
                    AddListFieldDropDownList(grid, columnName, dataField);
                }
                else if (dataField.ForeignKeys.Count > 0 && m_fkDisplayMappings.ContainsKey(dataField))
                {
                    // A registered display mapping takes precedence over the plain foreign-key
                    // dropdown. The dropdown then shows the mapped field's values while storing
                    // the key.
                    AddForeignkeyDropDownList(grid, columnName, dataField, m_fkDisplayMappings[dataField]);
                }
                else if (dataField.ForeignKeys.Count > 0 && !dataField.IsStationFK())
                {
                    // A station foreign key without a mapping gets no dropdown here and drops
                    // through to the later branches.
                    AddForeignkeyDropDownList(grid, columnName, dataField);
                }
                else if (m_displayMappings.ContainsKey(dataField))
                {
                    // Only reached for fields with a reference mapping and no list or foreign-key
                    // dropdown. This makes the dictionary lookup inside AddReferenceDropDownList
                    // succeed.
                    AddReferenceDropDownList(grid, columnName, dataField);
                }
                else if (dataField.DataType == DataType.DateTime ||
                    dataField.DataType == DataType.Date)
                {
                    // DateTime and Date columns get their style, format and possibly a mask from
                    // the field's DisplayFormat or the culture defaults.
                    SetGridColumnDateTimeFormat(grid.DisplayLayout.Bands[0].Columns[columnName],
                        dataField);
                }
                else if (dataField.DataType == DataType.Time)
                {
                    SetGridColumnTimeFormat(grid, columnName, dataField);
                }
                else if (dataField.ListStyle == ListStyle.None)
                {
                    // Every field reaching this test has ListStyle.None, because other styles were
                    // caught above. Columns matching no earlier branch therefore lose any value
                    // list left from a previous call.
                    grid.DisplayLayout.Bands[0].Columns[columnName].ValueList = null;
                }
            }

            // Editing and deleting are enabled on the table's default view regardless of field
            // settings. Per-column restrictions come only from CellActivation.
            dataTable.DefaultView.AllowEdit = true;
            dataTable.DefaultView.AllowDelete = true;

            // The handler from an earlier call to this overload is replaced, so each key press
            // runs the check once.
            KeyPressEventHandler keyPressHandler = (s, e) =>
            {
                // Exceptions inside the handler are logged instead of reaching the WinForms
                // message loop.
                try
                {
                    // Backspace shortens the text, so it never needs the length warning.
                    if (e.KeyChar == 8) { /* backspace */ return; }
                    if (grid.ActiveCell == null) { return; }
                    // Outside edit mode, only cells with no resolved editor continue.
                    if (!grid.ActiveCell.IsInEditMode && grid.ActiveCell.EditorResolved != null) { return; }
                    // The grid column index is used to index the DataTable's columns, so this
                    // relies on both having the same column order.
                    DataColumn c = dataTable.Columns[grid.ActiveCell.Column.Index];
                    if (c.DataType != typeof(string)) { return; }
                    // The length is measured before the pressed key is applied. With MaxLength 10
                    // and ten characters already entered, the eleventh key press shows the
                    // balloon. A MaxLength of zero or less means no limit, so the check is
                    // skipped.
                    if (c.MaxLength > 0 && grid.ActiveCell.EditorResolved.Value.ToString().Length >= c.MaxLength)
                    {
                        // A new tooltip is created on each press that hits the limit.
                        Infragistics.Win.ToolTip tt = new Infragistics.Win.ToolTip(grid);
                        tt.ToolTipText = String.Format(Resources.MaxColumnLengthReached, c.MaxLength);
                        tt.DisplayStyle = ToolTipDisplayStyle.BalloonTip;
                        // The balloon is placed horizontally 5 pixels right of the active cell's
                        // left edge.
                        Point screen = grid.PointToScreen(new Point(grid.ActiveCell.GetUIElement().Rect.Location.X + 5, grid.Location.Y));
                        tt.Show(screen);
                    }
                }
                catch (Exception ex) { GALMETRA.Common.Logger.LogException(ex); }
            };
            KeyPressEventHandler previousHandler;
            if (m_keyPressHandlers.TryGetValue(grid, out previousHandler))
            {
                grid.KeyPress -= previousHandler;
                m_keyPressHandlers.Remove(grid);
            }
            // ConditionalWeakTable.Add throws when the key is already present, so the old entry
            // must be removed first.
            m_keyPressHandlers.Add(grid, keyPressHandler);
            grid.KeyPress += keyPressHandler;
        }


        /// <summary>
        /// Resolves each column name as a query alias to a table and field name, then formats only
        /// format string, tooltip, hyperlink, image and list columns. Unlike the Table overload, it
        /// sets no activation, visibility, default values, foreign-key or date editors, and no key
        /// handler. When createListDropDowns is false, list columns show item images in their cells
        /// but get no dropdown.
        /// </summary>
        public static void Format(UltraGrid grid, DataTable dataTable, IQueryXML query,
            bool createListDropDowns = true)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("cannot format null ultragrid");
            }
            if (dataTable == null)
            {
                throw new ArgumentNullException("cannot format grid with null dataTable");
            }
            if (query == null)
            {
                throw new ArgumentNullException("cannot format grid with null query");
            }


            foreach (DataColumn column in dataTable.Columns)
            {
                string placeholder = column.ColumnName;
                string tableName = String.Empty;
                string fieldName = String.Empty;
                // Aliases the query does not know, and tables or fields the template service
                // cannot find, are skipped. Those columns keep their existing formatting.
                if (query.GetInfoForAlias(placeholder, out tableName, out fieldName))
                {
                    Table table = BaseServices.TemplateService.GetTableByName(tableName);
                    if (table == null)
                    {
                        continue;
                    }
                    Field field = table.GetFieldByName(fieldName);
                    if (field == null)
                    {
                        continue;
                    }

                    UltraGridColumn ultraGridColumn = grid.DisplayLayout.Bands[0].Columns[placeholder];
                    CleanColumnFormats(ultraGridColumn);

                    // The format is converted from the field's DisplayFormat right after the
                    // reset, and this overload does not override it anywhere.
                    ultraGridColumn.Format = UtilDisplayFormat.ConvertFormatTraditionToNET(field.DisplayFormat);

                    if (!String.IsNullOrWhiteSpace(field.Description))
                    {
                        ultraGridColumn.Header.ToolTipText = field.Description;
                        ultraGridColumn.TipStyleCell = TipStyle.Show;
                    }

                    if (field.Hyperlink && field.DataType == DataType.String)
                    {
                        grid.ApplyHyperlinkColumn(placeholder);
                    }
                    else if (field.DataType == DataType.Image)
                    {
                        SetGridColumnImageFormat(grid, placeholder);
                    }
                    else if (field.ListStyle != ListStyle.None)
                    {
                        if (createListDropDowns)
                        {
                            AddListFieldDropDownList(grid, placeholder, field);
                        }
                        else
                        {
                            // The images are attached only to cells present now, so rows loaded
                            // later get none until the grid is formatted again.
                            AddListFieldImages(grid, placeholder, field);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the field's Name as the grid column name.
        /// </summary>
        public static void FormatColumn(UltraGrid grid, Field field, FormatOptions options,
            Field displayValue = null)
        {
            FormatColumn(grid, field.Name, field, options, displayValue);
        }

        /// <summary>
        /// Formats one column without first clearing its old style, format and mask, so whatever no
        /// branch sets stays as it was. The Hide and Disable flags only ever hide and lock. Leaving
        /// them out does not unhide or re-enable a column.
        /// </summary>
        public static void FormatColumn(UltraGrid grid, string columnName, Field field,
            FormatOptions options, Field displayValue = null)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("cannot format null ultragrid");
            }
            if (field == null)
            {
                throw new ArgumentNullException("cannot format grid with null field");
            }

            // The header is applied to the column named field.Name, and skipped if that column is
            // missing, while all later steps target columnName.
            SetGridHeaderFormat(grid, field.Name, field);

            // The Hide flag hides the column.
            if (grid.DisplayLayout.Bands[0].Columns[columnName] != null &&
                options.HasFlag(FormatOptions.Hide))
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].Hidden = true;
            }

            // Disable here means NoEdit, whereas the PK and identity rule in Format uses Disabled.
            if (grid.DisplayLayout.Bands[0].Columns[columnName] != null &&
                options.HasFlag(FormatOptions.Disable))
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].CellActivation = Activation.NoEdit;
            }

            if (field.Hyperlink && field.DataType == DataType.String)
            {
                grid.ApplyHyperlinkColumn(columnName);
            }
            else if (field.DataType == DataType.Image)
            {
                SetGridColumnImageFormat(grid, columnName);
            }
            else if (field.ListStyle != ListStyle.None)
            {
                AddListFieldDropDownList(grid, columnName, field);
            }
            else if (field.ForeignKeys.Count > 0 && displayValue != null)
            {
                AddForeignkeyDropDownList(grid, columnName, field, displayValue);
            }
            else if (m_displayMappings.ContainsKey(field))
            {
                AddReferenceDropDownList(grid, columnName, field);
            }
            else if (field.DataType == DataType.DateTime ||
                field.DataType == DataType.Date)
            {
                SetGridColumnDateTimeFormat(grid.DisplayLayout.Bands[0].Columns[columnName],
                    field);
            }
            else if (field.DataType == DataType.Time)
            {
                SetGridColumnTimeFormat(grid, columnName, field);
            }
        }

        public static void FormatUnitColumn(UltraGrid grid, Field field, FormatOptions options)
        {
            FormatUnitColumn(grid, field.Name, field, options);
        }

        /// <summary>
        /// Builds a unit dropdown from the unit ids currently in the column's cells. Rows with
        /// values 3, 3, 7 and null produce two items, 3 and 7, each labelled with its unit's short
        /// name. Because the list comes from the current rows, call it after data is bound. Ids
        /// that only appear in rows added later will have no entry.
        /// </summary>
        public static void FormatUnitColumn(UltraGrid grid, string columnName, Field field,
            FormatOptions options)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("cannot format null ultragrid");
            }
            if (field == null)
            {
                throw new ArgumentNullException("cannot format grid with null field");
            }

            SetGridHeaderFormat(grid, field.Name, field);

            if (grid.DisplayLayout.Bands[0].Columns[columnName] != null &&
                options.HasFlag(FormatOptions.Hide))
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].Hidden = true;
            }

            if (grid.DisplayLayout.Bands[0].Columns[columnName] != null &&
                options.HasFlag(FormatOptions.Disable))
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].CellActivation = Activation.NoEdit;
            }

            // unitItemNames only prevents duplicate ids. The dropdown's items come from dt.
            Dictionary<int, String> unitItemNames = new Dictionary<int, string>();

            DataTable dt = new DataTable();
            dt.Columns.Add("Value", typeof(int));
            dt.Columns.Add("Unit", typeof(string));

            foreach (UltraGridRow row in grid.Rows)
            {
                try
                {
                    // Empty cells, whether null or DBNull, contribute no item.
                    if (row.Cells[columnName].Value == null || row.Cells[columnName].Value == DBNull.Value)
                    {
                        continue;
                    }

                    // A value that cannot be converted to an int, or a unit lookup that throws, is
                    // logged with the raw cell value and that row is skipped.
                    int unitItemId = Convert.ToInt32(row.Cells[columnName].Value);

                    if (unitItemNames.ContainsKey(unitItemId))
                    {
                        continue;
                    }

                    unitItemNames.Add(unitItemId, UnitManager.GetUnitItem(unitItemId).ShortName);
                    dt.Rows.Add(new object[] { unitItemId, UnitManager.GetUnitItem(unitItemId).ShortName });
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex,
                        String.Format("Failed to retrieve unit from id: {0}", row.Cells[columnName].Value));
                }
            }

            UltraDropDown ultraDropDown = new UltraDropDown();
            ultraDropDown.DataSource = dt;
            ultraDropDown.DisplayMember = "Unit";
            ultraDropDown.ValueMember = "Value";

            grid.DisplayLayout.Bands[0].Columns[columnName].ValueList = ultraDropDown;
            // DropDownList restricts entry to the listed units.
            grid.DisplayLayout.Bands[0].Columns[columnName].Style = ColumnStyle.DropDownList;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the column to the default style with no format or input mask. Both Format
        /// overloads call this before applying anything else.
        /// </summary>
        private static void CleanColumnFormats(UltraGridColumn column)
        {
            column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Default;
            column.Format = String.Empty;
            column.MaskInput = String.Empty;
        }

        /// <summary>
        /// DateTime columns get a date-and-time style. With no DisplayFormat they use the culture's
        /// full date-time pattern and a date plus long-time mask; otherwise they use the converted
        /// DisplayFormat with the lowercase DisplayFormat as the mask. Date columns only get a
        /// format, for example the en-US short date pattern M/d/yyyy, and no mask.
        /// </summary>
        private static void SetGridColumnDateTimeFormat(UltraGridColumn column, Field field)
        {
            if (field.DataType == DataType.DateTime)
            {
                column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DateTime;

                if (String.IsNullOrWhiteSpace(field.DisplayFormat))
                {
                    column.Format = CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
                    column.MaskInput = "{date} {longtime}";
                }
                else
                {
                    column.Format =
                        UtilDisplayFormat.ConvertFormatTraditionToNET(field.DisplayFormat);
                    column.MaskInput = field.DisplayFormat.ToLower();
                }
            }
            else if (field.DataType == DataType.Date)
            {
                column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Date;

                if (String.IsNullOrWhiteSpace(field.DisplayFormat))
                {
                    column.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                }
                else
                {
                    column.Format =
                        UtilDisplayFormat.ConvertFormatTraditionToNET(field.DisplayFormat);
                }
            }
        }

        /// <summary>
        /// Time values are edited through a plain text editor. The display format defaults to the
        /// culture's long time pattern, for example h:mm:ss tt in en-US, unless DisplayFormat is
        /// set, but the input mask is always the long-time mask.
        /// </summary>
        private static void SetGridColumnTimeFormat(UltraGrid grid, string columnName, Field field)
        {
            if (field.DataType == DataType.Time)
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].Editor = new EditorWithText();
                string format = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                if (!String.IsNullOrEmpty(field.DisplayFormat))
                {
                    format = UtilDisplayFormat.ConvertFormatTraditionToNET(field.DisplayFormat);
                }
                grid.DisplayLayout.Bands[0].Columns[columnName].Format = format;
                grid.DisplayLayout.Bands[0].Columns[columnName].MaskInput = "{longtime}";
            }
        }

        /// <summary>
        /// Station id, identity and station foreign-key columns become Disabled, so they can be
        /// neither edited nor selected. Every other column is set to AllowEdit.
        /// </summary>
        private static void DisableColumnIfPKorIdentityField(UltraGrid grid, string columnName, Field field)
        {
            if (field.IsStationID() || field.Identity || field.IsStationFK())
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].CellActivation = Activation.Disabled;
            }
            else
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].CellActivation =
                  Activation.AllowEdit;
            }
        }

        /// <summary>
        /// Hides and removes from the column chooser any field that is not Visible, not Exposed, or
        /// a station foreign key shown without a mapping. In the other case only chooser inclusion
        /// is set and Hidden is not reset, so a column hidden earlier stays hidden.
        /// </summary>
        public static void SetGridColumnVisibility(UltraGrid grid, string columnName, Field field, bool showStationFk)
        {
            if (!field.Visible || !field.Exposed ||
                (field.IsStationFK() && !showStationFk))
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].Hidden = true;
                grid.DisplayLayout.Bands[0].Columns[columnName].ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
            }
            else
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].ExcludeFromColumnChooser = ExcludeFromColumnChooser.False;
            }
        }

        private static void SetGridHeaderFormat(UltraGrid grid, string columnName,
            Field field)
        {
            // Silently does nothing when band 0 has no column with this name.
            if (!grid.DisplayLayout.Bands[0].Columns.Exists(columnName))
            {
                return;
            }

            UltraGridColumn column = grid.DisplayLayout.Bands[0].Columns[columnName];
            // The format is set from DisplayFormat even when that is empty. The date, time and
            // list branches may override it afterwards.
            column.Format = UtilDisplayFormat.ConvertFormatTraditionToNET(field.DisplayFormat);

            string header = GetFormattedColumnHeader(grid, field);
            column.Header.Caption = header;
            if (!String.IsNullOrWhiteSpace(field.Description))
            {
                column.Header.ToolTipText = field.Description;
                column.TipStyleCell = TipStyle.Show;
            }
        }

        /// <summary>
        /// Builds the caption from Alias plus a unit in parentheses, with no space. For example,
        /// Alias "Depth" with unit "m" gives "Depth(m)", and no unit gives just "Depth". A UnitId
        /// of -1 means the field has no unit.
        /// </summary>
        private static string GetFormattedColumnHeader(UltraGrid grid, Field field)
        {
            string unit = String.Empty;
            if (field.UnitId != -1 &&
                field.GetUnitItem() != null &&
                field.GetUnitItem().ShortName != null)
            {
                unit = field.GetUnitItem().ShortName;
            }
            // Compared ignoring case under the current culture. For station X and Y fields, a
            // non-empty coordinate unit replaces the field's own unit.
            if (field.Table.Name.Equals("station", StringComparison.CurrentCultureIgnoreCase))
            {
                string xyuName = GetXYUnitName(field);
                if (!xyuName.Equals(String.Empty))
                {
                    unit = xyuName;
                }
            }
            string header = String.Empty;

            if (unit.Equals(String.Empty))
            {
                header = field.Alias;
            }
            else
            {
                header = String.Format("{0}({1})", field.Alias, unit);
            }

            return header;
        }


        /// <summary>
        /// Returns an empty string for every field not named X or Y. For X or Y, a local coordinate
        /// system uses the field's own unit and any other system uses the projection's coordinate
        /// unit.
        /// </summary>
        private static string GetXYUnitName(Field field)
        {
            string fieldname = String.Empty;
            if (field.Name.Equals("X", StringComparison.CurrentCultureIgnoreCase) ||
                field.Name.Equals("Y", StringComparison.CurrentCultureIgnoreCase))
            {
                if (CoreServices.Projection.IsLocalCoordinateSystem)
                {
                    fieldname = UnitManager.GetUnitShortNameById(field.UnitId);
                }
                else
                {
                    fieldname = CoreServices.Projection.GetCoordinateSystemUnit();
                }
            }
            return fieldname;
        }

        /// <summary>
        /// Renders the cell value as an image centred in the cell.
        /// </summary>
        private static void SetGridColumnImageFormat(UltraGrid grid, string columnName)
        {
            grid.DisplayLayout.Bands[0].Columns[columnName].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Image;
            grid.DisplayLayout.Bands[0].Columns[columnName].CellAppearance.ImageHAlign = HAlign.Center;
        }

        /// <summary>
        /// Loads the field's list items that have an image, and stamps the matching item's image
        /// onto each non-empty cell without changing the column editor. Matching compares the item
        /// Value with the cell text ignoring case, and the first match wins. When the list has no
        /// items with images, nothing changes.
        /// </summary>
        private static void AddListFieldImages(UltraGrid grid, string columnName, Field field)
        {
            DataTable dataTable = CoreServices.QueryExecuter.ExecuteDataTable(
                GALMETRA.DataManagement.Data.Query.SelectAllFrom(KnownTables.ViewListItem)
                .Where(
                    Condition.Equal(KnownFields.ViewListItem.List_Id, field.ListId),
                    Condition.NotNull(KnownFields.ViewListItem.Image)
                ));

            if (dataTable.Rows.Count == 0)
            {
                return;
            }

            // Make sure we have image column to use.
            dataTable.AddImageAsBitMapColumnToDataTable();

            string imageColumnToUse = "Image_Image";

            foreach (UltraGridRow row in grid.Rows)
            {
                if (String.IsNullOrWhiteSpace(row.Cells[columnName].Text))
                {
                    continue;
                }

                UltraGridCell cell = row.Cells[columnName];

                // Scans the list once per non-empty row, so the cost grows with rows times list
                // items.
                foreach (DataRow ListDataRow in dataTable.Rows)
                {
                    if (ListDataRow["Value"].ToString().Equals(cell.Text, StringComparison.CurrentCultureIgnoreCase))
                    {
                        try
                        {
                            if (!(ListDataRow["Image"] is DBNull) && ListDataRow[imageColumnToUse] != null)
                            {
                                cell.Appearance.Image = ListDataRow[imageColumnToUse];
                                cell.Appearance.ImageHAlign = HAlign.Right;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure while reading or assigning the image shows a fallback
                            // icon and is logged. The loop then moves on to the next row.
                            cell.Appearance.Image = Resources.selection_delete_16;
                            Logger.LogException(ex, "Failed to load row image on station data tab.");
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the field's list and inserts a blank item at the top, carrying the list id and
        /// Visible set to true, so the user can choose no value. AllowDBNull on the first column
        /// must be set before the insert so the blank row's empty first column is accepted. The
        /// cells are then refreshed so existing values show their item images.
        /// </summary>
        private static void AddListFieldDropDownList(UltraGrid grid, string columnName, Field field)
        {
            DataTable dropdownDataTable = field.GetList(false);

            dropdownDataTable.Columns[0].AllowDBNull = true;
            DataRow newRow = dropdownDataTable.NewRow();

            newRow["List_Id"] = field.ListId;
            newRow["Visible"] = true;

            dropdownDataTable.Rows.InsertAt(newRow, 0);

            dropdownDataTable.AddImageAsBitMapColumnToDataTable();

            if (dropdownDataTable.Rows.Count > 0)
            {
                // The column style comes from the field's ListStyle, and the dropdown uses Value
                // as both the shown and the stored value.
                SetCorrectDropDownListType(grid, columnName, field);

                UltraDropDown dataDropdown = UltraGridHelper.GetDropdownItems
                    (dropdownDataTable, "Value", "Value", false, "Image");

                grid.DisplayLayout.Bands[0].Columns[columnName].ValueList = dataDropdown;

                foreach (UltraGridRow row in grid.Rows)
                {
                    if (!String.IsNullOrWhiteSpace(row.Cells[columnName].Text))
                    {
                        UpdateListCellImage(row.Cells[columnName]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a dropdown from caller-supplied values and images, always as DropDownList and
        /// with no blank item. Keys are stored in a String column, and existing non-empty cells
        /// then get their matching images.
        /// </summary>
        public static void AddListFieldDropDownList(UltraGrid grid, string columnName, Dictionary<object, Image> dictionary)
        {
            DataTable listTable = new DataTable();
            listTable.Columns.Add("Value", typeof(String));
            listTable.Columns.Add("Image", typeof(Image));

            grid.DisplayLayout.Bands[0].Columns[columnName].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            foreach (object key in dictionary.Keys)
            {
                listTable.Rows.Add(new object[] { key, dictionary[key] });
            }

            UltraDropDown dataDropdown = UltraGridHelper.GetDropdownItems
                (listTable, "Value", "Value", false, "Image");

            grid.DisplayLayout.Bands[0].Columns[columnName].ValueList = dataDropdown;

            foreach (UltraGridRow row in grid.Rows)
            {
                if (!String.IsNullOrWhiteSpace(row.Cells[columnName].Text))
                {
                    UpdateListCellImage(row.Cells[columnName]);
                }
            }
        }

        /// <summary>
        /// Requires a reference mapping for the field. Without one, the dictionary indexer throws
        /// KeyNotFoundException. The list shows Description and stores Value, and the DropDownList
        /// style limits entry to listed items.
        /// </summary>
        public static void AddReferenceDropDownList(UltraGrid grid, string columnName, Field field)
        {
            UltraDropDown referenceDropdown = UltraGridHelper.GetDropdownItems
                (m_displayMappings[field].Key
                 .GetUpdatedListOfReferenceFields
                    (m_displayMappings[field].Value),
                "Description", "Value", false, "Image");

            grid.DisplayLayout.Bands[0].Columns[columnName].ValueList = referenceDropdown;
            grid.DisplayLayout.Bands[0].Columns[columnName].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
        }

        /// <summary>
        /// Plain foreign-key dropdown whose shown and stored values are both the key value. Used
        /// when no display field is mapped.
        /// </summary>
        private static void AddForeignkeyDropDownList(UltraGrid grid, string columnName, Field field)
        {
            UltraDropDown fkDropdown = UltraGridHelper.GetDropdownItems
                (field.GetUpdatedListOfForeignKeyValues(), "Value", "Value", false, "Image");

            grid.DisplayLayout.Bands[0].Columns[columnName].ValueList = fkDropdown;
            grid.DisplayLayout.Bands[0].Columns[columnName].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
        }

        /// <summary>
        /// Extension method. When there is no active station it returns without touching the
        /// column, so any earlier value list stays. Otherwise the list shows the display field as
        /// Description and stores the key as Value, and it is told whether the table is
        /// station-related.
        /// </summary>
        public static void AddForeignkeyDropDownList(this UltraGrid grid, string columnName, Field valueField, Field displayField)
        {
            if (BaseServices.Stations.ActiveStation == null)
            {
                return;
            }

            UltraDropDown fkDropdown = UltraGridHelper.GetDropdownItems
                (valueField.GetUpdatedListOfForeignKeyValues(displayField, valueField.Table.IsStationRelatedTable()),
                "Description", "Value", false, "Image");

            grid.DisplayLayout.Bands[0].Columns[columnName].ValueList = fkDropdown;
            grid.DisplayLayout.Bands[0].Columns[columnName].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
        }

        /// <summary>
        /// Sets a cell's image from the row of its dropdown whose Value matches the cell text
        /// ignoring case. It prefers the Image_Image column when present with an image type,
        /// otherwise Image. It returns without change when the cell has no UltraDropDown with a
        /// DataTable source, when the Image column is missing or not an image type, or when no item
        /// has an image.
        /// </summary>
        public static void UpdateListCellImage(UltraGridCell cell)
        {
            UltraDropDown dropdown = cell.ValueListResolved as UltraDropDown;
            if (dropdown == null)
            {
                return;
            }
            DataTable dataTable = dropdown.DataSource as DataTable;
            if (dataTable == null || !dataTable.Columns.Contains("Image"))
            {
                return; // < Neccesary pre-condtitions for this method.
            }

            string imageColumnToUse = "Image_Image";

            if (!dataTable.ContainsColumn(imageColumnToUse) || !IsValidImageColumn(dataTable.Columns[imageColumnToUse].DataType))
            {
                imageColumnToUse = "Image";
            }

            // This check always looks at the Image column's type, even when Image_Image was chosen
            // above.
            if (!IsValidImageColumn(dataTable.Columns["Image"].DataType))
            {
                return;
            }

            if (!dataTable.AsEnumerable().Where(r => !(r["Image"] is DBNull)).Any())
            {
                return;
            }

            // Cleared before matching, so a cell whose value no longer matches an item with an
            // image loses its previous image.
            cell.Appearance.Image = null;
            foreach (DataRow ListDataRow in dataTable.Rows)
            {
                if (ListDataRow["Value"].ToString().Equals(cell.Text, StringComparison.CurrentCultureIgnoreCase))
                {
                    try
                    {
                        if (!(ListDataRow[imageColumnToUse] is DBNull) && ListDataRow[imageColumnToUse] != null)
                        {
                            cell.Appearance.Image = ListDataRow[imageColumnToUse];
                            cell.Appearance.ImageHAlign = HAlign.Right;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors while reading or assigning the image show the fallback icon and
                        // are logged, and the search stops at the first matching row either way.
                        cell.Appearance.Image = Resources.selection_delete_16;
                        Logger.LogException(ex, "Failed to load row image on station data tab.");
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Accepts only Bitmap, Image or byte[] column types.
        /// </summary>
        private static Boolean IsValidImageColumn(Type dataType)
        {
            return (dataType == typeof(Bitmap)) || (dataType == typeof(Image)) ||
                   (dataType == typeof(byte[]));
        }

        /// <summary>
        /// Called only by the Field-based list dropdown, after the list table has been prepared and
        /// before the value list is assigned.
        /// </summary>
        private static void SetCorrectDropDownListType(UltraGrid grid, string columnName, Field field)
        {
            // ListRequired gets DropDownList and every other style gets DropDown. These are set
            // exactly as the code assigns them.
            if (field.ListStyle == ListStyle.ListRequired)
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            }
            else
            {
                grid.DisplayLayout.Bands[0].Columns[columnName].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown;
            }
        }

        #endregion
    }
}
