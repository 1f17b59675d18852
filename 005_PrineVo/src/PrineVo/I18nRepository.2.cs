/*
 * Base for the local and remote translation stores; GetLocaleColumn maps English to I18nCaption2
 * and every other locale to I18nCaption.
 */
using System.Collections.Generic;
using TalriRo;
using LiteDB;
using NLog;

namespace PrineVo
{
    abstract class I18nRepository
    {
        internal abstract List<I18nItem> Load(I18nLocale locale);
        internal abstract List<I18nItem> GetTexts(I18nLocale locale, string prefix);
        internal abstract void Save(I18nLocale locale, I18nItem item);
        internal abstract string Get(I18nLocale locale, string code);
        protected string GetLocaleColumn(I18nLocale locale)
        {
            return I18nLocale.en == locale ? "I18nCaption2" : "I18nCaption";
        }
    }
}
