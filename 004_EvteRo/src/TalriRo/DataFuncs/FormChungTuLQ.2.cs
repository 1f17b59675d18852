/*
 * Lists, on a single tab, every document linked to Code through S00T_LinkChungTu, in either
 * direction of the link. Start sets the title, builds the tab with its grid, and then loads the
 * grid through the tab-change handler. Double-clicking a row opens that document through
 * ViewProvider. When no linked rows are found, the user is told so and the form disposes and
 * closes itself. Callers set Code and Name before calling Start.
 */
using TalriRo;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using PrineVo;
using PrineVo.Forms;
using PrineVo;
using PrineVo;
using static PrineVo.Views;
using EvteRo;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo.DataFuncs
{
    public class FormChungTuLQ : SydaraForm
    {
        private IContainer components = null;

        /// <summary>
        /// Key matched against both TID1 and FID1 in the link query.
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Because Name is redeclared here, it hides the control's Name. InitializeComponent's
        /// "FormChungTuLQ" and any caller's value therefore land in this property, which Start and
        /// AddGrid read for the title and tab name.
        /// </summary>
        public string Name { get; set; }

        public FormChungTuLQ()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Layout stays suspended while the tab is built and is resumed in finally, so an exception
        /// in AddGrid does not leave it suspended.
        /// </summary>
        public void Start()
        {
            this.SuspendLayout();
            this.TCMain.SuspendLayout();
            try
            {
                string ttl = "Chứng từ liên quan đến " + this.Name;
                if (!string.IsNullOrEmpty(ttl))
                {
                    this.lblTitle.Text = (ttl);
                    this.Text = (ttl);
                }
                this.AddGrid();

            }
            finally
            {
                this.TCMain.ResumeLayout();
                this.ResumeLayout(false);
                this.PerformLayout();
            }
            // The handler is attached only after the tab exists. It is also called directly,
            // because selecting index 0 when it is already selected raises no change event.
            TCMain.SelectedIndexChanged += TCMain_SelectedIndexChanged;
            // Auto load tab đầu tiên
            if (TCMain.TabPages.Count > 0)
                TCMain.SelectedIndex = 0;

            TCMain_SelectedIndexChanged(this, null);
        }

        /// <summary>
        /// Loads the first AdaGrid found on the selected tab. It returns quietly when there is no
        /// tab or no grid.
        /// </summary>
        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Lấy TabPage đang được chọn
            TabPage tp = TCMain.SelectedTab;
            if (tp == null)
                return;

            // Lấy grid từ tab đang chọn
            AdaGrid g = tp.Controls
                         .OfType<AdaGrid>()
                         .FirstOrDefault();
            if (g == null)
                return;
            // Redraw stays off while data is bound and formatted, and finally turns it back on
            // even if the query throws.
            g.Redraw = false;
            try
            {
                // The first half returns the source side of links that point at Code; the second
                // returns the target side of links that start from Code. Rows with Huy = 1 are
                // excluded. UNION ALL keeps duplicates, so a document linked both ways appears
                // twice.
                g.DataSource = Db.QueryReturnTable(
                    @" select FID1 AS ID1, FID2 AS ID2, FLoai AS Loai,NgayHT,GhiChu from S00T_LinkChungTu WHERE TID1 = @Code and Huy <> 1
                                                    UNION ALL
                                                    select TID1 AS ID1, TID2 AS ID2, TLoai AS Loai,NgayHT,GhiChu from S00T_LinkChungTu WHERE FID1 = @Code and Huy <> 1",
                    "@Code", SqlDbType.NVarChar, Code
                );

                g.SetFormatGrid("", 0);


                g.BringToFront();
                g.Focus();
            }
            finally
            {
                g.Redraw = true;
            }
            int cnt = g.CountListAll("ID1", ";");
            // With a count below one, the handler shows a message, then disposes the form,
            // detaches it from its parent and closes it.
            if (cnt < 1)
            {
                Msg.Info("Không tìm thấy chứng từ liên quan", "");

                
                // --- 4️⃣ Convert Dispose
                this.Dispose();

                // --- 5️⃣ Remove khỏi container

                this.Parent = null;
               

                // --- 6️⃣ Convert Close
                this.Close();
               
            }
      



        }

        /// <summary>
        /// Builds the single read-only tab. Every instance uses the fixed grid name
        /// grid_ChungTuLienQuan.
        /// </summary>
        private void AddGrid()
        {
            MetroTabPage newTabPage = new MetroTabPage();
            TCMain.Controls.Add(newTabPage);

            AdaGrid g = new AdaGrid();
            g.aaColNotNull = "";
            g.AllowEditing = false;
            g.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            g.AutoClipboard = true;
            g.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))),
                ((int)(((byte)(250)))), ((int)(((byte)(238)))));

            g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            g.DragMode = DragModeEnum.Computed;
            g.ExtendLastCol = true;
            g.Font = new System.Drawing.Font("Arial", 10F);
            g.KeyActionEnter = KeyActionEnum.MoveAcross;
            g.KeyActionTab = KeyActionEnum.MoveAcross;
            g.Rows.DefaultSize = 20;
            g.ScrollOptions = ScrollFlags.Scrollbars;
            g.SelectionMode = SelectionModeEnum.Cell;
            g.ShowCellLabels = true;
            g.Location = new System.Drawing.Point(0, 0);
            g.Size = new System.Drawing.Size(1001, 442);
            g.TabIndex = 80;
            g.Name = "grid_ChungTuLienQuan";
            g.Options.GridName = "grid_ChungTuLienQuan";
            g.Dock = DockStyle.None;
            g.DoubleClick += (s, e) =>
            {
                // Reads Loai and ID1 from the grid through CoreCols and does nothing when no
                // ViewProvider instance exists.
                ViewProvider.Instance?.ShowChungTu(CoreCols.GetString("Loai", g), CoreCols.GetString("ID1", g));
            };

            newTabPage.Controls.Add(g);
            newTabPage.HorizontalScrollbarBarColor = true;
            newTabPage.HorizontalScrollbarHighlightOnWheel = false;
            newTabPage.HorizontalScrollbarSize = 10;
            newTabPage.Location = new System.Drawing.Point(0, 38);
            newTabPage.Size = new System.Drawing.Size(991, 439);
            newTabPage.TabIndex = 0;
            newTabPage.VerticalScrollbarBarColor = true;
            newTabPage.VerticalScrollbarHighlightOnWheel = false;
            newTabPage.VerticalScrollbarSize = 10;
            newTabPage.Name = "tabPage_" + this.Name;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Designer generated code

        /// <summary>
        /// lblTitle starts hidden, so the title the user sees is the form Text that Start sets.
        /// </summary>
        private void InitializeComponent()
        {
            this.TCMain = new MetroTabControl();
            this.lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // TCMain
            // 
            this.TCMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TCMain.Location = new System.Drawing.Point(3, 52);
            this.TCMain.Name = "TCMain";
            this.TCMain.Size = new System.Drawing.Size(999, 481);
            this.TCMain.TabIndex = 16;
            this.TCMain.UseSelectable = true;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.Red;
            this.lblTitle.Location = new System.Drawing.Point(235, 17);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(37, 25);
            this.lblTitle.TabIndex = 17;
            this.lblTitle.Text = "Mã";
            this.lblTitle.Visible = false;
            // 
            // FormChungTuLQ
            // 
            this.ClientSize = new System.Drawing.Size(1007, 537);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.TCMain);
            this.Name = "FormChungTuLQ";
            this.Text = ("Truy vấn chừng từ");
            this.Controls.SetChildIndex(this.TCMain, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MetroTabControl TCMain;
        private System.Windows.Forms.Label lblTitle;
    }
}
