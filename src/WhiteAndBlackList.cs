/*
 * Shows the white list from FL.xml and the black list from BL.xml in two text boxes, one address
 * per line, and on closing writes back only the differences through DataBaseManagement. Load keeps
 * the lists as read in _whiteList and _blackList. Closing reads the boxes again and compares them
 * with those snapshots, so Load must have run first. Removals go before additions, and white
 * additions go before black ones.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data;

namespace AntiSapmAddInsForOutlook2003
{
	public class WhiteAndBlackList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TextBox textBox2;
		private System.ComponentModel.Container components = null;

		private ArrayList _whiteList;
		private ArrayList _blackList;
		public WhiteAndBlackList()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(264, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "White List";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(280, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(264, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Black List";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(8, 24);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(264, 222);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(280, 24);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox2.Size = new System.Drawing.Size(264, 222);
			this.textBox2.TabIndex = 3;
			this.textBox2.Text = "";
			// 
			// WhiteAndBlackList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(552, 254);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "WhiteAndBlackList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "WhiteAndBlackList";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.WhiteAndBlackList_Closing);
			this.Load += new System.EventHandler(this.WhiteAndBlackList_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reads the Email column of a list file. A missing file is an empty list.
		/// </summary>
		private static ArrayList ReadList(string fileName, string tableName)
		{
			string fileDir="C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
			ArrayList list = new ArrayList();
			if(File.Exists(fileDir + fileName))
			{
				DataSet myDsList=new DataSet();
				myDsList.ReadXml(fileDir + fileName);
				// A file that exists must hold a table named tableName whose rows each have an
				// Email column, or this loop throws.
				foreach(DataRow dr in myDsList.Tables[tableName].Rows)
					list.Add(dr["Email"].ToString());
			}
			return list;
		}

		private static ArrayList ReadLines(TextBox textBox)
		{
			ArrayList list = new ArrayList();
			foreach(string tmpStr in textBox.Lines)
			{
				// Trims each line, skips blank ones and drops repeats, comparing case-sensitively:
				// the lines " a@x ", "" and "a@x" give the one entry "a@x", but "A@x" would be
				// kept beside it.
				if(tmpStr.Trim() != "" && !list.Contains(tmpStr.Trim()))
					list.Add(tmpStr.Trim());
			}
			return list;
		}

		private void WhiteAndBlackList_Load(object sender, System.EventArgs e)
		{
			_whiteList = ReadList("FL.xml", "FL");
			_blackList = ReadList("BL.xml", "BL");
			this.textBox1.Lines = (string[])_whiteList.ToArray(typeof(string));
			this.textBox2.Lines = (string[])_blackList.ToArray(typeof(string));
		}

		/// <summary>
		/// Saves what was taken out of a list or typed into it through DataBaseManagement, whose
		/// methods keep the two lists exclusive.
		/// </summary>
		private void WhiteAndBlackList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ArrayList whiteList = ReadLines(this.textBox1);
			ArrayList blackList = ReadLines(this.textBox2);
			foreach(string from in _whiteList)
			{
				if(!whiteList.Contains(from))
					DataBaseManagement.DelFromFL(from);
			}
			foreach(string from in _blackList)
			{
				if(!blackList.Contains(from))
					DataBaseManagement.DelFromBL(from);
			}
			foreach(string from in whiteList)
			{
				if(!_whiteList.Contains(from))
					DataBaseManagement.AddToFL(from);
			}
			// Black additions run last. An address typed into both boxes and new to both gets
			// AddToFL, then AddToBL, and since AddToBL takes it out of FL, it ends up only on the
			// black list.
			foreach(string from in blackList)
			{
				if(!_blackList.Contains(from))
					DataBaseManagement.AddToBL(from);
			}
		}
	}
}
