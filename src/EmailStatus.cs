/*
 * Holds per-message flags and a question number, packs them into a password string, and reads them
 * back from a mail body. The packed layout is three T/F flags (has_ca, in_fl, in_bl), then
 * QuestionNum, then three 8-digit random numbers. SetEmailStatus and the two GetPart methods read
 * the same positions. Helpers also pull text out of <RCList> and <RCMail> tags.
 */
using System;

namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// EmailStatus 的摘要说明。
	/// </summary>
	public class EmailStatus
	{
		public  int		QuestionNum;
		public  bool	in_fl;
		public  bool	in_bl;
		public  bool	has_ca;
		public  string  saved_file_name;
		public  string  entri_password1;
		public  string  entri_password2;

		public EmailStatus()
		{
			// 10000 is the smallest five-digit value, so a fresh status packs into the five
			// characters SetEmailStatus reads back.
			QuestionNum = 10000;
			in_fl = false;
			in_bl = false;
			has_ca = false;
			saved_file_name="";
			entri_password1="";
			entri_password2="";
		}

		/// <summary>
		/// Example: has_ca true, in_fl and in_bl false, and QuestionNum 10000 give TFF10000
		/// followed by three random numbers, 3+5+24 = 32 characters. Each random value is 10000000
		/// plus a remainder modulo 89999999, so it lies in 10000000..99999998 and has 8 digits.
		/// </summary>
		public string GeneratePassword()
		{
			string password1 = "";
			//because password len must be 32, X-Password1 has 8 bytes.
			if (has_ca == true)
				password1 = password1 + "T";
			else
				password1 = password1 + "F";

			if (in_fl == true)
				password1 = password1 + "T";
			else
				password1 = password1 + "F";

			if (in_bl == true)
				password1 = password1 + "T";
			else
				password1 = password1 + "F"; 
			
			//3+5+24
			password1 = password1 + QuestionNum.ToString();
			
			System.Security.Cryptography.RNGCryptoServiceProvider r=new System.Security.Cryptography.RNGCryptoServiceProvider();
			byte[] randomBytes=new byte[4];
			for(int i=0;i<3;i++)
			{
				r.GetBytes(randomBytes);
				password1=password1 + (10000000 + (int)(BitConverter.ToUInt32(randomBytes,0) % 89999999)).ToString(); //8
			}

			return password1;
		}


		public string ChangeEntriPassword2(string mail_body,string old_entri_password2,string new_entri_password2)
		{
			return mail_body.Replace(old_entri_password2, new_entri_password2);
		}


		public string RC_AddToWhichList(string mail_body)//addtowhichlist
		{
			string rc_list;
			if((mail_body.IndexOf("<RCList>")>-1) && (mail_body.IndexOf("</RCList>")>-1) && (mail_body.IndexOf("<RCList>") < mail_body.IndexOf("</RCList>")) == true)
			{
				// The +8 skips the 8-character opening tag, and the first occurrence of each tag
				// is used. Example: <RCList> fl </RCList> yields FL.
				rc_list = mail_body.Substring(mail_body.IndexOf("<RCList>")+8,mail_body.IndexOf("</RCList>")-mail_body.IndexOf("<RCList>")-8);
				rc_list = rc_list.Trim();
				rc_list = rc_list.ToUpper();

				return rc_list;
			}
			return "";
		}

		public string RC_EmailToAdd(string mail_body)
		{
			if((mail_body.IndexOf("<RCMail>")>-1) && (mail_body.IndexOf("</RCMail>")>-1) && mail_body.IndexOf("<RCMail>") < mail_body.IndexOf("</RCMail>")  == true)
			{
				string rc_email;
				rc_email = mail_body.Substring(mail_body.IndexOf("<RCMail>"),mail_body.IndexOf("</RCMail>")-mail_body.IndexOf("<RCMail>")+9);
				rc_email = rc_email.Trim();
				return rc_email.Substring(rc_email.IndexOf("<RCMail>")+8,mail_body.IndexOf("</RCMail>")-mail_body.IndexOf("<RCMail>")-8);
			}
			return "";
		}

		public void SetEmailStatus(string mail_body)
		{
			// Text before the first +A---S+ marker is dropped; if the marker is absent, IndexOf
			// gives -1 and Substring throws.
			string mail_body_1 = mail_body.Substring(mail_body.IndexOf("+A-------------------------------------S+"));
			saved_file_name = "********************************";
			entri_password1 = "********************************";

			// Both labels are 15 characters long, so +15, +16 and +17 are the has_ca, in_fl and
			// in_bl flags and +18 starts the five QuestionNum digits. Example:
			// EntriPasswordX:TFT12345... gives has_ca true, in_fl false, in_bl true and
			// QuestionNum 12345. EntriPasswordX: is used when present; otherwise EntriPassword2:
			// is read the same way.
			if (mail_body_1.IndexOf("EntriPasswordX:") > -1)
			{
                
				QuestionNum = Convert.ToInt32(mail_body_1.Substring(mail_body_1.IndexOf("EntriPasswordX:")+18,5));
				//5
				string has_ca_tmp = mail_body_1.Substring(mail_body_1.IndexOf("EntriPasswordX:")+15,1);
				if (has_ca_tmp == "T")
					has_ca = true;
				else
					has_ca = false;

				string in_fl_tmp = mail_body_1.Substring(mail_body_1.IndexOf("EntriPasswordX:")+16,1);
				if (in_fl_tmp == "T")
					in_fl = true;
				else
					in_fl = false;
				
				string in_bl_tmp = mail_body_1.Substring(mail_body_1.IndexOf("EntriPasswordX:")+17,1);
				if (in_bl_tmp == "T")
					in_bl = true;
				else
					in_bl = false; 
				
				entri_password2 = mail_body_1.Substring(mail_body_1.IndexOf("EntriPasswordX:")+15,32);
			}
			else
			{
				QuestionNum = Convert.ToInt32(mail_body_1.Substring(mail_body_1.IndexOf("EntriPassword2:")+18,5));
				//5
				string has_ca_tmp = mail_body_1.Substring(mail_body_1.IndexOf("EntriPassword2:")+15,1);
				if (has_ca_tmp == "T")
					has_ca = true;
				else
					has_ca = false;

				string in_fl_tmp = mail_body_1.Substring(mail_body_1.IndexOf("EntriPassword2:")+16,1);
				if (in_fl_tmp == "T")
					in_fl = true;
				else
					in_fl = false;
				
				string in_bl_tmp = mail_body_1.Substring(mail_body_1.IndexOf("EntriPassword2:")+17,1);
				if (in_bl_tmp == "T")
					in_bl = true;
				else
					in_bl = false;

				entri_password2 = mail_body_1.Substring(mail_body_1.IndexOf("EntriPassword2:")+15,32);
			}
		}

		/// <summary>
		/// Returns the 32 characters after EntriPassword1: within the section that begins at the
		/// marker, or 32 asterisks when the marker is absent.
		/// </summary>
		public string GetOriginalEntriPassword(string mail_body)
		{
			if (mail_body.IndexOf("+A-----GetOriginalEntriPassword-----S+")>-1)
			{
				string tmp = mail_body.Substring(mail_body.IndexOf("+A-----GetOriginalEntriPassword-----S+"));
				return tmp.Substring(tmp.IndexOf("EntriPassword1:")+15,32);
			}
			else
			{
				return "********************************";
			}
		}

		public string GetFirstPartOfPassword1(string password1)
		{
			// The first 12 characters are the 3 flags, the 5 question digits and the first 4
			// random digits; the rest are taken from index 12 onwards. Both methods need a string
			// of at least 32 characters.
			return password1.Substring(0,12);
		}

		public string GetSecondPartOfPassword1(string password1)
		{
			return password1.Substring(12,20);//20
		}
	}
}
