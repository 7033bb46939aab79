using System;
using System.IO;
using System.Threading;
using System.Linq;

namespace GALMETRA.Common {
	/// <summary>
	/// A static class used for logging information.
	/// </summary>
	public static class Logger {
		/// <summary>
		/// The current log file name.
		/// </summary>
		private static string m_logFileName = "application.log";

		/// <summary>
		/// The maximum number of bytes allowed written to each log file.
		/// </summary>
		private static int m_maxBytesPerFile = Convert.ToInt32(Math.Pow(1024, 3)); // 1 GB by default

		/// <summary>
		/// The maximum number of files allowed in the folder.
		/// </summary>
		private static int m_maxNumberOfFiles = 10;

		/// <summary>
		/// The current logging level.
		/// </summary>
		private static LoggingLevel m_level = LoggingLevel.Information;

		/// <summary>
		/// The mutex lock.
		/// </summary>
		private static Mutex m_lock = new Mutex();

		/// <summary>
		/// The internal file log file folder.
		/// </summary>
		private static string m_logFileFolder;

		/// <summary>
		/// Gets the log file folder used internally.
		/// </summary>
		private static string LogFileFolderInternal {
			get {
				if (string.IsNullOrWhiteSpace(m_logFileFolder)) {
					var executingAssembly = System.Reflection.Assembly.GetEntryAssembly();

					if (executingAssembly == null) {
						executingAssembly = System.Reflection.Assembly.GetCallingAssembly();
					}

					// The folder is resolved once and cached. Setting LogFileFolder to null or
					// whitespace makes the next read resolve it again.
					m_logFileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), executingAssembly.GetName().Name);
				}
				return m_logFileFolder;
			}
		}

		/// <summary>
		/// Gets the current log file path.
		/// </summary>
		/// <value>The log file path.</value>
		public static string LogFilePath {
			get {
				// This is read without the lock, so callers outside a locked section may see a
				// name or folder that is being changed.
				return Path.Combine(LogFileFolderInternal, m_logFileName);
			}
		}

		/// <summary>
		/// Gets or sets the name of the log file (not including path).
		/// </summary>
		/// <value>The name of the log file.</value>
		public static string LogFile {
			get {
				m_lock.WaitOne();
				string file = m_logFileName;
				m_lock.ReleaseMutex();
				return file;
			}
			set {
				m_lock.WaitOne();
				m_logFileName = value;
				m_lock.ReleaseMutex();
			}
		}

		/// <summary>
		/// Gets or sets the log file folder.
		/// </summary>
		/// <value>The log file folder.</value>
		public static string LogFileFolder {
			get {
				m_lock.WaitOne();
				string folder = LogFileFolderInternal;
				m_lock.ReleaseMutex();
				return folder;
			}
			set {
				m_lock.WaitOne();
				m_logFileFolder = value;
				m_lock.ReleaseMutex();
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of bytes per log file.
		/// </summary>
		/// <value>The max bytes per file.</value>
		public static int MaxBytesPerFile {
			get {
				m_lock.WaitOne();
				int maxBytesPerFile = m_maxBytesPerFile;
				m_lock.ReleaseMutex();
				return maxBytesPerFile;
			}
			set {
				m_lock.WaitOne();
				m_maxBytesPerFile = value;
				// Values below 1 are clamped to 1. The default, 1024^3 = 1,073,741,824 bytes,
				// still fits in an int.
				if (m_maxBytesPerFile < 1) {
					m_maxBytesPerFile = 1;
				}
				m_lock.ReleaseMutex();
			}
		}

		/// <summary>
		/// Gets or sets the logging level.
		/// </summary>
		/// <value>The logging level.</value>
		public static LoggingLevel LoggingLevel {
			get {
				m_lock.WaitOne();
				LoggingLevel level = m_level;
				m_lock.ReleaseMutex();
				return level;
			}
			set {
				m_lock.WaitOne();
				m_level = value;
				m_lock.ReleaseMutex();
			}
		}
	
		/// <summary>
		/// Gets or sets the maximum number of files.
		/// </summary>
		/// <value>The max number of files.</value>
		public static int MaxNumberOfFiles {
			get {
				m_lock.WaitOne();
				int maxNumberOfFiles = m_maxNumberOfFiles;
				m_lock.ReleaseMutex();
				return maxNumberOfFiles;
			}
			set {
				m_lock.WaitOne();
				m_maxNumberOfFiles = value;
				if (m_maxNumberOfFiles < 1) {
					m_maxNumberOfFiles = 1;
				}
				m_lock.ReleaseMutex();
			}
		}

		/// <summary>
		/// Logs the message.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="level">The level.</param>
		public static void LogMessage (string message, LoggingLevel level) {
			m_lock.WaitOne();
			try {
				// Entries whose level compares greater than the current level are skipped without
				// touching the file.
				if (level > m_level) {
					return;
				}

				UpdateLogFile();

				using (TextWriter writer = new StreamWriter(LogFilePath, true)) {
					writer.WriteLine(string.Format("{0}: {1}", DateTime.Now, message));
				}
			}
			finally {
				m_lock.ReleaseMutex();
			}
		}

		/// <summary>
		/// Logs the message at the Information level.
		/// </summary>
		/// <param name="message">The message.</param>
		public static void LogMessage (string message) {
			LogMessage(message, LoggingLevel.Information);
		}

		/// <summary>
		/// Logs a warning message.
		/// </summary>
		/// <param name="message">The message.</param>
		public static void LogWarning (string message) {
			LogMessage(message, LoggingLevel.Warning);
		}

		/// <summary>
		/// Logs the warning.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="args">The message arguments.</param>
		public static void LogWarning(string message, params object[] args) {
			// string.Format throws on a malformed format string before anything is logged.
			LogWarning(string.Format(message, args));
		}

		/// <summary>
		/// Adds an information message to the log file.
		/// </summary>
		/// <param name="message">The information message.</param>
		/// <param name="args">The message arguments.</param>
		public static void LogInformation(string message, params object[] args) {
			LogInformation(string.Format(message, args));
		}

		/// <summary>
		/// Adds an information message to the log file.
		/// </summary>
		/// <param name="message">The information message.</param>
		public static void LogInformation (string message) {
			LogMessage(message, LoggingLevel.Information);
		}

		/// <summary>
		/// Logs the verbose information.
		/// </summary>
		/// <param name="message">The message.</param>
		public static void LogVerbose (string message) {
			LogMessage(message, LoggingLevel.Verbose);
		}

		/// <summary>
		/// Logs the verbose message.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="args">The messages arguments.</param>
		public static void LogVerbose(string message, params object[] args) {
			LogVerbose(string.Format(message, args));
		}

		/// <summary>
		/// Logs an exception.
		/// </summary>
		/// <param name="ex">The exception.</param>
		public static void LogException (Exception ex) {
			m_lock.WaitOne();
			try {
				UpdateLogFile();

				if (ex.InnerException != null) {
					// The mutex is reentrant for its owning thread, so this recursive call
					// acquires it again without blocking. Inner exceptions are therefore written
					// before their outer exception, innermost first.
					LogException(ex.InnerException);
				}

				using (TextWriter writer = new StreamWriter(LogFilePath, true)) {
					// This writes the time and message on one line, then the stack trace, then a
					// blank line.
					writer.WriteLine(string.Format("{0}: {1}{3}{2}{3}", DateTime.Now, ex.Message, ex.StackTrace, Environment.NewLine));
				}
			}
			finally {
				m_lock.ReleaseMutex();
			}
		}

		/// <summary>
		/// Logs the exception.
		/// </summary>
		/// <param name="ex">The ex.</param>
		/// <param name="message">The message.</param>
		public static void LogException (Exception ex, string message) {
			// The message goes through the level filter, but the exception is always written. The
			// two writes take the lock separately, so other threads' entries can fall between
			// them.
			LogMessage(message, LoggingLevel.Error);
			LogException(ex);
		}

		/// <summary>
		/// Logs the exception.
		/// </summary>
		/// <param name="ex">The exception.</param>
		/// <param name="message">The exception message.</param>
		/// <param name="args">The message arguments.</param>
		public static void LogException (Exception ex, string message, params object[] args) {
			LogMessage(string.Format(message, args), LoggingLevel.Error);
			LogException(ex);
		}

		/// <summary>
		/// Checks the max file size and creates any new needed files.
		/// </summary>
		private static void UpdateLogFile () {
			if (!Directory.Exists(LogFileFolderInternal)) {
				Directory.CreateDirectory(LogFileFolderInternal);
			}

			if (!File.Exists(LogFilePath)) {
				// An empty file is created so that FileInfo.Length can be read on the first write.
				using (var fs = File.Create(LogFilePath)) { fs.Close(); }
			}

			FileInfo file = new FileInfo(LogFilePath);
			// Rotation is checked only before a write, so a file can pass the limit by up to one
			// entry before it is set aside.
			if (file.Length > m_maxBytesPerFile) {
				var directory = new DirectoryInfo(LogFileFolderInternal);
				// The name must match the "log *.txt" pattern that the cleanup below searches for.
				File.Move(LogFilePath, Path.Combine(LogFileFolderInternal, string.Format("log {0}.txt", DateTime.Now.ToString("MM_dd_yy-HH_mm_ss_ffffff"))));
				File.Create(LogFilePath).Close();

				// Sleep in case the file timestamp stays on the same interval.
				Thread.Sleep(1);

				// Dated files are deleted oldest first by last access time until fewer than
				// MaxNumberOfFiles remain. With a limit of 1, every dated file is deleted,
				// including the one just moved aside.
				var logs = directory.GetFiles("log *.txt").OrderBy(f => f.LastAccessTime).ToList();
				while (logs.Count() >= m_maxNumberOfFiles) {
					File.Delete(logs[0].FullName);
					logs = directory.GetFiles("log *.txt").OrderBy(f => f.LastAccessTime).ToList();
				}
			}
		}
	}
}
