/*
 * Appends timestamped entries to a log file in the installation folder, opening and closing the
 * file on every call. All errors while writing are swallowed, so logging never throws into the
 * caller.
 */
using System;
using System.IO;
using telnetia.aoc.business.configuration; 

namespace telnetia.aoc.business.log
{
	/// <summary>
	/// Summary description for Logger.
	/// </summary>
	public class Logger
	{
		private static string logfile = "AquaCharting.log"; 
		/// <summary>
		/// Computed once when the class is first used. If this file cannot be written, every entry
		/// is dropped without notice.
		/// </summary>
		private static string path =  Configuration.INSTALLATION_FOLDER + @"\" + logfile;
		
		public Logger()
		{
		}


		/// <summary>
		/// Logs a message along with the stack trace 
		/// </summary>
		public static void log(string programmerMessage, Exception ex)
		{
			try
			{	
				StreamWriter log = new StreamWriter(path,true);
			
				log.Write("--------- "); 
				log.Write(DateTime.Now);
				log.Write(" ---------\n");
				log.WriteLine("Exception: " + ex.GetType() + "\n"); 
				log.WriteLine("Programmer Message: " + programmerMessage);
				log.WriteLine("Exception Message: " + ex.Message);
				log.WriteLine("Stack trace: \n" + ex.StackTrace);  
				
				log.Flush();
				log.Close();
			}
			catch( Exception )
			{
			}
		}


		/// <summary>
		/// Logs a message
		/// </summary>
		public static void log(string message)
		{
			try
			{
				StreamWriter log = new StreamWriter(path,true);

				log.Write("--------- "); 
				log.Write(DateTime.Now);
				log.Write(" ---------\n");
				log.WriteLine("Message: " + message);
				
				log.Flush();
				log.Close();
			}
			catch( Exception )
			{
			}
		}

		/// <summary>
		/// Logs a exception along with the stack trace 
		/// </summary>
		public static void log(Exception ex)
		{
			// Delegates with an empty programmer message, so exception entries all share one
			// format.
			log("", ex); 
		}

	}
}
