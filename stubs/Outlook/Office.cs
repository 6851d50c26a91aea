// Stand-in for Office's command bars (Microsoft.Office.Core) and for the add-in contract
// IDTExtensibility2 (Extensibility): only the members the add-in and the stand-in host call.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	public enum MsoControlType { msoControlButton }
	public enum MsoButtonStyle { msoButtonCaption }

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	public class CommandBars : List<CommandBar>
	{
		/// <summary>
		/// Only a name works here, because a number fails the string cast, whereas Office also
		/// takes a one-based index.
		/// </summary>
		public CommandBar this[object Index]
		{
			get
			{
				CommandBar bar = Find(b => b.Name == (string)Index);
				if(bar == null)
					throw new ArgumentException("No toolbar is named " + Index);
				return bar;
			}
		}

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			CommandBar bar = new CommandBar(this, (string)Name);
			Add(bar);
			return bar;
		}
	}

	public class CommandBar
	{
		private readonly CommandBars bars;

		internal CommandBar(CommandBars bars, string name)
		{
			this.bars = bars;
			Name = name;
			Controls = new CommandBarControls();
		}

		public string Name { get; private set; }
		public CommandBarControls Controls { get; private set; }

		public void Delete()
		{
			bars.Remove(this);
		}
	}

	public class CommandBarControls : List<CommandBarButton>
	{
		public CommandBarButton this[object Index]
		{
			get
			{
				CommandBarButton button = Find(b => b.Caption == (string)Index);
				if(button == null)
					throw new ArgumentException("No button is captioned " + Index);
				return button;
			}
		}

		/// <summary>
		/// All arguments are ignored and the button is appended at the end, whereas Office inserts
		/// it before the control at Before when that is given.
		/// </summary>
		public CommandBarButton Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarButton button = new CommandBarButton();
			Add(button);
			return button;
		}
	}

	public class CommandBarButton
	{
		public event _CommandBarButtonEvents_ClickEventHandler Click;

		public string Caption { get; set; }
		public MsoButtonStyle Style { get; set; }
		public string Tag { get; set; }
		public string OnAction { get; set; }

		public void Execute()
		{
			bool cancelDefault = false;
			if(Click != null)
				Click(this, ref cancelDefault);
		}
	}
}

namespace Extensibility
{
	public enum ext_ConnectMode { ext_cm_Startup }
	public enum ext_DisconnectMode { ext_dm_HostShutdown }

	public interface IDTExtensibility2
	{
		void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
		void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
		void OnAddInsUpdate(ref Array custom);
		void OnStartupComplete(ref Array custom);
		void OnBeginShutdown(ref Array custom);
	}
}
