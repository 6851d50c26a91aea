/*
 * Static handlers for the add-in's command bar buttons and Outlook events. Buttons open the about,
 * list and killing-title dialogs, switch filtering on or off through the shared Connect.status
 * string, copy contact addresses into the white list, and download the black domain list.
 * NewMailEx hands each arriving mail to ProcessNewmail. ItemSent white-lists the recipients of
 * ordinary sent mail and releases their held mail. Both event handlers return at once while
 * Connect.status is "Off".
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// Actions 的摘要说明。
	/// </summary>
	public class Actions
	{
		public static void btnAbout_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			About2 aboutForm=new About2();
			aboutForm.ShowDialog();
		}	
		public static void btnEditList_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			WhiteAndBlackList listForm=new WhiteAndBlackList();
			listForm.ShowDialog();

		}
		public static void UpdateDB()
		{
			// Only ContactItem entries are used; other item types in the contacts folder fail the
			// as-cast and are skipped. An address already in the friend list is not added again,
			// and a failure while adding one contact is ignored so the rest still get added.
			foreach(object obj in Connect.contactFolder.Items)
			{
				ContactItem contactItem=obj as ContactItem;
				if(contactItem!=null)
				{
					if(!DataBaseManagement.InFL(contactItem.Email1Address))
					{
						
						try
						{
							DataBaseManagement.AddToFL(contactItem.Email1Address);
						}
						catch
						{
						}
					}
				}
				
			}
			MessageBox.Show("Update Finished! EMail Addresses in Contacts are Added to White List.");

		}
		
		public static void btnUpdateDB_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			System.Threading.Thread updateThread=new System.Threading.Thread(new System.Threading.ThreadStart(UpdateDB));
			try
			{
				// Runs the same whitelisting loop as UpdateDB, directly on the clicking thread.
				// Errors outside the per-contact add are shown in a message box.
				foreach(object obj in Connect.contactFolder.Items)
				{
					ContactItem contactItem=obj as ContactItem;
					if(contactItem!=null)
					{
						if(!DataBaseManagement.InFL(contactItem.Email1Address))
						{
				
							try
							{
							DataBaseManagement.AddToFL(contactItem.Email1Address);
							}
							catch
							{
							}
						}
					}
				
				}
				MessageBox.Show("Update Finished! EMail Addresses in Contacts are Added to White List.");
			}
			catch(System.Exception ce)
			{
				MessageBox.Show(ce.ToString());
			}
		}
		public static void btnStatus_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
			// The button caption is what decides the new state: a click on "Anti-Spammer:On" turns
			// it to Off and sets Connect.status to "Off", after which new-mail and sent-mail
			// handling stop until the next click.
			if(Ctrl.Caption=="Anti-Spammer:On")
			{
				Ctrl.Caption="Anti-Spammer:Off";
				Connect.status="Off";
			}
			else
			{
				Ctrl.Caption="Anti-Spammer:On";
				Connect.status="On";
			}
			}
			catch(System.Exception eb)
			{
				MessageBox.Show(eb.ToString());
			}
		}
		public static void btnUpDateBlackList_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			string message="Your BlackList has been updated!";
			try
			{
				// Fetches the black list as a DataSet through a .NET Remoting proxy for
				// IBlackList.
				BlackListServer.IBlackList blackList=System.Runtime.Remoting.RemotingServices.Connect(typeof(BlackListServer.IBlackList), "http://localhost:65100/BlackListServer") as BlackListServer.IBlackList;

				System.Data.DataSet dsBlackList=blackList.GetBlackList();

				// The list is saved to disk, and a copy then replaces the in-memory
				// dsBlackDomainList, so lookups use the new list without a reload. Any failure
				// along the way, including an unreachable server, lands in the catch below.
				string newFile="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\BlackDomainList.xml";
				dsBlackList.WriteXml(newFile);
				DataBaseManagement.dsBlackDomainList=dsBlackList.Copy();
				MessageBox.Show(message,"Black Domain List Download");
				
			}
			catch(System.Exception e)
			{
				message="Fail To Download Updated Black Domain List\nIt is may coursed by network problem.\nOr BlackServer is in updating process."+e.ToString();
				MessageBox.Show(message,"Exception in btnUpDateBlackList_Click");
			}

		}
		 
		public static void killingList_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{

			KillingTitleList killingListForm=new KillingTitleList();
			killingListForm.ShowDialog();
		}
		public static void outLookApp_NewMailEx(string EntryIDCollection)	
		{
			try
			{
				// Terminate Anti-Spam if it is turned off by pressing the status button
				if(Connect.status=="Off")
					return ;

				// Outlook passes the IDs of a batch of new items as one comma-separated string.
				// Each ID is looked up in the inbox's store.
				char[] separator = {','}; 
				// Split  
				string[] entryIDs =EntryIDCollection.Split(separator);

				foreach(string entryID in entryIDs)
				{
					// One mail that fails must not leave the rest of the batch unchecked.
					try
					{
					object obj = Connect.applicationObject.Session.GetItemFromID(entryID,Connect.inBoxFolder.StoreID);
					MailItem newMail = obj as MailItem;

					if(newMail!=null)
					{
						// ProcessNewmail takes its input from a static field, so the field must be
						// set immediately before each AntiSpamProcess call and mails must be
						// handled one at a time.
						ProcessNewmail.newMail=newMail;
						
						ProcessNewmail.AntiSpamProcess();
					}
					}
					catch
					{
					}
				}	
			}
			catch
			{
			}
		}
		public static void outLookApp_ItemSent(object obj, ref bool cancel)
		{
			try
			{
				if(Connect.status=="Off")
					return ;
				MailItem sentItem = obj as MailItem;
				if(sentItem!=null)
				{
					foreach(Microsoft.Office.Interop.Outlook.Recipient recip in sentItem.Recipients)
					{
						
							// Mails carrying the question-mail marker lines are skipped. For any
							// other sent mail, each recipient is added to the friend list and that
							// recipient's held mails are moved back to the inbox.
							if(!QuestionBasedProcess.IsControlInfoMail(sentItem.Body))
							{
								string to=recip.Address;
								DataBaseManagement.AddToFL(to);
								QuestionBasedProcess.MoveAllFriendMailsToInBox(to);
							}
						
					}
				}
			}
			catch(System.Exception e)
			{
				MessageBox.Show(e.ToString(),"Exception in outLookApp_ItemSent");
			}
		}
	
	}
}
