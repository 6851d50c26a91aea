/*
 * Starts the add-in against the fake Outlook in AddInHost and checks what startup builds: a
 * HoldingBox folder, a six-button toolbar and a white list seeded from contacts. It also checks
 * that Stop removes the toolbar.
 */
using System.Linq;
using Microsoft.Office.Core;
using Xunit;

namespace AntiSapmAddInsForOutlook2003.Tests
{
	public class StartupTests
	{
		[Fact]
		public void StartupMakesHoldingBoxToolbarAndWhiteListAndShutdownRemovesTheToolbar()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Outlook.AddContact("alice@example.com");
				host.Start();

				// Assert.Same requires the looked-up HoldingBox to be the very folder object
				// stored under Inbox.
				Assert.Same(host.Folder("HoldingBox"), host.Folder("Inbox").Folders["HoldingBox"]);
				CommandBar toolbar = host.Outlook.ActiveExplorer().CommandBars["AntiSpammer Version 0.40"];
				Assert.Equal(new string[] { "Anti-Spammer:On", "EditW&BList", "KillingList", "About", "UpdateDB", "UpdateBlackList" }, toolbar.Controls.Select(button => button.Caption));
				Assert.True(DataBaseManagement.InFL("alice@example.com"));
				Assert.True(DataBaseManagement.InFL("me@example.com"));

				host.Stop();
				Assert.Empty(host.Outlook.ActiveExplorer().CommandBars);
			}
		}
	}
}
