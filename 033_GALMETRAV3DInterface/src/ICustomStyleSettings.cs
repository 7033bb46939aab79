using System;

namespace GALMETRA.V3D.Interface
{
    //To use this, create an internal class that is keyed to the View class and holds the added settings.
    //Filter that class out in IDefaultStyleSettings and Add these methods to make the connections.
    //CustomStyleSettingsImp.cs will provide an example of how this can be done.
    public interface ICustomStyleSettings
    {
        //Creates Style Settings Pages for added custom settings
        void RegisterExternalSettings(Guid viewId, string viewType);

        //Fills Style Settings Pages with settings
        void RegisterExternalSettingsPageControls(Guid viewId, string viewType);

        //Updates data settings
        void Update(Guid viewId);
    }
}
