using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;

namespace GALMETRA.DataManagement.ParametersEditor.Views
{
    /// <summary>
    /// Interface for components that can add paramters to the forms
    /// </summary>
    public interface IParameterAdder
    {
        /// <summary>
        /// Add parameters to the form
        /// </summary>
        /// <param name="parameters">The parameters to add</param>
        void AddParameters(List<MasterParameter> parameters);
    }
}
