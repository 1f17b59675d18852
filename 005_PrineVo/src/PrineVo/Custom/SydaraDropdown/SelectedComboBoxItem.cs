/*
 * Holds one combo box selection as a display text and a value string. The constructor starts both
 * as empty strings instead of null.
 */
using PrineVo;
using PrineVo.Controls;
using PrineVo.Custom;
using System.Windows.Forms;

namespace PrineVo.Custom.SydaraDropdown {
	public class SelectedComboBoxItem {
		private string _Text;

		private string _Value;

		public string Text {
			get {
				return _Text;
			}
			set {
				_Text = value;
			}
		}

		public string Value {
			get {
				return _Value;
			}
			set {
				_Value = value;
			}
		}

		public SelectedComboBoxItem() {
			_Text = "";
			_Value = "";
		}
	}
}
