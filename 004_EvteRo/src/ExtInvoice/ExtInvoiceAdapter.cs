/*
 * Declares how an adapter loads, checks and saves one external-invoice setting type.
 */
using Newtonsoft.Json;
using PrineVo;

namespace EvteRo.ExtInvoice
{
    public interface ExtInvoiceAdapter<T> where T: ExtInvoiceSetting
    {
        T GetSetting();
        bool Test(T setting);
        bool Save(T setting);
    }
}
