using System.Runtime.CompilerServices;

// The core modules set the CoreServices properties whose setters are internal: the domain model
// sets Data, the project manager Project and the help module Help, each in its Load.
[assembly: InternalsVisibleTo("GALMETRA.DataManagement.DomainModel")]
[assembly: InternalsVisibleTo("GALMETRA.DataManagement.ProjectManager")]
[assembly: InternalsVisibleTo("GALMETRA.DataManagement.HelpModule")]
