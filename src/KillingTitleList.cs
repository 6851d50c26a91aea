/*
 * Keeps a static list of subject fragments and an editor form for it. LoadKillingTitleList fills
 * the list from an XML file beside the add-in, and ShouldBeKilled tests a title against it. The
 * form shows the entries one per line and saves the edited lines back when it closes. Because the
 * list is static, saving in the form changes what ShouldBeKilled sees right away.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace AntiSapmAddInsForOutlook2003
{
	public class KillingTitleList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBox3;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

        private static System.Collections.ArrayList _killingList;
        // Beside the add-in's DLL, so neither the host's working folder nor a file dialog moves it.
        private static string _killingListFile = Path.Combine(Path.GetDirectoryName(typeof(KillingTitleList).Assembly.Location),"KillingTitleList.xml");
		public KillingTitleList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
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
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox3
			// 
			this.textBox3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox3.Location = new System.Drawing.Point(0, 0);
			this.textBox3.Multiline = true;
			this.textBox3.Name = "textBox3";
			this.textBox3.Size = new System.Drawing.Size(552, 254);
			this.textBox3.TabIndex = 0;
			this.textBox3.Text = "";
			// 
			// KillingTitleList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(552, 254);
			this.Controls.Add(this.textBox3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "KillingTitleList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "KillingTitleList";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.KillingTitleList_Closing);
			this.Load += new System.EventHandler(this.KillingTitleList_Load);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// A title matches when it contains any entry as a substring. The list must be loaded
        /// first, since a null list makes the loop throw.
        /// </summary>
        public static bool ShouldBeKilled(string emailTitle)
        {
            foreach(object obj in _killingList)
            {
                string tmp = obj as string;
                if(emailTitle.IndexOf(tmp) >= 0)
                    return true;
            }
            return false;
        }
        public static void LoadKillingTitleList()
        {
            if(File.Exists(_killingListFile))
                _killingList = Obvevia.Serializer.DeSerializeObject(_killingListFile,false) as ArrayList;
            else
                _killingList = new ArrayList();
        }

		/// <summary>
		/// Reloads from the file, replacing the in-memory list, so the form shows what is stored on
		/// disk.
		/// </summary>
		private void KillingTitleList_Load(object sender, System.EventArgs e)
		{
            if(File.Exists(_killingListFile))
                _killingList = Obvevia.Serializer.DeSerializeObject(_killingListFile,false) as ArrayList;
            else
                _killingList = new ArrayList();

            foreach(object obj in _killingList)
            {
                string tmp = obj as string;
                this.textBox3.Text += tmp + "\r\n";
            }
		}

		private void KillingTitleList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            _killingList.Clear();

            foreach(string tmpStr in this.textBox3.Lines)
            {
                // Blank lines are skipped and repeated lines are kept once. Entries are stored
                // untrimmed, so a line with trailing spaces only matches titles that contain those
                // spaces.
                if(tmpStr.Trim() != "" && !_killingList.Contains(tmpStr))
                    _killingList.Add(tmpStr);
            }
           
            Obvevia.Serializer.SerializeObject(_killingList,_killingListFile,false);
		}
	}
}
