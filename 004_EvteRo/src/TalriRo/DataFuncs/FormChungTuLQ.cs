/*
 * Shows the documents linked to the record keyed by Code in a one-tab form, and a double-click in
 * the grid opens one of them. Callers set Code and Name and then call Start. Start sets the title,
 * builds the tab and its grid, and then loads data by calling the tab-change handler itself. That
 * handler queries RefDataService.GetLinkChungTu for Code. When the grid has no ID1 entries, it
 * shows a message and closes the form.
 */
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using static PrineVo.Views;
using TalriRo;
using MetroFramework.Controls;
using System;
using System.Windows.Forms;
using System.Data;
using System.Linq;

namespace TalriRo.DataFuncs
{
	public class FormChungTuLQ : SydaraForm
	{
        public string Code { get; set; }
        public string Name { get; set; }

        public FormChungTuLQ()
        {
            InitializeComponent();
        }

        public void Start()
        {
            // Layout is suspended while the title and tab are set up, and the finally block
            // resumes it even if AddGrid throws.
            this.SuspendLayout();
            this.TCMain.SuspendLayout();

            try
            {
                // The text always contains its fixed prefix, so the emptiness check always passes
                // and the title is set even when Name is null.
                string titleText = "Chứng từ liên quan đến " + Name;
                if (!string.IsNullOrEmpty(titleText))
                {
                    this.lblTitle.Text = titleText;
                    this.Text = titleText;
                }

                this.AddGrid();
            }
            finally
            {
                this.TCMain.ResumeLayout();
                this.ResumeLayout(false);
                this.PerformLayout();
            }

            // The handler is attached only after the tab exists. If setting index 0 raises the
            // event, the query runs once there and again through the direct call. If the index was
            // already 0, only the direct call loads the data.
            this.TCMain.SelectedIndexChanged += TCMain_SelectedIndexChanged;

            // Đảm bảo có TabPage và trigger gán dữ liệu lần đầu tiên
            if (TCMain.TabPages.Count > 0)
            {
                TCMain.SelectedIndex = 0;
            }

            TCMain_SelectedIndexChanged(this, null);
        }

        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Lấy thẻ TabPage đang được người dùng mở ra
            TabPage currentTab = this.TCMain.SelectedTab;
            if (currentTab == null) return;

            // Only the first FlatGrid in the tab is used; a tab without one is left untouched.
            FlatGrid g = currentTab.Controls.OfType<FlatGrid>().FirstOrDefault();
            if (g == null) return;

            // Redraw stays off while the data source and format change, and the finally block
            // turns it back on even when the query throws.
            g.Redraw = false;

            try
            {
                // Gọi trực tiếp database cho Tab đang được chọn
                g.DataSource = RefDataService.GetLinkChungTu(this.Code);

                g.SetFormatGrid("");
                g.BringToFront();
                g.Focus();
            }
            finally
            {
                g.Redraw = true;
            }

            // Kiểm tra xem có chứng từ hợp lệ nào không (ID1 không rỗng)
            int count = g.CountListAll("ID1", ";");
            // When CountListAll over ID1 with ';' finds fewer than one document, the user is told
            // so and the form disposes and closes itself, so the form Start was called on is no
            // longer usable.
            if (count < 1)
            {
                Msg.Info("Không tìm thấy chứng từ liên quan", "");

                // Tắt cửa sổ biểu mẫu truy vấn này nếu không có dữ liệu
                this.Dispose();
                this.Parent = null;
                this.Close();
            }
        }

        /// <summary>
        /// Builds the form's single tab holding a read-only grid that fills it. The grid's
        /// double-click opens the document whose Loai and ID1 values come from the grid.
        /// </summary>
        private void AddGrid()
        {
            // Khởi tạo MetroTabPage
            MetroTabPage metroTabPage = new MetroTabPage();
            this.TCMain.Controls.Add(metroTabPage);

            // Khởi tạo FlatGrid
            var g = new FlatGrid();

            g.AllowEditing = false;
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.Dock = DockStyle.Fill;
            g.BackColor = System.Drawing.Color.White;

            // Thêm sự kiện DoubleClick để mở chứng từ
            g.DoubleClick += (s, e) =>
            {
                // Instance is null-checked, so nothing opens when no view provider is set.
                PrineVo.Forms.ViewProvider.Instance?.ShowChungTu(CoreCols.GetString("Loai", g), CoreCols.GetString("ID1", g));
            };

            metroTabPage.Controls.Add(g);

            // Thiết lập thuộc tính hiển thị cho TabPage
            metroTabPage.HorizontalScrollbarBarColor = true;
            metroTabPage.HorizontalScrollbarHighlightOnWheel = false;
            metroTabPage.HorizontalScrollbarSize = 10;
            metroTabPage.Location = new System.Drawing.Point(0, 38);
            metroTabPage.Size = new System.Drawing.Size(991, 439);
            metroTabPage.TabIndex = 0;
            metroTabPage.VerticalScrollbarBarColor = true;
            metroTabPage.VerticalScrollbarHighlightOnWheel = false;
            metroTabPage.VerticalScrollbarSize = 10;

            // Here Name is this class's own string property, so the tab is named "tabPage_"
            // followed by the value the caller set.
            metroTabPage.Name = "tabPage_" + this.Name;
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
            TCMain = new FlatTabControl();
            lblTitle = new Label();
            SuspendLayout();
            // 
            // TCMain
            // 
            TCMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            TCMain.Location = new System.Drawing.Point(3, 52);
            TCMain.Name = "TCMain";
            TCMain.Size = new System.Drawing.Size(999, 481);
            TCMain.TabIndex = 16;
            TCMain.UseSelectable = true;

            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            lblTitle.ForeColor = System.Drawing.Color.Red;
            lblTitle.Location = new System.Drawing.Point(235, 17);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(37, 25);
            lblTitle.TabIndex = 17;
            lblTitle.Text = "Mã";
            lblTitle.Visible = false;

            // 
            // Cấu hình Form chính
            // 
            ClientSize = new System.Drawing.Size(1007, 537);
            Controls.Add(lblTitle);
            Controls.Add(TCMain);
            Name = "FormChungTuLQ";
            Text = "Truy vấn chừng từ";
            Controls.SetChildIndex(TCMain, 0);
            Controls.SetChildIndex(lblTitle, 0);
            ResumeLayout(false);
            PerformLayout();
        }

        private FlatTabControl TCMain;
        private Label lblTitle;
        private System.ComponentModel.IContainer components = null;
    }
}
