/*
 * Tab display styles; a main-form contract for starting, load checking, trial and messages; kinds
 * of list change; and window control buttons.
 */
using System;
using System.Windows.Forms;

namespace Sydara.Tabs
{
	public enum DisplayType
	{
		Classic,
		Basic,
		Aero
	}
	
	public interface IMainForm
	{
		void Start();
		Action<Form> LoadChecker();
		void ShowTrial();
		void ShowMessage(string text, string caption);
	}

	public enum ListModification
	{
		Cleared,
		ItemAdded,
		ItemModified,
		ItemRemoved,
		RangeAdded,
		RangeRemoved
	}

	public enum WindowControl
	{
		None,
		Minimize,
		Maximize,
		Close
	}
}
