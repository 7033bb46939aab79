/*
 * Turns message keys into modal Windows Forms dialogs. Each method resolves its text and a title
 * from a "general.dialog.*" key through Messages.get, then blocks in MessageBox.Show until the
 * user closes the box. The question and OK/Cancel variants return the DialogResult, so callers
 * branch on the user's choice. The error variants that take an Exception also pass it to
 * Logger.log after the dialog closes. publish(AquaChartingException) builds its text from the
 * exception's MessageCode and hands off to publishErrorMessage(message, e), so that path also
 * logs.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using telnetia.aoc.business.log;


namespace telnetia.aoc.business.internacionalization
{
	/// <summary>
	/// Summary description for MessagePublisher.
	/// </summary>
	public class MessagePublisher
	{
		/// <summary>
		/// Creates a success message 
		/// </summary>
		public static void publishSuccess(string key)
		{

			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.success");

			MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OK,
				MessageBoxIcon.None,
				MessageBoxDefaultButton.Button1
				);
		}

		/// <summary>
		/// Logs this exception to logging service.
		/// <param name="ex">Exception</param>
		/// </summary>
		public static void log(Exception ex)
		{
			// Unlike the error dialogs, which call Logger.log directly, this method skips a null
			// exception instead of forwarding it.
			if( ex!=null )
			{
				Logger.log(ex);
			}
		}

		/// <summary>
		/// Creates a error message indicating that the applicationment finished inexactly
		/// </summary>
		public static void publishStopMessage(string key)
		{
			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.error");

			MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OK,
				MessageBoxIcon.Stop,
				MessageBoxDefaultButton.Button1
				);
		}
		



		/// <summary>
		/// Creates a information message 
		/// </summary>
		public static void publishInformation(string key)
		{

			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.information");

			MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OK,
				MessageBoxIcon.Information,
				MessageBoxDefaultButton.Button1
				);
		}
 

		/// <summary>
		/// Creates a warning message  and waits for user confirmation
		/// </summary>
		public static void publishWarning(string key)
		{
			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.warning");


			MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OK,
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button1
				);
		}

		/// <summary>
		/// Creates a warning message followed by a non-internationalized text
		/// </summary>
		public static void publishWarning(string key, string NotInternacionalizedMessage)
		{
			string message = Messages.get(key);

			// The caller's raw text goes after one space, so "key text" plus "C:\a.txt" shows as
			// "key text C:\a.txt".
			message = message + " " + NotInternacionalizedMessage;
			string titleMessage = Messages.get("general.dialog.warning");

			MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OK,
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button1
				);
		}

		public static DialogResult publishQuestion(string key)
		{
			DialogResult returnDialog;
			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.question");

			// Button1 is Yes here, so pressing Enter answers Yes. Cancel gives the caller a third
			// outcome besides Yes and No.
			returnDialog = MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.YesNoCancel,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1
				);

			return returnDialog;
		}

		public static DialogResult publishQuestionOKCancel(string key)
		{
			DialogResult returnDialog;
			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.question");

			returnDialog = MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1
				);

			return returnDialog;
		}

		public static DialogResult publishQuestionYesNo(string key)
		{
			DialogResult returnDialog;
			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.question");

			returnDialog = MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1
				);

			return returnDialog;
		}

		/// <summary>
		/// Creates a warning message  and waits for user confirmation
		/// </summary>
		public static DialogResult publishWarningWithOKCancel(string key)
		{
			DialogResult returnDialog;
			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.warning");


			returnDialog = MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button1
				);

			return returnDialog;
		}

		/// <summary>
		/// Creates a warning message  and waits for user confirmation
		/// </summary>
		public static DialogResult publishWarningWithOKCancel(string key1, string key2)
		{
			DialogResult returnDialog;

			// The two resolved texts are joined with no separator, unlike the other combining
			// methods, which insert a space.
			string message = Messages.get(key1) + Messages.get(key2);
			string titleMessage = Messages.get("general.dialog.warning");


			returnDialog = MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button1
				);

			return returnDialog;
		}

		public static void publishErrorMessage(string key)
		{

			string titleMessage = Messages.get("general.dialog.error");
			string message = Messages.get(key);
		
			MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OK, 
				MessageBoxIcon.Error,
				MessageBoxDefaultButton.Button1
				);

		}

		/// <summary>
		/// The dialog is modal, so the exception is logged only after the user answers.
		/// </summary>
		public static DialogResult publishErrorWithYesNo(string key, Exception e)
		{

			DialogResult returnDialog;
			
			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.error");

			returnDialog = MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Error,
				MessageBoxDefaultButton.Button1
				);

			Logger.log(e);

			return returnDialog;
		}

		/// <summary>
		/// The first argument is already finished text, not a key. publish and the publishError
		/// overloads pass their resolved, combined messages here.
		/// </summary>
		public static void publishErrorMessage(string message, Exception e)
		{
			string titleMessage = Messages.get("general.dialog.error");

			MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OK, 
				MessageBoxIcon.Error,
				MessageBoxDefaultButton.Button1
				);

			Logger.log(e);
		}

		/// <summary>
		/// This is used to print the internationalized error message
		/// (in the Messages file) + Non-Internationalized message!
		/// (Used also to print the file with the error)
		/// </summary>
		public static void publishErrorMessage(string key, string NotInternacionalizedMessage, Exception e)
		{
			string titleMessage = Messages.get("general.dialog.error");
			
			string message = Messages.get(key) + " " + NotInternacionalizedMessage;
			    

			MessageBox.Show(message,
				titleMessage,
				MessageBoxButtons.OK, 
				MessageBoxIcon.Error,
				MessageBoxDefaultButton.Button1
				);

			Logger.log(e);
		}

		/// <summary>
		/// General error handling
		/// </summary>
		public static void publishError(string key, string pathFile, Exception e)
		{

			string message = Messages.get(key); 
			// The key is resolved first and the path appended, so this overload and the one below
			// differ only by that suffix.
			publishErrorMessage(message + " " + pathFile, e);

		}

		/// <summary>
		/// General error handling
		/// </summary>
		public static void publishError(string key, Exception e)
		{

			string message = Messages.get(key); 
			publishErrorMessage(message, e);

		}



		/// <summary>
		/// No exception is involved, so nothing is logged.
		/// </summary>
		public static void publishError(string key, string value)
		{
			string message = Messages.get(key);
			string titleMessage = Messages.get("general.dialog.error");


			MessageBox.Show(message + " " + value,
				titleMessage,
				MessageBoxButtons.OK,
				MessageBoxIcon.Error,
				MessageBoxDefaultButton.Button1
				);

		}


		public static void publish(AquaChartingException exception)
		{
	
			string message = null;
			Exception innerException = null;
			try
			{
				message = Messages.get(exception.MessageCode);
				innerException = exception.InnerException;
				// An unknown code is recorded in the log and replaced by a generic text, so the
				// user still sees a dialog.
				if (message == null)
				{
					Logger.log("User message not found for code: " + exception.MessageCode);
					message = "Error message not found. Please, contact support.";
				}
				// Exception and inner-exception details, including stack traces, are appended only
				// while a debugger is attached.
				if(System.Diagnostics.Debugger.IsAttached)
				{
					message = message + "\n\n" + exception.Message + "\n" + exception.StackTrace;
					if (innerException != null) 
					{
						message = message + "\n\nInternal Exception: "+ innerException.Message;
						message = message + "\n" + innerException.StackTrace;
					}	
				}

				// Passes the original exception, so the log gets the AquaChartingException with
				// its InnerException, not a rebuilt one.
				MessagePublisher.publishErrorMessage(message, exception);
			}
			catch(Exception e)
			{
				// If lookup or display itself throws, the failure is logged. The debugger-only
				// dialog uses the plain MessageBox.Show overload, so it does not depend on
				// Messages again.
				Logger.log(e);
				if(System.Diagnostics.Debugger.IsAttached)
					MessageBox.Show(e.Message + "\n" + e.StackTrace + "\n\n" + exception.Message + "\n" + exception.StackTrace);
			}
		}
	
	}
}
