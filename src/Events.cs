/*
 * Attaches Outlook application events and toolbar button clicks to static handlers in Actions;
 * Connect calls these registrations during startup.
 */
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Core;
using System.Windows.Forms;

namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// Events 的摘要说明。
	/// </summary>
	public class Events
	{
		public Events()
		{
		}

		public static void RegisterEvent_NewMailEx(Outlook.Application applicationObject)
		{
			// Each call adds another subscription, so calling it twice runs the handler twice per
			// new-mail notification.
			applicationObject.NewMailEx += new Outlook.ApplicationEvents_11_NewMailExEventHandler(Actions.outLookApp_NewMailEx);
		}

		public static void RegisterEvent_SendMailOut(Outlook.Application applicationObject)
		{
			applicationObject.ItemSend += new Outlook.ApplicationEvents_11_ItemSendEventHandler(Actions.outLookApp_ItemSent);
		}

		/// <summary>
		/// Hooks the button's Click to the handler of the name Connect created it with.
		/// </summary>
		public static void RegisterEvent_StandardBoxButton(CommandBarButton button, string buttonName)
		{
			// The name must match the exact caption string Connect passes; any other name matches
			// no case, and the button gets no Click handler.
			switch(buttonName)
			{
				case "Anti-Spammer:On":
					button.Click += new _CommandBarButtonEvents_ClickEventHandler(Actions.btnStatus_Click);
					break;
				case "EditW&BList":
					button.Click += new _CommandBarButtonEvents_ClickEventHandler(Actions.btnEditList_Click);
					break;
				case "KillingList":
					button.Click += new _CommandBarButtonEvents_ClickEventHandler(Actions.killingList_Click);
					break;
				case "About":
					button.Click += new _CommandBarButtonEvents_ClickEventHandler(Actions.btnAbout_Click);
					break;
				case "UpdateDB":
					button.Click += new _CommandBarButtonEvents_ClickEventHandler(Actions.btnUpdateDB_Click);
					break;
				case "UpdateBlackList":
					button.Click += new _CommandBarButtonEvents_ClickEventHandler(Actions.btnUpDateBlackList_Click);
					break;
			}
		}
	}
}
