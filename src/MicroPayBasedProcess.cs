/*
 * Process takes a new mail and returns without reading or changing it.
 */
using Microsoft.Office.Interop.Outlook;
namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// MicroPayBasedProcess 的摘要说明。
	/// </summary>
	public class MicroPayBasedProcess
	{
		public static void Process(MailItem newMail)
		{
		}
	}
}
