/*
 * Shows the documents related to one code, with one tab and one read-only grid for each RefItem of
 * a RefInfo. Start builds the tabs and the title. The tab-change handler then fetches data for the
 * selected tab on demand, through that item's OnGetData with Code. A tab that yields exactly one
 * row opens it at once, through OnClickRow if set and through ViewProvider by LoaiCT otherwise;
 * double-clicking a row does the same for that row. Refs.Show creates, fills and shows this form.
 */
using TalriRo;
using TalriRo.Sql;
using WelteRex;
using PrineVo;
using PrineVo.Core.Sys;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Menu;
using PrineVo.Runtime;
using static PrineVo.Views;
using EvteRo.SP.S00MB;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo.DataFuncs
{
    public class FormRef : SydaraForm
    {
        private IContainer components = null;

        /// <summary>
        /// Passed to each RefItem's OnGetData when its tab is selected.
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Hides the control's Name, so it holds the caller's value. Start appends it to the title
        /// after " Từ ".
        /// </summary>
        public string Name { get; set; }

        public FormRef()
        {
            this.InitializeComponent();
        }

        public void Start(AdaGrid g, RefInfo refInfo)
        {
            // A null refInfo returns before any tab is built or the handler attached, so the form
            // keeps its designer title and has no tabs.
            if (refInfo == null) return;
            this.SuspendLayout();
            this.TCMain.SuspendLayout();
            try
            {
                string ttl = refInfo.OnTitle?.Invoke(g);
                // The title is replaced only when OnTitle exists and returns non-empty text.
                if (!string.IsNullOrEmpty(ttl))
                {
                    this.lblTitle.Text = (ttl);
                    this.Text = (ttl) + " Từ " + this.Name;
                }
                foreach (var r in refInfo.RefItems.Values)
                {
                    this.AddGrid(r);
                }


            }
            finally
            {
                this.TCMain.ResumeLayout();
                this.ResumeLayout(false);
                this.PerformLayout();
            }
            // The handler is attached only after the tabs exist. It is also called directly,
            // because selecting index 0 when it is already selected raises no change event.
            TCMain.SelectedIndexChanged += TCMain_SelectedIndexChanged;
            // Auto load tab đầu tiên
            if (TCMain.TabPages.Count > 0)
                TCMain.SelectedIndex = 0;

            TCMain_SelectedIndexChanged(this, null);
        }

        /// <summary>
        /// Data is fetched again every time a tab is selected; a tab without a RefItem Tag or
        /// without a grid is ignored.
        /// </summary>
        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Lấy TabPage đang được chọn
            TabPage tp = TCMain.SelectedTab;
            if (tp == null)
                return;

            // Lấy refItem từ Tag
            RefItem refItem = tp.Tag as RefItem;
            if (refItem == null)
                return;

            // Lấy grid từ tab đang chọn
            AdaGrid g = tp.Controls
                         .OfType<AdaGrid>()
                         .FirstOrDefault();
            if (g == null)
                return;
            g.Redraw = false;
            // Gọi OnGetData → bind data vào grid
            g.DataSource = refItem.OnGetData?.Invoke(Code);
            g.SetFormatGrid("", 0);
            g.Redraw = true;


            g.BringToFront();
            g.Focus();

            // Both calls read column ID1 with separator ";"; lst is what gets passed on as the
            // document id when the count is one.
            var lst = g.colListAll("ID1", ";");
            var cnt = g.CountListAll("ID1", ";");
            if (cnt < 1)
            {
                Msg.Info("Không tìm thấy chứng từ liên quan", "");

            }
            else if (cnt == 1)
            {
                if (refItem.OnClickRow != null)
                {
                    refItem.OnClickRow?.Invoke(lst, g);
                }
                else
                {
                    ViewProvider.Instance?.ShowChungTu(refItem.LoaiCT.ToString(), lst);
                }
            }



        }

        /// <summary>
        /// The Tag ties the tab back to its RefItem for the handler, and the grid and tab names
        /// derive from GridViewName.
        /// </summary>
        private void AddGrid(RefItem refItem)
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
            g.Name = "grid_" + refItem.GridViewName;
            g.Options.GridName = refItem.GridViewName;
            g.Dock = DockStyle.None;
            // The closure captures this tab's refItem and grid and passes the grid's ID1.
            g.DoubleClick += (s, e) =>
            {
                if (refItem.OnClickRow != null)
                {
                    refItem.OnClickRow?.Invoke(g.ID1, g);
                }
                else
                {
                    ViewProvider.Instance?.ShowChungTu(refItem.LoaiCT.ToString(), g.ID1);
                }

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
            newTabPage.Name = "tabPage_" + refItem.GridViewName;
            newTabPage.Text = refItem.Title;
            newTabPage.Tag = refItem;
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
        /// lblTitle starts hidden, so the visible title is the form Text that Start sets.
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
            this.lblTitle.Size = new System.Drawing.Size(29, 19);
            this.lblTitle.TabIndex = 17;
            this.lblTitle.Text = "Mã";
            this.lblTitle.Visible = false;
            // 
            // FormRef
            // 
            this.ClientSize = new System.Drawing.Size(1007, 537);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.TCMain);
            this.Name = "FormRef";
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
