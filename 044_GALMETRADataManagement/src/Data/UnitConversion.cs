/*
 * Pairs a source unit id with a target unit id for a conversion; both are set only by the
 * constructor and cannot change afterwards.
 */
using System;

namespace GALMETRA.DataManagement.Data
{
    public class UnitConversion
    {
        #region Private Fields

        private Int32 m_sourceUnit;
        private Int32 m_targetUnit;

        #endregion

        #region Public Properties
        
        public Int32 SourceUnit
        {
            get { return m_sourceUnit; }
        }
        
        public Int32 TargetUnit
        {
            get { return m_targetUnit; }
        }

        #endregion

        #region Constructor

        public UnitConversion(Int32 sourceUnit, Int32 targetUnit)
        {
            m_sourceUnit = sourceUnit;
            m_targetUnit = targetUnit;            
        }

        #endregion
    }
}
