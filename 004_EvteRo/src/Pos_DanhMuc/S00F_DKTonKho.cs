/*
 * Lets the user enter opening stock rows for one year and one warehouse and keeps a grid of those
 * rows with quantity and amount totals. GetData_TonKho fetches the rows into dtInfo and binds them
 * to grid g. Rows can be added from the entry fields, through the add button or Enter in txtMota,
 * or from a scanned barcode. Each add copies the fields into a row of dtInfo, writes the whole
 * table back in one transaction, then refetches and recomputes the totals. Changing the year or
 * the warehouse refetches once loading has finished.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_DKTonKho : SydaraForm
    {
        /// <summary>
        /// Rows for the current year and warehouse. It is bound to g and is the table SaveData
        /// writes back, and each GetData_TonKho replaces it.
        /// </summary>
        private DataTable dtInfo;
        /// <summary>
        /// Row that the controls are copied into before a save. It is either a new row added to
        /// dtInfo or the existing row matched by MaBienThe.
        /// </summary>
        private DataRow drInfo;
        /// <summary>
        /// Starts at -1; FormatGrid selects this grid row and clamps it to the last row.
        /// </summary>
        private int rowIndex;
        private DataTable dtBarcode;
        /// <summary>
        /// Stays false until Load completes. This keeps LoadData's assignment to txtNam.Text, and
        /// any early warehouse change, from firing a second fetch through the change handlers.
        /// </summary>
        private bool fLoad;

        public S00F_DKTonKho()
        {
            rowIndex = -1;
            fLoad = false;
            this.InitializeComponent();
        }
        private void S00F_DKTonKho_Load(object sender, EventArgs e)
        {
            cboMaKho.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho);
            LoadData(0);
            fLoad = true;
        }

        /// <summary>
        /// Shortcuts press a button only while it is enabled and visible, so a key cannot run an
        /// action whose button is hidden or disabled.
        /// </summary>
        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode== Keys.F2)
            {
                if (btnF2.Enabled && btnF2.Visible) { btnF2.PerformClick(); }
            }
            if (e.KeyCode == Keys.F5)
            {
                if (btnF5.Enabled && btnF5.Visible) { btnF5.PerformClick(); }
            }
            if (e.KeyCode == Keys.F3)
            {
                if (btnF3.Enabled && btnF3.Visible) { btnF3.PerformClick(); }
            }
        }
        private void btnF2_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters here. GetDataControl must copy the fields into drInfo before ClearData
        /// resets quantity, amount and date, or zeros would be saved. The reload afterwards takes
        /// its year from txtNam.Text.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string msgCheck = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msgCheck))
            {
                Msg.Warning(msgCheck, null); return;
            }

            // Resets the default view to match every row before editing.
            dtInfo.DefaultView.RowFilter = "1=1";
            if (this.Mode == Status_Form.Add)
            {
                drInfo = dtInfo.NewRow();
                dtInfo.Rows.Add(drInfo);
            }
            this.GetDataControl();//get data from control for drInfo
            this.Mode = Status_Form.Add;
            ClearData();
            this.SaveData();
            GetData_TonKho(Convert.ToInt32(txtNam.Text),Convert.ToString(cboMaKho.SelectedValue));
            TinhTongCong();
        }

        private void btnF5_Click(object sender, EventArgs e)
        {
        }     
        private void LoadData(int Type)
        {
            // The item list used for barcode checks is refreshed on every call. A nonzero Type
            // stops after refreshing the lookups.
            dtBarcode = DanhMucs.LayDS_HangHoa_Detail(lg, 0, 2,string.Empty);
            txtMaHang1.aaLoadData = EvteRo.Pos_Kho.PosKhos.GetCodeName_HangHoaByBarcode();
            if (Type != 0)
                return;
            //Fill Data
            GetData_TonKho(DateTime.Now.Year,Convert.ToString(cboMaKho.SelectedValue));
            TinhTongCong();
            dtpNgayNhap.Value = DateTime.Now;
            txtNam.Text = Convert.ToString( DateTime.Now.Year);
            Mode = Status_Form.Add;
        }
        private void GetData_TonKho(int Nam,string MaKho)
        {
            dtInfo= Db.FetchTable("S00S_GetData_TonKhoDK", "@Nam", SqlDbType.Int,Nam, "@MaKho", SqlDbType.NVarChar,MaKho, "@lang", SqlDbType.NVarChar,lg);
            // Drawing is suspended while the grid is rebound and formatted, then resumed.
            g.Redraw =false;
            g.DataSource = dtInfo;
            FormatGrid();
            g.Redraw =true;

        }
        private void FormatGrid()
        {
            // Example: with rowIndex 10 and 5 rows, row 4 is selected. With the initial -1, g.Row
            // is set to -1.
            if (rowIndex > g.Rows.Count - 1)
                g.Row = g.Rows.Count - 1;
            else
                g.Row = rowIndex;
            g.SetFormatGrid("S00F_DKTonKho.g", 0);
        }
        private void GetDataControl()
        {
            UIForms.GetDataFromControl(this, drInfo);
            drInfo["TenKho"] = cboMaKho.aaValueName;
        }
        private void SaveData()
        {
            // Sends every added or changed row of dtInfo to S00T_DKTonKho inside a single
            // transaction.
            Db.ExecTran((DbExecutor db) =>
            {
                db.UpdateTable(query: "SELECT * FROM S00T_DKTonKho", table: dtInfo);
            });

        }
        private void SetControlText()
        {
            UIForms.SetRowToControl(this, drInfo);
        }
        private void ClearData()
        {
            txtSoLuong.Text = "0";
            txtThanhTien.Text = "0";
            dtpNgayNhap.Value = DateTime.Now;
        }
        private void Delete(int ID)
        {
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("delete S00T_DKTonKho where id=@id", "@id", SqlDbType.Int, ID);
            });
        }
        private string CheckDataBeforeSave()
        {
            // Every failed check adds a line to msg, and iF keeps the first failing field for
            // focus. With no warehouse and quantity 0, both lines are returned and cboMaKho gets
            // focus.
            string msg = "";
            int iF = 0;

            if (cboMaKho.IsEmpty)
            {
                msg += "Chưa chọn kho hàng.\r\n";
                if (iF == 0)
                    iF = 2;
            }

            if (txtSoLuong.NumValue <= 0)
            {
                msg += "Số lượng phải lớn hơn 0.\r\n";
                if (iF == 0)
                    iF = 3;
            }
 
            switch (iF)
            {
                case 2:
                    cboMaKho.Focus();
                    break;
                case 3:
                    txtSoLuong.Focus();
                    break;
            }
            return msg;
        }
        private void TinhTongCong()
        {
            // Totals are summed over every row of dtInfo, not only the selected one.
            txtSumSoLuong.NumValue = DataUtil.Sum_Col(dtInfo,"SoLuong");
            txtSumThanhTien.NumValue = DataUtil.Sum_Col(dtInfo,"ThanhTien");
        }
        private void txtMota_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            btnAdd_Click(null, null);
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (btnF2.Enabled)
            {
                btnF2.PerformClick();
            }
        }

        /// <summary>
        /// On Enter, a non-empty code is looked up in dtBarcode. An unknown code shows a warning
        /// and returns focus to the field.
        /// </summary>
        private void txtMaHang1_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            if (txtMaHang1.aaText.Trim().Length == 0)
                return;
            if (cboMaKho.IsEmpty)
            {
                Msg.Warning("Vui lòng chọn kho hàng");
                return;
            }
            // Single quotes are doubled for the filter expressions, so A'1 becomes A''1.
            string code = txtMaHang1.aaValueCode.Replace("'", "''");
            DataRow[] drFind = dtBarcode.Select("Code='" + code + "'");
            if (drFind.Length > 0)
            {
                // If the variant already has a row, that row is overwritten rather than given a
                // second row. Its quantity is replaced, not added to.
                DataRow[] drItemInfo = dtInfo.Select("MaBienThe = '" + code + "'");
                if (drItemInfo.Length == 0)
                {
                    drInfo = dtInfo.NewRow();
                    dtInfo.Rows.Add(drInfo);
                }
                else
                {
                    drInfo = dtInfo.Rows[dtInfo.Rows.IndexOf(drItemInfo[0])];
                }
                DataRow drOrderDetail = drFind[0];
                // Entry fields are copied first, so the item columns set next take precedence over
                // them.
                UIForms.GetDataFromControl(this, drInfo);// get data exiting control
                drInfo["MaHang"] = CoreCols.GetString("MaHang", drOrderDetail);
                drInfo["MaBienThe"] = txtMaHang1.aaValueCode;
                drInfo["TenHang"] = CoreCols.GetString("Name", drOrderDetail);
                drInfo["MaDVT"] = CoreCols.GetString("DVT", drOrderDetail);
                drInfo["TenSize"] = CoreCols.GetString("TenSize", drOrderDetail);
                drInfo["TenMau"] = CoreCols.GetString("TenMau", drOrderDetail);
                double SoLuong = txtSoLuong.NumValue;
                // A quantity of zero or less is stored as 1, so a bare scan records one unit.
                drInfo["SoLuong"] = SoLuong <= 0 ? 1 : SoLuong ;
                drInfo["TenKho"] = cboMaKho.aaValueName;
                this.Mode = Status_Form.Add;
                SaveData();
                GetData_TonKho(Convert.ToInt32(txtNam.Text),Convert.ToString(cboMaKho.SelectedValue));
                TinhTongCong();
                txtMaHang1.aaText = "";
                txtMaHang1.aaValueCode = "";
                txtThanhTien.Text = "0";
                // Quantity resets to 1 here, while ClearData resets it to 0.
                txtSoLuong.Text = "1";
                txtMota.Focus();
            }
            else
            {
                Msg.Warning("Mã barcode không tồn tại trong hệ thống");
                txtMaHang1.Focus();
            }
        }

        /// <summary>
        /// Refetches for the typed year once loading has finished, then updates the totals.
        /// </summary>
        private void txtNam_aaTextChanged(object sender, EventArgs e)
        {
            if (!fLoad)
                return;
            // Reloads using the year typed into txtNam.
            GetData_TonKho(txtNam.IntValue, Convert.ToString(cboMaKho.SelectedValue));
            TinhTongCong();
        }

        private void cboMaKho_aaItemSelected(object sender, EventArgs e)
        {
            if (!fLoad)
                return;
            // The new warehouse is combined with the current year in txtNam.
            GetData_TonKho(txtNam.IntValue, Convert.ToString(cboMaKho.SelectedValue));
            TinhTongCong();
        }
    }
}
