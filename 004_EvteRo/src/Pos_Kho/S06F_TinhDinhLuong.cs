/*
 * A Windows form that runs a stored procedure for one chosen day and then lists the results in a
 * grid. On load the date defaults to today and the grid is filled from PosKhos.GetNhapThanhPham.
 * The button runs the procedure inside Db.ExecTran, shows a success message, then reloads the grid
 * so it shows the new rows.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MetroFramework;
using MetroFramework.Controls;
using Newtonsoft.Json;
using WelteRex;
using System.Data.SqlClient;
using PrineVo;
using static PrineVo.Views;
using System.Drawing.Imaging;

namespace EvteRo.Pos_Kho
{
    public class S06F_TinhDinhLuong : SydaraForm
    {
        private System.Windows.Forms.GroupBox gbTinhDinhLuong;
        private DateEditor dtpTuNgay;
        public MetroFramework.Controls.MetroLink btnTinh;
        private System.Windows.Forms.Label Label1;
        public PrineVo.AdaGrid g;
        protected PrineVo.SydaraSearch txtTimKiem;
        private System.ComponentModel.IContainer components = null;

        public S06F_TinhDinhLuong()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cursor is reset only if TinhDinhLuong returns; an exception skips the reset, the
        /// message and the reload.
        /// </summary>
        private void btnTinh_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            TinhDinhLuong();
            this.Cursor = Cursors.Default;
            Msg.Info("Tính thành công.", "");
            loadGv();
        }

        private void S06F_TinhDinhLuong_Load(object sender, EventArgs e)
        {
            // Replaces the designer's 1900-01-01 default before the first load.
            dtpTuNgay.Value = DateTime.Now;
            loadGv();
        }

        private void loadGv()
        {
            g.Redraw = false;
            g.DataSource = PosKhos.GetNhapThanhPham();
            g.Options.MergeAllCell = true;
            g.SetFormatGrid("", 0);
        }

        private void TinhDinhLuong()
        {
            Db.ExecTran(db =>
            {
                db.ExecProc_NonQuery("S06S_TinhDinhLuong",
                    "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                    "@DenNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue);
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S06F_TinhDinhLuong));
            this.gbTinhDinhLuong = new System.Windows.Forms.GroupBox();
            this.btnTinh = new MetroFramework.Controls.MetroLink();
            this.dtpTuNgay = new PrineVo.DateEditor();
            this.Label1 = new System.Windows.Forms.Label();
            this.g = new PrineVo.AdaGrid();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.gbTinhDinhLuong.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // gbTinhDinhLuong
            // 
            this.gbTinhDinhLuong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbTinhDinhLuong.Controls.Add(this.btnTinh);
            this.gbTinhDinhLuong.Controls.Add(this.dtpTuNgay);
            this.gbTinhDinhLuong.Location = new System.Drawing.Point(392, 7);
            this.gbTinhDinhLuong.Name = "gbTinhDinhLuong";
            this.gbTinhDinhLuong.Size = new System.Drawing.Size(553, 36);
            this.gbTinhDinhLuong.TabIndex = 1501;
            this.gbTinhDinhLuong.TabStop = false;
            // 
            // btnTinh
            // 
            this.btnTinh.AutoSize = true;
            this.btnTinh.Image = ((System.Drawing.Image)(resources.GetObject("btnTinh.Image")));
            this.btnTinh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTinh.ImageSize = 24;
            this.btnTinh.Location = new System.Drawing.Point(267, 7);
            this.btnTinh.Name = "btnTinh";
            this.btnTinh.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnTinh.NoFocusImage")));
            this.btnTinh.Size = new System.Drawing.Size(201, 26);
            this.btnTinh.TabIndex = 1503;
            this.btnTinh.Tag = "L,S";
            this.btnTinh.Text = "Xuất kho NVL từ định mức";
            this.btnTinh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTinh.UseSelectable = true;
            this.btnTinh.UseStyleColors = true;
            this.btnTinh.Click += new System.EventHandler(this.btnTinh_Click);
            // 
            // dtpTuNgay
            // 
            this.dtpTuNgay.aaLabelWidth = 80;
            this.dtpTuNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpTuNgay.BackColor = System.Drawing.Color.White;
            this.dtpTuNgay.Label = "Ngày tính";
            this.dtpTuNgay.Location = new System.Drawing.Point(7, 9);
            this.dtpTuNgay.Name = "dtpTuNgay";
            this.dtpTuNgay.AllowEdit = true;
            this.dtpTuNgay.Size = new System.Drawing.Size(239, 23);
            this.dtpTuNgay.TabIndex = 70;
            this.dtpTuNgay.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.Label1.Location = new System.Drawing.Point(5, 56);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(264, 18);
            this.Label1.TabIndex = 1502;
            this.Label1.Text = "Danh sách xuất NVL theo định mức";
            // 
            // g
            // 
            this.g.aaColNotNull = "ID1,MaHang";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,100,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.g.Location = new System.Drawing.Point(6, 82);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.FilteredOnly;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.PrecededBySortOrder;
            this.g.Size = new System.Drawing.Size(1093, 466);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1503;
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(800, 52);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 26);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(300, 26);
            this.txtTimKiem.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.TabIndex = 1504;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // S06F_TinhDinhLuong
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1104, 552);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.g);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.gbTinhDinhLuong);
            this.Name = "S06F_TinhDinhLuong";
            this.Text = "Tính Định Lượng";
            this.Load += new System.EventHandler(this.S06F_TinhDinhLuong_Load);
            this.Controls.SetChildIndex(this.gbTinhDinhLuong, 0);
            this.Controls.SetChildIndex(this.Label1, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.txtTimKiem, 0);
            this.gbTinhDinhLuong.ResumeLayout(false);
            this.gbTinhDinhLuong.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
