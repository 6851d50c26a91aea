// Stand-in for the Outlook program: it loads the add-in as Outlook does, by its ProgId and through
// IDTExtensibility2, and lets a person drive it with commands typed one a line (see README.md).
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn
{
	public class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			if(args.Length == 0)
			{
				Console.Error.WriteLine("usage: Outlook.exe ADD-IN.dll [YOUR-ADDRESS]");
				return 2;
			}
			IDTExtensibility2 addIn = (IDTExtensibility2)Activator.CreateInstance(FindProgId(Assembly.LoadFrom(args[0]), "AntiSapmAddInsForOutlook2003.Connect"));
			Application application = new Application(args.Length > 1 ? args[1] : "me@localhost");
			Array custom = new object[0];
			string line;
			while((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new char[] { ' ' }, 2);
				string rest = words.Length > 1 ? words[1].Trim() : "";
				string[] addressAndSubject = rest.Split(new char[] { ' ' }, 2);
				string subject = addressAndSubject.Length > 1 ? addressAndSubject[1] : "";
				try
				{
					switch(words[0])
					{
						case "contact":
							application.AddContact(rest);
							break;
						case "start":
							// The add-in object itself is passed as AddInInst, whereas Outlook
							// passes the COMAddIn object that represents the add-in.
							addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
							addIn.OnStartupComplete(ref custom);
							PrintToolbars(application);
							break;
						case "mail":
							PrintPlace(application.ReceiveMail(addressAndSubject[0], subject, ReadBody()));
							break;
						case "send":
							MailItem mail = (MailItem)application.CreateItem(OlItemType.olMailItem);
							mail.Recipients.Add(addressAndSubject[0]);
							mail.Subject = subject;
							mail.Body = ReadBody();
							mail.Send();
							PrintPlace(mail);
							break;
						case "click":
							FindButton(application, rest).Execute();
							PrintToolbars(application);
							break;
						case "list":
							MAPIFolder folder = application.Session.FindFolder(rest);
							if(folder == null)
								throw new ArgumentException("No folder is named " + rest);
							foreach(object item in folder.Items)
								Console.WriteLine(Describe(item));
							break;
						case "show":
							Console.WriteLine(((MailItem)application.Session.GetItemFromID(rest, null)).Body);
							break;
						case "quit":
							addIn.OnBeginShutdown(ref custom);
							addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
							return 0;
						case "":
							break;
						default:
							Console.WriteLine("commands: contact, start, mail, send, click, list, show, quit");
							break;
					}
				}
				catch(System.Exception ex)
				{
					Console.WriteLine("error: " + ex.Message);
				}
			}
			return 0;
		}

		private static Type FindProgId(Assembly assembly, string progId)
		{
			foreach(Type type in assembly.GetTypes())
			{
				ProgIdAttribute attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
				if(attribute != null && attribute.Value == progId)
					return type;
			}
			throw new TypeLoadException("No class has the ProgId " + progId);
		}

		private static string ReadBody()
		{
			StringBuilder body = new StringBuilder();
			string line;
			while((line = Console.ReadLine()) != null && line != ".")
				body.Append(line).Append("\r\n");
			return body.ToString();
		}

		private static CommandBarButton FindButton(Application application, string caption)
		{
			foreach(CommandBar bar in application.ActiveExplorer().CommandBars)
				foreach(CommandBarButton button in bar.Controls)
					if(button.Caption == caption)
						return button;
			throw new ArgumentException("No button is captioned " + caption);
		}

		private static void PrintToolbars(Application application)
		{
			foreach(CommandBar bar in application.ActiveExplorer().CommandBars)
			{
				Console.Write("toolbar \"" + bar.Name + "\":");
				foreach(CommandBarButton button in bar.Controls)
					Console.Write(" [" + button.Caption + "]");
				Console.WriteLine();
			}
		}

		private static void PrintPlace(MailItem mail)
		{
			Console.WriteLine(mail.EntryID + " is in " + (mail.Parent == null ? "no folder" : mail.Parent.Name));
		}

		private static string Describe(object item)
		{
			ContactItem contact = item as ContactItem;
			if(contact != null)
				return contact.EntryID + " " + contact.Email1Address;
			MailItem mail = (MailItem)item;
			StringBuilder line = new StringBuilder(mail.EntryID + " from " + mail.SenderEmailAddress + " to");
			foreach(Recipient recipient in mail.Recipients)
				line.Append(" " + recipient.Address);
			line.Append(" \"" + mail.Subject + "\"");
			foreach(Attachment attachment in mail.Attachments)
				line.Append(" [" + attachment.DisplayName + "]");
			return line.ToString();
		}
	}
}
