/*
 * Enum of two invoice providers, implicitly numbered 0 and 1.
 */
namespace TalriRo.Invoices
{
	public enum InvoiceProvider
	{
		/// <summary>
		/// Value 0, so default(InvoiceProvider) is vnpt.
		/// </summary>
		vnpt,
		minv
	}
}
