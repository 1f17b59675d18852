/*
 * Lists VIP cards from a stored procedure, filtered by date range, card type, customer name, phone
 * and the in-use flag. A side panel shows, in grid g1, the detail rows for the card selected in
 * grid g. btnF6 runs the procedure twice: Type 1 fills dtFindItem, and Type 0 fills g. Selecting a
 * row in g filters dtFindItem by MaThe into g1. F2 and F3 open the card form, F5 marks the card
 * unused and then reloads the lists, and F8 exports the list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using ValvaTix;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_KhuyenMai
{
    [MenuForm("lblS606_DSTheVip")]
    public class S07F_BK_TheVip : SydaraFormBangKe
    {
        #region Declaration
        /// <summary>
        /// Holds the Type 1 detail rows for every card in the current filter, so changing the
        /// selection filters them in memory without a new query; it stays null until btnF6 runs.
        /// </summary>
        private DataTable dtFindItem;
        #endregion

        #region Init
        public S07F_BK_TheVip()
        {
            InitializeComponent();
        }
        #endregion

        #region Form Event
        private void S07F_BK_TheVip_Load(object sender, EventArgs e)
        {
            cboLoaiThe.LookupKey = typeof(LookupLoaiTheVip);
        }
        #endregion
        #region Function
        /// <summary>
        /// An empty code opens S07F_TheVip with no card, which F3 uses to create one; the false
        /// argument is the non-modal style that g1_DoubleClick does not use.
        /// </summary>
        private void ShowDetail(string mathe = "")
        {
            var frmThe = new S07F_TheVip(mathe);
            MainUI.Show(frmThe, false);
        }

        #endregion


        #region Event

        protected override void btnF2_Click(object sender, EventArgs e)
        {
            string mathe = CoreCols.GetString("MaThe", g);
            // Does nothing when no row is selected or the row has no MaThe.
            if (string.IsNullOrEmpty(mathe)) return;
            ShowDetail(mathe);
        }

        protected override void btnF3_Click(object sender, EventArgs e)
        {
            ShowDetail("");
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // Fills dtFindItem before g gets data, so LoadSelectedItem, which g's selection events
            // call, always finds the detail table once g has rows.
            dtFindItem = GetList(1);
            // Painting is suspended while g is rebound and formatted, then turned back on.
            g.Redraw = false;
            g.DataSource = GetList();
            FormatGrid();
            g.Redraw = true;
            g.Focus();
        }
       
        /// <summary>
        /// Both result sets use the same filter values, so the detail rows always match the listed
        /// cards; the check box is sent as bit 1 or 0.
        /// </summary>
        private DataTable GetList(int Type = 0)
        {
            return Db.FetchTable("S07S_GetList_TheVip_InfoItem", new object[] {
                "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@LoaiThe", SqlDbType.NVarChar, cboLoaiThe.SelectedValue,
                "@TenKH", SqlDbType.NVarChar, txtTenKH.Text,
                "@DienThoai", SqlDbType.NVarChar, txtDienThoai.Text,
                "@SuDung", SqlDbType.Bit, chkSuDung.Checked ? 1 : 0,
                "@Type", SqlDbType.Int, Type });
        }

        private void FormatGrid()
        {
            g.SetFormatGrid();
        }
        private void g_DoubleClick(object sender, EventArgs e)
        {
            btnF2_Click(sender, e);
        }
        protected override void btnMoRong_Click(object sender, EventArgs e)
        {
            // Hiding the panel does not stop g1 from being refilled on each selection.
            panChiTiet.Visible = !panChiTiet.Visible;
        }
        private void g_Click(object sender, EventArgs e)
        {
             LoadSelectedItem();
        }

        private void g_RowColChange(object sender, EventArgs e)
        {
            LoadSelectedItem();
        }

        private void LoadSelectedItem()
        {
            var dt = g.Table;
            // With no rows in g, g1 keeps whatever it showed before.
            if (dt == null || !(dt.Rows.Count > 0)) return;

            this.g1.Redraw = false;
            string mathe = g.GetValueString("MaThe");
            // Quotes are doubled for the filter syntax: a code O'Ha becomes MaThe = 'O''Ha'. A
            // null code matches only an empty MaThe.
            dtFindItem.DefaultView.RowFilter = "MaThe = '" + (mathe ?? "").Replace("'", "''") + "'";
            // ToTable copies the filtered rows, so g1 gets its own table; the RowFilter stays on
            // dtFindItem's view until the next selection.
            g1.DataSource = dtFindItem.DefaultView.ToTable();
            g1.SetFormatGrid();

            this.g1.Redraw = true;
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            XlsxExporter.WithFile("S07F_DSTheVip.xlsx").ExportBangKe(this, null);
        }
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            string maThe = CoreCols.GetString("MaThe", g);
            // The delete only sets SuDung to 0, so the card row stays in S07T_TheVip.
            if (Msg.ConfirmDelete(maThe) != DialogResult.Yes) return;
            try
            {
                // If the update fails, the exception reaches the catch, an error message is shown
                // and the list is not reloaded.
                Db.ExecTranError(db =>
                {
                    db.ExecNonQuery(@"update S07T_TheVip set SuDung = 0 where MaThe=@MaThe",
                        new object[] { "@MaThe", SqlDbType.NVarChar, maThe }
                        );
                });
                Msg.DeleteOk();
                btnF6_Click(sender, e);
            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
        }

        private void g1_DoubleClick(object sender, EventArgs e)
        {
            // Opens the retail invoice form for the row's ID1, passing true as the second
            // argument, unlike ShowDetail.
            var frm = PosForm.BanHang_HDBanLe(g1.ID1);
            MainUI.Show(frm, true);
        }
        #endregion


        #region Designer
        private PrineVo.AdaCheckBox chkSuDung;
        private PrineVo.SydaraComboBox cboLoaiThe;
        private PrineVo.SydaraTextBox txtTenKH;
        private PrineVo.SydaraTextBox txtDienThoai;
        private System.Windows.Forms.Panel panChiTiet;
        private System.Windows.Forms.Label lblThongTinTheVipHeader;
        private PrineVo.AdaGrid g1;
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S07F_BK_TheVip));
            this.chkSuDung = new PrineVo.AdaCheckBox();
            this.cboLoaiThe = new PrineVo.SydaraComboBox();
            this.txtTenKH = new PrineVo.SydaraTextBox();
            this.txtDienThoai = new PrineVo.SydaraTextBox();
            this.panChiTiet = new System.Windows.Forms.Panel();
            this.g1 = new PrineVo.AdaGrid();
            this.lblThongTinTheVipHeader = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.panChiTiet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g1)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(560, 371);
            this.g.RowColChange += new System.EventHandler(this.g_RowColChange);
            this.g.Click += new System.EventHandler(this.g_Click);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.txtDienThoai);
            this.pnlFilter.Controls.Add(this.txtTenKH);
            this.pnlFilter.Controls.Add(this.chkSuDung);
            this.pnlFilter.Controls.Add(this.cboLoaiThe);
            this.pnlFilter.ShowBorderBottom = true;
            this.pnlFilter.ShowBorderLeft = true;
            this.pnlFilter.ShowBorderRight = true;
            this.pnlFilter.ShowBorderTop = true;
            // 
            // chkSuDung
            // 
            this.chkSuDung.aaLabel = "Sử dụng";
            this.chkSuDung.AutoSize = true;
            this.chkSuDung.BackColor = System.Drawing.Color.Transparent;
            this.chkSuDung.Checked = true;
            this.chkSuDung.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSuDung.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSuDung.Label = "Sử dụng";
            this.chkSuDung.Location = new System.Drawing.Point(185, 98);
            this.chkSuDung.Margin = new System.Windows.Forms.Padding(4);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.Size = new System.Drawing.Size(75, 20);
            this.chkSuDung.TabIndex = 88;
            this.chkSuDung.Text = "Sử dụng";
            this.chkSuDung.UseCustomBackColor = false;
            this.chkSuDung.UseCustomForeColor = false;
            this.chkSuDung.UseSelectable = false;
            this.chkSuDung.UseStyleColors = false;
            this.chkSuDung.UseVisualStyleBackColor = false;
            // 
            // cboLoaiThe
            // 
            this.cboLoaiThe.aaCodeWidth = 90;
            this.cboLoaiThe.aaLabel = "Loại thẻ";
            this.cboLoaiThe.aaLabelWidth = 80;
            this.cboLoaiThe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiThe.DisableEdit = false;
            this.cboLoaiThe.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboLoaiThe.Label = "Loại thẻ";
            this.cboLoaiThe.Location = new System.Drawing.Point(103, 21);
            this.cboLoaiThe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLoaiThe.Name = "cboLoaiThe";
            this.cboLoaiThe.Size = new System.Drawing.Size(315, 24);
            this.cboLoaiThe.TabIndex = 88;
            // 
            // txtTenKH
            // 
            this.txtTenKH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenKH.aaLabelWidth = 80;
            this.txtTenKH.AllowEdit = true;
            this.txtTenKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH.BackColor = System.Drawing.Color.Transparent;
            this.txtTenKH.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f);
            this.txtTenKH.Label = "Tên KH";
            this.txtTenKH.Location = new System.Drawing.Point(104, 44);
            this.txtTenKH.Name = "txtTenKH";
            this.txtTenKH.AllowEdit = true;
            this.txtTenKH.Size = new System.Drawing.Size(314, 25);
            this.txtTenKH.TabIndex = 88;
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDienThoai.aaLabelWidth = 80;
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.Transparent;
            this.txtDienThoai.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.Location = new System.Drawing.Point(104, 67);
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.Size = new System.Drawing.Size(314, 25);
            this.txtDienThoai.TabIndex = 88;
            // 
            // panChiTiet
            // 
            this.panChiTiet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panChiTiet.BackColor = System.Drawing.Color.Transparent;
            this.panChiTiet.Controls.Add(this.g1);
            this.panChiTiet.Controls.Add(this.lblThongTinTheVipHeader);
            this.panChiTiet.Location = new System.Drawing.Point(565, 87);
            this.panChiTiet.Name = "panChiTiet";
            this.panChiTiet.Padding = new System.Windows.Forms.Padding(5);
            this.panChiTiet.Size = new System.Drawing.Size(648, 369);
            this.panChiTiet.TabIndex = 3;
            // 
            // g1
            // 
            this.g1.aaColNotNull = "";
            this.g1.AllowEditing = false;
            this.g1.AllowFiltering = true;
            this.g1.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.g1.AutoClipboard = true;
            this.g1.BackColor = System.Drawing.Color.White;
            this.g1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.g1.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g1.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.g1.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g1.EditorText = "";
            this.g1.ExtendLastCol = true;
            this.g1.Font = new System.Drawing.Font("Arial", 10F);
            this.g1.ForeColor = System.Drawing.Color.Black;
            this.g1.HideGroupedColumns = true;
            this.g1.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.g1.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.g1.Location = new System.Drawing.Point(0, 28);
            this.g1.Name = "g1";
            this.g1.NewRowWatermark = "";
            this.g1.Rows.DefaultSize = 20;
            this.g1.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowOwner;
            this.g1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.g1.ShowCellLabels = true;
            this.g1.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.OnSortedOrFiltered;
            this.g1.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Filtered;
            this.g1.Size = new System.Drawing.Size(648, 340);
            this.g1.StyleInfo = resources.GetString("g1.StyleInfo");
            this.g1.TabIndex = 3;
            this.g1.DoubleClick += new System.EventHandler(this.g1_DoubleClick);
            // 
            // lblThongTinTheVipHeader
            // 
            this.lblThongTinTheVipHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblThongTinTheVipHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblThongTinTheVipHeader.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblThongTinTheVipHeader.Location = new System.Drawing.Point(3, 5);
            this.lblThongTinTheVipHeader.Name = "lblThongTinTheVipHeader";
            this.lblThongTinTheVipHeader.Size = new System.Drawing.Size(471, 24);
            this.lblThongTinTheVipHeader.TabIndex = 2;
            this.lblThongTinTheVipHeader.Text = "Thông tin chi tiết về thẻ Vip";
            this.lblThongTinTheVipHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // S07F_BK_TheVip
            // 
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.panChiTiet);
            this.Name = "S07F_BK_TheVip";
            this.Text = "S07F_BK_TheVip";
            this.Load += new System.EventHandler(this.S07F_BK_TheVip_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.panChiTiet, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.panChiTiet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
