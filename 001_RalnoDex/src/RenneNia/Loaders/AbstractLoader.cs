/*
 * Gives loaders the current request's language and the POS flag, both read from static state on
 * every access rather than stored.
 */
using PrineVo;
using TalriRo;

namespace RenneNia.Loaders
{
    abstract class AbstractLoader
    {
        protected string lg
        {
            get
            {
                return GlobalRequest.Request.Language;
            }
        }

        protected bool IsPos
        {
            get
            {
                return AppTypes.IsPos;
            }
        }
    }
}
