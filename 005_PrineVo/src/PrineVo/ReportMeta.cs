/*
 * Serializable holder for one report: its LoaiBaoCao, source DataSet, file name, Reports table and
 * title. HasCompany defaults to true, with the company table named "dtCompany" unless changed.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Permission;
using PrineVo.Controls;
using WelteRex;
using PrineVo.Forms;
using FastReport;
using FastReport.Utils;
using MetroFramework;
using static TalriRo.Utils;
using static PrineVo.Views;

namespace PrineVo
{
    [Serializable]
    public class ReportMeta
    {
        public ReportMeta()
        {
        }

        public string LoaiBaoCao { get; set; }
        public DataSet Sources;
        public string FileName { get; set; }
        public DataTable Reports { get; set; }
        public bool HasCompany { get; set; } = true;
        public string TableCompany { get; set; } = "dtCompany";
        public string Title { get; set; }

    }
}
