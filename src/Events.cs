using Word = Microsoft.Office.Interop.Word;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Core;
using System.Windows.Forms;

namespace AntiSapmAddInsForOutlook2003
{
	/// <summary>
	/// Events 的摘要说明。
	/// </summary>
	public class Events
	{
		/// <summary>
		/// Holds no state. Connect calls its members statically.
		/// </summary>
		public Events()
		{
		}
	}
}
