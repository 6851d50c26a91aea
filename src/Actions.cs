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
			About2 aboutFrom=new About2();
			aboutFrom.ShowDialog();
		}	
		public static void btnEditList_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			WhiteAndBlackList viewReport=new WhiteAndBlackList();
			viewReport.ShowDialog();

		}
		public static void UpdateDB()
		{
			foreach(object obj in Connect.contactFolder.Items)
			{
				ContactItem iitem=obj as ContactItem;
				if(iitem!=null)
				{
					if(!DataBaseManagement.InFL(iitem.Email1Address))
					{
						
						try
						{
							DataBaseManagement.AddToFL(iitem.Email1Address);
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
			System.Threading.Thread bbb=new System.Threading.Thread(new System.Threading.ThreadStart(UpdateDB));
			try
			{
				foreach(object obj in Connect.contactFolder.Items)
				{
					ContactItem iitem=obj as ContactItem;
					if(iitem!=null)
					{
						if(!DataBaseManagement.InFL(iitem.Email1Address))
						{
				
							try
							{
							DataBaseManagement.AddToFL(iitem.Email1Address);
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
				BlackListServer.IBlackList rb=System.Runtime.Remoting.RemotingServices.Connect(typeof(BlackListServer.IBlackList), "http://localhost:65100/BlackListServer") as BlackListServer.IBlackList;

				System.Data.DataSet dssTemp=rb.GetBlackList();

				string newFile="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\BlackDomainList.xml";
				dssTemp.WriteXml(newFile);
				DataBaseManagement.dsBlackDomainList=dssTemp.Copy();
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

			KillingTitleList viewReport=new KillingTitleList();
			viewReport.ShowDialog();
		}
		public static void outLookApp_NewMailEx(string EntryIDCollection)	
		{
			try
			{
				// Terminate Anti-Spam if it is turned off by pressing the status button
				if(Connect.status=="Off")
					return ;

				char[] MyChar = {','}; 
				// Split  
				string[] spearate =EntryIDCollection.Split(MyChar);

				foreach(string k in spearate)
				{
					// One mail that fails must not leave the rest of the batch unchecked.
					try
					{
					object obj = Connect.applicationObject.Session.GetItemFromID(k,Connect.inBoxFolder.StoreID);
					MailItem newMail = obj as MailItem;

					if(newMail!=null)
					{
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
		public static void outLookApp_ItemSent(object obj, ref bool rb)
		{
			try
			{
				if(Connect.status=="Off")
					return ;
				MailItem SentItem = obj as MailItem;
				if(SentItem!=null)
				{
					foreach(Microsoft.Office.Interop.Outlook.Recipient recip in SentItem.Recipients)
					{
						
							if(!QuestionBasedProcess.IsControlInfoMail(SentItem.Body))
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
