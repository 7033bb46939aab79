/*
 * Extends the symbol property adapter with a value range and a label, shown in the grid as From,
 * To and Label. Each property follows the base pattern: the inherited m_symbolInstance flag picks
 * whether the wrapped Symbol or the wrapped DataRow is read or written.
 */
using System;
using System.ComponentModel;
using System.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.PlotModule
{
    class ParameterDisplaySymbol : DisplaySymbol
    {
        public ParameterDisplaySymbol(Symbol source) : base(source)
        {
        }

        public ParameterDisplaySymbol(DataRow source) : base(source)
        {
        }

        /// <summary>
        /// Both range bounds stay strings in either source; nothing here parses or compares them,
        /// so From is not required to be less than To.
        /// </summary>
        [Category("Range")]
        [DisplayName("From")]
        public string Value1
        {
            get
            {
                return m_symbolInstance ? m_source.Value1 : m_sourceRow["Value1"].ToString();
            }

            set
            {
                if (m_symbolInstance)
                    m_source.Value1 = value;
                else
                    m_sourceRow["Value1"] = value;
            }
        }

        [Category("Range")]
        [DisplayName("To")]
        public string Value2
        {
            get
            {
                return m_symbolInstance ? m_source.Value2 : m_sourceRow["Value2"].ToString();
            }

            set
            {
                if (m_symbolInstance)
                    m_source.Value2 = value;
                else
                    m_sourceRow["Value2"] = value;
            }
        }

        /// <summary>
        /// It has no Category attribute, so the grid places it in its default group.
        /// </summary>
        public string Label
        {
            get
            {
                return m_symbolInstance ? m_source.Label : m_sourceRow["Label"].ToString();
            }

            set
            {
                if (m_symbolInstance)
                    m_source.Label = value;
                else
                    m_sourceRow["Label"] = value;
            }
        }
    }
}
