/*
 * Runs a stock document that takes goods out of one warehouse and puts them into another, possibly
 * under a different item code. Each grid row holds both the outgoing (X) side and the incoming (N)
 * side. The static factories choose the document kind and its counter. Grid events fill receipt
 * cells from issue cells, recompute quantities from dimensions, and refresh line amounts and the
 * four footer totals. On save, CheckDataBeforeSave gates the write, GetDataForSave completes the
 * rows, and UpdatePNKPXK builds or refreshes a linked receipt and a linked issue document before
 * this document's own header and items are written.
 */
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
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// Form for one document of either S01F_PhieuCKhoCMaType kind; the kind changes the LoaiCT
    /// written on save and the counter used for numbering.
    /// </summary>
    public class S01F_PhieuCKhoCMa : SydaraFormChungTu
    {
        /// <summary>
        /// Document kind. The constructor sets GCCM and the GCCM and CKCM factories overwrite it,
        /// so a form built with new directly stays GCCM.
        /// </summary>
        private S01F_PhieuCKhoCMaType CKhoCMaType;
        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// cboDVTN, cboDVTX, cboMaHangN and cboMaHangX are hidden on the item tab and become
        /// in-cell editors of g in g_StartEdit.
        /// </summary>
        private System.Windows.Forms.ComboBox cboDVTCWX;
        private System.Windows.Forms.ComboBox cboDVTX;
        private SydaraComboBox cboMaHangN;
        /// <summary>
        /// Footer totals filled by TinhTongTien; UpdatePNKPXK copies whatever they show at save
        /// time into the headers of the linked receipt and issue.
        /// </summary>
        private SydaraNumber txtTongTienN;
        private SydaraNumber txtTongSLN;
        private SydaraComboBox cboMaHangX;
        private System.Windows.Forms.ComboBox cboDVTCWN;
        private System.Windows.Forms.ComboBox cboDVTN;
        private SydaraNumber txtTongTienX;
        private SydaraNumber txtTongSLX;
        #region Declare

        #region Header columns.

        /// <summary>
        /// The four attribute kinds used here match by name the four categories GetPanels returns;
        /// the first argument matches header column names such as MaKH, which btnF9_Click reads
        /// from Entity.dtInfo.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.Large)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("KhoXuat", typeof(LookupKho), Label = "Kho xuất", Width = FieldWidth.Large)]
        public SydaraComboBox cboKhoXuat { get; set; }
        [FieldTLeft("KhoNhap", typeof(LookupKho), Label = "Kho nhập", Width = FieldWidth.Large)]
        public SydaraComboBox cboKhoNhap { get; set; }
        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Công trình", Width = FieldWidth.Large)]
        public SydaraComboBox cboMaDA { get; set; }
        [FieldTLeft("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Large)]
        public SydaraComboBox cboMaHopDong { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Default)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Default)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Default)]
        public DateTimeEditor dtpNgayLap { get; set; }
        [FieldTRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Default)]
        public DateTimeEditor dtpNgayHT { get; set; }



        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Default)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Default)]
        public TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Default)]
        public TextEditor txtField2 { get; set; }
        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Default)]
        public TextEditor txtField3 { get; set; }
        [FieldBRight("ID2PX", Label = "Phiếu xuất", Width = FieldWidth.Default)]
        public TextEditor txtID2PX { get; set; }
        [FieldBRight("ID2PN", Label = "Phiêu nhập", Width = FieldWidth.Default)]
        public TextEditor txtID2PN { get; set; }

        /// <summary>
        /// Read-only on screen; NewMode fills it from the current user's MaCNBP.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Default)]
        public TextEditor txtMaCNBP { get; set; }
        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Default)]
        public DropdownEditor cboTrangThaiCT { get; set; }
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Default)]
        public AdaCheckBox chkKhoaSo { get; set; }
        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Default)]
        public TextEditor txtField4 { get; set; }
        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Default)]
        public TextEditor txtField5 { get; set; }
        /// <summary>
        /// True when the form handles the GCCM kind.
        /// </summary>
        protected bool IsGCCM => CKhoCMaType == S01F_PhieuCKhoCMaType.GCCM;
        #endregion
        /// <summary>
        /// GCCM goes to the GCCM factory; every other type value yields a CKCM form.
        /// </summary>
        public static S01F_PhieuCKhoCMa Build(S01F_PhieuCKhoCMaType type, string MaPhieu = "", bool copy = false)
        {
            if (type == S01F_PhieuCKhoCMaType.GCCM) return GCCM(MaPhieu);
            return CKCM(MaPhieu);
        }
        /// <summary>
        /// Counter is assigned after the constructor has run, so this value replaces any default
        /// the constructor set.
        /// </summary>
        public static S01F_PhieuCKhoCMa GCCM(string MaPhieu = "")
        {
            var form = new S01F_PhieuCKhoCMa(MaPhieu);
            form.CKhoCMaType = S01F_PhieuCKhoCMaType.GCCM;
            form.Counter = ModCounter.GiaCongChuyenMa;
            return form;
        }
        /// <summary>
        /// Same as GCCM but with the CKCM kind and the ChuyenKhoChuyenMa counter, which replaces
        /// the GiaCongChuyenMa default from the constructor.
        /// </summary>
        public static S01F_PhieuCKhoCMa CKCM(string MaPhieu = "")
        {
            var form = new S01F_PhieuCKhoCMa(MaPhieu);
            form.CKhoCMaType = S01F_PhieuCKhoCMaType.CKCM;
            form.Counter = ModCounter.ChuyenKhoChuyenMa;
            return form;
        }
        #endregion
        #region Init
        /// <summary>
        /// An empty MaPhieu opens a new document; any other value is taken as the ID1 of an
        /// existing one and opens it in edit mode. The counter defaults to GiaCongChuyenMa only
        /// when none is set yet.
        /// </summary>
        public S01F_PhieuCKhoCMa(string MaPhieu = "", bool copy = false)
        {
            CKhoCMaType = S01F_PhieuCKhoCMaType.GCCM;
            InitializeComponent();

            strID1 = MaPhieu;
            Mode = string.IsNullOrEmpty(MaPhieu) ? Status_Form.New : Status_Form.Edit;
            if (Counter == null) Counter = ModCounter.GiaCongChuyenMa;
            Entity.ID2ByCreateDate = true;

            // Stored procedures used to load the header and the item rows of this document kind.
            entity.SqlGetInfo = "S01S_GetDataInfo_PhieuCKhoCMa";
            entity.SqlGetItem = "S01S_GetDataItem_PhieuCKhoCMa";
            entity.EntityType = EntityTableType.FixedTable_GroupTable;
        }
        /// <summary>
        /// Editing is refused when CheckKhoaSo returns true; otherwise the base checks decide.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;
            return base.PreEdit();
        }
        /// <summary>
        /// New documents are tested against CheckKhoaSo here, while PreEdit covers existing ones.
        /// All validation messages are shown in one warning and stop the save; base.BeforeSave runs
        /// only when both checks pass.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo()) return false;
            var err = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }
            return base.BeforeSave();
        }
        /// <summary>
        /// Deletion is blocked when CheckKhoaSo is true and needs the user's confirmation; it
        /// removes the document by strID1 through PosKhos.DeletePhieuCKCMa, then closes the form.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;
            if (Msg.ConfirmDelete(txtID2.Text) != DialogResult.Yes) return;

            PosKhos.DeletePhieuCKCMa(strID1);
            Msg.DeleteOk();
            DoClose();
        }
        /// <summary>
        /// Works on copies, so the added TenKH column never reaches the bound tables. TenKH comes
        /// from the customer catalogue's TenKH_V for the header's MaKH; with no header row or no
        /// match it stays unset. The tables are renamed Info and Item, the names the report
        /// receives, alongside the Company table.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dt1 = Entity.dtInfo.Copy(), dt2 = Entity.dtItem.Copy();
            DataUtil.AddColumn(dt1, "TenKH");
            if (Entity.dtInfo.Rows.Count > 0)
            {
                var dtdt = DanhMucs.GetDataInfo_KhachHang(Convert.ToString(Entity.dtInfo.Rows[0]["MaKH"]));
                if (dtdt.Rows.Count > 0) dt1.Rows[0]["TenKH"] = dtdt.Rows[0]["TenKH_V"];
            }

            dt1.TableName = "Info";
            dt2.TableName = "Item";

            frmReport.ShowReportWithMeta(this, new DataSet { Tables = { dt1, dt2 } },
       Name,
       new ReportRequest { TableCompany = "Company" });
        }
        #endregion

        #region Form

        /// <summary>
        /// Assigns lookup sources to the header combos, then wires the two in-grid product pickers.
        /// On a selection, each picker writes code, name, units and conversion factor into the
        /// current row of g, tags the row with strID1, and moves editing to the quantity column of
        /// the same side.
        /// </summary>
        protected override void Setupform()
        {
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboKhoNhap.LookupKey = cboKhoXuat.LookupKey = typeof(LookupKho);
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);

            cboMaHangN.LookupKey = typeof(LookupGridHangHoaMua);
            cboMaHangN.OnSelectedItem = (dr) =>
            {
                if (dr != null)
                {
                    try
                    {
                        // Redraw stays off while several cells change and is restored in finally
                        // even when a write throws, so the grid does not stay frozen.
                        g.Redraw = false;
                        g.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                        g[g.Row, "TenHangN"] = CoreCols.GetString("Name", dr);
                        g[g.Row, "MaHangN"] = CoreCols.GetString("Code", dr);
                        g[g.Row, "MaDVTCWN"] = dr["MaDVTCW"];
                        g[g.Row, "HSQDCWN"] = dr["HSQDCW"];

                        var dvt = CoreCols.GetString("DVT", dr);
                        g[g.Row, "MaDVTN"] = dvt;
                        // The unit code goes to MaDVTN and its display name to TenDVTN, the column
                        // that g_StartEdit later edits through cboDVTN.
                        g[g.Row, "TenDVTN"] = PosUIHelper.GetTenDVT(dvt);
                        g[g.Row, "ID1"] = strID1;
                        g.StartEditCol("SoLuongN");
                    }
                    finally { g.Redraw = true; }
                }
            };
            cboMaHangX.LookupKey = typeof(LookupGridHangHoaMua);
            // Mirrors the receipt picker for the X columns and also copies GiaBanSi into GiaVonX.
            // BindingNhapFromXuat later takes that cost for GiaVonN while GiaVonN is still 0 or
            // less.
            cboMaHangX.OnSelectedItem = (dr) =>
            {
                if (dr != null)
                {
                    try
                    {
                        g.Redraw = false;
                        g.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                        g[g.Row, "TenHangX"] = CoreCols.GetString("Name", dr);
                        g[g.Row, "MaHangX"] = CoreCols.GetString("Code", dr);
                        g[g.Row, "TenHangX"] = CoreCols.GetString("Name", dr);
                        g[g.Row, "MaHangX"] = CoreCols.GetString("Code", dr);

                        g[g.Row, "MaDVTCWX"] = dr["MaDVTCW"];
                        g[g.Row, "HSQDCWX"] = dr["HSQDCW"];

                        var dvt = CoreCols.GetString("DVT", dr);
                        g[g.Row, "MaDVTX"] = dvt;
                        g[g.Row, "TenDVTX"] = PosUIHelper.GetTenDVT(dvt);
                        g[g.Row, "ID1"] = strID1;
                        g[g.Row, "GiaVonX"] = dr["GiaBanSi"];
                        g.StartEditCol("SoLuongX");

                    }
                    finally { g.Redraw = true; }
                }
            };
            // Lot pickers for the issue lot and the receipt lot columns.
            LotDateLookup.ComboGrid_LotDate(g, "SoLotX");
            LotDateLookup.ComboGrid_LotDate(g, "SoLotN");

            // The status list is loaded for the code of entity.Counter, so it depends on which
            // counter is set when this runs.
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
        }
        /// <summary>
        /// Panel order used for the header layout: top left, top right, bottom left, bottom right.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>()
            {
                FieldCategory.Left,
                FieldCategory.Right,
                FieldCategory.BottomLeft,
                FieldCategory.BottomRight
            };
        }
        /// <summary>
        /// Disables the creator field whatever IsEnable is, and does not call the base method.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (cboMaNVLap != null) cboMaNVLap.Enabled = false;
        }
        #endregion

        #region Method
        /// <summary>
        /// Collects every header problem into one message and records in errCtrl the first failing
        /// control so that focus lands there. An empty grid adds a message without moving focus.
        /// The item scan stops at the first accessible row lacking MaHangX or MaHangN. Because row
        /// counts accessible rows from 0, the first such row is reported as row 0. An empty return
        /// means the checks passed.
        /// </summary>
        string CheckDataBeforeSave()
        {
            string err = "";
            int errCtrl = 0;
            if (txtID2.IsEmpty)
            {
                err = "Chưa nhập mã phiếu.\r\n";
                if (errCtrl == 0) errCtrl = 1;
            }
            string mess = "";
            if (!txtID2.IsValidNhapMa(ref mess))
            {
                err += "Mã phiếu " + mess + "\r\n";
                if (errCtrl == 0) errCtrl = 1;
            }
            if (cboKhoNhap.IsEmpty)
            {
                err += "Chưa chọn kho nhập.\r\n";
                if (errCtrl == 0) errCtrl = 2;
            }
            if (cboKhoXuat.IsEmpty)
            {
                err += "Chưa chọn kho xuất.\r\n";
                if (errCtrl == 0) errCtrl = 3;
            }
            if (g.IsEmpty) err += "Chưa nhập hàng hoá.\r\n";
            if (dtpNgayHT.IsEmpty)
            {
                err += "Ngày HT không được để trống.";
                if (errCtrl == 0) errCtrl = 5;
            }
            // Focus follows the order the checks ran: ID2, KhoNhap, KhoXuat, then NgayHT.
            switch (errCtrl)
            {
                case 1: txtID2.Focus(); break;
                case 2: cboKhoNhap.Focus(); break;
                case 3: cboKhoXuat.Focus(); break;
                case 4: cboMaNVLap.Focus(); break;
                case 5: dtpNgayHT.Focus(); break;
            }
            int row = 0;
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                // Rows rejected by DataUtil.CanAccess are skipped here, as in the other loops over
                // dtItem.
                if (!DataUtil.CanAccess(dr)) continue;
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaHangX"], "")) ||
                    string.IsNullOrEmpty(Fields.ToText(dr["MaHangN"], "")))
                {
                    err += $"Chưa nhập mã hàng cho dòng {row}";
                    return err;
                }
                row++;
            }
            return err;
        }
        /// <summary>
        /// Runs first in Save. It stamps the header with the kind and Huy 0, and every accessible
        /// item row with strID1 and Huy 0. A warehouse already on a row is kept, and a blank one
        /// takes the header's value. A blank receipt lot falls back to the issue lot, e.g. SoLotX
        /// "L01" with an empty SoLotN saves both as "L01".
        /// </summary>
        private void GetDataForSave()
        {
            Entity.drInfo["LoaiCT"] = (CKhoCMaType == S01F_PhieuCKhoCMaType.GCCM) ? "GCCM" : "CKCM";
            Entity.drInfo["Huy"] = 0;

            string MaKhoN = cboKhoNhap.SelectedValue;
            string MaKhoX = cboKhoXuat.SelectedValue;
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                dr["ID1"] = strID1;
                dr["Huy"] = 0;
                if (string.IsNullOrEmpty(CoreCols.GetString("MaKhoN", dr)))
                {
                    dr["MaKhoN"] = MaKhoN;
                }
                if (string.IsNullOrEmpty(CoreCols.GetString("MaKhoX", dr)))
                {
                    dr["MaKhoX"] = MaKhoX;
                }
                if (string.IsNullOrEmpty(CoreCols.GetString("SoLotN", dr)))
                {
                    dr["SoLotN"] = dr["SoLotX"];
                }
                // TenHang2 receives a copy of TenHang on every accessible row.
                CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
            }
        }
        /// <summary>
        /// Order matters. GetDataForSave fills the item fields that UpdatePNKPXK copies (MaKhoN,
        /// MaKhoX, SoLotN). UpdatePNKPXK then writes ID1PN, ID2PN, ID1PX and ID2PX onto the header
        /// before that header is written, so the links are saved in the same pass through the same
        /// db.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            UpdatePNKPXK(db);

            db.UpdateTable("select * from S01T_PhieuCKhoCMa_INFO", Entity.dtInfo);
            db.UpdateTable("select * from S01T_PhieuCKhoCMa_ITEM", Entity.dtItem);
        }
        /// <summary>
        /// Keeps one receipt (PNK, LoaiNX 0) and one issue (PXK, LoaiNX 1) in step with this form.
        /// Existing link IDs are read from the header. Any of the four tables that comes back empty
        /// gets one blank row, so row 0 exists in each below.
        /// </summary>
        void UpdatePNKPXK(DbExecutor db)
        {
            string idPN = CoreCols.GetString("ID1PN", Entity.drInfo);
            string idPX = CoreCols.GetString("ID1PX", Entity.drInfo);
            // Only ID1PN is tested: when it is set, ID1PX is used as stored; when it is blank,
            // both ID1 values come from the counters.
            if (string.IsNullOrEmpty(idPN))
            {
                idPN = ModCounter.PhieuNhapKho.GetID1(db);
                idPX = ModCounter.PhieuXuatKho.GetID1(db);
            }
            DataTable dtiPN = db.ExecProc_ReturnTable("S01S_GetDataInfo_PhieuNhapKho", "@ID1", SqlDbType.NVarChar, idPN, "@lang", SqlDbType.NVarChar, lg);
            DataTable dtItemPN = db.ExecProc_ReturnTable("S01S_GetDataItem_PhieuNhapKho", "@ID1", SqlDbType.NVarChar, idPN, "@lang", SqlDbType.NVarChar, lg);
            DataTable dtiPX = db.ExecProc_ReturnTable("S01S_GetDataInfo_PhieuXuatKho", "@ID1", SqlDbType.NVarChar, idPX, "@lang", SqlDbType.NVarChar, lg);
            DataTable dtItemPX = db.ExecProc_ReturnTable("S01S_GetDataItem_PhieuXuatKho", "@ID1", SqlDbType.NVarChar, idPX, "@lang", SqlDbType.NVarChar, lg);
            // isNew follows only the receipt header. When that header exists, no new numbers are
            // issued for either document, even if the issue header came back empty.
            bool isNew = false;
            if (dtiPN.Rows.Count <= 0)
            {
                isNew = true;
                dtiPN.Rows.Add(dtiPN.NewRow());
            }
            if (dtiPX.Rows.Count <= 0)
            {
                dtiPX.Rows.Add(dtiPX.NewRow());
            }
            if (dtItemPN.Rows.Count <= 0)
            {
                dtItemPN.Rows.Add(dtItemPN.NewRow());
            }
            if (dtItemPX.Rows.Count <= 0)
            {
                dtItemPX.Rows.Add(dtItemPX.NewRow());
            }

            var id = this.strID1;
            var id2 = txtID2.Text;
            var makhoN = cboKhoNhap.SelectedValue;
            var makhoX = cboKhoXuat.SelectedValue;

            var drInfoPN = dtiPN.Rows[0];
            var drInfoPX = dtiPX.Rows[0];
            // New documents get their ID1, the next ID2 and the current time as posting and
            // creation dates. The four link values are written onto this form's header, and only
            // then are the ID1 and ID2 counters of both kinds advanced, all through the same db.
            if (isNew)
            {
                CoreCols.SetValue(Cols.ID1, drInfoPN, idPN);
                var id2PN = ModCounter.PhieuNhapKho.GetID2(db);
                CoreCols.SetValue(Cols.ID2, drInfoPN, id2PN);
                CoreCols.SetValue(Cols.NgayHT, drInfoPN, DateTime.Now);
                CoreCols.SetValue(Cols.NgayLap, drInfoPN, DateTime.Now);

                CoreCols.SetValue(Cols.LoaiCT, drInfoPN, "PNK");

                CoreCols.SetValue(Cols.ID1, drInfoPX, idPX);
                var id2PX = ModCounter.PhieuXuatKho.GetID2(db);
                CoreCols.SetValue(Cols.ID2, drInfoPX, id2PX);
                CoreCols.SetValue(Cols.NgayHT, drInfoPX, DateTime.Now);
                CoreCols.SetValue(Cols.NgayLap, drInfoPX, DateTime.Now);

                CoreCols.SetValue(Cols.LoaiCT, drInfoPX, "PXK");

                CoreCols.SetValue("ID1PN", Entity.dtInfo.Rows[0], idPN);
                CoreCols.SetValue("ID2PN", Entity.dtInfo.Rows[0], id2PN);
                CoreCols.SetValue("ID1PX", Entity.dtInfo.Rows[0], idPX);
                CoreCols.SetValue("ID2PX", Entity.dtInfo.Rows[0], id2PX);

                ModCounter.PhieuNhapKho.IncreID1(db);
                ModCounter.PhieuNhapKho.IncreID2(db);
                ModCounter.PhieuXuatKho.IncreID1(db);
                ModCounter.PhieuXuatKho.IncreID2(db);
            }

            // Refreshed on every save, new or not: the description naming this document's code,
            // the footer totals, back-references to this document, direction, warehouse, and the
            // shared creator, partner, project and contract.
            CoreCols.SetValue(Cols.GhiChu, drInfoPN, "Nhập kho từ phiếu " + txtID2.Text);
            CoreCols.SetValue("TongTien", drInfoPN, txtTongTienN.NumValue);
            CoreCols.SetValue("TongSL", drInfoPN, txtTongSLN.NumValue);
            CoreCols.SetValue(Cols.ID1Ref, drInfoPN, id);
            CoreCols.SetValue(Cols.ID2Ref, drInfoPN, id2);

            CoreCols.SetValue(Cols.LoaiNX, drInfoPN, 0);
            CoreCols.SetValue(Cols.Huy, drInfoPN, 0);
            CoreCols.SetValue("KhoNhap", drInfoPN, makhoN);
            CoreCols.SetValue("MaNVLap", drInfoPN, cboMaNVLap.SelectedValue);
            CoreCols.SetValue("MaKH", drInfoPN, cboMaKH.SelectedValue);
            CoreCols.SetValue(Cols.MaDA, drInfoPN, cboMaDA.SelectedValue);
            CoreCols.SetValue(Cols.MaHopDong, drInfoPN, cboMaHopDong.SelectedValue);
            CoreCols.SetValue(Cols.GhiChu, drInfoPX, "Xuất kho từ phiếu " + txtID2.Text);
            CoreCols.SetValue("TongTien", drInfoPX, txtTongTienX.NumValue);
            CoreCols.SetValue("TongSL", drInfoPX, txtTongSLX.NumValue);
            CoreCols.SetValue(Cols.ID1Ref, drInfoPX, id);
            CoreCols.SetValue(Cols.ID2Ref, drInfoPX, id2);

            CoreCols.SetValue(Cols.LoaiNX, drInfoPX, 1);
            CoreCols.SetValue(Cols.Huy, drInfoPX, 0);
            CoreCols.SetValue("KhoXuat", drInfoPX, makhoX);
            CoreCols.SetValue("MaNVLap", drInfoPX, cboMaNVLap.SelectedValue);
            CoreCols.SetValue("MaKH", drInfoPX, cboMaKH.SelectedValue);
            CoreCols.SetValue(Cols.MaDA, drInfoPX, cboMaDA.SelectedValue);
            CoreCols.SetValue(Cols.MaHopDong, drInfoPX, cboMaHopDong.SelectedValue);
            // Items are matched by position: row n of Entity.dtItem writes row n of both generated
            // item tables. Rows of this form that cannot be accessed delete the row at the same
            // index from each.
            int row = -1;
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                row++;
                //xoá//
                if (!DataUtil.CanAccess(dr))
                {
                    // The bounds checks skip positions beyond what the linked item tables hold;
                    // nothing is deleted there.
                    if (row < dtItemPN.Rows.Count) dtItemPN.Rows[row].Delete();
                    if (row < dtItemPX.Rows.Count) dtItemPX.Rows[row].Delete();
                }
                else
                {
                    DataRow drItemPN = null;
                    if (row < dtItemPN.Rows.Count) drItemPN = dtItemPN.Rows[row];
                    else
                    {
                        // Example: this form has 3 accessible rows and each linked item table
                        // holds 1 row (the placeholder added above counts). Row 0 is overwritten,
                        // and rows 1 and 2 are appended.
                        drItemPN = dtItemPN.NewRow();
                        dtItemPN.Rows.Add(drItemPN);
                    }

                    // The receipt line takes every N column. CongThuc is shared by both lines, and
                    // the issue line below mirrors this one with the X columns and LoaiNX 1.
                    drItemPN["ID1"] = idPN;
                    drItemPN["ID1Ref"] = id;
                    drItemPN["ID2Ref"] = id2;
                    drItemPN["STTien"] = false;
                    drItemPN["LoaiNX"] = 0;
                    drItemPN["Huy"] = 0;
                    drItemPN["MaHang"] = dr["MaHangN"];
                    drItemPN["TenHang"] = dr["TenHangN"];
                    drItemPN["MaKho"] = dr["MaKhoN"];
                    drItemPN["MaDVT"] = dr["MaDVTN"];
                    drItemPN["MaDVTCW"] = dr["MaDVTCWN"];
                    drItemPN["SoLuongCW"] = dr["SoLuongCWN"];
                    drItemPN["HSQDCW"] = dr["HSQDCWN"];
                    drItemPN["SoLuong"] = dr["SoLuongN"];
                    drItemPN["GiaVon"] = dr["GiaVonN"];
                    drItemPN["ThanhTien"] = dr["ThanhTienN"];
                    drItemPN["DoDai"] = dr["DoDaiN"];
                    drItemPN["DoRong"] = dr["DoRongN"];
                    drItemPN["DoDay"] = dr["DoDayN"];
                    drItemPN["SoLuongM"] = dr["SoLuongMN"];
                    drItemPN["SoLuongM3"] = dr["SoLuongM3N"];
                    drItemPN["CongThuc"] = dr["CongThuc"];
                    drItemPN["IdLot"] = dr["IdLotN"];
                    drItemPN["SoLot"] = dr["SoLotN"];
                    drItemPN["HanDung"] = dr["HanDungN"];
                    DataRow drItemPX = null;
                    if (row < dtItemPX.Rows.Count) drItemPX = dtItemPX.Rows[row];
                    else
                    {
                        drItemPX = dtItemPX.NewRow();
                        dtItemPX.Rows.Add(drItemPX);
                    }
                    drItemPX["ID1"] = idPX;
                    drItemPX["ID1Ref"] = id;
                    drItemPX["ID2Ref"] = id2;
                    drItemPX["STTien"] = false;
                    drItemPX["Huy"] = 0;
                    drItemPX["LoaiNX"] = 1;
                    drItemPX["MaHang"] = dr["MaHangX"];
                    drItemPX["TenHang"] = dr["TenHangX"];
                    drItemPX["MaKho"] = dr["MaKhoX"];
                    drItemPX["MaDVT"] = dr["MaDVTX"];
                    drItemPX["MaDVTCW"] = dr["MaDVTCWX"];
                    drItemPX["SoLuongCW"] = dr["SoLuongCWX"];
                    drItemPX["HSQDCW"] = dr["HSQDCWX"];
                    drItemPX["SoLuong"] = dr["SoLuongX"];
                    drItemPX["GiaVon"] = dr["GiaVonX"];
                    drItemPX["ThanhTien"] = dr["ThanhTienX"];
                    drItemPX["DoDai"] = dr["DoDaiX"];
                    drItemPX["DoRong"] = dr["DoRongX"];
                    drItemPX["DoDay"] = dr["DoDayX"];
                    drItemPX["SoLuongM"] = dr["SoLuongMX"];
                    drItemPX["SoLuongM3"] = dr["SoLuongM3X"];
                    drItemPX["CongThuc"] = dr["CongThuc"];
                    drItemPX["IdLot"] = dr["IdLotX"];
                    drItemPX["SoLot"] = dr["SoLotX"];
                    drItemPX["HanDung"] = dr["HanDungX"];
                }

            }

            // Both documents are written through the same pair of tables, the receipt's header and
            // items before those of the issue.
            db.UpdateTable("select * from S01T_PhieuNXCKho_INFO", dtiPN);
            db.UpdateTable("select * from S01T_PhieuNXCKho_ITEM", dtItemPN);
            db.UpdateTable("select * from S01T_PhieuNXCKho_INFO", dtiPX);
            db.UpdateTable("select * from S01T_PhieuNXCKho_ITEM", dtItemPX);

        }

        /// <summary>
        /// Grid layout is applied under the key "S01F_PhieuCKhoCMa.g".
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid(nameof(S01F_PhieuCKhoCMa) + ".g", 0);
        }
        /// <summary>
        /// Sums amount and quantity per side over all of Entity.dtItem, e.g. issue rows with
        /// ThanhTienX 100000 and 250000 give txtTongTienX 350000.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTienX.NumValue = DataUtil.Sum_Col(Entity.dtItem, "ThanhTienX");
            txtTongSLX.NumValue = DataUtil.Sum_Col(Entity.dtItem, "SoLuongX");

            txtTongTienN.NumValue = DataUtil.Sum_Col(Entity.dtItem, "ThanhTienN");
            txtTongSLN.NumValue = DataUtil.Sum_Col(Entity.dtItem, "SoLuongN");
        }
        /// <summary>
        /// New documents default to the logged-in employee as creator and to that user's MaCNBP.
        /// </summary>
        protected override void NewMode()
        {
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;

            SysList.Populate(this);
        }
        /// <summary>
        /// Recomputes the money totals from the rows; if either footer box disagrees, all four
        /// totals are refreshed. For a saved document (ID1 set) the new figures go straight to
        /// S01T_PhieuCKhoCMa_INFO. Only the money totals are compared, so a change in quantities
        /// alone does not trigger the refresh.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            var totalX = DataUtil.Sum_Col(Entity.dtItem, "ThanhTienX");
            var totalN = DataUtil.Sum_Col(Entity.dtItem, "ThanhTienN");
            if (txtTongTienX.NumValue != totalX || txtTongTienN.NumValue != totalN)
            {
                TinhTongTien();
                if (!string.IsNullOrEmpty(Entity.ID1))
                {
                    // FormattableString.Invariant formats the numbers with a dot decimal separator
                    // whatever the UI culture; single quotes in ID1 are doubled before it is
                    // placed in the literal.
                    string sql = FormattableString.Invariant($@"
                        UPDATE S01T_PhieuCKhoCMa_INFO
                        SET TongTienX = {txtTongTienX.NumValue},
                            TongSLX = {txtTongSLX.NumValue},
                            TongTienN = {txtTongTienN.NumValue},
                            TongSLN = {txtTongSLN.NumValue}
                        WHERE ID1 = '{Entity.ID1.Replace("'", "''")}'");

                    Db.ExecNonQuery(sql);
                }
            }
        }
        /// <summary>
        /// Edit mode starts on the receipt warehouse.
        /// </summary>
        protected override void EditMode()
        {
            cboKhoNhap.Focus();
        }

        /// <summary>
        /// Seeds each new grid row with the form's ID1, the header warehouses and zero quantities;
        /// any exception while seeding is ignored.
        /// </summary>
        void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            try
            {
                g[e.Row, "ID1"] = strID1;
                g[e.Row, "MaKhoN"] = cboKhoNhap.SelectedValue;
                g[e.Row, "MaKhoX"] = cboKhoXuat.SelectedValue;
                g[e.Row, "SoLuongN"] = 0;
                g[e.Row, "SoLuongX"] = 0;
            }
            catch { }
        }
        /// <summary>
        /// Dispatches on the edited column. The branches are tested in order and only the first
        /// match runs, so a GiaVonX edit takes the price branch and only recomputes amounts.
        /// </summary>
        void g_AfterEdit(object sender, RowColEventArgs e)
        {
            var c = g.Cols[e.Col].Name;

            // Choosing a receipt product while the receipt piece count is still 0 or less copies
            // the issue side into the receipt cells.
            if (CoreCols.Is("MaHangN", c) && !string.IsNullOrEmpty(CoreCols.GetString("MaHangN", g)))
            {
                var SLCWNhap = CoreCols.GetDouble("SoLuongCWN", g);
                if (SLCWNhap <= 0)
                {
                    BindingNhapFromXuat();//tự gán lại dữ liệu nhập theo dữ liệu xuất->tính số lượng nhập.
                }
            }
            else if (CoreCols.Is("SoLuongN", c) || CoreCols.Is("GiaVonN", c) || CoreCols.Is("SoLuongX", c) || CoreCols.Is("GiaVonX", c))
            {
                TinhThanhTien();
            }
            else if (CoreCols.Is("DoDaiN", c) || CoreCols.Is("DoRongN", c) || CoreCols.Is("DoDayN", c) || CoreCols.Is("SoLuongCWN", c))
            {
                // A receipt dimension or piece count changed, so SoLuongN and its metre and m3
                // figures are rebuilt from the N dimensions before amounts are refreshed.
                TinhSLNhap();//Theo kích thước.
                TinhThanhTien();
            }
            else if (CoreCols.Is("DoDaiX", c) || CoreCols.Is("DoRongX", c) || CoreCols.Is("DoDayX", c) || CoreCols.Is("SoLuongCWX", c) || CoreCols.Is("GiaVonX", c))
            {
                // For outgoing dimensions, SoLuongX is set to the same value as SoLuongM2X. The m3
                // figure counts the pieces, as the receipt side does.
                var dodai = CoreCols.GetDouble("DoDaiX", g);
                var dorong = CoreCols.GetDouble("DoRongX", g);
                var dodayX = CoreCols.GetDouble("DoDayX", g);
                var slcwX = CoreCols.GetDouble("SoLuongCWX", g);

                var sl2 = Fields.GetSoLuongM2(dodai, dorong, slcwX);
                var sl3 = Fields.GetSoLuongM(dodai, slcwX);
                var sl4 = Fields.GetSoLuongM3(dodai, dorong, dodayX, slcwX);

                CoreCols.SetValue("SoLuongX", g, sl2);
                CoreCols.SetValue("SoLuongM2X", g, sl2);
                CoreCols.SetValue("SoLuongMX", g, sl3);
                CoreCols.SetValue("SoLuongM3X", g, sl4);

                // Receipt cells are filled only where they are still 0 or less, then recomputed
                // from the receipt's own dimensions, so a receipt dimension that is already set
                // takes priority.
                BindingNhapFromXuat();//tự gán lại dữ liệu nhập theo dữ liệu xuất->tính số lượng nhập.
                TinhSLNhap(); //xong thì tính theo kích thước khi nhập.
                TinhThanhTien();
            }
        }
        /// <summary>
        /// Gán dữ liệu nhập theo dữ liệu xuất.
        /// </summary>
        void BindingNhapFromXuat()
        {
            string mahang = CoreCols.GetString("MaHangX", g);
            if (string.IsNullOrEmpty(mahang)) return;
            var do_dai = CoreCols.GetDouble("DoDaiX", g);
            var do_rong = CoreCols.GetDouble("DoRongX", g);
            var do_day = CoreCols.GetDouble("DoDayX", g);
            var cw = CoreCols.GetDouble("SoLuongCWX", g);
            var sl_m2 = Fields.GetSoLuongM2(do_dai, do_rong, cw);
            var sl_m = Fields.GetSoLuongM(do_dai, cw);
            var sl_m3 = Fields.GetSoLuongM3(do_dai, do_rong, do_day, cw);

            if (CoreCols.GetDouble("DoDaiN", g) <= 0) CoreCols.SetValue("DoDaiN", g, do_dai);
            if (CoreCols.GetDouble("DoRongN", g) <= 0) CoreCols.SetValue("DoRongN", g, do_rong);
            if (CoreCols.GetDouble("DoDayN", g) <= 0) CoreCols.SetValue("DoDayN", g, do_day);
            if (CoreCols.GetDouble("SoLuongCWN", g) <= 0) CoreCols.SetValue("SoLuongCWN", g, cw);
            if (CoreCols.GetDouble("SoLuongN", g) <= 0) CoreCols.SetValue("SoLuongN", g, sl_m2);
            if (CoreCols.GetDouble("SoLuongMN", g) <= 0) CoreCols.SetValue("SoLuongMN", g, sl_m);
            if (CoreCols.GetDouble("SoLuongM2N", g) <= 0) CoreCols.SetValue("SoLuongM2N", g, sl_m2);
            if (CoreCols.GetDouble("SoLuongM3N", g) <= 0) CoreCols.SetValue("SoLuongM3N", g, sl_m3);
            if (CoreCols.GetDouble("GiaVonN", g) <= 0) CoreCols.SetValue("GiaVonN", g, CoreCols.GetDouble("GiaVonX", g));
            if (CoreCols.GetDouble("ThanhTienN", g) <= 0) CoreCols.SetValue("ThanhTienN", g, CoreCols.GetDouble("ThanhTienX", g));

        }
        /// <summary>
        /// Amount equals quantity times cost on each side of the current row, e.g. SoLuongN 4 and
        /// GiaVonN 2500 give ThanhTienN 10000; the footer totals are refreshed afterwards.
        /// </summary>
        void TinhThanhTien()
        {
            g.SetValue("ThanhTienN", CoreCols.GetDouble("SoLuongN", g) * CoreCols.GetDouble("GiaVonN", g));
            g.SetValue("ThanhTienX", CoreCols.GetDouble("SoLuongX", g) * CoreCols.GetDouble("GiaVonX", g));
            TinhTongTien();
        }
        /// <summary>
        /// Receipt counterpart of the issue calculation in g_AfterEdit. SoLuongN gets the m2
        /// figure, and SoLuongM2N is not written here.
        /// </summary>
        void TinhSLNhap()
        {
            var dodai = CoreCols.GetDouble("DoDaiN", g);
            var dorong = CoreCols.GetDouble("DoRongN", g);
            var dodayX = CoreCols.GetDouble("DoDayN", g);
            var slcwX = CoreCols.GetDouble("SoLuongCWN", g);

            var sl2 = Fields.GetSoLuongM2(dodai, dorong, slcwX);
            var sl3 = Fields.GetSoLuongM(dodai, slcwX);
            var sl4 = Fields.GetSoLuongM3(dodai, dorong, dodayX, slcwX);

            CoreCols.SetValue("SoLuongN", g, sl2);
            CoreCols.SetValue("SoLuongMN", g, sl3);
            CoreCols.SetValue("SoLuongM3N", g, sl4);
        }
        /// <summary>
        /// Column names are lower-cased before the tests. Unit cells get the list of units for the
        /// row's product on the same side, shown by Name and stored by Code. Product-code cells
        /// open the lookup picker at the current code, and its OnSelectedItem handler from
        /// Setupform then fills the row.
        /// </summary>
        void g_StartEdit(object sender, RowColEventArgs e)
        {
            var c = g.Cols[e.Col].Name.ToLower();
            if (CoreCols.Is("tendvtn", c))
            {
                var dt = DanhMucs.GetCodeName_DVTTheoMaHang(Convert.ToString(g[g.Row, "MaHangN"]));
                cboDVTN.DataSource = dt;
                cboDVTN.DisplayMember = "Name";
                cboDVTN.ValueMember = "Code";
                g.Editor = cboDVTN;
            }
            if (CoreCols.Is("tendvtx", c))
            {
                var dt = DanhMucs.GetCodeName_DVTTheoMaHang(Convert.ToString(g[g.Row, "MaHangX"]));
                cboDVTX.DataSource = dt;
                cboDVTX.DisplayMember = "Name";
                cboDVTX.ValueMember = "Code";
                g.Editor = cboDVTX;
            }
            else if (CoreCols.Is("MaHangN", c))
            {
                cboMaHangN.StartEdit(g.GetValueString("MaHangN"));
                g.Editor = cboMaHangN;
            }
            else if (CoreCols.Is("MaHangX", c))
            {
                cboMaHangX.StartEdit(g.GetValueString("MaHangX"));
                g.Editor = cboMaHangX;
            }
            
        }
        #endregion

        #region Designer
        /// <summary>
        /// Releases the designer container, then lets the base form dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It adds the footer total boxes, read-only through AllowEdit false, to
        /// pnlBottom, places the hidden editors on the item tab, sizes grid g with Rows.Count 51,
        /// and hooks its StartEdit, AfterEdit and AfterAddRow events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboDVTCWX = new System.Windows.Forms.ComboBox();
            this.cboDVTX = new System.Windows.Forms.ComboBox();
            this.cboMaHangN = new PrineVo.SydaraComboBox();
            this.txtTongTienN = new PrineVo.SydaraNumber();
            this.txtTongSLN = new PrineVo.SydaraNumber();
            this.cboMaHangX = new PrineVo.SydaraComboBox();
            this.cboDVTCWN = new System.Windows.Forms.ComboBox();
            this.cboDVTN = new System.Windows.Forms.ComboBox();
            this.txtTongTienX = new PrineVo.SydaraNumber();
            this.txtTongSLX = new PrineVo.SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTienX);
            this.pnlBottom.Controls.Add(this.txtTongSLX);
            this.pnlBottom.Controls.Add(this.txtTongTienN);
            this.pnlBottom.Controls.Add(this.txtTongSLN);
            this.pnlBottom.Location = new System.Drawing.Point(2, 637);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSLN, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienN, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSLX, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienX, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 210);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 423);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.cboDVTCWN);
            this.tabPageInfo.Controls.Add(this.cboDVTN);
            this.tabPageInfo.Controls.Add(this.cboMaHangX);
            this.tabPageInfo.Controls.Add(this.cboMaHangN);
            this.tabPageInfo.Controls.Add(this.cboDVTCWX);
            this.tabPageInfo.Controls.Add(this.cboDVTX);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 381);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboDVTX, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboDVTCWX, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboMaHangN, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboMaHangX, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboDVTN, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboDVTCWN, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 381);
            // 
            // g
            // 
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.Location = new System.Drawing.Point(-2, 3);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.Size = new System.Drawing.Size(1232, 375);
            this.g.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_StartEdit);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // cboDVTCWX
            // 
            this.cboDVTCWX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDVTCWX.FormattingEnabled = true;
            this.cboDVTCWX.Location = new System.Drawing.Point(194, 182);
            this.cboDVTCWX.Name = "cboDVTCWX";
            this.cboDVTCWX.Size = new System.Drawing.Size(121, 23);
            this.cboDVTCWX.TabIndex = 319;
            this.cboDVTCWX.Tag = "N";
            this.cboDVTCWX.Visible = false;
            // 
            // cboDVTX
            // 
            this.cboDVTX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDVTX.FormattingEnabled = true;
            this.cboDVTX.Location = new System.Drawing.Point(194, 153);
            this.cboDVTX.Name = "cboDVTX";
            this.cboDVTX.Size = new System.Drawing.Size(121, 23);
            this.cboDVTX.TabIndex = 317;
            this.cboDVTX.Tag = "N";
            this.cboDVTX.Visible = false;
            // 
            // cboMaHangN
            // 
            this.cboMaHangN.aaCodeWidth = 140;
            this.cboMaHangN.aaLabel = "Label1";
            this.cboMaHangN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHangN.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHangN.Label = "Label1";
            this.cboMaHangN.Location = new System.Drawing.Point(45, 52);
            this.cboMaHangN.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHangN.Name = "cboMaHangN";
            this.cboMaHangN.aaLabelWidth = 0;
            this.cboMaHangN.Size = new System.Drawing.Size(407, 25);
            this.cboMaHangN.TabIndex = 320;
            this.cboMaHangN.Visible = false;
            // 
            // txtTongTienN
            // 
            this.txtTongTienN.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienN.AllowEdit = false;
            this.txtTongTienN.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienN.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienN.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtTongTienN.Label = "Tổng tiền nhập";
            this.txtTongTienN.Location = new System.Drawing.Point(922, 5);
            this.txtTongTienN.Name = "txtTongTienN";
            this.txtTongTienN.NumValue = 0D;
            this.txtTongTienN.Size = new System.Drawing.Size(303, 24);
            this.txtTongTienN.TabIndex = 35;
            // 
            // txtTongSLN
            // 
            this.txtTongSLN.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSLN.AllowEdit = false;
            this.txtTongSLN.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSLN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSLN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSLN.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSLN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSLN.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongSLN.Label = "Tổng SL nhập";
            this.txtTongSLN.Location = new System.Drawing.Point(654, 5);
            this.txtTongSLN.Name = "txtTongSLN";
            this.txtTongSLN.NumValue = 0D;
            this.txtTongSLN.Size = new System.Drawing.Size(249, 24);
            this.txtTongSLN.TabIndex = 36;
            // 
            // cboMaHangX
            // 
            this.cboMaHangX.aaCodeWidth = 140;
            this.cboMaHangX.aaLabel = "Label1";
            this.cboMaHangX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHangX.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHangX.Label = "Label1";
            this.cboMaHangX.Location = new System.Drawing.Point(45, 74);
            this.cboMaHangX.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHangX.Name = "cboMaHangX";
            this.cboMaHangX.aaLabelWidth = 0;
            this.cboMaHangX.Size = new System.Drawing.Size(407, 25);
            this.cboMaHangX.TabIndex = 322;
            this.cboMaHangX.Visible = false;
            // 
            // cboDVTCWN
            // 
            this.cboDVTCWN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDVTCWN.FormattingEnabled = true;
            this.cboDVTCWN.Location = new System.Drawing.Point(57, 182);
            this.cboDVTCWN.Name = "cboDVTCWN";
            this.cboDVTCWN.Size = new System.Drawing.Size(121, 23);
            this.cboDVTCWN.TabIndex = 324;
            this.cboDVTCWN.Tag = "N";
            this.cboDVTCWN.Visible = false;
            // 
            // cboDVTN
            // 
            this.cboDVTN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDVTN.FormattingEnabled = true;
            this.cboDVTN.Location = new System.Drawing.Point(57, 153);
            this.cboDVTN.Name = "cboDVTN";
            this.cboDVTN.Size = new System.Drawing.Size(121, 23);
            this.cboDVTN.TabIndex = 323;
            this.cboDVTN.Tag = "N";
            this.cboDVTN.Visible = false;
            // 
            // txtTongTienX
            // 
            this.txtTongTienX.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienX.AllowEdit = false;
            this.txtTongTienX.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienX.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienX.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienX.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtTongTienX.Label = "Tổng tiền xuất";
            this.txtTongTienX.Location = new System.Drawing.Point(331, 5);
            this.txtTongTienX.Name = "txtTongTienX";
            this.txtTongTienX.NumValue = 0D;
            this.txtTongTienX.Size = new System.Drawing.Size(312, 24);
            this.txtTongTienX.TabIndex = 37;
            // 
            // txtTongSLX
            // 
            this.txtTongSLX.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSLX.AllowEdit = false;
            this.txtTongSLX.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSLX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSLX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSLX.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSLX.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSLX.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongSLX.Label = "Tổng SL xuất";
            this.txtTongSLX.Location = new System.Drawing.Point(61, 5);
            this.txtTongSLX.Name = "txtTongSLX";
            this.txtTongSLX.NumValue = 0D;
            this.txtTongSLX.Size = new System.Drawing.Size(267, 24);
            this.txtTongSLX.TabIndex = 38;
            // 
            // S01F_PhieuCKhoCMa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S01F_PhieuCKhoCMa";
            this.Text = "XUẤT CHUYỂN KHO/CHUYỂN MÃ";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
