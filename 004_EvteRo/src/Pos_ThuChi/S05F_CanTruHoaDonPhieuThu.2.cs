/*
 * Shows the S05T_ThuChiTien_CTDC rows whose ID1PT matches the ID given to the constructor and
 * whose TrangThai is 0, in a read-only grid filled on Load. The F4 handler passes that same ID to
 * PosThuChis.HuyCanTru, then closes the form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using PrineVo;

namespace EvteRo.Pos_ThuChi
{
    public class S05F_CanTruHoaDonPhieuThu : SydaraForm
    {
        private string ID1;
        private AdaGrid g;
        private System.ComponentModel.IContainer components = null;

        public S05F_CanTruHoaDonPhieuThu(string id1 = "")
        {
            InitializeComponent();
            ID1 = id1;
        }

        private void S05F_CanTruHoaDonPhieuThu_Load(object sender, EventArgs e)
        {
            // Redraw stays off while the grid binds and formats, so it repaints once at the end.
            g.Redraw = false;
            g.DataSource = Db.QueryReturnTable("select * from S05T_ThuChiTien_CTDC where ID1PT=@ID1 and TrangThai = 0", new object[] { "@ID1", SqlDbType.NVarChar, ID1 });
            g.SetFormatGrid("", 0);
            g.Redraw = true;
        }

        private void g_Click(object sender, EventArgs e)
        {
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                // OnAfterClose runs only if this call succeeds; any exception is swallowed, and
                // finally still closes the form.
                PosThuChis.HuyCanTru(ID1);//huy can tru
                
                this.OnAfterClose();
            }
            catch { }
            finally
            {
                this.Close();
            }
        }

        private void S05F_CanTruHoaDonPhieuThu_FormClosing(object sender, FormClosingEventArgs e)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S05F_CanTruHoaDonPhieuThu));
            this.g = new PrineVo.AdaGrid();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(10, 50);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.OnSortFilterColumn;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Subtle;
            this.g.Size = new System.Drawing.Size(1212, 416);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 70;
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // S05F_CanTruHoaDonPhieuThu
            // 
            this.ClientSize = new System.Drawing.Size(1232, 476);
            this.Controls.Add(this.g);
            
            
            
            
            this.Name = "S05F_CanTruHoaDonPhieuThu";
            this.Text = "Danh Sách Hóa Đơn đã cấn trừ";
           
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_CanTruHoaDonPhieuThu_FormClosing);
            this.Load += new System.EventHandler(this.S05F_CanTruHoaDonPhieuThu_Load);
            this.Controls.SetChildIndex(this.g, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
