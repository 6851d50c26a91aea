// Stand-in for Outlook 2003's object model (Microsoft.Office.Interop.Outlook): a mailbox kept in
// memory, with only the types and members the add-in and the stand-in host call.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlDefaultFolders { olFolderDeletedItems, olFolderSentMail, olFolderInbox, olFolderContacts }
	public enum OlItemType { olMailItem }
	public enum OlBodyFormat { olFormatPlain, olFormatHTML }
	public enum OlAttachmentType { olByValue }
	public enum OlImportance { olImportanceNormal, olImportanceHigh }

	public delegate void ApplicationEvents_11_NewMailExEventHandler(string EntryIDCollection);
	public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);

	public class Application
	{
		private NameSpace session;
		private Explorer explorer = new Explorer();

		public event ApplicationEvents_11_NewMailExEventHandler NewMailEx;
		public event ApplicationEvents_11_ItemSendEventHandler ItemSend;

		public Application(string currentUser)
		{
			session = new NameSpace(this, currentUser);
		}

		public NameSpace Session
		{
			get { return session; }
		}

		public Explorer ActiveExplorer()
		{
			return explorer;
		}

		/// <summary>
		/// The type is ignored and a MailItem always comes back, whereas Outlook creates the kind
		/// of item that the type names.
		/// </summary>
		public object CreateItem(OlItemType itemType)
		{
			return new MailItem(session, null);
		}

		/// <summary>A mail from outside lands in the Inbox, then NewMailEx tells of it.</summary>
		public MailItem ReceiveMail(string from, string subject, string body)
		{
			MailItem mail = new MailItem(session, session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
			mail.SenderEmailAddress = from;
			mail.SenderName = from;
			mail.Subject = subject;
			mail.Body = body;
			if(NewMailEx != null)
				NewMailEx(mail.EntryID);
			return mail;
		}

		public ContactItem AddContact(string address)
		{
			ContactItem contact = new ContactItem(session, session.GetDefaultFolder(OlDefaultFolders.olFolderContacts));
			contact.Email1Address = address;
			return contact;
		}

		internal bool RaiseItemSend(MailItem mail)
		{
			bool cancel = false;
			if(ItemSend != null)
				ItemSend(mail, ref cancel);
			return !cancel;
		}
	}

	public class Explorer
	{
		private Microsoft.Office.Core.CommandBars commandBars = new Microsoft.Office.Core.CommandBars();

		public Microsoft.Office.Core.CommandBars CommandBars
		{
			get { return commandBars; }
		}

		public void SelectFolder(MAPIFolder folder)
		{
			// There is no window to show the folder in.
		}
	}

	public class NameSpace
	{
		internal readonly Application application;
		internal readonly List<MAPIFolder> folders = new List<MAPIFolder>();
		internal readonly List<OutlookItem> items = new List<OutlookItem>();
		private int lastEntryID;

		internal NameSpace(Application application, string currentUser)
		{
			this.application = application;
			CurrentUser = new Recipient(currentUser);
			// In the order of OlDefaultFolders, which GetDefaultFolder indexes by.
			foreach(string name in new string[] { "Deleted Items", "Sent Items", "Inbox", "Contacts" })
				new MAPIFolder(this, null, name);
		}

		public Recipient CurrentUser { get; private set; }

		public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
		{
			return folders[(int)folderType];
		}

		public MAPIFolder FindFolder(string name)
		{
			return folders.Find(f => f.Name == name);
		}

		/// <summary>
		/// EntryIDStore is ignored and a missing ID throws ArgumentException, whereas Outlook
		/// raises a COM error.
		/// </summary>
		public object GetItemFromID(string EntryIDItem, object EntryIDStore)
		{
			OutlookItem item = items.Find(i => i.EntryID == EntryIDItem);
			if(item == null)
				throw new ArgumentException("No item has the EntryID " + EntryIDItem);
			return item;
		}

		internal string NextEntryID()
		{
			return (++lastEntryID).ToString("X8");
		}
	}

	public class MAPIFolder
	{
		private readonly NameSpace session;
		internal readonly MAPIFolder parent;

		internal MAPIFolder(NameSpace session, MAPIFolder parent, string name)
		{
			this.session = session;
			this.parent = parent;
			Name = name;
			session.folders.Add(this);
		}

		public string Name { get; private set; }

		public string StoreID
		{
			// Every folder gets the same fixed ID, whereas Outlook gives each store its own ID.
			get { return "StandInStore"; }
		}

		public Folders Folders
		{
			get { return new Folders(session, this); }
		}

		/// <summary>A snapshot, so items can be moved while a caller loops over it.</summary>
		public Items Items
		{
			get { return new Items(session.items.FindAll(i => i.Parent == this)); }
		}
	}

	public class Folders
	{
		private readonly NameSpace session;
		private readonly MAPIFolder parent;

		internal Folders(NameSpace session, MAPIFolder parent)
		{
			this.session = session;
			this.parent = parent;
		}

		public MAPIFolder this[object name]
		{
			get
			{
				MAPIFolder folder = session.folders.Find(f => f.parent == parent && f.Name == (string)name);
				if(folder == null)
					throw new ArgumentException("No folder is named " + name);
				return folder;
			}
		}

		public MAPIFolder Add(string Name, object Type)
		{
			if(session.folders.Exists(f => f.parent == parent && f.Name == Name))
				throw new ArgumentException("A folder is named " + Name + " already");
			return new MAPIFolder(session, parent, Name);
		}
	}

	public class Items : List<object>
	{
		internal Items(IEnumerable<OutlookItem> items) : base(items)
		{
		}
	}

	public abstract class OutlookItem
	{
		protected readonly NameSpace session;

		internal OutlookItem(NameSpace session, MAPIFolder parent)
		{
			this.session = session;
			Parent = parent;
			EntryID = session.NextEntryID();
			session.items.Add(this);
		}

		public string EntryID { get; private set; }
		public MAPIFolder Parent { get; private set; }

		public object Move(MAPIFolder DestFldr)
		{
			Parent = DestFldr;
			return this;
		}

		/// <summary>
		/// Always moves the item to Deleted Items, even when it is already there, whereas Outlook
		/// deletes for good an item removed from that folder.
		/// </summary>
		public void Delete()
		{
			Move(session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems));
		}
	}

	public class ContactItem : OutlookItem
	{
		internal ContactItem(NameSpace session, MAPIFolder parent) : base(session, parent)
		{
		}

		public string Email1Address { get; set; }
	}

	public class MailItem : OutlookItem
	{
		private string htmlBody;

		internal MailItem(NameSpace session, MAPIFolder parent) : base(session, parent)
		{
			SenderEmailAddress = session.CurrentUser.Address;
			SenderName = SenderEmailAddress;
			Recipients = new Recipients();
			Attachments = new Attachments();
		}

		public string Subject { get; set; }
		public string Body { get; set; }
		public string SenderEmailAddress { get; internal set; }
		public string SenderName { get; internal set; }
		public Recipients Recipients { get; private set; }
		public Attachments Attachments { get; private set; }
		public OlBodyFormat BodyFormat { get; set; }
		public OlImportance Importance { get; set; }

		/// <summary>Setting it sets Body to its text too.</summary>
		public string HTMLBody
		{
			get { return htmlBody; }
			set
			{
				htmlBody = value;
				Body = WebUtility.HtmlDecode(Regex.Replace(value, "<[^>]*>", ""));
			}
		}

		public void Send()
		{
			if(session.application.RaiseItemSend(this))
				Move(session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail));
		}
	}

	public class Recipient
	{
		internal Recipient(string address)
		{
			Address = address;
		}

		public string Address { get; private set; }
	}

	public class Recipients : List<Recipient>
	{
		/// <summary>
		/// The name is stored unresolved as the address, whereas Outlook resolves a recipient's
		/// name against the address book before it has an address.
		/// </summary>
		public Recipient Add(string Name)
		{
			Recipient recipient = new Recipient(Name);
			Add(recipient);
			return recipient;
		}
	}

	public class Attachment
	{
		internal Attachment(string pathName, string displayName)
		{
			PathName = pathName;
			DisplayName = displayName;
		}

		public string PathName { get; private set; }
		public string DisplayName { get; private set; }
	}

	public class Attachments : List<Attachment>
	{
		/// <summary>Keeps the path and the name; the file itself is not read.</summary>
		public Attachment Add(object Source, object Type, object Position, object DisplayName)
		{
			Attachment attachment = new Attachment((string)Source, (string)DisplayName);
			Add(attachment);
			return attachment;
		}
	}
}
