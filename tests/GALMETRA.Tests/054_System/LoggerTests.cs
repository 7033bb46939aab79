/*
 * Checks which entries Logger writes at a given level, the order in which it writes an exception
 * chain, and how it rolls a full file aside into dated copies. The tests read the log back through
 * LogFilePath. xUnit runs the tests of one class one after another, so these tests never change
 * the static settings at the same time.
 */
using System;
using System.IO;
using System.Linq;
using GALMETRA.Common;
using Xunit;

namespace GALMETRA.Tests.Common
{
    /// <summary>
    /// Logger is static: each test points it at a folder of its own and restores the settings.
    /// </summary>
    public class LoggerTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "galmetra-logger-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The level and limits are read when the instance is built, before the test changes them,
        /// so Dispose can put them back.
        /// </summary>
        private readonly LoggingLevel m_level = Logger.LoggingLevel;
        private readonly int m_maxBytes = Logger.MaxBytesPerFile;
        private readonly int m_maxFiles = Logger.MaxNumberOfFiles;

        public LoggerTests()
        {
            Logger.LogFileFolder = m_folder;
            Logger.LogFile = "test.log";
        }

        public void Dispose()
        {
            Logger.LoggingLevel = m_level;
            Logger.MaxBytesPerFile = m_maxBytes;
            Logger.MaxNumberOfFiles = m_maxFiles;
            Logger.LogFileFolder = null;
            Logger.LogFile = "application.log";
            // The check makes the cleanup work whether or not the folder was ever created.
            if (Directory.Exists(m_folder))
                Directory.Delete(m_folder, true);
        }

        [Fact]
        public void WritesEntriesUpToTheLevelAndSkipsMoreDetailedOnes()
        {
            // At Warning, warnings are written, while information and Medium entries count as more
            // detailed and are skipped.
            Logger.LoggingLevel = LoggingLevel.Warning;

            // The format argument is filled in, so the text written is "disk C almost full".
            Logger.LogWarning("disk {0} almost full", "C");
            Logger.LogInformation("opened project");
            Logger.LogMessage("medium note", LoggingLevel.Medium);
            Logger.LogException(new InvalidOperationException("outer", new ArgumentException("inner")), "while saving");

            string log = File.ReadAllText(Logger.LogFilePath);
            Assert.Contains("disk C almost full", log);
            Assert.DoesNotContain("opened project", log);
            Assert.DoesNotContain("medium note", log);
            // The inner exception is written before the outer one.
            Assert.True(log.IndexOf("while saving") < log.IndexOf("inner"));
            Assert.True(log.IndexOf("inner") < log.IndexOf("outer"));
        }

        [Fact]
        public void RollsAFullFileAsideAndKeepsFewerDatedFilesThanTheLimit()
        {
            Logger.LoggingLevel = LoggingLevel.Information;
            // Ten bytes is less than any single entry, so each new entry rolls the previous file
            // aside.
            Logger.MaxBytesPerFile = 10;
            Logger.MaxNumberOfFiles = 3;

            for (int i = 0; i < 6; i++)
                Logger.LogMessage("entry " + i);

            var dated = Directory.GetFiles(m_folder, "log *.txt");
            // With a limit of three files, at most two dated files stay beside the current one.
            Assert.InRange(dated.Length, 1, 2);
            // The current file holds only the last entry; the one before was set aside.
            Assert.Contains("entry 5", File.ReadAllText(Logger.LogFilePath));
            Assert.DoesNotContain("entry 4", File.ReadAllText(Logger.LogFilePath));
            Assert.Contains(dated, f => File.ReadAllText(f).Contains("entry 4"));
        }
    }
}
