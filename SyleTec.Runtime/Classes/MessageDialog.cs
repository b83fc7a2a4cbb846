using System.Windows.Forms;

namespace SyleTec.Runtime.Classes
{
	/// <summary>
	/// This class provides and easy way to display message dialogs.
	/// </summary>
	public sealed class MessageDialog
	{
		/// <summary>
		/// All members are static, so the private constructor stops instances from being created.
		/// </summary>
		private MessageDialog(){}
		/// <summary>
		/// Shows an ok/cancel dialog.
		/// </summary>
		/// <param name="aMessage">The message the user is prompted with.</param>
		/// <param name="aCaption">The caption of the message dialog.</param>
		/// <returns>The dialogresult of the message displayed. DialogResult.OK if the user clicked OK, otherwise DialogResult.Cancel</returns>
		public static DialogResult ShowOkCancelMessage(string aMessage, string aCaption)
		{
			// If the user closes the window instead of clicking a button, MessageBox reports
			// Cancel.
			return MessageBox.Show(aMessage, aCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
		}
		/// <summary>
		/// Shows an ok/cancel dialog. The caption is automatically set to "Question".
		/// </summary>
		/// <param name="aMessage">The message the user is prompted with.</param>
		/// <returns>The dialogresult of the message displayed. DialogResult.OK if the user clicked OK, otherwise DialogResult.Cancel</returns>
		public static DialogResult ShowOkCancelMessage(string aMessage)
		{
			// The default caption is the fixed English text "Question".
			return ShowOkCancelMessage(aMessage,"Question");
		}
		/// <summary>
		/// Shows a yes/no dialog.
		/// </summary>
		/// <param name="aMessage">The message the user is prompted with.</param>
		/// <returns>The dialogresult of the message displayed. DialogResult.Yes if the user clicked Yes, otherwise DialogResult.No</returns>
		public static DialogResult ShowYesNoMessage(string aMessage)
		{
			// Same fixed caption "Confirm" as the yes/no/cancel overloads.
			return ShowYesNoMessage(aMessage,"Confirm");
		}
		/// <summary>
		/// Shows a yes/no dialog.
		/// </summary>
		/// <param name="aMessage">The message the user is prompted with.</param>
		/// <param name="aCaption">The caption of the message dialog.</param>
		/// <returns>The dialogresult of the message displayed. DialogResult.Yes if the user clicked Yes, otherwise DialogResult.No</returns>
		public static DialogResult ShowYesNoMessage(string aMessage, string aCaption)
		{
			// A YesNo box has no Cancel, so the title bar close button is disabled and only Yes or
			// No can end the dialog.
			return MessageBox.Show(aMessage, aCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
		/// <summary>
		/// Show an ok info dialog.
		/// </summary>
		/// <param name="aMessage">The message the user is informed with.</param>
		public static void ShowOkInfoMessage(string aMessage)
		{
			// The default caption is the fixed text "Info".
			ShowOkInfoMessage(aMessage,"Info");
		}
		/// <summary>
		/// Show an ok info dialog.
		/// </summary>
		/// <param name="aMessage">The message the user is informed with.</param>
		/// <param name="aCaption">The info dialog's caption</param>
		public static void ShowOkInfoMessage(string aMessage, string aCaption)
		{
			MessageBox.Show(aMessage, aCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		/// <summary>
		/// Shows an warning info dialog.
		/// </summary>
		/// <param name="aMessage">The message the user is informed with.</param>
		public static void ShowOkWarningMessage(string aMessage)
		{
			// Unlike the other Ok methods, this one has no caption overload, so the caption is
			// always "Warning".
			MessageBox.Show(aMessage, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		/// <summary>
		/// Show an error info dialog. The caption is automatically set to "Error".
		/// </summary>
		/// <param name="aMessage">The message the user is informed with.</param>
		public static void ShowOkErrorMessage(string aMessage)
		{
			// The default caption is the fixed text "Error".
			ShowOkErrorMessage(aMessage,"Error");
		}
		/// <summary>
		/// Show an error info dialog.
		/// </summary>
		/// <param name="aMessage">The message the user is informed with.</param>
		/// <param name="aCaption">The error dialog's caption</param>
		public static void ShowOkErrorMessage(string aMessage, string aCaption)
		{
			MessageBox.Show(aMessage, aCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		/// <summary>
		/// Show an yes/no/cancel dialog
		/// </summary>
		/// <param name="aMessage">The message the user is informed with.</param>
		/// <param name="aIcon">The type of icon to be displayed using the <c>MessageBoxIcon</c> constants.</param>
		/// <returns>DialogResult.Yes/No/Cancel depending on choice.</returns>
		public static DialogResult ShowYesNoCancelMessage(string aMessage, MessageBoxIcon aIcon)
		{
			// Keeps the caption "Confirm" shared with ShowYesNoMessage.
			return ShowYesNoCancelMessage(aMessage,"Confirm",aIcon);
		}
		/// <summary>
		/// Show an yes/no/cancel dialog
		/// </summary>
		/// <param name="aMessage">The message the user is informed with.</param>		
		/// <returns>DialogResult.Yes/No/Cancel depending on choice.</returns>
		public static DialogResult ShowYesNoCancelMessage(string aMessage)
		{
			return ShowYesNoCancelMessage(aMessage,"Confirm",MessageBoxIcon.Question);
		}
		/// <summary>
		/// Show an yes/no/cancel dialog
		/// </summary>
		/// <param name="aMessage">The message the user is informed with.</param>
		/// <param name="aCaption">The caption of the dialog</param>
		/// <returns>DialogResult.Yes/No/Cancel depending on choice.</returns>
		public static DialogResult ShowYesNoCancelMessage(string aMessage, string aCaption)
		{
			return ShowYesNoCancelMessage(aMessage,aCaption,MessageBoxIcon.Question);
		}
		/// <summary>
		/// Show an yes/no/cancel dialog
		/// </summary>
		/// <param name="aMessage">The message the user is informed with.</param>
		/// <param name="aCaption">The caption of the dialog</param>
		/// <param name="aIcon">The type of icon to be displayed using the <c>MessageBoxIcon</c> constants.</param>
		/// <returns>DialogResult.Yes/No/Cancel depending on choice.</returns>
		public static DialogResult ShowYesNoCancelMessage(string aMessage, string aCaption, 
			MessageBoxIcon aIcon)
		{
			// All yes/no/cancel overloads end here. Closing the window or pressing Escape returns
			// Cancel.
			return MessageBox.Show(aMessage,aCaption, MessageBoxButtons.YesNoCancel, aIcon);
		}
	}
}
