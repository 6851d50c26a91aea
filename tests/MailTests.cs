using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace AntiSapmAddInsForOutlook2003.Tests
{
	public class MailTests
	{
		private const string Stranger = "stranger@example.org";
		/// <summary>
		/// These markers open and close the control block in a question's body, and Reply quotes
		/// everything from the first marker through the second.
		/// </summary>
		private const string BlockStart = "+A-------------------------------------S+";
		private const string BlockEnd = "+S-------------------------------------A+";

		private static MailItem LastQuestion(AddInHost host)
		{
			// Items lists mails in creation order, so Last gives the newest question; Last throws,
			// failing the test, when no question was sent.
			return host.Mails("Sent Items").Last(mail => mail.Subject == "QuestionMail");
		}

		private static EmailStatus Status(MailItem question)
		{
			EmailStatus status = new EmailStatus();
			status.SetEmailStatus(question.Body);
			return status;
		}

		private static string PicName(MailItem question)
		{
			// Characters 5 to 7 of the password are parsed as a number, so leading zeros drop:
			// "045" gives "45.jpg".
			return Convert.ToInt32(Status(question).entri_password2.Substring(5, 3)) + ".jpg";
		}

		/// <summary>A reply that quotes the question's control block.</summary>
		private static string Reply(MailItem question, string answer)
		{
			// The body must hold both markers, the start marker first, or IndexOf's -1 makes
			// Substring throw.
			int start = question.Body.IndexOf(BlockStart);
			int end = question.Body.IndexOf(BlockEnd) + BlockEnd.Length;
			return "<Answer>" + answer + "</Answer>\r\n> " + question.Body.Substring(start, end - start);
		}

		[Fact]
		public void StrangersMailIsHeldWhileAQuestionGoesToThem()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				// Receive returns the captions of the dialogs the mail opened, so a stranger's
				// first mail must open none.
				Assert.Empty(host.Receive(Stranger, "Hello", "Can we meet?"));

				Assert.Equal("Hello", Assert.Single(host.Mails("HoldingBox")).Subject);
				MailItem question = LastQuestion(host);
				Assert.Equal(Stranger, Assert.Single(question.Recipients).Address);
				// The attachment's name must end with the picture that the password points to.
				Assert.EndsWith(PicName(question), Assert.Single(question.Attachments).DisplayName);
				Assert.Contains("<Answer></Answer>", question.Body);
				Assert.True(DataBaseManagement.InSentQuesPWList(Status(question).entri_password2));
				Assert.False(DataBaseManagement.InFL(Stranger));
			}
		}

		[Fact]
		public void RightAnswerWhiteListsTheSenderAndReleasesTheirMail()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				host.Receive(Stranger, "Hello", "Can we meet?");
				MailItem question = LastQuestion(host);

				// The right answer must open exactly one dialog, captioned Add to WhiteList, and
				// that dialog is answered Yes.
				Assert.Equal(new string[] { "Add to WhiteList" }, host.Receive(Stranger, "RE: QuestionMail", Reply(question, AddInHost.ShippedAnswer(PicName(question))), DialogResult.Yes));
				Assert.True(DataBaseManagement.InFL(Stranger));
				// The held mail moves back to the Inbox, while the reply itself is deleted.
				Assert.Equal("Hello", Assert.Single(host.Mails("Inbox")).Subject);
				Assert.Empty(host.Mails("HoldingBox"));
				Assert.Equal("RE: QuestionMail", Assert.Single(host.Mails("Deleted Items")).Subject);
			}
		}

		[Fact]
		public void WrongAnswerSendsANewQuestion()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				host.Receive(Stranger, "Hello", "Can we meet?");

				Assert.Empty(host.Receive(Stranger, "RE: QuestionMail", Reply(LastQuestion(host), "----")));
				// Two sent mails are expected: the first question stays, and the second is the new
				// question.
				Assert.Equal(2, host.Mails("Sent Items").Count);
				Assert.False(DataBaseManagement.InFL(Stranger));
				Assert.Equal("RE: QuestionMail", Assert.Single(host.Mails("Deleted Items")).Subject);
			}
		}

		[Fact]
		public void WhiteListedSenderPassesAndBlackListedSenderIsDeleted()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				DataBaseManagement.AddToFL("friend@example.com");
				DataBaseManagement.AddToBL("foe@example.com");
				host.Receive("friend@example.com", "From a friend", "Hi");
				host.Receive("foe@example.com", "From a foe", "Hi");

				Assert.Equal("From a friend", Assert.Single(host.Mails("Inbox")).Subject);
				Assert.Equal("From a foe", Assert.Single(host.Mails("Deleted Items")).Subject);
				Assert.Empty(host.Mails("Sent Items"));
			}
		}

		[Fact]
		public void BouncesAndKillListSubjectsAreDeleted()
		{
			using(AddInHost host = new AddInHost())
			{
				// Writes a kill list in SOAP form holding one subject, after AddInHost's
				// constructor has deleted any earlier list; the third mail's subject contains that
				// entry.
				Obvevia.Serializer.SerializeObject(new ArrayList { "Cheap pills" }, AddInHost.KillingListFile, false);
				host.Start();
				host.Receive("MAILER-DAEMON@example.org", "Undeliverable", "Returned");
				host.Receive("postmaster", "Returned mail", "Returned");
				host.Receive(Stranger, "Buy Cheap pills now", "Buy");

				Assert.Equal(3, host.Mails("Deleted Items").Count);
				Assert.Empty(host.Mails("Inbox"));
				Assert.Empty(host.Mails("Sent Items"));
			}
		}

		[Fact]
		public void SentMailWhiteListsItsRecipientsAndReleasesTheirMail()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				host.Receive(Stranger, "Hello", "Can we meet?");
				MailItem mail = (MailItem)host.Outlook.CreateItem(OlItemType.olMailItem);
				mail.Recipients.Add(Stranger);
				mail.Subject = "Sure";
				mail.Body = "Yes.";

				// Send raises ItemSend for the add-in, and no dialog may open while it runs.
				Assert.Empty(AddInHost.Answer(DialogResult.OK, null, mail.Send));
				Assert.True(DataBaseManagement.InFL(Stranger));
				Assert.Equal("Hello", Assert.Single(host.Mails("Inbox")).Subject);
			}
		}
	}

	public class RuleTests
	{
		private static int Rows(string file, string table)
		{
			DataSet list = new DataSet();
			// Reads the list file straight from the install folder, without going through
			// DataBaseManagement, and counts its rows.
			list.ReadXml(AddInHost.InstallFolder + file);
			return list.Tables[table].Rows.Count;
		}

		[Fact]
		public void WhiteAndBlackListsStayExclusiveHoldAnAddressOnceAndRefuseAnEmptyOne()
		{
			using(AddInHost host = new AddInHost())
			{
				DataBaseManagement.AddToFL("a@example.com");
				DataBaseManagement.AddToFL("a@example.com");
				Assert.Equal(1, Rows("FL.xml", "FL"));

				// Adding an address to the black list takes it out of the white list; the reverse
				// case follows below.
				DataBaseManagement.AddToBL("a@example.com");
				DataBaseManagement.AddToBL("a@example.com");
				Assert.Equal(1, Rows("BL.xml", "BL"));
				Assert.True(DataBaseManagement.InBL("a@example.com"));
				Assert.False(DataBaseManagement.InFL("a@example.com"));

				DataBaseManagement.AddToFL("a@example.com");
				Assert.True(DataBaseManagement.InFL("a@example.com"));
				Assert.False(DataBaseManagement.InBL("a@example.com"));

				// Assert.Throws expects exactly System.Exception, not a subclass, when the address
				// is empty.
				Assert.Throws<System.Exception>(() => DataBaseManagement.AddToFL(""));
				Assert.Throws<System.Exception>(() => DataBaseManagement.AddToBL(""));
			}
		}

		[Fact]
		public void PasswordReadsBackThroughTheControlBlock()
		{
			EmailStatus sent = new EmailStatus();
			sent.has_ca = true;
			sent.in_bl = true;
			sent.QuestionNum = 54321;
			string password = sent.GeneratePassword();

			EmailStatus read = new EmailStatus();
			read.SetEmailStatus("+A-------------------------------------S+\r\nEntriPassword1:********************************\r\nEntriPassword2:" + password + "\r\n+S-------------------------------------A+");
			Assert.Equal(32, password.Length);
			Assert.Equal(password, read.entri_password2);
			Assert.Equal(new object[] { true, false, true, 54321 }, new object[] { read.has_ca, read.in_fl, read.in_bl, read.QuestionNum });
		}

		[Fact]
		public void AnswerIsRightTakesTheShippedAnswerAndRefusesAnother()
		{
			using(AddInHost host = new AddInHost())
			{
				host.Start();
				EmailStatus status = new EmailStatus();
				status.QuestionNum = 12345;
				// The password is put in entri_password2, the field that SetEmailStatus fills when
				// it parses a reply.
				status.entri_password2 = status.GeneratePassword();

				// The test pairs question 12345 with the picture 345.jpg and takes that picture's
				// shipped answer from SolutionList.xml.
				Assert.True(QuestionBasedProcess.AnswerIsRight("<Answer>" + AddInHost.ShippedAnswer("345.jpg") + "</Answer>", status));
				Assert.False(QuestionBasedProcess.AnswerIsRight("<Answer>----</Answer>", status));
			}
		}
	}
}
