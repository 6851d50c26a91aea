/*
 * Passes the shared newMail item through four processing stages in a fixed order; newMail must be
 * set before AntiSpamProcess runs.
 */
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Core;


namespace AntiSapmAddInsForOutlook2003
{
	public class ProcessNewmail
	{
		public static Outlook.MailItem newMail;

		public static void AntiSpamProcess()
		{
			SemanticBasedProcess.Process(newMail);
			AntiPhishingProcess.Process(newMail);
			MicroPayBasedProcess.Process(newMail);
			QuestionBasedProcess.Process(newMail);
		}
	}
}
