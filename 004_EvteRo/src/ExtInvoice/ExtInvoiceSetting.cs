/*
 * Base type that limits which settings an invoice adapter may handle; only subclasses can
 * construct it.
 */
namespace EvteRo.ExtInvoice
{
    public abstract class ExtInvoiceSetting
    {
        protected ExtInvoiceSetting() { }
    }
}
