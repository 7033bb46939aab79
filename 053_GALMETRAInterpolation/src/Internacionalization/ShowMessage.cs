/*
 * Wraps MessageBox.Show to display localized dialogs whose text and title are looked up by key
 * through MessageKeys. Most methods fetch the body text from a key and the title from a fixed key
 * such as "warning", "error" or "Question". They then pick the buttons and icon for that kind of
 * dialog, and the question, confirm, warning and error variants return the DialogResult the user
 * chose. The error paths end in ErrorMessage, which takes text that has already been resolved
 * rather than a key. ErrorException builds its text from the exception itself and adds stack
 * traces only when a debugger is attached.
 */
namespace GALMETRA.Interpolation.Internacionalization
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
	/// <summary>
	/// Summary description for ShowMessage.
	/// </summary>
	internal class ShowMessage
	{		
		/// <summary>
		/// Shows a success message.
		/// </summary>
		public static void Success(string key)
		{

			String message = MessageKeys.get(key);
			String title = MessageKeys.get("success");

			// Success dialogs set no icon, unlike the other kinds, and offer only OK.
			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);

		}

		/// <summary>
		/// Sows a information message.
		/// </summary>
		public static void Information(string key)
		{
			string message = MessageKeys.get(key);
			string title = MessageKeys.get("information");
			
			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

		}

		/// <summary>
		/// Shows a error message.
		/// </summary>
		public static void ErrorException(Exception exception)
		{
			try
			{
				// The text is taken from the exception rather than from a resource key; only the
				// title is localized, later in ErrorMessage.
				String message = exception.Message;
				Exception innerException = exception.InnerException;

				// The fallback text is fixed English and is not looked up in the resources.
				if(message == null)
					message = "Error message not found. Please, contact support.";
				
				//informações adicionais no modo de debug -- begin
				if (Debugger.IsAttached)
				{
					// Under a debugger the exception's message is appended a second time, followed
					// by its stack trace, so "Bad input" becomes "Bad input\n\nBad input\n" plus
					// the trace.
					message += "\n\n" + exception.Message + "\n" + exception.StackTrace;

					// Only the first inner exception is reported; deeper nesting is not walked.
					if (innerException != null)
					{
						message += "\n\nInternal Exception: " + innerException.Message;
						message += "\n" + innerException.StackTrace;
					}
				}
				//informações adicionais no modo de debug -- end

				ShowMessage.ErrorMessage(message, exception);
			}
			catch (Exception ex)
			{
				// Any failure while composing or showing the dialog is swallowed. Outside a
				// debugger the user sees nothing, while under a debugger a plain box shows both
				// the new failure and the original exception with their traces.
				if (Debugger.IsAttached)
				{
					MessageBox.Show(ex.Message + "\n" + ex.StackTrace + "\n\n" + exception.Message + "\n" + exception.StackTrace);
				}
			}
		}

		/// <summary>
		/// Shows a warning message.
		/// </summary>
		public static void Warning(string key)
		{
			string message = MessageKeys.get(key);
			string title = MessageKeys.get("warning");

			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

		}

		/// <summary>
		/// Shows a question message.
		/// </summary>
		/// <param name="key">Key of the message to be shown to the user.</param>
		public static DialogResult Question(string key)
		{
			string message = MessageKeys.get(key);
			// Question dialogs use the capitalized "Question" title key, while the other dialogs
			// use lower-case keys; the ResourceManager is not set to ignore case, so the casing
			// must match the resources.
			string title = MessageKeys.get("Question");

			return MessageBox.Show(message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult QuestionOKCancel(string key)
		{
			string message = MessageKeys.get(key);
			string title = MessageKeys.get("Question");

			return MessageBox.Show(message, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult QuestionOnlyYesNo(string key)
		{
			string message = MessageKeys.get(key);
			string title = MessageKeys.get("Question");

			return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult QuestionYesNo(string filepath, string key)
		{
			string message = MessageKeys.get(key);
			string title = MessageKeys.get("Question");

			// The file path is put before the localized text with one space between them, e.g.
			// "a.txt" and "Overwrite?" give "a.txt Overwrite?".
			return MessageBox.Show(filepath + " " + message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult WarningWithOKCancel(string key)
		{
			string message = MessageKeys.get(key);
			string title = MessageKeys.get("warning");

			return	MessageBox.Show(message, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult WarningWithOKCancel(string key1, string key2)
		{
			// The two texts are joined with no separator, so any spacing must already be inside
			// the resource strings.
			string mensagem = MessageKeys.get(key1) + MessageKeys.get(key2);
			string titulo = MessageKeys.get("warning");

			return	MessageBox.Show(mensagem, titulo, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult ErrorWithRetryCancel(string key, Exception e)
		{
			string message = MessageKeys.get(key);
			string title = MessageKeys.get("error");

			return MessageBox.Show(message, title, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult ErrorWithYesNo(string key, Exception e)
		{
			string message = MessageKeys.get(key);
			string title = MessageKeys.get("error");

			return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Takes finished text, not a key; only the title is resolved here.
		/// </summary>
		public static void ErrorMessage(string message, Exception e)
		{
			string title = MessageKeys.get("error");

			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Minimal Show for Error Message
		/// </summary>
		/// <param name="key">message key</param>
		/// <param name="pathFile">path file</param>
		/// <param name="e">exception</param>
		public static void Error(string key, string pathFile, Exception e)
		{
			// Appends the path to the localized text after one space.
			ShowMessage.ErrorMessage(MessageKeys.get(key)+" "+pathFile, e);
		}

		public static DialogResult Confirm(string key, string key2, string key3)
		{
			string message = MessageKeys.get(key);
			// Unlike the first and third arguments, the middle one is shown as given and is not
			// looked up as a key.
			string message2 = key2;
			string message3 = MessageKeys.get(key3);

			string title = MessageKeys.get("Confirm");// Confirmar

            // Lays out the text as first line, second line, a blank line, then the third part; no
            // icon is set and the result is Yes or No.
            return MessageBox.Show(message + "\n" + message2 + "\n\n" + message3, title, MessageBoxButtons.YesNo);
		}

		public static void Error(String key, Exception e)
		{
			ShowMessage.ErrorMessage(MessageKeys.get(key), e);
		}
	}
}
