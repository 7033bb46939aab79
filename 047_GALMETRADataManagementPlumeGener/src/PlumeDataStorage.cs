/*
 * Builds 3D plume data in two forms at once: a TMGStorage tree of regions, entities, cubes and
 * surfaces, and the storage file held by TMGStorageProvider, into which each surface writes its
 * array. CreateDataStorage must come first, AddRegion before any call naming that region,
 * AddEntity before AddDataCube, AddDataCube before AddDataSurface, and Save3DCatalog before
 * Release. Each step depends on names or ids recorded by an earlier one. The dictionaries map
 * region names to grid sizes and ids to tree nodes, so callers pass only plain names and integer
 * ids.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
    internal class PlumeDataStorage
    {
        public bool CreateDataStorage(string fileName)
        {
            //>---interface over NUG to write out 3D data
            TMGStorageProvider.m_file_name = fileName;
            // The file name is set before the first Get. If an earlier storage was not released,
            // Get returns that one and fileName has no effect.
            m_storage = new TMGStorage();
            m_data_storage = TMGStorageProvider.Get();

            return m_data_storage != null;
        }

        public void AddRegion(string extentName, double[] extent, int length,
                              double[] xLoc, int xLength, double[] yLoc, int yLength)
        {
            TMGRegion region = m_storage.AddRegion(extentName, extent, xLoc, yLoc);
            m_regions_by_name.Add(extentName, region);

            // The column count comes from the x locations and the row count from the y locations;
            // giving a region name twice throws from Add.
            m_ncol.Add(extentName, xLoc.Length);
            m_nrow.Add(extentName, yLoc.Length);
        }

        public int AddElevations(string extentName, double[] zLoc)
        {
            TMGCube cube = m_storage.AddElevationCube(extentName);
            m_nlayer.Add(extentName, zLoc.Length);

            // Each elevation value becomes one flat layer of nrow by ncol cells, all equal to z;
            // for a 3 by 4 region and zLoc {0, -10} this writes two 3×4 surfaces, one all 0 and
            // one all -10.
            foreach (double z in zLoc)
            {
                var e = new TMGSurface(extentName, "Surface");
                // These must be set before AddData, which passes Property and Field to the storage
                // write.
                e.SetAttribute("Property", "$Cube");
                e.SetAttribute("Field", "$Elevation");
                var myConstElev = new double[m_nrow[extentName], m_ncol[extentName]];
                for (int row = 0; row < m_nrow[extentName]; row++)
                    for (int col = 0; col < m_ncol[extentName]; col++)
                        myConstElev[row, col] = z;

                e.AddData(myConstElev);
                // Relies on the elevation cube created at the top of this method, because
                // TMGStorage.AddElevation adds to the grid's existing elevation cube.
                m_storage.AddElevation(extentName, e);

            }

            return cube.GetId();
        }

        public int AddEntity(string extentName, string category, string caption, string description)
        {
            TMGEntity entity = m_storage.AddEntity(extentName, category, caption, description);
            m_entities[entity.GetId()] = entity;
            return entity.GetId();
        }

        public int AddDataCube(int entityId, double refTime)
        {

            // Create a new Data Cube. Each Data Cube will have
            // one or more data surfaces.

            if (!m_entities.ContainsKey(entityId))
            {
                // -1 signals an id that AddEntity on this object did not return.
                return -1;
            }
            TMGEntity entity = m_entities[entityId];
            // The entity's base name is its region name, because entities take the base name of
            // the grid that creates them; this routes the cube into that region's grid.
            TMGCube cube = m_storage.AddDataCube(entity.GetBaseName(), entityId, refTime);

            m_data_cubes[cube.GetId()] = cube;
            m_cube_entities[cube.GetId()] = entity;
            return cube.GetId();
        }

        public int AddDataSurface(int cubeID, double[,] dataSurface)
        {
            // Create a new Data Surface. The dimensions of the data
            // array must be the same as the number of cells asociated
            // with the DataStorage Object associated with this surface.

            if (!m_data_cubes.ContainsKey(cubeID))
            {
                return 0;
            }

            TMGCube cube = m_data_cubes[cubeID];
            var surface = new TMGSurface(cube.GetBaseName(), "Surface");

            // The array is written to the storage file at once; this surface has no Property or
            // Field attributes, so null is passed for both.
            surface.AddData(dataSurface);
            cube.AddSurface(surface);

            // Widens the owning entity's Min and Max attributes so they also cover this surface.
            m_cube_entities[cube.GetId()].UpdateMinMax(dataSurface);
            return surface.GetId();
        }

        public void Save3DCatalog()
        {
            string catalog = TMGCatalog.SaveToString(m_storage);
            // SetCatalogItem ignores a name it already holds, so on one storage only the first
            // save under "Catalog3D" reaches the file.
            m_data_storage.SetCatalogItem("Catalog3D", catalog);
        }

        public void Release()
        {
            m_data_storage?.Release();
            m_data_storage = null;
            m_storage = null;
            //need to reset to null for creating file pointer again
            TMGStorageProvider.Release();
        }

        private TNUGStorage m_data_storage;
        private TMGStorage m_storage;
        private readonly Dictionary<string, TMGRegion> m_regions_by_name = new Dictionary<string, TMGRegion>();
        private readonly Dictionary<int, TMGCube> m_data_cubes = new Dictionary<int, TMGCube>();
        private readonly Dictionary<int, TMGEntity> m_entities = new Dictionary<int, TMGEntity>();
        private readonly Dictionary<int, TMGEntity> m_cube_entities = new Dictionary<int, TMGEntity>();
        private readonly Dictionary<string, int> m_ncol = new Dictionary<string, int>();
        private readonly Dictionary<string, int> m_nrow = new Dictionary<string, int>();
        private readonly Dictionary<string, int> m_nlayer = new Dictionary<string, int>();
        public const int NO_ERROR = 0;
    }
}
