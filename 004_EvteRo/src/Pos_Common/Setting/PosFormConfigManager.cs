/*
 * Keeps per-form control tables in a static ControlStore keyed by form code and shared across the
 * process. GetControls returns the stored table, or a DbFuncs.DtCodeName table when the key is
 * absent.
 */
using TalriRo;
using System.Collections.Generic;
using System.Data;
using static TalriRo.CoreCols;
using static TalriRo.Cols;
using PrineVo;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using MetroFramework.Controls;
using PrineVo.Core;

namespace EvteRo.Pos_Common.Setting {
    public static class PosFormConfigManager
    {

        public static readonly IDictionary<string, DataTable> ControlStore = new Dictionary<string, DataTable>();

        public static void Load() {
        }
        public static DataTable GetListForms() { return null; }

        public static DataTable GetControls(string key) { return ControlStore.ContainsKey(key) ? ControlStore[key] : DbFuncs.DtCodeName("", ""); }
    }
}
