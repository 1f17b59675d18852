/*
 * Translation storage: the abstract base declares load, prefix lookup, save and single-key get per
 * locale. The local implementation keeps one LiteDB database per locale, and on every failure it
 * logs and returns an empty list or null instead of throwing.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// I18n Repository Base-Class
    /// </summary>
    internal abstract class I18nRepository
    {
        internal abstract List<I18nItem> Load(I18nLocale locale);
        internal abstract List<I18nItem> GetTexts(I18nLocale locale, string prefix);
        internal abstract void Save(I18nLocale locale, I18nItem item);
        internal abstract string Get(I18nLocale locale, string code);

        protected string GetLocaleColumn(I18nLocale locale)
        {
            // English reads from I18nCaption2. Every other locale uses I18nCaption.
            return locale == I18nLocale.en ? "I18nCaption2" : "I18nCaption";
        }
    }

    /// <summary>
    /// I18n Local Repository - Local database management
    /// </summary>
    internal class I18nLocalRepository : I18nRepository
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        protected LiteDatabase GetDatabase(I18nLocale locale)
        {
            // Each locale has its own database, named from the enum value, e.g. en gives
            // "sys_i18n_en".
            return LocalDbs.GetDatabase("sys_i18n_" + locale.ToString());
        }

        internal override List<I18nItem> Load(I18nLocale locale)
        {
            try
            {
                return GetDatabase(locale).GetCollection<I18nItem>().FindAll().ToList();
            }
            catch (Exception ex)
            {
                log.Error("Error loading i18n from local db: {0}", ex.Message);
                return new List<I18nItem>();
            }
        }

        internal override List<I18nItem> GetTexts(I18nLocale locale, string prefix)
        {
            try
            {
                var collection = GetDatabase(locale).GetCollection<I18nItem>();
                // Plain StartsWith with no separator, so a prefix also matches longer codes that
                // begin with the same characters. Skip 0 and limit int.MaxValue return every
                // match.
                return collection.Find(item => item.Code.StartsWith(prefix), 0, int.MaxValue).ToList();
            }
            catch (Exception ex)
            {
                log.Error("Error getting i18n texts for prefix {0}: {1}", prefix, ex.Message);
                return new List<I18nItem>();
            }
        }

        internal override void Save(I18nLocale locale, I18nItem item)
        {
            try
            {
                // LiteDB Upsert inserts the item or replaces the stored one with the same id.
                GetDatabase(locale).GetCollection<I18nItem>().Upsert(item);
            }
            catch (Exception ex)
            {
                log.Error("Error saving i18n item {0}: {1}", item?.Code, ex.Message);
            }
        }

        internal void SaveAll(string prefix, I18nLocale locale, List<I18nItem> items)
        {
            try
            {
                // The whole list goes through one Upsert call, and an exception is only logged.
                GetDatabase(locale).GetCollection<I18nItem>().Upsert(items);
            }
            catch (Exception ex)
            {
                log.Error("Error saving i18n items: {0}", ex.Message);
            }
        }

        internal override string Get(I18nLocale locale, string code)
        {
            try
            {
                var item = GetDatabase(locale).GetCollection<I18nItem>().Find(q => q.Code == code).FirstOrDefault();
                // Returns null both when the code is absent and when the lookup fails, so callers
                // cannot tell these two cases apart.
                return item == null ? null : item.Text;
            }
            catch (Exception ex)
            {
                log.Error("Error get key: {0}, {1}", code, ex.Message);
                return null;
            }
        }
    }
}
