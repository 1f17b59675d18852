/*
 * Handles the retail invoice form's events: adding items by code into Entity.dtItem, applying a
 * promotion picked in a search dialog, creating VIP cards and customers from a phone number,
 * exporting, printing and guarding close. A scanned code goes through FilterBarCode, which either
 * adds rows to Entity.dtItem or raises the quantity of a matching row, and then calls
 * TinhTongTien. Saving in btnF9_Click runs in a fixed order: CheckDataBeforeSave, TinhTongTien,
 * ConfirmTaoTheVip, GetDataControl, Entity.Save, AfterSave. The handlers share Entity.dtItem,
 * Entity.dtInfo, dtCTKM, MayIn and Mode, and most of them end by calling focusbarcode.
 */
namespace EvteRo.BanHang
{
    using TalriRo;
    using PrineVo;
    using ValvaTix;
    using PrineVo.Controls;
    using PrineVo.Reports;
    using static PrineVo.Views;
    using EvteRo.Pos_BanHang;
    using C1.Win.C1FlexGrid;
    using FastReport;
    using FastReport.Data;
    using FastReport.Export;
    using FastReport.Export.Pdf;
    using FastReport.Utils;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using MetroFramework.Forms;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using FormExtensions = PrineVo.FormExtensions;

    public partial class S04F_HoaDonBanLe : MetroForm, IFormAddTap, FormExtensions.IFormEdit
    {
        /// <summary>
        /// Looks up the code with a last argument of 1 first and falls back to 0 only when that
        /// returns no rows; every returned row is then handled on its own.
        /// </summary>
        private void FilterBarCode()
        {
            DataTable checked_data = PosBanHangs.GetDataHangHoaByBarCode(txtMaHang1.aaValueCode, lg, 1);
            if (checked_data.Rows.Count == 0)
                checked_data = PosBanHangs.GetDataHangHoaByBarCode(txtMaHang1.aaValueCode, lg, 0);

            // When neither lookup finds the code, the input is cleared and the method returns
            // without touching the rows, the totals or txtSoLuong1.
            if (checked_data.Rows.Count == 0)
            {
                txtMaHang1.aaText = "";
                txtMaHang1.aaValueCode = "";
                return;
            }

            // If nothing is selected in cboMaKho, the null-conditional passes null as the store.
            lblTonKho.ShowTonKho(txtMaHang1.aaValueCode, cboMaKho.SelectedValue?.ToString());
            int lastRow = checked_data.Rows.Count - 1;
            int rowIndex = 0;
            // The quantity is read once and scales each row's SL, e.g. txtSoLuong1 = 3 and SL = 2
            // give SoLuong 6; at GiaBanLe 10,000 that is ThanhTien 60,000.
            double is_sl = txtSoLuong1.GetDouble();
            var col = new List<string> { "TenSize", "TenMau" };
            for (; rowIndex <= lastRow; rowIndex++)
            {
                DataRow row = checked_data.Rows[rowIndex];
                string MaGiaBan = Fields.ToText(row["MaBG"], "");
                string MaBienThe = txtMaHang1.aaValueCode;
                // MaBienThe comes from txtMaHang1, not from the row, so it is the same on every
                // pass; single quotes are doubled so the filter expression stays valid.
                DataRow oldRow = DataUtil.SelectOne(Entity.dtItem, "MaBienThe='" + (MaBienThe ?? "").Replace("'", "''") + "'");
                // A row with this MaBienThe is reused only when ckbUpdateSL is checked; with the
                // box unchecked a duplicate code adds a second row.
                if (CoreCols.GetString("MaBienThe", oldRow).Equals(MaBienThe) &&
                    ckbUpdateSL.Checked)
                {
                    // Scans g from g.Rows.Fixed and stops at the first ordinal match. The quantity
                    // rises by exactly 1, not by is_sl, e.g. 2 becomes 3, and TienHang and
                    // ThanhTien are then re-evaluated. If no row of g matches, nothing changes.
                    for (int j = g.Rows.Fixed; j < g.Rows.Count; j++)
                    {
                        C1.Win.C1FlexGrid.Row row2 = g.Rows[j];
                        if (g[j, "MaBienThe"] != null && g[j, "MaBienThe"].ToString().Equals(MaBienThe, StringComparison.Ordinal))
                        {
                            double snSLLoop = CoreCols.GetDouble("SoLuong", g, j);
                            g.SetValue(j, "SoLuong", snSLLoop + 1.0);
                            g.Eval(row2, "TienHang");
                            g.Eval(row2, "ThanhTien");
                            break;
                        }
                    }
                }
                else
                {
                    DataRow newRow = Entity.dtItem.NewRow();
                    CoreCols.SetValue("MaHang", newRow, CoreCols.GetString("Code", row));
                    newRow["MaBienThe"] = txtMaHang1.aaValueCode;
                    DataUtil.CopyRow(row, newRow, col);
                    CoreCols.SetValue("TenHang", newRow, CoreCols.GetString("Name", row));
                    CoreCols.SetValue("TenHang2", newRow, CoreCols.GetString("Name", row));
                    PosUIHelper.SetDvt(row, newRow, "DVT");
                    CoreCols.SetValue("CK", newRow, (object)0);
                    // CK2 takes the master discount amount, while CK, TienCK, STCK and KhuyenMai
                    // start at 0.
                    CoreCols.SetValue("CK2", newRow, txtTienCKMaster.NumValue);
                    CoreCols.SetValue("TienCK", newRow, 0);
                    CoreCols.SetValue("STCK", newRow, 0);
                    CoreCols.SetValue("KhuyenMai", newRow, 0);
                    double MyDblSL = is_sl * CoreCols.GetDouble("SL", row);
                    CoreCols.SetValue("SoLuong", newRow, (object)MyDblSL);
                    double dGiaBanLe = CoreCols.GetDouble("GiaBanLe", row);
                    CoreCols.SetValue("GiaBan", newRow, dGiaBanLe);
                    Lookup.Handlers.LookupKho.SetMaKho(g, txtMaHang1.aaValueCode, cboMaKho);
                    // If newRow still has no MaKho, the store selected in cboMaKho and its name
                    // are used.
                    if (String.IsNullOrEmpty(Fields.ToText(newRow["MaKho"], "")))
                    {
                        CoreCols.SetValue("MaKho", newRow, cboMaKho.SelectedValue);
                        CoreCols.SetValue("TenKho", newRow, cboMaKho.aaValueName);
                    }
                    // Both amounts are SoLuong × GiaBan with no discount at this point; later
                    // totals come from TinhTongTien.
                    CoreCols.SetValue("ThanhTien", newRow, MyDblSL * dGiaBanLe);
                    CoreCols.SetValue("TienHang", newRow, MyDblSL * dGiaBanLe);
                    CoreCols.SetValue("ID1", newRow, Entity.ID1);
                    CoreCols.SetValue("Huy", newRow, 0);
                    // Field5 keeps the row's MaBG, and MaBarCode keeps its MaHang2.
                    CoreCols.SetValue("Field5", newRow, MaGiaBan);
                    CoreCols.SetValue("MaBarCode", newRow, CoreCols.GetString("MaHang2", row));
                    Entity.dtItem.Rows.Add(newRow);
                }
            }

            // Input is reset and the quantity goes back to "1", so the next scan counts once
            // unless the user changes it.
            txtMaHang1.aaText = "";
            txtMaHang1.aaValueCode = "";
            TinhTongTien();
            txtMaHang1.Focus();
            txtSoLuong1.Text = "1";
            g.AfterFormat();
        }

        /// <summary>
        /// Fills the dtCTKM field with the promotions for the current time and cboMaKH; with none
        /// it warns and returns without calling focusbarcode.
        /// </summary>
        private void btnKMai_Click(object sender, EventArgs e)
        {
            try
            {
                dtCTKM = EvteRo.Pos_KhuyenMai.PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, cboMaKH.SelectedValue);
                if (dtCTKM.Rows.Count == 0)
                {
                    Msg.Warning("Rất tiếc, không có chương trình khuyến mãi trong thời điểm hiện tại.");
                    return;
                }
                else if (dtCTKM.Rows.Count >= 1)
                {
                    var sf = new FormSearch();
                    // The choice comes back through sfCTKM_aaItemSelected while ShowDialog is
                    // still open.
                    sf.aaItemSelected += new FormSearch.aaItemSelectedEventHandler(sfCTKM_aaItemSelected);
                    // The preselected value is the ID1 of the only row when there is exactly one
                    // promotion, and an empty string otherwise.
                    sf.A_LoadInfo(dtCTKM, "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM", "70|0|100|150|100|100|0|250", "CHON CHUONG TRINH KHUYEN MAI", Convert.ToString(Interaction.IIf(dtCTKM.Rows.Count == 1, dtCTKM.Rows[0]["ID1"], "")), "ID1|ID2|TenKM|TenLoaiKM");
                    sf.ShowDialog(this);

                }
                focusbarcode();
            }
            catch (Exception ex)
            {
                // Errors are only logged; no message is shown.
                LogError(ex);
            }
        }

        /// <summary>
        /// Chooses a branch by LoaiKMai. Any value other than the three handled ones does nothing,
        /// and redraw is turned back on in finally even after an exception.
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            g.Redraw = false;
            try
            {
                string LoaiKMai = TalriRo.Fields.ToText(dr["LoaiKMai"], "");
                if (StringUtils.IsEqual("KMHoaDon", LoaiKMai))
                {
                    KhuyenMaiHoaDon(dr);
                }
                else if (StringUtils.IsEqual("KMMaHang", LoaiKMai))
                {
                    // Only this branch calls TinhTongTien here. KMHoaDon recomputes through the
                    // Validated handlers, and KMTangHang does not recompute here.
                    EvteRo.Pos_KhuyenMai.PosKhuyenMais.KhuyenMaiMaHang(g, dr, Entity.dtItem, "GiaBan");
                    TinhTongTien();
                }
                else if (StringUtils.IsEqual("KMTangHang", LoaiKMai))
                {
                    EvteRo.Pos_KhuyenMai.PosKhuyenMais.KhuyenMaiTangHang(g, dr, Entity.dtItem, cboMaKho.SelectedValue);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void KhuyenMaiHoaDon(DataRow dr)
        {
            // Commas are stripped before parsing, e.g. "1,250,000" becomes 1250000, which is
            // passed with the promotion's ID1 to S07S_TinhChietKhauHoaDon.
            DataTable dtTT = Db.FetchTable("S07S_TinhChietKhauHoaDon", "@MaKM", SqlDbType.NVarChar, dr["ID1"], "@SoTien", SqlDbType.Float, Strings.Format(Fields.ToDouble(txtTienHang.Text.Replace(",", ""), 0d), ""));
            // Anything other than exactly one result row leaves every field unchanged.
            if (dtTT.Rows.Count != 1)
            {
                return;
            }

            // STCK false uses the CK value and clears chkSTTien, STCK true uses TienCK and sets
            // it, and a null STCK matches neither branch.
            if (Operators.ConditionalCompareObjectEqual(dtTT.Rows[0]["STCK"], false, false))
            {
                txtCK.Text = Convert.ToString(dtTT.Rows[0]["CK"]);
                // The "#,##0.####" format gives, e.g., 1500000 as "1,500,000" and 12.5 as "12.5".
                txtCK.Text = Strings.Format(Fields.ToDouble(txtCK.Text, 0d), "#,##0.####");
                chkSTTien.Checked = false;
                // The Validated handler is called directly because setting Text in code does not
                // raise it.
                txtCK_Validated(null, null);
            }
            else if (Operators.ConditionalCompareObjectEqual(dtTT.Rows[0]["STCK"], true, false))
            {
                txtTienCKMaster.Text = Convert.ToString(dtTT.Rows[0]["TienCK"]);
                chkSTTien.Checked = true;
                txtTienCKMaster.Text = Strings.Format(Fields.ToDouble(txtTienCKMaster.Text, 0d), "#,##0.####");
                txtTienCKMaster_Validated(null, null);
            }
        }

        /// <summary>
        /// Always clears cboBarcode first; PosThietLap.cboBarcode then decides whether focus goes
        /// to cboBarcode or to txtMaHang1.
        /// </summary>
        private void focusbarcode()
        {
            cboBarcode.Clear();
            if (PosThietLap.cboBarcode)
            {
                cboBarcode.Select();
                ActiveControl = cboBarcode;
                cboBarcode.Focus();
                cboBarcode.FocusCode();
            }
            else
            {
                MainUI.SelectNextControl(cboBarcode);
                txtMaHang1.Focus();
            }
        }

        private void btnTaoTheVip_Click(object sender, EventArgs e)
        {
            try
            {
                // The card form is modeless, and its ReloadRow event feeds the new card back into
                // this form.
                EvteRo.Pos_KhuyenMai.S07F_TheVip frm = new EvteRo.Pos_KhuyenMai.S07F_TheVip();
                frm.ReloadRow += new ReloadRowEventHandler(FrmTheVip_ReloadRow);
                frm.Show();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        private void FrmTheVip_ReloadRow(DataRow row)
        {
            txtMaTheVip.Text = TalriRo.CoreCols.GetString("MaThe", row);
            // Calls the handler directly so the card's customer data and discount are reloaded
            // after Text is set.
            txtMaTheVip_aaItemChanged(this, null);
        }
        /// <summary>
        /// Does nothing without item rows. Exports a copy of Entity.dtItem to HoaDonBanLe.xlsx in
        /// the order company, info, items and then saves as A4.
        /// </summary>
        public void btnF8_Click(object sender, EventArgs e)
        {
            if (!(Entity.dtItem.Rows.Count > 0))
            {
                return;
            }

            DataTable dtClone = Entity.dtItem.Copy();
            DataTable printInfo = PrineVo.ExportTableBuilder
                .WithInfo(Entity.dtInfo)
                .WithNgayThangNam(0, true)
                .WithAddColumn("TenKho", dtClone.Rows.Count > 0 ? dtClone.Rows[0]["TenKho"] : "")
                .Build();
            XlsxExporter xe = new XlsxExporter("HoaDonBanLe.xlsx", 1);
          xe.ExportCompany();
            xe.ExportInfo(printInfo, null);
            xe.ExportItems(dtClone);
            xe.Save(XlsxPageSize.A4, true);
        }

        /// <summary>
        /// In Add or Edit mode the user must confirm, and No cancels the close. aaReload is raised
        /// only outside those modes.
        /// </summary>
        private void S04F_HoaDonBanLe_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Mode == Status_Form.Add || Mode == Status_Form.Edit)
            {
                if (Msg.QuestionClose() == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
            else
            {
                this.aaReload?.Invoke(false, true, string.Empty);
            }
        }

        // Mono validates every child on close (.NET only the active one): the saved invoice's read-only date boxes refused it.
        public override bool ValidateChildren() => Type.GetType("Mono.Runtime") != null ? Validate(true) : base.ValidateChildren();

        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            // Selection is ignored while btnF4 is disabled.
            if (!btnF4.Enabled)
            {
                return;
            }

            DataRow dataRow = cboMaKH.SelectedRow;
            // With no selected row, the address, phone and name boxes are cleared.
            if (dataRow == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
            }
            else
            {
                txtDiaChi.Text = Convert.ToString((object)dataRow["DiaChi"]);
                txtDienThoai.Text = Convert.ToString((object)dataRow["DienThoai"]);
                txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);
            }
        }
        private void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // Returns when g.Row is 0 or less, or when the row's MaBienThe is DBNull or empty;
            // removal happens only after a Yes answer.
            if (g.Row <= 0 || Information.IsDBNull(g[g.Row, "MaBienThe"]))
            {
                return;
            }

            if (String.IsNullOrEmpty(Convert.ToString(g[g.Row, "MaBienThe"])))
            {
                return;
            }
            try
            {
                if (Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + g[g.Row, "MaBienThe"]?.ToString() + "]", "") != DialogResult.Yes)
                {
                    return;
                }

                g.Rows.Remove(g.Row);
                // Totals are recomputed after removal, and focus returns to barcode entry on both
                // the success and the error path.
                TinhTongTien();
                focusbarcode();
            }
            catch (Exception ex)
            {
                LogError(ex);
                focusbarcode();
            }
        }
        /// <summary>
        /// The first repaint of the panel moves focus to the barcode input.
        /// </summary>
        private void panBarcode_Paint(object sender, PaintEventArgs e)
        {
            ((Control)sender).Paint -= panBarcode_Paint;
            // The handler has already unsubscribed itself, so this call runs once.
            focusbarcode();
        }

        private void txtMaHang1_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Down in the code box starts editing column 1 of the last row of g.
            if (e.KeyCode == Keys.Down)
            {
                g.Focus();
                g.StartEdittingGrid(g.Rows.Count - 1, 1, '\0');
            }
        }

        private void txtGhiChu_aaTextChanged(object sender, EventArgs e)
        {
        }

        private void btnF9_Click(object sender, EventArgs e)
        {
            try
            {
                txtDiaChi.Focus();
                // Empty rows are removed before validation, and a non-empty message from
                // CheckDataBeforeSave stops the save.
                g.aaDeleteRowNull();
                string message = CheckDataBeforeSave();
                if (!string.IsNullOrEmpty(message))
                {
                    Msg.Warning(message);
                    return;
                }

                TinhTongTien();
                // ConfirmTaoTheVip runs before GetDataControl, so any card or customer it selects
                // in txtMaTheVip and cboMaKH is already set when the values are collected.
                ConfirmTaoTheVip();
                GetDataControl();
                Entity.Save(this);
                AfterSave();
                // btnF2 and btnF5 are enabled only after a successful save; focus moves to btnF3
                // in finally on either path.
                btnF2.Enabled = true;
                btnF5.Enabled = true;
                Msg.SaveOk();
            }
            catch (Exception ex2)
            {
                Msg.SaveError(ex2);
            }
            finally
            {
                Focus();
                Activate();
                btnF3.Focus();
            }
        }

        private void BtnESC_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// An empty card code skips the lookup and only reruns txtTienCKMaster_Validated.
        /// </summary>
        private void txtMaTheVip_aaItemChanged(object sender, EventArgs e)
        {
            string MaThe = txtMaTheVip.SelectedValue;
            if (string.IsNullOrEmpty(MaThe))
            {
                txtTienCKMaster_Validated(sender, e);
                return;
            }
            try
            {
                string qry = "Select  * from dbo.S07T_TheVip where MaThe=@MaThe";
                DataTable dt = Db.FetchTable(qry, "@MaThe", SqlDbType.NVarChar, MaThe);
                // An unknown card leaves the fields as they are. A known card also copies
                // MucChietKhau into txtCK.
                if (dt.Rows.Count > 0)
                {
                    DataRow dtrow = dt.Rows[0];
                    txtTenKH.Text = Convert.ToString(dtrow["TenKH"]);
                    txtDiaChi.Text = Convert.ToString(dtrow["DiaChi"]);
                    txtDienThoai.Text = Convert.ToString(dtrow["DienThoai"]);
                    txtMucChietKhau.Text = Convert.ToString(dtrow["MucChietKhau"]);
                    txtDiemTichLuy.Text = Convert.ToString(dtrow["DiemTichLuy"]);
                    txtCK.Text = txtMucChietKhau.Text;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            // Runs even after a logged error, so the discount is always re-applied.
            txtTienCKMaster_Validated(sender, e);
            focusbarcode();
        }

        private void ConfirmTaoTheVip()
        {
            // Acts only when PosThietLap.QuanLyTheVip is set, no card is entered and a phone
            // number is present. A Yes creates the card and then the customer.
            if (!PosThietLap.QuanLyTheVip)
            {
                return;
            }

            if (txtMaTheVip.IsEmpty && !txtDienThoai.IsEmpty)
            {
                string TenKH = txtTenKH.Text;
                string SoDienThoai = txtDienThoai.Text;
                DialogResult ret = Msg.Question("Xác nhận tạo thẻ VIP cho khách hàng [" + TenKH + "] với số điện thoại [" + SoDienThoai + "] ?", "");
                if (ret == DialogResult.Yes)
                {
                    DoTaoTheVip();
                    DoTaoKhachHang();
                }
            }
        }
        /// <summary>
        /// The phone number is used as the card code. If a card with that code exists, it is
        /// selected with a warning and nothing is written.
        /// </summary>
        private void DoTaoTheVip()
        {
            string TenKH = txtTenKH.Text;
            string SoDienThoai = txtDienThoai.Text;
            string qry = "select * from S07T_TheVip where MaThe=@MaThe";
            DataTable dt = Db.FetchTable(qry, "@MaThe", SqlDbType.NVarChar, SoDienThoai);
            if (dt.Rows.Count > 0)
            {
                Msg.Warning("Đã tồn tại thẻ VIP với mã [" + SoDienThoai + "]");
                txtMaTheVip.SelectedValue = TalriRo.CoreCols.GetString("MaThe", dt.Rows[0]);
                return;
            }
            DataRow dtrow = dt.NewRow();
            // The row is added before its fields are set and is saved through QueryUpdateTable
            // with the full-table select.
            dt.Rows.Add(dtrow);
            dtrow["MaThe"] = SoDienThoai;
            dtrow["TenThe_V"] = SoDienThoai;
            dtrow["TenKH"] = TenKH;
            dtrow["DiaChi"] = txtDiaChi.Text;
            dtrow["DienThoai"] = SoDienThoai;
            dtrow["NgayPhatHanh"] = DateTime.Now;
            // Expiry is one year after issue, e.g. a card issued on 10 March expires on 10 March
            // the next year.
            dtrow["NgayHetHan"] = DateTime.Now.AddYears(1);
            dtrow["HeSoQuyDoiDiem"] = 1;
            dtrow["DiemTichLuy"] = 0;
            dtrow["SuDung"] = 1;
            dtrow["NgayTao"] = DateTime.Now;
            Db.QueryUpdateTable("select * from S07T_TheVip", dt);
            Msg.Info("Tạo thẻ VIP [" + SoDienThoai + "] cho khách [" + TenKH + "] thành công", "");
            // The list is reloaded first so the new code can be selected.
            txtMaTheVip.LoadData(true);
            txtMaTheVip.SelectedValue = SoDienThoai;
        }
        /// <summary>
        /// Runs even when DoTaoTheVip stopped on an existing card. If a customer with the phone as
        /// MaKH exists, it is selected silently.
        /// </summary>
        private void DoTaoKhachHang()
        {
            string TenKH = txtTenKH.Text;
            string SoDienThoai = txtDienThoai.Text;
            string qry = "select * from S00T_KhachHang where MaKH=@MaKH";
            DataTable dt = Db.FetchTable(qry, "@MaKH", SqlDbType.NVarChar, SoDienThoai);
            if (dt.Rows.Count > 0)
            {
                cboMaKH.SelectedValue = TalriRo.CoreCols.GetString("MaKH", dt.Rows[0]);
                return;
            }
            DataRow dtrow = dt.NewRow();
            dt.Rows.Add(dtrow);
            dtrow["MaKH"] = SoDienThoai;
            // If txtTenKH.Text is null, the phone number becomes the name.
            dtrow["TenKH_V"] = TenKH ?? SoDienThoai;
            dtrow["DiaChi"] = txtDiaChi.Text;
            dtrow["DienThoai"] = SoDienThoai;
            dtrow["LoaiKH"] = (int)LoaiKH.KHachVang;
            dtrow["IsKH"] = 1;
            dtrow["SinhNhat"] = DateTime.Now;
            dtrow["SuDung"] = 1;
            dtrow["NgayTao"] = DateTime.Now;
            Db.QueryUpdateTable("select * from S00T_KhachHang", dt);

            cboMaKH.LoadData(true);
            cboMaKH.SelectedValue = SoDienThoai;
        }

        /// <summary>
        /// Does nothing when Entity.dtInfo is null or empty. Only TrangThaiCT values "4", "2" and
        /// "1" change the label, and any other value leaves it as it is.
        /// </summary>
        private void BindThanhToan()
        {
            if (Entity.dtInfo == null || !(Entity.dtInfo.Rows.Count > 0))
            {
                return;
            }

            DataRow dataRow = Entity.dtInfo.Rows[0];
            switch (TalriRo.CoreCols.GetString("TrangThaiCT", dataRow))
            {
                case "4":
                    lblThanhToanOnline.Text = "Chờ thanh toán";
                    break;
                case "2":
                    // State "2" appends the row's PmtMethodID to the text.
                    lblThanhToanOnline.Text = "Đã thanh toán với " + TalriRo.CoreCols.GetString("PmtMethodID", dataRow);
                    break;
                case "1":
                    lblThanhToanOnline.Text = "Giao dịch bị hủy";
                    break;
            }
        }
        private void btnSettingLuuThietLap_Click(object sender, EventArgs e)
        {
            // Saves the printer name and the copy count from the settings controls.
            PrinterSetting.SavePrinterBanLe(cboSettingMayIn.Text, (int)numSettingSoLanIn.Value);
            Msg.SaveOk();
        }
        private async void LoadMayIn()
        {
            // The await resumes on the captured context, so the controls below are set on the UI
            // thread.
            cboSettingMayIn.DataSource = await PrinterSetting.GetListPrinterAsync(false).ConfigureAwait(continueOnCapturedContext: true);
            MayIn = PrinterSetting.LoadPrinter();
            cboSettingMayIn.Text = MayIn.MayInBanLe;
            try
            {
                // NumericUpDown.Value throws when the stored count is outside Minimum..Maximum;
                // the catch leaves the control at its previous value.
                numSettingSoLanIn.Value = MayIn.SoLanInBanLe;
            }
            catch
            {
            }
        }
        private void btnSettingSuaMauIn_Click(object sender, EventArgs e)
        {
            DataTable dt = PosBanHangs.GetDataPrintHoaDonBanLe(txtID1.Text, lg, 0);
            DataTable dtPrintItems = PosBanHangs.GetDataPrintHoaDonBanLe(txtID1.Text, lg, 1);
            // An empty header table gets one blank row so the report designer has a row to show.
            if (!(dt.Rows.Count > 0))
            {
                DataRow newRow = dt.NewRow();
                dt.Rows.Add(newRow);
            }
            DataTable dtCompany = DbFuncs.GetCompanyInfo();
            AddQr(dt, dtPrintItems, dtCompany);
            // Tables are added in the order company, header, items, after AddQr has been applied
            // to them.
            DataSet ds = new DataSet();
            ds.Tables.Add(dtCompany);
            ds.Tables.Add(dt);
            ds.Tables.Add(dtPrintItems);
            Report report = new Report();
            string reportFile = ReportFiles.GetReportFile("rptHoaDonBanLe.frx");
            report.Load(reportFile);
            report.RegisterData(ds);
            int tableIndex = 0;
            int lastTable = ds.Tables.Count - 1;
            for (tableIndex = 0; tableIndex <= lastTable; tableIndex++)
            {
                // Each registered table is enabled by its name, so all three are available to the
                // report before Design opens the designer.
                report.GetDataSource(ds.Tables[tableIndex].TableName).Enabled = true;
            }
            report.Design();
        }

        private void grpBarcode_Enter(object sender, EventArgs e)
        {
        }

        private void btnIn_Click(object sender, EventArgs e)
        {
            // ValidateMayIn runs before PrintBC on every print.
            ValidateMayIn();
            PrintBC();
        }

        private void lblUser_Click(object sender, EventArgs e)
        {
        }

        private void txtTienHang_aaTextChanged(object sender, EventArgs e)
        {
        }

        private void txtTienThue_aaTextChanged(object sender, EventArgs e)
        {
        }

        private void txtTienTraLai_aaTextChanged(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose, before the base form's
            // cleanup.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
