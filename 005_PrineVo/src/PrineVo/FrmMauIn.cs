/*
 * Shows the report rows of one application form in an editable grid and saves them back to
 * sys_Report. LoadData fetches rows by FormName followed by a % wildcard, binds them to g and
 * filters the view by LoaiBaoCao. Ticking the checkbox switches the filter between FormName and
 * FormName_Excel. FormName is the shared state: the constructor sets it, and each non-empty combo
 * selection replaces it and reloads. Saving re-derives LoaiBaoCao from each file's extension,
 * copies ViTri into STT, and writes the whole table in one transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using static TalriRo.Utils;
using WelteRex;
using PrineVo.Controls;
using PrineVo.Forms;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using static TalriRo.Utils;
using static PrineVo.Views;

namespace PrineVo
{
    /// <summary>
    ///     Form Mẫu in cho chức năng
    /// </summary>
    public class FrmMauIn : SydaraForm
    {
        public string FormName;
        private IContainer components;
        private AdaGrid g;
        private ToolTip ToolTip1;
        protected MetroLink btnRefresh;
        private SydaraComboBox cboForm;
        private MetroCheckBox chkShowHideExcel;

        public FrmMauIn(Form form, string name = "")
        {
            InitializeComponent();
            // The constructor runs after InitializeComponent, so this value replaces the empty one
            // assigned there.
            g.aaColNotNull = "LoaiBaoCao,FileReport";
            FormName = string.IsNullOrEmpty(name) ? form.Name : name;

            g.Options.WithCols(new List<ColView>
            {
                ColBuilder.Name("ViTri", "Vị trí").Size(50).Index(1).Build(),
                ColBuilder.Name("FileReport", "Tên file").Size(200).Index(3).Build(),
                ColBuilder.Name("TenReport_V", "Tên báo cáo").Size(250).Index(4).Build()
            });
        }

        private void LoadData()
        {
            g.Redraw = false;
            try
            {
                // The wildcard can bring in rows of other forms whose names start with FormName;
                // the RowFilter below narrows the view back to this form's exact types.
                var dataTable = ReportUtils.GetTableReportLike($"{FormName}%");
                g.DataSource = dataTable;
                g.Options.HideColumns(new[] {"TenReport_E", "LoaiBaoCao", "ID"});
                GridViewSetting.FormatGridView(g);

                // Example for FormName "frmX": checked gives "LoaiBaoCao = 'frmX_Excel'",
                // unchecked gives "LoaiBaoCao='frmX'". chkShowHideExcel_CheckedChanged builds the
                // same filter, so the two must stay in step.
                dataTable.DefaultView.RowFilter = chkShowHideExcel.Checked
                    ? $"LoaiBaoCao = '{FormName}_Excel'"
                    : $"LoaiBaoCao='{FormName}'";
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void frmAddMauIn_Load(object sender, EventArgs e)
        {
            cboForm.DataSource = DbFuncs.GetAppForms();
            cboForm.SelectedValue = FormName;
            // The data is loaded directly here only when FormName matched no row in the combo.
            if (cboForm.SelectedRow == null) LoadData();
        }

        private void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                // Rows is the whole DataTable, not the filtered DefaultView, so rows hidden by the
                // Excel filter are retyped and saved too.
                var dtItem = g.Table;

                foreach (DataRow v in dtItem.Rows)
                    if (v.CanAccess())
                    {
                        // Rows of other forms that share the name prefix keep their own type.
                        var loai = CoreCols.GetString("LoaiBaoCao", v);
                        // Only rows with an empty type, or with one of this form's two types, are
                        // retyped.
                        if (!string.IsNullOrEmpty(loai) && loai != FormName && loai != $"{FormName}_Excel")
                            continue;
                        var fileName = CoreCols.GetString("FileReport", v);
                        // The extension decides the type: "a.frx" gives FormName, "a.xlsx" gives
                        // FormName_Excel, and any other name keeps its current value. The test is
                        // case-sensitive, so "A.FRX" is left unchanged.
                        if (fileName.EndsWith(".frx"))
                            CoreCols.SetValue("LoaiBaoCao", v, FormName);
                        else if (fileName.EndsWith(".xlsx"))
                            CoreCols.SetValue("LoaiBaoCao", v, $"{FormName}_Excel");

                        v["STT"] = v["ViTri"];
                    }

                g.aaDeleteRowNull();
                // The first callback writes the table, the second shows a save error, and the
                // third reports success and drops the cached sys_Report so later reads see the
                // saved rows.
                Db.ExecTran(download =>
                    {
                        download.UpdateTable("Select * from sys_Report", dtItem);
                    }, ex => { Msg.SaveError(ex); },
                    () =>
                    {
                        Msg.SaveOk();
                        CacheManager.InvalidateTable(DbTable.sys_Report);
                    });
            }
            catch (Exception exception)
            {
                Msg.SaveError(exception);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadData();
        }

        private void CboForm_Load(object sender, EventArgs e)
        {
        }

        private void CboForm_aaItemChanged(object sender, EventArgs e)
        {
            var s = cboForm.SelectedValue;
            var reload = false;
            // An empty selection keeps the previous FormName and skips the reload.
            if (!string.IsNullOrEmpty(s))
            {
                FormName = s;
                reload = true;
            }

            if (reload) LoadData();
        }

        private void chkShowHideExcel_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                g.Redraw = false;
                var table = g.Table;
                // The table is null before any data has been bound; the return still passes
                // through finally, so Redraw is turned back on.
                if (table == null) return;
                table.DefaultView.RowFilter = chkShowHideExcel.Checked
                    ? $"LoaiBaoCao = '{FormName}_Excel'"
                    : $"LoaiBaoCao='{FormName}'";
                g.AfterFormat();
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void G_AfterAddRow(object sender, RowColEventArgs e)
        {
            // A new row gets the type that the current filter shows, so it stays visible in the
            // filtered view after it is added.
            if (chkShowHideExcel.Checked)
                CoreCols.SetValue("LoaiBaoCao", g, $"{FormName}_Excel");
            else
                CoreCols.SetValue("LoaiBaoCao", g, FormName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(FrmMauIn));
            g = new AdaGrid();
            ToolTip1 = new ToolTip(components);
            btnRefresh = new MetroLink();
            cboForm = new SydaraComboBox();
            chkShowHideExcel = new MetroCheckBox();
            ((ISupportInitialize) g).BeginInit();
            SuspendLayout();
            // 
            // btnF4
            // 
            btnF4.Location = new Point(777, 7);
            btnF4.Click += btnF4_Click;
            // 
            // btnESC
            // 
            btnESC.Location = new Point(847, 7);
            btnESC.Tag = "S";
            // 
            // lblLine
            // 
            lblLine.Size = new Size(926, 1);
            // 
            // g
            // 
            g.aaColNotNull = "";
            g.AllowAddNew = true;
            g.AllowDelete = true;
            g.AllowFiltering = true;
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.AutoClipboard = true;
            g.BackColor = Color.White;
            g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            g.DragMode = DragModeEnum.AutomaticMove;
            g.EditorText = "";
            g.ExtendLastCol = true;
            g.Font = new Font("Arial", 10F);
            g.KeyActionEnter = KeyActionEnum.MoveAcross;
            g.KeyActionTab = KeyActionEnum.MoveAcross;
            g.Location = new Point(3, 78);
            g.Name = "g";
            g.Rows.DefaultSize = 20;
            g.ScrollOptions = ScrollFlags.ShowScrollTips | ScrollFlags.ScrollByRowColumn;
            g.SelectionMode = SelectionModeEnum.RowRange;
            g.ShowCellLabels = true;
            g.Size = new Size(918, 393);
            g.StyleInfo = resources.GetString("g.StyleInfo");
            g.TabIndex = 25;
            g.AfterAddRow += G_AfterAddRow;
            // 
            // btnRefresh
            // 
            btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRefresh.Image = Properties.Resources.btnRefresh_Image;
            btnRefresh.ImageAlign = ContentAlignment.MiddleLeft;
            btnRefresh.ImageSize = 32;
            btnRefresh.Location = new Point(688, 8);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.NoFocusImage = Properties.Resources.btnRefresh_Image_NoFocus;
            btnRefresh.Size = new Size(83, 36);
            btnRefresh.TabIndex = 26;
            btnRefresh.Text = "Refresh";
            btnRefresh.TextAlign = ContentAlignment.MiddleRight;
            btnRefresh.UseSelectable = true;
            btnRefresh.UseStyleColors = true;
            btnRefresh.Visible = false;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // cboForm
            // 
            cboForm.aaCodeWidth = 150;
            cboForm.aaLabel = "Form chức năng";
            cboForm.aaLabelWidth = 120;
            cboForm.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboForm.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            cboForm.Label = "Form chức năng";
            cboForm.Location = new Point(5, 50);
            cboForm.Margin = new Padding(5, 5, 7, 5);
            cboForm.Name = "cboForm";
            cboForm.Size = new Size(626, 25);
            cboForm.TabIndex = 1501;
            cboForm.aaItemChanged += CboForm_aaItemChanged;
            cboForm.Load += CboForm_Load;
            // 
            // chkShowHideExcel
            // 
            chkShowHideExcel.AutoSize = true;
            chkShowHideExcel.Checked = true;
            chkShowHideExcel.CheckState = CheckState.Checked;
            chkShowHideExcel.Location = new Point(641, 57);
            chkShowHideExcel.Name = "chkShowHideExcel";
            chkShowHideExcel.Size = new Size(78, 15);
            chkShowHideExcel.TabIndex = 1502;
            chkShowHideExcel.Text = "Hiện Excel";
            chkShowHideExcel.UseSelectable = true;
            chkShowHideExcel.CheckedChanged += chkShowHideExcel_CheckedChanged;
            // 
            // FrmMauIn
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(924, 476);
            Controls.Add(chkShowHideExcel);
            Controls.Add(cboForm);
            Controls.Add(btnRefresh);
            Controls.Add(g);
            Icon = Properties.Resources.logo;
            MaximizeBox = false;
            Name = "FrmMauIn";
            Text = "Thiết lập mẫu in";
            Load += frmAddMauIn_Load;
            Controls.SetChildIndex(g, 0);
            flpButtons.Controls.SetChildIndex(btnF4, 0);
            flpButtons.Controls.SetChildIndex(btnESC, 0);
            Controls.SetChildIndex(lblLine, 0);
            Controls.SetChildIndex(btnRefresh, 0);
            Controls.SetChildIndex(cboForm, 0);
            Controls.SetChildIndex(chkShowHideExcel, 0);
            ((ISupportInitialize) g).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
