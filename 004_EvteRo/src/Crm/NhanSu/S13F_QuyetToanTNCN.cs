/*
 * Shows and builds the personal income tax settlement for one year. Nap reads the year from
 * txtNam, then loads the year's state (-1 not built, 0 draft, 1 locked) and the per-employee rows
 * from QuyetToanRepository. HienThi then sets the buttons and fills the grid with the view chosen
 * in cboXem: the declaration, appendix 05-1 or 05-2 filtered from bangNV, or the dependants list.
 * Edits to the UyQuyen column are only stored in uyQuyenSua. Saving or rebuilding passes those
 * flags to QuyetToanRepository.Lap inside a transaction and then reloads. Locking is refused while
 * flags are pending, and changing the year discards them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NLog;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using WelteRex;
using FontAwesome.Sharp;
using static PrineVo.Views;

namespace EvteRo.Crm.NhanSu
{
  /// <summary>
  /// Quyết toán thuế TNCN năm: xem Tờ khai 05/QTT-TNCN và Bảng xác định nghĩa
  /// vụ thuế - NPT theo từng cá nhân. Năm chưa lập cho phép lập từ các đợt chi
  /// đã ghi nhận trong năm. Cột Ủy quyền ở 05-1 sửa được trên lưới (AfterEdit:
  /// cờ ủy quyền giữ khi lập lại, quyết toán thay dùng khi chốt).
  /// </summary>
  [MenuForm("S13F_QuyetToanTNCN", "S13F_QuyetToanTNCN")]
  public class S13F_QuyetToanTNCN : SydaraForm, IFormAddTap
  {
    private static readonly Logger log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Money columns handed to WithSubTotalCols for the total row; the whole list is passed even on
    /// 05-2, where HienPhuLuc hides several of them.
    /// </summary>
    static readonly string[] CotTien = { "TongThuNhap","ThuNhapChiuThue","BaoHiem","GiamTruBanThan","GiamTruNPT","GiamTru",
                                         "ThuNhapTinhThue","ThueDaKhauTru","ThuePhaiKhauTru","ThueConPhaiNop","ThueNopThua" };

    /// <summary>
    /// Year whose data is loaded. Only DocNam sets it, and Nap restores it if loading fails. It
    /// starts at 0, so the first DocNam call always counts as a year change.
    /// </summary>
    int nam;
    /// <summary>
    /// Holds null while the year is not built, which CapNhatThongKe and HienThi both check before
    /// touching it.
    /// </summary>
    DataTable bangNV;                // dữ liệu quyết toán hiện tại (dòng = NV × phụ lục)
    int trangThai = -1;              // trạng thái: -1 chưa lập, 0 nháp, 1 chốt
    /// <summary>
    /// Set while Load seeds the controls, so the cboXem.ValueChanged handler does not redraw before
    /// Nap has loaded any data.
    /// </summary>
    bool dangNap;

    // Ủy quyền đã sửa trên lưới, giữ qua các lần load (MaNV → cờ).
    readonly Dictionary<string, bool> uyQuyenSua = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

    private IContainer components = null;
    private Panel pnlNen;
    private Panel pnlLoc;
    private CustomFlowLayoutPanel flpLoc;
    private SydaraNumber txtNam;
    private NormalButton btnLap;
    private SydaraComboBox cboXem;
    private Label lblTrangThai;
    private Panel pnlNut;
    private CustomFlowLayoutPanel flpNut;
    private NormalButton btnChot;
    private NormalButton btnExcel;
    private NormalButton btnNPT;
    private Label lblThongKe;
    private FlatGrid gQT;
    private Label lblChuThich;
	
    public S13F_QuyetToanTNCN()
    {
      InitializeComponent();

      cboXem.LookupKey = typeof(Lookup.Handlers.LookupNsXemQuyetToan);

      Load += (s, e) =>
      {
        if (this.DesignMode)
          return;
        dangNap = true;
        txtNam.NumValue = DateTime.Today.Year - 1;   // quyết toán năm trước
        cboXem.SetValue("P1");
        dangNap = false;
        Nap();
      };

      cboXem.ValueChanged += (s, e) => { if (!dangNap) HienThi(); };

      gQT.AfterEdit += GQT_AfterEdit;

      FormClosing += (s, e) =>
      {
        // Only a close started by the user asks for confirmation; any other close reason drops
        // pending flags without asking.
        if (uyQuyenSua.Count > 0 && e.CloseReason == CloseReason.UserClosing
            && Msg.Question("Thay đổi ủy quyền chưa lưu. Đóng và bỏ thay đổi?") != DialogResult.Yes)
          e.Cancel = true;
      };
    }

    /// <summary>
    /// An empty selection falls back to "P1", which HienThi shows as appendix 05-1.
    /// </summary>
    string Xem => string.IsNullOrEmpty(cboXem.SelectedValue) ? "P1" : cboXem.SelectedValue;

    bool DocNam()
    {
      // The cast drops any fraction. The accepted range 2000–2100 is inclusive, so for example
      // 1999 warns and returns false, leaving nam and the pending flags untouched.
      int n = (int)txtNam.NumValue;
      if (n < 2000 || n > 2100) { Msg.Warning("Năm không hợp lệ."); return false; }
      // Flags are cleared only when the year really differs, so re-reading the same year keeps
      // unsaved edits.
      if (n != nam)
        uyQuyenSua.Clear();             // đổi năm: bỏ ủy quyền sửa dở
      nam = n;
      return true;
    }

    /// <summary>Nạp trạng thái + dữ liệu của năm rồi hiển thị.</summary>
    void Nap()
    {
      // The previous year and state are kept so that a failed load restores them; uyQuyenSua is
      // not part of this restore.
      int namCu = nam, trangThaiCu = trangThai;
      if (!DocNam()) return;
      try
      {
        trangThai = QuyetToanRepository.TrangThai(null, nam);
        // Rows are loaded only when a settlement exists for the year.
        bangNV = trangThai < 0 ? null : QuyetToanRepository.LoadNhanVien(null, nam);
        HienThi();
      }
      catch (Exception ex)
      {
        log.Error("Load quyet toan {0}: {1}", nam, ex.Message);
        nam = namCu; trangThai = trangThaiCu;
        Msg.Error("Không nạp được quyết toán: " + ex.Message, ex);
      }
    }

    void HienThi()
    {
      bool chot = trangThai == 1;
      // Trạng thái + nút theo trạng thái.
      lblTrangThai.Text = trangThai < 0 ? "Chưa lập" : (chot ? "Đã chốt" : "Nháp");
      lblTrangThai.BackColor = trangThai < 0 ? Color.FromArgb(241, 245, 249)
                             : chot ? Color.FromArgb(220, 252, 231) : Color.FromArgb(254, 243, 199);
      lblTrangThai.ForeColor = trangThai < 0 ? Color.FromArgb(71, 85, 105)
                             : chot ? Color.FromArgb(22, 101, 52) : Color.FromArgb(146, 64, 14);
      btnChot.Text = chot ? "Mở chốt" : "Chốt quyết toán";
      btnChot.Enabled = trangThai >= 0;
      btnExcel.Enabled = trangThai >= 0;
      // A locked year cannot be rebuilt from here; it must be unlocked first through btnChot.
      btnLap.Enabled = !chot;
      btnF4Enabled = trangThai == 0;      // Lưu = lập lại (lưu ủy quyền + tính lại)
      this.Text = "Quyết toán thuế TNCN năm " + nam;

      // Redraw stays off while the grid is rebuilt and is turned back on in finally, which also
      // covers the early return for an unbuilt year.
      gQT.Redraw = false;
      try
      {
        // Editing starts off for every view; only HienPhuLuc turns it back on, and only for 05-1
        // in draft.
        gQT.AllowEditing = false;

        if (trangThai < 0)
        {
          gQT.DataSource = null;
          lblThongKe.Text = "Năm " + nam + " chưa lập quyết toán. Bấm Lập quyết toán (lấy các đợt chi đã ghi nhận trong năm).";
          return;
        }

        // "TK" shows the declaration, "P3" the dependants, "P2" appendix 05-2; any other value,
        // including "P1", shows 05-1.
        switch (Xem)
        {
          case "TK":
            HienToKhai();
            break;
          case "P3":
            HienNPT();
            break;
          default:
            HienPhuLuc(Xem == "P2" ? "05-2" : "05-1");
            break;
        }

        // The summary is built from all of bangNV, whichever view is on screen.
        CapNhatThongKe();
      }
      catch (Exception ex) { LogError(ex); Msg.Error(ex.Message, ex); }
      finally { gQT.Redraw = true; }
    }

    /// <summary>Tờ khai 05/QTT-TNCN: mỗi chỉ tiêu là một dòng (STT, chỉ tiêu, đơn vị, giá trị).</summary>
    void HienToKhai()
    {
      var dt = new DataTable();
      dt.Columns.Add("So", typeof(string));
      dt.Columns.Add("Ten", typeof(string));
      dt.Columns.Add("DonVi", typeof(string));
      dt.Columns.Add("GiaTri", typeof(double));
      foreach (var ct in QuyetToanRepository.ChiTieu(null, nam))
        dt.Rows.Add(ct.So, ct.Ten, ct.DonVi, string.IsNullOrEmpty(ct.DonVi) ? DBNull.Value : (object)ct.GiaTri);

      gQT.DataSource = dt;
      gQT.SetFormatGrid("");
      gQT.Column("So").Caption("STT").Width(50).Move(0);
      gQT.Column("Ten").Caption("Chỉ tiêu").Width(620).Move(1);
      gQT.Column("DonVi").Caption("ĐVT").Width(86).Move(2);
      gQT.Column("GiaTri").Caption("Giá trị").Width(160).Format("#,##0").Move(3);
    }

    /// <summary>
    /// Bảng xác định nghĩa vụ thuế - NPT: filter phụ lục trên DataView. 05-1 có
    /// đủ cột; 05-2 ẩn cột dành cho cá nhân thuộc diện 05-1.
    /// </summary>
    void HienPhuLuc(string phuLuc)
    {
      // The filter is set on the table's shared DefaultView. CapNhatThongKe reads bangNV.Rows
      // directly, so its counts still cover both appendices.
      bangNV.DefaultView.RowFilter = "PhuLuc = '" + phuLuc + "'";
      gQT.DataSource = bangNV.DefaultView;
      gQT.SetFormatGrid("");

      var cotAn = new[] { "PhuLuc", "GhiChu", "SoThangBanThan", "GiamTruBanThan", "GiamTruNPT" };
      foreach (var c in cotAn) gQT.Column(c).Visible(false);

      // (name, caption, width, format) theo thứ tự hiển thị của phụ lục.
      bool coUyQuyen = phuLuc == "05-1";
      var cols = new List<object[]>
      {
        new object[] { "MaNV", "Mã NV", 90, null },
        new object[] { "TenNV", "Họ tên", 170, null },
        new object[] { "MaSoThueCN", "MST", 110, null },
        new object[] { "SoCCCD", "CCCD", 110, null },
        new object[] { "UyQuyen", "Ủy quyền", 72, null },
        new object[] { "CuTru", "Cư trú", 62, null },
        new object[] { "SoLanChi", "Lần chi", 62, "#,##0" },
        new object[] { "SoThangCoTN", "Tháng có TN", 80, "#,##0" },
        new object[] { "TongThuNhap", "Tổng TN", 125, "#,##0" },
        new object[] { "ThuNhapChiuThue", "TNCT", 125, "#,##0" },
        new object[] { "BaoHiem", "Bảo hiểm", 110, "#,##0" },
        new object[] { "SoNguoiPhuThuoc", "NPT", 50, "#,##0" },
        new object[] { "SoThangNPT", "Tháng NPT", 76, "#,##0" },
        new object[] { "GiamTru", "Giảm trừ", 120, "#,##0" },
        new object[] { "ThuNhapTinhThue", "TNTT năm", 125, "#,##0" },
        new object[] { "ThueDaKhauTru", "Thuế đã KT", 115, "#,##0" },
        new object[] { "ThuePhaiKhauTru", "Thuế phải KT", 115, "#,##0" },
        new object[] { "ThueConPhaiNop", "Còn phải nộp", 115, "#,##0" },
        new object[] { "ThueNopThua", "Nộp thừa", 110, "#,##0" },
        new object[] { "TenBoPhan", "Bộ phận", 110, null },
      };
      // i gives each listed column its display position in list order.
      int i = 0;
      foreach (var c in cols)
      {
        string name = (string)c[0];
        var fc = gQT.Column(name).Caption((string)c[1]).Width((int)c[2]).Move(i++);
        // AllowEdit is set on every column, so switching from 05-1 to 05-2 or to a locked year
        // turns the UyQuyen column back to read-only.
        if (c[3] != null)
          fc.Format((string)c[3]);
        // Chỉ cột ủy quyền sửa được, và chỉ ở 05-1 + nháp.
        fc.AllowEdit(name == "UyQuyen" && coUyQuyen && trangThai == 0);
      }
      // 05-2 không có ủy quyền/BH/cột giảm trừ 05-1: ẩn để bảng gọn.
      if (!coUyQuyen)
        foreach (var c in new[] { "UyQuyen", "SoNguoiPhuThuoc", "SoThangNPT", "GiamTru", "ThuNhapTinhThue",
                                  "ThuePhaiKhauTru", "ThueConPhaiNop", "ThueNopThua", "BaoHiem" })
          gQT.Column(c).Visible(false);

      // Grid-level editing follows the same rule as the column: 05-1 in draft only.
      gQT.AllowEditing = coUyQuyen && trangThai == 0;
      gQT.WithSubTotalCols(CotTien);     // tự dò cột có trong lưới; hàng tổng
      gQT.FixedCols = 2;                 // mã + họ tên đứng yên khi cuộn ngang
      gQT.ApplyFixedCols();
    }

    /// <summary>Phụ lục 05-3: mỗi NPT một dòng.</summary>
    void HienNPT()
    {
      // Dependants are fetched again on each display rather than taken from bangNV.
      var dt = QuyetToanRepository.LoadNguoiPhuThuoc(null, nam);
      gQT.DataSource = dt;
      gQT.SetFormatGrid("");
      var cols = new object[][]
      {
        new object[] { "MaNV", "Mã NV", 90, null },
        new object[] { "TenNV", "Người nộp thuế", 170, null },
        new object[] { "MaSoThueCN", "MST NNT", 110, null },
        new object[] { "HoTen", "Người phụ thuộc", 180, null },
        new object[] { "NgaySinh", "Ngày sinh", 100, "dd/MM/yyyy" },
        new object[] { "MaSoThue", "MST NPT", 110, null },
        new object[] { "SoCCCD", "CCCD", 110, null },
        new object[] { "QuocTich", "Quốc tịch", 90, null },
        new object[] { "QuanHe", "Quan hệ", 110, null },
        new object[] { "TuThang", "Từ tháng", 85, "MM/yyyy" },
        new object[] { "DenThang", "Đến tháng", 85, "MM/yyyy" },
      };
      int i = 0;
      foreach (var c in cols)
      {
        var fc = gQT.Column((string)c[0]).Caption((string)c[1]).Width((int)c[2]).Move(i++);
        if (c[3] != null) fc.Format((string)c[3]);
      }
    }

    void CapNhatThongKe()
    {
      // For an unbuilt year, the label keeps the message that HienThi has just set.
      if (bangNV == null) return;
      var rows = bangNV.Rows.Cast<DataRow>().ToList();
      // The grid writes edits into the bound rows, so unsaved flags already count here. The tax
      // columns, however, still hold the figures from the last build.
      var uqs = rows.Where(r => r.GetBool("UyQuyen")).ToList();
      lblThongKe.Text = string.Format("{0} cá nhân (05-1: {1}, 05-2: {2}) · Thuế đã khấu trừ {3} · Ủy quyền {4} người: phải nộp {5}, còn phải nộp {6}, nộp thừa {7}{8}",
                                      rows.Count,
                                      rows.Count(r => r.GetString("PhuLuc") == "05-1"),
                                      rows.Count(r => r.GetString("PhuLuc") == "05-2"),
                                      Tien(rows.Sum(r => r.GetDouble("ThueDaKhauTru"))),
                                      uqs.Count,
                                      Tien(uqs.Sum(r => r.GetDouble("ThuePhaiKhauTru"))),
                                      Tien(uqs.Sum(r => r.GetDouble("ThueConPhaiNop"))),
                                      Tien(uqs.Sum(r => r.GetDouble("ThueNopThua"))),
                                      uyQuyenSua.Count > 0 ? " · (ủy quyền chưa lưu)" : "");
    }

    /// <summary>
    /// Rounds to whole units and groups thousands using the current culture; for example, 1234567.6
    /// gives "1,234,568" under en-US.
    /// </summary>
    static string Tien(double v) => v.ToString("#,##0");

    /// <summary>Sửa cờ ủy quyền: chỉ ghi nhớ vào danh sách; lập lại khi Lưu/Lập.</summary>
    void GQT_AfterEdit(object sender, FlatEditEventArgs e)
    {
      // Only the authorisation column is tracked; other edits are ignored.
      if (e.ColName != "UyQuyen") return;
      var row = gQT.GetDataRow(e.Row);
      if (row == null) return;
      // Keyed by employee code without regard to case, and the last edit wins. Toggling a flag
      // back still leaves an entry, so the count is of edited employees, not of net changes.
      uyQuyenSua[row.GetString("MaNV")] = row.GetBool("UyQuyen");
      CapNhatThongKe();
    }

    /// <summary>Lập (hoặc lập lại) quyết toán từ các đợt chi trong năm; giữ cờ ủy quyền.</summary>
    bool LapLai(bool baoXong)
    {
      // If the year box was changed, DocNam clears the pending flags here and the new year is
      // built without them.
      if (!DocNam()) return false;
      Cursor = Cursors.WaitCursor;
      try
      {
        int n = 0;
        // The transaction gets a copy of the flags. The field is cleared only after ExecTran
        // returns without throwing, so a failed build keeps the edits.
        var sua = new Dictionary<string, bool>(uyQuyenSua, StringComparer.OrdinalIgnoreCase);
        Db.ExecTran(db => { n = QuyetToanRepository.Lap(db, nam, sua, CurrentUser.User); });
        uyQuyenSua.Clear();
        // Nap handles its own errors, so a reload failure shows its own message while LapLai still
        // returns true.
        Nap();
        if (baoXong)
          Msg.Info("Đã lập quyết toán năm " + nam + " cho " + n + " cá nhân.");
        return true;
      }
      catch (InvalidOperationException ex) { Msg.Warning(ex.Message); }
      catch (Exception ex) { LogError(ex); Msg.Error(ex.Message, ex); }
      finally { Cursor = Cursors.Default; }
      return false;
    }

    private void btnLap_Click(object sender, EventArgs e)
    {
      if (!DocNam()) return;
      // Confirmation is asked only when a settlement already exists; the first build runs at once.
      if (trangThai >= 0 && Msg.Question("Lập lại quyết toán năm " + nam + " từ các đợt chi đã ghi nhận? Cờ ủy quyền đã đánh dấu được giữ.") != DialogResult.Yes)
        return;
      LapLai(true);
    }

    /// <summary>Lưu = lập lại quyết toán từ đợt chi (giữ ủy quyền).</summary>
    public override void OnSaveData()
    {
      // Commits any cell still being edited, so that GQT_AfterEdit records it before the count
      // check.
      gQT.FinishEditing(true);
      if (uyQuyenSua.Count == 0) { Msg.SaveOk("Không có thay đổi."); return; }
      // Needed because LapLai calls DocNam, which would clear the flags if the year box now holds
      // another year.
      if ((int)txtNam.NumValue != nam) { Msg.Warning("Ủy quyền chưa lưu thuộc năm " + nam + ". Nhập lại năm " + nam + " để lưu."); return; }
      if (LapLai(false))
        Msg.SaveOk("Đã lưu ủy quyền và tính lại quyết toán.");
    }

    private void btnChot_Click(object sender, EventArgs e)
    {
      // Toggles the lock: a locked year is unlocked, while a draft or an unbuilt year is asked to
      // lock.
      bool chot = trangThai != 1;
      // Only locking is blocked by pending flags; unlocking goes ahead with them still held.
      if (chot && uyQuyenSua.Count > 0) { Msg.Warning("Lưu thay đổi ủy quyền trước khi chốt."); return; }
      string h = chot
        ? "Chốt quyết toán năm " + nam + "? Hệ thống lập lại lần cuối và khóa các đợt chi có ngày chi trong năm."
        : "Mở chốt quyết toán năm " + nam + "?";
      if (Msg.Question(h) != DialogResult.Yes) return;
      try
      {
        // The lock change runs in a transaction, then Nap reloads the state so the buttons follow
        // it.
        Db.ExecTran(db => QuyetToanRepository.DatChot(db, nam, chot, CurrentUser.User));
        Nap();
      }
      catch (InvalidOperationException ex) { Msg.Warning(ex.Message); }
      catch (Exception ex) { LogError(ex); Msg.Error(ex.Message, ex); }
    }

    private void btnExcel_Click(object sender, EventArgs e)
    {
      using (var save = new SaveFileDialog())
      {
        save.Filter = "Excel Files (*.xlsx)|*.xlsx";
        save.FileName = "QuyetToanTNCN_" + nam + ".xlsx";
        if (save.ShowDialog(this) != DialogResult.OK) return;
        try
        {
          // Only the year and the path are passed, so the current view and any unsaved flags have
          // no part in the export.
          QuyetToanExcel.Xuat(nam, save.FileName);
          if (Msg.Question("Đã xuất " + save.FileName + ". Mở file?") == DialogResult.Yes)
            Process.Start(save.FileName);
        }
        catch (Exception ex) { LogError(ex); Msg.Error("Không xuất được Excel: " + ex.Message, ex); }
      }
    }

    /// <summary>Mở danh mục người phụ thuộc.</summary>
    private void btnNPT_Click(object sender, EventArgs e)
    {
      MainUI.Show(new S13F_NguoiPhuThuoc(), true);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The SetChildIndex calls put pnlNen behind the other controls, which overlap
    /// it from y = 48 downward.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      pnlNen = new Panel();
      pnlLoc = new Panel();
      flpLoc = new CustomFlowLayoutPanel();
      txtNam = new SydaraNumber();
      btnLap = new NormalButton();
      cboXem = new SydaraComboBox();
      lblTrangThai = new Label();
      pnlNut = new Panel();
      flpNut = new CustomFlowLayoutPanel();
      btnChot = new NormalButton();
      btnExcel = new NormalButton();
      btnNPT = new NormalButton();
      lblThongKe = new Label();
      gQT = new FlatGrid();
      lblChuThich = new Label();
      pnlLoc.SuspendLayout();
      flpLoc.SuspendLayout();
      pnlNut.SuspendLayout();
      flpNut.SuspendLayout();
      SuspendLayout();
      //
      // pnlNen
      //
      pnlNen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      pnlNen.BackColor = Color.FromArgb(245, 248, 253);
      pnlNen.Location = new Point(0, 48);
      pnlNen.Name = "pnlNen";
      pnlNen.Size = new Size(1300, 652);
      pnlNen.TabIndex = 0;
      //
      // pnlLoc
      //
      pnlLoc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      pnlLoc.BackColor = Color.White;
      pnlLoc.Controls.Add(flpLoc);
      pnlLoc.Location = new Point(0, 48);
      pnlLoc.Name = "pnlLoc";
      pnlLoc.Padding = new Padding(10, 4, 10, 0);
      pnlLoc.Size = new Size(1300, 62);
      pnlLoc.TabIndex = 10;
      //
      // flpLoc
      //
      flpLoc.BackColor = Color.White;
      flpLoc.Controls.Add(txtNam);
      flpLoc.Controls.Add(btnLap);
      flpLoc.Controls.Add(cboXem);
      flpLoc.Controls.Add(lblTrangThai);
      flpLoc.Dock = DockStyle.Fill;
      flpLoc.Location = new Point(10, 4);
      flpLoc.Name = "flpLoc";
      flpLoc.Size = new Size(1280, 58);
      flpLoc.TabIndex = 0;
      flpLoc.WrapContents = false;
      //
      // txtNam
      //
      txtNam.aaForeColor = SystemColors.WindowText;
      txtNam.aaTextAlign = HorizontalAlignment.Right;
      txtNam.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      txtNam.BackColor = Color.White;
      txtNam.CustomFormat = "0";
      txtNam.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
      txtNam.ForeColor = Color.Black;
      txtNam.FormatType = AdaTxtFormat.Number;
      txtNam.Label = "Năm";
      txtNam.LabelHorizontal = true;
      txtNam.Location = new Point(0, 3);
      txtNam.Margin = new Padding(0, 3, 8, 0);
      txtNam.Name = "txtNam";
      txtNam.Size = new Size(130, 50);
      txtNam.TabIndex = 0;
      //
      // btnLap
      //
      btnLap.BackColor = Color.White;
      btnLap.BorderRadius = 6;
      btnLap.Cursor = Cursors.Hand;
      btnLap.FlatAppearance.BorderSize = 0;
      btnLap.FlatStyle = FlatStyle.Flat;
      btnLap.Font = new Font("Segoe UI", 9.75f);
      btnLap.IconChar = IconChar.Calculator;
      btnLap.IconFont = IconFont.Auto;
      btnLap.IconSize = 15;
      btnLap.Kind = ButtonKind.Normal;
      btnLap.Location = new Point(138, 22);
      btnLap.Margin = new Padding(0, 22, 12, 0);
      btnLap.Name = "btnLap";
      btnLap.Padding = new Padding(8, 0, 10, 0);
      btnLap.Size = new Size(160, 30);
      btnLap.TabIndex = 1;
      btnLap.Text = "Lập quyết toán";
      btnLap.TextImageRelation = TextImageRelation.ImageBeforeText;
      btnLap.UseVisualStyleBackColor = false;
      btnLap.Variant = ButtonVariant.Outline;
      btnLap.Click += btnLap_Click;
      //
      // cboXem
      //
      cboXem.aaCodeWidth = 30;
      cboXem.aaLabel = "Xem";
      cboXem.aaLabelWidth = 200;
      cboXem.aaParaNameFilter = null;
      cboXem.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      cboXem.BackColor = Color.White;
      cboXem.FetchOnCascade = true;
      cboXem.Font = new Font("Segoe UI", 11.75f);
      cboXem.Label = "Xem";
      cboXem.LabelHorizontal = true;
      cboXem.Location = new Point(310, 3);
      cboXem.Margin = new Padding(0, 3, 8, 0);
      cboXem.Name = "cboXem";
      cboXem.Size = new Size(320, 50);
      cboXem.TabIndex = 2;
      //
      // lblTrangThai
      //
      lblTrangThai.AutoSize = true;
      lblTrangThai.BackColor = Color.FromArgb(241, 245, 249);
      lblTrangThai.Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold);
      lblTrangThai.ForeColor = Color.FromArgb(71, 85, 105);
      lblTrangThai.Location = new Point(644, 28);
      lblTrangThai.Margin = new Padding(6, 28, 0, 0);
      lblTrangThai.Name = "lblTrangThai";
      lblTrangThai.Padding = new Padding(6, 2, 6, 2);
      lblTrangThai.Size = new Size(70, 19);
      lblTrangThai.TabIndex = 3;
      lblTrangThai.Text = "Chưa lập";
      //
      // pnlNut
      //
      pnlNut.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      pnlNut.BackColor = Color.White;
      pnlNut.Controls.Add(flpNut);
      pnlNut.Location = new Point(0, 110);
      pnlNut.Name = "pnlNut";
      pnlNut.Padding = new Padding(10, 4, 10, 6);
      pnlNut.Size = new Size(1300, 44);
      pnlNut.TabIndex = 11;
      //
      // flpNut
      //
      flpNut.BackColor = Color.White;
      flpNut.Controls.Add(btnChot);
      flpNut.Controls.Add(btnExcel);
      flpNut.Controls.Add(btnNPT);
      flpNut.Dock = DockStyle.Fill;
      flpNut.Location = new Point(10, 4);
      flpNut.Name = "flpNut";
      flpNut.Size = new Size(1280, 34);
      flpNut.TabIndex = 0;
      flpNut.WrapContents = false;
      //
      // btnChot
      //
      btnChot.BackColor = Color.White;
      btnChot.BorderRadius = 6;
      btnChot.Cursor = Cursors.Hand;
      btnChot.FlatAppearance.BorderSize = 0;
      btnChot.FlatStyle = FlatStyle.Flat;
      btnChot.Font = new Font("Segoe UI", 9.75f);
      btnChot.IconChar = IconChar.Lock;
      btnChot.IconFont = IconFont.Auto;
      btnChot.IconSize = 15;
      btnChot.Kind = ButtonKind.Normal;
      btnChot.Location = new Point(0, 2);
      btnChot.Margin = new Padding(0, 2, 6, 0);
      btnChot.Name = "btnChot";
      btnChot.Padding = new Padding(8, 0, 10, 0);
      btnChot.Size = new Size(170, 30);
      btnChot.TabIndex = 0;
      btnChot.Text = "Chốt quyết toán";
      btnChot.TextImageRelation = TextImageRelation.ImageBeforeText;
      btnChot.UseVisualStyleBackColor = false;
      btnChot.Variant = ButtonVariant.Warning;
      btnChot.Click += btnChot_Click;
      //
      // btnExcel
      //
      btnExcel.BackColor = Color.White;
      btnExcel.BorderRadius = 6;
      btnExcel.Cursor = Cursors.Hand;
      btnExcel.FlatAppearance.BorderSize = 0;
      btnExcel.FlatStyle = FlatStyle.Flat;
      btnExcel.Font = new Font("Segoe UI", 9.75f);
      btnExcel.IconChar = IconChar.FileExcel;
      btnExcel.IconFont = IconFont.Auto;
      btnExcel.IconSize = 15;
      btnExcel.Kind = ButtonKind.Normal;
      btnExcel.Location = new Point(176, 2);
      btnExcel.Margin = new Padding(0, 2, 6, 0);
      btnExcel.Name = "btnExcel";
      btnExcel.Padding = new Padding(8, 0, 10, 0);
      btnExcel.Size = new Size(280, 30);
      btnExcel.TabIndex = 1;
      btnExcel.Text = "Xuất Excel tờ khai + phụ lục";
      btnExcel.TextImageRelation = TextImageRelation.ImageBeforeText;
      btnExcel.UseVisualStyleBackColor = false;
      btnExcel.Variant = ButtonVariant.Outline;
      btnExcel.Click += btnExcel_Click;
      //
      // btnNPT
      //
      btnNPT.BackColor = Color.White;
      btnNPT.BorderRadius = 6;
      btnNPT.Cursor = Cursors.Hand;
      btnNPT.FlatAppearance.BorderSize = 0;
      btnNPT.FlatStyle = FlatStyle.Flat;
      btnNPT.Font = new Font("Segoe UI", 9.75f);
      btnNPT.IconChar = IconChar.Users;
      btnNPT.IconFont = IconFont.Auto;
      btnNPT.IconSize = 15;
      btnNPT.Kind = ButtonKind.Normal;
      btnNPT.Location = new Point(422, 2);
      btnNPT.Margin = new Padding(0, 2, 6, 0);
      btnNPT.Name = "btnNPT";
      btnNPT.Padding = new Padding(8, 0, 10, 0);
      btnNPT.Size = new Size(170, 30);
      btnNPT.TabIndex = 2;
      btnNPT.Text = "Người phụ thuộc";
      btnNPT.TextImageRelation = TextImageRelation.ImageBeforeText;
      btnNPT.UseVisualStyleBackColor = false;
      btnNPT.Variant = ButtonVariant.Info;
      btnNPT.Click += btnNPT_Click;
      //
      // lblThongKe
      //
      lblThongKe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      lblThongKe.AutoEllipsis = true;
      lblThongKe.BackColor = Color.FromArgb(245, 248, 253);
      lblThongKe.Font = new Font("Segoe UI Semibold", 9.75f, FontStyle.Bold);
      lblThongKe.ForeColor = Color.FromArgb(30, 41, 59);
      lblThongKe.Location = new Point(10, 158);
      lblThongKe.Name = "lblThongKe";
      lblThongKe.Size = new Size(1280, 24);
      lblThongKe.TabIndex = 20;
      lblThongKe.TextAlign = ContentAlignment.MiddleLeft;
      //
      // gQT
      //
      gQT.AllowAddNew = false;
      gQT.AllowDelete = false;
      gQT.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      gQT.Location = new Point(10, 186);
      gQT.Name = "gQT";
      gQT.Size = new Size(1280, 482);
      gQT.TabIndex = 21;
      //
      // lblChuThich
      //
      lblChuThich.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      lblChuThich.AutoEllipsis = true;
      lblChuThich.BackColor = Color.FromArgb(245, 248, 253);
      lblChuThich.Font = new Font("Segoe UI", 9f);
      lblChuThich.ForeColor = Color.FromArgb(91, 101, 115);
      lblChuThich.Location = new Point(10, 672);
      lblChuThich.Name = "lblChuThich";
      lblChuThich.Size = new Size(1280, 22);
      lblChuThich.TabIndex = 22;
      lblChuThich.Text = "Thu nhập năm = các đợt chi đã ghi nhận có ngày chi trong năm. Quyết toán thay (cột Ủy quyền, phụ lục 05-1): giảm trừ bản thân 12 tháng, người phụ thuộc theo số tháng, biểu thuế năm. Sửa Ủy quyền rồi Lưu (F4).";
      lblChuThich.TextAlign = ContentAlignment.MiddleLeft;
      //
      // S13F_QuyetToanTNCN
      //
      AutoScaleMode = AutoScaleMode.None;
      BackColor = Color.FromArgb(245, 248, 253);
      ClientSize = new Size(1300, 700);
      Controls.Add(pnlLoc);
      Controls.Add(pnlNut);
      Controls.Add(lblThongKe);
      Controls.Add(gQT);
      Controls.Add(lblChuThich);
      ShowHeaderLine = false;
      Controls.Add(pnlNen);
      Name = "S13F_QuyetToanTNCN";
      Text = "Quyết toán thuế TNCN năm";
      Controls.SetChildIndex(lblChuThich, 0);
      Controls.SetChildIndex(gQT, 0);
      Controls.SetChildIndex(lblThongKe, 0);
      Controls.SetChildIndex(pnlNut, 0);
      Controls.SetChildIndex(pnlLoc, 0);
      flpNut.ResumeLayout(false);
      pnlNut.ResumeLayout(false);
      flpLoc.ResumeLayout(false);
      flpLoc.PerformLayout();
      pnlLoc.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
