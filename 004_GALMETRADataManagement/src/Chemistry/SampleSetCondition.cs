/*
 * Represents one leaf condition in a sample-set filter and renders it as readable text. A
 * condition either compares a parameter with a value through an Operator token, or tests whether a
 * parameter, a parameter group or any parameter exceeds a named standard. Parameter and
 * ParameterGroup are left out of JSON and their ids are serialized instead. Setting an id during
 * deserialization resolves the object again through ChemicalServices.Parameters.
 */
namespace GALMETRA.DataManagement.Chemistry {
    using System;
    using System.Collections.Generic;
    using GALMETRA.DataManagement.Core.Services;
    using Newtonsoft.Json;

    public class SampleSetCondition : IConditionPart {
        /// <summary>
        /// Returns -1 when no parameter is set; the setter replaces Parameter with whatever the
        /// service returns for the id.
        /// </summary>
        public int ParameterId {
            get {
                if(this.Parameter == null) {
                    return -1;
                }
                return this.Parameter.Id;
            }
            set {
                this.Parameter = GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.GetParameter(value);
            }
        }

        /// <summary>
        /// Returns 0 when no group is set, unlike the -1 that ParameterId uses.
        /// </summary>
        public int GroupId {
            get {
                if(this.ParameterGroup == null) {
                    return 0;
                }
                return this.ParameterGroup.Id;
            }
            set {
                this.ParameterGroup = GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.GetParameterGroup(value);
            }
        }

        [JsonIgnore]
        public IParameter Parameter { get; set; }

        [JsonIgnore]
        public IParameterGroup ParameterGroup { get; set; }

        public string Operator { get; set; }

        public string Value { get; set; }

        public ConditionType Type { get; set; }

        public string StandardName { get; set; }

        /// <summary>
        /// A leaf has no child parts: Parts is null and Remove always returns false.
        /// </summary>
        public List<IConditionPart> Parts {
            get { return null; }
        }

        public bool Remove(IConditionPart partToRemove) { return false; }

        [JsonIgnore]
        public ConditionGroup Parent { get; set; }

        public string TargetField { get; set; }

        public bool AndStatement { get; set; } = true;

        /// <summary>
        /// Prefixes "AND " or "OR ", chosen by AndStatement, when includeConnector is true;
        /// ToString always includes it. For a parameter condition on Ca with TargetField "Value",
        /// operator "=" and Value "5", the text is the connector, "Ca Value", the localized EqualTo
        /// label, "5" and the unit's short name.
        /// </summary>
        public string GetCommandString(bool includeConnector) {
            string connector = string.Empty;
            if(includeConnector) {
                connector = (AndStatement ? "AND " : "OR ");
            }

            if(this.Type == ConditionType.ParameterValue) {
                string op = Operators.Internationalize(this.Operator);
                string field = string.Empty;
                // Station and Sample parameters leave TargetField out of the text, while other
                // types put it after the name. A ParameterValue condition needs Parameter set, or
                // this line throws NullReferenceException.
                if(this.Parameter.Type != ParameterType.Station && this.Parameter.Type != ParameterType.Sample) {
                    field = (" " + this.TargetField );
                }
                // Unary operators such as IsNull print no value. The unit is appended only when
                // the target field is exactly "Value" and the parameter has a unit.
                if(Operators.IsUnary(this.Operator)) {
                    return connector + this.Parameter.InternalName + field + " " + op;
                } else if( this.Parameter.Unit != null && string.Equals(this.TargetField, "Value")) {
                    return connector + this.Parameter.InternalName + field + " " + op + " " + this.Value + " " + this.Parameter.Unit.ShortName;
                } else {
                    return connector + this.Parameter.InternalName + field + " " + op + " " + this.Value;
                }
            } else {

                // A group takes precedence over a parameter; when neither is set, the resource's
                // any-parameter text fills the name slot.
                if(this.ParameterGroup != null) {
                    return connector + string.Format(GALMETRA.DataManagement.Core.Properties.Resources.ParametersInGroupExceedStandard, this.ParameterGroup.GroupName, this.StandardName);
                } else if(this.Parameter == null) {
                    return connector + string.Format(GALMETRA.DataManagement.Core.Properties.Resources.ParameterExceedsStandard, GALMETRA.DataManagement.Core.Properties.Resources.AnyParameter, this.StandardName);
                } else {
                    return connector + string.Format(GALMETRA.DataManagement.Core.Properties.Resources.ParameterExceedsStandard, this.Parameter.InternalName, this.StandardName);
                }
            }
        }

        public override string ToString() {
            return GetCommandString(true);
        }

        /// <summary>
        /// Copies references, so the clone shares Parameter and ParameterGroup with the original;
        /// Parent is not copied and stays null.
        /// </summary>
        public IConditionPart Clone() {
            return new SampleSetCondition() {
                Parameter = this.Parameter,
                ParameterGroup = this.ParameterGroup,
                Operator = this.Operator,
                Value = this.Value,
                Type = this.Type,
                StandardName = this.StandardName,
                AndStatement = this.AndStatement,
                TargetField = this.TargetField
            };
        }
    }
}
