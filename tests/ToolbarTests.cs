/*
 * Clicks each toolbar button through AddInHost.Click, which takes a button caption, the dialog
 * result to answer with and an optional callback that reads or edits the open form, and returns
 * strings for what was shown. Each test then checks the effect, either through DataBaseManagement
 * or by receiving a mail and seeing which folder it lands in.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AntiSapmAddInsForOutlook2003.Tests
{
	public class ToolbarTests
	{
		[Fact]
		public void StatusButtonTurnsTheFilterOffAndOn()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				// The filter starts on, so this click turns it off and the caption changes, which
				// is why the next click uses "Anti-Spammer:Off".
				host.Click("Anti-Spammer:On", DialogResult.OK, null);
				host.Receive("stranger@example.org", "While off", "Hi");
				// While the filter is off, a stranger's mail stays in Inbox; once it is on, the
				// same sender's mail is moved to HoldingBox.
				Assert.Equal("While off", Assert.Single(host.Mails("Inbox")).Subject);

				host.Click("Anti-Spammer:Off", DialogResult.OK, null);
				Assert.Equal("On", Connect.status);
				host.Receive("stranger@example.org", "While on", "Hi");
				Assert.Equal("While on", Assert.Single(host.Mails("HoldingBox")).Subject);
			}
		}

		[Fact]
		public void EditListButtonSavesWhatWasTypedInAndTakenOut()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				DataBaseManagement.AddToFL("old@example.com");
				string[] whiteListShown = null;
				// textBox1 holds the white list and textBox2 the black list; the callback changes
				// both before the form closes with OK.
				Assert.Equal(new string[] { "WhiteAndBlackList" }, host.Click("EditW&BList", DialogResult.OK, delegate(Form form)
				{
					whiteListShown = ((TextBox)form.Controls["textBox1"]).Lines;
					((TextBox)form.Controls["textBox1"]).Lines = new string[] { "me@example.com", "friend@example.com" };
					((TextBox)form.Controls["textBox2"]).Text = "foe@example.com";
				}));

				Assert.Equal(new string[] { "me@example.com", "old@example.com" }, whiteListShown);
				Assert.True(DataBaseManagement.InFL("friend@example.com"));
				Assert.False(DataBaseManagement.InFL("old@example.com"));
				Assert.True(DataBaseManagement.InBL("foe@example.com"));
				host.Receive("foe@example.com", "From a foe", "Hi");
				// Mail from a black-listed sender ends up in Deleted Items.
				Assert.Equal("From a foe", Assert.Single(host.Mails("Deleted Items")).Subject);
			}
		}

		[Fact]
		public void KillingListButtonSavesTheSubjectsThatGetDeleted()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				// The typed text has a duplicate subject and a blank line.
				Assert.Equal(new string[] { "KillingTitleList" }, host.Click("KillingList", DialogResult.OK, delegate(Form form)
				{
					((TextBox)form.Controls["textBox3"]).Text = "Cheap pills\r\n\r\nCheap pills";
				}));

				// A file dialog may leave the host in another working folder.
				Directory.SetCurrentDirectory(Directory.CreateDirectory("elsewhere").FullName);
				string shown = null;
				host.Click("KillingList", DialogResult.OK, delegate(Form form)
				{
					shown = ((TextBox)form.Controls["textBox3"]).Text;
				});
				// Only one line is reloaded, so duplicates and blanks are dropped on save, and the
				// list is still found after the working folder moved.
				Assert.Equal("Cheap pills\r\n", shown);
				// The subject only contains the listed phrase, yet the mail is still deleted.
				host.Receive("stranger@example.org", "Buy Cheap pills now", "Buy");
				Assert.Equal("Buy Cheap pills now", Assert.Single(host.Mails("Deleted Items")).Subject);
			}
		}

		[Fact]
		public void AboutButtonShowsAboutWithItsPicture()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				bool hasPicture = false;
				Assert.Equal(new string[] { "About Anti-Spammer 0.40" }, host.Click("About", DialogResult.OK, delegate(Form form)
				{
					hasPicture = ((PictureBox)form.Controls["pictureBox1"]).Image != null;
				}));
				Assert.True(hasPicture);
			}
		}

		[Fact]
		public void UpdateDBButtonWhiteListsContactsAddedSinceStartup()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				host.Outlook.AddContact("bob@example.com");
				// Clicking shows exactly one window, and a contact added after Start is
				// white-listed.
				Assert.Single(host.Click("UpdateDB", DialogResult.OK, null));
				Assert.True(DataBaseManagement.InFL("bob@example.com"));
			}
		}

		[Fact]
		public void UpdateBlackListButtonSavesTheServersListAndTellsWhenTheServerIsGone()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				File.WriteAllText("served.xml", "<NewDataSet><BlackDomain Domain=\"spam.example\"/></NewDataSet>");
				ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AddInHost.OutputFolder, "BlackListServer.exe") + "\" served.xml");
				start.UseShellExecute = false;
				start.RedirectStandardOutput = true;
				using(Process server = Process.Start(start))
				{
					// Reading the server's first output line waits until it is ready before the
					// button downloads from it.
					server.StandardOutput.ReadLine();
					Assert.Equal(new string[] { "Black Domain List Download" }, host.Click("UpdateBlackList", DialogResult.OK, null));
					server.Kill();
					server.WaitForExit();
				}
				Assert.Contains("spam.example", File.ReadAllText(AddInHost.InstallFolder + "BlackDomainList.xml"));
				Assert.Equal("spam.example", DataBaseManagement.dsBlackDomainList.Tables["BlackDomain"].Rows[0]["Domain"]);

				// With the server killed, the same click now reports an exception instead of the
				// download window.
				Assert.Equal(new string[] { "Exception in btnUpDateBlackList_Click" }, host.Click("UpdateBlackList", DialogResult.OK, null));
			}
		}
	}
}
