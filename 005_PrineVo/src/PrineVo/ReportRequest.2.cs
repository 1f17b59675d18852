/*
 * Serializable report input: source DataSet, company table settings (on by default), report type,
 * file name and title.
 */
using System;
using System.Data;

namespace PrineVo
{
	[Serializable]
	public class ReportRequest
	{
		public DataSet Sources;
		public bool HasCompany { get; set; } = true;
		public string TableCompany { get; set; } = "dtCompany";
		public string LoaiBaoCao { get; set; }
		public string FileName { get; set; }
		public string Title { get; set; }
	}
}
