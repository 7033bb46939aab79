/*
 * Names the stored configuration keys: the default project path and the last opened files.
 */
namespace telnetia.aoc.business.configuration {
	public enum ConfigurationProperty {
		DefaultProjectPath,
		LastOpenFiles
	}
}
