/*
 * A slider panel for editing default values of POS form fields, kept in sys_List rows whose
 * ListType is a prefix plus the form code. Start builds the grid table from saved sys_List rows
 * and then appends a blank row for each form control that has no saved row yet. Editing the
 * ListName column swaps in cboForm as the cell editor. The btnF4 click drops null rows and writes
 * the grid table back to sys_List.
 */
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using static TalriRo.CoreCols;
using static EvteRo.Cols;
using static System.Windows.Forms.AutoSizeMode;
using static System.Windows.Forms.AnchorStyles;
using static C1.Win.C1FlexGrid.ClearFlags;
using static C1.Win.C1FlexGrid.DragModeEnum;
using static C1.Win.C1FlexGrid.KeyActionEnum;
using static C1.Win.C1FlexGrid.ScrollFlags;
using static C1.Win.C1FlexGrid.SelectionModeEnum;
using static C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum;
using static System.AttributeTargets;
using static System.Drawing.Color;
using static System.Drawing.ContentAlignment;
using static System.Drawing.SystemIcons;
using static System.Windows.Forms.Clipboard;
using static System.Windows.Forms.FormWindowState;
using static System.Windows.Forms.MessageBoxButtons;
using static System.Drawing.Font;
using static System.Windows.Forms.MessageBoxIcon;
using PrineVo;
using PrineVo.Core;
using static PrineVo.Views;
using PrineVo.Controls.Panels;
using DataFuncs = PrineVo.Core.DataFuncs;

namespace EvteRo.Pos_Common.Setting
{
    [global::System.ComponentModel.ToolboxItem(false)]
    public class PosDefaultValueConfig : SydaraSlider {
        private AdaGrid gConfig;
        protected MetroLink btnF4;
        private SydaraComboBox cboForm;
        public PosDefaultValueConfig()
            : base()
        {
            InitializeComponent();
        }
        private void PosDefaultValueConfig_Load(object sender, EventArgs e) {
            // Skips data loading when hosted in the Windows Forms designer.
            if (DesignMode) { return; }                        
            Start();
        }
        public void Start() {
            PosFormConfigManager.Load();
            var dtForms = PosFormConfigManager.GetListForms();
            var dictForms = new Dictionary<string, string>();
            var prefix = DataFuncs.SysList.ListTypePrefix;
            foreach (DataRow row in dtForms.Rows) {
                // Keys are prefix plus form code, matching sys_List.ListType; a repeated code
                // keeps the last name.
                dictForms[prefix + row["Code"]] = GetString("Name", row);
            }
            // FormName and ControlLabel are selected as empty columns so they can be filled in
            // below.
            var dtControls = Db.QueryReturnTable(@"SELECT ListType,FormName='',ListCode,ControlLabel='',ListName,ListName2,MultiSelect,Note
 FROM sys_List where ListType LIKE '" + prefix + "%' order by ListType,ListCode");

            foreach (DataRow row in dtControls.Rows) {
                var x = row["ListType"].ToString();
                // Rows whose ListType has no known form show the raw ListType as the form name.
                row["FormName"] = dictForms.ContainsKey(x) ? dictForms[x] : x;
            }

            foreach (DataRow row in dtForms.Rows) {
                var formName = GetString("Code", row);
                var dt = PosFormConfigManager.GetControls(formName);
                if (dt == null) { continue; }
                var x = prefix + formName;
                var f = dictForms.ContainsKey(x) ? dictForms[x] : x;
                foreach (DataRow r in dt.Rows) {
                    var ctrlName = GetString("Code", r);
                    // A saved sys_List row for this form and control wins; only controls without
                    // one get a new row with an empty ListName.
                    var row2 = DataUtil.SelectOne(dtControls, "ListType='" + x + "' and ListCode='" + ctrlName + "'");
                    if (row2 != null) { continue; }
                    var rowNew = dtControls.NewRow();
                    dtControls.Rows.Add(rowNew);
                    rowNew["ListType"] = x;
                    rowNew["FormName"] = f;
                    rowNew["ListCode"] = ctrlName;
                    rowNew["ControlLabel"] = GetString("Name", r);
                    rowNew["ListName"] = "";
                }
            }
            // Redraw stays off while the source and columns change, and is turned back on at the
            // end.
            gConfig.Redraw = false;
            gConfig.DataSource = dtControls;
            // Only FormName (read-only), ControlLabel and ListName stay visible.
            gConfig.Column("ListName2").Display(false);
            gConfig.Column("MultiSelect").Display(false);
            gConfig.Column("Note").Display(false);
            gConfig.Column("ListType").Display(false);
            gConfig.Column("ListCode").Display(false);
            gConfig.Column("FormName").AllowEdit(false).Caption("Tên form").Width(350);
            gConfig.Column("ControlLabel").AllowEdit(true).Caption("Trường nhập liệu").Width(300);
            gConfig.Column("ListName").AllowEdit(true).Caption("Giá trị mặc định");
            gConfig.Redraw = true;
        }
        private void g_StartEdit(object sender, RowColEventArgs e) {
            var colName = gConfig.Cols[e.Col].Name;
            // Only the ListName column uses the combo editor, seeded with the cell's current
            // value.
            if (Is("ListName", colName)) {
                cboForm.StartEdit(GetString("ListName", gConfig));
                gConfig.Editor = cboForm;
            }
        }
        private void btnF4_Click(object sender, EventArgs e) {
            string sql = "select * from sys_List";
            var dtSource = gConfig.Table;
            gConfig.aaDeleteRowNull();
            // Saves through an adapter built on "select * from sys_List", pushing the grid table's
            // changes back to that table.
            Db.QueryUpdateTable(sql, gConfig.Table);
            Msg.SaveOk();
        }

        private void gConfig_StyleChanged(object sender, EventArgs e) {

        }

        private void lblTitle_Click(object sender, EventArgs e) {

        }
             
        /// <summary>
        /// Designer layout: cboForm starts hidden and is used only as the grid's ListName editor.
        /// </summary>
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(PosDefaultValueConfig));
            gConfig = new PrineVo.AdaGrid();
            btnF4 = new MetroLink();
            cboForm = new PrineVo.SydaraComboBox();
            ((ISupportInitialize)gConfig).BeginInit();
            SuspendLayout();
            // 
            // btnClose
            // 
            btnClose.Size = new System.Drawing.Size(51, 36);
            // 
            // lblBorderLineTop
            // 
            lblBorderLineTop.Location = new System.Drawing.Point(0, 38);
            lblBorderLineTop.Size = new System.Drawing.Size(695, 1);
            // 
            // lblTitle
            // 
            lblTitle.Location = new System.Drawing.Point(47, 25);
            lblTitle.Size = new System.Drawing.Size(602, 10);
            lblTitle.Text = "Thiết lập giá trị mặc định cho form";
            lblTitle.Click += lblTitle_Click;
            // 
            // btnCloseRight
            // 
            btnCloseRight.Location = new System.Drawing.Point(653, 2);
            // 
            // gConfig
            // 
            gConfig.aaColNotNull = "";
            gConfig.AllowAddNew = true;
            gConfig.AllowDelete = true;
            gConfig.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gConfig.AutoClipboard = true;
            gConfig.BackColor = White;
            gConfig.BorderStyle = Light3D;
            gConfig.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            gConfig.DragMode = AutomaticMove;
            gConfig.EditorText = "";
            gConfig.ExtendLastCol = true;
            gConfig.Font = new System.Drawing.Font("Arial", 10F);
            gConfig.KeyActionEnter = MoveAcross;
            gConfig.KeyActionTab = MoveAcross;
            gConfig.Location = new System.Drawing.Point(2, 44);
            gConfig.Name = "gConfig";
            gConfig.Rows.DefaultSize = 24;
            gConfig.ScrollOptions = DelayedScroll | ShowScrollTips;
            gConfig.SelectionMode = SelectionModeEnum.CellRange;
            gConfig.ShowCellLabels = true;
            gConfig.Size = new System.Drawing.Size(690, 421);
            gConfig.TabIndex = 105;
            gConfig.StartEdit += new RowColEventHandler(g_StartEdit);
            gConfig.StyleChanged += gConfig_StyleChanged;
            // 
            // btnF4
            // 
            btnF4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnF4.Image = ((global::System.Drawing.Image)(resources.GetObject("btnF4.Image")));
            btnF4.ImageAlign = MiddleLeft;
            btnF4.ImageSize = 32;
            btnF4.Location = new System.Drawing.Point(574, 2);
            btnF4.Name = "btnF4";
            btnF4.NoFocusImage = ((global::System.Drawing.Image)(resources.GetObject("btnF4.NoFocusImage")));
            btnF4.Size = new System.Drawing.Size(68, 34);
            btnF4.TabIndex = 106;
            btnF4.Text = "Lưu";
            btnF4.TextAlign = MiddleRight;
            btnF4.UseSelectable = true;
            btnF4.UseStyleColors = true;
            btnF4.Click += btnF4_Click;
            // 
            // cboForm
            // 
            cboForm.aaCodeWidth = 200;
            cboForm.aaLabel = "";
            cboForm.aaLabelWidth = 100;
            cboForm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboForm.AutoSizeMode = GrowAndShrink;
            cboForm.BackColor = White;
            cboForm.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            cboForm.Label = "";
            cboForm.Location = new System.Drawing.Point(73, 209);
            cboForm.Margin = new Padding(5, 5, 7, 5);
            cboForm.Name = "cboForm";
            cboForm.aaLabelWidth = 0;
            cboForm.Size = new System.Drawing.Size(554, 27);
            cboForm.TabIndex = 107;
            cboForm.Visible = false;
            // 
            // PosDefaultValueConfig
            // 
            Controls.Add(cboForm);
            Controls.Add(btnF4);
            Controls.Add(gConfig);
            Name = "PosDefaultValueConfig";
            Size = new System.Drawing.Size(695, 467);
            Title = "Thiết lập giá trị mặc định cho form";
            Load += new EventHandler(PosDefaultValueConfig_Load);
            Controls.SetChildIndex(lblTitle, 0);
            Controls.SetChildIndex(btnCloseRight, 0);
            Controls.SetChildIndex(btnClose, 0);
            Controls.SetChildIndex(lblBorderLineTop, 0);
            Controls.SetChildIndex(gConfig, 0);
            Controls.SetChildIndex(btnF4, 0);
            Controls.SetChildIndex(cboForm, 0);
            ((ISupportInitialize)gConfig).EndInit();
            ResumeLayout(false);

        }

    }

}
