// Stand-in for the Vietcombank exchange-rate page that the currency catalog reads (setting
// URL_TYGIA_VCB): any GET under /vcb/ answers the rates XML file given with --rates (ExrateList with
// Exrate elements: CurrencyCode, CurrencyName, Buy, Transfer, Sell), read anew at each request so an
// edit shows at once.
using System.IO;

namespace WebHostsStandIn
{
    sealed class Rates
    {
        private readonly string file;

        public Rates(string file)
        {
            this.file = file;
        }

        public void Handle(Exchange ex)
        {
            if (!File.Exists(file))
                ex.Text(404, "text/plain", "no rates file " + file);
            else
                ex.Text(200, "text/xml", File.ReadAllText(file));
        }
    }
}
