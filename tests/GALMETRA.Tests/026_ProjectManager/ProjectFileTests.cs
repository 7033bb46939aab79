/*
 * Checks Project.ReadProjectFile on two older XML project layouts, and on a file written by
 * SaveProjectFile and then renamed. Each test works in its own random temp folder.
 */
using System.IO;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager;
using Xunit;

namespace GALMETRA.Tests.ProjectManager
{
    public class ProjectFileTests
    {
        [Fact]
        public void LegacyProjectFileIsParsedAndALocalDbServerBecomesTheLocalDatabaseType()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.026", Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Legacy.xml");
            // The Station attribute holds the connection string. Data Source (localdb)\v11 becomes
            // DataSource, Initial Catalog WellsDb becomes Database, and Integrated Security=SSPI
            // sets UsesIntegratedSecurity.
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Project ID=\"7\" Name=\"Wells\" DataSourceType=\"Microsoft SQLServer\" " +
                "Station=\"Data Source=(localdb)\\v11;Initial Catalog=WellsDb;Integrated Security=SSPI\" />");

            Project project = Project.ReadProjectFile(file);

            Assert.Equal(7, project.Id);
            Assert.Equal("(localdb)\\v11", project.DataSource);
            Assert.Equal("WellsDb", project.Database);
            Assert.True(project.UsesIntegratedSecurity);
            // The file stores "Microsoft SQLServer", but a localdb server turns the type into
            // Local Database.
            Assert.Equal("Local Database", project.DataSourceType);
        }

        [Fact]
        public void LegacyProjectFileWithoutAConnectionStringIsRead()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.026", Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Bare.xml");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Project ID=\"3\" Name=\"Bare\" />");

            Project project = Project.ReadProjectFile(file);

            // Without a connection string there is no data source, and the type falls back to
            // Microsoft SQLServer.
            Assert.Null(project.DataSource);
            Assert.Equal("Microsoft SQLServer", project.DataSourceType);
        }

        [Fact]
        public void SavedProjectIsReadBackUnderTheNameOfItsFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.026", Path.GetRandomFileName());
            var project = new Project { Name = "Site", ProjectFolderPath = folder, DataSourceType = "SQLite", DataSource = folder, Database = "Site.db" };

            project.SaveProjectFile();
            // The extension is the running product's (tests may have set another product before).
            string renamed = Path.Combine(folder, "Renamed" + FilesAndFolders.ProjectExtension);
            File.Move(project.FullProjectPath, renamed);
            // When read back, the name comes from the file name "Renamed", not from the "Site" it
            // was saved with, while the folder, type and database keep their saved values.
            Project read = Project.ReadProjectFile(renamed);

            Assert.Equal("Renamed", read.Name);
            Assert.Equal(folder, read.ProjectFolderPath);
            Assert.Equal("SQLite", read.DataSourceType);
            Assert.Equal("Site.db", read.Database);
        }
    }
}
