/*
 * Round-trips data through the netCDF file wrapper. A variable is defined with an unlimited first
 * dimension, two 2D slices are written along it, and a variable attribute and a global attribute
 * are added. The file is then reopened read-only to check values and dimension sizes. A second
 * test shows that Sync in define mode writes the definitions where another handle can read them.
 */
using System.IO;
using GALMETRA.NetCDF;
using Xunit;

namespace GALMETRA.Tests.NetCDF
{
    public class NCFileTests
    {
        [Fact]
        public void WritesAndReadsBackA2DSliceAndAttributes()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".nc");
            try
            {
                using (var file = new NCFile(path, NCFile.FileMode.New))
                {
                    // A length of 0 makes "time" the unlimited dimension, which grows with each
                    // slice written. After two slices DimSizes reports 2 for it.
                    file.DefineVariable<double>("conc", new[] { new NCDimension("time", 0), new NCDimension("y", 2), new NCDimension("x", 3) });
                    // Six values fill the 2 by 3 y-x plane row by row. The last argument is the
                    // position along the first dimension.
                    file.Write2DSlice("conc", new double[] { 1, 2, 3, 4, 5, 6 }, 0);
                    file.Write2DSlice("conc", new double[] { 7, 8, 9, 10, 11, 12 }, 1);
                    file.PutAttribute("conc", "scale", new[] { 2.5 });
                    // A null variable name puts the attribute on the file itself rather than on a
                    // variable.
                    file.PutStringAttribute(null, "title", "plume");
                }

                // Disposing the writer above closes the file, so this second open reads what was
                // written.
                using (var file = new NCFile(path, NCFile.FileMode.ReadOnly))
                {
                    file.Read2DSlice("conc", out double[] slice, 1);
                    Assert.Equal(new double[] { 7, 8, 9, 10, 11, 12 }, slice);
                    file.GetAttribute("conc", "scale", out double[] scale);
                    Assert.Equal(new[] { 2.5 }, scale);
                    file.GetStringAttribute(null, "title", out string title);
                    Assert.Equal("plume", title);
                    Assert.Equal(new ulong[] { 2, 2, 3 }, file.DimSizes);
                    // Asking for a variable that does not exist gives null rather than an
                    // exception.
                    Assert.Null(file["z"]);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary file is left behind.
                File.Delete(path);
            }
        }

        [Fact]
        public void SyncInDefineModeWritesTheDefinitions()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".nc");
            try
            {
                using (var writer = new NCFile(path, NCFile.FileMode.New))
                {
                    // Define mode is entered explicitly so that the attribute, and the Sync after
                    // it, happen while definitions are still open.
                    writer.EnterDefineMode();
                    writer.PutStringAttribute(null, "title", "plume");
                    writer.Sync();

                    // A second handle sees only what Sync put on disk.
                    using (var reader = new NCFile(path, NCFile.FileMode.ReadOnly))
                    {
                        reader.GetStringAttribute(null, "title", out string title);
                        Assert.Equal("plume", title);
                    }
                }
            }
            finally
            {
                // The reader is already disposed inside the writer's using block, and the writer
                // is disposed before this runs.
                File.Delete(path);
            }
        }
    }
}
