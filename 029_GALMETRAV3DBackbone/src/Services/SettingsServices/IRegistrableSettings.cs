/*
 * Interface for settings that register under an object id, optionally with a viewer id.
 */
using System;

namespace GALMETRA.V3D.Backbone.Services.SettingsServices
{
    public interface IRegistrableSettings
    {
        void Register(Guid objectId);
        void Register(Guid objectId, Guid viewerId);
    }
}
