/*
 * Static helpers for the purchasing screens: a stock-limit check on a grid row, lookups that
 * follow document links through ID1Ref, and deletes of purchase requests, orders, invoices and
 * supplier returns. Each delete asks for confirmation once, then handles every ';'-separated ID1
 * on its own. Invoice and return deletes pass a callback to DataUtil.DeleteVoucher, so dependent
 * updates run on the same DbExecutor as the delete. Lookups that take a column name check it with
 * IsFieldName before putting it into SQL text. Creating orders from a purchase request opens one
 * order form per supplier.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_MuaHang;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_MuaHang;

public class PosMuaHangs
{
	/// <summary>
	/// Fills SoLuongMax, SoLuongMin and SoLuongTon on the current grid row from the stock model of
	/// its variant and warehouse. If the row has no MaKho of its own, the makho argument is used
	/// instead.
	/// </summary>
	public static void SoLuongTonMax(IGridData g, DataTable dtItem, string makho, DateTime denngay)
	{
		string text = CoreCols.GetString("MaBienThe", g);
		string text2 = CoreCols.GetString("MaDVT", g);
		string text3 = (StringUtils.IsNullOrEmpty(CoreCols.GetString("MaKho", g)) ? makho : CoreCols.GetString("MaKho", g));
		DataTable dataTable = Db.FetchTable("S06S_GetData_MoHinhTKAT", "@MaHang", SqlDbType.NVarChar, text, "@MaKho", SqlDbType.NVarChar, text3, "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(denngay), "@lang", SqlDbType.NVarChar, CurrentUser.Language);
		if (dataTable.Rows.Count < 1 || dataTable == null)
		{
			return;
		}
		// The loop copies values from every row it reads and stops at the first row that matches
		// variant, warehouse and unit on all three. So the values left on the grid come from that
		// row if there is one, and otherwise from the last row read.
		foreach (DataRow row in dataTable.Rows)
		{
			if (text == CoreCols.GetString("MaBienThe", row) && text3 == CoreCols.GetString("MaKho", row) && text2 == CoreCols.GetString("MaDVT", row))
			{
				CoreCols.SetValue("SoLuongMax", g, CoreCols.GetDouble("SLTonToiDa", row));
				CoreCols.SetValue("SoLuongMin", g, CoreCols.GetDouble("SLTonToiThieu", row));
				CoreCols.SetValue("SoLuongTon", g, CoreCols.GetDouble("SoLuongTon", row));
				break;
			}
			else
			{
				CoreCols.SetValue("SoLuongMax", g, CoreCols.GetDouble("SLTonToiDa", row));
				CoreCols.SetValue("SoLuongMin", g, CoreCols.GetDouble("SLTonToiThieu", row));
				CoreCols.SetValue("SoLuongTon", g, CoreCols.GetDouble("SoLuongTon", row));
			}
		}
		// A maximum of zero or less turns the check off. Example: with max 100, SoLuong 30 and
		// SoLuongTon 80, the total is 110, which is more than 100, so the quantity cell turns red.
		double @double = CoreCols.GetDouble("SoLuongMax", g);
		if (!(@double > 0.0) || !(CoreCols.GetDouble("SoLuong", g) + CoreCols.GetDouble("SoLuongTon", g) > @double))
		{
			return;
		}
		AdaGrid adaGrid = g as AdaGrid;
		if (adaGrid != null)
		{
			// The style name includes the row index, so each flagged row gets its own style.
			CellStyle cellStyle = adaGrid.Styles.Add("st" + adaGrid.Row.ToString());
			cellStyle.ForeColor = Color.FromName("Red");
			adaGrid.SetCellStyle(adaGrid.Row, "SoLuong", cellStyle);
			return;
		}
		if (!(g is FlatGrid flatGrid))
		{
			return;
		}
		// The column and row index are checked first so that indexing Rows and Cells cannot throw.
		if (flatGrid.Columns.Contains("SoLuong") && flatGrid.Row >= 0 && flatGrid.Row < flatGrid.Rows.Count)
		{
			flatGrid.Rows[flatGrid.Row].Cells["SoLuong"].Style.ForeColor = Color.Red;
		}
	}

	/// <summary>
	/// fieldget is put into the SQL text as it is, so only names made of letters, digits, '_' and
	/// '.' are accepted. Anything else, or an empty name, makes the callers return an empty list
	/// without running a query.
	/// </summary>
	private static bool IsFieldName(string fieldget)
	{
		return !string.IsNullOrEmpty(fieldget) && fieldget.All((char ch) => char.IsLetterOrDigit(ch) || ch == '_' || ch == '.');
	}

	/// <summary>
	/// Returns the distinct values of fieldget from purchase invoice lines that point at order ID1
	/// through ID1Ref. Lines or invoices marked Huy are left out, and GROUP BY removes duplicates.
	/// </summary>
	public static List<string> GetHDBMOfDHM(string ID1, string fieldget = "ID2")
	{
		if (!IsFieldName(fieldget))
		{
			return new List<string>();
		}
		return DataUtil.QrValueList1(fieldget, $"SELECT {fieldget} FROM dbo.S03T_HoaDonMua_ITEM a INNER JOIN dbo.S03T_HoaDonMua_INFO b ON a.ID1 = b.ID1 \r\n WHERE a.ID1Ref = @ID1\r\n and b.Huy = 0 and a.Huy=0 GROUP BY {fieldget}", "@ID1", SqlDbType.NVarChar, ID1);
	}

	/// <summary>
	/// The table the procedure returns is not used. The success message is shown once the call
	/// comes back.
	/// </summary>
	public static void AP_CloseOrder(string ID1 = "")
	{
		Db.FetchTable("AP_CloseOrder", "@ID1", SqlDbType.NVarChar, ID1, "@User", SqlDbType.NVarChar, CurrentUser.User);
		Msg.Info("Đóng đơn hàng thành công");
	}

	/// <summary>
	/// Any answer other than No goes ahead with the delete. Each ID1 is deleted and then announced
	/// through DispatchDelete so open views can react.
	/// </summary>
	public static void DeleteDonHangMua(string ID1List, string ID2List, Action onOk = null)
	{
		if (Msg.ConfirmDelete(ID2List) != DialogResult.No)
		{
			List<string> list = ID1List.Split(';').ToList();
			{
				foreach (string item in list)
				{
					DataUtil.DeleteVoucher("S03T_DonDatHangMua_INFO", "S03T_DonDatHangMua_ITEM", item, onOk);
					PrineVo.FormExtensions.FormEntity.DispatchDelete(EntityTableType.S03T_DonDatHangMua_INFO, item);
				}
				return;
			}
		}
	}

	/// <summary>
	/// Status "97" is the only one allowed through. The delete path for requests also treats 97 as
	/// approved.
	/// </summary>
	public static void CreateDHM_FromYCMH(string strID1, string trangthai)
	{
		if (!trangthai.Equals("97"))
		{
			Msg.Info("yêu cầu mua hàng chưa được duyệt");
			return;
		}
		DataTable dataTable = new DataTable();
		using (DbExecutor dbExecutor = new DbExecutor())
		{
			dataTable = dbExecutor.ExecProc_ReturnTable("S03S_GetList_YCMuaHang_Item", "@ID1", SqlDbType.NVarChar, strID1, "@MaKH", SqlDbType.NVarChar, "", "@Type", SqlDbType.Int, 0, "@lang", SqlDbType.NVarChar, CurrentUser.Language);
		}
		if (dataTable.Rows.Count < 1)
		{
			Msg.Warning("Chưa có dữ liệu , vui lòng kiểm tra lại");
			return;
		}
		// Request lines are grouped by supplier MaKH, and lines with an empty MaKH are dropped.
		// Example: lines for suppliers A, A and B open two order forms, one holding two lines and
		// one holding one.
		HashSet<string> hashSet = new HashSet<string>();
		{
			foreach (DataRow row in dataTable.Rows)
			{
				string @string = CoreCols.GetString("MaKH", row);
				if (!string.IsNullOrEmpty(@string))
				{
					hashSet.Add(@string);
				}
			}
			foreach (string maKH in hashSet)
			{
				// Single quotes are doubled so that a supplier code containing an apostrophe stays
				// valid inside the Select filter.
				DataTable rows = dataTable.Select("MaKH='" + maKH.Replace("'", "''") + "'").CopyToDataTable();
				S03F_DonDatHangMua s03F_DonDatHangMua = new S03F_DonDatHangMua();
				// The foreach variable and rows are new on each pass, so each form's callback
				// keeps its own supplier and lines.
				s03F_DonDatHangMua.OnLoadDHB = delegate(S03F_DonDatHangMua f)
				{
					f.FromYCMH(maKH, rows, "YCMH");
				};
				MainUI.ShowChungTu(s03F_DonDatHangMua);
			}
		}
	}

	public static void DeleteYeuCauMuaHang(string ID1List, string ID2List, int ApprovalStatus, Action onOk = null)
	{
		// The two status checks apply only when approval tracking is on. Without it, a request in
		// any status can be deleted.
		if (ThamSoHeThong.QLXetDuyet)
		{
			if (ApprovalStatus == 3)
			{
				Msg.Warning("Phiếu đang đề nghị duyệt, không được xóa");
				return;
			}
			if (ApprovalStatus == 97)
			{
				Msg.Warning("Phiếu đã được duyệt, không được xóa");
				return;
			}
		}
		if (Msg.ConfirmDelete(ID2List) != DialogResult.No)
		{
			List<string> list = ID1List.Split(';').ToList();
			{
				foreach (string item in list)
				{
					DataUtil.DeleteVoucher("S03T_YCMuaHang_INFO", "S03T_YCMuaHang_Item", item, onOk);
				}
				return;
			}
		}
	}

	/// <summary>
	/// An invoice that already has a payment voucher is skipped with a warning, and the other IDs
	/// in the list still go ahead.
	/// </summary>
	public static void DeleteHoaDonMua(string ID1List, string ID2List, Action onOk = null)
	{
		if (Msg.ConfirmDelete(ID2List) != DialogResult.No)
		{
			List<string> list = ID1List.Split(';').ToList();
			{
				foreach (string item in list)
				{
					string pCOfHDBM = GetPCOfHDBM(item);
					if (string.IsNullOrEmpty(pCOfHDBM))
					{
						string id1 = item;
						// The callback runs on the delete's DbExecutor. It refreshes the purchase
						// status of the linked sales orders, using the ID1Ref values that the
						// invoice lines still hold at that point.
						DataUtil.DeleteVoucher("S03T_HoaDonMua_INFO", "S03T_HoaDonMua_ITEM", id1, onOk, delegate(DbExecutor db)
						{
							PosBanHangs.CapNhatTrangThaiMH_DonHangBan(db, GetDonHangBanOfHoaDonMua(db, id1));
							// Its payable row goes with it.
							db.ExecNonQuery("DELETE FROM dbo.S10T_CongNoCT_PhaiTra WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1);
						});
						PrineVo.FormExtensions.FormEntity.DispatchDelete(EntityTableType.S03T_HoaDonMua_INFO, item);
					}
					else
					{
						Msg.Warning("Đã tạo phiếu chi cho hóa đơn này, không được phép sửa. Số phiếu chi: " + pCOfHDBM);
					}
				}
				return;
			}
		}
	}

	/// <summary>
	/// An empty ID1 returns an empty list without running a query. Otherwise it returns the
	/// distinct, non-empty ID1Ref values of the invoice's lines.
	/// </summary>
	public static List<string> GetDonHangBanOfHoaDonMua(DbExecutor db, string ID1)
	{
		List<string> list = new List<string>();
		if (string.IsNullOrEmpty(ID1))
		{
			return list;
		}
		DataTable dataTable = db.ExecQuery_ReturnTable("SELECT DISTINCT ID1Ref FROM dbo.S03T_HoaDonMua_ITEM\r\nWHERE ID1 = @ID1 AND ISNULL(ID1Ref, '') <> ''", "@ID1", SqlDbType.NVarChar, ID1);
		{
			foreach (DataRow row in dataTable.Rows)
			{
				list.Add(CoreCols.GetString("ID1Ref", row));
			}
			return list;
		}
	}

	// The purchase invoices whose lines a supplier return took (its lines' ID1Ref).
	public static List<string> GetHoaDonMuaOfTraHangNCC(DbExecutor db, string ID1)
	{
		return db.ExecQuery_ReturnTable("SELECT DISTINCT ID1Ref FROM dbo.S03T_PhieuTraHangNCC_ITEM\r\nWHERE ID1 = @ID1 AND ISNULL(ID1Ref, '') <> ''", "@ID1", SqlDbType.NVarChar, ID1)
			.AsEnumerable().Select(r => CoreCols.GetString("ID1Ref", r)).ToList();
	}

	// Each invoice's payable less its payments, offsets and returns (S05S_UpdateCongNo_PhaiTra_HDM), once per invoice.
	public static void UpdateCongNoPhaiTra_HDM(DbExecutor db, IEnumerable<string> hoaDonIDs)
	{
		// Empty IDs are skipped, and Distinct runs the procedure only once for an invoice that
		// several return lines point to.
		foreach (string id1 in hoaDonIDs.Where(x => !string.IsNullOrEmpty(x)).Distinct())
		{
			db.ExecProc_NonQuery("S05S_UpdateCongNo_PhaiTra_HDM", "@ID1", SqlDbType.NVarChar, id1);
		}
	}

	public static void DeleteTraHangNCC(string ID1List, string ID2List, Action onOk = null)
	{
		if (Msg.ConfirmDelete(ID2List) != DialogResult.No)
		{
			List<string> list = ID1List.Split(';').ToList();
			{
				foreach (string item in list)
				{
					// The invoices the return's lines came from owe again what it took off (their lines keep ID1Ref).
					DataUtil.DeleteVoucher("S03T_PhieuTraHangNCC_INFO", "S03T_PhieuTraHangNCC_ITEM", item, onOk,
						db => UpdateCongNoPhaiTra_HDM(db, GetHoaDonMuaOfTraHangNCC(db, item)));
					PrineVo.FormExtensions.FormEntity.DispatchDelete(EntityTableType.S03T_PhieuTraHangNCC_INFO, item);
				}
				return;
			}
		}
	}

	/// <summary>
	/// Reads the ID1Ref of the general ledger rows that were posted for this invoice.
	/// </summary>
	public static string GetIDDonHangOfHoaDon(string ID1HoaDon)
	{
		return DataUtil.QueryValueList("SELECT ID2=ID1Ref FROM dbo.S10T_SoTongHop WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, ID1HoaDon);
	}

	/// <summary>
	/// Looks for ledger rows whose SoPhieu equals the invoice ID1. DeleteHoaDonMua treats an empty
	/// result as meaning no payment voucher exists.
	/// </summary>
	public static string GetPCOfHDBM(string ID1)
	{
		return DataUtil.QueryValueList("SELECT ID2 FROM dbo.S10T_SoTongHop WHERE SoPhieu = @ID1 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ID1);
	}

	/// <summary>
	/// Gives the numbers (ID2) of live purchase invoices that have lines pointing at order ID1.
	/// </summary>
	public static string GetHDMOfDHM(string ID1)
	{
		return DataUtil.QueryValueList("SELECT b.ID2 FROM dbo.S03T_HoaDonMua_ITEM a \r\nINNER JOIN dbo.S03T_HoaDonMua_INFO b ON a.ID1 = b.ID1 \r\nWHERE a.ID1Ref = @ID1 and b.Huy = 0 and isnull(a.Huy,0)=0\r\nGROUP BY b.ID2", "@ID1", SqlDbType.NVarChar, ID1);
	}

	/// <summary>
	/// Gives the numbers of live purchase orders that have lines pointing at request ID1, as a
	/// single string.
	/// </summary>
	public static string GetDHMOfYCMH(string ID1)
	{
		return DataUtil.QueryValueList("SELECT b.ID2 FROM dbo.S03T_DonDatHangMua_ITEM a \r\nINNER JOIN dbo.S03T_DonDatHangMua_INFO b ON a.ID1 = b.ID1 \r\nWHERE a.ID1Ref = @ID1 and b.Huy = 0 and isnull(a.Huy,0)=0\r\nGROUP BY b.ID2", "@ID1", SqlDbType.NVarChar, ID1);
	}

	/// <summary>
	/// Works like the string overload but returns a list of any checked column. In this version
	/// a.Huy must equal 0.
	/// </summary>
	public static List<string> GetDHMOfYCMH(string ID1, string fieldget = "ID2")
	{
		if (!IsFieldName(fieldget))
		{
			return new List<string>();
		}
		return DataUtil.QrValueList1(fieldget, $"SELECT {fieldget} FROM dbo.S03T_DonDatHangMua_ITEM a INNER JOIN dbo.S03T_DonDatHangMua_INFO b ON a.ID1 = b.ID1 \r\n WHERE a.ID1Ref = @ID1\r\n and b.Huy = 0 and a.Huy=0 GROUP BY {fieldget}", "@ID1", SqlDbType.NVarChar, ID1);
	}
}
