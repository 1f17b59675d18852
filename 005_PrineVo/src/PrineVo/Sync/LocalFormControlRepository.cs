/*
 * Reads control settings from the local LiteDB database named sys_form_control and returns every
 * stored RowFieldSetting keyed by Name.
 */
using System.Collections.Generic;
using System.Linq;
using PrineVo.Forms;
using LiteDB;

namespace PrineVo.Sync;
internal class LocalFormControlRepository : FormControlRepository
{
    protected LiteDatabase Database
    {
        get
        {
            return LocalDbs.GetDatabase("sys_form_control");
        }
    }

    internal override Dictionary<string, RowFieldSetting> GetFields(string? menu, string formName) {

        var query = Database.GetCollection<RowFieldSetting>()
            .FindAll().ToList();

        var rs = new Dictionary<string, RowFieldSetting>();
        foreach (var item in query)
        {
            // A later row with the same Name replaces an earlier one, and keys here are
            // case-sensitive.
            rs[item.Name] = item;
        }
        return rs;
    }
}
