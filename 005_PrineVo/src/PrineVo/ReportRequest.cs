using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
namespace PrineVo
{
    /// <summary>
    /// Tham số dùng chung cho cả mở và xuất báo cáo
    /// </summary>
    [Serializable]
    public class ReportRequest
    {
        /// <summary>Kiểu xuất file: Pdf | Excel | Doc | None:SendMail</summary> 
        public string LoaiBaoCao { get; set; }

        public string FileName { get; set; }

        public string Title { get; set; }
        /// <summary>Thêm thông tin công ty vào đầu report. Default true</summary>
        public bool HasCompany { get; set; }  = true;
        /// <summary>
        /// Name of the table in Sources that holds company details; defaults to "dtCompany".
        /// </summary>
        public string TableCompany { get; set; } = "dtCompany";// table lấy thông tin chi tiết công ty
        public DataSet Sources;
    }
}
