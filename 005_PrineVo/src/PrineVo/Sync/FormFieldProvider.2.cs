/*
 * Builds the per-control settings of a form, keyed by control name, from the remote module-control
 * tables filtered by the current user's group rights, then overlays localized titles. GetFields
 * resolves the menu name, asks RemoteFormControlRepository for the rows, and replaces each title
 * with the I18nProvider text for the form when one exists. A LiteDB-backed repository implements
 * the same abstract method but returns every stored row whatever the menu or form.
 */
using System;
using PrineVo;
using System.Data;
using System.Collections.Generic;
using System.Data.Sql;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrineVo.Forms;
using TalriRo;

namespace PrineVo.Sync
{
    public class FormFieldProvider
    {
        public static Dictionary<string, RowFieldSetting> GetFields(Form form, string menuName)
        {
            // The menu name is resolved in order: the argument, then IMenuName on the form, then
            // MenuFormAttribute on the form type. If all are empty, the remote query falls back to
            // the form name.
            if (String.IsNullOrEmpty(menuName))
            {
                var mn = form as IMenuName;
                if (mn != null)
                {
                    menuName = mn.MenuName;
                }
                if (String.IsNullOrEmpty(menuName))
                {
                    var attr = form.GetType().GetCustomAttribute<MenuFormAttribute>();
                    if (attr != null)
                    {
                        menuName = attr.MenuName;
                    }
                }
            }
            var repo = new RemoteFormControlRepository();
            var remote = repo.GetFields(menuName, form.Name);
            var texts = I18nProvider.GetTexts(form.Name);
            foreach(var kv in remote)
            {
                String title;
                // A missing or empty translation leaves the title from the database unchanged.
                texts.TryGetValue(kv.Key, out title);
                if (!String.IsNullOrEmpty(title))
                {
                    kv.Value.Title = title;
                }
            }
            return remote;
        }
    }
    abstract class FormControlRepository
    {
        internal abstract Dictionary<string, RowFieldSetting> GetFields(string menu, string formName);
    }

    class LocalFormControlRepository : FormControlRepository
    {
        protected LiteDB.LiteDatabase Database
        {
            get
            {
                return LocalDbs.GetDatabase("sys_form_control");
            }
        }

        internal override Dictionary<String, RowFieldSetting> GetFields(string menu, string formName)
        {
            // menu and formName are not used here; every stored row is returned, and a later row
            // with the same Name replaces an earlier one.
            var all = Database.GetCollection<RowFieldSetting>().FindAll();
            var results = new List<RowFieldSetting>(all);
            var mp = new Dictionary<string, RowFieldSetting>();
            foreach (var item in results)
            {
                mp[item.Name] = item;
            }

            return mp;
        }

    }

    class RemoteFormControlRepository : FormControlRepository
    {
        internal override Dictionary<string, RowFieldSetting> GetFields(string menu, string formName)
        {

            // When the group has no ACL row, Allowed defaults to 3, so both bits pass. Bit 1 gives
            // Visible and bit 2 gives Enabled, and each also requires the control itself to be
            // enabled. For example, Allowed 1 shows the control but disables it.
            var sql = @"WITH menus AS (
    SELECT TOP 1 * FROM sys_ModuleMenu WHERE MenuName = @MenuName OR FormName=@MenuName
)
SELECT c.ControlID,Name=c.ControlName
    ,Visible=convert(bit, CASE WHEN isnull(ga.Allowed,3) & 1=1 AND c.Enabled = 1 THEN 1 else 0 end)
    ,Enabled=convert(bit, CASE WHEN isnull(ga.Allowed,3) & 2=2 AND c.Enabled = 1 THEN 1 else 0 end)
    ,e.DefaultValue,e.BoolValue,e.ControlWidth,e.LabelWidth,e.Headers,e.SQL,e.Format
    ,e.Pos,e.Category,e.Width,e.Kind,e.Input,e.Settings
FROM sys_ModuleControl c
    INNER JOIN menus m ON c.FormID = m.FormID
    LEFT JOIN sys_GroupAcl ga ON c.ControlID = ga.TargetID AND ga.TargetType = 3 AND ga.GroupID = @GroupID
    left join sys_ModuleControlExt e on c.ControlID=e.ControlID
where c.ControlName <> ''";
            // The SQL matches @MenuName against either MenuName or FormName, which is why the form
            // name works as a fallback here.
            var _menu = String.IsNullOrEmpty(menu) ? formName : menu;
            var remote = Db.Query<RowFieldSetting>(sql, "@GroupID", SqlDbType.BigInt, CurrentUser.GroupID, "@MenuName", SqlDbType.NVarChar, _menu);
            // Rows without a name are dropped, and for a repeated name the last row returned is
            // kept.
            var rows = remote.Where(m => !String.IsNullOrEmpty(m.Name));
            var mp = new Dictionary<string, RowFieldSetting>();
            foreach (var item in rows)
            {
                mp[item.Name] = item;
            }
            //插入一个手动设定按钮，F2增, F3改, F4查
            if ((mp.ContainsKey("btnF2") && mp["btnF2"].Enabled)
                || (mp.ContainsKey("btnF3") && mp["btnF3"].Enabled))
            {
                //add F4
                if (mp.ContainsKey("btnF4"))
                {
                    // btnF4 is forced visible and enabled whenever btnF2 or btnF3 is enabled, even
                    // if its own ACL denied it or it had no row.
                    mp["btnF4"].Enabled = true;
                    mp["btnF4"].Visible = true;
                }
                else
                {
                    mp["btnF4"] = new RowFieldSetting { Name = "btnF4", Enabled = true, Visible = true };
                }
            }
            return mp;
        }
    }
}
