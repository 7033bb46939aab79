using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.Chemistry;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALMETRA.DataManagement.ParametersEditor
{
    /// <summary>
    /// View interface for the ParameterListEditorView.
    /// </summary>
    public interface IParameterListEditorView : ICanCloseView
    {
        /// <summary>
        /// Parameter Group Collection being passed in from the controller.
        /// </summary>
        List<ParameterGroup> ParameterGroupsCollection { set; }

        /// <summary>
        /// User Groups Collection being passed in from the controller.
        /// Means groups that user did not create or import.
        /// </summary>
        List<ParameterGroup> UserGroupsCollection { set; }

        /// <summary>
        /// View of the parameter groups selected.
        /// </summary>
        ParameterGroup SelectedParameterGroup { get; }

        /// <summary>
        /// The parameter collection being passed in from  the controller.
        /// </summary>
        BindingList<IParameter> ParameterCollection { set; }

        /// <summary>
        /// View of the parameter groups.
        /// </summary>
        ParameterGroup ActiveParameterGroup { get; set; }

        /// <summary>
        /// Enabled value being passed in from the controller.
        /// </summary>
        bool Enabled { set; }

        /// <summary>
        /// Closes the view
        /// </summary>
        void CloseView();
    }
}
