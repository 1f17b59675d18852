using TalriRo;
using LiteDB;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo.Locales
{
    // I18nLocale (vi, en) is PrineVo.I18nLocale.

    /// <summary>
    /// Provide translate
    /// </summary>
    public class I18nProvider
    {

        /// <summary>
        /// Shared by all static members. Background load failures are logged here with the message
        /// only.
        /// </summary>
        private static readonly NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The local store is checked first on every lookup; the remote one only when the local
        /// store has no text.
        /// </summary>
        private static I18nRepository localRepository = new I18nLocalRepository();
        private static I18nRepository remoteRepository = new I18nRemoteRepository();

        /// <summary>
        /// Get current locale
        /// </summary>
        public static I18nLocale CurrentLocale { get => GlobalRequest.Request.CurrentLocale; }

        /// <summary>
        /// Load keys asynchronously
        /// </summary>
        public static void LoadAsync()
        {
            // Runs in the background. Lookups made before it finishes fall through to the remote
            // store or the built-in defaults.
            TalriRo.Utils.Run(new Action(() =>
            {
                try
                {
                    DoLoad();
                }
                catch (Exception e)
                {
                    log.Error("Load error: {0}", e.Message);
                }
            }));
        }

        /// <summary>
        /// Load locale from remote repository
        /// to fetch to local repository
        /// </summary>
        private static void DoLoad()
        {
            // Copies the whole remote table for the current locale into the local store, replacing
            // entries with the same Code.
            var items = remoteRepository.Load(CurrentLocale);
            localRepository.Save(CurrentLocale, items);
        }


        /// <summary>
        /// Default I18N items
        /// </summary>
        public static void WithDefault(IDictionary<string, string> items)
        {
            if (items == null) return;
            foreach (var key in items)
            {
                // Entries are stored under "Main." plus the given key, so Get finds them only with
                // that prefix. Dictionary.Add throws on a key that is already present, so passing
                // the same key twice fails.
                I18nDefault.Store.Add("Main." + key.Key, key.Value);
            }
        }

        /// <summary>
        /// Get translated key in the current locale
        /// </summary>
        /// <param name="key">I18N key</param>
        /// <param name="def">Default value of non-existing key</param>
        /// <returns>Translated string</returns>
        public static string Get(string key, string def = "")
        {
            try
            {
                // The lookup order is local, then remote, then built-in default. A non-empty
                // result from an earlier source ends the search.
                string text;

                //Local           
                text = localRepository.Get(CurrentLocale, key);
                // An empty string counts as missing, so a stored empty translation never hides the
                // later sources.
                if (!string.IsNullOrEmpty(text)) return text;

                //Remote
                text = remoteRepository.Get(CurrentLocale, key);
                if (!string.IsNullOrEmpty(text))
                {
                    log.Debug("[{0}] Not in local, remote: {1}", key, text);
                    //Fetch to local
                    TalriRo.Utils.Run(new Action(() =>
                    {
                        // CurrentLocale is read when the background task runs, not when Get was
                        // called.
                        var items = new List<I18nItem>() { new I18nItem() { Code = key, Text = text } };
                        localRepository.Save(CurrentLocale, items);
                    }));
                    // Returns at once; the local copy is written in the background.
                    return text;
                }

                //Default Value
                I18nDefault.Store.TryGetValue(key, out text);
                // text is null here when the key is also missing from the defaults.
                log.Debug("[{0}] Missing, default: {1}", key, text);

                // Only a non-empty default is written back to both stores, so unknown keys are
                // never stored.
                if (!string.IsNullOrEmpty(text))
                {
                    //Cache missing key
                    TalriRo.Utils.Run(new Action(() =>
                    {
                        var items = new List<I18nItem>() { new I18nItem() { Code = key, Text = text } };
                        localRepository.Save(CurrentLocale, items);
                        remoteRepository.Save(CurrentLocale, items);
                    }));
                }
                // Returns def when the key is found nowhere or an exception is thrown.
                return text ?? def;
            }
            catch (Exception e)
            {
                log.Error("Error get i18n: {0}, {1}", key, e.Message);
                // A null def becomes "" so the caller always gets a string on error.
                return def == null ? "" : def;
            }
        }
    }

    /// <summary>
    /// I18N values repository
    /// </summary>
    public abstract class I18nRepository
    {
        /// <summary>
        /// Load all by locale
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <returns>List of I18Item</returns>
        public abstract List<I18nItem> Load(I18nLocale locale);

        /// <summary>
        /// Save items to repository
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <param name="items">Items to save</param>
        public abstract void Save(I18nLocale locale, List<I18nItem> items);

        /// <summary>
        /// Get value of specified key and locale
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <param name="code">Util.getGlobalKey(form,code)</param>
        /// <returns></returns>
        public abstract string Get(I18nLocale locale, string code);


        /// <summary>
        /// Return column name by locale
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <returns>Reponse</returns>
        protected string GetLocaleColumn(I18nLocale locale)
        {
            // Only en maps to I18nCaption2; vi and any other locale read I18nCaption.
            return I18nLocale.en == locale ? "I18nCaption2" : "I18nCaption";
        }

    }

    /// <summary>
    /// Local repository using LiteDB
    /// </summary>
    public class I18nLocalRepository : I18nRepository
    {
        /// <summary>
        /// Holds one database per locale, opened on first use and kept for the life of the
        /// repository.
        /// </summary>
        private Dictionary<I18nLocale, LiteDB.LiteDatabase> databases = new Dictionary<I18nLocale, LiteDB.LiteDatabase>();

        private static readonly NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Get database file
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <returns>database</returns>
        protected LiteDB.LiteDatabase GetDatabase(I18nLocale locale)
        {
            lock (databases)
            {
                databases.TryGetValue(locale, out LiteDB.LiteDatabase database);
                if (database == null)
                {
                    // The file name follows the enum name, e.g. vi gives "i18n_vi".
                    database = LocalDbs.GetDatabase("i18n_" + locale.ToString());
                    databases.Add(locale, database);
                }
                return database;
            }
        }


        /// <summary>
        /// Load all from LiteDB
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <returns>List of I18Item</returns>
        public override List<I18nItem> Load(I18nLocale locale)
        {
            var coll = GetDatabase(locale).GetCollection<I18nItem>();
            return coll.FindAll().ToList();
        }

        /// <summary>
        /// Save to LiteDB
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <param name="items">Items to save</param>
        public override void Save(I18nLocale locale, List<I18nItem> items)
        {
            var coll = GetDatabase(locale).GetCollection<I18nItem>();
            // Upsert keys on Code (BsonId), so a saved key overwrites its earlier text.
            coll.Upsert(items);
        }

        /// <summary>
        /// Get value of specified key and locale
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <param name="code">Util.getGlobalKey(form,code)</param>
        /// <returns></returns>
        public override string Get(I18nLocale locale, string code)
        {
            try
            {
                // Code is the full "Form.Code" key, matching how the remote Load builds it.
                var items = GetDatabase(locale).GetCollection<I18nItem>().Find(q => q.Code == code);
                var item = items.FirstOrDefault();
                return item == null ? null : item.Text;
            }
            catch (Exception e)
            {
                log.Error("Error get key: {0}, {1}", code, e.Message);
                return null;
            }
        }
    }

    /// <summary>
    /// Remote repository for i18n
    /// Remote database should have data in following table:
    /// I18nForm	I18nCode	I18nCaption
    /// HDBH01		Lbl_DNGBH	Ngày giao Báo hàng
    /// HDBH01		Lbl_VC	Vận chuyển đến
    /// </summary>
    public class I18nRemoteRepository : I18nRepository
    {
        private static readonly NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Load all from remote repository
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <returns>List of I18Item</returns>
        public override List<I18nItem> Load(I18nLocale locale)
        {
            // Code is built as "I18nForm.I18nCode", e.g. "HDBH01.Lbl_VC", so it lines up with the
            // keys kept in the local store.
            var sql = "select Code=I18nForm + '.' + I18nCode,Text=" + GetLocaleColumn(locale) + " from sys_I18n";
            return Db.Query<I18nItem>(sql);
        }

        /// <summary>
        /// Save to remote repository
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <param name="items">Items to save</param>
        public override void Save(I18nLocale locale, List<I18nItem> items)
        {
            try
            {
                // The try wraps the whole loop, so the first failing item stops the save for the
                // rest of the list without any log entry.
                items.ForEach(item =>
                {
                    // Splits on '.'. For "HDBH01.Lbl_VC", form is "HDBH01" and code is "Lbl_VC".
                    // Any part after a second dot is dropped. A key with no dot throws on
                    // split[1].
                    var split = item.Code.Split(new char[] { '.' });
                    var form = split[0];
                    var code = split[1];
                    // Always inserts a row for the item and never updates an existing one.
                    var sql = "insert into sys_I18n(I18nForm, I18nCode, " + GetLocaleColumn(locale) + ")" +
                    "values(@Form,@Code,@Text)";
                    Db.QueryNonQuery(sql,
                             "@Form", System.Data.SqlDbType.NVarChar, form,
                             "@Code", System.Data.SqlDbType.NVarChar, code,
                             "@Text", System.Data.SqlDbType.NVarChar, item.Text);
                });
            }
            catch { }
        }

        /// <summary>
        /// Get value of specified key and locale
        /// </summary>
        /// <param name="locale">Specify locale</param>
        /// <param name="code">Util.getGlobalKey(form,code)</param>
        /// <returns></returns>
        public override string Get(I18nLocale locale, string code)
        {
            // Matches on the joined form and code, so code must be the full "Form.Code" key.
            var sql = "select Text=" + GetLocaleColumn(locale) + " from sys_I18n where I18nForm + '.' + I18nCode = @Code";
            try
            {
                var item = Db.QueryFirstOrDefault<I18nItem>(sql, "@Code", System.Data.SqlDbType.NVarChar, code);
                return item == null ? null : item.Text;
            }
            catch (Exception e)
            {
                log.Error("Error get key: {0}, {1}", code, e.Message);
                return null;
            }
        }
    }

    /// <summary>
    /// Code is the LiteDB id, so the local store holds at most one Text per key.
    /// </summary>
    [Serializable]
    public class I18nItem
    {
        [BsonId]
        public string Code { get; set; }
        public string Text { get; set; }
    }
}
