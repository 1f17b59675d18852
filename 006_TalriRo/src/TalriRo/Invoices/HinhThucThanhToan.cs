/*
 * Declares three enum members, numbered in order from zero.
 */
namespace TalriRo.Invoices
{
	public enum HinhThucThanhToan
	{
		TM = 0,
		/// <summary>
		/// Implicitly 1, so CK becomes 2.
		/// </summary>
		TMCK,
		CK
	}
}
