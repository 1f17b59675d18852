/*
 * A Windows Forms screen runs a cost-price calculation for one month and year and browses the
 * results. Pressing the calculate button runs the stored procedure S00S_TinhGiaVon_Full and then
 * refreshes grid g, which lists the months already computed. Double-clicking a month in g, or
 * changing the month picker, fills gCT from S00S_ViewGiaVon. The gCT layout switches on
 * PosThietLap.TinhGiaVonFiFo, both in the constructor and on each reload. The second namespace
 * registers lookup types with Sydara's registry and wires a combo box to open a general category
 * form.
 */
using TalriRo;
using TalriRo.Forms;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using EvteRo;
using EvteRo.Lookup.Handlers;
using EvteRo.Lookup.handlers;
using C1.Win.C1FlexGrid;
using MetroFramework;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace HeThong
{
    public class TinhGiaVon : SydaraForm, IFormAddTap
    {
        private Label Label1;
        private NumericUpDown numNam;
        private NumericUpDown numTuThang;
        private Label label5;
        /// <summary>
        /// Grid g holds one row per computed month and year. Its Thang and Nam columns drive the
        /// detail load and the month arithmetic below.
        /// </summary>
        public AdaGrid g;
        private Label label2;
        /// <summary>
        /// gCT is the grid that txtTimKiem searches, because the designer assigns txtTimKiem.g =
        /// gCT.
        /// </summary>
        public AdaGrid gCT;
        public SydaraSearch txtTimKiem;
        private Label label4;

        #region Windows Form Designer generated code
        /// <summary>
        /// numNam accepts 2000 to 2100 and numTuThang accepts 1 to 12. ValueChanged is wired after
        /// numTuThang gets its initial value of 1, so setting up the form does not trigger a detail
        /// load.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TinhGiaVon));
            this.Label1 = new Label();
            this.numNam = new NumericUpDown();
            this.numTuThang = new NumericUpDown();
            this.label4 = new Label();
            this.label5 = new Label();
            this.g = new AdaGrid();
            this.label2 = new Label();
            this.gCT = new AdaGrid();
            this.txtTimKiem = new SydaraSearch();
            ((ISupportInitialize)(this.numNam)).BeginInit();
            ((ISupportInitialize)(this.numTuThang)).BeginInit();
            ((ISupportInitialize)(this.g)).BeginInit();
            ((ISupportInitialize)(this.gCT)).BeginInit();
            this.SuspendLayout();
            // 
            // btnF4
            // 
            this.btnF4.Image = PrineVo.Properties.Resources.btnApply;
            this.btnF4.Location = new Point(1019, 7);
            this.btnF4.NoFocusImage = PrineVo.Properties.Resources.btnApply_NoFocus;
            this.btnF4.Size = new Size(65, 36);
            this.btnF4.Text = "Tính";
            this.btnF4.Click += new EventHandler(this.btnTinh_Click);
            // 
            // btnESC
            // 
            this.btnESC.Location = new Point(1111, 7);
            // 
            // lblLine
            // 
            this.lblLine.Size = new Size(1190, 1);
            // 
            // Label1
            // 
            this.Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label1.AutoEllipsis = true;
            this.Label1.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Label1.Location = new Point(844, 17);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(45, 18);
            this.Label1.TabIndex = 69;
            this.Label1.Text = "Năm";
            // 
            // numNam
            // 
            this.numNam.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.numNam.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numNam.Location = new Point(893, 16);
            this.numNam.Maximum = new decimal(new int[] { 2100, 0, 0, 0 });
            this.numNam.Minimum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.numNam.Name = "numNam";
            this.numNam.Size = new Size(97, 24);
            this.numNam.TabIndex = 70;
            this.numNam.Value = new decimal(new int[] { 2000, 0, 0, 0 });
            // 
            // numTuThang
            // 
            this.numTuThang.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.numTuThang.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numTuThang.Location = new Point(762, 15);
            this.numTuThang.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.numTuThang.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTuThang.Name = "numTuThang";
            this.numTuThang.Size = new Size(50, 24);
            this.numTuThang.TabIndex = 74;
            this.numTuThang.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTuThang.ValueChanged += new EventHandler(this.numTuThang_ValueChanged);
            // 
            // label4
            // 
            this.label4.BackColor = Color.White;
            this.label4.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            this.label4.ForeColor = Color.FromArgb(255, 128, 0);
            this.label4.Location = new Point(222, 12);
            this.label4.Name = "label4";
            this.label4.Size = new Size(446, 29);
            this.label4.TabIndex = 97;
            this.label4.Tag = "s";
            this.label4.Text = "Sau khi tính giá vốn  vào hệ thống -> khóa sổ";
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label5.AutoEllipsis = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(682, 17);
            this.label5.Name = "label5";
            this.label5.Size = new Size(72, 21);
            this.label5.TabIndex = 98;
            this.label5.Text = "Tháng";
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.g.AutoClipboard = true;
            this.g.BackColor = Color.FromArgb(241, 250, 238);
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = DragModeEnum.AutomaticMove;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new Font("Arial", 10F);
            this.g.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = KeyActionEnum.MoveAcross;
            this.g.Location = new Point(4, 92);
            this.g.Name = "g";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ScrollFlags.AlwaysVisible | ScrollFlags.ScrollByRowColumn;
            this.g.SelectionMode = SelectionModeEnum.RowRange;
            this.g.ShowCellLabels = true;
            this.g.Size = new Size(302, 460);
            this.g.TabIndex = 99;
            this.g.DoubleClick += new EventHandler(this.g_DoubleClick);
            // 
            // label2
            // 
            this.label2.BackColor = Color.White;
            this.label2.Font = new Font("Segoe UI", 10F);
            this.label2.ForeColor = Color.Green;
            this.label2.Location = new Point(319, 51);
            this.label2.Name = "label2";
            this.label2.Size = new Size(856, 38);
            this.label2.TabIndex = 100;
            this.label2.Tag = "s";
            this.label2.Text = "Lưu ý : muốn tính tháng 02 thì phài tính tháng 01 trước. thì giá vốn mới chính xác. Công việc tính giá vốn nên thực hiện vào ngày cuối cùng của tháng. DS dưới là những tháng đã tính";
            // 
            // gCT
            // 
            this.gCT.aaColNotNull = "";
            this.gCT.AllowEditing = false;
            this.gCT.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gCT.AutoClipboard = true;
            this.gCT.BackColor = Color.FromArgb(241, 250, 238);
            this.gCT.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gCT.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gCT.DragMode = DragModeEnum.AutomaticMove;
            this.gCT.EditorText = "";
            this.gCT.ExtendLastCol = true;
            this.gCT.Font = new Font("Arial", 10F);
            this.gCT.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.gCT.KeyActionTab = KeyActionEnum.MoveAcross;
            this.gCT.Location = new Point(312, 92);
            this.gCT.Name = "gCT";
            this.gCT.Rows.DefaultSize = 20;
            this.gCT.ScrollOptions = ScrollFlags.AlwaysVisible | ScrollFlags.ScrollByRowColumn;
            this.gCT.SelectionMode = SelectionModeEnum.RowRange;
            this.gCT.ShowCellLabels = true;
            this.gCT.Size = new Size(870, 460);
            this.gCT.TabIndex = 1501;
            this.gCT.DoubleClick += new EventHandler(this.gCT_DoubleClick);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.gCT;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new Point(4, 60);
            this.txtTimKiem.MaximumSize = new Size(300, 26);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new Size(300, 26);
            this.txtTimKiem.TabIndex = 1502;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = Color.FromArgb(109, 109, 109);
            this.txtTimKiem.WaterMarkFont = new Font("Segoe UI", 12F, FontStyle.Italic, GraphicsUnit.Pixel);
            // 
            // TinhGiaVon
            // 
            this.ClientSize = new Size(1188, 555);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.gCT);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.g);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numTuThang);
            this.Controls.Add(this.numNam);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.label4);
            this.MaximizeBox = false;
            this.Name = "TinhGiaVon";
            this.Text = "TÍNH GIÁ VỐN";
            this.Load += new EventHandler(this.TinhGiaVon_Load);
            this.Controls.SetChildIndex(this.label4, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.lblLine, 0);
            this.Controls.SetChildIndex(this.Label1, 0);
            this.Controls.SetChildIndex(this.numNam, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.numTuThang, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.gCT, 0);
            this.Controls.SetChildIndex(this.txtTimKiem, 0);
            ((ISupportInitialize)(this.numNam)).EndInit();
            ((ISupportInitialize)(this.numTuThang)).EndInit();
            ((ISupportInitialize)(this.g)).EndInit();
            ((ISupportInitialize)(this.gCT)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public TinhGiaVon()
        {
            InitializeComponent();
            // The GridName chosen here must stay in step with the layout name LoadGVCT passes to
            // SetFormatGrid for the same setting.
            if (PosThietLap.TinhGiaVonFiFo)
            {
                gCT.Options.GridName = "TinhGiaVonCTFiFo.g";
            }
            else
            {
                gCT.Options.GridName = "TinhGiaVonCT.g";
            }
        }
        #region form
        private void TinhGiaVon_Load(object sender, EventArgs e)
        {
            LoadForm();
        }

        #endregion
        #region command
        private void btnTinh_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // The finally block resets the cursor even if the calculation throws. In that case the
            // success message is skipped.
            try
            {
                tinhGiaVon();
                Msg.Info("Tính thành công.");
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        private void tinhGiaVon()
        {
            #region chuẩn bị dữ liệu
            // The month is sent as both @TuThang and @DenThang, so each run covers exactly one
            // month.
            string storeTgv = "S00S_TinhGiaVon_Full";
            Db.ExecTran(ex =>
            {
                ex.ExecProc_NonQuery(storeTgv, "@Nam", SqlDbType.Int, numNam.Value,
                    "@TuThang", SqlDbType.Int, numTuThang.Value, "@DenThang", SqlDbType.Int, numTuThang.Value,
                    "@MaHang", SqlDbType.NVarChar, "", "@User", SqlDbType.NVarChar, GlobalRequest.Request.User.ToString());
            });
            #endregion
            // The list is reloaded so that the month just calculated shows up in g.
            LoadTinhGV();
        }
        private void LoadTinhGV()
        {
            // Redraw stays off while the data source is swapped and formatted, so the grid
            // repaints once at the end.
            g.Redraw = false;
            g.DataSource = Db.QueryReturnTable("	SELECT DISTINCT Thang, Nam, PPTinhGia AS NgayTao FROM dbo.S00T_TinhGiaVon  ORDER BY Nam,Thang DESC");
            g.SetFormatGrid("TinhGiaVon.g", 3);
            g.Redraw = true;
        }
        private void LoadGVCT(int Thang, int Nam)
        {
            // The executor is disposed as soon as the detail table has been bound.
            using (DbExecutor db = new DbExecutor())
            {
                gCT.Redraw = false;
                gCT.DataSource = db.ExecProc_ReturnTable("S00S_ViewGiaVon", "@Nam", SqlDbType.Int, Nam,
                    "@TuThang", SqlDbType.Int, Thang, "@DenThang", SqlDbType.Int, Thang, "@MaHang", SqlDbType.NVarChar, "", "@User", SqlDbType.NVarChar, GlobalRequest.Request.User.ToString());
                if (PosThietLap.TinhGiaVonFiFo)
                {
                    gCT.SetFormatGrid("TinhGiaVonCTFiFo.g", 3);
                }
                else { gCT.SetFormatGrid("TinhGiaVonCT.g", 3); }
                gCT.Redraw = true;
            }
        }
        private void LoadForm()
        {
            // Setting numTuThang fires ValueChanged, which loads details for the current year and
            // month. In January the value stays 1, so no event fires and gCT stays empty. Setting
            // numNam alone never reloads.
            numNam.Value = DateTime.Now.Year; numTuThang.Value = DateTime.Now.Month;
            LoadTinhGV();
        }
        #endregion

        private void g_DoubleClick(object sender, EventArgs e)
        {
            // Thang and Nam come from the row currently selected in g, not from the pickers.
            int Thang = Convert.ToInt32(g.GetValueString("Thang"));
            int Nam = Convert.ToInt32(g.GetValueString("Nam"));
            LoadGVCT(Thang, Nam);
        }
        private DataTable TinhLaiTK(DateTime DenNgay, string MaHang)
        {
            using (DbExecutor db = new DbExecutor())
            {
                // The cut-off date is passed as text produced by DateUtils.SqlValue, typed as
                // NVarChar.
                return db.ExecProc_ReturnTable("S10S_LayTonKhoDauKy", "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue( DenNgay), "@MaHang", SqlDbType.NVarChar, MaHang,
                             "@MaKho", SqlDbType.NVarChar, "", "@Type", SqlDbType.Int, 0);
            }
        }
        private void gCT_DoubleClick(object sender, EventArgs e)
        {
            #region tồn Đầu kỳ

            // The month read from g is advanced by one. For example, Thang 12 rolls over to Thang
            // 1 with Nam plus one, while Thang 5 gives "Nam-6-01" with no zero padding.
            int Thang = Fields.ToInt(g.GetValueString("Thang"));
            int Nam = Fields.ToInt(g.GetValueString("Nam"));
            if (Thang == 12)
            {
                Thang = 1;
                Nam++;
            }
            else Thang++;
            string tu = Nam + "-" + Thang + "-01";
            #endregion
        }
        private void numTuThang_ValueChanged(object sender, EventArgs e)
        {
            // The current numNam value is used, but changing the year itself does not call this
            // handler.
            int Nam = Convert.ToInt32(numNam.Value);
            int Thang = Convert.ToInt32(numTuThang.Value);
            LoadGVCT(Thang, Nam);
        }
    }

    #region PosForm
    /*
        |      File      | Class                      | Function
        |----------------|----------------------------|----------------
        |TinhGiaVon.cs | TinhGiaVon        | Tính giá vốn
    */
    #endregion
}

namespace PrineVo
{
    #region ----- POS LOOKUP -----

    #region ----- POS LOOKUP FORMS -----

    /// <summary>
    /// Lookup handler registration and combo-box wiring shared across forms.
    /// </summary>
    public class PosLookupForms
    {
        /// <summary>
        /// Init is handed to Utils.Run rather than being called directly.
        /// </summary>
        public static void Load()
        {
            Utils.Run(Init);
        }

        private static void Init()
        {
            // Each listed type is registered with the flag true.
            foreach (var t in new Type[] {
                typeof(HangHoaMuaLookup),
                typeof(HangHoaBanLookup),
                typeof(HangHoaLookup),
                typeof(BangGiaLookup),
                typeof(DVTMaHangLookup), typeof(DVTLookup), typeof(DVTMaHangLookupInfo),
                typeof(DVTMaTPLookup),
                typeof(BoPhanLookup),
                typeof(EvteRo.Lookup.ChiNhanhLookup),
                typeof(CreatedUserLookup),
                typeof(KhachHangLookup),
                typeof(EvteRo.Lookup.KhachHangFullLookup),
                typeof(KhachHangIsNganHangLookup),
                typeof(NhaCungCapLookup),
                typeof(NhanVienLookup),
                typeof(DoiTuongLookup),
                typeof(KhoLookup),
                typeof(ViTriKhoLookup),
                typeof(EvteRo.Lookup.ViTriKhoTonLookup),
                typeof(ThueSuatLookup),
                typeof(TyGiaLookup), typeof(LoaiTienTeLookup), typeof(HinhThucTTLookup),
                typeof(EvteRo.Lookup.Handlers.LookupChiPhi),
                typeof(LotDateLookup),
                typeof(EvteRo.Lookup.CongThucLookup), typeof(MoHinhGiaLookup), typeof(LoaiGiaCongLookup),
                typeof(DuAnLookup), typeof(HopDongLookup),
                typeof(KHTTLookup),
                typeof(TuyenGiaoHangLookup), typeof(TuyenGiaoHangGiaVCLookup),
                typeof(DauXeLookup), typeof(LoaiXeLookup), typeof(SoXeLookup), typeof(TaiXeLookup),
                typeof(EvteRo.Lookup.Handlers.LookupTinhThanh), typeof(NhaXeLookup),
                typeof(EvteRo.Lookup.MauLookup), typeof(EvteRo.Lookup.SizeLookup),
                typeof(MaBienTheLookup),
                typeof(MaNVLLookup), typeof(MaTPLookup), typeof(MaHangLookup),
                typeof(EvteRo.Lookup.DinhMucSXLookup), typeof(EvteRo.Lookup.CongDoanSXLookup), typeof(LenhSXLookup)
            }) Sydara.Lookups.LookupRegistry.Register(t, true);
        }

        /// <summary>
        /// Each call adds another handler to the same combo box. The mode string, "IV" by default,
        /// selects the group passed to SydaraDMChung, which MainUI.OpenMenu opens relative to the
        /// combo box's form.
        /// </summary>
        public static void TruyVanDMClick(PrineVo.SydaraComboBox cbo, string ModeDMChung = "IV")
        {
            cbo.TruyVanDMClick += (s, e) =>
            {
                MainUI.OpenMenu(cbo.FindForm(), () => new SydaraDMChung(DMChung.Group(ModeDMChung)), false);
            };
        }
    }

    #endregion

    #endregion
}
