/*
 * These interfaces form a staged builder. AddSub on a bare element yields a semi-dressed one,
 * whose style or value calls yield a fully dressed one. Only that last stage offers AddElement,
 * which returns to the bare stage.
 */
using GALMETRA.V3D.Schemas;
using GALMETRA.V3D.Schemas.Constants;

namespace GALMETRA.V3D.Schemas.Geometry
{
    public interface IBareElement
    {
        ISemiDressedElement AddSub(SubElementType type, string key);
    }

    public interface ISemiDressedElement : IBareElement
    {
        IFullyDressedElement AddStyleSettings(string treePath, PageType pageType);
        IFullyDressedElement AddStyleSettings(string treePath, string settingsPath, PageType pageType);
        IFullyDressedElement AddCFValueElement(string key, string attributeType);

        Geometry Result { get; }
    }

    public interface IFullyDressedElement : ISemiDressedElement, IBareElement
    {
        IBareElement AddElement(string name, ElementType type);
        IBareElement AddElement(string name, ElementType type, Geometry parent); 
    }

    
}
