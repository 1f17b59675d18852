/*
 * Registers named report screens. Each screen pairs a stored procedure with filter combos and
 * fixed hidden parameters. The code also wires the new/edit, delete, copy and custom button events
 * of those screens to form constructors and delete helpers. Load is the entry point and runs eight
 * private loaders in sequence; most loaders register their screens in pairs that share one
 * procedure and filters. Several screens read different document kinds out of one shared procedure
 * by changing only the hidden LoaiCT string. The last loader registers reference lookups under the
 * same key strings that the settlement and contract query handlers pass to FormRef.Start.
 */
namespace EvteRo.Modules {
  using System;
  using System.Data;
  using TalriRo;
  using TalriRo.DataFuncs;
  using PrineVo;
  using PrineVo.Reports;
  using static PrineVo.Views;
  using EvteRo.Pos_GiaCong;
  using EvteRo.Pos_Kho;
  using static System.Data.SqlDbType;
  using TalriRo.DataFuncs.LoadRefs;
  using static PrineVo.Db;
  using static PrineVo.MenuForms;

  /// <summary>
  /// Holds no state; all registration happens through the static calls made from Load.
  /// </summary>
  public static class BKGiaCong {

    /// <summary>
    /// Runs each loader once, with the reference lookups registered after every report screen.
    /// </summary>
    public static void Load() {
      LoadChuyenKhoChuyenMa();
      LoadLenhGiaCong();
      LoadPQT();
      LoadPXGC();
      LoadPNK();
      LoadHopDong();
      LoadBaoGia();
      LoadRefHopDong();
    }

    /// <summary>
    /// Registers one screen whose delete handler passes only ID1, unlike the other delete helpers
    /// here, which take ID1 and ID2.
    /// </summary>
    private static void LoadChuyenKhoChuyenMa() {
      // The form is built through a factory with the GCCM type and a false flag rather than
      // through a constructor.
      Action<ActionArgs> onEditGCCM = ctx => ctx.ShowForm(S01F_PhieuCKhoCMa.Build(S01F_PhieuCKhoCMaType.GCCM, ctx.ID1, false));
      Action<ActionArgs> onDelete = ctx => PosKhos.DeletePhieuCKCMa(ctx.ID1);
      // LoaiCT is taken from the enum member name, so renaming the GCCM member changes the value
      // sent to the procedure.
      Of("S01F_BKPhieuCKhoCMa_GCCM").Report(new ReportDef()
        .WithStore("S01S_GetList_PhieuCKhoCMa")
        .WithSystemParam()
        .ComboNhanVien("MaNV", "Nhân viên", "")
        .ComboKhoHang("KhoNhap", "Kho nhập", "")
        .ComboKhoHang("KhoXuat", "Kho xuất", "")
        .ComboNhomHang("NhomHang", "Nhóm hàng", "")
        .ComboMaHang("MaHang", "Mã hàng", "")
        .AddHidden("Type", Int, 0)
        .AddHidden("LoaiCT", NVarChar, S01F_PhieuCKhoCMaType.GCCM.ToString())
      ).OnNewEdit(onEditGCCM)
       .OnDelete(onDelete);
    }

    /// <summary>
    /// The copy and edit handlers differ only in the copy flag passed to the same form constructor.
    /// </summary>
    private static void LoadPXGC() {
      Action<ActionArgs> onCopy = ctx => ctx.ShowForm(new S08F_PXKTuLGC(ctx.ID1, copy: true));
      Action<ActionArgs> onEdit = ctx => ctx.ShowForm(new S08F_PXKTuLGC(ctx.ID1, copy: false));
      Action<ActionArgs> onDelete = ctx => PosGiaCongs.DeletePXK(ctx.ID1, ctx.ID2);
      // Shares S08S_GetList_NXCFLGC with the LoadPNK screens; the hidden LoaiCT value "XGC" is the
      // only filter input that tells these rows apart from the "NGC" ones.
      Of("S08F_BKPhieuXuatGC").Report(new ReportDef()
        .WithStore("S08S_GetList_NXCFLGC")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboHopDong()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 0)
        .AddHidden("LoaiCT", NVarChar, "XGC")
      ).OnNewEdit(onEdit)
       .OnDelete(onDelete)
       .Event("Copy", onCopy);
      // Same procedure, filters and handlers as the screen above, except that Type is 1 and there
      // is no Copy button.
      Of("S08F_BKCTPhieuXuatGC").Report(new ReportDef()
        .WithStore("S08S_GetList_NXCFLGC")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboHopDong()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 1)
        .AddHidden("LoaiCT", NVarChar, "XGC")
      ).OnNewEdit(onEdit)
       .OnDelete(onDelete);
    }

    /// <summary>
    /// Neither lenh gia cong screen sets a LoaiCT parameter, because their procedure is not shared
    /// with other document kinds.
    /// </summary>
    private static void LoadLenhGiaCong() {
      Action<ActionArgs> onCopy = ctx => ctx.ShowForm(new S08F_LenhGiaCong(ctx.ID1, copy: true));
      Action<ActionArgs> onEdit = ctx => ctx.ShowForm(new S08F_LenhGiaCong(ctx.ID1, copy: false));
      Action<ActionArgs> onDelete = ctx => PosGiaCongs.DeleteLenhGiaCong(ctx.ID1, ctx.ID2);
      // Besides copy, edit and delete, this screen adds three buttons that open follow-up forms
      // from the selected row or rows.
      Of("S08F_BKLenhGiaCong").Report(new ReportDef()
        .WithStore("S08S_GetList_LenhGiaCong")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 0) // Loai lay du lieu
      ).Event("Copy", onCopy)
       .Event("Tạo PNK công trình", ctx => {
         // The new form starts blank (empty id, no copy) and receives the selection only through
         // OnLoadLGC. The lambda reads ctx.g.ID1List and ID2List when the form invokes it, not
         // when the button is pressed.
         var f = new S08F_PNKCongTrinh("", false) { OnLoadLGC = form => form.FromLGC(ctx.g.ID1List, ctx.g.ID2List, ctx.ID1) };
         ctx.ShowForm(f);
       }).Event("Tạo phiếu xuất kho", ctx => {
         // Same pattern as the PNK button above, but it opens the issue form that LoadPXGC also
         // uses for editing.
         var f = new S08F_PXKTuLGC("", false) { OnLoadLGC = form => form.FromLGC(ctx.g.ID1List, ctx.g.ID2List, ctx.ID1) };
         ctx.ShowForm(f);
       }).Event("Truy vấn chứng từ", ctx => {
         // The project code comes from the grid's MaDA column. Owner is set to the list form, and
         // the form is shown directly instead of through ctx.ShowForm.
         var fRef = new S08F_ChungTuLGC(ctx.ID1, ctx.ID2, CoreCols.GetString(Cols.MaDA, ctx.g)) { Owner = ctx.FormBKe };
         fRef.Show();
       }).OnNewEdit(onEdit)
       .OnDelete(onDelete);
      // Reuses the same procedure with Type 1, and registers only the edit handler.
      Of("S08F_BKLenhGiaCongCT").Report(new ReportDef()
        .WithStore("S08S_GetList_LenhGiaCong")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 1) // Loai lay du lieu
      ).OnNewEdit(onEdit);
    }

    /// <summary>
    /// Registers four screens: two with LoaiCT "PQT" and two with "PQTL". The PQTL screens edit
    /// through the Le form, and all four share one delete helper.
    /// </summary>
    private static void LoadPQT() {
      Action<ActionArgs> onEdit = ctx => ctx.ShowForm(new S08F_PhieuQuyetToan(ctx.ID1, copy: false));
      Action<ActionArgs> onEditLe = ctx => ctx.ShowForm(new S08F_PhieuQuyetToanLe(ctx.ID1, copy: false));
      Action<ActionArgs> onDelete = ctx => PosGiaCongs.DeletePQT(ctx.ID1, ctx.ID2);
      // The subtotal columns TienHang, TienThue, TienCK and TongTien must exist in the procedure's
      // result set.
      Of("S08F_BKPhieuQuyetToan").Report(new ReportDef()
        .WithStore("S08S_GetList_PQT")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien("NVLP", "NV Lập phiếu", "")
        .ComboNhanVien("NVKD", "NV Kinh doanh", "")
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("LoaiCT", NVarChar, "PQT")
        .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
      ).OnNewEdit(onEdit)
       .OnDelete(onDelete)
       .Event("Truy vấn chứng từ", ctx => {
         // Code takes the row's ID1 and Name takes its ID2. Start uses the "S08F_PhieuQuyetToan"
         // key registered in LoadRefHopDong.
         var fRef = new TalriRo.DataFuncs.FormRef();
         fRef.Code = ctx.ID1;
         fRef.Name = ctx.ID2;
         fRef.Start(ctx.g, "S08F_PhieuQuyetToan");
         fRef.Show();
       });
      // The detail variant uses the separate _CT procedure and adds product group and product
      // combos on top of the header filters.
      Of("S08F_BKPhieuQuyetToanCT").Report(new ReportDef()
        .WithStore("S08S_GetList_PQT_CT")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien("NVLP", "NV Lập phiếu", "")
        .ComboNhanVien("NVKD", "NV Kinh doanh", "")
        .ComboBoPhan()
        .ComboChiNhanh()
        .ComboNhomHang()
        .ComboMaHang()
        .CheckboxHuy()
        .AddHidden("LoaiCT", NVarChar, "PQT")
        .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
      ).OnNewEdit(onEdit)
       .OnDelete(onDelete);
      // Differs from S08F_BKPhieuQuyetToan only in LoaiCT "PQTL" and the Le edit form.
      Of("S08F_BKPhieuQuyetToanLe").Report(new ReportDef()
        .WithStore("S08S_GetList_PQT")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien("NVLP", "NV Lập phiếu", "")
        .ComboNhanVien("NVKD", "NV Kinh doanh", "")
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("LoaiCT", NVarChar, "PQTL")
        .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
      ).OnNewEdit(onEditLe)
       .OnDelete(onDelete)
       .Event("Truy vấn chứng từ", ctx => {
         // Uses the same reference key as the PQT screen, so both settlement kinds show the same
         // related-document list.
         var fRef = new TalriRo.DataFuncs.FormRef();
         fRef.Code = ctx.ID1;
         fRef.Name = ctx.ID2;
         fRef.Start(ctx.g, "S08F_PhieuQuyetToan");
         fRef.Show();
       });
      // The Le detail screen pairs the _CT procedure with LoaiCT "PQTL".
      Of("S08F_BKPhieuQuyetToanLeCT").Report(new ReportDef()
        .WithStore("S08S_GetList_PQT_CT")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien("NVLP", "NV Lập phiếu", "")
        .ComboNhanVien("NVKD", "NV Kinh doanh", "")
        .ComboBoPhan()
        .ComboChiNhanh()
        .ComboNhomHang()
        .ComboMaHang()
        .CheckboxHuy()
        .AddHidden("LoaiCT", NVarChar, "PQTL")
        .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
      ).OnNewEdit(onEditLe)
       .OnDelete(onDelete);
    }

    /// <summary>
    /// The receipt screens read the shared NXCFLGC procedure with LoaiCT "NGC".
    /// </summary>
    private static void LoadPNK() {
      Action<ActionArgs> onCopy = ctx => ctx.ShowForm(new S08F_PNKCongTrinh(ctx.ID1, copy: true));
      Action<ActionArgs> onEdit = ctx => ctx.ShowForm(new S08F_PNKCongTrinh(ctx.ID1, copy: false));
      Action<ActionArgs> onDelete = ctx => PosGiaCongs.DeletePNK(ctx.ID1, ctx.ID2);
      Of("S08F_BKPNKCongTrinh").Report(new ReportDef()
        .WithStore("S08S_GetList_NXCFLGC")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboHopDong()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 0) // Loai lay du lieu
        .AddHidden("LoaiCT", NVarChar, "NGC")
      ).Event("Copy", onCopy)
       .OnNewEdit(onEdit)
       .OnDelete(onDelete);
      // Edit opens the form through MainUI.Show with a false flag instead of ctx.ShowForm. Delete
      // is an inline lambda that calls the same helper as onDelete.
      Of("S08F_BKPNKCongTrinhCT").Report(new ReportDef()
        .WithStore("S08S_GetList_NXCFLGC")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboHopDong()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 1) // Loai lay du lieu
        .AddHidden("LoaiCT", NVarChar, "NGC")
      ).OnNewEdit(ctx => MainUI.Show(new S08F_PNKCongTrinh(ctx.ID1, false), false))
       .OnDelete(ctx => PosGiaCongs.DeletePNK(ctx.ID1, ctx.ID2));
    }

    /// <summary>
    /// Contract and quote screens all read S09S_GetList_HopDongBaoGia and are told apart by LoaiCT
    /// "PHD" or "PBG".
    /// </summary>
    private static void LoadHopDong() {
      Action<ActionArgs> onCopy = ctx => ctx.ShowForm(new S09F_PhieuHopDong(ctx.ID1, copy: true));
      Action<ActionArgs> onEdit = ctx => ctx.ShowForm(new S09F_PhieuHopDong(ctx.ID1, copy: false));
      Action<ActionArgs> onDelete = ctx => PosHopDong.DeleteHopDong(ctx.ID1, ctx.ID2);
      // Only this contract screen declares a subtotal column, TongTien, and it is added before the
      // combos.
      Of("S09F_BKHopDong").Report(new ReportDef()
        .WithStore("S09S_GetList_HopDongBaoGia")
        .WithSystemParam()
        .WithSubTotalCols("TongTien")
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 0) // Loai lay du lieu
        .AddHidden("LoaiCT", NVarChar, "PHD")
      ).OnNewEdit(onEdit)
       .OnDelete(onDelete)
       .Event("Copy", onCopy)
       .Event("Truy vấn chứng từ", ctx => {
         var fRef = new TalriRo.DataFuncs.FormRef();
         // Code takes ID2 here, whereas the settlement queries use ID1. Name is read from the
         // TenHD column, the same column the contract reference title uses.
         fRef.Code = ctx.ID2;
         fRef.Name = CoreCols.GetString("TenHD", ctx.g);
         fRef.Start(ctx.g, "S09F_PhieuHopDong");
         fRef.Show();
       });
      // The detail contract screen has no copy or query buttons.
      Of("S09F_BKHopDongCT").Report(new ReportDef()
        .WithStore("S09S_GetList_HopDongBaoGia")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 1) // Loai lay du lieu
        .AddHidden("LoaiCT", NVarChar, "PHD")
      ).OnNewEdit(onEdit)
       .OnDelete(onDelete);
    }

    /// <summary>
    /// Delete passes both ids to the quote helper on PosHopDong.
    /// </summary>
    private static void LoadBaoGia() {
      Action<ActionArgs> onCopy = ctx => ctx.ShowForm(new S09F_PhieuBaoGia(ctx.ID1, copy: true));
      Action<ActionArgs> onEdit = ctx => ctx.ShowForm(new S09F_PhieuBaoGia(ctx.ID1, copy: false));
      Action<ActionArgs> onDelete = ctx => PosHopDong.DeleteBaoGia(ctx.ID1, ctx.ID2);
      Of("S09F_BKBaoGia").Report(new ReportDef()
        .WithStore("S09S_GetList_HopDongBaoGia")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 0) // Loai lay du lieu
        .AddHidden("LoaiCT", NVarChar, "PBG")
      ).Event("Copy", onCopy)
       .Event("Tạo hợp đồng", ctx => {
         var id1Report = ctx.ID1;
         // Looks up a contract already linked to this quote by its ID1. A null or empty result
         // means none exists.
         var id1HopDong = PosHopDong.GetID1HopDongOfBaoGia(id1Report);
         // If the quote already has a contract, the handler warns and opens that contract for
         // editing. Pressing the button twice on the same quote therefore reopens the first
         // contract instead of starting another.
         if (!string.IsNullOrEmpty(id1HopDong)) {
           Msg.Warning("Đã tạo hợp đồng cho phiếu báo giá này.");
           ctx.ShowForm(new S09F_PhieuHopDong(id1HopDong, copy: false));
           return;
         }
         // With no linked contract, a blank contract form is opened, and OnLoadRef fills it from
         // the quote's ID1 and ID2 once the form loads.
         var f = new S09F_PhieuHopDong("", false) { OnLoadRef = form => form.FromBaoGia(ctx.ID1, ctx.ID2) };
         ctx.ShowForm(f);
       }).OnNewEdit(onEdit)
       .OnDelete(onDelete);
      // Type 1 variant of the quote screen, with only edit and delete wired.
      Of("S09F_BKBaoGiaCT").Report(new ReportDef()
        .WithStore("S09S_GetList_HopDongBaoGia")
        .WithSystemParam()
        .ComboMaKH()
        .ComboNhomKH()
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien()
        .ComboDuAn()
        .ComboBoPhan()
        .ComboChiNhanh()
        .CheckboxHuy()
        .AddHidden("Type", Int, 1) // Loai lay du lieu
        .AddHidden("LoaiCT", NVarChar, "PBG")
      ).OnNewEdit(onEdit)
       .OnDelete(onDelete);
    }

    /// <summary>
    /// Each RefItem pairs a label, a target screen name with a ".g" suffix and a LoaiCT value with
    /// a fetch that calls one stored procedure with the given id.
    /// </summary>
    private static void LoadRefHopDong() {
      // The title joins "Hợp đồng: ", the row's ID2, a dash and the TenHD column. The five lookups
      // all bind the id to @MaHopDong.
      Refs.Add("S09F_PhieuHopDong")
        .WithOnTitle(g => "Hợp đồng: " + g.ID2 + "-" + CoreCols.GetString("TenHD", g))
        .WithRefs(
          Refs.RefItem("Phiếu quyết toán", "S08F_BKPhieuQuyetToan.g", LoaiCT.PQT)
            .WithGetData(id => FetchTable("S09S_GetRef_HopDong_PQT", "@MaHopDong", NVarChar, id)),
          Refs.RefItem("Phiếu NK Công trình", "S08F_BKPNKCongTrinh.g", LoaiCT.NGC)
            .WithGetData(id => FetchTable("S09S_GetRef_HopDong_PNK", "@MaHopDong", NVarChar, id)),
          Refs.RefItem("Lệnh gia công", "S08F_BKLenhGiaCong.g", LoaiCT.LGC)
            .WithGetData(id => FetchTable("S09S_GetRef_HopDong_LGC", "@MaHopDong", NVarChar, id)),
          Refs.RefItem("Phiếu thu", "S05F_BK_PhieuThuTien.g", LoaiCT.TTH)
            .WithGetData(id => FetchTable("S09S_GetRef_HopDong_PTT", "@MaHopDong", NVarChar, id)),
          Refs.RefItem("Phiếu chi", "S05F_BK_PhieuChiTien.g", LoaiCT.CTH)
            .WithGetData(id => FetchTable("S09S_GetRef_HopDong_PCT", "@MaHopDong", NVarChar, id)));
      // The settlement title reads the TenHopDong column, not TenHD. Its three lookups bind the id
      // to @ID1PQT.
      Refs.Add("S08F_PhieuQuyetToan")
        .WithOnTitle(g => "Quyết toán: " + g.ID2 + "-hợp đồng: " + CoreCols.GetString("TenHopDong", g))
        .WithRefs(
          Refs.RefItem("Phiếu NK Công trình", "S08F_BKPNKCongTrinh.g", LoaiCT.NGC)
            .WithGetData(id => FetchTable("S08S_GetRef_PhieuQuyetToan_PNK", "@ID1PQT", NVarChar, id)),
          Refs.RefItem("Lệnh gia công", "S08F_BKLenhGiaCong.g", LoaiCT.LGC)
            .WithGetData(id => FetchTable("S08S_GetRef_PhieuQuyetToan_LGC", "@ID1PQT", NVarChar, id)),
          Refs.RefItem("Phiếu thu", "S05F_BK_PhieuThuTien.g", LoaiCT.TTH)
            .WithGetData(id => FetchTable("S08S_GetRef_PhieuQuyetToan_PTT", "@ID1PQT", NVarChar, id)));
    }
  }
}
