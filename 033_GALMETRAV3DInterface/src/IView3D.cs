using System;

namespace GALMETRA.V3D.Interface
{

    /// <summary>
    /// A 3D view is also a model of the objects it shows and a legend host.
    /// </summary>
    public interface IView3D : IIdentifiable, IViewer, IModel, ILegendManager
    {
        /// <summary>
        /// Builds the style pages for one data object in this viewer.
        /// </summary>
        void RegisterStyleSettingsPageControls(object dataObject, Guid viewerId);

        /// <summary>
        /// Redraws the object with this id after its data changes.
        /// </summary>
        void UpdateObject(Guid dataObjectId);

        /// <summary>
        /// Attribute to render method need to be called when the attribute given is the 
        /// current Attribute to render for objects like rasters and text data labels. For example 
        /// if attribute "Value" is currently being displayed and it is changed to "Value2"
        /// in the view this method should be called with "Value2" as parameter so that the 
        /// rasters and text data labels can change to the new attribute
        /// </summary>
        /// <param name="attribute"></param>
        void AttributeToRenderChanged(string attribute);

        /// <summary>
        /// Attribute to render method need to be called when the attribute given is the 
        /// current style to display grid representation in the view. 
        /// </summary>
        /// <param name="style"></param>
        void GridRepresentationStyleChanged(string style);

        /// <summary>
        /// True when the view is hosted inside another view.
        /// </summary>
        bool IsEmbedded{get; set;}

        /// <summary>
        /// Repaints the scene
        /// </summary>
        void Update();
    }
}
