namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// What the legacy template upgrade worker of TemplateSettingsView is given: the legacy XML
    /// template, its MDB database and the file the upgraded template is written to.
    /// </summary>
    internal class UpgradeArguments
    {
        public string XmlPath { get; set; }

        public string MdbPath { get; set; }

        public string OutputPath { get; set; }
    }
}
