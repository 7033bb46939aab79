/*
 * Checks a column mapping held in a DataFormat before import and records each finding as a
 * ValidationLog. Validate runs three passes in a fixed order. First, mandatory destination fields
 * must have a source column. Second, mapped source and destination types must be compatible.
 * Third, the station key mode is chosen and written back to the DataFormat. Every finding is
 * raised through the validated event and also kept in a list that GetValidations hands out; the
 * type pass may rewrite DestinationType on station foreign key mappings, and IsEDDInstance changes
 * which mismatches are reported and how the station key is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportChemicalData.Properties;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class ValidateMandatoryFields : IValidateMandatoryFields
    {
        /// <summary>
        /// Shared by all passes of the current Validate call and cleared at its start;
        /// GetValidations returns this same instance, so a later Validate empties a list a caller
        /// still holds.
        /// </summary>
        List<ValidationLog> problems = new List<ValidationLog>();
        /// <summary>
        /// Set by Validate before any check runs; the private checks read it instead of taking a
        /// DataFormat themselves.
        /// </summary>
        DataFormat m_data;
        public bool IsEDDInstance { get; set; }
        /// <summary>
        /// Handlers run synchronously inside FireValidatedEvent, before the log is added to
        /// problems.
        /// </summary>
        public event ValidatationEventHandler validated;
        private void FireValidatedEvent(ValidationResultType type, String messageValidation, String messageValidationLog)
        {
            this.FireValidatedEvent(new ValidationLog(type, messageValidation, messageValidationLog));
        }

        /// <summary>
        /// Every finding goes through here, so the event and the list stay in step; with no
        /// subscriber the log is still stored.
        /// </summary>
        private void FireValidatedEvent(ValidationLog validationLog)
        {
            if (validated != null)
            {
                validated(validationLog);
            }
            problems.Add(validationLog);
        }

        public void Validate(DataFormat data)
        {
            problems.Clear();
            this.m_data = data;
            // Findings from these two checks are only reported, and Validate goes on to the
            // station step whatever they find.
            this.CheckIfAllMandatoryFieldsAreMapped();
            this.CheckIfMappingTypesMatch();
            // Only MandatoryFieldsNotMappedException is swallowed; the ArgumentException the
            // station step can throw for an EDD instance leaves Validate.
            try
            {
                this.GetUserAgreementOnStationIdentifier();
            }
            catch (MandatoryFieldsNotMappedException)
            {
            }
        }

        public List<ValidationLog> GetValidations()
        {
            return problems;
        }
        private bool CheckIfAllMandatoryFieldsAreMapped()
        {
            bool hasMandatoryFieldsNotMapped = false;

            foreach (FieldMapping fieldMapping in m_data.SelectedTableFieldsMapping.Where(oo => oo.IsMandatory))
            {
                // A field counts as missing only when it is in use, has an empty or whitespace
                // source column and is not an identity column.
                if (fieldMapping.UseField && string.IsNullOrWhiteSpace(fieldMapping.SourceColumnName) && !fieldMapping.IsIdentity)
                {
                    String msg = String.Format(Resources.msgErrMandatoryFieldNotMapped, fieldMapping.DestinationColumnName);
                    FireValidatedEvent(ValidationResultType.Error, Resources.msgValidatingMandatoryMappedFields, msg);
                    hasMandatoryFieldsNotMapped = true;
                }
            }

            // Parent mappings are optional and a null list skips them; here a mandatory field is
            // missing whenever its source column is blank, whatever UseField or IsIdentity say.
            if (m_data.ParentTableFieldsMapping != null)
            {
                foreach (FieldMapping fieldMapping in m_data.ParentTableFieldsMapping.Where(oo => oo.IsMandatory))
                {
                    if (String.IsNullOrWhiteSpace(fieldMapping.SourceColumnName))
                    {
                        String message = String.Format(Resources.msgErrParentMandatoryFieldNotMapped, fieldMapping.DestinationColumnName);
                        FireValidatedEvent(ValidationResultType.Error, Resources.msgValidatingMandatoryMappedFields, message);
                        hasMandatoryFieldsNotMapped = true;
                    }
                }
            }
            return !hasMandatoryFieldsNotMapped;
        }

        private bool CheckIfMappingTypesMatch()
        {
            bool allTypesValid = true;

            foreach (FieldMapping fieldMapping in m_data.SelectedTableFieldsMapping.Where(oo => oo.UseField))
            {
                // Station keys whose source is numeric or Unknown take the source type as
                // destination type, so CompareTypes sees equal types and they pass; any other
                // source type is compared unchanged.
                if (fieldMapping.IsStationFK)
                {
                    if (fieldMapping.SourceType.IsNumeric() || fieldMapping.SourceType == Data.DataType.Unknown)
                    {
                        fieldMapping.DestinationType = fieldMapping.SourceType;
                    }
                }
                if (!CompareTypes(fieldMapping.SourceType, fieldMapping.DestinationType))
                {
                    // A station mismatch is always an error; other mismatches are only information
                    // and are not reported for an EDD instance, though allTypesValid still becomes
                    // false.
                    if (fieldMapping.IsStationFK)
                    {
                        FireValidatedEvent(ValidationResultType.Error, Resources.msgValidatingMappedTypes, Resources.msgInvalidStationTypeMapped);
                    }
                    else if (!IsEDDInstance)
                    {
                        String message = String.Format(Resources.msgDifferentDataTypeFound, fieldMapping.SourceColumnName, fieldMapping.SourceType, fieldMapping.DestinationColumnName, fieldMapping.DestinationType);

                        //Allow even though types in the file to be imported does not match with underline database column type because the 
                        //import process will handle data 'type conversion'
                        FireValidatedEvent(ValidationResultType.Information, Resources.msgValidatingMappedTypes, message);
                    }
                    allTypesValid = false;
                }
            }
            if (m_data.ParentTableFieldsMapping != null)
            {
                foreach (FieldMapping fieldMapping in m_data.ParentTableFieldsMapping.Where(oo => oo.UseField))
                {
                    if (fieldMapping.IsStationFK)
                    {
                        if (fieldMapping.SourceType.IsNumeric() || fieldMapping.SourceType == Data.DataType.Unknown)
                        {
                            fieldMapping.DestinationType = fieldMapping.SourceType;
                        }
                    }
                    // Same rules as for the selected table, except that non-station mismatches are
                    // reported even for an EDD instance and other resource titles are used.
                    if (!CompareTypes(fieldMapping.SourceType, fieldMapping.DestinationType))
                    {
                        if (fieldMapping.IsStationFK)
                        {
                            FireValidatedEvent(ValidationResultType.Error, Resources.Error, Resources.msgInvalidStationTypeMapped);
                        }
                        else
                        {
                            String message = String.Format(Resources.msgDifferentDataTypeFound, fieldMapping.SourceColumnName, fieldMapping.SourceType, fieldMapping.DestinationColumnName, fieldMapping.DestinationType);
                            //Allow even though types in the file to be imported does not match with underline database column type because the 
                            //import process will handle data 'type conversion'
                            FireValidatedEvent(ValidationResultType.Information, Resources.InformationIssue, message);
                        }
                        allTypesValid = false;
                    }
                }
            }
            return allTypesValid;
        }

        private void GetUserAgreementOnStationIdentifier()
        {
            DataType stationFieldDataType;
            try
            {
                // Finds the mapping whose destination column is named Station; without one, String
                // is assumed, and any exception here, such as a null DestinationColumnName, yields
                // Unknown.
                FieldMapping stationField = m_data.SelectedTableFieldsMapping.Where(oo => oo.DestinationColumnName.Equals("Station")).FirstOrDefault();
                if (stationField == null)
                {
                    stationFieldDataType = DataType.String;
                }
                else
                {
                    stationFieldDataType = stationField.SourceType;
                }
            }
            catch
            {
                stationFieldDataType = DataType.Unknown;
            }
            // EDD: an undefined or alphanumeric type keys stations by name, a numeric type by id,
            // and any other type is rejected.
            if (this.IsEDDInstance)
            {
                if (stationFieldDataType == DataType.Unknown || stationFieldDataType == DataType.String)
                {
                    m_data.UseStationNameAsKey = true;
                }
                else if (stationFieldDataType.IsNumeric())
                {
                    m_data.UseStationNameAsKey = false;
                }
                else
                {
                    throw new ArgumentException(String.Format("'{0}' is not a valid station data type.", stationFieldDataType.ToString()));
                }
            }
            else if (m_data.SelectedTable.IsStationTable() || stationFieldDataType == DataType.Unknown || stationFieldDataType == DataType.String)
            {
                m_data.UseStationNameAsKey = true;
                if (!this.IsEDDInstance)
                {
                    FireValidatedEvent(ValidationResultType.Information, Resources.msgValidatingStationKey, Resources.msgStationNameAsIdentifier);
                }
            }
        }

        /// <summary>
        /// Equal types match and two date/time types match each other; otherwise only two numeric
        /// types match, so String to a numeric type fails, and a date/time type against String
        /// falls to the numeric test and fails too.
        /// </summary>
        private bool CompareTypes(DataType sourceType, DataType destinationType)
        {
            if (sourceType != destinationType)
            {
                if (!sourceType.IsDateAndOrTime() || !destinationType.IsDateAndOrTime())
                {
                    return (sourceType.IsNumeric() && destinationType.IsNumeric());
                }
            }
            return true;
        }
    }
}
