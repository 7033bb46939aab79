/*
 * Implements IParameter with plain auto-properties and no logic of its own, so every member can be
 * set freely. It prints as its Name, and cloning copies only that Name.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    class FakeParameter : IParameter, ICloneable
    {
        #region IParameter Members

        public int Id { get; set; }

        public string Name { get; set; }

        public string InternalName { get; set; }

        public string Description { get; set; }

        public string Formula { get; set; }

        public double? FormulaWeight { get; set; }

        public string CASRegistryNumber { get; set; }

        public IUnitItem Unit { get; set; }

        public ParameterType Type { get; set; }

        public object Tag { get; set; }

        #endregion

        #region IParameter Members


        public double Valency { get; set; }

        public string DisplayFormat { get; set; }

        public double NaturalMax { get; set; }

        public double NaturalMin { get; set; }

        public bool NaturalRangeDefined { get; set; }

        public bool IsCalculatable { get; set; }

        public List<IUnitItem> SupportedUnits { get; set; }

        #endregion

        public override string ToString()
        {
            return this.Name;
        }

        #region ICloneable Members

        /// <summary>
        /// The clone carries only Name. Every other property, including Id, Unit and
        /// SupportedUnits, keeps its default value in the copy.
        /// </summary>
        public object Clone()
        {
            FakeParameter clone = new FakeParameter
            {
                Name = this.Name
            };
            return clone;
        }

        #endregion
    }
}
