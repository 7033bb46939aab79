/*
 * Applies the default style settings to the view identified by a Guid.
 */
using System;

namespace GALMETRA.V3D.Interface
{
    public interface IDefaultStyleSettings
    {
        void SetDefaultStyleSettings(Guid viewId);
    }
}
