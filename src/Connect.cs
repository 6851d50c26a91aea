using System;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Extensibility;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;

namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// COM registration finds the add-in by this GUID and ProgId, so changing either detaches it
	/// from the host's existing registration.
	/// </summary>
	[GuidAttribute("97DE0A56-D385-41D5-8B19-681FC8345C61"), ProgIdAttribute("AntiSapmAddInsForOutlook2003.Connect")]
	public class Connect : Object, Extensibility.IDTExtensibility2
	{
		public Connect()
		{
		}

		public static string                      status = "On";
		/// <summary>
		/// The toolbar name is built from this value. Changing it leaves a toolbar saved under the
		/// old name and reruns the contact import.
		/// </summary>
		public static string                      version = "0.40";
		public static Outlook.Application         applicationObject; 
		private        object                     addInInstance;
		public static Outlook.MAPIFolder                 holdingBox;
		public static Outlook.MAPIFolder                 inBoxFolder;
		public static Outlook.MAPIFolder                 contactFolder;
		public static Office.CommandBarButton     statusButton;
		public static Office.CommandBarButton     editListButton;
		public static Office.CommandBarButton     aboutButton;
		public static Office.CommandBarButton     killingTitleButton;
		public static Office.CommandBarButton     updateDBButton;
		public static Office.CommandBarButton     updateBlackListButton;

		/// <summary>Implements the OnConnection method of the IDTExtensibility2 interface.
		/// Receives notification that the Add-in is being loaded.</summary>
		public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, 
			object addInInst, ref System.Array custom)
		{
			// Only references are kept here. Folders and UI wait for OnStartupComplete.
			applicationObject = (Outlook.Application) application;
			addInInstance     = addInInst;
		}

		/// <summary>
		/// Implements the OnDisconnection method of the IDTExtensibility2 interface.
		/// Receives notification that the Add-in is being unloaded.</summary>
		/// <param name='disconnectMode' >Describes how the Add-in is being unloaded.</param>
		/// <param name='custom' >Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
		{
			// On host shutdown the host has already called OnBeginShutdown, so calling it again
			// would try to delete the toolbar twice.
			if( disconnectMode != Extensibility.ext_DisconnectMode.ext_dm_HostShutdown )
				this.OnBeginShutdown(ref custom); 
			applicationObject = null;
		}

		/// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
		/// Receives notification when the collection of Add-ins has changed.</summary>
		/// <param name='custom' >Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />		
		public void OnAddInsUpdate(ref System.Array custom)
		{			
		}

		/// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface.
		/// Receives notification that the host application has completed loading.</summary>
		/// <param name='custom' >Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnStartupComplete(ref System.Array custom)
		{
			// Any failure shows a message box and skips every later step, including loading the
			// lists.
			try
			{
				Connect.inBoxFolder   = applicationObject.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
				Connect.contactFolder = applicationObject.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
				try
				{
					// Add throws when the folder already exists, and the catch then opens the
					// existing one.
					Connect.holdingBox   = Connect.inBoxFolder.Folders.Add("HoldingBox", Outlook.OlDefaultFolders.olFolderInbox);
				}
				catch
				{
					Connect.holdingBox   = Connect.inBoxFolder.Folders["HoldingBox"];
				}
				Events.RegisterEvent_NewMailEx(applicationObject);
				Events.RegisterEvent_SendMailOut(applicationObject);
				Office.CommandBars cmdBars = applicationObject.ActiveExplorer().CommandBars;
				Office.CommandBar  toolbar;
				try
				{
					// The indexer throws when the toolbar is absent. OnBeginShutdown deletes it,
					// so creating it and importing contacts below normally happen on every
					// startup.
					toolbar = cmdBars["AntiSpammer Version " + Connect.version];
				}
				catch
				{
					toolbar = cmdBars.Add("AntiSpammer Version " + Connect.version, Missing.Value, Missing.Value, Missing.Value);
					foreach(var obj in contactFolder.Items)
					{
						Outlook.ContactItem aContactItem = obj as Outlook.ContactItem;
						if( aContactItem != null )
						{
							if( DataBaseManagement.InFL(aContactItem.Email1Address) == false )
							{
								// A contact with a null or empty Email1Address makes AddToFL
								// throw. Swallowing that keeps one contact from stopping the
								// import.
								try 
								{
									DataBaseManagement.AddToFL(aContactItem.Email1Address);
								}
								catch{}
							}
						}
					}
				}
				statusButton     = AddInsUI.AddButtonToAntiSpammerBar(toolbar, "Anti-Spammer:On");
				Events.RegisterEvent_StandardBoxButton(statusButton, "Anti-Spammer:On");
				editListButton   = AddInsUI.AddButtonToAntiSpammerBar(toolbar, "EditW&BList");
				Events.RegisterEvent_StandardBoxButton(editListButton, "EditW&BList");
				killingTitleButton   = AddInsUI.AddButtonToAntiSpammerBar(toolbar, "KillingList");
				Events.RegisterEvent_StandardBoxButton(killingTitleButton, "KillingList");
				aboutButton      = AddInsUI.AddButtonToAntiSpammerBar(toolbar, "About");
				Events.RegisterEvent_StandardBoxButton(aboutButton, "About");
				updateDBButton   = AddInsUI.AddButtonToAntiSpammerBar(toolbar, "UpdateDB");
				Events.RegisterEvent_StandardBoxButton(updateDBButton, "UpdateDB");
				updateBlackListButton   = AddInsUI.AddButtonToAntiSpammerBar(toolbar, "UpdateBlackList");
				Events.RegisterEvent_StandardBoxButton(updateBlackListButton, "UpdateBlackList");
				DataBaseManagement.InitDataBase(applicationObject);
				// This must run before ShouldBeKilled is used. If an earlier step throws, the kill
				// list stays null.
				KillingTitleList.LoadKillingTitleList();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "Exception in OnStartupComplete");
			}
		}

		/// <summary>Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
		/// Receives notification that Add-in is being unloaded.</summary>
		/// <param name='custom' >Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />		
		public void OnBeginShutdown(ref System.Array custom)
		{
			//remove toolbar
			Office.CommandBars cmdBars;
			// The toolbar is found by the current version name. A mismatch lands in the catch and
			// shows a message box.
			cmdBars = applicationObject.ActiveExplorer().CommandBars;
			try
			{
				cmdBars["AntiSpammer Version " + Connect.version].Delete();
			}
			catch(System.Exception errTmp)
			{
				MessageBox.Show(errTmp.Message); 
			}
		}
	}
}
