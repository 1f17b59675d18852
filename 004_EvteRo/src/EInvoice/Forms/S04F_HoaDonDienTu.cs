/*
 * Drives a three-tab e-invoice screen: sales vouchers still waiting for an invoice, invoices
 * already issued, and vouchers whose invoice needs an adjustment. ReloadAsync fetches the
 * configuration and all three tables from the repository in one background task, adds display
 * columns, then binds the grids, reapplies the search text and refreshes the status line and
 * buttons. Each action handler gets a service through GetServiceAsync, runs its call through
 * RunAsync, and reloads on success. The actionBusy flag locks buttons and blocks a second action,
 * loadVersion discards results from an older load, and dieuChinhAll keeps the unfiltered
 * adjustment table so the "unprocessed only" filter can be reapplied without querying again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using EvteRo.Crm.QuanLyFile;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;

namespace EvteRo.EInvoice.Forms
{
	/// <summary>
	/// HĐĐT-PHASE1C §2 - màn hình chính tích hợp HĐĐT: 3 tab Hóa đơn chờ xuất / Hóa đơn đã xuất / Danh sách điều chỉnh, tabstrip kiểu Excel.
	/// </summary>
	[MenuForm("S04F_HoaDonDienTu")]
	public class S04F_HoaDonDienTu : PrineVo.SydaraForm, IFormAddTap
	{
		#region Hẳng số

		private static readonly Color DoneFore = Color.FromArgb(21, 128, 61);
		private static readonly Color DoneBack = Color.FromArgb(220, 252, 231);
		private static readonly Color TodoFore = Color.FromArgb(180, 83, 9);
		private static readonly Color TodoBack = Color.FromArgb(254, 243, 199);
		private static readonly Color MutedColor = Color.FromArgb(97, 110, 124);
		private static readonly Color ErrorColor = Color.FromArgb(180, 35, 24);
		private static readonly Color WarnColor = Color.FromArgb(180, 83, 9);

		/// <summary>Giá trị PublishStatus dùng trên màn hình; StatusNone = chưa chọn dòng hoặc dòng không có trạng thái.</summary>
		private const short StatusNone = -1;
		/// <summary>
		/// The screen compares PublishStatus against these codes; StatusUnknown (0) is counted with
		/// errors in the status line and enables sync, delete-draft and unlock.
		/// </summary>
		private const short StatusUnknown = 0;
		private const short StatusNew = 1;
		private const short StatusSent = 2;
		private const short StatusError = 3;
		private const short StatusCanceled = 5;
		#endregion

		#region Tab Điều chỉnh

		/// <summary>Toàn bộ điều chỉnh trong khoảng ngày (chưa lọc chưa xử lý) - lọc nhanh tại client.</summary>
		private DataTable dieuChinhAll;

		/// <summary>Lỗi tải danh sách điều chỉnh gần nhất (null nếu không lỗi) - tab vẫn mở được khi lỗi này.</summary>
		private string dieuChinhLoadError;

		/// <summary>Đang chạy một thao tác - khóa nút tránh bấm lặp.</summary>
		private bool actionBusy;

		/// <summary>Mã của mục "Tất cả" trong combo loại phiếu.</summary>
		private const string AllLoaiCT = "*";

		/// <summary>
		/// Toggling the "unprocessed only" box rebinds from the cached dieuChinhAll with
		/// reapplySearch set, so the filter, search and button states refresh without a database
		/// round trip.
		/// </summary>
		private void InitDieuChinh()
		{
			EInvoiceUi.SetupGrid(gridDieuChinh, true);
			gridDieuChinh.CellFormatting += GridDieuChinh_CellFormatting;
			gridDieuChinh.CurrentCellChanged += (s, e) => UpdateActionButtons();
			gridDieuChinh.CheckedChanged += (s, e) => UpdateActionButtons();
			chkChuaXuLy.CheckedChanged += (s, e) => BindDieuChinh(dieuChinhAll, true);
		}

		/// <summary>
		/// HP09-POS-9 B3 - tải danh sách phiếu cần điều chỉnh. Lỗi tải (vd DB cũ chưa có báo cáo) KHÔNG chặn mở S04 - trả null
		/// và ghi nhận thông báo lỗi để tab Điều chỉnh hiện reason thay vì mất cả Chờ xuất / Đã xuất.
		/// </summary>
		private DataTable LoadDieuChinh(DateTime tuNgay, DateTime denNgay)
		{
			// PrepareDieuChinh sits inside the try so a result missing an expected column takes
			// the same error path as a failed query. This runs on the worker thread inside
			// ReloadAsync's Task.Run, and the error text is read later on the UI thread.
			try
			{
				DataTable dt = repo.GetDieuChinh(tuNgay, denNgay);
				PrepareDieuChinh(dt);
				// Clearing the previous error means one successful reload removes an old failure
				// message from the status line.
				dieuChinhLoadError = null;
				return dt;
			}
			catch (Exception ex)
			{
				log.Error("Tải danh sách điều chỉnh HĐĐT lỗi: " + ex);
				dieuChinhLoadError = ex.Message;
				return null;
			}
		}

		/// <summary>Thêm nhãn loại điều chỉnh, ký hiệu - số HĐ và chữ trạng thái xử lý cho từng dòng.</summary>
		private static void PrepareDieuChinh(DataTable dt)
		{
			// Columns.Add throws on a duplicate name, so this must run exactly once on each
			// freshly fetched table.
			dt.Columns.Add("TenLoai", typeof(string));
			dt.Columns.Add("KyHieuSo", typeof(string));
			dt.Columns.Add("TrangThaiXuLy", typeof(string));
			foreach (DataRow r in dt.Rows)
			{
				r["TenLoai"] = EInvoiceLoaiDieuChinh.Text(r["LoaiDieuChinh"] as string);
				// Example: InvSeries "AB" and InvNo 15 give "AB - 15"; a null series gives " -
				// 15".
				r["KyHieuSo"] = (r["InvSeries"] as string) + " - " + r["InvNo"];
				r["TrangThaiXuLy"] = IsDone(r) ? "Đã xử lý" : "Chưa xử lý";
			}
		}

		/// <summary>Phiếu đã được đánh dấu xử lý (cột DaXuLy = true).</summary>
		private static bool IsDone(DataRow r)
		{
			// A DBNull DaXuLy counts as not processed.
			return r != null && r["DaXuLy"] != DBNull.Value && Convert.ToBoolean(r["DaXuLy"]);
		}

		/// <summary>
		/// The full table is stored before filtering so a later checkbox toggle can rebuild the
		/// view from it; all may be null when LoadDieuChinh failed.
		/// </summary>
		private void BindDieuChinh(DataTable all, bool reapplySearch = false)
		{
			dieuChinhAll = all;
			DataTable view = all;
			if (all != null && chkChuaXuLy.Checked)
			{
				DataRow[] rows = all.Select("DaXuLy = false");
				// CopyToDataTable throws on an empty array, so an empty match falls back to Clone,
				// which keeps the schema with no rows.
				view = rows.Length > 0 ? rows.CopyToDataTable() : all.Clone();
			}
			if (view == null)
			{
				// Không có dữ liệu (load lỗi, vd DB cũ chưa có báo cáo) - bind bảng rỗng có sẵn các cột.
				view = new DataTable();
				// The empty placeholder carries every column the grid binds below, plus DaXuLy, so
				// Bind, the cell formatter and the button checks find the columns they read.
				foreach (string c in new[] {"SoPhieu", "KyHieuSo", "TenLoai", "UserDieuChinh", "NguoiMua", "GhiChu", "TrangThaiXuLy"})
				{
					view.Columns.Add(c, typeof(string));
				}
				view.Columns.Add("NgayLap", typeof(DateTime));
				view.Columns.Add("NgayDieuChinh", typeof(DateTime));
				view.Columns.Add("NgayXuLy", typeof(DateTime));
				view.Columns.Add("UserXuLy", typeof(string));
				view.Columns.Add("TongTienGoc", typeof(decimal));
				view.Columns.Add("TongTienPhieu", typeof(decimal));
				view.Columns.Add("ChenhLech", typeof(decimal));
				view.Columns.Add("DaXuLy", typeof(bool));
			}
			EInvoiceUi.Bind(gridDieuChinh, view,
				EInvoiceUi.Col("SoPhieu", "Số phiếu bán hàng", 195, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("NgayLap", "Ngày lập", 180, "dd/MM/yyyy HH:mm", TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("KyHieuSo", "Số hóa đơn điện tử", 210, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("TenLoai", "Loại điều chỉnh", 205, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("NgayDieuChinh", "Ngày điều chỉnh", 170, "dd/MM/yyyy HH:mm", TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("UserDieuChinh", "User điều chỉnh", 150, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("TrangThaiXuLy", "Trạng thái", 125, null, TextAlignEnum.CenterCenter),
				EInvoiceUi.Col("TongTienGoc", "Tiền khi lập HĐ", 150, "#,##0", TextAlignEnum.RightCenter),
				EInvoiceUi.Col("TongTienPhieu", "Tiền phiếu hiện tại", 165, "#,##0", TextAlignEnum.RightCenter),
				EInvoiceUi.Col("ChenhLech", "Chênh lệch", 120, "#,##0", TextAlignEnum.RightCenter),
				EInvoiceUi.Col("NguoiMua", "Người mua", 220, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("UserXuLy", "Người xử lý", 115, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("NgayXuLy", "Ngày xử lý", 140, "dd/MM/yyyy HH:mm", TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("GhiChu", "Ghi chú", 220, null, TextAlignEnum.LeftCenter));

			// Counted from the full table, not the filtered view, so the tab title is the same
			// whether or not the filter is on; 12 rows with 3 unprocessed gives "Danh sách điều
			// chỉnh (3)", and zero drops the count.
			int chuaCount = all == null ? 0 : all.Select("DaXuLy = false").Length;
			pageDieuChinh.Text = chuaCount > 0 ? $"Danh sách điều chỉnh ({chuaCount:N0})" : "Danh sách điều chỉnh";
			// The tab strip paints its own captions, so it must be repainted after a page title
			// changes.
			tabStrip.Invalidate();
			// Only the checkbox path asks for this; ReloadAsync calls ApplySearch and
			// UpdateActionButtons itself after binding all three grids.
			if (reapplySearch)
			{
				ApplySearch();
				UpdateActionButtons();
			}
		}

		/// <summary>Cột Trạng thái xử lý + Tên loại: tô xanh Đã xử lý, màu lỗi cho loại Hủy.</summary>
		private void GridDieuChinh_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Negative indexes are header cells, which have no data row.
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}
			string col = gridDieuChinh.Columns[e.ColumnIndex].Name;
			if (col != "TrangThaiXuLy" && col != "TenLoai")
			{
				return;
			}
			DataRow r = gridDieuChinh.GetDataRow(e.RowIndex);
			// The column check skips formatting for a table that has no DaXuLy column.
			if (r == null || !r.Table.Columns.Contains("DaXuLy"))
			{
				return;
			}
			if (col == "TrangThaiXuLy")
			{
				bool done = IsDone(r);
				e.CellStyle.ForeColor = done ? DoneFore : TodoFore;
				e.CellStyle.BackColor = done ? DoneBack : TodoBack;
				// Setting the selection fore colour to the same value keeps the colour visible
				// when the row is selected.
				e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
			}
			else if ((r["LoaiDieuChinh"] as string) == "HUY")
			{
				// In the type column only rows of type "HUY" are recoloured; other types keep the
				// default style.
				e.CellStyle.ForeColor = ErrorColor;
				e.CellStyle.SelectionForeColor = ErrorColor;
			}
		}

		/// <summary>
		/// A load error takes priority over the counts, because dieuChinhAll is null after a failed
		/// load and would otherwise read as "nothing to adjust".
		/// </summary>
		private void UpdateDieuChinhStatus()
		{
			if (dieuChinhLoadError != null)
			{
				SetStatus("Không tải được danh sách điều chỉnh: " + dieuChinhLoadError, ErrorColor);
				return;
			}
			DataTable all = dieuChinhAll;
			if (all == null || all.Rows.Count == 0)
			{
				SetStatus("Không có phiếu bán hàng nào cần điều chỉnh HĐĐT trong khoảng ngày điều chỉnh đã chọn.", MutedColor);
				return;
			}
			int chua = all.Select("DaXuLy = false").Length;
			// The warning colour is used while at least one voucher is still unprocessed.
			SetStatus($"{all.Rows.Count:N0} phiếu cần điều chỉnh HĐĐT | {chua:N0} chưa xử lý | lọc theo ngày điều chỉnh. Lập biên bản điều chỉnh / hủy trên portal nhà cung cấp HĐĐT rồi bấm \"Đánh dấu đã xử lý\".",
				chua > 0 ? WarnColor : MutedColor);
		}

		private void UpdateDieuChinhButtons()
		{
			// Picked rows are read only when the bound table has DaXuLy; otherwise the empty list
			// disables both buttons.
			List<DataRow> picked = gridDieuChinh.Table != null && gridDieuChinh.Table.Columns.Contains("DaXuLy")
				? PickedRows(gridDieuChinh) : new List<DataRow>();
			// HP09-POS-9 B5 - Đánh dấu chỉ áp phiếu chưa xử lý; Bỏ chỉ áp phiếu đã xử lý.
			btnDaXuLy.Enabled = !actionBusy && picked.Any(r => !IsDone(r));
			btnBoXuLy.Enabled = !actionBusy && picked.Any(IsDone);
			// The filter box is locked while an action runs, because toggling it rebinds the grid.
			chkChuaXuLy.Enabled = !actionBusy;
		}

		private async void btnDaXuLy_Click(object sender, EventArgs e)
		{
			// From a mixed selection only the unprocessed rows are kept; already processed ones
			// are silently left out.
			List<DataRow> rows = PickedRows(gridDieuChinh).Where(r => !IsDone(r)).ToList();
			if (rows.Count == 0)
			{
				return;
			}
			// The prompt returns null on cancel; an empty note is accepted and only a trimmed note
			// longer than 500 characters is rejected.
			string ghiChu = S12F_NhapTen.Ask(this,
				$"Đánh dấu đã xử lý {rows.Count} phiếu - ghi chú (vd số biên bản điều chỉnh), có thể để trống",
				"", v => v != null && v.Trim().Length > 500 ? "Ghi chú tối đa 500 ký tự." : null);
			if (ghiChu == null)
			{
				return; // Người dùng hủy nhập
			}
			// Each key copies the row's invoice id, source id, type, current amount and adjustment
			// date as loaded, with DBNull mapped to null, so the repository receives the values
			// the user saw.
			List<EInvoiceDieuChinhKey> keys = rows.Select(r => new EInvoiceDieuChinhKey
			{
				EInvoiceID = Convert.ToInt64(r["EInvoiceID"]),
				SourceID1 = r["SourceID1"] as string,
				LoaiDieuChinh = r["LoaiDieuChinh"] as string,
				TongTienPhieu = r["TongTienPhieu"] == DBNull.Value ? (decimal?)null : Convert.ToDecimal(r["TongTienPhieu"]),
				NgayDieuChinh = r["NgayDieuChinh"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["NgayDieuChinh"])
			}).ToList();
			int n = 0;
			// n is written inside the lambda and read only when RunAsync reports success; the
			// repository call runs on a worker thread.
			bool ok = await RunAsync("Đang cập nhật...", async () => { n = await Task.Run(() => repo.MarkDieuChinhDaXuLy(keys, ghiChu)); });
			if (ok)
			{
				// The reload comes first because ReloadAsync rewrites the status line through
				// UpdateStatus; setting the message afterwards keeps it visible.
				await ReloadAsync();
				SetStatus($"Đã đánh dấu {n} phiếu là đã xử lý.", MutedColor);
			}
		}

		/// <summary>HP09-POS-9 B5 - Bỏ đánh dấu các phiếu đã xử lý (về Chưa xử lý).</summary>
		private async void btnBoXuLy_Click(object sender, EventArgs e)
		{
			// Unmarking works by DieuChinhID, so processed rows without one are skipped and
			// Distinct removes repeated ids.
			List<long> ids = PickedRows(gridDieuChinh).Where(IsDone).Where(r => r["DieuChinhID"] != DBNull.Value)
				.Select(r => Convert.ToInt64(r["DieuChinhID"])).Distinct().ToList();
			if (ids.Count == 0)
			{
				return;
			}
			// Anything other than Yes cancels with no change.
			if (Msg.Question($"Bỏ đánh dấu đã xử lý {ids.Count} phiếu (về Chưa xử lý)?", "Bỏ đánh dấu") != DialogResult.Yes)
			{
				return;
			}
			int n = 0;
			bool ok = await RunAsync("Đang cập nhật...", async () => { n = await Task.Run(() => repo.UnmarkDieuChinh(ids)); });
			if (ok)
			{
				await ReloadAsync();
				SetStatus($"Đã bỏ đánh dấu {n} phiếu.", MutedColor);
			}
		}

		#endregion

		#region Dòng đang active / thao tác

		/// <summary>Dòng đang active của 1 grid - null nếu chưa chọn ô nào (null-safe cho mọi truy cập Table.Rows).</summary>
		private DataRow CurrentRow(FlatGrid g)
		{
			// Returns null when no cell is current, so callers can test for null instead of
			// indexing Table.Rows.
			return g.CurrentCell == null ? null : g.GetDataRow(g.CurrentCell.RowIndex);
		}

		/// <summary>
		/// Dòng đã tick; nếu không có dòng nào tick thì lấy dòng đang active (single vẫn chạy không cần tick).
		/// </summary>
		private List<DataRow> PickedRows(FlatGrid g)
		{
			// Ticked rows always win; the current row is used only when nothing is ticked.
			List<DataRow> checks = g.CheckedRows.ToList();
			if (checks.Count == 0)
			{
				DataRow cur = CurrentRow(g);
				if (cur != null)
				{
					checks.Add(cur);
				}
			}
			return checks;
		}

		/// <summary>
		/// A null row or DBNull status gives StatusNone, which matches no real code, so every
		/// status-based button stays disabled.
		/// </summary>
		private static short Status(DataRow r)
		{
			return r == null || r["PublishStatus"] == DBNull.Value ? StatusNone : Convert.ToInt16(r["PublishStatus"]);
		}

		private static long Id(DataRow r)
		{
			return Convert.ToInt64(r["EInvoiceID"]);
		}

		/// <summary>
		/// Recomputes every button from actionBusy and the current selections of all three grids;
		/// it runs on cell and tick changes, tab switches, after each load and on both sides of
		/// RunAsync.
		/// </summary>
		private void UpdateActionButtons()
		{
			DataRow choXuat = CurrentRow(gridChoXuat);
			// Preview needs a current row or exactly one tick, matching how btnPreview_Click
			// chooses its row.
			btnPreview.Enabled = !actionBusy && (choXuat != null || gridChoXuat.CheckedCount == 1);
			btnBatch.Enabled = !actionBusy && gridChoXuat.CheckedCount > 0;
			btnBatch.Text = gridChoXuat.CheckedCount > 0 ? $"Xuất hàng loạt ({gridChoXuat.CheckedCount})" : "Xuất hàng loạt";

			DataRow daXuat = CurrentRow(gridDaXuat);
			short status = Status(daXuat);
			// An invoice counts as published only when its status is Sent and it has a non-empty
			// TransactionID; file, copy and email actions depend on this.
			bool published = status == StatusSent && !string.IsNullOrEmpty(daXuat?["TransactionID"] as string);
			btnSync.Enabled = !actionBusy;
			btnViewPdf.Enabled = !actionBusy && published;
			btnPrint.Enabled = !actionBusy && published;
			btnXml.Enabled = !actionBusy && published;
			// Email also needs the row's provider to support email; with no row the provider code
			// is null.
			btnEmail.Enabled = !actionBusy && published && EInvoiceProviderFactory.InfoOf(daXuat?["ProviderCode"] as string).SupportsEmail;
			btnCopy.Enabled = !actionBusy && published;
			// Deleting a draft is allowed for New or Unknown status only.
			btnDeleteDraft.Enabled = !actionBusy && (status == StatusNew || status == StatusUnknown);
			// Unlocking needs an Error, Unknown or Canceled status and a linked sales voucher;
			// with no row the status is StatusNone, so the button stays off.
			btnUnlock.Enabled = !actionBusy && (status == StatusError || status == StatusUnknown
				|| status == StatusCanceled) && daXuat?["SoPhieu"] != DBNull.Value;
			btnLog.Enabled = !actionBusy;
			btnImportPortal.Enabled = !actionBusy;
			UpdateDieuChinhButtons();
			// Attach applies only to invoices with no sales voucher (SoPhieu is DBNull) that are
			// New or Sent.
			btnAttach.Enabled = !actionBusy && daXuat != null && daXuat["SoPhieu"] == DBNull.Value
				&& (status == StatusNew || status == StatusSent);
		}

		/// <summary>Tạo service ở luồng nền - lỗi cấu hình báo qua Msg.</summary>
		private async Task<EInvoiceService> GetServiceAsync()
		{
			try
			{
				// Creating the service runs on a worker thread; an EInvoiceException becomes a
				// warning and a null return, which every caller treats as "stop here".
				return await Task.Run(() => EInvoiceService.CreateDefault());
			}
			catch (EInvoiceException ex)
			{
				Msg.Warning(ex.Message + " Bấm \"Cấu hình HĐĐT\" để nhập thông tin kết nối.");
				return null;
			}
		}

		/// <summary>Khóa nút + hiện chữ trạng thái + UseWaitCursor, hiện lỗi qua Msg + log.</summary>
		private async Task<bool> RunAsync(string busyText, Func<Task> action)
		{
			// Re-entry guard: a second action while one is running returns false without running,
			// and callers then skip their reload and message.
			if (actionBusy)
			{
				return false;
			}
			// The flag is set before UpdateActionButtons so every action button is disabled for
			// the duration.
			actionBusy = true;
			UpdateActionButtons();
			UseWaitCursor = true;
			SetStatus(busyText, MutedColor);
			try
			{
				await action();
				return true;
			}
			catch (Exception ex)
			{
				// One AggregateException level is unwrapped so the user sees the real message
				// rather than the wrapper's.
				Exception inner = ex is AggregateException agg && agg.InnerException != null ? agg.InnerException : ex;
				// E-invoice and provider exceptions are expected failures and are only shown;
				// other exceptions are also written to the log.
				if (!(inner is EInvoiceException) && !(inner is EInvoiceProviderException))
				{
					log.Error("Thao tác HĐĐT lỗi: " + inner);
				}
				SetStatus(inner.Message, ErrorColor);
				Msg.Warning(inner.Message);
				return false;
			}
			finally
			{
				actionBusy = false;
				UseWaitCursor = false;
				// The form may have been closed while awaiting, so buttons are refreshed only on a
				// live form.
				if (!IsDisposed)
				{
					UpdateActionButtons();
				}
			}
		}

		/// <summary>Xem trước và xuất hóa đơn cho 1 phiếu bán hàng (dòng tick duy nhất hoặc dòng đang chọn).</summary>
		private async void btnPreview_Click(object sender, EventArgs e)
		{
			// With exactly one tick that row is used; with none or several ticks the current row
			// is used.
			DataRow row = gridChoXuat.CheckedCount == 1 ? gridChoXuat.CheckedRows[0] : CurrentRow(gridChoXuat);
			if (row == null)
			{
				return;
			}
			EInvoiceService svc = await GetServiceAsync();
			if (svc == null)
			{
				return;
			}
			// ID1 is cast directly to string, so the pending table must hold it as a non-null
			// string.
			using (var f = new S04F_EInvoicePreview(svc, (string)row["ID1"]))
			{
				if (f.ShowDialog(this) == DialogResult.OK)
				{
					await ReloadAsync();
				}
			}
		}

		/// <summary>Xuất hàng loạt các phiếu đã tick.</summary>
		private async void btnBatch_Click(object sender, EventArgs e)
		{
			List<string> ids = gridChoXuat.CheckedRows.Select(r => (string)r["ID1"]).ToList();
			if (ids.Count == 0)
			{
				Msg.Warning("Tick chọn các phiếu cần xuất hóa đơn.");
				return;
			}
			EInvoiceService svc = await GetServiceAsync();
			if (svc == null)
			{
				return;
			}
			using (var f = new S04F_EInvoiceBatch(svc, ids))
			{
				f.ShowDialog(this);
				// Reloads when any invoice succeeded even if the dialog was not closed with OK, so
				// partly finished batches still refresh both tabs.
				if (f.SuccessCount > 0 || f.DialogResult == DialogResult.OK)
				{
					await ReloadAsync();
				}
			}
		}

		/// <summary>Đồng bộ trạng thái các hóa đơn đã tick (hoặc các hóa đơn chưa chốt) với nhà cung cấp.</summary>
		private async void btnSync_Click(object sender, EventArgs e)
		{
			EInvoiceService svc = await GetServiceAsync();
			if (svc == null)
			{
				return;
			}
			// Ticked rows are synced first; with no ticks, the fallback below picks every Unknown,
			// New or Sent row in the bound table.
			List<long> ids = gridDaXuat.CheckedRows.Select(Id).ToList();
			if (ids.Count == 0 && gridDaXuat.Table != null)
			{
				// Không tick dòng nào: đồng bộ các hóa đơn chưa rõ kết quả / chờ phát hành / đã phát hành.
				ids = gridDaXuat.Table.Rows.Cast<DataRow>()
					.Where(r => Status(r) == StatusUnknown || Status(r) == StatusNew || Status(r) == StatusSent)
					.Select(Id).ToList();
			}
			if (ids.Count == 0)
			{
				SetStatus("Không có hóa đơn cần đồng bộ.", MutedColor);
				return;
			}
			List<EInvoiceOperationResult> results = null;
			bool ok = await RunAsync($"Đang đồng bộ {ids.Count} hóa đơn với nhà cung cấp...", async () =>
			{
				results = await Task.Run(() => svc.SyncStatus(ids));
			});
			if (!ok)
			{
				return;
			}
			await ReloadAsync();
			var failed = results.Where(r => !r.Success).ToList();
			// Counts successes whose message starts with "Đã phát hành", so this tally depends on
			// the wording the service returns.
			int published = results.Count(r => r.Success && r.Message != null && r.Message.StartsWith("Đã phát hành"));
			string msg = $"Đã đồng bộ {results.Count} hóa đơn: {published} đã phát hành, {failed.Count} lỗi / không còn trên web nhà cung cấp.";
			if (failed.Count > 0)
			{
				// At most 10 failures are listed, each labelled by SourceID2, or RefID when that
				// is null.
				msg += "\r\n\r\n" + string.Join("\r\n", failed.Take(10).Select(f => "- " + (f.SourceID2 ?? f.RefID) + ": " + f.Message));
			}
			// Any result message containing "email" (case-sensitive) is appended, up to 10 lines.
			var emails = results.Where(r => r.Message != null && r.Message.Contains("email")).Select(r => r.Message).ToList();
			if (emails.Count > 0)
			{
				msg += "\r\n\r\n" + string.Join("\r\n", emails.Take(10));
			}
			Msg.Info(msg);
		}

		/// <summary>Lấy file xml/pdf - XML lưu qua hộp thoại, PDF lưu cục bộ rồi mở bằng ứng dụng mặc định của Windows.</summary>
		private async Task DownloadAsync(bool xml, bool print)
		{
			// Downloads act on the current row only; ticks are ignored.
			DataRow row = CurrentRow(gridDaXuat);
			if (row == null)
			{
				return;
			}
			EInvoiceService svc = await GetServiceAsync();
			if (svc == null)
			{
				return;
			}
			EInvoiceFile file = null;
			bool ok = await RunAsync(xml ? "Đang tải XML..." : "Đang tải PDF...", async () =>
			{
				// The id is read before the first await inside the lambda, so the DataRow is read
				// on the UI thread and only the download runs on the worker.
				long id = Id(row);
				file = await Task.Run(() => svc.Download(id, xml));
			});
			// A null file ends quietly with no message.
			if (!ok || file == null)
			{
				return;
			}
			if (xml)
			{
				// XML is written only if the save dialog is confirmed; cancelling discards the
				// downloaded bytes.
				using (var dlg = new SaveFileDialog { FileName = file.FileName, Filter = "XML (*.xml)|*.xml", DefaultExt = "xml" })
				{
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						System.IO.File.WriteAllBytes(dlg.FileName, file.Content);
						SetStatus("Đã lưu " + dlg.FileName, MutedColor);
					}
				}
				return;
			}
			try
			{
				// PDF opening runs outside RunAsync, so its errors are caught here; the verb
				// "print" asks for printing and null opens with the default viewer.
				string path = EInvoiceUi.OpenFile(file, print ? "print" : null);
				SetStatus((print ? "Đã gửi lệnh in " : "Đã mở ") + file.FileName + " (lưu tại " + QuanLyFileService.DisplayPath(path) + ")", MutedColor);
			}
			catch (Exception ex)
			{
				log.Warn("Lưu / mở PDF hóa đơn lỗi: " + ex);
				Msg.Warning("Không lưu hoặc mở được file PDF (thư mục My Files không ghi được, hoặc máy chưa có chương trình đọc PDF): " + ex.Message);
			}
		}

		/// <summary>
		/// The three file buttons share DownloadAsync and differ only in the two flags.
		/// </summary>
		private async void btnViewPdf_Click(object sender, EventArgs e) { await DownloadAsync(xml: false, print: false); }

		private async void btnPrint_Click(object sender, EventArgs e) { await DownloadAsync(xml: false, print: true); }

		private async void btnXml_Click(object sender, EventArgs e) { await DownloadAsync(xml: true, print: false); }

		private void btnCopy_Click(object sender, EventArgs e)
		{
			// The lookup code comes from the current row; a missing row or empty code gives a
			// warning.
			string trans = CurrentRow(gridDaXuat)?["TransactionID"] as string;
			if (string.IsNullOrEmpty(trans))
			{
				Msg.Warning("Hóa đơn chưa có mã tra cứu.");
				return;
			}
			Clipboard.SetText(trans);
			SetStatus("Đã copy mã tra cứu " + trans, MutedColor);
		}

		private async void btnEmail_Click(object sender, EventArgs e)
		{
			DataRow row = CurrentRow(gridDaXuat);
			if (row == null)
			{
				return;
			}
			// The prompt is prefilled with BuyerEmail and accepts only one valid, non-blank
			// address.
			string email = S12F_NhapTen.Ask(this, "Gửi hóa đơn qua email", row["BuyerEmail"] as string,
				v => EInvoiceText.IsSingleEmail(v) && !string.IsNullOrWhiteSpace(v) ? null : "Nhập 1 địa chỉ email hợp lệ.");
			if (email == null)
			{
				return;
			}
			EInvoiceService svc = await GetServiceAsync();
			if (svc == null)
			{
				return;
			}
			// The buyer name is read on the UI thread before the background call.
			string name = row["NguoiMua"] as string;
			bool ok = await RunAsync("Đang gửi email...", async () =>
			{
				long id = Id(row);
				await Task.Run(() => svc.SendEmail(id, email, name));
			});
			if (ok)
			{
				Msg.Info("Đã gửi hóa đơn tới " + email + ".");
				await ReloadAsync();
			}
		}

		private async void btnDeleteDraft_Click(object sender, EventArgs e)
		{
			DataRow row = CurrentRow(gridDaXuat);
			if (row == null)
			{
				return;
			}
			// The confirmation names the voucher and the provider's portal; anything but Yes
			// cancels.
			if (Msg.Question(string.Format("Xóa hóa đơn nháp của phiếu {0} trên {1}?\r\nPhiếu sẽ quay lại danh sách Hóa đơn chờ xuất.",
				row["SoPhieu"], EInvoiceProviderFactory.InfoOf(row["ProviderCode"] as string).PortalName)) != DialogResult.Yes)
			{
				return;
			}
			EInvoiceService svc = await GetServiceAsync();
			if (svc == null)
			{
				return;
			}
			bool ok = await RunAsync("Đang xóa hóa đơn nháp...", async () =>
			{
				long id = Id(row);
				await Task.Run(() => svc.DeleteDraft(id));
			});
			if (ok)
			{
				await ReloadAsync();
			}
		}

		private async void btnUnlock_Click(object sender, EventArgs e)
		{
			DataRow row = CurrentRow(gridDaXuat);
			if (row == null)
			{
				return;
			}
			// A non-blank reason is required; cancel returns null.
			string reason = S12F_NhapTen.Ask(this, "Mở khóa phiếu " + row["SoPhieu"] + " (nhập lý do)", "",
				v => string.IsNullOrWhiteSpace(v) ? "Nhập lý do mở khóa." : null);
			if (reason == null)
			{
				return;
			}
			EInvoiceService svc = await GetServiceAsync();
			if (svc == null)
			{
				return;
			}
			bool ok = await RunAsync("Đang mở khóa phiếu...", async () =>
			{
				long id = Id(row);
				await Task.Run(() => svc.UnlockSource(id, reason));
			});
			if (ok)
			{
				await ReloadAsync();
			}
		}

		/// <summary>
		/// Lấy danh sách hóa đơn trên portal nhà cung cấp trong khoảng ngày (tối đa 3 tháng) và thêm những hóa đơn app chưa có.
		/// </summary>
		private async void btnImportPortal_Click(object sender, EventArgs e)
		{
			EInvoiceService svc = await GetServiceAsync();
			if (svc == null)
			{
				return;
			}
			// The range is read again from the picker, so it may differ from the range of the last
			// load.
			DateTime tu = dtRange.Start.Date, den = dtRange.End.Date;
			// Ranges over 92 days are rejected: a start and end 92 days apart pass, 93 days apart
			// fail.
			if ((den - tu).TotalDays > 92)
			{
				Msg.Warning("Chọn khoảng ngày tối đa 3 tháng để lấy hóa đơn từ " + svc.Provider.Info.PortalName + ".");
				return;
			}
			EInvoiceImportResult result = null;
			bool ok = await RunAsync($"Đang lấy hóa đơn từ {svc.Provider.Info.PortalName} ({tu:dd/MM/yyyy} - {den:dd/MM/yyyy})...", async () =>
			{
				result = await Task.Run(() => svc.ImportFromPortal(tu, den));
			});
			if (!ok)
			{
				return;
			}
			await ReloadAsync();
			// Found, Added and AlreadyExists come from the import result; a truncation note and up
			// to 10 errors are appended.
			string msg = $"Tìm thấy {result.Found} hóa đơn trên {svc.Provider.Info.PortalName}: thêm mới {result.Added}, đã có {result.AlreadyExists}.";
			if (result.Truncated)
			{
				msg += "\r\nDanh sách quá dài, chỉ lấy " + svc.PortalImportMaxRows + " hóa đơn mỗi loại. Thu hẹp khoảng ngày rồi lấy lại.";
			}
			if (result.Errors.Count > 0)
			{
				msg += "\r\n\r\nLỗi:\r\n- " + string.Join("\r\n- ", result.Errors.Take(10));
			}
			if (result.Added > 0)
			{
				msg += "\r\n\r\nHóa đơn mới có nguồn \"Lập trên portal\". Dùng \"Gắn phiếu\" để gắn với phiếu bán hàng (phiếu sẽ rời danh sách Chờ xuất).";
			}
			Msg.Info(msg);
		}

		/// <summary>Gắn hóa đơn chưa có phiếu (chờ phát hành / đã phát hành) vào phiếu bán hàng.</summary>
		private async void btnAttach_Click(object sender, EventArgs e)
		{
			DataRow row = CurrentRow(gridDaXuat);
			if (row == null)
			{
				return;
			}
			// The entered voucher number goes to AttachSource, and the value it returns is shown
			// in the status message.
			string soPhieu = S12F_NhapTen.Ask(this, "Gắn phiếu bán hàng cho hóa đơn " + row["KyHieuSo"] + " (nhập số phiếu)", "",
				v => string.IsNullOrWhiteSpace(v) ? "Nhập số phiếu bán hàng." : null);
			if (soPhieu == null)
			{
				return;
			}
			EInvoiceService svc = await GetServiceAsync();
			if (svc == null)
			{
				return;
			}
			string resolved = null;
			bool ok = await RunAsync("Đang gắn phiếu...", async () =>
			{
				long id = Id(row);
				resolved = await Task.Run(() => svc.AttachSource(id, soPhieu));
			});
			if (ok)
			{
				await ReloadAsync();
				SetStatus("Đã gắn phiếu " + resolved + " cho hóa đơn " + row["KyHieuSo"] + ".", MutedColor);
			}
		}

		private void btnLog_Click(object sender, EventArgs e)
		{
			// On the issued tab the log opens for the current invoice; on other tabs or with no
			// row it opens with a null id.
			DataRow row = tabs.SelectedTab == pageDaXuat ? CurrentRow(gridDaXuat) : null;
			using (var f = new S04F_EInvoiceLog(row == null ? (long?)null : Id(row)))
			{
				f.ShowDialog(this);
			}
		}

		#endregion

		#region Tải dữ liệu / lưới

		/// <summary>
		/// One repository instance serves both the background load and the action handlers.
		/// </summary>
		private readonly EInvoiceRepository repo = new EInvoiceRepository();
		private int loadVersion;      // Bỏ qua kết quả tải cũ nếu người dùng đã bấm tải lại (anti-stale)
		/// <summary>
		/// Set from the last successful load; while false, UpdateStatus shows only the
		/// missing-configuration prompt.
		/// </summary>
		private bool hasConfig;
		/// <summary>
		/// Starts from the info for a null provider code, so the import button has defaults before
		/// the first load.
		/// </summary>
		private EInvoiceProviderInfo activeInfo = EInvoiceProviderFactory.InfoOf(null);

		public S04F_HoaDonDienTu()
		{
			// The designer path stops here, before any grid, event or data wiring.
			InitializeComponent();
			btnF4Visible = false;
			btnF4Enabled = false;
			if (DesignMode)
			{
				return;
			}

			// The custom strip takes its captions from the tab control's pages.
			tabStrip.Bind(tabs);
			EInvoiceUi.SetupGrid(gridChoXuat, true);
			EInvoiceUi.SetupGrid(gridDaXuat, true);
			InitDieuChinh();
			gridDaXuat.CellFormatting += GridDaXuat_CellFormatting;
			gridDaXuat.CurrentCellChanged += (s, e) => UpdateActionButtons();
			gridChoXuat.CurrentCellChanged += (s, e) => UpdateActionButtons();
			gridChoXuat.CheckedChanged += (s, e) => UpdateActionButtons();
			// Double-click goes through the buttons' click handlers, so both ways of starting an
			// action share one code path.
			gridDaXuat.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) btnViewPdf.PerformClick(); };
			gridChoXuat.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) btnPreview.PerformClick(); };

			BindLoaiCT();

			// Mặc định từ đầu tháng hiện tại đến hôm nay.
			dtRange.SetValue(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
			dtRange.SetEndValue(DateTime.Today);

			txtSearch.TextChangedEvent += (s, e) => ApplySearch();
			tabs.SelectedIndexChanged += (s, e) =>
			{
				UpdateStatus();
				UpdateActionButtons();
			};
			// The first load waits for Shown, so the form is visible before data arrives.
			Shown += async (s, e) => await ReloadAsync();
		}

		/// <summary>
		/// The "*" row means all types and is sent to the query as a null filter; the other codes
		/// are passed through unchanged.
		/// </summary>
		private void BindLoaiCT()
		{
			var dt = new DataTable();
			dt.Columns.Add("Code", typeof(string));
			dt.Columns.Add("Name", typeof(string));
			dt.Rows.Add("*", "Tất cả");
			dt.Rows.Add("HDBH", "Bán sỉ");
			dt.Rows.Add("HDBLe", "Bán lẻ");
			dt.Rows.Add("HDDV", "Dịch vụ");
			dt.Rows.Add("HDSC", "Sửa chữa");
			cboLoaiCT.DataSource = dt;
			cboLoaiCT.SelectedValue = AllLoaiCT;
		}

		private async void btnRefresh_Click(object sender, EventArgs e)
		{
			await ReloadAsync();
		}

		private async void btnConfig_Click(object sender, EventArgs e)
		{
			using (var f = new S04F_EInvoiceConfig())
			{
				if (f.ShowDialog(this) == DialogResult.OK)
				{
					await ReloadAsync();
				}
			}
		}

		public async Task ReloadAsync()
		{
			// Each call takes a new version; only the call whose version is still current may
			// touch the grids afterwards.
			int version = ++loadVersion;
			DateTime tuNgay = dtRange.Start.Date;
			DateTime denNgay = dtRange.End.Date;
			// A reversed range only sets an error status; nothing is disabled, so there is nothing
			// to restore.
			if (denNgay < tuNgay)
			{
				SetStatus("Ngày bắt đầu lớn hơn ngày kết thúc.", ErrorColor);
				return;
			}
			// Control values are read before Task.Run because the worker must not touch controls.
			string loaiCT = cboLoaiCT.SelectedValue;
			btnRefresh.Enabled = false;
			UseWaitCursor = true;
			SetStatus("Đang tải dữ liệu...", MutedColor);
			try
			{
				// Config, pending and issued loads share one task, so a failure in any of them
				// drops the whole reload into the catch; only the adjustment load is isolated by
				// LoadDieuChinh returning null.
				var result = await Task.Run(() =>
				{
					EInvoiceConfigDto cfg = repo.GetActiveConfig();
					DataTable cho = repo.GetChoXuat(tuNgay, denNgay, string.IsNullOrEmpty(loaiCT) || loaiCT == AllLoaiCT ? null : loaiCT);
					DataTable da = repo.GetDaXuat(tuNgay, denNgay);
					PrepareChoXuat(cho);
					PrepareDaXuat(da);
					DataTable dc = LoadDieuChinh(tuNgay, denNgay);
					return new { Config = cfg, ChoXuat = cho, DaXuat = da, DieuChinh = dc };
				});
				// A newer call or a closed form makes this result stale; the finally block then
				// also leaves the cursor and button to the newer call.
				if (version != loadVersion || IsDisposed)
				{
					return; // Đã có lần tải mới hơn
				}
				hasConfig = result.Config != null;
				activeInfo = EInvoiceProviderFactory.InfoOf(result.Config?.ProviderCode);
				btnImportPortal.Text = "Lấy từ " + activeInfo.PortalName;
				// The import button is hidden when the active provider does not support portal
				// import, and its caption names that provider's portal.
				btnImportPortal.Visible = activeInfo.SupportsPortalImport;
				BindChoXuat(result.ChoXuat);
				BindDaXuat(result.DaXuat);
				BindDieuChinh(result.DieuChinh);
				ApplySearch();
				UpdateStatus();
				UpdateActionButtons();
			}
			catch (Exception ex)
			{
				log.Error("Tải danh sách HĐĐT lỗi: " + ex);
				SetStatus("Không tải được dữ liệu: " + ex.Message, ErrorColor);
			}
			finally
			{
				// Only the newest load restores the refresh button and cursor, so an older load
				// finishing late cannot re-enable them mid-load.
				if (version == loadVersion && !IsDisposed)
				{
					btnRefresh.Enabled = true;
					UseWaitCursor = false;
				}
			}
		}

		private static void PrepareChoXuat(DataTable dt)
		{
			// Runs on the worker thread before binding; the display text for each voucher type
			// comes from its LoaiCT code.
			dt.Columns.Add("TenLoaiCT", typeof(string));
			foreach (DataRow r in dt.Rows)
			{
				r["TenLoaiCT"] = EInvoiceStatusText.LoaiCT(r["LoaiCT"] as string);
			}
		}

		private static void PrepareDaXuat(DataTable dt)
		{
			dt.Columns.Add("TrangThai", typeof(string));
			dt.Columns.Add("TrangThaiCQT", typeof(string));
			dt.Columns.Add("NguoiMua", typeof(string));
			dt.Columns.Add("KyHieuSo", typeof(string));
			dt.Columns.Add("Nguon", typeof(string));
			dt.Columns.Add("NhaCungCap", typeof(string));
			foreach (DataRow r in dt.Rows)
			{
				short status = Convert.ToInt16(r["PublishStatus"]);
				bool withCode = r["InvoiceWithCode"] != DBNull.Value && Convert.ToBoolean(r["InvoiceWithCode"]);
				short? tax = r["SendTaxStatus"] == DBNull.Value ? (short?)null : Convert.ToInt16(r["SendTaxStatus"]);
				r["TrangThai"] = EInvoiceStatusText.Publish(status);
				r["TrangThaiCQT"] = EInvoiceStatusText.Tax(tax, withCode, status);

				string legal = r["BuyerLegalName"] as string;
				r["NguoiMua"] = !string.IsNullOrWhiteSpace(legal) ? legal : (r["BuyerFullName"] as string);
				// Example: series "AB" with InvNo "15" gives "AB - 15"; an empty or null InvNo
				// gives just "AB".
				var key = (r["InvSeries"] as string) + (string.IsNullOrEmpty(r["InvNo"] as string) ? "" : " - " + r["InvNo"]);
				r["KyHieuSo"] = key;

				// "Nhà cung cấp" lấy theo ProviderCode.
				string provider = r["ProviderCode"] as string;
				// Any provider code other than "VNPT_INVOICE", null included, is shown as MISA.
				r["NhaCungCap"] = provider == "VNPT_INVOICE" ? "VNPT" : "MISA";

				// PORTAL, DRAFT and MTT each get their own label; any other or null IssueMode is
				// shown as "App - HSM".
				string dachSo = r["IssueMode"] as string;
				r["Nguon"] = dachSo == "PORTAL" ? "Lập trên portal" : dachSo == "DRAFT" ? "App - USB Token"
					: dachSo == "MTT" ? "App - Máy tính tiền" : "App - HSM";
			}
		}

		private void BindChoXuat(DataTable dt)
		{
			EInvoiceUi.Bind(gridChoXuat, dt,
				EInvoiceUi.Col("NgayLap", "Ngày lập", 150, "dd/MM/yyyy HH:mm", TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("ID2", "Số phiếu", 170, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("TenLoaiCT", "Loại", 95, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("TenKH", "Khách hàng", 260, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("MST", "Mã số thuế", 140, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("TienHang", "Tiền hàng", 130, "#,##0", TextAlignEnum.RightCenter),
				EInvoiceUi.Col("TienCK", "Chiết khấu", 120, "#,##0", TextAlignEnum.RightCenter),
				EInvoiceUi.Col("TienThue", "Tiền thuế", 115, "#,##0", TextAlignEnum.RightCenter),
				EInvoiceUi.Col("TongTien", "Tổng tiền", 135, "#,##0", TextAlignEnum.RightCenter),
				EInvoiceUi.Col("Email", "Email", 180, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("GhiChu", "Ghi chú", 220, null, TextAlignEnum.LeftCenter));
			// Page indexes 0 and 1 rely on the page order set in InitializeComponent.
			tabs.TabPages[0].Text = $"Hóa đơn chờ xuất ({dt.Rows.Count:N0})";
			tabStrip.Invalidate();
		}

		private void BindDaXuat(DataTable dt)
		{
			EInvoiceUi.Bind(gridDaXuat, dt,
				EInvoiceUi.Col("InvDate", "Ngày HĐ", 115, "dd/MM/yyyy", TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("KyHieuSo", "Ký hiệu - Số HĐ", 175, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("TrangThai", "Trạng thái", 150, null, TextAlignEnum.CenterCenter),
				EInvoiceUi.Col("TrangThaiCQT", "Trạng thái CQT", 170, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("SoPhieu", "Phiếu bán hàng", 175, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("Nguon", "Nguồn", 140, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("NhaCungCap", "Nhà cung cấp", 110, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("NguoiMua", "Người mua", 220, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("BuyerTaxCode", "Mã số thuế", 140, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("TotalAmountOC", "Tổng tiền", 135, "#,##0", TextAlignEnum.RightCenter),
				EInvoiceUi.Col("TransactionID", "Mã tra cứu", 160, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("LastErrorMessage", "Ghi chú / lỗi", 260, null, TextAlignEnum.LeftCenter),
				EInvoiceUi.Col("LastSyncAt", "Đồng bộ lúc", 150, "dd/MM/yyyy HH:mm", TextAlignEnum.LeftCenter));
			tabs.TabPages[1].Text = $"Hóa đơn đã xuất ({dt.Rows.Count:N0})";
			tabStrip.Invalidate();
		}

		/// <summary>Cột Trạng thái / Trạng thái CQT tô màu theo trạng thái hóa đơn.</summary>
		private void GridDaXuat_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Only the two status columns are styled; rows with a null PublishStatus keep the
			// default look.
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}
			string col = gridDaXuat.Columns[e.ColumnIndex].Name;
			if (col != "TrangThai" && col != "TrangThaiCQT")
			{
				return;
			}
			DataRow r = gridDaXuat.GetDataRow(e.RowIndex);
			if (r == null || r["PublishStatus"] == DBNull.Value)
			{
				return;
			}
			short status = Convert.ToInt16(r["PublishStatus"]);
			if (col == "TrangThai")
			{
				// Publish colours come from EInvoiceStatusText by status code; the tax column sets
				// only its fore colour.
				EInvoiceStatusText.PublishColors(status, out Color fore, out Color back);
				e.CellStyle.ForeColor = fore;
				e.CellStyle.BackColor = back;
				e.CellStyle.SelectionForeColor = fore;
			}
			else
			{
				bool withCode = r["InvoiceWithCode"] != DBNull.Value && Convert.ToBoolean(r["InvoiceWithCode"]);
				short? tax = r["SendTaxStatus"] == DBNull.Value ? (short?)null : Convert.ToInt16(r["SendTaxStatus"]);
				e.CellStyle.ForeColor = EInvoiceStatusText.TaxColor(tax, withCode);
				e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
			}
		}

		/// <summary>
		/// One search text filters all three grids, each on its own column list, then the status
		/// line is refreshed.
		/// </summary>
		private void ApplySearch()
		{
			string search = (txtSearch.Text ?? "").Trim();
			gridChoXuat.ApplySearch(search, new List<string> { "ID2", "TenKH", "MST", "Email", "GhiChu" });
			gridDaXuat.ApplySearch(search, new List<string> { "KyHieuSo", "SoPhieu", "NguoiMua", "BuyerTaxCode", "TransactionID", "Nguon", "NhaCungCap" });
			gridDieuChinh.ApplySearch(search, new List<string> { "SoPhieu", "KyHieuSo", "TenLoai", "UserDieuChinh", "NguoiMua", "GhiChu" });
			UpdateStatus();
		}

		/// <summary>
		/// Priority: no configuration overrides everything, then the adjustment tab has its own
		/// text, then the pending and issued tabs.
		/// </summary>
		private void UpdateStatus()
		{
			if (!hasConfig)
			{
				SetStatus("Chưa cấu hình kết nối hóa đơn điện tử. Bấm \"Cấu hình HĐĐT\" để chọn nhà cung cấp và nhập thông tin trước khi xuất hóa đơn.", WarnColor);
				return;
			}
			if (tabs.SelectedTab == pageDieuChinh)
			{
				UpdateDieuChinhStatus();
				return;
			}
			if (tabs.SelectedTab == pageChoXuat)
			{
				// Reaching 5000 rows, the existing cap noted here, switches to a warning; 4999
				// rows show the plain count.
				const int showCap = 5000; // Số phiếu tối đa trả về cho tab Chờ xuất
				int rows = gridChoXuat.Table?.Rows.Count ?? 0;
				SetStatus(rows >= showCap
					? $"Hiển thị {showCap:N0} phiếu gần nhất. Thu hẹp khoảng ngày hoặc lọc thêm để xem phiếu cũ hơn."
					: $"{rows:N0} phiếu bán hàng chưa xuất hóa đơn điện tử.", rows >= showCap ? WarnColor : MutedColor);
			}
			else
			{
				DataTable dt = gridDaXuat.Table;
				if (dt == null)
				{
					SetStatus("", MutedColor);
				}
				else
				{
					// The filters are built as "PublishStatus = 1" and "PublishStatus = 3 or
					// PublishStatus = 0", so errors include unknown results.
					int waiting = dt.Select("PublishStatus = " + StatusNew).Length;
					int errors = dt.Select("PublishStatus = " + StatusError + " or PublishStatus = " + StatusUnknown).Length;
					SetStatus($"{dt.Rows.Count:N0} hóa đơn | {waiting:N0} chờ phát hành | {errors:N0} lỗi / chưa rõ kết quả",
						errors > 0 ? WarnColor : MutedColor);
				}
			}
		}

		/// <summary>
		/// A null text is shown as an empty label.
		/// </summary>
		private void SetStatus(string text, Color color)
		{
			lblStatus.ForeColor = color;
			lblStatus.Text = text ?? "";
		}

		#endregion

		#region Giao diện

		/// <summary>
		/// Only disposed when set; the layout code below never assigns it.
		/// </summary>
		private IContainer components = null;
		private Panel pnlBody;
		/// <summary>
		/// BindChoXuat and BindDaXuat rename pages by index, so the page order added below must
		/// stay pending, issued, adjustments.
		/// </summary>
		private TabControl tabs;
		private TabPage pageChoXuat;
		private FlatGrid gridChoXuat;
		private TabPage pageDaXuat;
		private FlatGrid gridDaXuat;
		private FlatTabStrip tabStrip;
		private Panel pnlStatus;
		private FlatLabel lblStatus;
		private Panel pnlToolbar;
		private FlowLayoutPanel flpFilter;
		private SydaraDateRangePickerEditor dtRange;
		private SydaraComboBox cboLoaiCT;
		private ModernSearchBox txtSearch;
		private NormalButton btnRefresh;
		private FlowLayoutPanel flpRight;
		private NormalButton btnConfig;
		private FlowLayoutPanel flpChoXuatActions;
		private FlowLayoutPanel flpDaXuatActions;
		private NormalButton btnPreview;
		private NormalButton btnBatch;
		private NormalButton btnSync;
		private NormalButton btnViewPdf;
		private NormalButton btnPrint;
		private NormalButton btnXml;
		private NormalButton btnCopy;
		private NormalButton btnEmail;
		private NormalButton btnDeleteDraft;
		private NormalButton btnUnlock;
		private NormalButton btnLog;
		private NormalButton btnImportPortal;
		private NormalButton btnAttach;
		private TabPage pageDieuChinh;
		private FlatGrid gridDieuChinh;
		private FlowLayoutPanel flpDieuChinhActions;
		private NormalButton btnDaXuLy;
		private NormalButton btnBoXuLy;
		private AdaCheckBox chkChuaXuLy;

		/// <summary>
		/// Disposes the component container, if any, before the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout: docking runs from the last added control, so the toolbar takes the
		/// top, the status bar the bottom, the tab strip sits under the toolbar and the tab control
		/// fills the rest. Each page has its action panel docked at the top above a filling grid,
		/// and the button click handlers are attached here.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlBody = new Panel();
			this.tabs = new TabControl();
			this.pageChoXuat = new TabPage();
			this.gridChoXuat = new FlatGrid();
			this.pageDaXuat = new TabPage();
			this.gridDaXuat = new FlatGrid();
			this.pageDieuChinh = new TabPage();
			this.gridDieuChinh = new FlatGrid();
			this.flpDieuChinhActions = new FlowLayoutPanel();
			this.btnDaXuLy = new NormalButton();
			this.btnBoXuLy = new NormalButton();
			this.chkChuaXuLy = new AdaCheckBox();
			this.tabStrip = new FlatTabStrip();
			this.pnlStatus = new Panel();
			this.lblStatus = new FlatLabel();
			this.pnlToolbar = new Panel();
			this.flpFilter = new FlowLayoutPanel();
			this.dtRange = new SydaraDateRangePickerEditor();
			this.cboLoaiCT = new SydaraComboBox();
			this.txtSearch = new ModernSearchBox();
			this.btnRefresh = new NormalButton();
			this.flpRight = new FlowLayoutPanel();
			this.btnConfig = new NormalButton();
			this.flpChoXuatActions = new FlowLayoutPanel();
			this.flpDaXuatActions = new FlowLayoutPanel();
			this.btnPreview = new NormalButton();
			this.btnBatch = new NormalButton();
			this.btnSync = new NormalButton();
			this.btnViewPdf = new NormalButton();
			this.btnPrint = new NormalButton();
			this.btnXml = new NormalButton();
			this.btnCopy = new NormalButton();
			this.btnEmail = new NormalButton();
			this.btnDeleteDraft = new NormalButton();
			this.btnUnlock = new NormalButton();
			this.btnLog = new NormalButton();
			this.btnImportPortal = new NormalButton();
			this.btnAttach = new NormalButton();
			this.pnlBody.SuspendLayout();
			this.tabs.SuspendLayout();
			this.pageChoXuat.SuspendLayout();
			((ISupportInitialize)this.gridChoXuat).BeginInit();
			this.pageDaXuat.SuspendLayout();
			((ISupportInitialize)this.gridDaXuat).BeginInit();
			this.pageDieuChinh.SuspendLayout();
			((ISupportInitialize)this.gridDieuChinh).BeginInit();
			this.flpDieuChinhActions.SuspendLayout();
			this.pnlStatus.SuspendLayout();
			this.pnlToolbar.SuspendLayout();
			this.flpFilter.SuspendLayout();
			this.flpRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBody
			// 
			this.pnlBody.BackColor = Color.White;
			this.pnlBody.Controls.Add(this.tabs);
			this.pnlBody.Controls.Add(this.tabStrip);
			this.pnlBody.Controls.Add(this.pnlStatus);
			this.pnlBody.Controls.Add(this.pnlToolbar);
			this.pnlBody.Name = "pnlBody";
			this.pnlBody.Padding = new Padding(12, 8, 12, 4);
			this.pnlBody.TabIndex = 0;
			this.pnlBody.Dock = DockStyle.Fill;
			// 
			// tabs
			// 
			this.tabs.Controls.Add(this.pageChoXuat);
			this.tabs.Controls.Add(this.pageDaXuat);
			this.tabs.Controls.Add(this.pageDieuChinh);
			this.tabs.Name = "tabs";
			this.tabs.SelectedIndex = 0;
			this.tabs.TabIndex = 2;
			this.tabs.Dock = DockStyle.Fill;
			// 
			// pageChoXuat
			// 
			this.pageChoXuat.BackColor = Color.White;
			this.pageChoXuat.Controls.Add(this.gridChoXuat);
			this.pageChoXuat.Controls.Add(this.flpChoXuatActions);
			this.pageChoXuat.Name = "pageChoXuat";
			this.pageChoXuat.Padding = new Padding(0, 6, 0, 0);
			this.pageChoXuat.Text = "Hóa đơn chờ xuất";
			// 
			// gridChoXuat
			// 
			this.gridChoXuat.Name = "gridChoXuat";
			this.gridChoXuat.TabIndex = 0;
			this.gridChoXuat.Dock = DockStyle.Fill;
			// 
			// pageDaXuat
			// 
			this.pageDaXuat.BackColor = Color.White;
			this.pageDaXuat.Controls.Add(this.gridDaXuat);
			this.pageDaXuat.Controls.Add(this.flpDaXuatActions);
			this.pageDaXuat.Name = "pageDaXuat";
			this.pageDaXuat.Padding = new Padding(0, 6, 0, 0);
			this.pageDaXuat.Text = "Hóa đơn đã xuất";
			// 
			// gridDaXuat
			// 
			this.gridDaXuat.Name = "gridDaXuat";
			this.gridDaXuat.TabIndex = 0;
			this.gridDaXuat.Dock = DockStyle.Fill;
			// 
			// pageDieuChinh
			// 
			this.pageDieuChinh.BackColor = Color.White;
			this.pageDieuChinh.Controls.Add(this.gridDieuChinh);
			this.pageDieuChinh.Controls.Add(this.flpDieuChinhActions);
			this.pageDieuChinh.Name = "pageDieuChinh";
			this.pageDieuChinh.Padding = new Padding(0, 6, 0, 0);
			this.pageDieuChinh.Text = "Danh sách điều chỉnh";
			this.pageDieuChinh.ToolTipText = "Các HĐĐT có chứng từ gốc nội bộ bị hủy hoặc điều chỉnh tăng giảm, cần lập biên bản điều chỉnh HĐĐT trên trang portal";
			// 
			// gridDieuChinh
			// 
			this.gridDieuChinh.Name = "gridDieuChinh";
			this.gridDieuChinh.TabIndex = 0;
			this.gridDieuChinh.Dock = DockStyle.Fill;
			// 
			// flpDieuChinhActions
			// 
			this.flpDieuChinhActions.Controls.Add(this.btnDaXuLy);
			this.flpDieuChinhActions.Controls.Add(this.btnBoXuLy);
			this.flpDieuChinhActions.Controls.Add(this.chkChuaXuLy);
			this.flpDieuChinhActions.Name = "flpDieuChinhActions";
			this.flpDieuChinhActions.Padding = new Padding(0, 0, 0, 6);
			this.flpDieuChinhActions.Size = new Size(1240, 40);
			this.flpDieuChinhActions.TabIndex = 1;
			this.flpDieuChinhActions.WrapContents = false;
			this.flpDieuChinhActions.Dock = DockStyle.Top;
			// 
			// btnDaXuLy
			// 
			this.btnDaXuLy.BackColor = Color.White;
			this.btnDaXuLy.BorderRadius = 5;
			this.btnDaXuLy.BorderSize = 1;
			this.btnDaXuLy.FlatStyle = FlatStyle.Flat;
			this.btnDaXuLy.IconChar = IconChar.CircleCheck;
			this.btnDaXuLy.IconFont = IconFont.Auto;
			this.btnDaXuLy.IconSize = 16;
			this.btnDaXuLy.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnDaXuLy.Margin = new Padding(0, 0, 6, 0);
			this.btnDaXuLy.Name = "btnDaXuLy";
			this.btnDaXuLy.Size = new Size(195, 32);
			this.btnDaXuLy.TabIndex = 0;
			this.btnDaXuLy.Text = "Đánh dấu đã xử lý";
			this.btnDaXuLy.TextAlign = ContentAlignment.MiddleRight;
			this.btnDaXuLy.UseVisualStyleBackColor = false;
			this.btnDaXuLy.Variant = ButtonVariant.Primary;
			this.btnDaXuLy.Click += new EventHandler(this.btnDaXuLy_Click);
			// 
			// btnBoXuLy
			// 
			this.btnBoXuLy.BackColor = Color.White;
			this.btnBoXuLy.BorderRadius = 5;
			this.btnBoXuLy.BorderSize = 1;
			this.btnBoXuLy.FlatStyle = FlatStyle.Flat;
			this.btnBoXuLy.IconChar = IconChar.RotateLeft;
			this.btnBoXuLy.IconFont = IconFont.Auto;
			this.btnBoXuLy.IconSize = 16;
			this.btnBoXuLy.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnBoXuLy.Margin = new Padding(0, 0, 6, 0);
			this.btnBoXuLy.Name = "btnBoXuLy";
			this.btnBoXuLy.Size = new Size(145, 32);
			this.btnBoXuLy.TabIndex = 1;
			this.btnBoXuLy.Text = "Bỏ đánh dấu";
			this.btnBoXuLy.TextAlign = ContentAlignment.MiddleRight;
			this.btnBoXuLy.UseVisualStyleBackColor = false;
			this.btnBoXuLy.Variant = ButtonVariant.Outline;
			this.btnBoXuLy.Click += new EventHandler(this.btnBoXuLy_Click);
			// 
			// chkChuaXuLy
			// 
			this.chkChuaXuLy.aaLabel = "Chỉ hiện chưa xử lý";
			this.chkChuaXuLy.BackColor = Color.White;
			this.chkChuaXuLy.Font = new Font("Segoe UI", 9.75F);
			this.chkChuaXuLy.Label = "Chỉ hiện chưa xử lý";
			this.chkChuaXuLy.Margin = new Padding(12, 0, 0, 0);
			this.chkChuaXuLy.Name = "chkChuaXuLy";
			this.chkChuaXuLy.Size = new Size(170, 32);
			this.chkChuaXuLy.TabIndex = 2;
			this.chkChuaXuLy.Text = "Chỉ hiện chưa xử lý";
			this.chkChuaXuLy.UseCustomBackColor = false;
			this.chkChuaXuLy.UseCustomForeColor = false;
			this.chkChuaXuLy.UseSelectable = false;
			this.chkChuaXuLy.UseStyleColors = false;
			// 
			// tabStrip
			// 
			this.tabStrip.Name = "tabStrip";
			this.tabStrip.Size = new Size(1256, 40);
			this.tabStrip.TabIndex = 1;
			this.tabStrip.Dock = DockStyle.Top;
			// 
			// pnlStatus
			// 
			this.pnlStatus.Controls.Add(this.lblStatus);
			this.pnlStatus.Name = "pnlStatus";
			this.pnlStatus.Size = new Size(1256, 28);
			this.pnlStatus.TabIndex = 3;
			this.pnlStatus.Dock = DockStyle.Bottom;
			// 
			// lblStatus
			// 
			this.lblStatus.Font = new Font("Segoe UI", 9F);
			this.lblStatus.ForeColor = Color.FromArgb(97, 110, 124);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.TabIndex = 0;
			this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;
			this.lblStatus.Dock = DockStyle.Fill;
			// 
			// pnlToolbar
			// 
			this.pnlToolbar.Controls.Add(this.flpFilter);
			this.pnlToolbar.Controls.Add(this.flpRight);
			this.pnlToolbar.Name = "pnlToolbar";
			this.pnlToolbar.Size = new Size(1256, 46);
			this.pnlToolbar.TabIndex = 0;
			this.pnlToolbar.Dock = DockStyle.Top;
			// 
			// flpFilter
			// 
			this.flpFilter.Controls.Add(this.dtRange);
			this.flpFilter.Controls.Add(this.cboLoaiCT);
			this.flpFilter.Controls.Add(this.txtSearch);
			this.flpFilter.Controls.Add(this.btnRefresh);
			this.flpFilter.Name = "flpFilter";
			this.flpFilter.Padding = new Padding(0, 4, 0, 0);
			this.flpFilter.TabIndex = 0;
			this.flpFilter.WrapContents = false;
			this.flpFilter.Dock = DockStyle.Fill;
			// 
			// dtRange
			// 
			this.dtRange.BackColor = Color.White;
			this.dtRange.Label = "Ngày";
			this.dtRange.Margin = new Padding(0, 0, 10, 0);
			this.dtRange.Name = "dtRange";
			this.dtRange.Size = new Size(360, 32);
			this.dtRange.TabIndex = 0;
			// 
			// cboLoaiCT
			// 
			this.cboLoaiCT.aaLabelWidth = 90;
			this.cboLoaiCT.BackColor = Color.White;
			this.cboLoaiCT.Label = "Loại phiếu";
			this.cboLoaiCT.Margin = new Padding(0, 0, 10, 0);
			this.cboLoaiCT.Name = "cboLoaiCT";
			this.cboLoaiCT.HideCode = false;
			this.cboLoaiCT.Size = new Size(250, 32);
			this.cboLoaiCT.TabIndex = 1;
			// 
			// txtSearch
			// 
			this.txtSearch.BackColor = Color.White;
			this.txtSearch.Margin = new Padding(0, 0, 8, 0);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.PlaceholderText = "Số phiếu, khách hàng, MST, số HĐ...";
			this.txtSearch.Size = new Size(280, 34);
			this.txtSearch.TabIndex = 2;
			// 
			// btnRefresh
			// 
			this.btnRefresh.BackColor = Color.White;
			this.btnRefresh.BorderRadius = 5;
			this.btnRefresh.BorderSize = 1;
			this.btnRefresh.FlatStyle = FlatStyle.Flat;
			this.btnRefresh.IconChar = IconChar.ArrowRotateRight;
			this.btnRefresh.IconFont = IconFont.Auto;
			this.btnRefresh.IconSize = 16;
			this.btnRefresh.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnRefresh.Margin = new Padding(0);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new Size(130, 34);
			this.btnRefresh.TabIndex = 3;
			this.btnRefresh.Text = "Lấy dữ liệu";
			this.btnRefresh.TextAlign = ContentAlignment.MiddleRight;
			this.btnRefresh.UseVisualStyleBackColor = false;
			this.btnRefresh.Variant = ButtonVariant.Primary;
			this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
			// 
			// flpRight
			// 
			this.flpRight.AutoSize = true;
			this.flpRight.Controls.Add(this.btnConfig);
			this.flpRight.FlowDirection = FlowDirection.RightToLeft;
			this.flpRight.Name = "flpRight";
			this.flpRight.Padding = new Padding(0, 4, 0, 0);
			this.flpRight.TabIndex = 1;
			this.flpRight.WrapContents = false;
			this.flpRight.Dock = DockStyle.Right;
			// 
			// btnConfig
			// 
			this.btnConfig.BackColor = Color.White;
			this.btnConfig.BorderRadius = 5;
			this.btnConfig.BorderSize = 1;
			this.btnConfig.FlatStyle = FlatStyle.Flat;
			this.btnConfig.IconChar = IconChar.Gear;
			this.btnConfig.IconFont = IconFont.Auto;
			this.btnConfig.IconSize = 16;
			this.btnConfig.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnConfig.Margin = new Padding(0, 0, 4, 0);
			this.btnConfig.Name = "btnConfig";
			this.btnConfig.Size = new Size(160, 34);
			this.btnConfig.TabIndex = 0;
			this.btnConfig.Text = "Cấu hình HĐĐT";
			this.btnConfig.TextAlign = ContentAlignment.MiddleRight;
			this.btnConfig.UseVisualStyleBackColor = false;
			this.btnConfig.Variant = ButtonVariant.Outline;
			this.btnConfig.Click += new EventHandler(this.btnConfig_Click);
			// 
			// flpChoXuatActions
			// 
			this.flpChoXuatActions.Controls.Add(this.btnPreview);
			this.flpChoXuatActions.Controls.Add(this.btnBatch);
			this.flpChoXuatActions.Name = "flpChoXuatActions";
			this.flpChoXuatActions.Padding = new Padding(0, 0, 0, 6);
			this.flpChoXuatActions.Size = new Size(1240, 40);
			this.flpChoXuatActions.TabIndex = 1;
			this.flpChoXuatActions.WrapContents = false;
			this.flpChoXuatActions.Dock = DockStyle.Top;
			// 
			// flpDaXuatActions
			// 
			this.flpDaXuatActions.Controls.Add(this.btnSync);
			this.flpDaXuatActions.Controls.Add(this.btnViewPdf);
			this.flpDaXuatActions.Controls.Add(this.btnPrint);
			this.flpDaXuatActions.Controls.Add(this.btnXml);
			this.flpDaXuatActions.Controls.Add(this.btnCopy);
			this.flpDaXuatActions.Controls.Add(this.btnEmail);
			this.flpDaXuatActions.Controls.Add(this.btnDeleteDraft);
			this.flpDaXuatActions.Controls.Add(this.btnUnlock);
			this.flpDaXuatActions.Controls.Add(this.btnImportPortal);
			this.flpDaXuatActions.Controls.Add(this.btnAttach);
			this.flpDaXuatActions.Controls.Add(this.btnLog);
			this.flpDaXuatActions.Name = "flpDaXuatActions";
			this.flpDaXuatActions.Padding = new Padding(0, 0, 0, 6);
			this.flpDaXuatActions.Size = new Size(1240, 40);
			this.flpDaXuatActions.TabIndex = 1;
			this.flpDaXuatActions.WrapContents = false;
			this.flpDaXuatActions.Dock = DockStyle.Top;
			// 
			// btnPreview
			// 
			this.btnPreview.BackColor = Color.White;
			this.btnPreview.BorderRadius = 5;
			this.btnPreview.BorderSize = 1;
			this.btnPreview.FlatStyle = FlatStyle.Flat;
			this.btnPreview.IconChar = IconChar.FileInvoiceDollar;
			this.btnPreview.IconFont = IconFont.Auto;
			this.btnPreview.IconSize = 16;
			this.btnPreview.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnPreview.Margin = new Padding(0, 0, 6, 0);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new Size(190, 32);
			this.btnPreview.TabIndex = 0;
			this.btnPreview.Text = "Xem trước & xuất";
			this.btnPreview.TextAlign = ContentAlignment.MiddleRight;
			this.btnPreview.UseVisualStyleBackColor = false;
			this.btnPreview.Variant = ButtonVariant.Primary;
			this.btnPreview.Click += new EventHandler(this.btnPreview_Click);
			// 
			// btnBatch
			// 
			this.btnBatch.BackColor = Color.White;
			this.btnBatch.BorderRadius = 5;
			this.btnBatch.BorderSize = 1;
			this.btnBatch.FlatStyle = FlatStyle.Flat;
			this.btnBatch.IconChar = IconChar.ListCheck;
			this.btnBatch.IconFont = IconFont.Auto;
			this.btnBatch.IconSize = 16;
			this.btnBatch.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnBatch.Margin = new Padding(0, 0, 6, 0);
			this.btnBatch.Name = "btnBatch";
			this.btnBatch.Size = new Size(200, 32);
			this.btnBatch.TabIndex = 1;
			this.btnBatch.Text = "Xuất hàng loạt";
			this.btnBatch.TextAlign = ContentAlignment.MiddleRight;
			this.btnBatch.UseVisualStyleBackColor = false;
			this.btnBatch.Variant = ButtonVariant.Secondary;
			this.btnBatch.Click += new EventHandler(this.btnBatch_Click);
			// 
			// btnSync
			// 
			this.btnSync.BackColor = Color.White;
			this.btnSync.BorderRadius = 5;
			this.btnSync.BorderSize = 1;
			this.btnSync.FlatStyle = FlatStyle.Flat;
			this.btnSync.IconChar = IconChar.ArrowsRotate;
			this.btnSync.IconFont = IconFont.Auto;
			this.btnSync.IconSize = 16;
			this.btnSync.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnSync.Margin = new Padding(0, 0, 6, 0);
			this.btnSync.Name = "btnSync";
			this.btnSync.Size = new Size(200, 32);
			this.btnSync.TabIndex = 2;
			this.btnSync.Text = "Đồng bộ trạng thái";
			this.btnSync.TextAlign = ContentAlignment.MiddleRight;
			this.btnSync.UseVisualStyleBackColor = false;
			this.btnSync.Variant = ButtonVariant.Primary;
			this.btnSync.Click += new EventHandler(this.btnSync_Click);
			// 
			// btnViewPdf
			// 
			this.btnViewPdf.BackColor = Color.White;
			this.btnViewPdf.BorderRadius = 5;
			this.btnViewPdf.BorderSize = 1;
			this.btnViewPdf.FlatStyle = FlatStyle.Flat;
			this.btnViewPdf.IconChar = IconChar.FilePdf;
			this.btnViewPdf.IconFont = IconFont.Auto;
			this.btnViewPdf.IconSize = 16;
			this.btnViewPdf.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnViewPdf.Margin = new Padding(0, 0, 6, 0);
			this.btnViewPdf.Name = "btnViewPdf";
			this.btnViewPdf.Size = new Size(120, 32);
			this.btnViewPdf.TabIndex = 3;
			this.btnViewPdf.Text = "Xem PDF";
			this.btnViewPdf.TextAlign = ContentAlignment.MiddleRight;
			this.btnViewPdf.UseVisualStyleBackColor = false;
			this.btnViewPdf.Variant = ButtonVariant.Secondary;
			this.btnViewPdf.Click += new EventHandler(this.btnViewPdf_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.BackColor = Color.White;
			this.btnPrint.BorderRadius = 5;
			this.btnPrint.BorderSize = 1;
			this.btnPrint.FlatStyle = FlatStyle.Flat;
			this.btnPrint.IconChar = IconChar.Print;
			this.btnPrint.IconFont = IconFont.Auto;
			this.btnPrint.IconSize = 16;
			this.btnPrint.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnPrint.Margin = new Padding(0, 0, 6, 0);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new Size(70, 32);
			this.btnPrint.TabIndex = 4;
			this.btnPrint.Text = "In";
			this.btnPrint.TextAlign = ContentAlignment.MiddleRight;
			this.btnPrint.UseVisualStyleBackColor = false;
			this.btnPrint.Variant = ButtonVariant.Secondary;
			this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
			// 
			// btnXml
			// 
			this.btnXml.BackColor = Color.White;
			this.btnXml.BorderRadius = 5;
			this.btnXml.BorderSize = 1;
			this.btnXml.FlatStyle = FlatStyle.Flat;
			this.btnXml.IconChar = IconChar.FileCode;
			this.btnXml.IconFont = IconFont.Auto;
			this.btnXml.IconSize = 16;
			this.btnXml.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnXml.Margin = new Padding(0, 0, 6, 0);
			this.btnXml.Name = "btnXml";
			this.btnXml.Size = new Size(120, 32);
			this.btnXml.TabIndex = 5;
			this.btnXml.Text = "Tải XML";
			this.btnXml.TextAlign = ContentAlignment.MiddleRight;
			this.btnXml.UseVisualStyleBackColor = false;
			this.btnXml.Variant = ButtonVariant.Secondary;
			this.btnXml.Click += new EventHandler(this.btnXml_Click);
			// 
			// btnCopy
			// 
			this.btnCopy.BackColor = Color.White;
			this.btnCopy.BorderRadius = 5;
			this.btnCopy.BorderSize = 1;
			this.btnCopy.FlatStyle = FlatStyle.Flat;
			this.btnCopy.IconChar = IconChar.Copy;
			this.btnCopy.IconFont = IconFont.Auto;
			this.btnCopy.IconSize = 16;
			this.btnCopy.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnCopy.Margin = new Padding(0, 0, 6, 0);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new Size(175, 32);
			this.btnCopy.TabIndex = 6;
			this.btnCopy.Text = "Copy mã tra cứu";
			this.btnCopy.TextAlign = ContentAlignment.MiddleRight;
			this.btnCopy.UseVisualStyleBackColor = false;
			this.btnCopy.Variant = ButtonVariant.Outline;
			this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
			// 
			// btnEmail
			// 
			this.btnEmail.BackColor = Color.White;
			this.btnEmail.BorderRadius = 5;
			this.btnEmail.BorderSize = 1;
			this.btnEmail.FlatStyle = FlatStyle.Flat;
			this.btnEmail.IconChar = IconChar.Envelope;
			this.btnEmail.IconFont = IconFont.Auto;
			this.btnEmail.IconSize = 16;
			this.btnEmail.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnEmail.Margin = new Padding(0, 0, 6, 0);
			this.btnEmail.Name = "btnEmail";
			this.btnEmail.Size = new Size(130, 32);
			this.btnEmail.TabIndex = 7;
			this.btnEmail.Text = "Gửi email";
			this.btnEmail.TextAlign = ContentAlignment.MiddleRight;
			this.btnEmail.UseVisualStyleBackColor = false;
			this.btnEmail.Variant = ButtonVariant.Outline;
			this.btnEmail.Click += new EventHandler(this.btnEmail_Click);
			// 
			// btnDeleteDraft
			// 
			this.btnDeleteDraft.BackColor = Color.White;
			this.btnDeleteDraft.BorderRadius = 5;
			this.btnDeleteDraft.BorderSize = 1;
			this.btnDeleteDraft.FlatStyle = FlatStyle.Flat;
			this.btnDeleteDraft.IconChar = IconChar.TrashCan;
			this.btnDeleteDraft.IconFont = IconFont.Auto;
			this.btnDeleteDraft.IconSize = 16;
			this.btnDeleteDraft.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnDeleteDraft.Margin = new Padding(0, 0, 6, 0);
			this.btnDeleteDraft.Name = "btnDeleteDraft";
			this.btnDeleteDraft.Size = new Size(125, 32);
			this.btnDeleteDraft.TabIndex = 8;
			this.btnDeleteDraft.Text = "Xóa nháp";
			this.btnDeleteDraft.TextAlign = ContentAlignment.MiddleRight;
			this.btnDeleteDraft.UseVisualStyleBackColor = false;
			this.btnDeleteDraft.Variant = ButtonVariant.Outline;
			this.btnDeleteDraft.Click += new EventHandler(this.btnDeleteDraft_Click);
			// 
			// btnUnlock
			// 
			this.btnUnlock.BackColor = Color.White;
			this.btnUnlock.BorderRadius = 5;
			this.btnUnlock.BorderSize = 1;
			this.btnUnlock.FlatStyle = FlatStyle.Flat;
			this.btnUnlock.IconChar = IconChar.LockOpen;
			this.btnUnlock.IconFont = IconFont.Auto;
			this.btnUnlock.IconSize = 16;
			this.btnUnlock.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnUnlock.Margin = new Padding(0, 0, 6, 0);
			this.btnUnlock.Name = "btnUnlock";
			this.btnUnlock.Size = new Size(160, 32);
			this.btnUnlock.TabIndex = 9;
			this.btnUnlock.Text = "Mở khóa phiếu";
			this.btnUnlock.TextAlign = ContentAlignment.MiddleRight;
			this.btnUnlock.UseVisualStyleBackColor = false;
			this.btnUnlock.Variant = ButtonVariant.Outline;
			this.btnUnlock.Click += new EventHandler(this.btnUnlock_Click);
			// 
			// btnImportPortal
			// 
			this.btnImportPortal.BackColor = Color.White;
			this.btnImportPortal.BorderRadius = 5;
			this.btnImportPortal.BorderSize = 1;
			this.btnImportPortal.FlatStyle = FlatStyle.Flat;
			this.btnImportPortal.IconChar = IconChar.CloudArrowDown;
			this.btnImportPortal.IconFont = IconFont.Auto;
			this.btnImportPortal.IconSize = 16;
			this.btnImportPortal.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnImportPortal.Margin = new Padding(0, 0, 6, 0);
			this.btnImportPortal.Name = "btnImportPortal";
			this.btnImportPortal.Size = new Size(170, 32);
			this.btnImportPortal.TabIndex = 20;
			this.btnImportPortal.Text = "Lấy từ portal";
			this.btnImportPortal.TextAlign = ContentAlignment.MiddleRight;
			this.btnImportPortal.UseVisualStyleBackColor = false;
			this.btnImportPortal.Variant = ButtonVariant.Secondary;
			this.btnImportPortal.Click += new EventHandler(this.btnImportPortal_Click);
			// 
			// btnAttach
			// 
			this.btnAttach.BackColor = Color.White;
			this.btnAttach.BorderRadius = 5;
			this.btnAttach.BorderSize = 1;
			this.btnAttach.FlatStyle = FlatStyle.Flat;
			this.btnAttach.IconChar = IconChar.Link;
			this.btnAttach.IconFont = IconFont.Auto;
			this.btnAttach.IconSize = 16;
			this.btnAttach.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnAttach.Margin = new Padding(0, 0, 6, 0);
			this.btnAttach.Name = "btnAttach";
			this.btnAttach.Size = new Size(120, 32);
			this.btnAttach.TabIndex = 21;
			this.btnAttach.Text = "Gắn phiếu";
			this.btnAttach.TextAlign = ContentAlignment.MiddleRight;
			this.btnAttach.UseVisualStyleBackColor = false;
			this.btnAttach.Variant = ButtonVariant.Outline;
			this.btnAttach.Click += new EventHandler(this.btnAttach_Click);
			// 
			// btnLog
			// 
			this.btnLog.BackColor = Color.White;
			this.btnLog.BorderRadius = 5;
			this.btnLog.BorderSize = 1;
			this.btnLog.FlatStyle = FlatStyle.Flat;
			this.btnLog.IconChar = IconChar.ListUl;
			this.btnLog.IconFont = IconFont.Auto;
			this.btnLog.IconSize = 16;
			this.btnLog.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnLog.Margin = new Padding(0, 0, 6, 0);
			this.btnLog.Name = "btnLog";
			this.btnLog.Size = new Size(140, 32);
			this.btnLog.TabIndex = 10;
			this.btnLog.Text = "Nhật ký API";
			this.btnLog.TextAlign = ContentAlignment.MiddleRight;
			this.btnLog.UseVisualStyleBackColor = false;
			this.btnLog.Variant = ButtonVariant.Outline;
			this.btnLog.Click += new EventHandler(this.btnLog_Click);
			// 
			// S04F_HoaDonDienTu
			// 
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1280, 760);
			this.Controls.Add(this.pnlBody);
			this.Name = "S04F_HoaDonDienTu";
			this.Text = "Hóa đơn điện tử";
			this.Controls.SetChildIndex(this.pnlBody, 0);
			this.pnlBody.ResumeLayout(false);
			this.tabs.ResumeLayout(false);
			this.pageChoXuat.ResumeLayout(false);
			((ISupportInitialize)this.gridChoXuat).EndInit();
			this.pageDaXuat.ResumeLayout(false);
			((ISupportInitialize)this.gridDaXuat).EndInit();
			this.pageDieuChinh.ResumeLayout(false);
			((ISupportInitialize)this.gridDieuChinh).EndInit();
			this.flpDieuChinhActions.ResumeLayout(false);
			this.pnlStatus.ResumeLayout(false);
			this.pnlToolbar.ResumeLayout(false);
			this.pnlToolbar.PerformLayout();
			this.flpFilter.ResumeLayout(false);
			this.flpRight.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
