/*
 * Line geometry object whose schema is built from the line shape type at construction; its
 * ObjectSchema property just returns the base schema unchanged.
 */
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.Constants;
using GALMETRA.V3D.GeoCalc;
using GALMETRA.V3D.GeoCalc.IGeometrySupport;

namespace GALMETRA.V3D.Backbone.GeometrySupport
{
    public class LineGeometryObject : GeometryObject
    {
        public LineGeometryObject()
            : base(new GeometrySchema(GeometryShemaType.line))
        {
        }

        public override IGeometrySchema ObjectSchema
        {
            get
            {
                return base.ObjectSchema;
            }
        }
    }
}
