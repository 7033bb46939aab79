/*
 * Exercises the infrastructure library's shared services: the persisted UserSettings, the
 * FilesAndFolders path helpers that build on them, and the string Encryptor. The settings tests
 * change the real user settings, so each one restores the old value in finally.
 */
using System;
using System.IO;
using GALMETRA.DataManagement.Infrastructure.Library;
using Xunit;

namespace GALMETRA.Tests.InfrastructureLibrary
{
    public class InfrastructureLibraryTests
    {
        [Fact]
        public void UserSettingsKeepASavedValueAcrossUpgrade()
        {
            string original = UserSettings.Default.UserEmailAddress;
            // A new value per run, so the assertion cannot pass on a value left by an earlier run.
            string value = "user" + Guid.NewGuid().ToString("N") + "@example.org";
            try
            {
                UserSettings.Default.UserEmailAddress = value;
                UserSettings.Default.Save();
                // Save, then Upgrade, then Reload: the saved value must survive both of the later
                // steps.
                UserSettings.Default.Upgrade();
                UserSettings.Default.Reload();
                Assert.Equal(value, UserSettings.Default.UserEmailAddress);
                // Also checks that a setting this test never touches still holds 1000.
                Assert.Equal(1000, UserSettings.Default.HghMaximumRecordsToLoad);
            }
            finally
            {
                UserSettings.Default.UserEmailAddress = original;
                // Saving again makes the restored value persist, not only the copy in memory.
                UserSettings.Default.Save();
            }
        }

        [Fact]
        public void FilesAndFoldersBuildPathsUnderTheTemplatesAndSettingsFolders()
        {
            string original = UserSettings.Default.TemplatesPath;
            string templates = Path.Combine(Path.GetTempPath(), "GalmetraTemplates" + Guid.NewGuid().ToString("N"));
            try
            {
                UserSettings.Default.TemplatesPath = templates;
                Assert.Equal(Path.Combine(templates, "Project"), FilesAndFolders.DatabaseTemplatesFolder);
                // Reading DatabaseTemplatesFolder is expected to create the folder as well, which
                // is why finally deletes it.
                Assert.True(Directory.Exists(Path.Combine(templates, "Project")));
                Assert.Equal(Path.Combine(templates, "Office"), FilesAndFolders.OfficeTemplatesFolderPath);

                string grid = FilesAndFolders.GridStationListViewSettingsFilePath("My Project");
                // The space in the project name becomes an underscore in the file name.
                Assert.Equal(Path.Combine(FilesAndFolders.UserApplicationFolder, "GridSettings", "My_Project_GridStationListViewSettingsFile.xml"), grid);
                // A blank project name gives back the grid settings folder itself, not a file
                // inside it.
                Assert.Equal(FilesAndFolders.GridSettingsFolderPath, FilesAndFolders.GridStationListViewSettingsFilePath(" "));
            }
            finally
            {
                UserSettings.Default.TemplatesPath = original;
                if (Directory.Exists(templates)) Directory.Delete(templates, true);
            }
        }

        [Fact]
        public void EncryptorDecryptsWhatItEncrypted()
        {
            Encryptor encryptor = Encryptor.GetInstance();
            string secret = "pa;ss=wörd \"1\"";
            string encrypted = encryptor.EncryptString(secret);
            Assert.NotEqual(secret, encrypted);
            Assert.Equal(secret, encryptor.DecryptString(encrypted));
            // Null input gives an empty string instead of throwing.
            Assert.Equal("", encryptor.EncryptString(null));
        }
    }
}
