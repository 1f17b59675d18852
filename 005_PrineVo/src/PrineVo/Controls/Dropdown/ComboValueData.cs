/*
 * Pairs a combo name with a value string, both settable.
 */
namespace PrineVo.Controls.Dropdown
{
	public class ComboValueData
	{
		public string ComboName { get; set; }
		public string Value { get; set; }
	}
}
