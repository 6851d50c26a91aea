/*
 * Challenge-response filtering of incoming mail. Process deletes delivery reports and mails whose
 * subject is on the killing list. It grades replies that carry the question marker lines against
 * the picture solution table, and routes ordinary mail by CA, white-list and black-list state. A
 * question mail carries a one-time password recorded through DataBaseManagement, and the mail that
 * caused it waits in Connect.holdingBox. A right answer, or a reply sent to the sender, moves held
 * mail to the inbox, while black-listing deletes it.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using System.Data;
namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// QuestionBasedProcess 的摘要说明。
	/// </summary>
	public class QuestionBasedProcess
	{
		public static void Process(MailItem newMail)
		{
			string mail_body=newMail.Body;			
			string alice_email_address=newMail.SenderEmailAddress;
			
			/// It is a NDR email
			if(alice_email_address.ToLower().IndexOf("mailer-daemon")>=0||alice_email_address.IndexOf("@")<0)
			{
				// Any sender containing "mailer-daemon" in any letter case, or with no "@", is
				// treated as a delivery report and deleted before any other check.
				newMail.Delete();
				return;
			}
			/// If This email is appear in KillingTitleList Kill it in sillence.
			if(KillingTitleList.ShouldBeKilled(newMail.Subject))
			{
				newMail.Delete();
				return;
			}
			
			/// If This email is a control message from bob
			if(IsControlInfoMail(mail_body))
			{
				
				// SetEmailStatus fills controlEmail from the reply body; the flags and
				// entri_password2 it sets drive every branch below.
				EmailStatus controlEmail=new EmailStatus();
				controlEmail.SetEmailStatus(mail_body);
				/// Before Process restore EntriPassword2
				if(DataBaseManagement.InSentQuesPWList(controlEmail.entri_password2))
					DataBaseManagement.DelFromSentQuesPWList(controlEmail.entri_password2);
				else
				{
					// The password was never issued or was already used, so nothing is graded. A
					// white-listed sender's held mail is released; otherwise this reply is held.
					// Returning here skips the delete below, so the reply itself is kept.
					if(DataBaseManagement.InFL(alice_email_address))
						MoveAllFriendMailsToInBox(alice_email_address);
					else
						PutToHoldingFolder(newMail);
					return;
				}

				// The password was removed from the sent list just above, so each issued question
				// can be graded at most once.
				if(AnswerIsRight(mail_body,controlEmail))
				{
					if(!controlEmail.has_ca&&!controlEmail.in_fl&&!controlEmail.in_bl)
					{
						// Yes white-lists the sender and releases their held mail. No black-lists
						// them and deletes that mail. Cancel leaves everything held.
						DialogResult choice=MessageBox.Show(newMail.SenderName +":"+newMail.SenderEmailAddress+"\nHas CORRECTLY answered the question.\nCA Status: NO!\nAdd it to WhiteList?","Add to WhiteList",MessageBoxButtons.YesNoCancel);
						if(DialogResult.Yes==choice)
						{
							DataBaseManagement.AddToFL(alice_email_address);
							MoveAllFriendMailsToInBox(alice_email_address);
						}
						if(DialogResult.No==choice)
						{
							DataBaseManagement.AddToBL(alice_email_address);
							MoveAllBadMailsToDeletedBox(alice_email_address);
						}
					}
					// A sender already white-listed who lacked CA just gets their held mail
					// released, without a prompt.
					if(!controlEmail.has_ca&&controlEmail.in_fl&&!controlEmail.in_bl)
					{
						MoveAllFriendMailsToInBox(alice_email_address);
					}

					if(controlEmail.has_ca&&!controlEmail.in_fl&&!controlEmail.in_bl)
					{
						// Only Yes acts here; No leaves the sender unlisted and their mail held.
						DialogResult choice=MessageBox.Show(newMail.SenderName.ToUpper() +":"+newMail.SenderEmailAddress+"\nHas CORRECTLY answered the question.\nCA Status: YES!\nAdd it to WhiteList?","Add to WhiteList",MessageBoxButtons.YesNo);
						if(DialogResult.Yes==choice)
						{
							DataBaseManagement.AddToFL(alice_email_address);
							MoveAllFriendMailsToInBox(alice_email_address);
						}
					}
				}
				else
				{
					// A wrong answer from a sender not on the white list triggers a fresh question
					// with a new password.
					if(!DataBaseManagement.InFL(alice_email_address))
					SendQuestionToAlice(alice_email_address,controlEmail);
				}
				
				// The graded reply is deleted whether the answer was right or not.
				newMail.Delete();
				return;
			}
		
			//Now a normal email arrived
			bool hasCA=DataBaseManagement.HasCA(mail_body);	
			bool InFL=DataBaseManagement.InFL(alice_email_address);
			bool InBL=DataBaseManagement.InBL(alice_email_address);
			
			// Condition
			bool noCA_noFL_noBL,noCA_noFL_yesBL,noCA_yesFL_noBL,
				yesCA_noFL_noBL,yesCA_noFL_yesBL,yesCA_yesFL_noBL;

            // Only six of the eight combinations are named. A sender in both the white and black
            // list matches none of them, so the mail is left where it arrived.
            noCA_noFL_noBL=(!hasCA)&&(!InFL)&&(!InBL);
			noCA_noFL_yesBL=(!hasCA)&&(!InFL)&&(InBL);
			noCA_yesFL_noBL=(!hasCA)&&(InFL)&&(!InBL);
			yesCA_noFL_noBL=(hasCA)&&(!InFL)&&(!InBL);
			yesCA_noFL_yesBL=(hasCA)&&(!InFL)&&(InBL);
			yesCA_yesFL_noBL=(hasCA)&&(InFL)&&(!InBL);

			/// Generate a question number 10000-99999  
			Random ran=new Random();
		
			int question_number=ran.Next(10000,99999);
			
			/// Instance a questionEmail to deal with	
			EmailStatus questionEmail=new EmailStatus();
			
			questionEmail.has_ca=hasCA;
			questionEmail.in_fl=InFL;
			questionEmail.in_bl=InBL;
			questionEmail.QuestionNum=question_number;
			questionEmail.saved_file_name=alice_email_address;
			// entri_password1 is read from the incoming body and echoed back inside the question
			// mail's control block.
			questionEmail.entri_password1=questionEmail.GetOriginalEntriPassword(mail_body);
			
			// Three cases get a question and are held: an unknown sender, a white-listed sender
			// without CA, and a CA sender not yet white-listed. Black-listed senders are deleted.
			// Only CA plus white list passes untouched.
			if(noCA_noFL_noBL)
			{
				SendQuestionToAlice(alice_email_address,questionEmail);
				PutToHoldingFolder(newMail);
				return;
			}
			if(noCA_noFL_yesBL)
			{
				newMail.Delete();
				return;
				
			}
			if(noCA_yesFL_noBL)
			{
				SendQuestionToAlice(alice_email_address,questionEmail);
				PutToHoldingFolder(newMail);
				return;
			}
			if(yesCA_noFL_noBL)
			{
				SendQuestionToAlice(alice_email_address,questionEmail);
				PutToHoldingFolder(newMail);
				return;
			}
			if(yesCA_noFL_yesBL)
			{
				newMail.Delete();
				return;
			}
			if(yesCA_yesFL_noBL)
			{
				//pass
				
				return;
			}

		}
		
		public static string GetQuestion(int question_number)
		{
			string QuestionString="What's the second digit in 987654321 ?";
			return QuestionString;
		}
		/// <summary>
		/// Sends a high-importance HTML question mail to alice. The new password is recorded as
		/// issued before the mail is built.
		/// </summary>
		public static void SendQuestionToAlice(string alice,EmailStatus email_status)
		{
			
			string downloadSite="http://www.spamlab.example/~owner";
			// Only IndexOutOfRangeException is swallowed here; any other failure, such as a
			// missing picture file, propagates to the caller.
			try
			{
				
				string newPassword=email_status.GeneratePassword();
				DataBaseManagement.AddToSentQuesPWList(newPassword);
				MailItem mi=(MailItem) Connect.applicationObject.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);
           
				mi.Recipients.Add(alice);
				mi.Subject="QuestionMail";
				mi.BodyFormat =OlBodyFormat.olFormatHTML;
            
				// Password characters 5 to 7 pick the picture, with leading zeros dropped by the
				// int conversion: "007" at that place gives 7.jpg. The file is attached and also
				// named in the body's image link.
				string picNumber=System.Convert.ToInt32(newPassword.Substring(5,3)).ToString();
				string file="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\QuestionPics\\"+picNumber+".jpg";
							
				FileInfo fi=new FileInfo(file);
				mi.Attachments.Add(file,OlAttachmentType.olByValue,1,fi.Name);
				mi.Importance=OlImportance.olImportanceHigh;              
              
				// The two marker lines are what IsControlInfoMail detects, so a reply quoting this
				// body comes back as a control mail. The empty Answer tags are where the sender
				// types the code that AnswerIsRight reads.
				mi.HTMLBody="<html>\r\n\r\n<head>\r\n<meta http-equiv=\"Content-Language\" content=\"en-us\">\r\n<meta name=\"GENERATOR\" >\r\n<meta name=\"ProgId\" content=\"FrontPage.Editor.Document\">\r\n<meta http-equiv=\"Content-Type\" content=\"text/html;\">\r\n<title>New Page 1</title>\r\n</head>\r\n\r\n<body>\r\n\r\n<p>&lt;Answer&gt;&lt;/Answer&gt;</p>\r\n<p>Anti-Spammer has tried to prove the email was sent by human rather than a machine to\r\n<a href=\""+Connect.applicationObject.Session.CurrentUser.Address+"\">"+Connect.applicationObject.Session.CurrentUser.Address+"</a>.<br>\r\nPlease recognize the attached 3D character figure and fill the code between &lt;Answer&gt; and \r\n&lt;/Answer&gt; to reply (upper/lower case sensitive).Then your email can be received by <a href=\""+Connect.applicationObject.Session.CurrentUser.Address+"\">"+Connect.applicationObject.Session.CurrentUser.Address+"</a>.<br> <br>\r\nIf you can not see the picture, please find it from attachment of the email.<br>\r\n<img src='http://www.spamlab.example/~owner/QuestionPics/"+fi.Name+"' width=\"400\" height=\"100\"><br> <br>\r\nPowered by Anti-Spammer Version "+Connect.version+"<br>\r\nCopyright held by Jordan Q. Lee<br>\r\nDept. of Computer Science, Example University, Example Region<br>\r\nDownload the latest version for free from <a href=\""+downloadSite+"\">"+downloadSite+"</a><br>\r\n+A-------------------------------------S+<br>\r\nEntriPassword1:"+email_status.entri_password1+"<br>\r\nEntriPassword2:"+newPassword+"<br>\r\n+S-------------------------------------A+<br>\r\n</p>\r\n</body>\r\n</html>";
				mi.Send();
			}
			catch(System.IndexOutOfRangeException)
			{
			}
		}

		/// <summary>
		/// True only when both marker lines appear somewhere in the body, in either order.
		/// </summary>
		public static bool IsControlInfoMail(string mail_body)
		{
			if(mail_body.IndexOf("+A-------------------------------------S+")>-1&&mail_body.IndexOf("+S-------------------------------------A+")>-1)
				return true;
			else
				return false;
		}
		/// <summary>
		/// Compares the two addresses after trimming whitespace, exactly and case-sensitively.
		/// </summary>
		public static bool IsControlFromBob(string alice,string bob)
		{
			alice=alice.Trim();
			bob=bob.Trim();
			if(alice==bob)
				return true;
			else
				return false;
		}
		/// <summary>
		/// Reads the four characters right after "&lt;Answer&gt;" and compares them
		/// case-sensitively with column 1 of the SolustionList row whose PicName comes from
		/// entri_password2. That name is derived the same way SendQuestionToAlice chose the
		/// picture. For example, "&lt;Answer&gt;aB3x" yields "aB3x". A missing row or any exception
		/// gives false.
		/// </summary>
		public static bool AnswerIsRight(string mail_body, EmailStatus mail_status)
		{
			try
			{
				int answerStart=mail_body.IndexOf("<Answer>");
				string answer=mail_body.Substring(answerStart+8,4);
				string picNumber=System.Convert.ToInt32(mail_status.entri_password2.Substring(5,3)).ToString();
				string picName=picNumber+".jpg";
				DataView dvSolution=new DataView(DataBaseManagement.dsQuestionSolution.Tables["SolustionList"]);
				dvSolution.RowFilter="PicName='"+picName+"'";
				if(dvSolution.Count>0)
				{
					DataRow[] drow=dvSolution.Table.Select("PicName='"+picName+"'");
					string solution=drow[0].ItemArray.GetValue(1).ToString();
					if(solution==answer)
						return true;
					else
						return false;
				
				}
				else
				{
					return false;
				}
				
			}
			catch
			{
				return false;
			}
			
		}
		public static string GetQuestionID(string mail_body)
		{
			// Returns the seven characters that follow "QuestionID=".
			return mail_body.Substring(mail_body.IndexOf("QuestionID=")+11,7);
		
		}
		public static int GetQuestionNumber(string mail_body)
		{
			string sub=mail_body.Substring(mail_body.IndexOf("QuestionID=")+11,7);
			// The first three of those seven characters form the number: "QuestionID=0420001"
			// gives "042", returned as 42.
			string number=sub.Substring(0,3);
			return System.Convert.ToInt32(number);
		}
		public static void PutToHoldingFolder(MailItem newMail)
		{
			newMail.Move (Connect.holdingBox);
		}       
		/// <summary>
		/// Selects the inbox in the active explorer, then rescans holdingBox, repeating any pass
		/// that moved a mail. The loop ends only after a full pass finds no mail whose trimmed
		/// sender address equals the trimmed from.
		/// </summary>
		public static void MoveAllFriendMailsToInBox(string from)
		{
			
			Connect.applicationObject.ActiveExplorer().SelectFolder(Connect.inBoxFolder);
			bool hasFound=true;
			while(hasFound)
			{
				hasFound=false;
				foreach(object obj in Connect.holdingBox.Items)
				{
					MailItem imail=obj as MailItem;
					if(imail!=null)
					{
						if(imail.SenderEmailAddress.Trim()==from.Trim())
						{
							imail.Move (Connect.inBoxFolder);
							hasFound=true;
						}
					}
				}

			}
		}
		/// <summary>
		/// Uses the same repeated scan of holdingBox as MoveAllFriendMailsToInBox, but deletes the
		/// sender's held mails instead of moving them.
		/// </summary>
		public static void MoveAllBadMailsToDeletedBox(string from)
		{
			
			Connect.applicationObject.ActiveExplorer().SelectFolder(Connect.inBoxFolder);
			bool hasFound=true;
			while(hasFound)
			{
				hasFound=false;
				foreach(object obj in Connect.holdingBox.Items)
				{
					MailItem imail=obj as MailItem;
					if(imail!=null)
					{
						if(imail.SenderEmailAddress.Trim()==from.Trim())
						{
							imail.Delete();
							hasFound=true;
						}
					}
				}

			}
		}
	}
}
