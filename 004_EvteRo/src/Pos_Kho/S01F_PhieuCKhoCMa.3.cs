/*
 * Edits a stock document whose grid rows pair an issue side (X columns, "Kho xuất") with a receipt
 * side (N columns, "Kho nhập"), and keeps one linked receipt document and one linked issue
 * document in step with it. The static factories pick the document type and numbering counter
 * before the form is shown. Grid events fill item data, copy issue values into empty receipt
 * cells, and recompute quantities, amounts and footer totals. On save, BeforeSave validates
 * through CheckDataBeforeSave. Save then runs GetDataForSave, UpdatePNKPXK and the writes of
 * Entity.dtInfo and Entity.dtItem, all through one DbExecutor. The shared state is strID1,
 * Entity.dtInfo row 0, Entity.dtItem, the grid g and the four total boxes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_Kho;

public partial class S01F_PhieuCKhoCMa : SydaraFormChungTu
{
    /// <summary>
    /// The selected partner code is copied into the MaKH column of both linked stock documents in
    /// UpdatePNKPXK. Printing uses it to look up TenKH.
    /// </summary>
    [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.Double)]
    public SydaraComboBox cboMaKH { get; set; }
    /// <summary>
    /// Defaults to GCCM, so a form built straight from the constructor acts as GCCM. GCCM and CKCM
    /// overwrite it, and GetDataForSave turns it into the LoaiCT text.
    /// </summary>
    private S01F_PhieuCKhoCMaType CKhoCMaType = S01F_PhieuCKhoCMaType.GCCM;

    /// <summary>
    /// Must be chosen before saving. New grid rows take it into MaKhoX, and GetDataForSave uses it
    /// for any row whose MaKhoX is still blank.
    /// </summary>
    [FieldTLeft("KhoXuat", typeof(LookupKho), Label = "Kho xuất", Width = FieldWidth.Double)]
    public SydaraComboBox cboKhoXuat { get; set; }

    /// <summary>
    /// Must be chosen before saving. It feeds MaKhoN on new rows and on blank rows in the same way
    /// as the issue warehouse, and it is also written as KhoNhap on the linked receipt document.
    /// </summary>
    [FieldTLeft("KhoNhap", typeof(LookupKho), Label = "Kho nhập", Width = FieldWidth.Double)]
    public SydaraComboBox cboKhoNhap { get; set; }

    [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Công trình", Width = FieldWidth.Double)]
    public SydaraComboBox cboMaDA { get; set; }

    [FieldTLeft("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Double)]
    public SydaraComboBox cboMaHopDong { get; set; }

    [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Half)]
    public TextEditor txtGhiChu { get; set; }

    /// <summary>
    /// Must be non-empty and pass IsValidNhapMa. Its text becomes ID2Ref and part of the GhiChu
    /// note on both linked documents.
    /// </summary>
    [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Half)]
    public TextEditor txtID2 { get; set; }

    [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Half)]
    public DateTimeEditor dtpNgayLap { get; set; }

    /// <summary>
    /// Required: an empty value blocks saving and moves focus here when no earlier header field
    /// failed.
    /// </summary>
    [FieldTRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Half)]
    public DateTimeEditor dtpNgayHT { get; set; }

    #region Bottom

    /// <summary>
    /// Set to the current user's EmpID in NewMode and always disabled by SetEnableControl. Its
    /// value is copied into MaNVLap on both linked documents.
    /// </summary>
    [FieldBLeftAttribute("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Half)]
    public SydaraComboBox cboMaNVLap { get; set; }

    [FieldBLeftAttribute("Field1", Label = "Field1", Width = FieldWidth.Half)]
    public TextEditor txtField1 { get; set; }

    [FieldBLeftAttribute("Field2", Label = "Field2", Width = FieldWidth.Half)]
    public TextEditor txtField2 { get; set; }

    [FieldBLeftAttribute("Field3", Label = "Field3", Width = FieldWidth.Half)]
    public TextEditor txtField3 { get; set; }

    /// <summary>
    /// Shows the ID2PX column, which UpdatePNKPXK fills with the issue document's number the first
    /// time the linked documents are created.
    /// </summary>
    [FieldBRightAttribute("ID2PX", Label = "Phiếu xuất", Width = FieldWidth.Half)]
    public TextEditor txtID2PX { get; set; }

    /// <summary>
    /// Shows the ID2PN column, filled with the receipt document's number when the linked documents
    /// are first created.
    /// </summary>
    [FieldBRightAttribute("ID2PN", Label = "Phiêu nhập", Width = FieldWidth.Half)]
    public TextEditor txtID2PN { get; set; }

    /// <summary>
    /// Read-only. NewMode fills it from the current user's MaCNBP.
    /// </summary>
    [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Half)]
    public TextEditor txtMaCNBP { get; set; }

    /// <summary>
    /// Its choices are loaded in Setupform from the entity counter's MaCounter, so they follow the
    /// counter chosen for the document type.
    /// </summary>
    [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Half)]
    public DropdownEditor cboTrangThaiCT { get; set; }

    [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Half)]
    public AdaCheckBox chkKhoaSo { get; set; }

    [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Half)]
    public TextEditor txtField4 { get; set; }

    [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Half)]
    public TextEditor txtField5 { get; set; }

    #endregion

    protected bool IsGCCM => CKhoCMaType == S01F_PhieuCKhoCMaType.GCCM;

    /// <summary>
    /// Any type other than GCCM falls through to CKCM. The copy argument is accepted here but not
    /// passed to either factory.
    /// </summary>
    public static S01F_PhieuCKhoCMa Build(S01F_PhieuCKhoCMaType type, string MaPhieu = "", bool copy = false)
    {
        if (type == S01F_PhieuCKhoCMaType.GCCM)
        {
            return GCCM(MaPhieu);
        }
        return CKCM(MaPhieu);
    }


    /// <summary>
    /// The constructor runs first, so strID1, the mode and the stored procedure names are already
    /// set. Only the type and the counter are applied afterwards.
    /// </summary>
    public static S01F_PhieuCKhoCMa GCCM(string MaPhieu = "")
    {
        var form = new S01F_PhieuCKhoCMa(MaPhieu);
        form.CKhoCMaType = S01F_PhieuCKhoCMaType.GCCM;
        form.Counter = TalriRo.ModCounter.GiaCongChuyenMa;
        return form;
    }

    /// <summary>
    /// Replaces the default counter set in the constructor with the ChuyenKhoChuyenMa counter, so
    /// CKCM documents draw numbers from their own sequence.
    /// </summary>
    public static S01F_PhieuCKhoCMa CKCM(string MaPhieu = "")
    {
        var form = new S01F_PhieuCKhoCMa(MaPhieu);
        form.CKhoCMaType = S01F_PhieuCKhoCMaType.CKCM;
        form.Counter = TalriRo.ModCounter.ChuyenKhoChuyenMa;
        return form;
    }

    /// <summary>
    /// A null or empty MaPhieu opens a blank new document. Any other value is kept in strID1 as the
    /// key and opens the form read-only. The two stored procedure names load the header and the
    /// item rows for that key.
    /// </summary>
    public S01F_PhieuCKhoCMa(string MaPhieu = "", bool copy = false)
    {
        InitializeComponent();
        this.strID1 = MaPhieu;
        this.Mode = string.IsNullOrEmpty(MaPhieu) ? Status_Form.NewMode : Status_Form.ReadOnlyMode;

        // Supplies the same counter GCCM uses when none is set yet, so a form built directly is
        // numbered like GCCM.
        if (Counter == null)
        {
            Counter = TalriRo.ModCounter.GiaCongChuyenMa;
        }
        this.Entity.ID2ByCreateDate = true;
        entity.SqlGetInfo = "S01S_GetDataInfo_PhieuCKhoCMa";
        entity.SqlGetItem = "S01S_GetDataItem_PhieuCKhoCMa";
        entity.EntityType = EntityTableType.PhieuCKhoCMa;
    }

    /// <summary>
    /// Editing is refused while CheckKhoaSo reports true. Otherwise the base checks decide.
    /// </summary>
    protected override bool PreEdit()
    {
        if (entity.CheckKhoaSo())
        {
            return false;
        }
        return base.PreEdit();
    }

    /// <summary>
    /// Only new documents are checked for the lock here, because existing ones already passed the
    /// same check in PreEdit before they could be edited. Validation messages are shown in one
    /// warning and cancel the save.
    /// </summary>
    protected override bool BeforeSave()
    {
        if (IsNewForm)
        {
            if (entity.CheckKhoaSo())
            {
                return false;
            }
        }

        string strInfoErr = CheckDataBeforeSave();
        if (!string.IsNullOrEmpty(strInfoErr))
        {
            Msg.Warning(strInfoErr);
            return false;
        }
        return base.BeforeSave();
    }

    /// <summary>
    /// Deleting is refused while the lock check is true, and it asks for confirmation showing the
    /// document number. Removal goes through PosKhos.DeletePhieuCKCMa with strID1, after which the
    /// form closes.
    /// </summary>
    protected override void btnF5_Click(object sender, EventArgs e)
    {
        if (entity.CheckKhoaSo())
        {
            return;
        }

        if (Msg.ConfirmDelete(txtID2.Text) != System.Windows.Forms.DialogResult.Yes)
        {
            return;
        }

        PosKhos.DeletePhieuCKCMa(this.strID1);

        PrineVo.Views.Msg.DeleteOk();
        this.DoClose();
    }

    /// <summary>
    /// Works on copies so that adding the TenKH column does not change the entity tables. The
    /// customer name comes from the TenKH_V column for the MaKH in header row 0. The report looks
    /// the tables up by the names Info and Item.
    /// </summary>
    protected override void btnF9_Click(object sender, EventArgs e)
    {
        var dt = this.Entity.dtInfo.Copy();
        dt.AddColumn("TenKH");

        if (this.Entity.dtInfo.Rows.Count > 0)
        {
            var tbKH = DanhMucs.GetDataInfo_KhachHang(Convert.ToString(this.Entity.dtInfo.Rows[0]["MaKH"]));
            if (tbKH.Rows.Count > 0)
            {
                dt.Rows[0]["TenKH"] = tbKH.Rows[0]["TenKH_V"];
            }
        }

        var tbItem = this.Entity.dtItem.Copy();
        dt.TableName = "Info";
        tbItem.TableName = "Item";
        frmReport.ShowReportWithMeta(this, new DataSet { Tables = { dt, tbItem } }, this.Name, new ReportRequest() { TableCompany = "Company" });
    }

    /// <summary>
    /// Wires the lookups and the two embedded item pickers, which g_StartEdit later hands to the
    /// grid as editors. It also attaches lot lookups to both lot columns and loads the status list.
    /// </summary>
    protected override void Setupform()
    {
        #region Controls
        cboMaKH.LookupKey = typeof(LookupDoiTuong);
        cboKhoNhap.LookupKey = typeof(LookupKho);
        cboKhoXuat.LookupKey = typeof(LookupKho);
        cboMaDA.LookupKey = typeof(LookupDuAn);
        cboMaHopDong.LookupKey = typeof(LookupHopDong);

        cboMaHangN.LookupKey = typeof(LookupGridHangHoaMua);
        // Writes the picked item's code, name, units and conversion values into the current grid
        // row, then moves editing to SoLuongN. Redraw is turned off during the writes and turned
        // back on in finally, even when a write throws.
        this.cboMaHangN.OnSelectedItem = (dr) =>
        {
            if (dr != null)
            {
                try
                {
                    this.g.Redraw = false;
                    this.g.EditorText = Convert.ToString(TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr));
                    this.g["TenHangN", this.g.Row] = TalriRo.CoreCols.GetString(TalriRo.Cols.Name, dr);
                    this.g["MaHangN", this.g.Row] = TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr);
                    this.g["MaDVTCWN", this.g.Row] = dr["MaDVTCW"];
                    this.g["HSQDCWN", this.g.Row] = dr["HSQDCW"];
                    var tDVT = TalriRo.CoreCols.GetString(TalriRo.Cols.DVT, dr);
                    this.g["MaDVTN", this.g.Row] = tDVT;
                    this.g["TenDVTN", this.g.Row] = PosUIHelper.GetTenDVT(tDVT);
                    this.g["ID1", this.g.Row] = this.strID1;
                    this.g.StartEditCol("SoLuongN");
                }
                finally
                {
                    this.g.Redraw = true;
                }
            }
        };

        this.cboMaHangX.LookupKey = typeof(LookupGridHangHoaMua);
        // Works like the receipt picker but fills the X columns and moves editing to SoLuongX.
        this.cboMaHangX.OnSelectedItem = (dr) =>
        {
            if (dr != null)
            {
                try
                {
                    this.g.Redraw = false;
                    this.g.EditorText = Convert.ToString(TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr));
                    this.g["TenHangX", this.g.Row] = TalriRo.CoreCols.GetString(TalriRo.Cols.Name, dr);
                    this.g["MaHangX", this.g.Row] = TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr);
                    this.g["TenHangX", this.g.Row] = TalriRo.CoreCols.GetString(TalriRo.Cols.Name, dr);
                    this.g["MaHangX", this.g.Row] = TalriRo.CoreCols.GetString(TalriRo.Cols.Code, dr);
                    this.g["MaDVTCWX", this.g.Row] = dr["MaDVTCW"];
                    this.g["HSQDCWX", this.g.Row] = dr["HSQDCW"];
                    var tDVT = TalriRo.CoreCols.GetString(TalriRo.Cols.DVT, dr);
                    this.g["MaDVTX", this.g.Row] = tDVT;
                    this.g["TenDVTX", this.g.Row] = PosUIHelper.GetTenDVT(tDVT);
                    this.g["ID1", this.g.Row] = this.strID1;

                    // Seeds the issue cost from the picked row's GiaBanSi. TinhThanhTien
                    // multiplies it by SoLuongX once a quantity or cost is edited.
                    this.g["GiaVonX", this.g.Row] = dr["GiaBanSi"];
                    this.g.StartEditCol("SoLuongX");
                }
                finally
                {
                    this.g.Redraw = true;
                }
            }
        };

        // Each lot column gets its own lookup; GetDataForSave copies SoLotX into a blank SoLotN.
        LotDateLookup.ComboGrid_LotDate(g, "SoLotX");
        LotDateLookup.ComboGrid_LotDate(g, "SoLotN");

        LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
        #endregion
    }

    protected override List<FieldCategory> GetPanels()
    {
        return new List<FieldCategory>() {
            FieldCategory.T, FieldCategory.TR,
            FieldCategory.B, FieldCategory.BR };
    }

    /// <summary>
    /// Ignores IsEnable and only disables cboMaNVLap when it exists, so the creator stays as
    /// NewMode set it or as it was loaded.
    /// </summary>
    protected override void SetEnableControl(bool IsEnable)
    {
        if (cboMaNVLap != null)
        {
            this.cboMaNVLap.Enabled = false;
        }
    }

    /// <summary>
    /// Builds one message from every failed check. controlFocused keeps the code of the first
    /// failing header control, which is focused afterwards. For example, with both the number and
    /// the receipt warehouse empty, both messages are listed and txtID2 gets focus. An empty grid
    /// adds a message but sets no focus.
    /// </summary>
    private string CheckDataBeforeSave()
    {
        string strInfoErr = "";
        int controlFocused = 0;
        if (this.txtID2.IsEmpty)
        {
            strInfoErr = "Chưa nhập mã phiếu.\r\n";
            if (controlFocused == 0) controlFocused = 1;
        }
        #region Check định dạng mã số
        string errMSg = "";
        if (!this.txtID2.IsValidNhapMa(ref errMSg))
        {
            strInfoErr += "Mã phiếu " + errMSg + "\r\n";
            if (controlFocused == 0) controlFocused = 1;
        }
        #endregion

        if (this.cboKhoNhap.IsEmpty)
        {
            strInfoErr += "Chưa chọn kho nhập.\r\n";
            if (controlFocused == 0) controlFocused = 2;
        }
        if (this.cboKhoXuat.IsEmpty)
        {
            strInfoErr += "Chưa chọn kho xuất.\r\n";
            if (controlFocused == 0) controlFocused = 3;
        }
        if (g.IsEmpty)
            strInfoErr += "Chưa nhập hàng hoá.\r\n";

        if (this.dtpNgayHT.IsEmpty)
        {
            strInfoErr += "Ngày HT không được để trống.";
            if (controlFocused == 0) controlFocused = 5;
        }

        switch (controlFocused)
        {
            case 1: this.txtID2.Focus(); break;
            case 2: this.cboKhoNhap.Focus(); break;
            case 3: this.cboKhoXuat.Focus(); break;
            case 4: this.cboMaNVLap.Focus(); break;
            case 5: this.dtpNgayHT.Focus(); break;
        }

        int i = 0;

        // Only rows with CanAccess true are checked, and i counts just those rows from 0. The
        // first such row lacking either item code appends its message and returns at once.
        foreach (DataRow dr in this.Entity.dtItem.Rows)
        {
            if (dr.CanAccess() == false) continue;

            if (string.IsNullOrEmpty(Fields.ToText(dr[EvteRo.Pos_Modules.Cols.MaHangX], "")) || string.IsNullOrEmpty(Fields.ToText(dr[EvteRo.Pos_Modules.Cols.MaHangN], "")))
            {
                strInfoErr += string.Format("Chưa nhập mã hàng cho dòng ${0}", i);
                return strInfoErr;
            }
            i++;
        }

        return strInfoErr;
    }

    /// <summary>
    /// Runs at the start of Save so that the item rows already carry warehouses and lots before
    /// UpdatePNKPXK copies them into the linked documents. Blank MaKhoN and MaKhoX take the header
    /// warehouses, and a blank SoLotN takes the row's SoLotX. TenHang2 always mirrors TenHang.
    /// </summary>
    private void GetDataForSave()
    {
        this.Entity.drInfo["LoaiCT"] = (this.CKhoCMaType == S01F_PhieuCKhoCMaType.GCCM ? "GCCM" : "CKCM");
        this.Entity.drInfo["Huy"] = 0;

        var MaKhoNhap = this.cboKhoNhap.SelectedValue;
        var MaKhoXuat = this.cboKhoXuat.SelectedValue;

        foreach (DataRow dr in this.Entity.dtItem.Rows)
        {
            if (dr.CanAccess())
            {
                dr["ID1"] = this.strID1;
                dr["Huy"] = 0;

                if (string.IsNullOrEmpty(CoreCols.GetString(EvteRo.Pos_Modules.Cols.MaKhoN, dr)))
                {
                    dr["MaKhoN"] = MaKhoNhap;
                }
                if (string.IsNullOrEmpty(CoreCols.GetString(EvteRo.Pos_Modules.Cols.MaKhoX, dr)))
                {
                    dr["MaKhoX"] = MaKhoXuat;
                }

                if (string.IsNullOrEmpty(CoreCols.GetString(EvteRo.Pos_Modules.Cols.SoLotN, dr)))
                {
                    dr["SoLotN"] = dr["SoLotX"];
                }

                CoreCols.SetValue(TalriRo.Cols.TenHang2, dr, CoreCols.GetString(TalriRo.Cols.TenHang, dr));
            }
        }
    }

    /// <summary>
    /// The order matters. UpdatePNKPXK writes ID1PN, ID2PN, ID1PX and ID2PX into header row 0, and
    /// the dtInfo update after it persists those links in the same DbExecutor call.
    /// </summary>
    protected override void Save(DbExecutor db)
    {
        GetDataForSave();
        UpdatePNKPXK(db);
        db.UpdateTable("select * from S01T_PhieuCKhoCMa_INFO", this.Entity.dtInfo);
        db.UpdateTable("select * from S01T_PhieuCKhoCMa_ITEM", this.Entity.dtItem);
    }


    /// <summary>
    /// Looks up the linked documents by the IDs stored in the header. If ID1PN is empty, it
    /// reserves new ID1 values for both from their counters. It then loads both documents, adding
    /// blank rows where none were found, and rewrites their headers and item rows from this form's
    /// data.
    /// </summary>
    private void UpdatePNKPXK(WelteRex.DbExecutor db)
    {
        string ID1PN = CoreCols.GetString(EvteRo.Pos_Modules.Cols.ID1PN, this.Entity.drInfo);

        string ID1PX = CoreCols.GetString(EvteRo.Pos_Modules.Cols.ID1PX, this.Entity.drInfo);

        // Only ID1PN is tested. When it is empty, the ID1PX read from the header is replaced as
        // well, so the pair is always allocated together.
        if (string.IsNullOrEmpty(ID1PN))
        {
            ID1PN = ModCounter.PhieuNhapKho.GetID1(db);
            ID1PX = ModCounter.PhieuXuatKho.GetID1(db);
        }

        // Both procedures get the form's lg value as @lang. Queries on IDs that do not exist yet
        // return empty tables, which the next steps fill.
        var dtInfoPN = db.ExecProc_ReturnTable("S01S_GetDataInfo_PhieuNhapKho", "@ID1", SqlDbType.NVarChar, ID1PN, "@lang", SqlDbType.NVarChar, lg);
        var dtItemPN = db.ExecProc_ReturnTable("S01S_GetDataItem_PhieuNhapKho", "@ID1", SqlDbType.NVarChar, ID1PN, "@lang", SqlDbType.NVarChar, lg);

        var dtInfoPX = db.ExecProc_ReturnTable("S01S_GetDataInfo_PhieuXuatKho", "@ID1", SqlDbType.NVarChar, ID1PX, "@lang", SqlDbType.NVarChar, lg);
        var dtItemPX = db.ExecProc_ReturnTable("S01S_GetDataItem_PhieuXuatKho", "@ID1", SqlDbType.NVarChar, ID1PX, "@lang", SqlDbType.NVarChar, lg);

        // isNew follows only the receipt header. If that header is missing, both documents get new
        // numbers, dates and types below.
        bool isNew = false;

        if (!(dtInfoPN.Rows.Count > 0))
        {
            isNew = true;
            dtInfoPN.Rows.Add(dtInfoPN.NewRow());
        }
        if (!(dtInfoPX.Rows.Count > 0))
        {
            dtInfoPX.Rows.Add(dtInfoPX.NewRow());
        }
        // An empty item table gets one blank row. The item loop reuses it at position 0, so a new
        // document does not start with an extra empty line.
        if (!(dtItemPN.Rows.Count > 0))
        {
            dtItemPN.Rows.Add(dtItemPN.NewRow());
        }
        if (!(dtItemPX.Rows.Count > 0))
        {
            dtItemPX.Rows.Add(dtItemPX.NewRow());
        }

        string ID1 = this.strID1;
        string ID2 = this.txtID2.Text;

        var MaKhoNhap = this.cboKhoNhap.SelectedValue;
        var MaKhoXuat = this.cboKhoXuat.SelectedValue;

        var rInfoPN = dtInfoPN.Rows[0];
        var rInfoPX = dtInfoPX.Rows[0];

        // Each ID2 is read with GetID2 before IncreID1 and IncreID2 advance that counter on the
        // same db. The numbers written here are therefore the ones the counters just handed out.
        if (isNew)
        {
            CoreCols.SetValue(Cols.ID1, rInfoPN, ID1PN);
            string id2PN = ModCounter.PhieuNhapKho.GetID2(db);
            CoreCols.SetValue(Cols.ID2, rInfoPN, id2PN);
            CoreCols.SetValue(Cols.NgayHT, rInfoPN, DateTime.Now);
            CoreCols.SetValue(Cols.NgayLap, rInfoPN, DateTime.Now);
            CoreCols.SetValue(Cols.LoaiCT, rInfoPN, "PNK");

            CoreCols.SetValue(Cols.ID1, rInfoPX, ID1PX);
            string id2PX = ModCounter.PhieuXuatKho.GetID2(db);

            CoreCols.SetValue(Cols.ID2, rInfoPX, id2PX);
            CoreCols.SetValue(Cols.NgayHT, rInfoPX, DateTime.Now);
            CoreCols.SetValue(Cols.NgayLap, rInfoPX, DateTime.Now);
            CoreCols.SetValue(Cols.LoaiCT, rInfoPX, "PXK");

            // Stores the new links in this document's header row. The next save finds ID1PN and
            // updates the same two documents instead of creating new ones.
            CoreCols.SetValue(EvteRo.Pos_Modules.Cols.ID1PN, this.entity.dtInfo.Rows[0], ID1PN);
            CoreCols.SetValue(EvteRo.Pos_Modules.Cols.ID2PN, this.entity.dtInfo.Rows[0], id2PN);
            CoreCols.SetValue(EvteRo.Pos_Modules.Cols.ID1PX, this.entity.dtInfo.Rows[0], ID1PX);
            CoreCols.SetValue(EvteRo.Pos_Modules.Cols.ID2PX, this.entity.dtInfo.Rows[0], id2PX);

            ModCounter.PhieuNhapKho.IncreID1(db);
            ModCounter.PhieuNhapKho.IncreID2(db);

            ModCounter.PhieuXuatKho.IncreID1(db);
            ModCounter.PhieuXuatKho.IncreID2(db);
        }

        // Refreshed on every save, not only for new documents. The notes name this document's
        // number, and the totals come from the footer boxes that TinhTongTien keeps current.
        CoreCols.SetValue(Cols.GhiChu, rInfoPN, "Nhập kho từ phiếu " + this.txtID2.Text);
        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.TongTien, rInfoPN, this.txtTongTienN.NumValue);
        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.TongSL, rInfoPN, this.txtTongSLN.NumValue);

        CoreCols.SetValue(Cols.ID1Ref, rInfoPN, ID1);
        CoreCols.SetValue(Cols.ID2Ref, rInfoPN, ID2);
        // LoaiNX is 0 on the receipt document and 1 on the issue document, at both header and item
        // level.
        CoreCols.SetValue(Cols.LoaiNX, rInfoPN, 0);
        CoreCols.SetValue(Cols.Huy, rInfoPN, 0);

        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.KhoNhap, rInfoPN, MaKhoNhap);
        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.MaNVLap, rInfoPN, this.cboMaNVLap.SelectedValue);
        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.MaKH, rInfoPN, this.cboMaKH.SelectedValue);

        CoreCols.SetValue(Cols.MaDA, rInfoPN, this.cboMaDA.SelectedValue);
        CoreCols.SetValue(Cols.MaHopDong, rInfoPN, this.cboMaHopDong.SelectedValue);

        CoreCols.SetValue(Cols.GhiChu, rInfoPX, "Xuất kho từ phiếu " + this.txtID2.Text);
        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.TongTien, rInfoPX, this.txtTongTienX.NumValue);
        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.TongSL, rInfoPX, this.txtTongSLX.NumValue);
        CoreCols.SetValue(Cols.ID1Ref, rInfoPX, ID1);
        CoreCols.SetValue(Cols.ID2Ref, rInfoPX, ID2);
        CoreCols.SetValue(Cols.LoaiNX, rInfoPX, 1);
        CoreCols.SetValue(Cols.Huy, rInfoPX, 0);

        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.KhoXuat, rInfoPX, MaKhoXuat);
        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.MaNVLap, rInfoPX, this.cboMaNVLap.SelectedValue);
        CoreCols.SetValue(EvteRo.Pos_Modules.Cols.MaKH, rInfoPX, this.cboMaKH.SelectedValue);

        CoreCols.SetValue(Cols.MaDA, rInfoPX, this.cboMaDA.SelectedValue);
        CoreCols.SetValue(Cols.MaHopDong, rInfoPX, this.cboMaHopDong.SelectedValue);

        // Form rows are paired with linked item rows by position. For example, form rows [A, B, C]
        // where B is not accessible become r = 0, 1 and 2: item 0 is updated from A and item 1 is
        // deleted. Item 2 is updated from C, or appended if the linked table has only two rows.
        int r = -1;
        foreach (DataRow dr in this.Entity.dtItem.Rows)
        {
            r++;

            if (!dr.CanAccess())
            {
                if (r < dtItemPN.Rows.Count)
                {
                    dtItemPN.Rows[r].Delete();
                }

                if (r < dtItemPX.Rows.Count)
                {
                    dtItemPX.Rows[r].Delete();
                }

                continue;
            }

            // Reuses the linked receipt row at the same position, or appends a new one when the
            // table is shorter.
            DataRow drItemPN = null;
            if (r < dtItemPN.Rows.Count)
            {
                drItemPN = dtItemPN.Rows[r];
            }
            else
            {
                drItemPN = dtItemPN.NewRow();
                dtItemPN.Rows.Add(drItemPN);
            }

            // Copies the row's receipt-side (N) columns into the receipt item, and tags it with
            // the receipt ID1 and this document's ID1 and ID2 as references.
            drItemPN["ID1"] = ID1PN;
            drItemPN["ID1Ref"] = ID1;
            drItemPN["ID2Ref"] = ID2;
            drItemPN["STTien"] = false;
            drItemPN["LoaiNX"] = 0;
            drItemPN["Huy"] = 0;

            drItemPN["MaHang"] = dr[EvteRo.Pos_Modules.Cols.MaHangN];
            drItemPN["TenHang"] = dr[EvteRo.Pos_Modules.Cols.TenHangN];
            drItemPN["MaKho"] = dr[EvteRo.Pos_Modules.Cols.MaKhoN];
            drItemPN["MaDVT"] = dr[EvteRo.Pos_Modules.Cols.MaDVTN];

            drItemPN["MaDVTCW"] = dr[EvteRo.Pos_Modules.Cols.MaDVTCWN];
            drItemPN["SoLuongCW"] = dr[EvteRo.Pos_Modules.Cols.SoLuongCWN];
            drItemPN["HSQDCW"] = dr[EvteRo.Pos_Modules.Cols.HSQDCWN];

            drItemPN["SoLuong"] = dr[EvteRo.Pos_Modules.Cols.SoLuongN];
            drItemPN["GiaVon"] = dr[EvteRo.Pos_Modules.Cols.GiaVonN];
            drItemPN["ThanhTien"] = dr[EvteRo.Pos_Modules.Cols.ThanhTienN];

            drItemPN["DoDai"] = dr[EvteRo.Pos_Modules.Cols.DoDaiN];
            drItemPN["DoRong"] = dr[EvteRo.Pos_Modules.Cols.DoRongN];
            drItemPN["DoDay"] = dr[EvteRo.Pos_Modules.Cols.DoDayN];
            drItemPN["SoLuongM"] = dr[EvteRo.Pos_Modules.Cols.SoLuongMN];
            drItemPN["SoLuongM3"] = dr[EvteRo.Pos_Modules.Cols.SoLuongM3N];

            drItemPN["CongThuc"] = dr["CongThuc"];

            drItemPN["IdLot"] = dr["IdLotN"];
            drItemPN["SoLot"] = dr[EvteRo.Pos_Modules.Cols.SoLotN];
            drItemPN["HanDung"] = dr[EvteRo.Pos_Modules.Cols.HanDungN];

            DataRow drItemPX = null;
            if (r < dtItemPX.Rows.Count)
            {
                drItemPX = dtItemPX.Rows[r];
            }
            else
            {
                drItemPX = dtItemPX.NewRow();
                dtItemPX.Rows.Add(drItemPX);
            }

            // The issue item is filled from the same form row, but from the X columns, with the
            // issue document's ID1.
            drItemPX["ID1"] = ID1PX;
            drItemPX["ID1Ref"] = ID1;
            drItemPX["ID2Ref"] = ID2;
            drItemPX["STTien"] = false;
            drItemPX["Huy"] = 0;
            drItemPX["LoaiNX"] = 1;

            drItemPX["MaHang"] = dr[EvteRo.Pos_Modules.Cols.MaHangX];
            drItemPX["TenHang"] = dr[EvteRo.Pos_Modules.Cols.TenHangX];
            drItemPX["MaKho"] = dr[EvteRo.Pos_Modules.Cols.MaKhoX];
            drItemPX["MaDVT"] = dr[EvteRo.Pos_Modules.Cols.MaDVTX];

            drItemPX["MaDVTCW"] = dr["MaDVTCWX"];
            drItemPX["SoLuongCW"] = dr[EvteRo.Pos_Modules.Cols.SoLuongCWX];
            drItemPX["HSQDCW"] = dr[EvteRo.Pos_Modules.Cols.HSQDCWX];

            drItemPX["SoLuong"] = dr[EvteRo.Pos_Modules.Cols.SoLuongX];
            drItemPX["GiaVon"] = dr[EvteRo.Pos_Modules.Cols.GiaVonX];
            drItemPX["ThanhTien"] = dr[EvteRo.Pos_Modules.Cols.ThanhTienX];

            drItemPX["DoDai"] = dr[EvteRo.Pos_Modules.Cols.DoDaiX];
            drItemPX["DoRong"] = dr[EvteRo.Pos_Modules.Cols.DoRongX];
            drItemPX["DoDay"] = dr[EvteRo.Pos_Modules.Cols.DoDayX];
            drItemPX["SoLuongM"] = dr[EvteRo.Pos_Modules.Cols.SoLuongMX];
            drItemPX["SoLuongM3"] = dr[EvteRo.Pos_Modules.Cols.SoLuongM3X];

            drItemPX["CongThuc"] = dr[EvteRo.Pos_Modules.Cols.CongThuc];

            drItemPX["IdLot"] = dr["IdLotX"];
            drItemPX["SoLot"] = dr[EvteRo.Pos_Modules.Cols.SoLotX];
            drItemPX["HanDung"] = dr[EvteRo.Pos_Modules.Cols.HanDungX];
        }
        // Both linked documents are written to the same INFO and ITEM tables, receipt first and
        // then issue.
        db.UpdateTable("select * from S01T_PhieuNXCKho_INFO", dtInfoPN);
        db.UpdateTable("select * from S01T_PhieuNXCKho_ITEM", dtItemPN);
        db.UpdateTable("select * from S01T_PhieuNXCKho_INFO", dtInfoPX);
        db.UpdateTable("select * from S01T_PhieuNXCKho_ITEM", dtItemPX);
    }

    /// <summary>
    /// Loads the saved grid layout under the key S01F_PhieuCKhoCMa.g.
    /// </summary>
    protected override void FormatGrid()
    {
        g.SetFormatGrid("S01F_PhieuCKhoCMa.g");
    }

    /// <summary>
    /// Sums over every row of dtItem, not just the current one. UpdatePNKPXK copies these box
    /// values into TongTien and TongSL on the linked documents.
    /// </summary>
    protected override void TinhTongTien()
    {
        this.txtTongTienX.NumValue = this.Entity.dtItem.Sum_Col("ThanhTienX");
        this.txtTongSLX.NumValue = this.Entity.dtItem.Sum_Col("SoLuongX");

        this.txtTongTienN.NumValue = this.Entity.dtItem.Sum_Col("ThanhTienN");
        this.txtTongSLN.NumValue = this.Entity.dtItem.Sum_Col("SoLuongN");
    }

    /// <summary>
    /// New documents start with the current user as creator and that user's MaCNBP.
    /// SysList.Populate then runs over the form.
    /// </summary>
    protected override void NewMode()
    {
        this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
        this.txtMaCNBP.Text = CurrentUser.MaCNBP;
        SysList.Populate(this);
    }

    /// <summary>
    /// Compares only the money totals with fresh sums of ThanhTienX and ThanhTienN. For example, a
    /// loaded TongTienX of 100 against item amounts summing to 120 triggers TinhTongTien. All four
    /// totals are then written back by ID1 straight through Db, outside Save.
    /// </summary>
    protected override void ReadOnlyMode()
    {
        var ttSLX = this.Entity.dtItem.Sum_Col(EvteRo.Pos_Modules.Cols.ThanhTienX);
        var ttSLN = this.Entity.dtItem.Sum_Col(EvteRo.Pos_Modules.Cols.ThanhTienN);

        if (txtTongTienX.NumValue != ttSLX || txtTongTienN.NumValue != ttSLN)
        {
            this.TinhTongTien();
            if (!string.IsNullOrEmpty(this.Entity.ID1))
            {
                // InvariantCulture keeps the numbers in the SQL text with a dot as the decimal
                // separator. Single quotes in ID1 are doubled before it is placed in the string
                // literal.
                string strUpdateSQL = string.Format(CultureInfo.InvariantCulture, @"
                        UPDATE S01T_PhieuCKhoCMa_INFO
                        SET TongTienX = {0},
                            TongSLX = {1},
                            TongTienN = {2},
                            TongSLN = {3}
                        WHERE ID1 = '{4}'",
                    this.txtTongTienX.NumValue, this.txtTongSLX.NumValue, this.txtTongTienN.NumValue, this.txtTongSLN.NumValue, this.Entity.ID1.Replace("'", "''"));
                Db.ExecNonQuery(strUpdateSQL);
            }
        }
    }

    /// <summary>
    /// Editing starts on the receipt warehouse.
    /// </summary>
    protected override void EditMode()
    {
        this.cboKhoNhap.Focus();
    }

    #region Detail     
    /// <summary>
    /// Each new grid row gets the document key, the current header warehouses and zero quantities
    /// for both sides. Any exception from these writes is swallowed, so adding a row does not fail
    /// here.
    /// </summary>
    private void g_AfterAddRow(object sender, RowColEventArgs e)
    {
        try
        {
            this.g["ID1", e.Row] = strID1;
            this.g["MaKhoN", e.Row] = this.cboKhoNhap.SelectedValue;
            this.g["MaKhoX", e.Row] = this.cboKhoXuat.SelectedValue;

            this.g["SoLuongN", e.Row] = 0;
            this.g["SoLuongX", e.Row] = 0;
        }
        catch { }
    }

    /// <summary>
    /// Dispatches on the edited column's name, and only the first matching branch runs. Editing a
    /// receipt code copies issue values when SoLuongCWN is not yet positive. Quantity and cost
    /// edits only recompute amounts. Receipt dimension edits recompute receipt quantities and then
    /// amounts. Issue dimension edits recompute issue quantities, copy them into empty receipt
    /// cells, and then recompute both sides.
    /// </summary>
    private void g_AfterEdit(object sender, RowColEventArgs e)
    {
        var iCol = g.Cols[e.Col].Name;
        if (TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.MaHangN, iCol))
        {
            if (!string.IsNullOrEmpty(TalriRo.CoreCols.GetString(EvteRo.Pos_Modules.Cols.MaHangN, g)))
            {
                if (TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongCWN, g) <= 0)
                    BindingNhapFromXuat();
            }
        }
        else if (TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.SoLuongN, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.GiaVonN, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.SoLuongX, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.GiaVonX, iCol)
            )
        {
            TinhThanhTien();
        }
        else if (TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.DoDaiN, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.DoRongN, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.DoDayN, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.SoLuongCWN, iCol)
            )
        {
            TinhSLNhap();
            TinhThanhTien();
        }
        else if (TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.DoDaiX, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.DoRongX, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.DoDayX, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.SoLuongCWX, iCol) ||
            TalriRo.CoreCols.Is(EvteRo.Pos_Modules.Cols.GiaVonX, iCol)
            )
        {
            // The issue quantities come from the issue dimensions and SoLuongCWX. SoLuongX takes
            // the same value as SoLuongM2X.
            double doDai = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoDaiX, g);
            double doRong = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoRongX, g);
            double doDay = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoDayX, g);
            double slcw = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongCWX, g);

            var slm2 = TalriRo.Fields.GetSoLuongM2(doDai, doRong, slcw);
            var slm = TalriRo.Fields.GetSoLuongM(doDai, slcw);
            var slm3 = TalriRo.Fields.GetSoLuongM3(doDai, doRong, doDay, slcw);

            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongX, g, slm2);
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongM2X, g, slm2);
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongMX, g, slm);
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongM3X, g, slm3);

            // Runs before TinhSLNhap. Receipt dimensions and SoLuongCWN are filled from the issue
            // side only where they are still zero or negative, and TinhSLNhap then recalculates
            // the receipt quantities from them.
            BindingNhapFromXuat();

            TinhSLNhap();
            TinhThanhTien();
        }
    }

    /// <summary>
    /// Does nothing when the issue item code is empty. Each receipt cell is overwritten only when
    /// its value is zero or negative, so values the user already entered survive. For example,
    /// DoDaiX 2 fills DoDaiN 0 with 2 but leaves DoDaiN 5 as it is.
    /// </summary>
    private void BindingNhapFromXuat()
    {
        var maHang = TalriRo.CoreCols.GetString(EvteRo.Pos_Modules.Cols.MaHangX, g);
        if (string.IsNullOrEmpty(maHang))
            return;

        double doDai = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoDaiX, g);
        double doRong = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoRongX, g);
        double doDay = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoDayX, g);
        double slcw = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongCWX, g);

        var slm2 = TalriRo.Fields.GetSoLuongM2(doDai, doRong, slcw);
        var slm = TalriRo.Fields.GetSoLuongM(doDai, slcw);
        // Here the volume uses slcw, as g_AfterEdit's issue volume does.
        var slm3 = TalriRo.Fields.GetSoLuongM3(doDai, doRong, doDay, slcw);

        if (CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoDaiN, g) <= 0)
        {
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.DoDaiN, g, doDai);
        }

        if (CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoRongN, g) <= 0)
        {
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.DoRongN, g, doRong);
        }

        if (CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoDayN, g) <= 0)
        {
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.DoDayN, g, doDay);
        }

        if (CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongCWN, g) <= 0)
        {
            CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongCWN, g, slcw);
        }

        if (TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongN, g) <= 0)
        {
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongN, g, slm2);
        }

        if (TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongMN, g) <= 0)
        {
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongMN, g, slm);
        }

        if (TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongM2N, g) <= 0)
        {
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongM2N, g, slm2);
        }

        if (TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongM3N, g) <= 0)
        {
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongM3N, g, slm3);
        }

        // Receipt cost and amount are copied from the issue side under the same rule, only when
        // they are not already positive.
        if (TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.GiaVonN, g) <= 0)
        {
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.GiaVonN, g, TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.GiaVonX, g));
        }

        if (TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.ThanhTienN, g) <= 0)
        {
            TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.ThanhTienN, g, TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.ThanhTienX, g));
        }
    }

    /// <summary>
    /// Works on the current row only: each side's amount is its quantity times its cost, for
    /// example SoLuongN 5 and GiaVonN 20 give ThanhTienN 100. The footer totals are then refreshed
    /// over all rows.
    /// </summary>
    private void TinhThanhTien()
    {
        g.SetValue(EvteRo.Pos_Modules.Cols.ThanhTienN, TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongN, g) * TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.GiaVonN, g));
        g.SetValue(EvteRo.Pos_Modules.Cols.ThanhTienX, TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongX, g) * TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.GiaVonX, g));
        TinhTongTien();
    }

    /// <summary>
    /// Unlike BindingNhapFromXuat, this overwrites the receipt quantities unconditionally,
    /// computing them from the receipt dimensions and SoLuongCWN. SoLuongN takes the square-meter
    /// value.
    /// </summary>
    private void TinhSLNhap()
    {
        double doDai = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoDaiN, g);
        double doRong = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoRongN, g);
        double doDay = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.DoDayN, g);
        double slcw = TalriRo.CoreCols.GetDouble(EvteRo.Pos_Modules.Cols.SoLuongCWN, g);

        TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongN, g, TalriRo.Fields.GetSoLuongM2(doDai, doRong, slcw));
        TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongMN, g, TalriRo.Fields.GetSoLuongM(doDai, slcw));
        TalriRo.CoreCols.SetValue(EvteRo.Pos_Modules.Cols.SoLuongM3N, g, TalriRo.Fields.GetSoLuongM3(doDai, doRong, doDay, slcw));
    }

    /// <summary>
    /// The column name is lower-cased before matching. The unit columns get a list of units valid
    /// for the row's item code, and the item code columns get the hidden pickers as editors.
    /// </summary>
    private void g_StartEdit(object sender, RowColEventArgs e)
    {
        var iCol = g.Cols[e.Col].Name.ToLower();

        if (TalriRo.CoreCols.Is("tendvtn", iCol))
        {
            // The unit list is fetched again each time editing starts, so it always matches the
            // item currently in MaHangN. Code is stored and Name is shown.
            var dt = DanhMucs.GetCodeName_DVTTheoMaHang(Convert.ToString(g[this.g.Row, "MaHangN"]));
            this.cboDVTN.DataSource = dt;
            this.cboDVTN.DisplayMember = TalriRo.Cols.Name;
            this.cboDVTN.ValueMember = TalriRo.Cols.Code;
            this.g.Editor = cboDVTN;
        }

        if (TalriRo.CoreCols.Is("tendvtx", iCol))
        {
            var dt = DanhMucs.GetCodeName_DVTTheoMaHang(Convert.ToString(g[this.g.Row, "MaHangX"]));
            this.cboDVTX.DataSource = dt;
            this.cboDVTX.DisplayMember = TalriRo.Cols.Name;
            this.cboDVTX.ValueMember = TalriRo.Cols.Code;
            this.g.Editor = cboDVTX;
        }
        else if (TalriRo.CoreCols.Is("MaHangN", iCol))
        {
            // The picker opens with the cell's current code, or an empty string when the cell has
            // none.
            this.cboMaHangN.StartEdit(g.GetValueString("MaHangN", ""));
            this.g.Editor = cboMaHangN;
        }
        else if (TalriRo.CoreCols.Is("MaHangX", iCol))
        {
            this.cboMaHangX.StartEdit(g.GetValueString("MaHangX", ""));
            this.g.Editor = cboMaHangX;
        }
    }
    #endregion

}
