/*
 * A stock-receipt document form with a header and an item grid. The constructor picks read-only or
 * new-entry mode and keeps a copy of an optional input table, which NewMode appends to
 * Entity.dtItem with cost and amounts reset to zero. Grid edits recompute line amounts and footer
 * totals, and item rows can also be rebuilt from an order's lines through frmDDH_SelectItem. On
 * save, BeforeSave runs CheckDataBeforeSave and stops at the first set of messages. Otherwise Save
 * calls GetDataForSave to stamp header and item fields, then writes the header and item tables.
 * Printing (F9) and export (F8) work on copies of the Entity tables, so the bound data is not
 * altered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
// để sử dụng Datatable

using NLog;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

using TalriRo;
using PrineVo;
using WelteRex;
using static PrineVo.Views;
using PrineVo.Core.DataFuncs;

using EvteRo.LotDate;
using EvteRo.Pos_Kho;

namespace EvteRo.Pos_GiaCong
{
    public partial class S08F_PhieuNhapKhau : PrineVo.Forms.SydaraFormChungTu
    {
        /// <summary>
        /// Copy of the table given to the constructor, or null when none was given. Because it is a
        /// copy, later changes to the caller's table do not reach it. It is read only by
        /// InputDataItem.
        /// </summary>
        private DataTable dtInput;
        /// <summary>
        /// Optional callback that receives this form near the end of NewMode, after the employee
        /// combo is set and SysList.Populate has run, and before attachments load. When no callback
        /// is set, nothing is invoked.
        /// </summary>
        public Action<S08F_PhieuNhapKhau> OnLoadLGC;

        /// <summary>
        /// The mode is ReadOnly only when MaPhieu is non-empty and copy is false. For example,
        /// ("PN1", null, false) opens ReadOnly, while ("PN1", null, true) and ("", dt) both open
        /// NewEntry.
        /// </summary>
        public S08F_PhieuNhapKhau(string MaPhieu = "", DataTable dt = null, bool copy = false)
        {
            InitializeComponent();
            if (dt != null)
            {
                this.dtInput = dt.Copy();
            }
            this.strID1 = MaPhieu;
            this.IsCopy = copy;
            this.Mode = (!string.IsNullOrEmpty(this.strID1) && !IsCopy) ? Status_Form.ReadOnly : Status_Form.NewEntry;
            this.txtLoaiCT.Text = "PNK";
            this.Counter = ModCounter.PhieuNhapKho;
            this.txtTongSL.FormatType = AdaTxtFormat.Int;
            this.txtTongTien.FormatType = AdaTxtFormat.AmtVND;
            this.Entity.ID2ByCreateDate = true;

            this.entity.SqlGetInfo = "S01S_GetDataInfo_PhieuNhapKho";
            this.entity.SqlGetItem = "S01S_GetDataItem_PhieuNhapKho";
        }

        /// <summary>
        /// strID1 is refreshed from the hidden code box before the lookup. When GetIDRefOfPNK
        /// returns any non-empty reference, editing is refused with a warning that names that
        /// reference. Otherwise the base class decides.
        /// </summary>
        protected override bool PreEdit()
        {
            this.strID1 = this.txtID1.Text;
            string EnterID = PosKhos.GetIDRefOfPNK(this.strID1);
            if (!string.IsNullOrEmpty(EnterID))
            {
                Msg.Warning("Phiếu nhập kho từ phiếu chuyển kho/chuyển mã, không được phép sửa.\r\nChứng từ: " + EnterID);
                return false;
            }
            return base.PreEdit();
        }
        /// <summary>
        /// Any non-empty message from CheckDataBeforeSave cancels the save. The base check runs
        /// only when the message is empty.
        /// </summary>
        protected override bool BeforeSave()
        {
            string strMsg = this.CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(strMsg))
            {
                Msg.Warning(strMsg);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Deletion is handed to PosKhos.DeletePNK along with both codes and DoClose, which is
        /// passed in as a callback.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            PosKhos.DeletePNK(this.txtID1.Text, this.txtID2.Text, DoClose);
        }

        /// <summary>
        /// The print data is built from copies, so adding the TenKH column never changes
        /// Entity.dtInfo. TenKH is looked up from the first header row's MaKH and taken from
        /// TenKH_V. It stays unset when there is no header row or no matching customer.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dtInfo = this.Entity.dtInfo.Copy();
                DataUtil.AddColumn(dtInfo, "TenKH");

                if (this.Entity.dtInfo.Rows.Count > 0)
                {
                    DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(Fields.ToText(this.Entity.dtInfo.Rows[0]["MaKH"], ""));
                    if (dtKH.Rows.Count > 0)
                    {
                        dtInfo.Rows[0]["TenKH"] = dtKH.Rows[0]["TenKH_V"];
                    }
                }

                DataTable dtItem = this.Entity.dtItem.Copy();
                dtInfo.TableName = "Info";
                dtItem.TableName = "Item";
                DataSet ds = new DataSet();
                ds.Tables.Add(dtInfo);
                ds.Tables.Add(dtItem);
                // The tables are named "Info" and "Item" before being placed in the DataSet handed
                // to the report.
                PrineVo.Reports.frmReport.ShowReportWithMeta(this, ds, Name, new ReportRequest() { TableCompany = "Company" });
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }

        /// <summary>
        /// Binds the header combos and the grid's item and warehouse combos. Choosing an item in
        /// the grid calls sfBarcode_aaItemSelected.
        /// </summary>
        protected override void Setupform()
        {
            PosEditor.ComboMaster_DoiTuong(this.cboMaKH);
            PosEditor.ComboMaster_MaKho(this.cboKhoNhap);
            PosEditor.ComboMaster_MaNV(cboMaNV);
            PosEditor.ComboGrid_MaHangGiaMua(this.g, this.sfBarcode_aaItemSelected);
            PosEditor.ComboGrid_MaKho(this.g);
        }

        private void SetDataControl()
        {
            this.atuAttachment.LoadChungTu(strID1);
        }

        /// <summary>
        /// cboMaNV is disabled on every call, whatever IsEnable holds.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNV.Enabled = false;
        }

        /// <summary>
        /// Every failed check appends its message, but err keeps only the first focus target: 1 for
        /// the code box, 3 for the warehouse, 2 for the date. For example, an empty warehouse and
        /// an empty date give both messages and focus the warehouse. An empty grid adds a message
        /// but moves no focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string str = "";
            int err = 0;

            if (this.txtID2.IsEmpty)
            {
                str = "Chưa nhập mã phiếu.\r\n";
                err = 1;
            }

            string _error = "";
            // This runs even when the code is empty, so one empty code can add two messages.
            if (!this.txtID2.IsValidNhapMa(ref _error))
            {
                str = str + "Mã phiếu " + _error + "\r\n";
                if (err == 0) { err = 1; }
            }

            if (this.cboKhoNhap.IsEmpty)
            {
                str += "Chưa chọn kho hàng.\r\n";
                if (err == 0) { err = 3; }
            }

            if (g.IsEmpty)
            {
                str += "Chưa nhập hàng hoá.\r\n";
            }

            if (this.dtpNgayHT.IsEmpty)
            {
                str += "Ngày HT không được để trống.";
                if (err == 0) { err = 2; }
            }

            switch (err)
            {
                case 1:
                    this.txtID2.Focus();
                    break;
                case 2:
                    this.dtpNgayHT.Focus();
                    break;
                case 3:
                    this.cboKhoNhap.Focus();
                    break;
            }

            return str;
        }

        /// <summary>
        /// Sets the header's LoaiNX and Huy to 0 and KhoNhap to the chosen warehouse. It then
        /// stamps every row that DataUtil.CanAccess accepts. Both branches do the same stamping;
        /// the lot-tracking branch also assigns lot ids.
        /// </summary>
        private void GetDataForSave()
        {
            this.Entity.dtInfo.Rows[0]["LoaiNX"] = 0;
            this.Entity.dtInfo.Rows[0]["Huy"] = 0;
            this.Entity.dtInfo.Rows[0]["KhoNhap"] = this.cboKhoNhap.SelectedValue;

            // When the grid shows the MaKho column, per-row warehouses are kept and only blanks
            // take the header warehouse. When the column is hidden, every row is forced to the
            // header warehouse.
            bool _KhoOnCols = this.g.Cols["MaKho"].Visible;
            // Running lot counter, starting at 1. FillIdLotIfEmpty returns the next value, which
            // is passed into the following row's call. The dictionary is shared across all rows of
            // one save.
            int idLot1 = 1;
            if (PosThietLap.IsQLLotDate)
            {
                Dictionary<string, string> dicLotByIDRef = new Dictionary<string, string>();
                foreach (DataRow dr in Entity.dtItem.Rows)
                {
                    if (DataUtil.CanAccess(dr))
                    {
                        dr["ID1"] = this.txtID1.Text;
                        dr["LoaiNX"] = 0;
                        dr["Huy"] = 0;
                        if (_KhoOnCols)
                        {
                            if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                            {
                                dr["MaKho"] = this.cboKhoNhap.SelectedValue;
                            }
                        }
                        else
                        {
                            dr["MaKho"] = this.Entity.dtInfo.Rows[0]["KhoNhap"];
                        }
                        // A 14-digit local timestamp in yyyyMMddHHmmss form. Rows stamped in the
                        // same loop can differ by a second.
                        dr["Field5"] = DateTime.Now.ToString("yyyyMMddHHmmss");

                        idLot1 = LotDateHelper.FillIdLotIfEmpty(dr, idLot1,
                            g.FindCombo("MaBienThe").DataSource, "PNK", dicLotByIDRef);
                    }
                }
            }
            else
            {
                foreach (DataRow dr in Entity.dtItem.Rows)
                {
                    if (DataUtil.CanAccess(dr))
                    {
                        dr["ID1"] = this.txtID1.Text;
                        dr["LoaiNX"] = 0;
                        dr["Huy"] = 0;
                        if (_KhoOnCols)
                        {
                            if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                            {
                                dr["MaKho"] = this.cboKhoNhap.SelectedValue;
                            }
                        }
                        else
                        {
                            dr["MaKho"] = this.Entity.dtInfo.Rows[0]["KhoNhap"];
                        }
                        dr["Field5"] = DateTime.Now.ToString("yyyyMMddHHmmss");
                    }
                }
            }
        }

        /// <summary>
        /// GetDataForSave must run first so that ID1, LoaiNX, Huy and MaKho are filled before the
        /// writes. The header is written before the items, both through the same executor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            this.GetDataForSave();

            db.UpdateTable("select * from S01T_PhieuNXCKho_INFO", this.Entity.dtInfo);
            db.UpdateTable("select * from S01T_PhieuNXCKho_ITEM", this.Entity.dtItem);
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S08F_PhieuNhapKhau.g");
        }

        /// <summary>
        /// The footer totals are column sums over Entity.dtItem: ThanhTien for the amount and
        /// SoLuong for the quantity.
        /// </summary>
        protected override void TinhTongTien()
        {
            this.txtTongTien.Text = Convert.ToString(DataUtil.Sum_Col(this.Entity.dtItem, "ThanhTien"));
            this.txtTongSL.Text = Convert.ToString(DataUtil.Sum_Col(this.Entity.dtItem, "SoLuong"));
        }

        /// <summary>
        /// Does nothing when no table was passed in. Each input row is copied over the input
        /// table's columns, and DVT is resolved by PosUIHelper.SetDvt. The input warehouse is kept
        /// when it is non-blank; otherwise the combo's warehouse is used. Cost, amount, STTien,
        /// LoaiNX and Huy are reset to 0, so the new rows contribute zero to the amount total.
        /// </summary>
        private void InputDataItem()
        {
            if (this.dtInput == null) return;

            List<string> cols = DataUtil.GetColumns(dtInput);
            foreach (DataRow drInput in this.dtInput.Rows)
            {
                DataRow drNew = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(drInput, drNew, cols);

                string DVT = PosUIHelper.SetDvt(drInput, drNew, "DVT");
                drNew["DVT"] = DVT;

                if (!string.IsNullOrEmpty(Fields.ToText(drInput["MaKho"], "")))
                {
                    drNew["MaKho"] = drInput["MaKho"];
                    drNew["TenKho"] = drInput["TenKho"];
                }
                else
                {
                    drNew["MaKho"] = this.cboKhoNhap.SelectedValue;
                    drNew["TenKho"] = this.cboKhoNhap.SelectedName;
                }

                drNew["GiaVon"] = 0;
                drNew["ThanhTien"] = 0;
                drNew["GhiChu"] = "";
                drNew["LoaiNX"] = 0;
                drNew["STTien"] = 0;
                drNew["Huy"] = 0;

                drNew["ID1"] = this.txtID1.Text;

                this.Entity.dtItem.Rows.Add(drNew);
            }
        }

        /// <summary>
        /// Input rows are added before the current user is set as employee and before
        /// SysList.Populate, so the callback sees both the rows and the filled controls.
        /// </summary>
        protected override void NewMode()
        {
            this.InputDataItem();

            this.cboMaNV.SelectedValue = PrineVo.CurrentUser.EmpID;
            SysList.Populate(this);
            OnLoadLGC?.Invoke(this);

            this.atuAttachment.LoadChungTu(strID1);
        }
        /// <summary>
        /// Loads this document's attachments and locks the code box.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            this.txtID2.AllowEdit = false;
        }
        /// <summary>
        /// Same as read-only setup, but focus moves to the customer combo.
        /// </summary>
        protected override void EditMode()
        {
            SetDataControl();
            this.txtID2.AllowEdit = false;
            this.cboMaKH.Focus();
        }

        /// <summary>
        /// A new grid row starts with the header warehouse, the current ID1, zero quantity, cost,
        /// amount and LoaiNX, and STTien false.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            this.g[this.g.Row, "MaKho"] = this.cboKhoNhap.SelectedValue;
            this.g[this.g.Row, "TenKho"] = this.cboKhoNhap.SelectedName;
            this.g[e.Row, "ID1"] = this.txtID1.Text;
            this.g[e.Row, "SoLuong"] = 0;
            this.g[e.Row, "GiaVon"] = 0;
            this.g[e.Row, "ThanhTien"] = 0;
            this.g[e.Row, "STTien"] = false;
            this.g[e.Row, "LoaiNX"] = 0;

        }
        /// <summary>
        /// Editing quantity or cost recomputes the amount; for example, 2 × 2500 gives 5000. The
        /// totals are then refreshed. The lot helper and UpdateSoLuongM2 run after every edit,
        /// whatever the column.
        /// </summary>
        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                string ColName = this.g.Cols[e.Col].Name;

                if (CoreCols.Is("SoLuong", ColName) || CoreCols.Is("GiaVon", ColName))
                {
                    double SoLuong = Fields.ToDouble(this.g.GetValue("SoLuong"), 0);
                    double GiaVon = Fields.ToDouble(this.g.GetValue("GiaVon"), 0);
                    this.g.SetValue("ThanhTien", SoLuong * GiaVon);
                    TinhTongTien();
                }
                else if (CoreCols.Is("ThanhTien", ColName))
                {
                    double ThanhTien = Fields.ToDouble(this.g[this.g.Row, "ThanhTien"], 0);
                    double SoLuong = Fields.ToDouble(this.g.GetValue("SoLuong"), 0);
                    double GiaVon = Fields.ToDouble(this.g.GetValue("GiaVon"), 0);
                    // STTien is set only when the typed amount differs from quantity times cost, e.g.
                    // 3 × 1500 = 4500; the totals are refreshed after any amount edit.
                    if (ThanhTien != SoLuong * GiaVon)
                    {
                        this.g[this.g.Row, "STTien"] = 1;
                    }
                    TinhTongTien();
                }
                LotDateHelper.AfterEditNhap(g, ColName, false, true);
                PosGiaCongs.UpdateSoLuongM2(g, ColName);
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }

        /// <summary>
        /// Only Enter reacts. It starts editing the grid's first non-fixed cell, so typing moves
        /// from the description into the items.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) { return; }
            this.g.StartEditing(this.g.Rows.Fixed, this.g.Cols.Fixed);
        }

        /// <summary>
        /// A null selection is ignored. Otherwise the current row takes the item's code, names,
        /// size, colour and units, and GiaVon is taken from the item's GiaBanSi. Editing then moves
        /// to SoLuong.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;

            g.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
            g[g.Row, "TenHang"] = CoreCols.GetString("Name", dr);
            g[g.Row, "TenHang2"] = CoreCols.GetString("Name", dr);
            g[g.Row, "MaHang"] = CoreCols.GetString("MaHang", dr);
            g[g.Row, "TenSize"] = CoreCols.GetString("TenSize", dr);
            g[g.Row, "TenMau"] = CoreCols.GetString("TenMau", dr);
            g[g.Row, "MaDVTCW"] = CoreCols.GetString("MaDVTCW", dr);
            g[g.Row, "HSQDCW"] = CoreCols.GetString("HSQDCW", dr);
            string dvt = CoreCols.GetString("DVT", dr);
            g[g.Row, "MaDVT"] = dvt;
            g[g.Row, "TenDVT"] = PosUIHelper.GetTenDVT(dvt);
            g[g.Row, "ID1"] = this.txtID1.Text;
            g[g.Row, "MaHang2"] = CoreCols.GetString("MaBarCode", dr);
            g[g.Row, "GiaVon"] = dr["GiaBanSi"];
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
        }

        /// <summary>
        /// Nothing is deleted unless the current row is past the header and MaBienThe is neither
        /// DBNull nor empty. After the deletion, the totals are recomputed through the callback.
        /// </summary>
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            if (this.g.Row <= 0 || DBNull.Value.Equals(this.g[this.g.Row, "MaBienThe"])) { return; }
            if (string.IsNullOrEmpty(Convert.ToString(this.g[this.g.Row, "MaBienThe"]))) { return; }
            g.CallDeleteRows(this.TinhTongTien);
        }

        /// <summary>
        /// The combo is hidden. Its selection is forwarded to the grid's CongThuc column.
        /// </summary>
        private void cboCongThuc_SelectedIndexChanged(object sender, EventArgs e)
        {
            PosUIHelper.CboOnGridSelectedIndexChange(this.g, this.cboCongThuc, "CongThuc");
        }

        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);
        }
        /// <summary>
        /// Replaces every item row with the lines of the order whose ID1 is given. The order header
        /// sets the customer and note. The list misleadingly named colsNotCopy holds the columns
        /// that are copied: all item columns except ID, ID1 and ID2.
        /// </summary>
        private void frmDDH_SelectItem(DataTable dt, string MaHD, string MaHD2, string ID1)
        {
            try
            {
                DataUtil.RemoveRows(this.Entity.dtItem);
                DataTable dtInfo = Db.QueryReturnTable("select * from dbo.S08T_LenhGiaCong_INFO where ID1=@ID1",
                    "@ID1", SqlDbType.NVarChar, ID1);
                DataTable dtItem = Db.FetchTable("S08S_GetLenhGiaCongItem",
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@lang", SqlDbType.NVarChar, base.lg,
                    "@Type", SqlDbType.NVarChar, 0
                    );

                // Copy thông tin 
                if (dtInfo.Rows.Count > 0)
                {
                    DataRow drInfo = dtInfo.Rows[0];
                    this.cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, drInfo);
                    this.txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, drInfo);
                }

                // Copy thông tin các cột
                List<string> cols = DataUtil.GetColumns(dtItem);
                cols.Remove("ID");
                cols.Remove("ID1");
                cols.Remove("ID2");
                List<string> colsNotCopy = cols;

                string _curID1 = this.txtID1.Text;
                foreach (DataRow drSrc in dtItem.Rows)
                {
                    DataRow drDest = this.Entity.dtItem.NewRow();
                    DataUtil.CopyRow(drSrc, drDest, colsNotCopy);

                    string MaHang = Fields.ToText(drSrc["MaHang"], "");
                    // Each copied line takes the header warehouse and the order's MaHang as its
                    // barcode and both code fields. GiaVon is 0, yet ThanhTien is the order's
                    // SoLuong × DonGia; for example, 4 × 12000 gives 48000.
                    drDest["MaKho"] = this.cboKhoNhap.SelectedValue;
                    drDest["TenKho"] = this.cboKhoNhap.SelectedName;
                    CoreCols.SetValue("MaBarCode", drDest, MaHang);
                    CoreCols.SetValue(Cols.MaHang, drDest, MaHang);
                    CoreCols.SetValue(Cols.MaHang2, drDest, MaHang);
                    drDest["MaDVT"] = drSrc["DVT"];
                    // giá vốn
                    drDest["GiaVon"] = 0;
                    drDest["TenHang2"] = drSrc["TenHang"];
                    drDest["TenHang"] = drSrc["TenHang"];
                    drDest["ThanhTien"] = CoreCols.GetDouble(Cols.SoLuong, drSrc) * CoreCols.GetDouble(Cols.DonGia, drSrc);
                    drDest["STTien"] = 0;

                    // The order line's ID1 and ID2 are kept as references, while ID1 points to
                    // this receipt.
                    drDest[Cols.ID1Ref] = drSrc["ID1"];
                    drDest[Cols.ID2Ref] = drSrc["ID2"];
                    drDest[Cols.ID1] = _curID1;
                    this.Entity.dtItem.Rows.Add(drDest);
                }

                this.FormatGrid();
                this.TinhTongTien();
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }

        /// <summary>
        /// Exports a copy of the header with NgayHT taken from the date editor. Before ShowExport
        /// runs, the amount in words is filled from TongTien and the date parts are filled in.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var exporter = new ValvaTix.XlsxExporter("S08F_PhieuNhapKhau_Export.xlsx");

            DataTable dtCompanyInfo = DbFuncs.GetCompanyInfo();

            DataTable dtInfo = this.Entity.dtInfo.Copy();
            dtInfo.Rows[0]["NgayHT"] = this.dtpNgayHT.Value;
            ValvaTix.XlsxExporter.FillTienBangChu(dtInfo, dtInfo.Rows[0]["TongTien"]);
            ValvaTix.XlsxExporter.FillNgayThangNam(dtInfo);

            base.ShowExport(dtInfo, "S08F_PhieuNhapKhau_Export.xlsx");
        }
        
        /// <summary>
        /// Each warehouse change passes the combo and the grid to PosGiaCongs.BindMaKho.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            PosGiaCongs.BindMaKho(cboKhoNhap, g);
        }
    }

}
