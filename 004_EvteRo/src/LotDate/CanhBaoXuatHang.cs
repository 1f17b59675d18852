/*
 * Shows a grid of stock-issue warnings in a MetroForm dialog, colors each row by its Status code,
 * and shows only the legend entries switched on in PosThietLap settings. Callers fill a DataTable
 * with the static Add overloads and pass it to the constructor. They may adjust the grid through
 * SetupGrid. On Load the table is bound and one grid style is registered per legend swatch.
 * SetFormatCondition then paints every data row with the style its status maps to. Yes sets
 * DialogResult.Yes and raises OnOk, while No sets DialogResult.No, closes the form, then raises
 * OnClose.
 */
using MetroFramework.Forms;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
namespace EvteRo.LotDate
{
    public class CanhBaoXuatHang : MetroForm
    {
        /// <summary>
        /// When this is null at Load, all setup is skipped: the grid stays empty and every legend,
        /// hint and Yes/No control keeps its designer visibility.
        /// </summary>
        public DataTable Table;
        public event EventHandler OnOk;
        public event EventHandler OnClose;
        public System.Windows.Forms.Label lblLine;
        protected MetroFramework.Controls.MetroLink btnESC;
        public System.Windows.Forms.Label label1;
        protected MetroFramework.Controls.MetroLink btnOk;
        private GroupBox grpStatus;
        private Label lblXuatVuotSLLot;
        private Label lblTextXuatVuotSoLuongTrongLot;
        private Label label2;
        private Label lblXuatLotQuaHanDung;
        private Label label4;
        private Label lblHangTonDuoiSLMin;
        private Label label10;
        private Label lblXuatVuotDonHang;
        private PrineVo.AdaGrid g;
        private Label lblyesNo;
        private Label lblCanhBaoDonHangVuotSoLuongKhaDung;
        private Label label3;
        private Label lblCanhBaoTonTheoDVTCoBan1;
        private Label lblCanhBaoTonTheoDVTCoBan;
        private Label lblCanhBaoTonTheoDVTCW1;
        private Label lblCanhBaoTonTheoDVTCW;
        public PrineVo.SydaraSearch txtTimKiem;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The table is only stored here and bound later in Load, so the field can still be
        /// replaced before the form is shown.
        /// </summary>
        public CanhBaoXuatHang(DataTable table = null)
        {
            InitializeComponent();
            Table = table;
        }
        /// <summary>
        /// KeyPreview is set in InitializeComponent, so this handler receives Escape and Enter
        /// before the focused control, including the grid. Each key acts only while its button is
        /// enabled.
        /// </summary>
        private void SydaraGridDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && btnESC.Enabled)
            {
                btnESC.PerformClick();
            }
            else if (e.KeyCode == Keys.Enter && btnOk.Enabled)
            {
                btnOk.PerformClick();
            }
        }

        /// <summary>
        /// The action runs immediately against the grid and is not deferred until Load.
        /// </summary>
        public void SetupGrid(Action<AdaGrid> action)
        {
            action(g);
        }
        private void SydaraGridDialog_Load(object sender, EventArgs e)
        {
            if (Table == null) return;
            // Redraw stays off while the table is bound and the saved layout is applied, then is
            // turned back on.
            g.Redraw = false;
            g.DataSource = Table;
            g.Options.GridName = "CanhBaoXuatKho.g";
            g.SetFormatGrid("CanhBaoXuatKho.g", 0);
            g.Redraw = true;
            // Each style is keyed by a legend label's Name so the status lambda can return a name.
            // Its text color is the swatch's BackColor, so a QuaLotDate row gets Red text like
            // lblXuatVuotSLLot. Some swatches share a color: Red twice, DeepPink twice, IndianRed
            // twice.
            var style = g.Styles.Add(lblXuatVuotSLLot.Name);
            style.ForeColor = lblXuatVuotSLLot.BackColor;

            var style1 = g.Styles.Add(lblXuatLotQuaHanDung.Name);
            style1.ForeColor = lblXuatLotQuaHanDung.BackColor;

            var style2 = g.Styles.Add(lblHangTonDuoiSLMin.Name);
            style2.ForeColor = lblHangTonDuoiSLMin.BackColor;

            var style3 = g.Styles.Add(lblXuatVuotDonHang.Name);
            style3.ForeColor = lblXuatVuotDonHang.BackColor;

            var style4 = g.Styles.Add(lblCanhBaoDonHangVuotSoLuongKhaDung.Name);
            style4.ForeColor = lblCanhBaoDonHangVuotSoLuongKhaDung.BackColor;

            var style5 = g.Styles.Add(lblCanhBaoTonTheoDVTCW.Name);
            style5.ForeColor = lblCanhBaoTonTheoDVTCW.BackColor;

            var style6 = g.Styles.Add(lblCanhBaoTonTheoDVTCoBan.Name);
            style6.ForeColor = lblCanhBaoTonTheoDVTCoBan.BackColor;


            // Any status without a case returns "", which matches no registered style, so that row
            // keeps the grid's default look.
            SetFormatCondition(g, "Status", (status) =>
            {
                CanhBaoLotDate eStatus = (CanhBaoLotDate)status;
                var styleName = "";
                switch (eStatus)
                {
                    case CanhBaoLotDate.QuaLotDate:
                        styleName = lblXuatVuotSLLot.Name;
                        break;
                    case CanhBaoLotDate.QuaHanDung:
                        styleName = lblXuatLotQuaHanDung.Name;
                        break;
                    case CanhBaoLotDate.DuoiSLMin:
                        styleName = lblHangTonDuoiSLMin.Name;
                        break;
                    case CanhBaoLotDate.QuaDonHang:
                        styleName = lblXuatVuotDonHang.Name;
                        break;
                    case CanhBaoLotDate.DonHangVuotSLKD:
                        styleName = lblCanhBaoDonHangVuotSoLuongKhaDung.Name;
                        break;
                    case CanhBaoLotDate.DuoiSLCW:
                        styleName = lblCanhBaoTonTheoDVTCW.Name;
                        break;
                    case CanhBaoLotDate.DuoiSLDVTCB:
                        styleName = lblCanhBaoTonTheoDVTCoBan.Name;
                        break;
                    default:
                        break;
                }
                return styleName;
            });
            // One setting controls the hint text and both buttons together, and it is read on
            // every Load.
            lblyesNo.Visible = PosThietLap.HienThiYesNoTrenFrmCanhBao;
            btnOk.Visible = PosThietLap.HienThiYesNoTrenFrmCanhBao;
            btnESC.Visible = PosThietLap.HienThiYesNoTrenFrmCanhBao;

            // Each swatch and its caption share one flag. Styles are registered and applied
            // regardless of these flags, so rows with a hidden status are still colored.
            lblTextXuatVuotSoLuongTrongLot.Visible = PosThietLap.LotDateCanhBaoXuatVuotSLLot;
            lblXuatVuotSLLot.Visible = PosThietLap.LotDateCanhBaoXuatVuotSLLot;

            lblXuatLotQuaHanDung.Visible = PosThietLap.LotDateCanhBaoXuatHetHanDung;
            label2.Visible = PosThietLap.LotDateCanhBaoXuatHetHanDung;


            lblHangTonDuoiSLMin.Visible = PosThietLap.CanhBaoXuatDuoiMin;
            label4.Visible = PosThietLap.CanhBaoXuatDuoiMin;

            lblXuatVuotDonHang.Visible = PosThietLap.CanhBaoXuatVuotDonHang;
            label10.Visible = PosThietLap.CanhBaoXuatVuotDonHang;

            lblCanhBaoDonHangVuotSoLuongKhaDung.Visible = PosThietLap.CanhBaoDonHangVuotSoLuongKhaDung;
            label3.Visible = PosThietLap.CanhBaoDonHangVuotSoLuongKhaDung;

            lblCanhBaoTonTheoDVTCoBan.Visible = PosThietLap.CanhBaoTonTheoDVTCoBan;
            lblCanhBaoTonTheoDVTCoBan1.Visible = PosThietLap.CanhBaoTonTheoDVTCoBan;

            lblCanhBaoTonTheoDVTCW.Visible = PosThietLap.CanhBaoTonTheoDVTCW;
            lblCanhBaoTonTheoDVTCW1.Visible = PosThietLap.CanhBaoTonTheoDVTCW;

        }
        /// <summary>
        /// The form is not closed here. When it is shown with ShowDialog, assigning DialogResult
        /// ends the modal loop after OnOk returns.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            OnOk?.Invoke(sender, e);
        }

        /// <summary>
        /// Close is requested before OnClose is raised, so subscribers run after the form has begun
        /// closing.
        /// </summary>
        private void btnESC_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
            OnClose?.Invoke(sender, e);
        }
        /// <summary>
        /// Rows and columns start at the Fixed counts, so header rows and the row-number column are
        /// never restyled. Redraw is always left true on return, even if the caller had it off.
        /// </summary>
        private static void SetFormatCondition(AdaGrid g, string col, Func<int, string> getStyle)
        {
            g.Redraw = false;
            for (int i = g.Rows.Fixed; i <= g.Rows.Count - 1; i++)
            {
                // A missing or non-numeric cell becomes 0 before the lookup.
                var status = TalriRo.Fields.ToInt(g.GetValue(i, col), 0);
                string name = getStyle(status);
                if (g.Styles.Contains(name))
                {
                    C1.Win.C1FlexGrid.CellStyle style1 = g.Styles[name];
                    for (int col1 = g.Cols.Fixed; col1 <= g.Cols.Count - 1; col1++)
                    {
                        // The whole row gets the style cell by cell across every scrollable
                        // column.
                        g.SetCellStyle(i, col1, style1);
                    }
                }
            }
            g.Redraw = true;
        }
        /// <summary>
        /// Use this overload for warnings without a lot: IdLot and SoLot become empty strings and
        /// HanDung becomes DateTime.MinValue.
        /// </summary>
        public static void Add(DataTable dtWarn, string maBienThe, double slNew, double slConLai, CanhBaoLotDate state, string diengiai = "")
        {
            Add(dtWarn, maBienThe, slNew, slConLai, "", "", DateTime.MinValue, state, diengiai);
        }
        /// <summary>
        /// dtWarn must already contain the Cols columns and a "DienGiai" column. The enum is stored
        /// as is and read back as an int in SetFormatCondition.
        /// </summary>
        public static void Add(DataTable dtWarn, string maBienThe, double slNew, double slConLai, string idLot, string soLot, DateTime hanDung, CanhBaoLotDate state, string diengiai = "")
        {
            var row = dtWarn.NewRow();
            row[Cols.MaBienThe] = maBienThe;
            row[Cols.SoLuong] = slNew;
            row[Cols.SLCLai] = slConLai;
            row[Cols.IdLot] = idLot;
            row[Cols.SoLot] = soLot;
            row[Cols.HanDung] = hanDung;
            row[Cols.Status] = state;
            row["DienGiai"] = diengiai;
            dtWarn.Rows.Add(row);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Besides layout, this sets btnOk as AcceptButton and btnESC as CancelButton, links
        /// txtTimKiem to grid g, and attaches the Load and KeyDown handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanhBaoXuatHang));
            this.lblLine = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOk = new MetroFramework.Controls.MetroLink();
            this.btnESC = new MetroFramework.Controls.MetroLink();
            this.grpStatus = new System.Windows.Forms.GroupBox();
            this.lblCanhBaoTonTheoDVTCoBan1 = new System.Windows.Forms.Label();
            this.lblCanhBaoTonTheoDVTCoBan = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblXuatVuotDonHang = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblHangTonDuoiSLMin = new System.Windows.Forms.Label();
            this.lblCanhBaoTonTheoDVTCW1 = new System.Windows.Forms.Label();
            this.lblCanhBaoTonTheoDVTCW = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblXuatLotQuaHanDung = new System.Windows.Forms.Label();
            this.lblCanhBaoDonHangVuotSoLuongKhaDung = new System.Windows.Forms.Label();
            this.lblXuatVuotSLLot = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTextXuatVuotSoLuongTrongLot = new System.Windows.Forms.Label();
            this.g = new PrineVo.AdaGrid();
            this.lblyesNo = new System.Windows.Forms.Label();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.grpStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(-1, 50);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(1307, 1);
            this.lblLine.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.LightBlue;
            this.label1.Location = new System.Drawing.Point(-96, 495);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1307, 1);
            this.label1.TabIndex = 18;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Image = ((System.Drawing.Image)(resources.GetObject("btnOk.Image")));
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.ImageSize = 32;
            this.btnOk.Location = new System.Drawing.Point(354, 497);
            this.btnOk.Name = "btnOk";
            this.btnOk.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnOk.NoFocusImage")));
            this.btnOk.Size = new System.Drawing.Size(75, 34);
            this.btnOk.TabIndex = 19;
            this.btnOk.Text = "Yes";
            this.btnOk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOk.UseSelectable = true;
            this.btnOk.UseStyleColors = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnESC.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnESC.Image = ((System.Drawing.Image)(resources.GetObject("btnESC.Image")));
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.ImageSize = 32;
            this.btnESC.Location = new System.Drawing.Point(452, 497);
            this.btnESC.Name = "btnESC";
            this.btnESC.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnESC.NoFocusImage")));
            this.btnESC.Size = new System.Drawing.Size(76, 34);
            this.btnESC.TabIndex = 16;
            this.btnESC.Text = "No";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseSelectable = true;
            this.btnESC.UseStyleColors = true;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // grpStatus
            // 
            this.grpStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpStatus.Controls.Add(this.lblCanhBaoTonTheoDVTCoBan1);
            this.grpStatus.Controls.Add(this.lblCanhBaoTonTheoDVTCoBan);
            this.grpStatus.Controls.Add(this.label10);
            this.grpStatus.Controls.Add(this.lblXuatVuotDonHang);
            this.grpStatus.Controls.Add(this.label4);
            this.grpStatus.Controls.Add(this.lblHangTonDuoiSLMin);
            this.grpStatus.Controls.Add(this.lblCanhBaoTonTheoDVTCW1);
            this.grpStatus.Controls.Add(this.lblCanhBaoTonTheoDVTCW);
            this.grpStatus.Controls.Add(this.label2);
            this.grpStatus.Controls.Add(this.lblXuatLotQuaHanDung);
            this.grpStatus.Controls.Add(this.lblCanhBaoDonHangVuotSoLuongKhaDung);
            this.grpStatus.Controls.Add(this.lblXuatVuotSLLot);
            this.grpStatus.Controls.Add(this.label3);
            this.grpStatus.Controls.Add(this.lblTextXuatVuotSoLuongTrongLot);
            this.grpStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpStatus.Location = new System.Drawing.Point(1, 45);
            this.grpStatus.Name = "grpStatus";
            this.grpStatus.Size = new System.Drawing.Size(1112, 87);
            this.grpStatus.TabIndex = 92;
            this.grpStatus.TabStop = false;
            // 
            // lblCanhBaoTonTheoDVTCoBan1
            // 
            this.lblCanhBaoTonTheoDVTCoBan1.AutoSize = true;
            this.lblCanhBaoTonTheoDVTCoBan1.Location = new System.Drawing.Point(857, 36);
            this.lblCanhBaoTonTheoDVTCoBan1.Name = "lblCanhBaoTonTheoDVTCoBan1";
            this.lblCanhBaoTonTheoDVTCoBan1.Size = new System.Drawing.Size(222, 16);
            this.lblCanhBaoTonTheoDVTCoBan1.TabIndex = 13;
            this.lblCanhBaoTonTheoDVTCoBan1.Text = "Lỗi 7: Không đủ tồn theo ĐVT cơ bản";
            // 
            // lblCanhBaoTonTheoDVTCoBan
            // 
            this.lblCanhBaoTonTheoDVTCoBan.BackColor = System.Drawing.Color.DeepPink;
            this.lblCanhBaoTonTheoDVTCoBan.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCanhBaoTonTheoDVTCoBan.Location = new System.Drawing.Point(815, 36);
            this.lblCanhBaoTonTheoDVTCoBan.Name = "lblCanhBaoTonTheoDVTCoBan";
            this.lblCanhBaoTonTheoDVTCoBan.Size = new System.Drawing.Size(40, 16);
            this.lblCanhBaoTonTheoDVTCoBan.TabIndex = 12;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(311, 36);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(208, 16);
            this.label10.TabIndex = 13;
            this.label10.Text = "Lỗi 4: Xuất vượt SL trong hợp đồng";
            // 
            // lblXuatVuotDonHang
            // 
            this.lblXuatVuotDonHang.BackColor = System.Drawing.Color.DeepPink;
            this.lblXuatVuotDonHang.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXuatVuotDonHang.Location = new System.Drawing.Point(269, 36);
            this.lblXuatVuotDonHang.Name = "lblXuatVuotDonHang";
            this.lblXuatVuotDonHang.Size = new System.Drawing.Size(40, 16);
            this.lblXuatVuotDonHang.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(311, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(182, 16);
            this.label4.TabIndex = 11;
            this.label4.Text = "Lỗi 3: Hàng dưới số lượng min";
            // 
            // lblHangTonDuoiSLMin
            // 
            this.lblHangTonDuoiSLMin.BackColor = System.Drawing.Color.DarkOrange;
            this.lblHangTonDuoiSLMin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHangTonDuoiSLMin.Location = new System.Drawing.Point(269, 12);
            this.lblHangTonDuoiSLMin.Name = "lblHangTonDuoiSLMin";
            this.lblHangTonDuoiSLMin.Size = new System.Drawing.Size(40, 16);
            this.lblHangTonDuoiSLMin.TabIndex = 10;
            // 
            // lblCanhBaoTonTheoDVTCW1
            // 
            this.lblCanhBaoTonTheoDVTCW1.AutoSize = true;
            this.lblCanhBaoTonTheoDVTCW1.Location = new System.Drawing.Point(857, 12);
            this.lblCanhBaoTonTheoDVTCW1.Name = "lblCanhBaoTonTheoDVTCW1";
            this.lblCanhBaoTonTheoDVTCW1.Size = new System.Drawing.Size(212, 16);
            this.lblCanhBaoTonTheoDVTCW1.TabIndex = 9;
            this.lblCanhBaoTonTheoDVTCW1.Text = "Lỗi 6: Không đủ Tồn  theo ĐVT CW";
            // 
            // lblCanhBaoTonTheoDVTCW
            // 
            this.lblCanhBaoTonTheoDVTCW.BackColor = System.Drawing.Color.IndianRed;
            this.lblCanhBaoTonTheoDVTCW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCanhBaoTonTheoDVTCW.Location = new System.Drawing.Point(815, 12);
            this.lblCanhBaoTonTheoDVTCW.Name = "lblCanhBaoTonTheoDVTCW";
            this.lblCanhBaoTonTheoDVTCW.Size = new System.Drawing.Size(40, 16);
            this.lblCanhBaoTonTheoDVTCW.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(48, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(154, 16);
            this.label2.TabIndex = 9;
            this.label2.Text = "Lỗi 2: Hàng hết hạn dùng";
            // 
            // lblXuatLotQuaHanDung
            // 
            this.lblXuatLotQuaHanDung.BackColor = System.Drawing.Color.IndianRed;
            this.lblXuatLotQuaHanDung.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXuatLotQuaHanDung.Location = new System.Drawing.Point(6, 36);
            this.lblXuatLotQuaHanDung.Name = "lblXuatLotQuaHanDung";
            this.lblXuatLotQuaHanDung.Size = new System.Drawing.Size(40, 16);
            this.lblXuatLotQuaHanDung.TabIndex = 8;
            // 
            // lblCanhBaoDonHangVuotSoLuongKhaDung
            // 
            this.lblCanhBaoDonHangVuotSoLuongKhaDung.BackColor = System.Drawing.Color.Red;
            this.lblCanhBaoDonHangVuotSoLuongKhaDung.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCanhBaoDonHangVuotSoLuongKhaDung.Location = new System.Drawing.Point(533, 14);
            this.lblCanhBaoDonHangVuotSoLuongKhaDung.Name = "lblCanhBaoDonHangVuotSoLuongKhaDung";
            this.lblCanhBaoDonHangVuotSoLuongKhaDung.Size = new System.Drawing.Size(40, 16);
            this.lblCanhBaoDonHangVuotSoLuongKhaDung.TabIndex = 6;
            // 
            // lblXuatVuotSLLot
            // 
            this.lblXuatVuotSLLot.BackColor = System.Drawing.Color.Red;
            this.lblXuatVuotSLLot.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXuatVuotSLLot.Location = new System.Drawing.Point(6, 13);
            this.lblXuatVuotSLLot.Name = "lblXuatVuotSLLot";
            this.lblXuatVuotSLLot.Size = new System.Drawing.Size(40, 16);
            this.lblXuatVuotSLLot.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(575, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(208, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "Lỗi 5: Xuất vượt số lượng khả dụng";
            // 
            // lblTextXuatVuotSoLuongTrongLot
            // 
            this.lblTextXuatVuotSoLuongTrongLot.AutoSize = true;
            this.lblTextXuatVuotSoLuongTrongLot.Location = new System.Drawing.Point(48, 13);
            this.lblTextXuatVuotSoLuongTrongLot.Name = "lblTextXuatVuotSoLuongTrongLot";
            this.lblTextXuatVuotSoLuongTrongLot.Size = new System.Drawing.Size(204, 16);
            this.lblTextXuatVuotSoLuongTrongLot.TabIndex = 5;
            this.lblTextXuatVuotSoLuongTrongLot.Text = "Lỗi 1: Xuất vượt số lượng trong Lot";
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowFiltering = true;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(1, 135);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)(((C1.Win.C1FlexGrid.ScrollFlags.ShowFocusCell | C1.Win.C1FlexGrid.ScrollFlags.LeftToRight) 
            | C1.Win.C1FlexGrid.ScrollFlags.TopToBottom)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.DotNext;
            this.g.Size = new System.Drawing.Size(1113, 358);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 93;
            // 
            // lblyesNo
            // 
            this.lblyesNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblyesNo.AutoSize = true;
            this.lblyesNo.Font = new System.Drawing.Font("Arial", 9.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblyesNo.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblyesNo.Location = new System.Drawing.Point(128, 498);
            this.lblyesNo.Name = "lblyesNo";
            this.lblyesNo.Size = new System.Drawing.Size(187, 32);
            this.lblyesNo.TabIndex = 94;
            this.lblyesNo.Text = "[Yes] để xuất hàng, \r\n[No] để sửa lại số lượng xuất";
            // 
            // txtTimKiem
            // 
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
            this.txtTimKiem.Location = new System.Drawing.Point(52, 103);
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
            this.txtTimKiem.TabIndex = 14;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // CanhBaoXuatHang
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnESC;
            this.ClientSize = new System.Drawing.Size(1115, 537);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.lblyesNo);
            this.Controls.Add(this.g);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.btnESC);
            this.Controls.Add(this.grpStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CanhBaoXuatHang";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cảnh Báo Xuất Hàng";
            this.Load += new System.EventHandler(this.SydaraGridDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SydaraGridDialog_KeyDown);
            this.grpStatus.ResumeLayout(false);
            this.grpStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
