/*
 * Keeps several one-column string lists as XML files in a fixed install folder and answers
 * membership, add and delete requests on them. Each call that finds its file reads it into a new
 * DataSet, filters the single column through a DataView row filter, and after a change writes the
 * whole DataSet back with its schema, so no FL, BL or password list is held in memory between
 * calls. FL and BL hold email addresses and are kept apart: adding to one first deletes the
 * address from the other. The three password lists follow the same read-filter-write steps with
 * their own file, table and column names. InitDataBase also loads the question-and-solution file
 * into a shared DataSet.
 */
using System;
using System.IO;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Core;
using System.Data;
namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// DataBaseManagement 的摘要说明。
	/// </summary>
	public class DataBaseManagement
	{
		public  static DataSet dsBlackDomainList = new DataSet();
		/// <summary>
		/// Filled by InitDataBase from SolutionList.xml and held statically, so its contents stay
		/// loaded after that call returns.
		/// </summary>
		public  static DataSet dsQuestionSolution = new DataSet();

		/// <summary>
		/// Doubles each single quote so the value stays inside the quoted literal of a RowFilter
		/// expression. For example O'Neil becomes O''Neil, and the filter Email='O''Neil' matches a
		/// stored O'Neil. A null value becomes an empty string, so the filter then matches only
		/// empty entries.
		/// </summary>
		private static string EscapeFilterValue(string value)
		{
			if(value==null)
				return "";
			return value.Replace("'","''");
		}

		public static void InitDataBase(Outlook.Application applicationObject)
		{
			// The profile's own address goes on the whitelist first, and AddToFL also strips it
			// from BL. An empty current-user address makes AddToFL throw, which stops the method
			// before the solution file is read.
			AddToFL(applicationObject.Session.CurrentUser.Address);//my first mail address
			// The question-and-solution file sits in the same fixed folder as the list files; if
			// it is missing, ReadXml throws and the exception reaches the caller.
			string filePath = "C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\SolutionList.xml";
			//load question & solution ds
			dsQuestionSolution.ReadXml(filePath);
		}

		/// <summary>
		/// Reports true for any body; the argument is not examined.
		/// </summary>
		public static bool HasCA(string mail_body)
		{
			return true;
		}

		/// <summary>
		/// Removes an address from the whitelist file FL.xml; when the file is absent nothing is
		/// read or written.
		/// </summary>
		public static void DelFromFL(string from)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "FL.xml";
			// An empty address is refused before the file is touched; a null one throws as soon as
			// Length is read.
			if(from.Length==0)
				throw new Exception("You must specify from_email_address");
			try
			{
				if(File.Exists(filePath))//变相的If 就行了
				{
					DataSet myDsList=new DataSet();
					myDsList.ReadXml(filePath);
					DataView dvSend = new DataView(myDsList.Tables["FL"]);
					dvSend.RowFilter = "Email='"+EscapeFilterValue(from)+"'";
					if(dvSend.Count>0)
					{
						// Only the first matching row is deleted. AddToFL returns early for an
						// address already present, so there is normally one row per address.
						dvSend[0].Delete();
					}

					// Writing the schema keeps the FL table and Email column defined in the file
					// even after its last row is deleted, so later Email filters still find the
					// column. The file is rewritten even when no row matched.
					myDsList.WriteXml(filePath,XmlWriteMode.WriteSchema);
				}  
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Answers whether FL.xml holds a row whose Email equals the address; a missing file counts
		/// as not listed. The file is reread on every call, so changes made by the Add and Del
		/// methods are seen at once.
		/// </summary>
		public static bool InFL(string from)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "FL.xml";
			if(File.Exists(filePath)==false)
				return false;

			DataSet myDsList=new DataSet();
			myDsList.ReadXml(filePath);
			try
			{
				DataView dvTo = new DataView(myDsList.Copy().Tables["FL"]);
				dvTo.RowFilter = "Email='"+EscapeFilterValue(from)+"'";
				if(dvTo.Count>0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Puts an address on the whitelist, creating FL.xml, or the FL table inside it, when
		/// absent. An address already listed leaves the file unchanged.
		/// </summary>
		public static void AddToFL(string from)
		{
			if(from.Length==0)
				throw new Exception("You must specify from_email_address");
			try
			{
				string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
				string filePath=fileDir + "FL.xml";
				// Removing the address from BL first keeps the two lists exclusive. This runs even
				// when the address is already in FL.
				DelFromBL(from);

				if(File.Exists(filePath))
				{
					DataSet dsFlList1 = new DataSet();
					dsFlList1.ReadXml(filePath);
					if(InFL(from)==true)
					{
						return;
					}
					// If the file lacks an FL table, the else branch defines the table and its
					// Email column before adding the row.
					if(dsFlList1.Tables.Contains("FL")==true)
					{
						DataRow dr = dsFlList1.Tables["FL"].NewRow();
						dr["Email"] = from;
						dsFlList1.Tables["FL"].Rows.Add(dr);
						dsFlList1.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
					else
					{
						dsFlList1.Tables.Add("FL");
						dsFlList1.Tables["FL"].Columns.Add("Email");
						DataRow dr = dsFlList1.Tables["FL"].NewRow();
						dr["Email"] = from;
						dsFlList1.Tables["FL"].Rows.Add(dr);
						dsFlList1.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
				}
				else
				{
					// With no file yet, a fresh DataSet holding just the FL table and the one row
					// is written, which creates FL.xml.
					DataSet dsFlList1 = new DataSet();
					dsFlList1.Tables.Add("FL");
					dsFlList1.Tables["FL"].Columns.Add("Email");
					DataRow dr = dsFlList1.Tables["FL"].NewRow();
					dr["Email"] = from;
					dsFlList1.Tables["FL"].Rows.Add(dr);
					dsFlList1.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Works like DelFromFL, but on BL.xml and its BL table; AddToFL calls it to take an
		/// address off the blacklist.
		/// </summary>
		public static void DelFromBL(string from)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "BL.xml";
			if(from.Length==0)
				throw new Exception("You must specify from_email_address");
			try
			{
				if(File.Exists(filePath))//变相的If 就行了
				{
					DataSet myDsList=new DataSet();
					myDsList.ReadXml(filePath);
					DataView dvSend = new DataView(myDsList.Tables["BL"]);
					dvSend.RowFilter = "Email='"+EscapeFilterValue(from)+"'";
					if(dvSend.Count>0)
					{
						dvSend[0].Delete();
					}

					myDsList.WriteXml(filePath,XmlWriteMode.WriteSchema);
				}  
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Returns false when either the install folder or BL.xml is missing, and otherwise filters
		/// the BL table on Email.
		/// </summary>
		public static bool InBL(string from)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "BL.xml";
			if(Directory.Exists(fileDir)==false)
				return false;
			if(File.Exists(filePath)==false)
				return false;

			DataSet myDsList=new DataSet();
			myDsList.ReadXml(filePath);
			try
			{
				DataView dvTo = new DataView(myDsList.Copy().Tables["BL"]);
				dvTo.RowFilter = "Email='"+EscapeFilterValue(from)+"'";
				if(dvTo.Count>0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Puts an address on the blacklist. Unlike AddToFL, it creates the install folder when
		/// missing before touching any file.
		/// </summary>
		public static void AddToBL(string from)
		{
			if(from.Length==0)
				throw new Exception("You must specify from_email_address");
			try
			{
				string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
				string filePath=fileDir + "BL.xml";
				if(!Directory.Exists(fileDir))
					Directory.CreateDirectory(fileDir);
				// Removing the address from FL first keeps the lists exclusive, and AddToFL does
				// the reverse, so the last list an address was added to wins. Example: AddToFL(x)
				// then AddToBL(x) leaves x only in BL.
				DelFromFL(from);
				if(File.Exists(filePath))
				{
					DataSet dsBlList = new DataSet();
					dsBlList.ReadXml(filePath);
					// InBL rereads the file; an address already present returns here without a
					// rewrite.
					if(InBL(from)==true)
					{
						return;
					}
					if(dsBlList.Tables.Contains("BL")==true)
					{
						DataRow dr = dsBlList.Tables["BL"].NewRow();
						dr["Email"] = from;
						dsBlList.Tables["BL"].Rows.Add(dr);
						dsBlList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
					else
					{
						dsBlList.Tables.Add("BL");
						dsBlList.Tables["BL"].Columns.Add("Email");
						DataRow dr = dsBlList.Tables["BL"].NewRow();
						dr["Email"] = from;
						dsBlList.Tables["BL"].Rows.Add(dr);
						dsBlList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
				}
				else
				{
					DataSet dsBlList = new DataSet();
					dsBlList.Tables.Add("BL");
					dsBlList.Tables["BL"].Columns.Add("Email");
					DataRow dr = dsBlList.Tables["BL"].NewRow();
					dr["Email"] = from;
					dsBlList.Tables["BL"].Rows.Add(dr);
					dsBlList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Deletes the first SentQuesPW row equal to the value from SentQuesPWList.xml, with the
		/// same steps as DelFromFL.
		/// </summary>
		public static void DelFromSentQuesPWList(string sent_ques_pw)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "SentQuesPWList.xml";
			if(sent_ques_pw.Length==0)
				throw new Exception("You must specify sent_ques_pw");
			try
			{
				if(File.Exists(filePath))//变相的If 就行了
				{
					DataSet myDsList=new DataSet();
					myDsList.ReadXml(filePath);
					DataView dvSend = new DataView(myDsList.Tables["SentQuesPWList"]);
					dvSend.RowFilter = "SentQuesPW='" + EscapeFilterValue(sent_ques_pw) + "'";
					if(dvSend.Count>0)
					{
						dvSend[0].Delete();
					}

					myDsList.WriteXml(filePath,XmlWriteMode.WriteSchema);
				}  
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
			}
		}

		/// <summary>
		/// True when SentQuesPWList.xml has a SentQuesPW row equal to the value; a missing file
		/// means false.
		/// </summary>
		public static bool InSentQuesPWList(string sent_ques_pw)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "SentQuesPWList.xml";
			if(File.Exists(filePath)==false)
				return false;

			DataSet myDsList=new DataSet();
			myDsList.ReadXml(filePath);
			try
			{
				DataView dvTo = new DataView(myDsList.Copy().Tables["SentQuesPWList"]);
				dvTo.RowFilter = "SentQuesPW='"+EscapeFilterValue(sent_ques_pw)+"'";
				if(dvTo.Count>0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Appends a value to SentQuesPWList.xml unless it is already present. This list is not
		/// tied to FL or BL, so nothing is removed elsewhere, and the folder is not created here.
		/// </summary>
		public static void AddToSentQuesPWList(string sent_ques_pw)
		{
			if(sent_ques_pw.Length==0)
				throw new Exception("You must specify sent_ques_pw_email_address");
			try
			{
				string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
				string filePath=fileDir + "SentQuesPWList.xml";
				if(File.Exists(filePath))
				{
					DataSet dsSentQuesPWList = new DataSet();
					dsSentQuesPWList.ReadXml(filePath);
					if(InSentQuesPWList(sent_ques_pw)==true)
					{
						return;
					}
					if(dsSentQuesPWList.Tables.Contains("SentQuesPWList")==true)
					{
						DataRow dr = dsSentQuesPWList.Tables["SentQuesPWList"].NewRow();
						dr["SentQuesPW"] = sent_ques_pw;
						dsSentQuesPWList.Tables["SentQuesPWList"].Rows.Add(dr);
						dsSentQuesPWList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
					else
					{
						dsSentQuesPWList.Tables.Add("SentQuesPWList");
						dsSentQuesPWList.Tables["SentQuesPWList"].Columns.Add("SentQuesPW");
						DataRow dr = dsSentQuesPWList.Tables["SentQuesPWList"].NewRow();
						dr["SentQuesPW"] = sent_ques_pw;
						dsSentQuesPWList.Tables["SentQuesPWList"].Rows.Add(dr);
						dsSentQuesPWList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
				}
				else
				{
					DataSet dsSentQuesPWList = new DataSet();
					dsSentQuesPWList.Tables.Add("SentQuesPWList");
					dsSentQuesPWList.Tables["SentQuesPWList"].Columns.Add("SentQuesPW");
					DataRow dr = dsSentQuesPWList.Tables["SentQuesPWList"].NewRow();
					dr["SentQuesPW"] = sent_ques_pw;
					dsSentQuesPWList.Tables["SentQuesPWList"].Rows.Add(dr);
					dsSentQuesPWList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Deletes the first CREPW row equal to the value from CREPWList.xml; a missing file leaves
		/// everything untouched.
		/// </summary>
		public static void DelFromCREPWList(string CRE_pw,string to)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "CREPWList.xml";
			if(CRE_pw.Length==0)
				throw new Exception("You must specify CRE_pw");
			try
			{
				if(File.Exists(filePath))//变相的If 就行了
				{
					DataSet myDsList=new DataSet();
					myDsList.ReadXml(filePath);
					DataView dvSend = new DataView(myDsList.Tables["CREPWList"]);
					dvSend.RowFilter = "CREPW='" + EscapeFilterValue(CRE_pw) + "'";
					if(dvSend.Count>0)
					{
						dvSend[0].Delete();
					}

					myDsList.WriteXml(filePath,XmlWriteMode.WriteSchema);
				}  
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Membership test on CREPWList.xml, filtered on the CREPW column.
		/// </summary>
		public static bool InCREPWList(string CRE_pw,string to)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "CREPWList.xml";
			if(File.Exists(filePath)==false)
				return false;

			DataSet myDsList=new DataSet();
			myDsList.ReadXml(filePath);
			try
			{
				DataView dvTo = new DataView(myDsList.Copy().Tables["CREPWList"]);
				dvTo.RowFilter = "CREPW='"+EscapeFilterValue(CRE_pw)+"'";
				if(dvTo.Count>0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Adds a value to CREPWList.xml, creating the install folder first when needed. An
		/// existing value returns early without a write.
		/// </summary>
		public static void AddToCREPWList(string CRE_pw,string to)
		{
			if(CRE_pw.Length==0)
				throw new Exception("You must specify CRE_pw_email_address");
			try
			{
				string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
				string filePath=fileDir + "CREPWList.xml";
				if(!Directory.Exists(fileDir))
					Directory.CreateDirectory(fileDir);
				if(File.Exists(filePath))
				{
					DataSet dsCREPWList = new DataSet();
					dsCREPWList.ReadXml(filePath);
					if(InCREPWList(CRE_pw,to)==true)
					{
						return;
					}
					if(dsCREPWList.Tables.Contains("CREPWList")==true)
					{
						DataRow dr = dsCREPWList.Tables["CREPWList"].NewRow();
						dr["CREPW"] = CRE_pw;
						dsCREPWList.Tables["CREPWList"].Rows.Add(dr);
						dsCREPWList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
					else
					{
						dsCREPWList.Tables.Add("CREPWList");
						dsCREPWList.Tables["CREPWList"].Columns.Add("CREPW");
						DataRow dr = dsCREPWList.Tables["CREPWList"].NewRow();
						dr["CREPW"] = CRE_pw;
						dsCREPWList.Tables["CREPWList"].Rows.Add(dr);
						dsCREPWList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
				}
				else
				{
					DataSet dsCREPWList = new DataSet();
					dsCREPWList.Tables.Add("CREPWList");
					dsCREPWList.Tables["CREPWList"].Columns.Add("CREPW");
					DataRow dr = dsCREPWList.Tables["CREPWList"].NewRow();
					dr["CREPW"] = CRE_pw;
					dsCREPWList.Tables["CREPWList"].Rows.Add(dr);
					dsCREPWList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// Deletes the first ResponseCREPW row equal to the value from ResponseCREPWList.xml,
		/// following the DelFromFL steps.
		/// </summary>
		public static void DelFromResponseCREPWList(string responseCRE_pw,string to)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "ResponseCREPWList.xml";
			if(responseCRE_pw.Length==0)
				throw new Exception("You must specify responseCRE_pw");
			try
			{
				if(File.Exists(filePath))//变相的If 就行了
				{
					DataSet myDsList=new DataSet();
					myDsList.ReadXml(filePath);
					DataView dvSend = new DataView(myDsList.Tables["ResponseCREPWList"]);
					dvSend.RowFilter = "ResponseCREPW='"+EscapeFilterValue(responseCRE_pw)+"'";
					if(dvSend.Count>0)
					{
						dvSend[0].Delete();
					}

					myDsList.WriteXml(filePath,XmlWriteMode.WriteSchema);
				}  
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Like InBL, returns false when either the folder or the file is missing.
		/// </summary>
		public static bool InResponseCREPWList(string responseCRE_pw,string to)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			string filePath=fileDir + "ResponseCREPWList.xml";
			if(Directory.Exists(fileDir)==false)
				return false;
			if(File.Exists(filePath)==false)
				return false;
			DataSet myDsList=new DataSet();
			myDsList.ReadXml(filePath);
			try
			{
				DataView dvTo = new DataView(myDsList.Copy().Tables["ResponseCREPWList"]);
				dvTo.RowFilter = "ResponseCREPW='"+EscapeFilterValue(responseCRE_pw)+"'";
				if(dvTo.Count>0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Adds a value to ResponseCREPWList.xml, creating the folder or the table when absent; a
		/// value already listed returns without a write.
		/// </summary>
		public static void AddToResponseCREPWList(string responseCRE_pw,string to)
		{
			if(responseCRE_pw.Length==0)
				throw new Exception("You must specify responseCRE_pw_email_address");
			try
			{
				string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
				string filePath=fileDir + "ResponseCREPWList.xml";
				if(!Directory.Exists(fileDir))
					Directory.CreateDirectory(fileDir);
				if(File.Exists(filePath))
				{
					DataSet dsResponseCREPWList = new DataSet();
					dsResponseCREPWList.ReadXml(filePath);
					if(InResponseCREPWList(responseCRE_pw,to)==true)
					{
						return;
					}
					if(dsResponseCREPWList.Tables.Contains("ResponseCREPWList")==true)
					{
						DataRow dr = dsResponseCREPWList.Tables["ResponseCREPWList"].NewRow();
						dr["ResponseCREPW"] = responseCRE_pw;
						dsResponseCREPWList.Tables["ResponseCREPWList"].Rows.Add(dr);
						dsResponseCREPWList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
					else
					{
						dsResponseCREPWList.Tables.Add("ResponseCREPWList");
						dsResponseCREPWList.Tables["ResponseCREPWList"].Columns.Add("ResponseCREPW");
						DataRow dr = dsResponseCREPWList.Tables["ResponseCREPWList"].NewRow();
						dr["ResponseCREPW"] = responseCRE_pw;
						dsResponseCREPWList.Tables["ResponseCREPWList"].Rows.Add(dr);
						dsResponseCREPWList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
					}
				}
				else
				{
					DataSet dsResponseCREPWList = new DataSet();
					dsResponseCREPWList.Tables.Add("ResponseCREPWList");
					dsResponseCREPWList.Tables["ResponseCREPWList"].Columns.Add("ResponseCREPW");
					DataRow dr = dsResponseCREPWList.Tables["ResponseCREPWList"].NewRow();
					dr["ResponseCREPW"] = responseCRE_pw;
					dsResponseCREPWList.Tables["ResponseCREPWList"].Rows.Add(dr);
					dsResponseCREPWList.WriteXml(filePath,System.Data.XmlWriteMode.WriteSchema);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
