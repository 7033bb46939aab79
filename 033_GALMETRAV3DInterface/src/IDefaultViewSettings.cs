/*
 * Applies the default settings to the viewer identified by a Guid.
 */
using System;

namespace GALMETRA.V3D.Interface
{
    public interface IDefaultViewSettings
    {
        void SetDefaultSettings(Guid viewerId);
    }
}
