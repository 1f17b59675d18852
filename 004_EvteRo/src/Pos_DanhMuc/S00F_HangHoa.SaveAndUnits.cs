using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls;
using PrineVo.Controls;
using PrineVo.Controls;
using static PrineVo.Views;
using PrineVo.Sync;
using PrineVo.Controls.Attachment;
using PrineVo;
using FastReport;
using Microsoft.VisualBasic.ApplicationServices;
using EvteRo;
using EvteRo.Lookup;
using EvteRo.Lookup.Handlers;
using EvteRo.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_HangHoa : SydaraFormEdit, IFormAddTap
    {
        private string CheckDataBeforeSave()
        {
            string message = "";
            Control focus = null;
            

            // Keeps only the first failing control, so focus lands on the earliest field in check
            // order.
            Action<Control> UpdateFocus = (Control c) =>
            {
                if (focus == null)
                    focus = c;
            };

            //Trim khoang trang
            txtMaHang.Text = txtMaHang.Text.Trim();

            //Check bắt buộc nhập
            if (txtMaHang.IsEmpty)
            {
                message += "Chưa nhập mã hàng hoá.\r\n";
                UpdateFocus(txtMaHang);
            }

            //Mã hàng
            string validMessage = "";
            if (!txtMaHang.IsValidNhapMa(ref validMessage))
            {
                message += $"Mã hàng {validMessage}\r\n";
                UpdateFocus(txtMaHang);
            }
            
            if (txtTenHang_V.IsEmpty)
            {
                message += "Chưa nhập tên hàng hoá.\r\n";
                UpdateFocus(txtTenHang_V);
            }

            if (cboDVT.IsEmpty)
            {
                message += "Chưa nhập đơn vị tính.\r\n";
                UpdateFocus(cboDVT);
            }

            if (cboNhomHang.IsEmpty)
            {
                message += "Chưa nhập nhóm hàng.\r\n";
                UpdateFocus(cboNhomHang);
            }
            
            /********

             * Kiểm tra tính hợp lệ của HSQD  */

            bool dvtError = false;
            // Grid input is written back to dtDVT, and blank rows are dropped, before any check.
            // Otherwise a blank row would be saved, and edits still in the controls would be
            // missed.
            if (QlDonViTinhQuyDoi && dtDVT != null)
            {
                //Đẩy ngược giá trị ô nhập trên lưới dvt về dtDVT
                foreach (HangHoaDvtRow dvtRow in dvtRows)
                {
                    dvtRow.GhiVaoDong();
                }
                // Gỡ các dòng đã xóa nội dung
                BoDongDvtTrong();

                var maHangCurrent = txtMaHang.Text;
                var daTrung = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                var hasError = false;

                // Duplicate units are found with DataTable.Select, which skips deleted rows.
                // daTrung makes each duplicate unit appear in the message once, even when it sits
                // on three rows.
                foreach (DataRow row in dtDVT.Rows)
                {
                    if (!row.CanAccess()) continue;
                    // Every row gets the current product code, so a renamed code also reaches the
                    // unit rows.
                    row["MaHang"] = maHangCurrent;

                    //Bỏ qua dòng chưa chọn đơn vị tính
                    string dvt = CoreCols.GetString("MaDVT", row);
                    if (string.IsNullOrEmpty(dvt))
                        continue;

                    //Đơn vị tính không được trùng nhau.
                    if (dtDVT.Select("MaDVT = '" + Quote(dvt) + "'").Length > 1 && daTrung.Add(dvt))
                    {
                        message += $"Đơn vị tính [{TenDvt(row)}] không được trùng nhau.\r\n";
                        dvtError = true;
                    }

                    //Hệ số quy đổi != 0
                    if (row["HeSoQD"] == DBNull.Value || row["HeSoQD"].ToDouble(0) == 0)
                    {
                        // A missing or zero factor on any row gives one shared message after the
                        // loop, not one per row.
                        hasError = true;
                    }
                 

                    
                }

                if (hasError)
                {
                    message += "Vui lòng nhập hệ số quy đổi cho đơn vị tính.\r\n";
                    dvtError = true;
                }

                //Đơn vị đã phát sinh không thể đổi hoặc xóa.
                string chanGhiMsg = KiemTraDvtKhiLuu();
                // This call can also roll back rows and rebuild the unit grid as a side effect.
                if (!string.IsNullOrEmpty(chanGhiMsg))
                {
                    message += chanGhiMsg;
                    dvtError = true;
                }

                //Đơn vị cơ bản
                if (!cboDVT.IsEmpty)
                {
                    // The base unit may not also be listed as an extra unit. Only the first
                    // matching row is named.
                    DataRow[] dup = dtDVT.Select("MaDVT = '" + Quote(cboDVT.SelectedValue) + "'");
                    if (dup.Length != 0)
                    {
                        message += $"Đơn vị tính [{TenDvt(dup[0])}] không được trùng đơn vị cơ bản.\r\n";
                        dvtError = true;
                    }
                }
            }
            /********
              * Kiểm tra tính hợp lệ của mã bộ    */
            bool maBoError = false;
            if (QlMaBo)
            {
                // Đẩy ngược giá trị nhập của các dòng mã con
                foreach (HangHoaMaConRow maConRow in maConRows)
                {
                    maConRow.GhiVaoDong();
                }
                
                int soLuongMaCon = DemMaCon();
                // The set flag and the component list must agree in both directions.
                if (chkMaBo.Checked && soLuongMaCon <= 0)
                {
                    message += "Mã hàng là mã bộ, vui lòng nhập danh sách mã con.\r\n";
                    maBoError = true;
                }
                else if (!chkMaBo.Checked && soLuongMaCon > 0)
                {
                    message += "Mã hàng không phải mã bộ, vui lòng xóa danh sách mã con.\r\n";
                    maBoError = true;
                }
            }
           

         
            // Empty return means valid. A field error on the main tab wins over a unit-tab error,
            // and a unit-tab error wins over a set error.
            if (focus != null)
            {
                tabMain.SelectedTab = pageInfo;
                focus.Focus();
            }
            else if (dvtError)
                tabMain.SelectedTab = pageDVT;
            else if (maBoError)
                tabMain.SelectedTab = pageMaBo;

            return message;
        }

        private static string TenDvt(DataRow row)
        {
            // Falls back to the unit code when the name column is missing or empty.
            string ten = row.Table.Columns.Contains("TenDVT") ? row.ToRowText("TenDVT", "") : "";
            return string.IsNullOrEmpty(ten) ? CoreCols.GetString("MaDVT", row) : ten;
        }

        protected override Action<DbExecutor> FetchIdAction
        {
            get => (db) =>
            {
                // An empty counter result turns auto ID off, and the typed code is kept. The ID
                // fields are replaced only for a new record.
                var newId = Entity.Counter.GetAndIncreID2(db, true);
                Entity.IsAutoID = !string.IsNullOrEmpty(newId);
                if (Entity.IsNewMode && Entity.IsAutoID)
                {
                    Entity.ID1 = newId;
                    Entity.ID2 = newId;
                    Entity.drInfo["MaHang"] = newId;
                }
            };
        }

        protected override void Save(DbExecutor db)
        {
            //Đẩy từ control vào datarow
            UIForms.GetDataFromControl(this, Entity.drInfo);

            // Cặp mô hình giá đã chọn ghi ngược về MoHinhGia.
            Entity.drInfo["MoHinhGia"] = PosMoHinhGia.ToRow(cboMoHinhGiaMua.SelectedValue, cboMoHinhGiaBan.SelectedValue);

            // Runs after GetDataFromControl, so in new mode with auto ID the counter value
            // overwrites the typed code in drInfo. maThucTe below therefore reads the final code
            // first. Swapping these steps would save children under the typed code.
            FetchIdAction(db);

            // Mã thật của hàng — ưu tiên mã trên dòng dữ liệu.
            string maThucTe = Convert.ToString(Entity.drInfo["MaHang"]).Trim();
            if (string.IsNullOrEmpty(maThucTe))
            {
                maThucTe = txtMaHang.Text.Trim();
            }
            strID1 = maThucTe;

            // ĐVT cơ bản hiện tại.
            string dvtCoBanNew = cboDVT.SelectedValue;

            //Đẩy thôn tin chi tiết hàng
            if (QlMauSize)
            {
                g.aaDeleteRowNull();
                foreach (DataRow r in (g.Table.Rows))
                {
                    if (!r.CanAccess()) continue;

                    r["MaHang"] = maThucTe;
                    // Variant key is code|colour|size, e.g. "A01|RED|L". A DBNull column gives an
                    // empty segment, as in "A01||L".
                    r["MaBienThe"] = (r["MaHang"]?.ToString()) + "|" + (r["MauSac"]?.ToString()) + "|" + (r["Size"]?.ToString());
                }
            }

            //Đẩy thông tin chi tiết mã bộ
            if (QlMaBo && dtMaBo != null)
            {
                foreach (DataRow r in (dtMaBo.Rows))
                {
                    if (!r.CanAccess()) continue;

                    r["MaHangCha"] = maThucTe;
                }
            }

            //Đẩy thông tin chi tiết DVT quy đổi
            if (QlDonViTinhQuyDoi && dtDVT != null)
            {
                foreach (DataRow r in (dtDVT.Rows))
                {
                    if (!r.CanAccess()) continue;

                    r["MaHang"] = maThucTe;

                }
            }
            // LoaiHH theo các ô chọn vật tư / NVL / mã vỏ.
            if (dtInfo.Columns.Contains("LoaiHH"))
            {
                int loaiTinhHinh = PosLoaiHangHoa.ToNumber(chkIsVatTu.Checked, chkIsNVL.Checked, chkIsMaVo.Checked);
                if (loaiTinhHinh != Entity.drInfo["LoaiHH"].ToInt(0))
                    Entity.drInfo["LoaiHH"] = loaiTinhHinh;
            }

            //save các detail 
            db.UpdateTable("select * from S00T_HangHoa", dtInfo);

            if (QlMauSize)
                db.UpdateTable("select * from S00T_HangHoa_Detail", g.Table);

            // In edit mode the stored base-unit row is switched to the current base unit before
            // dtDVT is written.
            if (Mode == PrineVo.Status_Form.Edit)
            {
                // Cập nhật ĐVT cơ bản của hàng đang sửa.
                db.ExecNonQuery("Update S00T_HangHoa_DVT set MaDVT = @MaDVT where MaHang = @MaHang and isnull(CoBan,0) = 1", new object[] { "@MaDVT", System.Data.SqlDbType.NVarChar, dvtCoBanNew, "@MaHang", System.Data.SqlDbType.NVarChar, Entity.ID1 });
            }

            if (QlDonViTinhQuyDoi && dtDVT != null)
            {
                db.UpdateTable("select * from S00T_HangHoa_DVT", dtDVT);
            }

            if (QlMaBo && dtMaBo != null)
            {
                db.UpdateTable("select * from S00T_HangHoa_MaBo", dtMaBo);
            }

            // Chưa có dòng ĐVT cơ bản — tạo ngay dòng cơ bản.
            DataTable dtNew = db.FetchTable("select * from S00T_HangHoa_DVT where MaHang=@MaHang and CoBan=1", new object[] { "@MaHang", System.Data.SqlDbType.NVarChar, maThucTe });
            // Runs after dtDVT is saved, so a base row saved from the grid counts. Otherwise a
            // base row is created with factor 1 and both buy and sell set, so every saved product
            // has a base unit row.
            if (dtNew.Rows.Count <= 0)
            {
                DataRow drNew = dtNew.NewRow();
                dtNew.Rows.Add(drNew);
                drNew["MaHang"] = maThucTe;
                drNew["MaDVT"] = dvtCoBanNew;
                drNew["HeSoQD"] = 1;
                drNew["CoBan"] = 1;
                drNew["Mua"] = 1;
                drNew["Ban"] = 1;
              
                db.UpdateTable("select * from S00T_HangHoa_DVT", dtNew);
            }


            //Lấy mã bảng giá từ Entity
            var maGiaNhap = Entity.drInfo["MaBGMua"].ToText("");
            var maGiaSi = Entity.drInfo["MaBGSi"].ToText("");
            var maGiaLe = Entity.drInfo["MaBGLe"].ToText("");

            //Cập nhật giá vào bảng giá
            db.ExecProc_NonQuery(
                "S00S_UpdateGia_FromHangHoa",
                new object[]{
                    "@MaHang", SqlDbType.NVarChar, maThucTe,
                    "@MaDVT", SqlDbType.NVarChar, dvtCoBanNew,
                    "@GiaSi", SqlDbType.Float, txtGiaBanSi.NumValue,
                    "@GiaLe", SqlDbType.Float, txtGiaBanLe.NumValue,
                    "@GiaMua", SqlDbType.Float, txtGiaMua.NumValue,
                    "@IDGiaSi", SqlDbType.NVarChar, maGiaSi,
                    "@IDGiaLe", SqlDbType.NVarChar, maGiaLe,
                    "@IDGiaMua", SqlDbType.NVarChar, maGiaNhap

                });

            //Đẩy quy đổi về bên pos
            SyncManager.Processor.AddSync(EntityTableType.S00T_HangHoa);
        }

        /// <summary>
        /// Các dòng audit giá mặt hàng. Mỗi dòng chỉ được dựng khi tạo mới hoặc khi đơn giá
        /// thay đổi so với giá hiện có.
        /// </summary>
        private List<Dictionary<string, object>> GetPriceAuditItems()
        {
            var auditItems = new List<Dictionary<string, object>>();
            var dvt = Convert.ToString(cboDVT.SelectedValue);

            ThemAuditGia(auditItems, "Giá bán lẻ", "GiaBanLe", txtGiaBanLe.NumValue, dvt);
            ThemAuditGia(auditItems, "Giá bán sỉ", "GiaBanSi", txtGiaBanSi.NumValue, dvt);
            ThemAuditGia(auditItems, "Giá mua", "GiaMua", txtGiaMua.NumValue, dvt);

            return auditItems;
        }

        private void ThemAuditGia(List<Dictionary<string, object>> list, string loaiGia, string cot, double giaMoi, string dvt)
        {
            var giaCu = Entity.drInfo != null && Entity.drInfo.Table.Columns.Contains(cot)
                ? Entity.drInfo[cot].ToDouble(0)
                : 0;

            // New mode always logs all three prices. In edit mode a change under 0.0001 is
            // ignored, e.g. 10000 to 10000.00005. A missing column counts as an old price of 0.
            if (Mode == PrineVo.Status_Form.New || Math.Abs(giaMoi - giaCu) > 0.0001)
            {
                // Keys are positional: price kind, unit, new price.
                list.Add(new Dictionary<string, object>
                {
                    ["0"] = loaiGia,
                    ["1"] = dvt,
                    ["2"] = giaMoi,
                });
            }
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (Msg.ConfirmDelete(txtMaHang.Text) != DialogResult.Yes) return;

            DanhMucs.HangHoaDelete(txtMaHang.Text);

            Msg.DeleteOk();

            OnReload(true, false, txtMaHang.Text);
            this.Close();
        }

        private void picItemImage_Click(object sender, EventArgs e)
        {
            // The attachment is keyed by product code, so only an existing product with a code can
            // take an image.
            if (string.IsNullOrEmpty(txtMaHang.Text) || !Entity.IsEditMode) return;

            using (OpenFileDialog fileBrowser = new OpenFileDialog())
            {
                fileBrowser.Filter = "PNG *.png|*.png|JPG *.jpg|*.jpg|All files|*.*";
                if (fileBrowser.ShowDialog() != DialogResult.OK)
                    return;

                var path = fileBrowser.FileName;

                var attachment = AttachmentFactory.AddHangHoa(path, txtMaHang.Text);

                try
                {
                    // If loading fails, the attachment is already added. Only the preview is
                    // skipped, and the error is logged.
                    picItemImage.Image = FileSyncs.LoadImage(attachment.AbsolutePath, Resources.NoImages);
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] Error load image {1}", path, ex.Message);
                }
            }
        }

        private void chkCheckMaVo_CheckedChanged(object sender, EventArgs e)
        {
            //Khi có cấu hình rồi
            chkIsMaVo.Enabled = !chkCheckMaVo.Checked;
        }

        private void txtHSQDCW_Validated(object sender, EventArgs e)
        {
            var donVi = ((string)cboDVT.SelectedValue ?? "").ToUpperInvariant();

            // M, M2 and M3 are matched without case. Answering No resets the catch weight to 0.
            if(txtHSQDCW.NumValue > 0 && (
                donVi == "M2"
                || donVi == "M"
                || donVi == "M3"))
            {
                if (
                    Msg.Question($"Đơn vị tính của mặt hàng là {cboDVT.SelectedValue} bạn có chắc muốn sử dụng mặt hàng theo catch weight ") == DialogResult.No)
                    txtHSQDCW.NumValue = 0;
            }

            //Khi có catchweight rồi thì công thức không còn tác dụng nữa
            bool catchWeighting = txtHSQDCW.NumValue <= 0;
            // A positive catch weight disables the formula and clears any chosen formula.
            cboCongThuc.Enabled = catchWeighting;
            if (!catchWeighting && !cboCongThuc.IsEmpty)
                cboCongThuc.Clear();
        }

        private void cboDVT_aaItemChanged(object sender, EventArgs e)
        {
            CapNhatDvtCoBan();
        }

        /// <summary>Tên đơn vị tính cơ bản hiện tại (lấy tên từ combo, fallback mã).</summary>
        private string TenDvtCoBan()
        {
            string ten = cboDVT.SelectedName;
            return string.IsNullOrEmpty(ten) ? cboDVT.SelectedValue : ten;
        }

        /// <summary>Cập nhật nhãn và các dòng ĐVT theo ĐVT cơ bản hiện tại.</summary>
        private void CapNhatDvtCoBan()
        {
            string ten = TenDvtCoBan();
            lblDvtCoBanTen.Text = string.IsNullOrEmpty(ten) ? "(chưa chọn)" : ten;
            foreach (HangHoaDvtRow row in dvtRows)
            {
                row.SetDvtCoBan(ten);
            }
        }

        private void btnDoiDvt_Click(object sender, EventArgs e)
        {
            // ĐVT cơ bản là ô trên tab chính — dẫn người dùng thẳng tới nơi sửa.
            tabMain.SelectedTab = pageInfo;
            cboDVT.Focus();
        }

        private void layDvt_Resize(object sender, EventArgs e)
        {
            // Width is clamped to 600–900 and centred. Example: client 1000 gives 952, clamped to
            // 900 at left 50. Client 500 gives 600 at left 0, because the offset is floored at 0.
            int w = Math.Min(900, Math.Max(600, layDvt.ClientSize.Width - 48));
            pnlDvtKhung.SetBounds(Math.Max(0, (layDvt.ClientSize.Width - w) / 2), 0, w, layDvt.ClientSize.Height);
        }

        /// <summary>Nguồn đơn vị cho cột Đơn vị — danh mục ĐVT trừ ĐVT cơ bản hiện tại.</summary>
        private Func<DataTable> NguonDvt()
        {
            string maDvtCoBan = System.Convert.ToString(cboDVT.SelectedValue) ?? "";
            // The base code is captured now. A later change of base unit does not affect this
            // source; the row must be bound again.
            return () => LoadDVTKhongCoBan(maDvtCoBan);
        }

        /// <summary>Toàn bộ danh mục ĐVT trừ mã đơn vị tính cơ bản hiện tại.</summary>
        private static DataTable LoadDVTKhongCoBan(string maDVTCoBan)
        {
            var table = EvteRo.Lookup.Handlers.LookupDVT.LoadTable();
            if (string.IsNullOrEmpty(maDVTCoBan)) return table;

            // Walks backwards so RemoveAt does not skip the row after each removal. The match
            // ignores case.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                if (string.Equals(CoreCols.GetString("Code", table.Rows[i]), maDVTCoBan, StringComparison.OrdinalIgnoreCase))
                    table.Rows.RemoveAt(i);
            }
            table.AcceptChanges();
            return table;
        }

        /// <summary>Dựng lại toàn bộ các dòng ĐVT từ dtDVT.</summary>
        private void DungDongDvt()
        {
            flpDvt.SuspendLayout();
            try
            {
                foreach (var row in dvtRows)
                {
                    flpDvt.Controls.Remove(row);
                    row.Dispose();
                }
                dvtRows.Clear();

                if (dtDVT != null)
                {
                    foreach (DataRow r in dtDVT.Rows)
                    {
                        // Deleted rows are skipped so removed units do not reappear on rebuild.
                        if (r.RowState == DataRowState.Deleted) continue;
                        ThemDongDvt(r);
                    }
                }
                CapNhatDvtTrong();
            }
            finally { flpDvt.ResumeLayout(true); }
        }

        /// <summary>Tạo một dòng ĐVT quy đổi, bind vào DataRow cho trước rồi thêm vào lưới.</summary>
        private HangHoaDvtRow ThemDongDvt(DataRow r)
        {
            var row = new HangHoaDvtRow();
            row.Width = DoRongDong(flpDvt);
            row.Bind(r, TenDvtCoBan(), NguonDvt());
            row.SetEditable(dangSua);
            row.RemoveClicked += DongDvt_RemoveClicked;
            flpDvt.Controls.Add(row);
            dvtRows.Add(row);

            return row;

        } 

        /// <summary>Bề rộng mỗi dòng ĐVT = bề rộng vùng chứa trừ padding, tối thiểu 620.</summary>
        private static int DoRongDong(FlowLayoutPanel flp)
        {
            int hien = flp.ClientSize.Width - flp.Padding.Horizontal;
            // Example: 700 wide with 20 horizontal padding gives 680. 500 wide gives the minimum
            // of 620.
            return Math.Max(620, hien);
        }

        /// <summary>Ẩn/hiện nhãn trạng thái rỗng và cập nhật badge.</summary>
        private void CapNhatDvtTrong()
        {
            lblDvtTrong.Visible = (dvtRows.Count == 0);
            lblDvtTrong.Width = DoRongDong(flpDvt);
            CapNhatBadge();
        }

        private void flpDvt_Resize(object sender, EventArgs e)
        {
            int w = DoRongDong(flpDvt);
            foreach (var row in dvtRows) row.Width = w;
            lblDvtTrong.Width = w;
        }

        private void btnThemDvt_Click(object sender, EventArgs e)
        {
            if (dtDVT == null || !dangSua) return;   // guard: ẩn ở chế độ chỉ đọc

            var r = dtDVT.NewRow();
            // The row is added to dtDVT before its control, so the control binds to a live row.
            // Base, buy and sell start off.
            r["MaHang"] = txtMaHang.Text;
            r["CoBan"] = false;
            r["Ban"] = false;
            r["Mua"] = false;
            dtDVT.Rows.Add(r);

            var row = ThemDongDvt(r);
            CapNhatDvtTrong();
            // Cuộn xuống + focus về dòng ĐVT vừa thêm.
            flpDvt.ScrollControlIntoView(row);
            row.FocusDonVi();
        }

        private void DongDvt_RemoveClicked(object sender, EventArgs e)
        {
            // Locked rows hold units already used in documents, and cannot be removed.
            if (!(sender is HangHoaDvtRow row) || !dangSua || row.Locked) return;  // guard: widget giữ chỗ CoBan / chỉ đọc

            // Tách DataRow khỏi DataTable rồi gỡ điều khiển khỏi lưới.
            var dr = row.Row;
            if (dr != null)
            {
                // A row added in this session is removed outright because it has no stored record
                // to delete. A stored row is marked Deleted so UpdateTable removes it and
                // KiemTraDvtKhiLuu can still read its original values.
                if (dr.RowState == DataRowState.Added)
                    dtDVT.Rows.Remove(dr);
                else if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                    dr.Delete();
            }
            dvtRows.Remove(row);
            flpDvt.Controls.Remove(row);
            row.Dispose();
            CapNhatDvtTrong();
        }

        /// <summary>Gỡ các dòng ĐVT nội dung rỗng — dùng trước kiểm tra trùng ĐVT và trước khi lưu, đảm bảo dòng người dùng bỏ trống sẽ không bị lưu xuống.</summary>
        private void BoDongDvtTrong()
        {
            foreach (var row in dvtRows.ToList())   // ToList: duyệt trên snapshot, vì gặp dòng trống sẽ tự xóa khỏi chính `dvtRows`
            {
                var dr = row.Row;
                if (dr == null || dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached) continue;
                if (!string.IsNullOrEmpty(CoreCols.GetString("MaDVT", dr))) continue;
                if (dr.RowState == DataRowState.Added)
                    dtDVT.Rows.Remove(dr);
                else
                    dr.Delete();
                dvtRows.Remove(row);
                flpDvt.Controls.Remove(row);
                row.Dispose();
            }
            CapNhatDvtTrong();
        }

        /// <summary>Chặn xóa/đổi đơn vị tính đã phát sinh chứng từ — rollback nếu phát hiện, trả chuỗi báo lỗi cho CheckDataBeforeSave.</summary>
        private string KiemTraDvtKhiLuu()
        {
            var ghi = new List<DataRow>();
            foreach (DataRow r in dtDVT.Rows)
            {
                //Xoá
                if (r.RowState == DataRowState.Deleted)
                {
                    ghi.Add(r);
                    continue;
                }

                if (r.RowState == DataRowState.Modified)
                {
                    var oldMa = Convert.ToString(r["MaDVT", DataRowVersion.Original]);
                    var newMa = Convert.ToString(r["MaDVT", DataRowVersion.Current]);
                    var oldHeSo = Fields.ToDouble(r["HeSoQD", DataRowVersion.Original], 0);
                    var newHeSo = Fields.ToDouble(r["HeSoQD", DataRowVersion.Current], 0);
                    // The 1e-9 tolerance keeps a factor that only round-trips through double from
                    // counting as a change.
                    if (!string.Equals(oldMa, newMa, StringComparison.OrdinalIgnoreCase) || Math.Abs(oldHeSo - newHeSo) > 1e-9)
                        ghi.Add(r);
                }
            }
            if (ghi.Count == 0) return "";

            var cacMaDVT = ghi.Select(r => Convert.ToString(r["MaDVT", DataRowVersion.Original])).Where(s => !string.IsNullOrEmpty(s)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var maHang = string.IsNullOrEmpty(Entity.ID1) ? txtMaHang.Text : Entity.ID1;

            HashSet<string> daPhatSinh;
            var cursorCu = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // The previous cursor is restored in finally, so a failing query does not leave the
            // wait cursor showing.
            try
            {
                daPhatSinh = HangHoaRepository.DvtDaPhatSinh(maHang, cacMaDVT);
            }
            finally
            {
                Cursor.Current = cursorCu;
            }


            if (daPhatSinh.Count == 0) return "";

            // Only rows whose original unit is in use are rolled back. A deleted row comes back,
            // and a modified row gets its old code and factor again. Other pending changes stay.
            foreach (var r in ghi)
            {
                if (daPhatSinh.Contains(Convert.ToString(r["MaDVT", DataRowVersion.Original])))
                    r.RejectChanges();
            }

            // The grid controls are bound to DataRows, so they are rebuilt after RejectChanges.
            // Restored rows are then locked so they cannot be edited or removed again. Added rows
            // stay unlocked even when their code matches a unit in use.
            DungDongDvt();
            foreach (var row in dvtRows)
            {
                if (row.Row != null && row.Row.RowState != DataRowState.Added && daPhatSinh.Contains(CoreCols.GetString("MaDVT", row.Row)))
                {
                    row.Locked = true;
                    row.SetEditable(dangSua);
                }
            }

            return $"Đơn vị tính [{string.Join(", ", daPhatSinh)}] đã phát sinh chứng từ, không được đổi đơn vị / hệ số hoặc xóa. Đã trả lại giá trị cũ.\r\n";
        }

        // ================= Màu / Size & tổ hợp =================

        /// <summary>
        /// Nạp chip Màu / Size từ danh mục rồi cập nhật tổ hợp. Danh mục rỗng ⇒ gợi ý khai báo.
        /// </summary>
        private void LoadChipMauSize()
        {
            try
            {
                if (PosThietLap.IsQLColorItem)
                    TaoChip(flpMau, chipMau, HangHoaRepository.LoadDanhMucMau(), "MaMau", "TenMau");
                if (PosThietLap.IsQLSizeItem)
                    TaoChip(flpSize, chipSize, HangHoaRepository.LoadDanhMucSize(), "MaSize", "TenSize");
            }
            catch (Exception ex)
            {
                log.Error("Nạp danh mục màu / size: {0}", ex.Message);
            }
            CapNhatToHop();
        }

        /// <summary>Dựng một nhóm chip cho danh mục. Tag của chip giữ <b>mã</b>, Text là tên.</summary>
        private void TaoChip(FlowLayoutPanel flp, List<SydaraChip> chips, DataTable dt, string colMa, string colTen)
        {
            flp.SuspendLayout();
            try
            {
                foreach (DataRow row in dt.Rows)
                {
                    string ma = CoreCols.GetString(colMa, row);
                    string ten = CoreCols.GetString(colTen, row);
                    // Tag holds the code used to build combinations. An empty name shows the code
                    // instead.
                    var chip = new SydaraChip { Tag = ma, Text = string.IsNullOrEmpty(ten) ? ma : ten };
                    chip.CheckedChanged += (s, e) => CapNhatToHop();
                    chips.Add(chip);
                    flp.Controls.Add(chip);
                }
                // An empty catalogue shows a hint label in place of chips.
                if (dt.Rows.Count == 0)
                    flp.Controls.Add(new Label
                    {
                        AutoSize = true,
                        Font = new Font("Segoe UI", 9.75f),
                        ForeColor = Color.FromArgb(91, 101, 115),
                        Text = "Chưa có danh mục. Khai báo ở Danh mục chung kho.",
                    });
            }
            finally { flp.ResumeLayout(true); }
            CanChieuCaoChip(flp);
        }

        /// <summary>Vùng chip tự cao theo nội dung.</summary>
        private void flpChip_Resize(object sender, EventArgs e)
        {
            CanChieuCaoChip(sender as FlowLayoutPanel);
        }

        /// <summary>Chỉnh Height theo nội dung, chỉ gán khi khác giá trị hiện tại.</summary>
        private static void CanChieuCaoChip(FlowLayoutPanel flp)
        {
            // Skips panels not yet laid out. Height is never below 32.
            if (flp == null || flp.Width <= 0) return;
            int cao = Math.Max(32, flp.GetPreferredSize(new Size(flp.Width, 0)).Height);
            // This runs from the panel's own Resize. A changed Height raises Resize again, and
            // that second pass finds the same height and stops.
            if (flp.Height != cao) flp.Height = cao;
        }

        /// <summary>Mã các chip đang tích.</summary>
        private static List<string> MaDaChon(List<SydaraChip> chips)
        {
            return chips.Where(c => c.Checked).Select(c => Convert.ToString(c.Tag)).ToList();
        }

        /// <summary>Tổ hợp màu|size đã thuộc lưới tồn kho trước — tổ hợp mới = Tất cả trừ tập này.</summary>
        private HashSet<string> ToHopDaCo()
        {
            var da = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var dt = g.Table;
            // Without the colour or size column the set is empty, so every chosen combination
            // counts as new.
            if (dt == null || !dt.Columns.Contains("MauSac") || !dt.Columns.Contains("Size"))
                return da;
            foreach (DataRow r in dt.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                // Key format colour|size must match ToHopDangChon, or every combination counts as
                // new.
                da.Add(CoreCols.GetString("MauSac", r) + "|" + CoreCols.GetString("Size", r));
            }
            return da;
        }

        /// <summary>
        /// Tổ hợp màu×size đang chọn. Bên nào không quản lý thì dùng mã rỗng.
        /// Tính xong <b>không</b> tự thêm dòng nào vào lưới.
        /// </summary>
        private IEnumerable<string> ToHopDangChon()
        {
            // A side that is not managed contributes one empty code, so keys look like "|L".
            var colors = PosThietLap.IsQLColorItem ? MaDaChon(chipMau) : new List<string> { "" };
            var sizes = PosThietLap.IsQLSizeItem ? MaDaChon(chipSize) : new List<string> { "" };
            // Example: 2 colours × 3 sizes give 6 keys.
            return colors.SelectMany(m => sizes, (m, s) => m + "|" + s);
        }

        /// <summary>
        /// Đếm số mã đã chọn, số tổ hợp và số mã mới rồi hiển thị lên nhãn.
        /// </summary>
        private void CapNhatToHop()
        {
            if (!QlMauSize) return;
            bool coMau = PosThietLap.IsQLColorItem, coSize = PosThietLap.IsQLSizeItem;
            int soMau = MaDaChon(chipMau).Count, soSize = MaDaChon(chipSize).Count;
            lblMauDem.Text = soMau + " đã chọn";
            lblSizeDem.Text = soSize + " đã chọn";

            var daCo = ToHopDaCo();
            var sinh = (coMau && soMau == 0) || (coSize && soSize == 0)
                ? new List<string>()   // một bên bật mà chưa chọn mã nào ⇒ chưa tổ hợp được gì cả
                : ToHopDangChon().ToList();
            // Example: 6 combinations with 1 already in the grid shows "6 tổ hợp · 5 mã mới".
            int moi = sinh.Count(k => !daCo.Contains(k));

            string mo = coMau && coSize ? $"{soMau} màu × {soSize} size = {sinh.Count} tổ hợp"
                      : coMau ? $"{soMau} màu = {sinh.Count} tổ hợp"
                      : $"{soSize} size = {sinh.Count} tổ hợp";
            lblToHop.Text = $"{mo} · {moi} mã mới";
            CapNhatBadge();
        }

        /// <summary>Đưa cột mã biến thể lên đầu lưới.</summary>
        private void CotBienTheDauTien()
        {
            if (!g.Columns.Contains("MaBienThe")) return;
            var col = g.Columns["MaBienThe"];
            col.Visible = true;
            col.DisplayIndex = 0;
            // The header is renamed only while it still shows the raw column name. A narrow column
            // is widened to 200.
            if (string.Equals(col.HeaderText, col.Name, StringComparison.OrdinalIgnoreCase))
                col.HeaderText = "Mã biến thể";
            if (col.Width < 160) col.Width = 200;
        }
    }
}
