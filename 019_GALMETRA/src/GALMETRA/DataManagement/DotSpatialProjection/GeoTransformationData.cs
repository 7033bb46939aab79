/*
 * Holds one geographic transformation record: its id, name, source and target datum and
 * coordinate-system codes, and whether it is the default. All values except the transform stage
 * are fixed by the constructor.
 */
using DotSpatial.Projections;

namespace GALMETRA.DataManagement.DotSpatialProjection
{
    public class GeoTransformationData
    {
        public int Id { get; private set; }
        public int DatumFrom { get; private set; }

        public int DatumTo { get; private set; }
        public int CoordSysFrom { get; private set; }
        public int CoordSysTo { get; private set; }
        public bool IsDefault { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// This is the only property with a public setter, and the constructor never assigns it, so
        /// it stays null until a stage is attached later.
        /// </summary>
        public IDatumTransformStage TransformStage { get; set; }

        public GeoTransformationData(int id, string name, int datumFrom, int datumTo, int coordSysFrom, int coordSysTo, bool isDefault)
        {
            Id = id;
            IsDefault = isDefault;
            DatumFrom = datumFrom;
            DatumTo = datumTo;
            CoordSysFrom = coordSysFrom;
            CoordSysTo = coordSysTo;
            Name = name;
        }
    }
}
