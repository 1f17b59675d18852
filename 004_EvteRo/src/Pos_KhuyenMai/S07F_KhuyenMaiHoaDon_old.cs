/*
 * Edits an invoice-level promotion made of one header row in dtInfo and a grid of detail rows in
 * Entity.dtItem, both loaded by stored procedures keyed on Entity.ID1. The constructor wires those
 * load actions and picks New or Browse mode by whether an ID1 was passed. The mode methods bind
 * the grid to Entity.dtItem and lock the code field once a record exists. Saving runs BeforeSave
 * (drop empty grid rows, validate) and then Save, which stamps the rows and writes both tables
 * through one DbExecutor. F5 sets the Huy flag on the header and detail rows instead of removing
 * them.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Pos_KhuyenMai
{
    /// <summary>
    /// KM theo hóa đơn (cũ)
    /// </summary>
    public class S07F_KhuyenMaiHoaDon_old : SydaraFormEdit
    {
        private IContainer components = null;
        private TextEditor txtID1;
        private DateEditor dtpNgayBatDau;
        private TextEditor txtTenKM_V;
        private DateEditor dtpNgayKetThuc;
        private TextEditor txtID2;
        private TextEditor txtGhiChu;
        private SydaraComboBox cboMaNVLap;
        private AdaCheckBox chkKetThuc;
        /// <summary>
        /// Detail grid, rebound to Entity.dtItem by NewMode, EditMode and ReadOnlyMode.
        /// </summary>
        private FlatGrid g;
        private GroupBox grpLeft;
        private GroupBox grpRight;
        private SydaraComboBox cboApDungKM;

        #region ============  METHOD  ============

        /// <summary>
        /// Khai báo parameter tại đây
        /// </summary>
        public S07F_KhuyenMaiHoaDon_old(string ID1 = "")
        {
            Entity.ID1 = ID1;

            Entity.Counter = ModCounter.KMHoaDon;
            InitializeComponent();
            // An empty ID1 means a new promotion; any other value opens the existing one
            // read-only.
            Mode = string.IsNullOrEmpty(ID1) ? Status_Form.New : Status_Form.Browse;

            Entity.LoadInfoAction = () =>
            {
                dtInfo = Db.FetchTable(
                    "S07S_GetDataInfo_KhuyenMai",
                    new object[] { "@ID1", SqlDbType.NVarChar, Entity.ID1 }
                );
            };

            Entity.LoadItemAction = () =>
            {
                // The detail query also takes the current language lg, while the header query only
                // needs ID1.
                Entity.dtItem = Db.FetchTable(
                    "S07S_GetDataItem_KhuyenMaiHoaDon",
                    new object[] {
                        "@ID1", SqlDbType.NVarChar, Entity.ID1,
                        "@lang", SqlDbType.NVarChar, lg
                    }
                );
            };
        }

        #endregion

        #region ============  BASE OVERRIDE  ============
        protected override bool BeforeSave()
        {

            // Empty rows are removed before validation, so the row-count check below counts only
            // filled detail rows.
            g.aaDeleteRowNull();

            string error = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(error))
            {
                Msg.Warning(error);
                return false;
            }

            return base.BeforeSave();

        }
        protected override void Save(DbExecutor db)
        {
            
            // The rows must be stamped before UpdateTable, or new detail rows would be written
            // without their ID1, ID2 and Huy values.
            GetDataForSave();
            db.UpdateTable("select * from S07T_KhuyenMai", dtInfo);
            db.UpdateTable("Select * from S07T_KhuyenMai_HoaDon", Entity.dtItem);
        }

        private void GetDataForSave()
        {
            // This assumes the header table already holds a row; index 0 is the only header row
            // written.
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["LoaiKMai"] = "KMHoaDon";

            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                // Only rows that pass CanAccess get the keys, so other row states keep their
                // values.
                if (dr.CanAccess())
                {
                    dr["ID1"] = Entity.ID1;
                    dr["ID2"] = Entity.ID2;
                    dr["Huy"] = 0;
                }
            }

        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            try
            {
                if (Msg.ConfirmDelete(txtID2.Text) == DialogResult.No) return;

                string ID1 = txtID1.Text;

                // Both updates run in one ExecTranError call, detail table first and then header.
                // On success the form reports and closes, and any exception goes to
                // Msg.DeleteError.
                Db.ExecTranError(
                        db =>
                        {
                            db.ExecNonQuery("Update S07T_KhuyenMai_HoaDon set Huy = 1 where ID1=@ID1", new object[] { "@ID1", SqlDbType.NVarChar, ID1 });
                            db.ExecNonQuery("Update S07T_KhuyenMai set Huy = 1 where ID1=@ID1", new object[] { "@ID1", SqlDbType.NVarChar, ID1 });

                        }
                    );

                Msg.DeleteOk();
                Close();

            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the description field moves input to the first cell of the grid.
            if (e.KeyCode == Keys.Return)
                g.StartEditing(0, 0);
        }
        protected override void Setupform()
        {
            cboApDungKM.WithFetchTable(() => PrineVo.Core.DataFuncs.SysList.GetList_ApDungKM());
            cboApDungKM.aaInsertRowNull = true;
        }
        protected override void SetEnableControl(bool IsEnable)
        {
            g.AllowEditing = IsEnable;
            g.AllowDelete = IsEnable;
            g.AllowAddNew = IsEnable;
        }
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S07F_KhuyenMaiHoaDon.g");
        }
        #endregion

        #region ============  EVENT  ============

        /// <summary>
        /// Collects every failure as one newline-separated message, and an empty string means
        /// valid. iFocus keeps only the first failing field: with a missing code and an empty name,
        /// both messages are returned and focus goes to txtID2. An empty grid adds a message but
        /// moves no focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string s = "";
            int iFocus = 0;

            if (txtID2.IsMissingID2)
            {
                s += "Chưa nhập mã khuyến mãi.\r\n";
                if (iFocus == 0) iFocus = 1;
            }

            var kMa = "";
            if (!txtID2.IsValidNhapMa(ref kMa))
            {
                // IsValidNhapMa fills kMa with the text shown after the code label.
                s += "Mã khuyến mãi " + kMa + "\r\n";
                if (iFocus == 0) iFocus = 1;
            }

            if (txtTenKM_V.IsEmpty)
            {
                s += "Chưa nhập tên khuyến mãi.\r\n";
                if (iFocus == 0) iFocus = 2;

            }
            if (Entity.dtItem.Rows.Count == 0)
                s += "Lưới dữ liệu không có chi tiết.\r\n";

            switch (iFocus)
            {
                case 1: txtID2.Focus(); break;
                case 2: txtTenKM_V.Focus(); break;
            }

            return s;
        }

        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            string currentCol = e.ColName;

            // Editing TienCK only sets the STCK flag. The check is a plain string compare, so STCK
            // is false only when the value reads exactly "0".
            if (CoreCols.Is("TienCK", currentCol))
            {
                string s = CoreCols.GetString("TienCK", g);
                if (!"0".Equals(s))
                    g[g.Row, "STCK"] = true;
                else
                    g[g.Row, "STCK"] = false;

                return;
            }

            double TuGiaTri = CoreCols.GetDouble("TuGiaTri", g);
            double DenGiaTri = CoreCols.GetDouble("DenGiaTri", g);

            // A row with both TuGiaTri and DenGiaTri above zero is left as typed. Otherwise CK and
            // TienCK are rewritten with the numbers GetDouble reads from them.
            if (TuGiaTri > 0 && DenGiaTri > 0) return;
            g[g.Row, "CK"] = CoreCols.GetDouble(Cols.CK, g);
            g[g.Row, "TienCK"] = CoreCols.GetDouble("TienCK", g);
        }


        protected override void NewMode()
        {
            // Redraw is restored in finally, so the grid repaints even if binding throws.
            g.Redraw = false;
            try
            {
                g.DataSource = Entity.dtItem;
            }
            finally
            {
                g.Redraw = true;
            }

            txtTenKM_V.Focus();
            // The creator combo is disabled in the designer, so its value only comes from here.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
        }


        protected override void ReadOnlyMode()
        {
            g.Redraw = false;
            try
            {
                g.DataSource = Entity.dtItem;
            }
            finally
            {
                g.Redraw = true;
            }

            Mode = Status_Form.Browse;

            // The code stays locked after a record is loaded, in both browse and edit.
            txtID2.AllowEdit = false;


        }


        protected override void EditMode()
        {
            g.Redraw = false;
            try
            {
                g.DataSource = Entity.dtItem;
            }
            finally
            {
                g.Redraw = true;
            }

            txtID2.AllowEdit = false;

            txtTenKM_V.Focus();
        }


        private void S07F_KhuyenMaiHoaDon_FormClosing(object sender, FormClosingEventArgs e)
        {

        }
        #endregion

     
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The grid's aaColNotNull is set to TuGiaTri and DenGiaTri, the same
        /// columns g_AfterEdit checks.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S07F_KhuyenMaiHoaDon_old));
            this.txtID1 = new TextEditor();
            this.txtGhiChu = new TextEditor();
            this.txtTenKM_V = new TextEditor();
            this.cboMaNVLap = new SydaraComboBox();
            this.dtpNgayBatDau = new DateEditor();
            this.chkKetThuc = new AdaCheckBox();
            this.txtID2 = new TextEditor();
            this.dtpNgayKetThuc = new DateEditor();
            this.g = new FlatGrid();
            this.grpLeft = new GroupBox();
            this.cboApDungKM = new SydaraComboBox();
            this.grpRight = new GroupBox();
            ((ISupportInitialize)(this.g)).BeginInit();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnF4
            // 
            this.btnF4.Location = new Point(889, 6);
            // 
            // btnESC
            // 
            this.btnESC.Location = new Point(966, 6);
            // 
            // btnF3
            // 
            this.btnF3.Location = new Point(630, 6);
            // 
            // btnF2
            // 
            this.btnF2.Location = new Point(725, 6);
            // 
            // btnF5
            // 
            this.btnF5.Location = new Point(807, 6);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new Point(517, 6);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(1040, 1);
            // 
            // txtID1
            // 
            this.txtID1.aaForeColor = SystemColors.WindowText;
            this.txtID1.aaLabelWidth = 90;
            this.txtID1.AllowEdit = true;
            this.txtID1.aaTextAlign = HorizontalAlignment.Left;
            this.txtID1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtID1.BackColor = Color.White;
            this.txtID1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtID1.Label = "Mã phiếu(ẩn)";
            this.txtID1.Location = new Point(396, 339);
            this.txtID1.Name = "txtID1";
            this.txtID1.AllowEdit = true;
            this.txtID1.Size = new Size(198, 24);
            this.txtID1.TabIndex = 156;
            this.txtID1.TabStop = false;
            this.txtID1.Tag = "l";
            this.txtID1.Visible = false;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = SystemColors.WindowText;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtGhiChu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = Color.White;
            this.txtGhiChu.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new Point(9, 67);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Size = new Size(593, 24);
            this.txtGhiChu.TabIndex = 1;
            this.txtGhiChu.aaKeyDown += new aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
            // 
            // txtTenKM_V
            // 
            this.txtTenKM_V.aaForeColor = SystemColors.WindowText;
            this.txtTenKM_V.AllowEdit = true;
            this.txtTenKM_V.aaTextAlign = HorizontalAlignment.Left;
            this.txtTenKM_V.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTenKM_V.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTenKM_V.BackColor = Color.White;
            this.txtTenKM_V.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKM_V.Label = "Tên K.Mãi";
            this.txtTenKM_V.Location = new Point(9, 40);
            this.txtTenKM_V.Name = "txtTenKM_V";
            this.txtTenKM_V.AllowEdit = true;
            this.txtTenKM_V.Size = new Size(593, 24);
            this.txtTenKM_V.TabIndex = 1;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 100;
            this.cboMaNVLap.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboMaNVLap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập";
            this.cboMaNVLap.Location = new Point(6, 65);
            this.cboMaNVLap.Margin = new Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new Size(314, 23);
            this.cboMaNVLap.TabIndex = 0;
            // 
            // dtpNgayBatDau
            // 
            this.dtpNgayBatDau.aaLabelWidth = 90;
            this.dtpNgayBatDau.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayBatDau.BackColor = Color.White;
            this.dtpNgayBatDau.Label = "Ngày BĐ";
            this.dtpNgayBatDau.Location = new Point(6, 38);
            this.dtpNgayBatDau.Name = "dtpNgayBatDau";
            this.dtpNgayBatDau.AllowEdit = true;
            this.dtpNgayBatDau.Size = new Size(193, 24);
            this.dtpNgayBatDau.TabIndex = 2;
            this.dtpNgayBatDau.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // chkKetThuc
            // 
            this.chkKetThuc.AutoSize = true;
            this.chkKetThuc.BackColor = Color.White;
            this.chkKetThuc.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkKetThuc.Location = new Point(331, 68);
            this.chkKetThuc.Margin = new Padding(4);
            this.chkKetThuc.Name = "chkKetThuc";
            this.chkKetThuc.Size = new Size(73, 20);
            this.chkKetThuc.TabIndex = 2;
            this.chkKetThuc.Text = "Kết thúc";
            this.chkKetThuc.UseCustomBackColor = false;
            this.chkKetThuc.UseCustomForeColor = false;
            this.chkKetThuc.UseSelectable = false;
            this.chkKetThuc.UseStyleColors = false;
            this.chkKetThuc.UseVisualStyleBackColor = false;
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = SystemColors.WindowText;
            this.txtID2.aaLabelWidth = 90;
            this.txtID2.AllowEdit = true;
            this.txtID2.aaTextAlign = HorizontalAlignment.Left;
            this.txtID2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = Color.White;
            this.txtID2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã K.Mãi";
            this.txtID2.Location = new Point(6, 13);
            this.txtID2.Name = "txtID2";
            this.txtID2.AllowEdit = true;
            this.txtID2.Size = new Size(398, 24);
            this.txtID2.TabIndex = 0;
            // 
            // dtpNgayKetThuc
            // 
            this.dtpNgayKetThuc.aaLabelWidth = 70;
            this.dtpNgayKetThuc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayKetThuc.BackColor = Color.White;
            this.dtpNgayKetThuc.Label = "Hết ngày";
            this.dtpNgayKetThuc.Location = new Point(197, 38);
            this.dtpNgayKetThuc.Name = "dtpNgayKetThuc";
            this.dtpNgayKetThuc.AllowEdit = true;
            this.dtpNgayKetThuc.Size = new Size(207, 24);
            this.dtpNgayKetThuc.TabIndex = 3;
            this.dtpNgayKetThuc.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // g
            // 
            this.g.aaColNotNull = "TuGiaTri,DenGiaTri";
            this.g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.g.BackColor = Color.White;
            this.g.Font = new Font("Arial", 10F);
            this.g.Location = new Point(2, 150);
            this.g.Name = "g";
            this.g.Size = new Size(1037, 364);
            this.g.TabIndex = 2;
            this.g.AfterEdit += new EventHandler<FlatEditEventArgs>(this.g_AfterEdit);
            // 
            // grpLeft
            // 
            this.grpLeft.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpLeft.Controls.Add(this.cboApDungKM);
            this.grpLeft.Controls.Add(this.txtGhiChu);
            this.grpLeft.Controls.Add(this.txtTenKM_V);
            this.grpLeft.Location = new Point(10, 49);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new Size(608, 95);
            this.grpLeft.TabIndex = 280;
            this.grpLeft.TabStop = false;
            // 
            // cboApDungKM
            // 
            this.cboApDungKM.aaCodeWidth = 50;
            this.cboApDungKM.aaLabelWidth = 100;
            this.cboApDungKM.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboApDungKM.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboApDungKM.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cboApDungKM.Label = "Áp dụng";
            this.cboApDungKM.Location = new Point(8, 13);
            this.cboApDungKM.Margin = new Padding(5, 5, 7, 5);
            this.cboApDungKM.Name = "cboApDungKM";
            this.cboApDungKM.Size = new Size(594, 25);
            this.cboApDungKM.TabIndex = 168;
            this.cboApDungKM.Tag = "";
            // 
            // grpRight
            // 
            this.grpRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.grpRight.Controls.Add(this.dtpNgayBatDau);
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Controls.Add(this.cboMaNVLap);
            this.grpRight.Controls.Add(this.chkKetThuc);
            this.grpRight.Controls.Add(this.dtpNgayKetThuc);
            this.grpRight.Location = new Point(614, 49);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new Size(418, 95);
            this.grpRight.TabIndex = 281;
            this.grpRight.TabStop = false;
            // 
            // S07F_KhuyenMaiHoaDon
            // 
            this.ClientSize = new Size(1037, 519);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.grpLeft);
            this.Controls.Add(this.g);
            this.Controls.Add(this.txtID1);
            this.Name = "S07F_KhuyenMaiHoaDon";
            this.Text = "CHIẾT KHẤU THEO HÓA ĐƠN";
            this.FormClosing += new FormClosingEventHandler(this.S07F_KhuyenMaiHoaDon_FormClosing);
            this.Controls.SetChildIndex(this.txtID1, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            ((ISupportInitialize)(this.g)).EndInit();
            this.grpLeft.ResumeLayout(false);
            this.grpRight.ResumeLayout(false);
            this.grpRight.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
