/*
 * Shows fixed-asset depreciation rows in an editable grid, filtered by a date range and department
 * through a stored procedure. The grid is bound to dtInfo, and F6 refetches it. F4 checks asset
 * codes and writes dtInfo back in one transaction. When a start date, month count or total is
 * edited, the end date and per-month amount are recomputed. Closing asks for confirmation unless
 * every row is still unchanged.
 */
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;
using TalriRo;
using FastReport;
using FontAwesome.Sharp;

namespace EvteRo.Pos_ThuChi
{
	[MenuForm("lblS120_KhauHaoTSCD")]
	public class S05F_KhauHaoTaiSan : SydaraForm,IFormAddTap
    {
		private AdaGrid g;
        private System.Windows.Forms.ToolTip ToolTip1;
        private NormalButton btnF5;
        private SydaraComboBox cboBoPhan;
        /// <summary>
        /// Table bound to g. GetData replaces it on each fetch, SaveData writes it back, and the
        /// close check reads it.
        /// </summary>
        private System.Data.DataTable dtInfo;
        public NormalButton btnF6;
        private System.Windows.Forms.GroupBox groupBox1;
        private SydaraDateRangePickerEditor dtpNgay;
        public SydaraSearch txtTimKiem;
        public NormalButton metroLink1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S05F_KhauHaoTaiSan));
            this.g = new PrineVo.AdaGrid();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnF5 = new FontAwesome.Sharp.NormalButton();
            this.cboBoPhan = new PrineVo.SydaraComboBox();
            this.btnF6 = new FontAwesome.Sharp.NormalButton();
            this.metroLink1 = new FontAwesome.Sharp.NormalButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dtpNgay = new PrineVo.SydaraDateRangePickerEditor();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "MaTS";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(1, 115);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Right;
            this.g.Size = new System.Drawing.Size(1423, 395);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 43;
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // btnF5
            // 
            this.btnF5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF5.BackColor = System.Drawing.Color.White;
            this.btnF5.BorderRadius = 5;
            this.btnF5.BorderSize = 1;
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF5.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF5.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF5.IconChar = FontAwesome.Sharp.IconChar.CircleXmark;
            this.btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF5.IconSize = 22;
            this.btnF5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF5.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnF5.Location = new System.Drawing.Point(1472, 570);
            this.btnF5.Name = "btnF5";
            this.btnF5.Padding = new System.Windows.Forms.Padding(1);
            this.btnF5.Size = new System.Drawing.Size(64, 25);
            this.btnF5.TabIndex = 90;
            this.btnF5.Text = "Xoá";
            this.btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnF5, "F5");
            this.btnF5.UseVisualStyleBackColor = true;
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // cboBoPhan
            // 
            this.cboBoPhan.aaCodeWidth = 100;
            this.cboBoPhan.aaLabel = "Bộ phận";
            this.cboBoPhan.aaLabelWidth = 120;
            this.cboBoPhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBoPhan.BackColor = System.Drawing.Color.White;
            this.cboBoPhan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBoPhan.Label = "Bộ phận";
            this.cboBoPhan.Location = new System.Drawing.Point(554, 13);
            this.cboBoPhan.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboBoPhan.Name = "cboBoPhan";
            this.cboBoPhan.Size = new System.Drawing.Size(395, 33);
            this.cboBoPhan.TabIndex = 97;
            // 
            // btnF6
            // 
            this.btnF6.BackColor = System.Drawing.Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnF6.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF6.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF6.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF6.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            this.btnF6.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF6.IconSize = 22;
            this.btnF6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF6.Kind = FontAwesome.Sharp.ButtonKind.Search;
            this.btnF6.Location = new System.Drawing.Point(409, 13);
            this.btnF6.Name = "btnF6";
            this.btnF6.Padding = new System.Windows.Forms.Padding(1);
            this.btnF6.Size = new System.Drawing.Size(128, 33);
            this.btnF6.TabIndex = 99;
            this.btnF6.Text = "Lọc dữ liệu";
            this.btnF6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new System.EventHandler(this.btnF6_Click);
            // 
            // metroLink1
            // 
            this.metroLink1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.metroLink1.BackColor = System.Drawing.Color.White;
            this.metroLink1.BorderRadius = 5;
            this.metroLink1.BorderSize = 1;
            this.metroLink1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.metroLink1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.metroLink1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.metroLink1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.metroLink1.IconChar = FontAwesome.Sharp.IconChar.TrashCan;
            this.metroLink1.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.metroLink1.IconSize = 22;
            this.metroLink1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.metroLink1.Kind = FontAwesome.Sharp.ButtonKind.Delete;
            this.metroLink1.Location = new System.Drawing.Point(1186, 7);
            this.metroLink1.Name = "metroLink1";
            this.metroLink1.Padding = new System.Windows.Forms.Padding(1);
            this.metroLink1.Size = new System.Drawing.Size(59, 36);
            this.metroLink1.TabIndex = 100;
            this.metroLink1.Text = "Xóa";
            this.metroLink1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.metroLink1.UseVisualStyleBackColor = false;
            this.metroLink1.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.txtTimKiem);
            this.groupBox1.Controls.Add(this.dtpNgay);
            this.groupBox1.Controls.Add(this.cboBoPhan);
            this.groupBox1.Controls.Add(this.btnF6);
            this.groupBox1.Location = new System.Drawing.Point(3, 51);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1421, 58);
            this.groupBox1.TabIndex = 1504;
            this.groupBox1.TabStop = false;
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaLabelWidth = 120;
            this.dtpNgay.AccessibleName = "90";
            this.dtpNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = System.Drawing.Color.White;
            this.dtpNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgay.Label = "Chọn ngày";
            this.dtpNgay.Location = new System.Drawing.Point(7, 13);
            this.dtpNgay.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.Size = new System.Drawing.Size(399, 37);
            this.dtpNgay.TabIndex = 1521;
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(335, 2);
            this.txtTimKiem.CustomButton.Margin = new System.Windows.Forms.Padding(4);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(27, 27);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(1049, 18);
            this.txtTimKiem.Margin = new System.Windows.Forms.Padding(4);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(400, 32);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(200, 32);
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
            this.txtTimKiem.Size = new System.Drawing.Size(365, 32);
            this.txtTimKiem.TabIndex = 1522;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // S05F_KhauHaoTaiSan
            // 
            this.ClientSize = new System.Drawing.Size(1426, 514);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.metroLink1);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.g);
            this.Name = "S05F_KhauHaoTaiSan";
            this.Text = "KHẤU HAO TSCD";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_KhauHaoTaiSan_FormClosing);
            this.Load += new System.EventHandler(this.S05F_KhauHaoTaiSan_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.metroLink1, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private IContainer components = null;
        public S05F_KhauHaoTaiSan()
		{
			InitializeComponent();
		}

        private void S05F_KhauHaoTaiSan_Load(object sender, EventArgs e)
        {
			cboBoPhan.LookupKey = typeof(LookupBoPhan);
            g.RegisterComboEditor("BoPhan", "LookupBoPhan");
			LoadData();
		}
		private void S05F_KhauHaoTaiSan_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Prompts unless every row is Unchanged. GetChanges returns null when no row matches,
			// so an empty table also prompts.
			if ((dtInfo.GetChanges(DataRowState.Unchanged) == null || dtInfo.GetChanges(DataRowState.Unchanged).Rows.Count != dtInfo.Rows.Count) && Msg.QuestionClose() == DialogResult.No)
			{
				e.Cancel = true;
			}
		}
		private void MyForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F4)
			{
				btnF4Click();
			}
			if (e.KeyCode == Keys.F5 && btnF5.Enabled & btnF5.Visible) btnF5_Click(null, null);
			if (e.KeyCode == Keys.F6 && (btnF6.Enabled & btnF6.Visible)) btnF6_Click(null, null);
		}

		protected override void btnF4_Click(object sender, EventArgs e)
		{
			try
			{
				g.aaDeleteRowNull();
				var valid = "";
				foreach (DataRow dr in dtInfo.Rows)
				{
					// Only rows passing CanAccess get their code checked. The first bad code shows
					// a warning and returns before SaveData, so nothing is written.
					if(DataUtil.CanAccess(dr))
					if (!DataUtil.ValidateID(dr["MaTS"].ToString(), ref valid))
					{
						Msg.Warning("Mã TS "+valid);
                        return;
					}
				}

            SaveData();
				Msg.SaveOk();
			}
			catch (Exception ex)
			{
				Msg.SaveError(ex);
			}
		}
		#region "F KEY"

		private void btnF5_Click(object sender, EventArgs e)
		{
			// Row 0 is the grid's header row, so this also covers having no data row selected.
			if (g.Row <= 0) return;
			if (Msg.Question("Bạn có chắc muốn xóa:" + g[g.Row, "MaTS"]?.ToString() + " ?") != DialogResult.Yes)
			{
				return;
			}
			// Removing the bound row only changes dtInfo; the database is not touched until the
			// next save.
			g.Rows.Remove(g.Row);
		}

		private void btnF6_Click(object sender, EventArgs e)
        {
			// GetData replaces dtInfo with a fresh table, so unsaved grid edits are dropped
			// without a prompt.
			GetData();
			g.Redraw = false;
			g.DataSource = dtInfo;
			FormatGrid();
			g.Redraw = true;
		}
		#endregion
		#region "Normal Function"
		private void GetData()
        {
			using (DbExecutor exec = new DbExecutor())
			{
				dtInfo = exec.ExecProc_ReturnTable("S05S_GetData_KhauHaoTS",
					"@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dtpNgay.Start),
					"@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dtpNgay.End),
					"@BoPhan", SqlDbType.NVarChar, cboBoPhan.SelectedValue,
					"@TenTS", SqlDbType.NVarChar, "",
					"@lang", SqlDbType.NVarChar, lg
				);
			}
		}
		private void SaveData()
		{
			using (DbExecutor exec = new DbExecutor())
			{
				try
				{
					// The rollback undoes a partial UpdateTable before rethrowing, and the caller
					// then shows the error.
					exec.BeginTransaction();
					exec.UpdateTable("SELECT * FROM S05T_KhauHaoTS", dtInfo);
					exec.Commit();
				}
				catch (Exception ex)
				{
					exec.Rollback();
					throw ex;
				}
			}
		}
		#endregion
		#region "Normal Event" 
		private void FormatGrid()
		{
			g.SetFormatGrid("S05F_KhauHaoTaiSan.g", 3);
            // Both columns are derived in g_AfterEdit, so they are kept read-only here.
            g.Cols["NgayKT"].AllowEditing = false;
            g.Cols["TienKhauHao"].AllowEditing = false;
        }
		private void LoadData()
		{
			// Redraw stays off while the data source and format change, and is turned back on at
			// the end.
			g.Redraw = false;
            GetData();
			g.DataSource = dtInfo;
            FormatGrid();
            g.Redraw = true;
		}


		#endregion
		#region "g function"

		private void g_AfterAddRow(object sender, RowColEventArgs e)
		{
			// A new row starts with zero months, depreciation and total.
			g[e.Row, "SoThang"] = 0;
			g[e.Row, "TienKhauHao"] = 0;
			g[e.Row, "TongTien"] = 0;
		}
		private void g_AfterEdit(object sender, RowColEventArgs e)
		{
			string Code = g.Cols[g.Col].Name;
			if (Code.Match("SoThang", "NgayBD","TongTien"))
			{
				double amtTS = Fields.ToDouble(g.GetValue("TongTien"));
				int SoThang = Fields.ToInt(g.GetValue("SoThang"));
				object ngayBD = g.GetValue("NgayBD");
				// With no start date, 1900-01-01 marks the result as unset. Otherwise, 12 months
				// gives start plus 11 months, so the start month counts as the first.
				DateTime ngayKT = DBNull.Value.Equals(ngayBD) ? new DateTime(1900, 01, 01) : Fields.ToDateTime(ngayBD).AddMonths(SoThang - 1);
                if (!"19000101".IsEqual(ngayKT.ToString("yyyyMMdd"))) {
                    g[g.Row, "NgayKT"] = ngayKT;
                }
				// Example: total 1200 over 12 months gives 100. Zero months gives 0 instead of
				// dividing.
				g[g.Row, "TienKhauHao"] = SoThang == 0 ? 0 : amtTS / SoThang;

            }
			else if (Code.IsEqual("TenTS_V") && string.IsNullOrEmpty(g[g.Row, "TenTS_E"].ToString()) )
			{
                // The second name column is filled from the first only while it is still empty.
                g[g.Row, "TenTS_E"] = g[g.Row, "TenTS_V"];
            }
		}

        #endregion
    }
}
