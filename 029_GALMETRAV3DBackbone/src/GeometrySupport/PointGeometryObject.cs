/*
 * Point geometry object whose schema is built from the point shape type at construction; its
 * ObjectSchema property just returns the base schema unchanged.
 */
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Interface.Constants;
using GALMETRA.V3D.GeoCalc;
using GALMETRA.V3D.GeoCalc.IGeometrySupport;

namespace GALMETRA.V3D.Backbone.GeometrySupport
{
    public class PointGeometryObject : GeometryObject
    {
        public PointGeometryObject()
            : base(new GeometrySchema(GeometryShemaType.point))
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
