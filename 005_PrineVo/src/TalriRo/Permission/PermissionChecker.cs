/*
 * Adds a row to sys_AclForm for each control of a module's Main form that has no row yet. Process
 * reads the control names already stored under the module type's name and the FormID of the
 * module's own row. It then inserts a row for each item whose name is missing, with a caption from
 * I18n.GetTileText. PermissionFactory runs Process on a broker task.
 */
using System.Collections.Generic;
using System.Data;
using PrineVo;
using static PrineVo.DataUtil;

namespace TalriRo.Permission
{
    internal class PermissionChecker
    {
        public SydaraModType ModType;

        public IDictionary<string, string> Items;

        public void Process()
        {
            var parentId = ModType.ToString();
            var formName = "Main";
            var rows = Db.QueryReturnTable("SELECT ModuleID,ControlName FROM dbo.sys_AclForm \r\nWHERE FormName = @FormName AND ParentID = @ParentID", "FormName", SqlDbType.NVarChar, formName, "@ParentID", SqlDbType.NVarChar, parentId);

            long formId = 0;
            // This is the FormID of the row whose ControlName is the module name. It becomes the
            // ModuleID of every inserted row.
            formId = Db.QueryScalar<long>("select FormID from dbo.sys_AclForm \r\nWHERE FormName = @FormName AND ControlName = @ParentID ", "FormName", SqlDbType.NVarChar, formName, "@ParentID", SqlDbType.NVarChar, parentId);
            var existsControlName = new HashSet<string>();
            foreach (DataRow dataRow in rows.Rows)
            {
                existsControlName.Add(CoreCols.GetString("ControlName", dataRow));
            }

            // Clone copies the queried columns without their rows. The added columns complete the
            // set that the select below writes back.
            var missingRecords = rows.Clone();
            DataUtil.AddColumn(missingRecords, "ModuleID", typeof(long));
            DataUtil.AddColumn(missingRecords, "ParentID", typeof(string));
            DataUtil.AddColumn(missingRecords, "FormName", typeof(string));
            DataUtil.AddColumn(missingRecords, "ControlCaption", typeof(string));

            foreach (var item in Items)
            {
                var controlName = item.Key;
                var caption = item.Value;
                if (existsControlName.Contains(controlName)) continue;

                var row = missingRecords.NewRow();
                missingRecords.Rows.Add(row);

                row["FormName"] = formName;
                row["ModuleID"] = formId;
                row["ControlName"] = controlName;
                row["ControlCaption"] = I18n.GetTileText(controlName, caption);
                row["ParentID"] = parentId;
            }

            // Nothing is written when every item already has a row.
            if (!(missingRecords.Rows.Count > 0)) return;
            const string sql = "select FormName,ModuleID,ControlName,ControlCaption,ParentID from sys_AclForm";

            Db.QueryUpdateTable(sql, missingRecords);
        }
    }
}
