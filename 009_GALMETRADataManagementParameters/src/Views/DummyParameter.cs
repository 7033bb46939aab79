/*
 * Holds a plain, settable set of parameter values that implements IParameter, with every property
 * a simple auto-property. An instance is either built empty or filled by copying most values from
 * another IParameter, so it can stand in wherever an IParameter is expected without keeping a link
 * to its source object.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.ParametersEditor.Views
{
    class DummyParameter : IParameter, ICloneable
    {
        #region Public properties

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
        public double Valency { get; set; }
        public string DisplayFormat { get; set; }
        public double NaturalMax { get; set; }
        public double NaturalMin { get; set; }
        public bool NaturalRangeDefined { get; set; }
        public bool IsCalculatable { get; set; }
        public double? Solubility { get; set; }
        public double? PMV { get; set; }
        /// <summary>
        /// Each get builds a new empty list, so units added to the returned list are not kept and
        /// callers always see zero supported units.
        /// </summary>
        public List<IUnitItem> SupportedUnits
        {
            get 
            {
                return new List<IUnitItem>();
            }
        }
        #endregion

        #region Initialization Constructors

        public DummyParameter()
        {
        }

        /// <summary>
        /// Copies values one by one from p, which must not be null; Unit is shared by reference,
        /// and Tag, Solubility and PMV are not copied, so they keep their defaults.
        /// </summary>
        public DummyParameter(IParameter p)
        {
            Id = p.Id;
            Name = p.Name;
            InternalName = p.InternalName;
            Description = p.Description;
            Formula = p.Formula;
            FormulaWeight = p.FormulaWeight;
            CASRegistryNumber = p.CASRegistryNumber;
            Unit = p.Unit;
            Type = p.Type;
            Valency = p.Valency;
            DisplayFormat = p.DisplayFormat;
            NaturalMax = p.NaturalMax;
            NaturalMin = p.NaturalMin;
            NaturalRangeDefined = p.NaturalRangeDefined;
            IsCalculatable = p.IsCalculatable;
        }

        #endregion

        #region Methods
        public object Clone()
        {
            throw new NotImplementedException();
        }

        #endregion 
    }
}
