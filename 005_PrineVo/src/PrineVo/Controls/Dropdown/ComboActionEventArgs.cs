using System;
using System.Data;

namespace PrineVo.Controls.Dropdown
{
	/// <summary>Worker request to apply UI state on the dropdown control.</summary>
	internal class ComboActionEventArgs
	{
		/// <summary>
		/// Plain fields with no validation. Unset ones stay null, zero or false.
		/// </summary>
		internal string Value;
		internal ComboAction Action;
		internal DataTable Table;
		internal long RequestId;
		internal bool RetryForChangedText;
		internal bool ShowAll;
	}
}
