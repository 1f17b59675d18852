/*
 * Serializable report request carrying the data sources, title, file name and report kind, plus
 * company-table settings.
 */
using System;
using System.Data;
using System.Dynamic;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace PrineVo
{
    [Serializable]
    public class ReportRequest
    {
        public bool HasCompany { get; set; } = true;
        public string TableCompany { get; set; } = "dtCompany";
        public string LoaiBaoCao { get; set; }
        public DataSet Sources;
        public string FileName { get; set; }
        public string Title { get; set; }
    }
}
