/*
 * Decides which editing controls are enabled for the field shown in an IFieldView and what text
 * and formats they show. It validates names, aliases and default values typed into those controls,
 * and writes accepted changes to the field and through TemplateService. Nearly every method reads
 * View.Field, so the view must hold a field before they are called; only the two status updaters,
 * ShowVisibilityWarningMessage and ValidDisplayName check it for null. Most mutating methods
 * return early while View.ViewMode is Load, so filling controls from an existing field does not
 * echo back as edits; UpdateFieldUnit can bypass this with forceUpdate.
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.Infrastructure.Library;
using static GALMETRA.DataManagement.Infrastructure.Library.UtilDisplayFormat;
using GALMETRA.DataManagement.TemplateManager.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.TemplateManager
{
    public class FieldViewPresenter : Presenter<IFieldView>
    {
        #region Properties

        /// <summary>
        /// Must be assigned before IsXorYAndProjectedProject, IsXorYAndLocalSystemProject or
        /// GetProjectCoordinateUnitID run, since they call it without a null check.
        /// </summary>
        public GALMETRA.DataManagement.DomainModel.Interface.IDataAccessProjects ProjectService { get; set; }
        /// <summary>
        /// Receives every persisted change made here, except the relation check in
        /// ValidDefaultValue, which goes through BaseServices.TemplateService instead.
        /// </summary>
        public ITemplateService TemplateService { get; set; }

        #endregion

        #region IFieldViewPresenter Members

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            // Calls CloseView directly rather than the base implementation.
            CloseView();
        }

        /// <summary>
        /// Checks if the alias and hyperlink controls should be editable or not
        /// </summary>
        public bool EnableHyperlink()
        {
            // UpdateHyperlink enforces the same String-only rule when the change is saved.
            return View.Field.DataType == DataType.String;
        }

        /// <summary>
        /// Checks if the alias text control should be editable or not
        /// </summary>
        /// <remarks>
        /// Alias text control will be editable for all fields
        /// </remarks> 
        public bool EnableAlias()
        {
            return true;
        }

        /// <summary>
        /// Checks if the field name text control should be editable or not
        /// </summary>
        public bool EnableFieldName()
        {
            // The advanced view unlocks the name for every field; otherwise required fields keep
            // their name, which ValidFieldName also enforces by rejecting renames of required
            // fields in Edit mode.
            if (OverrideSettings.ShowAdvancedTemplateView)
            {
                return true;
            }
            else
            {
                return !View.Field.Required;
            }
        }

        /// <summary>
        /// Checks if the data type and size controls should be editable or not
        ///     - is the selected field a mandatory field (required)?
        /// </summary>
        public bool EnableDataType()
        {
            if (OverrideSettings.ShowAdvancedTemplateView)
            {
                return true;
            }
            else
            {
                return !View.Field.Required;
            }
        }

        /// <summary>
        /// Checks if the default value control should be editable or not
        ///     - has the selected field been defined as mandatory (required)?
        ///     - is the selected field an identity field?
        /// </summary>
        public bool EnableDefaultValue()
        {
            // Identity fields never get an editable default in either mode; the advanced view only
            // lifts the Required lock. Example: Required true and Identity false gives true in the
            // advanced view and false otherwise.
            if (OverrideSettings.ShowAdvancedTemplateView && !View.Field.Identity)
            {
                return true;
            }

            if (View.Field.Required)
            {
                return false;
            }

            return !View.Field.Identity;
        }

        /// <summary>
        /// Checks if the unit categories control should be editable or not
        /// </summary>
        public bool EnableUnitCategories()
        {
            // A unit already set on a String, Boolean or date/time field keeps the category
            // control enabled so it can still be changed. This check runs before the Station
            // exclusions below, so it wins for those fields too.
            if ((View.Field.UnitId > 0 && View.Field.DataType == DataType.String) ||
                (View.Field.UnitId > 0 && View.Field.DataType == DataType.Boolean) ||
                (View.Field.UnitId > 0 && View.Field.DataType.IsDateAndOrTime()))
            {
                return true;
            }

            // Station X/Y, TOC and elevation fields keep their unit category fixed.
            if (View.Field.IsStationXorY() ||
                View.Field.IsStationTOC() ||
                View.Field.IsStationElevation())
            {
                return false;
            }

            // Otherwise only decimal types qualify, unless the advanced view is on; a non-decimal
            // field with UnitId 0 in the normal view returns false.
            return View.Field.DataType.IsDecimal() || OverrideSettings.ShowAdvancedTemplateView;
        }

        /// <summary>
        /// Checks if the unit control should be editable or not
        /// </summary>
        public bool EnableUnit()
        {
            // Re-enables the unit control for TOC and elevation fields that EnableUnitCategories
            // locks; Station X/Y fields get it only through that method's UnitId branch.
            return EnableUnitCategories() ||
                View.Field.IsStationTOC() ||
                View.Field.IsStationElevation();
        }

        /// <summary>
        /// Only shows the X or Y units for Station table. X and Y must be degrees otherwise calculations will be wrong.
        /// </summary>
        public bool IsXorYAndProjectedProject()
        {
            bool result = false;

            if (View.Field.IsStationXorY())
            {
                // True for any coordinate type other than NonEarth; VerifyUnit uses this to force
                // the degrees unit.
                result = ProjectService.GetCoordinateType() != CoordinateType.NonEarth;
            }

            return result;
        }

        public bool IsXorYAndLocalSystemProject()
        {
            bool result = false;

            if (View.Field.IsStationXorY())
            {
                // The complement of IsXorYAndProjectedProject: true only for Station X/Y fields in
                // a NonEarth project.
                result = ProjectService.GetCoordinateType() == CoordinateType.NonEarth;
            }

            return result;
        }

        public int GetProjectCoordinateUnitID()
        {
            return ProjectService.GetCoordinateSystemUnitId();
        }

        /// <summary>
        /// Checks if the identity control should be editable or not
        ///     - used only when creating new fields, should never be editable for others
        /// </summary>
        public bool EnableIdentity()
        {
            return false;
        }

        public bool EnableNullable()
        {
            // Required fields and fields in a primary or unique key must stay non-nullable, so the
            // control is locked for them.
            return !(View.Field.Required || View.Field.PartOfPrimaryKey || View.Field.PartOfUniqueKey);
        }

        public bool EnableListStyle()
        {
            // List styles apply only to String fields that are not part of a foreign key.
            return View.Field.DataType == DataType.String && !View.Field.PartOfForeignKey;
        }

        /// <summary>
        /// Checks if the display format control should be editable or not
        /// </summary>
        public bool EnableDisplayFormat()
        {
            //if return true we are allowed to edit the formats otherwise permitted to view only
            return (View.Field.DataType.IsDateAndOrTime() || View.Field.DataType.IsDecimal());
        }

        public void UpdateFieldExposedStatus(bool exposed)
        {
            // Ignored with no field or while loading, so populating the check box does not change
            // the field.
            if (View.Field == null || View.ViewMode == ViewMode.Load)
            {
                return;
            }

            View.Field.Exposed = exposed;

            //if exposed true set the table of this field as exposed
            if (View.Field.Exposed)
            {
                // Exposing a field also exposes its table; clearing the flag leaves the table's
                // flag as it was.
                View.Field.Table.Exposed = true;
            }
        }

        public void UpdateFieldRequiredStatus(bool required)
        {
            if (View.Field == null || View.ViewMode == ViewMode.Load)
            {
                return;
            }

            View.Field.Required = required;
            //if required true set table(table) as required
            if (View.Field.Required)
            {
                // Same one-way propagation as Exposed: a required field makes its table required,
                // but not the reverse.
                View.Field.Table.Required = true;
            }
        }

        /// <summary>
        /// Determines if the warning message regarding field fisiblilty should be shown
        /// </summary>
        public bool ShowVisibilityWarningMessage()
        {
            if (View.Field == null)
            {
                return false;
            }

            bool fieldHidden = !View.Field.Visible;
            bool defaultValueSet = !string.IsNullOrWhiteSpace(View.Field.DefaultValue);
            bool nullable = View.Field.Nullable;
            bool stationFK = View.Field.IsStationFK();

            // Warns only when a hidden field would get no value on insert: no default, not
            // nullable and not a Station foreign key. Example: Visible false, DefaultValue of
            // blanks, Nullable false gives true, since whitespace counts as no default.
            if (fieldHidden && !defaultValueSet && !nullable && !stationFK)
            {
                return true;
            }

            return false;
        }

        public string GetFieldPartOfKeyText()
        {
            string text = string.Empty;

            // The combined foreign-and-unique case must be tested first, or the single-key
            // branches would catch it; a field in neither key gets an empty string.
            if (View.Field.PartOfForeignKey && View.Field.PartOfUniqueKey)
            {
                text = Resources.FieldPartOfForeignAndUniqueKey;
            }
            else if (View.Field.PartOfUniqueKey)
            {
                text = Resources.FieldPartOfUniqueKey;
            }
            else if (View.Field.PartOfForeignKey)
            {
                text = Resources.FieldPartOfForeignKey;
            }
            else
            {
                return string.Empty;
            }

            // The chosen resource is a format string that receives the field's alias.
            return string.Format(text, View.Field.Alias);
        }

        public void VerifyUnit(ref IUnitItem unit)
        {
            // Writes through UpdateFieldUnit with forceUpdate so the correction is saved even in
            // Load mode, then replaces the caller's unit through the ref parameter so it reflects
            // the corrected unit.
            if (IsXorYAndProjectedProject() && View.Field.UnitId != 2602) // correct unit is 2602: deg: degrees
            {
                UpdateFieldUnit(2602, true);
                View.Field.UnitId = 2602;
                unit = UnitManager.GetUnitItem(View.Field.UnitId);
            }
            else if (IsXorYAndLocalSystemProject() && unit.CategoryId != 3)
            {
                int idLocalUnit = GetProjectCoordinateUnitID();
                UpdateFieldUnit(idLocalUnit, true);
                View.Field.UnitId = idLocalUnit;
                unit = UnitManager.GetUnitItem(View.Field.UnitId);
            }
        }

        public string GetFieldDisplayFormat()
        {
            // Shows the known display form of the stored format, falling back to the raw stored
            // string when no match is found.
            FieldFormat dispFormat = UtilDisplayFormat.GetFieldFormatByFormat(View.Field.DisplayFormat);
            return dispFormat != null ? dispFormat.DisplayFormat : View.Field.DisplayFormat;
        }

        public List<FieldFormat> GetDefaultFormats()
        {
            if (View.Field.DataType == DataType.Date)
            {
                return UtilDisplayFormat.GetDefaultListOfDateFormats();
            }
            else if (View.Field.DataType == DataType.Time)
            {
                return UtilDisplayFormat.GetDefaultListOfTimeFormats();
            }
            else if (View.Field.DataType == DataType.DateTime)
            {
                return UtilDisplayFormat.GetDefaultListOfDateTimeFormats();
            }
            else if (View.Field.DataType.IsDecimal())
            {
                return UtilDisplayFormat.GetDefaultListOfNumericFormats(true);
            }
            // Other data types have no default list, so callers receive null and must handle it.
            return null;
        }

        public bool ValidDefaultValue(DataType type, int size, string defaultValue, out string errorMessage)
        {
            errorMessage = string.Empty;

            // Loading and blank defaults skip all checks and count as valid.
            if (View.ViewMode == ViewMode.Load)
            {
                return true;
            }

            if (string.IsNullOrWhiteSpace(defaultValue))
            {
                return true;
            }

            // Validate in terms of Data Type and Size
            if (!Field.IsValidDefaultValue(type, defaultValue, out errorMessage))
            {
                return false;
            }
            // Size 0 or less means no length limit; with size 5, "abcdef" (length 6) fails here
            // after passing the type check.
            if (type == DataType.String && size > 0 && defaultValue.Length > size)
            {
                errorMessage = Resources.InvalidStringDefaultValue;
                return false;
            }

            // Validation in terms of field's relations with other fields
            Exception exception = null;


            // Checks the value against the field's relations with other fields; the service
            // reports the reason through the exception.
            bool isValid = BaseServices.TemplateService.IsValidFieldValue(View.Field, defaultValue, out exception);

            if (!isValid)
            {
                // Logs the exception first; String fields then show a generic message, while other
                // types show the exception's own message.
                Logger.LogException(exception);
                if (type == DataType.String)
                {
                    errorMessage = Resources.InvalidStringDefaultValue;
                    return isValid;
                }

                errorMessage = exception.Message;
            }

            return isValid;
        }

        public bool ValidFieldName(Table table, string fieldName, out string errorMessage)
        {
            errorMessage = string.Empty;

            if (View.ViewMode == ViewMode.Load)
            {
                return true;
            }

            if (string.IsNullOrWhiteSpace(fieldName))
            {
                errorMessage = string.Format(Resources.InvalidFieldNameEmpty);
                return false;
            }

            if (!NameRestriction.ValidCharactersForFieldName(fieldName))
            {
                errorMessage = Resources.FieldNameCannotContainSpecialCharacters;
                return false;
            }

            if (!NameRestriction.ValidMaxSize(fieldName))
            {
                errorMessage = Resources.FieldNameExceedMaxLimit;
                return false;
            }

            // By default the new name is compared with every field in the table.
            var fields = table.Fields.ToList();

            if (View.Field != null && View.ViewMode == ViewMode.Edit)
            {
                // In Edit mode an unchanged name, compared without case, is valid at once, while a
                // required field cannot be renamed at all.
                if (View.Field.Name.Equals(fieldName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
                else if (View.Field.Required)
                {
                    errorMessage = string.Format(Resources.InvalidFieldNameRename, View.Field.Name, fieldName);
                    return false;
                }

                // Drops fields carrying the current name; this filter compares case-sensitively,
                // unlike the checks around it.
                fields = table.Fields.Where(oo => oo.Name != View.Field.Name).ToList();
            }

            foreach (var field in fields)
            {
                // Skips the edited field object itself, which matters when it was not removed by
                // the filter above.
                if (field.Equals(View.Field))
                {
                    continue;
                }

                // Case-insensitive, so "Depth" and "depth" collide; the loop stops at the first
                // duplicate.
                if (field.Name.Equals(fieldName, StringComparison.CurrentCultureIgnoreCase))
                {
                    errorMessage = string.Format(Resources.FieldNameAlreadyExists, fieldName);
                    break;
                }
            }

            // The result depends only on whether some check filled in a message.
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        public bool ValidDisplayName(string displayName, out string errorMessage)
        {
            errorMessage = string.Empty;

            if (string.IsNullOrWhiteSpace(displayName))
            {
                errorMessage = Resources.TableDisplayNameCannotBeNull;
            }
            else if (!NameRestriction.ValidAliasMaxSize(displayName))
            {
                errorMessage = Resources.FieldAliasExceedMaxLimit;
            }
            else if (View.Field != null)
            {
                // A match on the edited field itself is allowed, so a field may keep its own
                // alias.
                var field = View.Field.Table.GetFieldByAlias(displayName);

                if (field != null && !field.Equals(View.Field))
                {
                    errorMessage = string.Format(Resources.TableCannotHaveFieldsWithSameAlias, displayName, field.Name);
                }
            }

            return string.IsNullOrWhiteSpace(errorMessage);
        }

        public void RenameField(string name)
        {
            if (View.ViewMode == ViewMode.Load)
            {
                return;
            }

            // No checks happen here beyond the Load guard; ValidFieldName holds the name rules.
            TemplateService.RenameField(View.Field, name);
        }

        public void UpdateDisplayFormat(string displayFormat)
        {
            if (View.ViewMode == ViewMode.Load)
            {
                return;
            }

            // The field is updated locally first because the service receives only the field
            // object.
            View.Field.DisplayFormat = displayFormat;
            TemplateService.UpdateFieldDisplayFormat(View.Field);
        }

        public void UpdateFieldDescription(string description)
        {
            if (View.ViewMode == ViewMode.Load)
            {
                return;
            }

            View.Field.Description = description;
            TemplateService.UpdateFieldDescription(View.Field);
        }

        public void UpdateFieldList(int? list)
        {
            if (View.ViewMode == ViewMode.Load)
            {
                return;
            }

            // Assigned before the service call, which reads the list id from the field.
            View.Field.ListId = list;

            // Choosing a template list changes only the current view. Any other list type is
            // written to the field in all views.
            // This version's list types (generic, soil, chemical) hold no template lists.
            TemplateService.UpdateFieldListIdInAllViews(View.Field);
        }

        public void UpdateFieldListStyle(ListStyle listStyle)
        {
            if (View.ViewMode == ViewMode.Load)
            {
                return;
            }

            View.Field.ListStyle = listStyle;
            TemplateService.UpdateFieldListStyle(View.Field);
        }

        public void UpdateFieldDefaultValue(string defaultValue)
        {
            if (View.ViewMode == ViewMode.Load)
            {
                return;
            }

            View.Field.DefaultValue = defaultValue;
            TemplateService.UpdateFieldDefaultValue(View.Field, false);
        }

        public void UpdateFieldUnit(int unitID, bool forceUpdate = false)
        {
            // forceUpdate lets VerifyUnit save a unit while loading; this method does not set
            // UnitId on the field itself.
            if (View.ViewMode == ViewMode.Load && !forceUpdate)
            {
                return;
            }

            TemplateService.UpdateFieldUnit(View.Field, unitID);
        }

        public void UpdateFieldAlias(string alias)
        {
            if (View.ViewMode == ViewMode.Load)
            {
                return;
            }

            // The alias goes to the service unchanged; ValidDisplayName holds the alias checks.
            TemplateService.UpdateFieldAlias(View.Field, alias);
        }

        public void UpdateFieldDataType(DataType type, int size)
        {
            // Skips the service call when neither type nor size changed.
            if (View.ViewMode == ViewMode.Load || (type == View.Field.DataType && size == View.Field.Size))
            {
                return;
            }

            // Keeps the old type and size so that if the service throws, the field goes back to
            // its prior values before the exception is rethrown.
            DataType dt = View.Field.DataType;
            int sz = View.Field.Size;
            try
            {
                View.Field.DataType = type;
                View.Field.Size = size;

                TemplateService.UpdateFieldDataType(View.Field, type, size);
            }
            catch
            {
                View.Field.DataType = dt;
                View.Field.Size = sz;
                throw;
            }
        }

        public void UpdateFieldNullable(bool nullable)
        {
            if (View.ViewMode == ViewMode.Load)
            {
                return;
            }

            // Only a real change reaches the service.
            if (View.Field.Nullable != nullable)
            {
                // Making a field non-nullable is refused when it has no default value and stored
                // data already has nulls; with a default set, the change proceeds.
                if (!nullable && string.IsNullOrEmpty(View.Field.DefaultValue) && TemplateService.FieldHasNullValues(View.Field))
                {
                    throw new InvalidOperationException(Resources.FieldHasNullValues);
                }

                TemplateService.UpdateFieldNullabledState(View.Field, nullable);
            }
        }

        public void UpdateHyperlink(bool isHyperlink)
        {
            if (View.ViewMode == ViewMode.Load)
            {
                return;
            }

            if (View.Field.Hyperlink != isHyperlink)
            {
                // Mirrors EnableHyperlink: only String fields can become hyperlinks, while turning
                // the flag off is allowed for any type.
                if (isHyperlink && View.Field.DataType != DataType.String)
                {
                    throw new InvalidOperationException(Resources.InvalidHyperlinkDataType);
                }

                TemplateService.UpdateFieldHyperlink(View.Field, isHyperlink);
            }
        }

        #endregion
    }
}
