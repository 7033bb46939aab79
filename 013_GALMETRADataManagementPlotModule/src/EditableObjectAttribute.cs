using System;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Marks a settings interface whose values the plot settings pages edit in place.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public sealed class EditableObjectAttribute : Attribute
    {
    }
}
