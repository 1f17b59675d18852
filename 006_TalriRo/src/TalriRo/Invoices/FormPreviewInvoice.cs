/*
 * Shows one sales invoice record for review and submits it to the configured e-invoice provider.
 * On load, attribute-tagged editors are rendered into flpLeft and filled from the first row of
 * dtInfo, the grid is bound to dtItem, and blank contact fields are filled from the customer
 * table. Saving builds a SubmitInvoiceRequest from that row and the editable fields, submits it,
 * writes the returned ID, number, serial and kind back into the row, and persists it. The preview
 * button asks the handler to print the invoice file and opens it. Callers must set dtInfo, with at
 * least one row, and dtItem before the form loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrineVo;
using static PrineVo.Views;
using FontAwesome.Sharp;
using PrineVo.Forms;
using NLog;
using System.IO;

namespace TalriRo.Invoices
{
    public class FormPreviewInvoice : SydaraForm
    {
        private FlowLayoutPanel flpLeft;

        /// <summary>
        /// Each FieldTLeft attribute gives the dtInfo column, label and width for its editor.
        /// RenderForm receives the topLeft category with flpLeft as its container. The editable
        /// fields are the customer and payment details the user may change before submitting.
        /// </summary>
        [FieldTLeft("MaKH", Label = "Mã K.hàng", Editable = true, Width = FieldWidth.half)]
        public TextEditor txtMaKH { get; set; }

        [FieldTLeft("MST", Label = "Mã số thuế", Editable = true, Width = FieldWidth.half)]
        public TextEditor txtMST { get; set; }

        [FieldTLeft("TenKH", Label = "Khách hàng", Editable = true, Width = FieldWidth.half)]
        public TextEditor txtTenKH { get; set; }

        [FieldTLeft("DiaChi", Label = "Địa chỉ", Editable = true, Width = FieldWidth.half)]
        public TextEditor txtDiaChi { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Editable = true, Width = FieldWidth.half)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("Email", Label = "Email", Editable = true, Width = FieldWidth.half)]
        public TextEditor txtEmail { get; set; }

        /// <summary>
        /// These read-only amounts and identifiers are shown for reference only. GetRequest reads
        /// them from the dtInfo row, not from these editors.
        /// </summary>
        [FieldTLeft("ID2", Label = "Số phiếu", Editable = false, Width = FieldWidth.oneThird)]
        public TextEditor txtID2 { get; set; }

        [FieldTLeft("NgayLap", Label = "Ngày hóa đơn", Editable = false, Width = FieldWidth.oneThird)]
        public DateEditor dtpNgayLap { get; set; }

        [FieldTLeft("TienHang", Label = "Tiền hàng", Editable = false, Width = FieldWidth.oneThird)]
        public SydaraNumber txtTienHang { get; set; }

        [FieldTLeft("CK", Label = "Chiết khấu", Editable = false, Width = FieldWidth.oneThird)]
        public SydaraNumber txtCK { get; set; }

        [FieldTLeft("TienCK", Label = "Tiền C.khấu", Editable = false, Width = FieldWidth.oneThird)]
        public SydaraNumber txtTienCK { get; set; }

        [FieldTLeft("ThueSuat", Label = "Thuế suất", Editable = false, Width = FieldWidth.oneThird)]
        public SydaraNumber txtThueSuat { get; set; }

        [FieldTLeft("TienThue", Label = "Tiền thuế", Editable = false, Width = FieldWidth.oneThird)]
        public SydaraNumber txtTienThue { get; set; }

        [FieldTLeft("TongTien", Label = "Tổng tiền", Editable = false, Width = FieldWidth.oneThird)]
        public SydaraNumber txtTongTien { get; set; }

        [FieldTLeft("ThanhToan", Label = "Thanh toán", Editable = true, Width = FieldWidth.oneThird)]
        public SydaraComboBox cboThanhToan { get; set; }

        [FieldTLeft("NganHang", Label = "Ngân hàng", Editable = true, Width = FieldWidth.half)]
        public TextEditor txtNganHang { get; set; }

        [FieldTLeft("SoTaiKhoan", Label = "Số tài khoản", Editable = true, Width = FieldWidth.half)]
        public TextEditor txtSoTaiKhoan { get; set; }

        /// <summary>
        /// OnSaveData writes IDHoaDon, SoSeri, SoHoaDon and NgayHoaDon from the provider's
        /// response. Preview is enabled only once IDHoaDon and Kind are set.
        /// </summary>
        [FieldTLeft("IDHoaDon", Label = "ID hóa đơn", Editable = false, Width = FieldWidth.half)]
        public TextEditor txtIDHoaDon { get; set; }

        [FieldTLeft("SoSeri", Label = "Số seri", Editable = false, Width = FieldWidth.oneThird)]
        public TextEditor txtSoSeri { get; set; }

        [FieldTLeft("SoHoaDon", Label = "Số hóa đơn", Editable = false, Width = FieldWidth.oneThird)]
        public TextEditor txtSoHoaDon { get; set; }

        [FieldTLeft("NgayHoaDon", Label = "Ngày hóa đơn", Editable = false, Width = FieldWidth.half)]
        public DateEditor dtpNgayHoaDon { get; set; }

        private AdaGrid g;
        /// <summary>
        /// Header source. Only Rows[0] is ever used, so an empty table makes load, save and preview
        /// fail.
        /// </summary>
        public DataTable dtInfo { get; set; }
        /// <summary>
        /// Line items shown in g, which handler.GetItems converts for the submit request.
        /// </summary>
        public DataTable dtItem { get; set; }
        private FormRenderer renderer = new FormRenderer();
        private InvoiceHandler handler = new InvoiceHandler();
        private NormalButton btnPreview;
        private System.ComponentModel.IContainer components = null;

        public FormPreviewInvoice()
        {
            InitializeComponent();
        }

        private void  FormPreviewInvoice_Load(object sender, EventArgs e)
        {
            renderer.RenderForm(new FieldRenderContext(FieldCategory.topLeft, this) { LabelWidth = 130 },
                                new Dictionary<FieldCategory, Control> { { FieldCategory.topLeft, flpLeft } });
            // Row 0 feeds both the editors, through OnFormAction in ViewItem mode, and the
            // preview-button check at the end of load.
            var drInfo = dtInfo.Rows[0];
            renderer.OnFormAction(flpLeft, new FormEntityEventArgs { Mode = PrineVo.FormEntityMode.ViewItem, drInfo = drInfo });

            g.DataSource = dtItem;
            g.SetFormatGrid("");

            // Looks up contact data by MaKH. The left join lets MaTien fall back to the customer
            // group's currency when the customer has none. Only blank editors are filled, so
            // values already in the invoice row take precedence.
            var drCustomer = Db.QueryReturnTable(@"select a.DiaChi, a.DienThoai, a.MST, a.Email,isnull(a.MaTien,d.MaTien) as MaTien
from S00T_KhachHang a
LEFT JOIN dbo.S00T_NhomKH d ON  a.NhomKH = d.MaNhom
WHERE a.MaKH= @MaKH", "@MaKH", SqlDbType.NVarChar, txtMaKH.Text);

            if (drCustomer.Rows.Count > 0)
            {
                var dr = drCustomer.Rows[0];
                if (txtDiaChi.IsEmpty)
                {
                    txtDiaChi.Text = Cols.DiaChi.GetString(dr);
                }
                if (txtDienThoai.IsEmpty)
                {
                    txtDienThoai.Text = "DienThoai".GetString(dr);
                }
                if (txtMST.IsEmpty)
                {
                    // A null lookup result becomes empty text instead of null.
                    txtMST.Text = "MST".GetString(dr) ?? "";
                }
                if (txtEmail.IsEmpty)
                {
                    txtEmail.Text = "Email".GetString(dr) ?? "";
                }
            }
            
            // Preview needs both a provider kind and an external invoice ID, which are written
            // only after a successful submit.
            btnPreview.Enabled = !string.IsNullOrEmpty("Kind".GetString(drInfo)) && !string.IsNullOrEmpty("IDHoaDon".GetString(drInfo));


        }

        public override void OnSaveData()
        {
            // Kind is taken at submit time and stored in the row, so preview later maps it back to
            // the provider that issued the invoice.
            var kind = BaseInvoiceHandler.GetInvoiceKind();
            if (!handler.IsValidProvider)
            {
                Msg.Warning("Bạn chưa thiết lập cấu hình hóa đơn điện tử");
                return;
            }
            var response = handler.Submit(GetRequest());
            // A null response means the submit did not succeed, so the row and the database are
            // left unchanged.
            if (response == null)
                return;
            var dr = dtInfo.Rows[0];
            dr["IDHoaDon"] = response.ExtId;
            dr["Kind"] = kind;
            // A number of 0 or less becomes an empty string. For example, ExtNumber 125 is stored
            // as "125", and 0 is stored as "".
            dr["SoHoaDon"] = response.ExtNumber <= 0 ? "" : response.ExtNumber.ToString();
            // An existing invoice date is kept on resubmit, and only a blank one is set to the
            // current time.
            if (string.IsNullOrEmpty("NgayHoaDon".GetString(dr)))
            {
                dr["NgayHoaDon"] = DateTime.Now;
            }
            dr["SoSeri"] = response.ExtSerial;
            // Persists the updated row to S04T_HOADONBAN_INFO, with ID1 passed as the key column.
            using (var exec = Db.Executor())
            {
                exec.ExecUpdate("S04T_HOADONBAN_INFO","ID1", dtInfo);
            }
            btnPreview.Enabled = true;
        }

        /// <summary>
        /// Dates and amounts come from the stored row, with TienThue taken from TienVAT and
        /// TongTien from ThanhTien. Customer and contact values come from the editors, so user
        /// edits are sent. Currency is fixed at VND with rate 1.
        /// </summary>
        private SubmitInvoiceRequest GetRequest()
        {
            var row = dtInfo.Rows[0];
            var request = new SubmitInvoiceRequest
            {
                Id1 = Cols.ID1.GetString(row),
                Id2 = Cols.ID2.GetString(row),
                NgayLap = Cols.NgayLap.GetDateTime(row),
                TienHang = Cols.TienHang.GetDouble(row),
                Ck = Cols.CK.GetDouble(row),
                TienCk = Cols.TienCK.GetDouble(row),
                ThueSuat = Cols.ThueSuat.GetDouble(row),
                TienThue = Cols.TienVAT.GetDouble(row),
                TongTien = Cols.ThanhTien.GetDouble(row),
                MaTien = "VND",
                TyLe = 1.0f,
                MaKh = txtMaKH.Text,
                TenKh = txtTenKH.Text,
                ThanhToan = HinhThucThanhToan.TMCK,
            };


            request.DiaChi = txtDiaChi.Text;
            request.Mst = txtMST.Text;
            request.DienThoai = txtDienThoai.Text;
            request.Email = txtEmail.Text;
            request.Items = handler.GetItems(dtItem);
            return request;
        }

        /// <summary>
        /// Prints by the internal ID1 and the provider that GetProvider maps from Kind. The file is
        /// opened only when PrintInvoice returns a path that exists on disk.
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            var id1 = Cols.ID1.GetString(dtInfo.Rows[0]);
            var kind = "Kind".GetString(dtInfo.Rows[0]);
            if (string.IsNullOrEmpty(kind) || string.IsNullOrEmpty(id1))
            {
                Msg.Warning("Bạn cần tạo hóa đơn trước");
                return;
            }
            var invoicePath = handler.PrintInvoice(handler.GetProvider(kind).Value, id1);
            if (invoicePath != null && File.Exists(invoicePath))
            {
                MainUI.OpenApp(invoicePath);
            }
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places flpLeft for the rendered fields above grid g, with the preview button anchored
        /// top-right. The Load handler wired here does all the data binding.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPreviewInvoice));
            flpLeft = new System.Windows.Forms.FlowLayoutPanel();
            g = new PrineVo.AdaGrid();
            btnPreview = new FontAwesome.Sharp.NormalButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // flpLeft
            // 
            flpLeft.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            flpLeft.Location = new System.Drawing.Point(4, 50);
            flpLeft.Name = "flpLeft";
            flpLeft.Padding = new System.Windows.Forms.Padding(3, 5, 3, 0);
            flpLeft.Size = new System.Drawing.Size(700, 470);
            flpLeft.TabIndex = 1504;
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.KeepDragging;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new Font("Arial", 10F);
            this.g.ForeColor = Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new Point(4, 525);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowFocusCell;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.OnlyMultiColumn;
            this.g.Size = new Size(1082, 375);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1505;
            // 
            // btnPreview
            // 
            btnPreview.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnPreview.BackColor = Color.White;
            btnPreview.BorderRadius = 5;
            btnPreview.BorderSize = 1;
            btnPreview.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            btnPreview.FlatAppearance.BorderSize = 0;
            btnPreview.FlatStyle = FlatStyle.Flat;
            btnPreview.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            btnPreview.ForeColor = SystemColors.ActiveCaptionText;
            btnPreview.IconChar = IconChar.Print;
            btnPreview.IconFont = IconFont.Auto;
            btnPreview.IconSize = 24;
            btnPreview.ImageAlign = ContentAlignment.MiddleLeft;
            btnPreview.Kind = ButtonKind.Normal;
            btnPreview.Location = new Point(791, 10);
            btnPreview.Name = "btnPreview";
            btnPreview.Padding = new Padding(1);
            btnPreview.Size = new Size(127, 34);
            btnPreview.TabIndex = 1506;
            btnPreview.Text = "Xem hóa đơn";
            btnPreview.TextAlign = ContentAlignment.MiddleRight;
            btnPreview.UseVisualStyleBackColor = false;
            btnPreview.Click += btnPreview_Click;
            // 
            // FormPreviewInvoice
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1091, 858);
            this.Controls.Add(btnPreview);
            this.Controls.Add(this.g);
            this.Controls.Add(flpLeft);
            this.Name = "FormPreviewInvoice";
            this.Text = "FormPreviewInvoice";
            this.Load += new EventHandler(FormPreviewInvoice_Load);
            this.Controls.SetChildIndex(flpLeft, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(btnPreview, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

}
