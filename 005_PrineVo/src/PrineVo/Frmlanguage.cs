/*
 * Edits the caption rows returned by PermissionFactory.GetDataI18n for the sender form under
 * formName. setupform binds that table to the grid, and formatgrid hides the id columns and makes
 * ControlName read-only. Saving passes the same bound table to UISetting.SaveFormSetting.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo.Permission;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Properties;
using WelteRex;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using static TalriRo.Utils;
using static PrineVo.Views;

namespace PrineVo
{
    public class frmLanguage : SydaraForm
    {
        private IContainer components;
        private AdaGrid g;
        private ToolTip ToolTip1;
        protected MetroLink btnRefresh;
        private Form senderForm;
        /// <summary>
        /// This is the same table bound to g, so grid edits are already in it when btnF4_Click
        /// saves it.
        /// </summary>
        private DataTable dtItem;
        private string formName;

        public frmLanguage(Form form, string name = "")
        {
            InitializeComponent();
            senderForm = form;
            // This runs after InitializeComponent and replaces the empty value assigned there.
            g.aaColNotNull = "FormName,ControlName";
            formName = string.IsNullOrEmpty(name) ? form.Name : name;
        }

        private void setupform()
        {
            g.Redraw = false;
            dtItem = PermissionFactory.GetDataI18n(senderForm, formName);
            g.DataSource = dtItem;
            formatgrid();
            g.Redraw = true;
        }

        private void formatgrid()
        {
            g.Options.HideColumns(new[]
                {"FormID", "ModuleID", "FormName", "FormType", "ParentID", "LabelWidth"});
            // Names stay fixed and only Controlcaption is edited.
            g.Cols["ControlName"].AllowEditing = false;
            g.Cols["ControlName"].Width = 200;
            g.Cols["ControlName"].Caption = "Tên";
            g.Cols["Controlcaption"].Width = 300;
            g.Cols["Controlcaption"].Caption = "Tên hiển thị";
            g.AfterFormat();
        }

        private void frmLanguage_Load(object sender, EventArgs e)
        {
            setupform();
            // Runs after the grid is bound.
            UISetting.SetControl(this);
        }

        private void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                // Runs before the table is handed to SaveFormSetting.
                g.aaDeleteRowNull();
                UISetting.SaveFormSetting(dtItem, formName);
                Msg.SaveOk();
            }
            catch (Exception exception)
            {
                Msg.SaveError(exception);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            setupform();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            g = new AdaGrid();
            ToolTip1 = new ToolTip(components);
            btnRefresh = new MetroLink();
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
            g.Location = new Point(4, 50);
            g.Name = "g";
            g.Rows.DefaultSize = 20;
            g.ScrollOptions = ScrollFlags.ShowScrollTips | ScrollFlags.ScrollByRowColumn;
            g.SelectionMode = SelectionModeEnum.RowRange;
            g.ShowCellLabels = true;
            g.Size = new Size(917, 422);
            g.TabIndex = 25;
            // 
            // btnRefresh
            // 
            btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRefresh.Image = Resources.btnRefresh_Image;
            btnRefresh.ImageAlign = ContentAlignment.MiddleLeft;
            btnRefresh.ImageSize = 32;
            btnRefresh.Location = new Point(688, 8);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.NoFocusImage = Resources.btnRefresh_Image_NoFocus;
            btnRefresh.Size = new Size(83, 36);
            btnRefresh.TabIndex = 26;
            btnRefresh.Text = "Refresh";
            btnRefresh.TextAlign = ContentAlignment.MiddleRight;
            btnRefresh.UseSelectable = true;
            btnRefresh.UseStyleColors = true;
            btnRefresh.Visible = false;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // frmLanguage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(924, 476);
            Controls.Add(btnRefresh);
            Controls.Add(g);
            Icon = Resources.logo;
            MaximizeBox = false;
            Name = "frmLanguage";
            Text = "Thiết Lập Ngôn Ngữ";
            Load += frmLanguage_Load;
            Controls.SetChildIndex(g, 0);
            flpButtons.Controls.SetChildIndex(btnF4, 0);
            flpButtons.Controls.SetChildIndex(btnESC, 0);
            Controls.SetChildIndex(lblLine, 0);
            Controls.SetChildIndex(btnRefresh, 0);
            ((ISupportInitialize) g).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
