using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AntiSapmAddInsForOutlook2003;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Xunit;

// The add-in keeps its state in statics and its lists in the working folder, and Mono crashes
// when two threads show forms.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AntiSapmAddInsForOutlook2003.Tests
{
	/// <summary>
	/// Loads the add-in as the stand-in Outlook does, in a fresh working folder that holds the
	/// shipped SolutionList.xml under the name the add-in reads, with no kill list beside it.
	/// </summary>
	public class AddInHost : IDisposable
	{
		public const string InstallFolder = "C:\\Program Files\\AntiSapmAddInsForOutlook2003Setup\\";
		public static readonly string OutputFolder = AppDomain.CurrentDomain.BaseDirectory;
		public static readonly string KillingListFile = Path.Combine(Path.GetDirectoryName(typeof(Connect).Assembly.Location), "KillingTitleList.xml");
		public readonly Microsoft.Office.Interop.Outlook.Application Outlook = new Microsoft.Office.Interop.Outlook.Application("me@example.com");
		private readonly IDTExtensibility2 addIn = new Connect();
		private readonly string workFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly string oldFolder = Directory.GetCurrentDirectory();
		private Array custom = new object[0];
		private bool started;

		public AddInHost()
		{
			Directory.CreateDirectory(workFolder);
			Directory.SetCurrentDirectory(workFolder);
			File.Copy(Path.Combine(OutputFolder, "SolutionList.xml"), InstallFolder + "SolutionList.xml");
			File.Delete(KillingListFile);
		}

		public void Start()
		{
			Assert.Empty(Answer(DialogResult.OK, null, delegate
			{
				addIn.OnConnection(Outlook, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
				addIn.OnStartupComplete(ref custom);
			}));
			started = true;
		}

		public void Stop()
		{
			addIn.OnBeginShutdown(ref custom);
			addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			started = false;
		}

		public void Dispose()
		{
			if(started)
				Stop();
			Directory.SetCurrentDirectory(oldFolder);
			Directory.Delete(workFolder, true);
		}

		public MAPIFolder Folder(string name)
		{
			return Outlook.Session.FindFolder(name);
		}

		public List<MailItem> Mails(string folder)
		{
			return Folder(folder).Items.Cast<MailItem>().ToList();
		}

		public List<string> Click(string caption, DialogResult answer, Action<Form> edit)
		{
			CommandBarButton button = Outlook.ActiveExplorer().CommandBars["AntiSpammer Version " + Connect.version].Controls[caption];
			return Answer(answer, edit, button.Execute);
		}

		/// <summary>
		/// A mail arrives; the captions of the dialogs it opened are returned, each answered.
		/// </summary>
		public List<string> Receive(string from, string subject, string body, DialogResult answer = DialogResult.Cancel)
		{
			return Answer(answer, null, delegate { Outlook.ReceiveMail(from, subject, body); });
		}

		/// <summary>
		/// Runs the action while a WinForms timer edits and closes, with the answer, each dialog
		/// that it shows, and returns their captions.
		/// </summary>
		public static List<string> Answer(DialogResult answer, Action<Form> edit, Action action)
		{
			List<string> captions = new List<string>();
			using(Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += delegate
				{
					foreach(Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
					{
						if(form.Visible && form.DialogResult == DialogResult.None)
						{
							captions.Add(form.Text);
							if(edit != null)
								edit(form);
							form.DialogResult = answer;
						}
					}
				};
				timer.Start();
				action();
			}
			return captions;
		}

		/// <summary>The answer that setup/SolutionList.xml gives for a picture.</summary>
		public static string ShippedAnswer(string picName)
		{
			DataSet solutions = new DataSet();
			solutions.ReadXml(Path.Combine(OutputFolder, "SolutionList.xml"));
			return (string)solutions.Tables["SolustionList"].Rows.Cast<DataRow>().First(row => (string)row["PicName"] == picName)["Answer"];
		}
	}
}
