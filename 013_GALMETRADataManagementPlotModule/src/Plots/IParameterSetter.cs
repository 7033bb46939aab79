/*
 * Anything that accepts a chemistry parameter through a single setter method.
 */
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public interface IParameterSetter
    {

        void SetParameter(IParameter parameter);


    }

}
