/*
 * Edits an invoice-level discount promotion: one header row in dtInfo and detail rows in
 * Entity.dtItem, loaded by stored procedures keyed on Entity.ID1 and written back to
 * S07T_KhuyenMai and S07T_KhuyenMai_HoaDon. The class overrides SydaraFormEdit hooks: the
 * constructor sets the load actions, the mode methods bind the grid to dtItem, BeforeSave
 * validates, and Save stamps the rows and then updates both tables through one executor. F5
 * soft-deletes the promotion by setting Huy = 1 in both tables inside one transaction.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using WelteRex;
using PrineVo.Core;
using C1.Win.C1FlexGrid;
using static PrineVo.Views;
using C1.Win.C1FlexGrid.Util.BaseControls;

namespace EvteRo.Pos_KhuyenMai
{
    public class S07F_KhuyenMaiHoaDon_old : SydaraFormEdit
    {
        /// <summary>
        /// An empty ID1 opens the form in New mode, and any other value opens it ReadOnly. The load
        /// lambdas read Entity.ID1 when they run, not when they are created, so they use whatever
        /// ID the entity holds at load time.
        /// </summary>
        public S07F_KhuyenMaiHoaDon_old(string ID1 = "")
        {
            components = null;

            Entity.ID1 = ID1;
            Entity.Counter = ModCounter.KMHoaDon;
            InitializeComponent();

            Mode = string.IsNullOrEmpty(ID1) ? Status_Form.New : Status_Form.ReadOnly;

            Entity.LoadInfoAction = () =>
            {
                dtInfo = Db.FetchTable("S07S_GetDataInfo_KhuyenMai", "@ID1", SqlDbType.NVarChar, Entity.ID1);
            };
            Entity.LoadItemAction = () =>
            {
                Entity.dtItem = Db.FetchTable("S07S_GetDataItem_KhuyenMaiHoaDon", "@ID1", SqlDbType.NVarChar, Entity.ID1, "@lang", SqlDbType.NVarChar, lg);
            };
        }

       protected override bool BeforeSave()
       {
            // Runs before CheckDataBeforeSave, so the empty-detail check counts the grid rows left
            // after this cleanup.
            g.aaDeleteRowNull();
           string msg = CheckDataBeforeSave();
           if (!string.IsNullOrEmpty(msg))
           {
               Msg.Warning(msg);
               return false;
           }
           return base.BeforeSave();
       }

        protected override void Save(DbExecutor db)
        {
            // The stamping must happen before UpdateTable; otherwise new detail rows would be
            // written without their ID1/ID2 keys and Huy flag.
            GetDataForSave();
            db.UpdateTable("select * from S07T_KhuyenMai", dtInfo);
            db.UpdateTable("Select * from S07T_KhuyenMai_HoaDon", Entity.dtItem);
        }

        /// <summary>
        /// Writes only to dtInfo.Rows[0], so dtInfo must already hold at least one row. Detail rows
        /// that pass DataUtil.CanAccess are linked to the header through Entity.ID1 and ID2 and
        /// marked not cancelled.
        /// </summary>
        private void GetDataForSave()
        {
            //--1. Thông tin chung (dtInfo)
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["LoaiKMai"] = "KMHoaDon";

            //--2. Chi tiết voucher
            foreach (DataRow row in Entity.dtItem.Rows)
            {
                if (DataUtil.CanAccess(row))
                {
                    row["ID1"] = Entity.ID1;
                    row["ID2"] = Entity.ID2;
                    row["Huy"] = 0;
                }
            }

        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            try
            {
                // The confirmation shows the promotion code from txtID2, but the updates are keyed
                // on the hidden txtID1.
                if (Msg.ConfirmDelete(txtID2.Text) == DialogResult.No) return;
                string ID1 = txtID1.Text;
                // Both updates commit or fail together. Rows are kept and only flagged Huy = 1. On
                // a failure the catch reports it and the form stays open.
                Db.ExecTranError(db =>
                                 {
                                     db.ExecNonQuery("Update S07T_KhuyenMai_HoaDon set Huy = 1 where ID1=@ID1",
                                         "@ID1", SqlDbType.NVarChar, ID1);
                                     db.ExecNonQuery("Update S07T_KhuyenMai set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                                 }
                    );

                Msg.DeleteOk();
                Close();
            }
            catch (Exception exc)
            {
                Msg.DeleteError(exc);
            }
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the description box moves editing into the first non-fixed grid cell.
            if (e.KeyCode != Keys.Return) return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        protected override void Setupform()
        {
            //cbo ap dung
            cboApDungKM.WithFetchTable(() => DataFuncs.SysList.GetList_ApDungKM());
            cboApDungKM.aaInsertRowNull = true;
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            // Only the grid is toggled here; the header controls are not touched.
            g.AllowEditing = IsEnable;
            g.AllowDelete = IsEnable;
            g.AllowAddNew = IsEnable;
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S07F_KhuyenMaiHoaDon.g");
        }

        private string CheckDataBeforeSave()
        {
            string msg = "";
            int line = 0;

            if (txtID2.IsEmpty)
            {
                msg += "Chưa nhập mã khuyến mãi.\r\n";
                if (line == 0) line = 1;
            }

            string vlDetail = "";
            if (!txtID2.IsValidNhapMa(ref vlDetail))
            {
                msg += "Mã khuyến mãi " + vlDetail + "\r\n";
                if (line == 0) line = 1;
            }

            if (txtTenKM_V.IsEmpty)
            {
                msg += "Chưa nhập tên khuyến mãi.\r\n";
                if (line == 0) line = 2;
            }

            // An empty grid adds a message but moves focus nowhere.
            if (Entity.dtItem.Rows.Count == 0) msg += "Lưới dữ liệu không có chi tiết.\r\n";

            switch (line)
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    txtTenKM_V.Focus();
                    break;
            }
            return msg;
        }

        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            // Editing TienCK sets STCK to true unless the cell's text is exactly "0".
            string colName = g.Cols[e.Col].Name;
            if (CoreCols.Is("TienCK", colName))
            {
                string TienCK = CoreCols.GetString("TienCK", g);
                //Nếu TienCK = 0 thì check = false
                if (!"0".Equals(TienCK))
                    g[g.Row, "STCK"] = true;
                else
                    g[g.Row, "STCK"] = false;
            }
            else
            {
                double TuGT = CoreCols.GetDouble("TuGiaTri", g);
                double DenGT = CoreCols.GetDouble("DenGiaTri", g);
                // When both range bounds are positive, nothing changes. Otherwise CK and TienCK
                // are written back as their double values.
                if (TuGT > 0 && DenGT > 0) return;
                g[g.Row, "CK"]      = CoreCols.GetDouble(Cols.CK, g);
                g[g.Row, "TienCK"]  = CoreCols.GetDouble("TienCK", g);
            }
        }

        protected override void NewMode()
        {
            g.Redraw = false;
            g.DataSource = Entity.dtItem;
            g.Redraw = true;

            txtTenKM_V.Focus();
            // cboMaNVLap is disabled in the designer, so this default creator cannot be changed by
            // the user.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
        }

        protected override void ReadOnlyMode()
        {
            g.Redraw = false;
            g.DataSource = Entity.dtItem;
            g.Redraw = true;

            // Locks the promotion code so an existing key cannot be edited.
            Mode = Status_Form.ReadOnly;
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            g.Redraw = false;
            g.DataSource = Entity.dtItem;
            g.Redraw = true;

            // The code stays locked after the first save, while the name gets focus for editing.
            txtID2.AllowEdit = false;
            txtTenKM_V.Focus();
        }

        private void S07F_KhuyenMaiHoaDon_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private IContainer components;
        private SydaraTextBox txtID1;
        private DateEditor dtpNgayBatDau;
        private SydaraTextBox txtTenKM_V;
        private DateEditor dtpNgayKetThuc;
        private SydaraTextBox txtID2;
        private SydaraTextBox txtGhiChu;
        private SydaraComboBox cboMaNVLap;
        private AdaCheckBox chkKetThuc;
        private AdaGrid g;
        private GroupBox grpLeft;
        private GroupBox grpRight;
        private SydaraComboBox cboApDungKM;

        /// <summary>
        /// The form's Name and the grid layout key in FormatGrid both use S07F_KhuyenMaiHoaDon. The
        /// grid's aaColNotNull lists TuGiaTri and DenGiaTri.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S07F_KhuyenMaiHoaDon_old));
            txtID1 = new SydaraTextBox();
            txtGhiChu = new SydaraTextBox();
            txtTenKM_V = new SydaraTextBox();
            cboMaNVLap = new SydaraComboBox();
            dtpNgayBatDau = new DateEditor();
            chkKetThuc = new AdaCheckBox();
            txtID2 = new SydaraTextBox();
            dtpNgayKetThuc = new DateEditor();
            g = new AdaGrid();
            grpLeft = new GroupBox();
            cboApDungKM = new SydaraComboBox();
            grpRight = new GroupBox();
            ((ISupportInitialize)g).BeginInit();
            grpLeft.SuspendLayout();
            grpRight.SuspendLayout();
            SuspendLayout();
            // 
            // btnF4
            // 
            btnF4.Location = new Point(889, 6);
            // 
            // btnESC
            // 
            btnESC.Location = new Point(966, 6);
            // 
            // btnF3
            // 
            btnF3.Location = new Point(630, 6);
            // 
            // btnF2
            // 
            btnF2.Location = new Point(725, 6);
            // 
            // btnF5
            // 
            btnF5.Location = new Point(807, 6);
            // 
            // btnRefresh
            // 
            btnRefresh.Location = new Point(517, 6);
            // 
            // lblLineHeader
            // 
            lblLineHeader.Size = new Size(1040, 1);
            // 
            // txtID1
            // 
            txtID1.aaForeColor = SystemColors.WindowText;
            txtID1.aaLabelWidth = 90;
            txtID1.AllowEdit = true;
            txtID1.aaTextAlign = HorizontalAlignment.Left;
            txtID1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtID1.BackColor = Color.White;
            txtID1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtID1.Label = "Mã phiếu(ẩn)";
            txtID1.Location = new Point(396, 339);
            txtID1.Name = "txtID1";
            txtID1.AllowEdit = true;
            txtID1.Size = new Size(198, 24);
            txtID1.TabIndex = 156;
            txtID1.TabStop = false;
            txtID1.Tag = "l";
            txtID1.Visible = false;
            // 
            // txtGhiChu
            // 
            txtGhiChu.aaForeColor = SystemColors.WindowText;
            txtGhiChu.AllowEdit = true;
            txtGhiChu.aaTextAlign = HorizontalAlignment.Left;
            txtGhiChu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtGhiChu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGhiChu.BackColor = Color.White;
            txtGhiChu.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtGhiChu.Label = "Diễn giải";
            txtGhiChu.Location = new Point(9, 67);
            txtGhiChu.Name = "txtGhiChu";
            txtGhiChu.AllowEdit = true;
            txtGhiChu.Size = new Size(593, 24);
            txtGhiChu.TabIndex = 1;
            txtGhiChu.aaKeyDown += new aaKeyDownHandler(txtGhiChu_aaKeyDown);
            // 
            // txtTenKM_V
            // 
            txtTenKM_V.aaForeColor = SystemColors.WindowText;
            txtTenKM_V.AllowEdit = true;
            txtTenKM_V.aaTextAlign = HorizontalAlignment.Left;
            txtTenKM_V.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtTenKM_V.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTenKM_V.BackColor = Color.White;
            txtTenKM_V.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtTenKM_V.Label = "Tên K.Mãi";
            txtTenKM_V.Location = new Point(9, 40);
            txtTenKM_V.Name = "txtTenKM_V";
            txtTenKM_V.AllowEdit = true;
            txtTenKM_V.Size = new Size(593, 24);
            txtTenKM_V.TabIndex = 1;
            // 
            // cboMaNVLap
            // 
            cboMaNVLap.aaCodeWidth = 100;
            cboMaNVLap.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboMaNVLap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaNVLap.Enabled = false;
            cboMaNVLap.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            cboMaNVLap.Label = "NV lập";
            cboMaNVLap.Location = new Point(6, 65);
            cboMaNVLap.Margin = new Padding(5, 5, 7, 5);
            cboMaNVLap.Name = "cboMaNVLap";
            cboMaNVLap.Size = new Size(314, 23);
            cboMaNVLap.TabIndex = 0;
            // 
            // dtpNgayBatDau
            // 
            dtpNgayBatDau.aaLabelWidth = 90;
            dtpNgayBatDau.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayBatDau.BackColor = Color.White;
            dtpNgayBatDau.Label = "Ngày BĐ";
            dtpNgayBatDau.Location = new Point(6, 38);
            dtpNgayBatDau.Name = "dtpNgayBatDau";
            dtpNgayBatDau.AllowEdit = true;
            dtpNgayBatDau.Size = new Size(193, 24);
            dtpNgayBatDau.TabIndex = 2;
            dtpNgayBatDau.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // chkKetThuc
            // 
            chkKetThuc.AutoSize = true;
            chkKetThuc.BackColor = Color.White;
            chkKetThuc.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            chkKetThuc.Location = new Point(331, 68);
            chkKetThuc.Margin = new Padding(4);
            chkKetThuc.Name = "chkKetThuc";
            chkKetThuc.Size = new Size(73, 20);
            chkKetThuc.TabIndex = 2;
            chkKetThuc.Text = "Kết thúc";
            chkKetThuc.UseCustomBackColor = false;
            chkKetThuc.UseCustomForeColor = false;
            chkKetThuc.UseSelectable = false;
            chkKetThuc.UseStyleColors = false;
            chkKetThuc.UseVisualStyleBackColor = false;
            // 
            // txtID2
            // 
            txtID2.aaForeColor = SystemColors.WindowText;
            txtID2.aaLabelWidth = 90;
            txtID2.AllowEdit = true;
            txtID2.aaTextAlign = HorizontalAlignment.Left;
            txtID2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtID2.BackColor = Color.White;
            txtID2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtID2.Label = "Mã K.Mãi";
            txtID2.Location = new Point(6, 13);
            txtID2.Name = "txtID2";
            txtID2.AllowEdit = true;
            txtID2.Size = new Size(398, 24);
            txtID2.TabIndex = 0;
            // 
            // dtpNgayKetThuc
            // 
            dtpNgayKetThuc.aaLabelWidth = 70;
            dtpNgayKetThuc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayKetThuc.BackColor = Color.White;
            dtpNgayKetThuc.Label = "Hết ngày";
            dtpNgayKetThuc.Location = new Point(197, 38);
            dtpNgayKetThuc.Name = "dtpNgayKetThuc";
            dtpNgayKetThuc.AllowEdit = true;
            dtpNgayKetThuc.Size = new Size(207, 24);
            dtpNgayKetThuc.TabIndex = 3;
            dtpNgayKetThuc.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // g
            // 
            g.aaColNotNull = "TuGiaTri,DenGiaTri";
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.AutoClipboard = true;
            g.BackColor = Color.White;
            g.BorderStyle = BorderStyleEnum.Light3D;
            g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            g.DragMode = DragModeEnum.AutomaticCopy;
            g.EditorText = "";
            g.ExtendLastCol = true;
            g.Font = new Font("Arial", 10F);
            g.KeyActionEnter = KeyActionEnum.MoveAcross;
            g.KeyActionTab = KeyActionEnum.MoveAcross;
            g.Location = new Point(2, 150);
            g.Name = "g";
            g.Rows.DefaultSize = 20;
            g.ScrollOptions = ScrollFlags.AlwaysVisible | ScrollFlags.ScrollByRowColumn;
            g.SelectionMode = SelectionModeEnum.CellRange;
            g.ShowCellLabels = true;
            g.Size = new Size(1037, 364);
            g.TabIndex = 2;
            g.AfterEdit += new RowColEventHandler(g_AfterEdit);
            // 
            // grpLeft
            // 
            grpLeft.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpLeft.Controls.Add(cboApDungKM);
            grpLeft.Controls.Add(txtGhiChu);
            grpLeft.Controls.Add(txtTenKM_V);
            grpLeft.Location = new Point(10, 49);
            grpLeft.Name = "grpLeft";
            grpLeft.Size = new Size(608, 95);
            grpLeft.TabIndex = 280;
            grpLeft.TabStop = false;
            // 
            // cboApDungKM
            // 
            cboApDungKM.aaCodeWidth = 50;
            cboApDungKM.aaLabelWidth = 100;
            cboApDungKM.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboApDungKM.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboApDungKM.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            cboApDungKM.Label = "Áp dụng";
            cboApDungKM.Location = new Point(8, 13);
            cboApDungKM.Margin = new Padding(5, 5, 7, 5);
            cboApDungKM.Name = "cboApDungKM";
            cboApDungKM.Size = new Size(594, 25);
            cboApDungKM.TabIndex = 168;
            cboApDungKM.Tag = "";
            // 
            // grpRight
            // 
            grpRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            grpRight.Controls.Add(dtpNgayBatDau);
            grpRight.Controls.Add(txtID2);
            grpRight.Controls.Add(cboMaNVLap);
            grpRight.Controls.Add(chkKetThuc);
            grpRight.Controls.Add(dtpNgayKetThuc);
            grpRight.Location = new Point(614, 49);
            grpRight.Name = "grpRight";
            grpRight.Size = new Size(418, 95);
            grpRight.TabIndex = 281;
            grpRight.TabStop = false;
            // 
            // S07F_KhuyenMaiHoaDon
            // 
            ClientSize = new Size(1037, 519);
            Controls.Add(grpRight);
            Controls.Add(grpLeft);
            Controls.Add(g);
            Controls.Add(txtID1);
            Name = "S07F_KhuyenMaiHoaDon";
            Text = "CHIẾT KHẤU THEO HÓA ĐƠN";
            FormClosing += new FormClosingEventHandler(S07F_KhuyenMaiHoaDon_FormClosing);
            Controls.SetChildIndex(txtID1, 0);
            Controls.SetChildIndex(g, 0);
            Controls.SetChildIndex(grpLeft, 0);
            Controls.SetChildIndex(grpRight, 0);
            Controls.SetChildIndex(btnF4, 0);
            Controls.SetChildIndex(btnESC, 0);
            Controls.SetChildIndex(btnF3, 0);
            Controls.SetChildIndex(btnF2, 0);
            Controls.SetChildIndex(btnF5, 0);
            Controls.SetChildIndex(btnRefresh, 0);
            Controls.SetChildIndex(lblLineHeader, 0);
            ((ISupportInitialize)g).EndInit();
            grpLeft.ResumeLayout(false);
            grpRight.ResumeLayout(false);
            grpRight.PerformLayout();
            ResumeLayout(false);
        }
    }
}
