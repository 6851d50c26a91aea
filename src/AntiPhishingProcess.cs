/*
 * Process takes a new mail and returns without reading or changing it.
 */
using Microsoft.Office.Interop.Outlook;
namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// AntiPhishingProcess 的摘要说明。
	/// </summary>
	public class AntiPhishingProcess
	{
		public static void Process(MailItem newMail)
		{
		}
	}
}
