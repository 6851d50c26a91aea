/*
 * Finds a named button on a command bar or creates a caption-only one, then tags it and routes its
 * clicks to the add-in's Connect class. The CommandBar Controls indexer throws when no control has
 * the given caption, and the catches use that to fall back to creating the button.
 */
using System;
using Microsoft.Office.Core;
namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// 做一个简单的用户界面类，可以在Outlook里添加菜单项
	/// </summary>
	public class AddInsUI
	{
		public static CommandBarButton AddButtonToAntiSpammerBar(CommandBar thebar, string buttonName)
		{
			CommandBarButton button;
			try
			{

				// The status button's caption toggles between On and Off, so both captions are
				// tried before a new button is created with the requested name.
				if(buttonName.StartsWith("Anti-Spammer"))
				{
					try
					{
						button=(CommandBarButton)thebar.Controls["Anti-Spammer:On"];
					}
					catch
					{ 
		
						try
						{
							button=(CommandBarButton)thebar.Controls["Anti-Spammer:Off"];
							
						}
						catch
						{
							
							button = (CommandBarButton)thebar.Controls.Add(MsoControlType.msoControlButton,Type.Missing,Type.Missing,Type.Missing,Type.Missing);
							button.Caption = buttonName;
							button.Style = MsoButtonStyle.msoButtonCaption;
							
						}
					}
				}
				else
				{
					button=(CommandBarButton)thebar.Controls[buttonName];
				}
			}
			catch
			{	//not find the CommandBar,so add one new CommandBarButton
				button = (CommandBarButton)thebar.Controls.Add(MsoControlType.msoControlButton,Type.Missing,Type.Missing,Type.Missing,Type.Missing);
				//set the caption of the button
				button.Caption = buttonName;
				button.Style = MsoButtonStyle.msoButtonCaption;
			}

			// Tag and OnAction are set on found and new buttons alike. The "!<ProgID>" form of
			// OnAction sends the click to the COM add-in with that ProgID.
			button.Tag = buttonName;
			button.OnAction = "!<AntiSapmAddInsForOutlook2003.Connect>";
            
			return button;
		}
	}
}
