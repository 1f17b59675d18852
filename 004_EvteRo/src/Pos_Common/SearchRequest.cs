using System;
using System.Collections.Generic;
using System.Data;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.Pos_Common
{
    /// <summary>
    /// What a voucher-search dialog (SearchChungTu, SearchChungTuSingle) lists and what happens on
    /// choosing. ReportMaster lists the vouchers; GetDetail, when set, loads the lines of the
    /// voucher under the cursor (with the dialog's filter values through the FormGetParam) into a
    /// second grid laid out as GridDetailName; Multiple allows ticking several vouchers;
    /// SetParam lets the caller preset filter values (it is handed a setter taking field name and
    /// value); OnCanSelect may refuse the ticked rows; OnSelected receives the choice.
    /// </summary>
    public class SearchRequest
    {
        public ReportDef ReportMaster { get; set; }

        public string GridDetailName { get; set; }

        public bool Multiple { get; set; }

        public Func<FormGetParam, string, DataTable> GetDetail { get; set; }

        public Action<Action<string, object>> SetParam { get; set; }

        public Func<List<DataRow>, bool> OnCanSelect { get; set; }

        public Action<SearchContext> OnSelected { get; set; }
    }

    /// <summary>
    /// The choice made in a voucher-search dialog: ID1 / ID2 of the ticked vouchers (comma
    /// separated when several), the listed and detail tables, and the ticked voucher rows and
    /// detail rows.
    /// </summary>
    public class SearchContext
    {
        public string ID1 { get; set; }

        public string ID2 { get; set; }

        public DataTable dtInfo { get; set; }

        public DataTable dtItem { get; set; }

        public List<DataRow> rowsInfo { get; set; } = new List<DataRow>();

        public List<DataRow> rowsItem { get; set; } = new List<DataRow>();
    }
}
