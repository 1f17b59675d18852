/*
 * Keeps translations in a local LiteDB database, one per locale, named "sys_i18n_" plus the
 * locale, with I18nItem.Code as the document id.
 */
using System;
using System.Linq;
using TalriRo;
using NLog;
using LiteDB;
using System.Collections.Generic;
namespace PrineVo
{
    class I18nLocalRepository : I18nRepository
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        protected LiteDatabase GetDatabase(I18nLocale locale)
        {
            return LocalDbs.GetDatabase("sys_i18n_" + locale.ToString());
        }

        internal override List<I18nItem> Load(I18nLocale locale)
        {
            return GetDatabase(locale).GetCollection<I18nItem>().FindAll().ToList();
        }

        internal override List<I18nItem> GetTexts(I18nLocale locale, string prefix)
        {
            // Matches by plain StartsWith on the code, so whether a dot follows the prefix depends
            // on the prefix the caller passes.
            return GetDatabase(locale).GetCollection<I18nItem>().Find(item => item.Code.StartsWith(prefix)).ToList();
        }

        internal override void Save(I18nLocale locale, I18nItem item)
        {
            GetDatabase(locale).GetCollection<I18nItem>().Upsert(item);
        }

        /// <summary>
        /// Upsert keys on Code alone and prefix is not used, so items must carry their full
        /// "form.code" keys.
        /// </summary>
        internal void SaveAll(string prefix, I18nLocale locale, List<I18nItem> items)
        {
            GetDatabase(locale).GetCollection<I18nItem>().Upsert(items);
        }

        /// <summary>
        /// Returns null both when the code is absent and when the lookup throws; the error is
        /// logged.
        /// </summary>
        internal override string Get(I18nLocale locale, string code)
        {
            try
            {
                var key = GetDatabase(locale).GetCollection<I18nItem>().Find(q => q.Code == code).FirstOrDefault();
                return key == null ? null : key.Text;
            }
            catch (Exception ex)
            {
                log.Error("Error get key: {0}, {1}", code, ex.Message);
                return null;
            }
        }
    }
}
