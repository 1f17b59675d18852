/*
 * Loads discount levels per VIP card type into an editable grid and writes the edited table back.
 * LoadData binds dtInfo to the grid and attaches a card-type picker to the MaLoaiThe column.
 * OnLoaiTheSelected refuses a card type that is already in dtInfo. Rows removed with F5 leave
 * dtInfo only, and reach the database when F4 runs SaveData.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls.Grid;
using static PrineVo.Views;
using FontAwesome.Sharp;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_KhuyenMai
{
    [MenuForm("lblS602_KMChietKhau")]
    public class S07F_KhaiBaoMucChietKhau : SydaraForm
    {
        private DataTable dtInfo;
        private FlatGrid g;
        private Label label1;
        public SecondaryButton btnF5;
        private IContainer components = null;

        public S07F_KhaiBaoMucChietKhau()
        {
            InitializeComponent();
        }

        private void S07F_KhaiBaoMucChietKhau_Load(object sender,EventArgs e)
        {
            LoadData();
        }

        private void MyForm_KeyDown(object sender,KeyEventArgs e)
        {
            if(e.KeyCode == Keys.F4)
            {
                btnF4Click();

            }
            // F5 acts only while the delete button is enabled and visible, so the key cannot get
            // around a hidden or disabled button.
            if(e.KeyCode == Keys.F5 && btnF5.Enabled && btnF5.Visible)
            {
                btnF5_Click(null,null);
            }
        }

        protected override void btnF4_Click(object sender,EventArgs e)
        {
            // Runs before SaveData, so whatever it changes in the bound rows goes into the same
            // save.
            g.aaDeleteRowNull();

            // lưu dữ liệu
            SaveData();

            Msg.SaveOk();
        }

        private void btnF5_Click(object sender,EventArgs e)
        {
            // Row is -1 when no row is current, so there is nothing to delete.
            if(g.Row < 0) return;

            if(Msg.Question("Bạn có chắc muốn xóa:" + g[g.Row,"MaLoaiThe"]?.ToString() + " ?","") != DialogResult.Yes)
                return;

            // The deletion stays in dtInfo until the next F4 save passes it to UpdateTable.
            g.RemoveItem(g.Row); // xóa dr trong dt
        }

        private void SaveData()
        {
            Db.ExecTran(
            db =>
            {
                // The query names every column of the table, and dtInfo's pending added, changed
                // and deleted rows are applied against it.
                db.UpdateTable("SELECT * FROM S07T_KhaiBaoMucChietKhau",dtInfo);
            });
        }

        private void LoadData()
        {
            // Redraw stays off while the data source, format and combo are set up, and is restored
            // once the combo is registered.
            g.Redraw = false;
            dtInfo = PosKhuyenMais.GetDataMucChietKhau();

            g.DataSource = dtInfo;
            g.SetFormatGrid("",0);

            DataTable dtLoaiThe = PosKhuyenMais.GetCodeName_LoaiTheVip();

            g.RegisterComboGrid("MaLoaiThe",cbo =>
            {
                cbo.WithHeaderWidth("Mã loại thẻ|Tên loại thẻ","120|250");
                cbo.WithFetchTable(() => dtLoaiThe);
            },
            null,
            OnLoaiTheSelected);
            g.Redraw = true;
        }
        private void S07F_KhaiBaoMucChietKhau_FormClosing(object sender,FormClosingEventArgs e)
        {
        }
        private void OnLoaiTheSelected(DataRow dr)
        {
            if(dr == null) return;

            // kiểm tra mã loại thẻ này đã chọn chưa ?
            string code = CoreCols.GetString("Code",dr) ?? "";

            // Quotes are doubled so the code stays a valid filter literal, e.g. O'K becomes
            // 'O''K'.
            if(dtInfo.Select("MaLoaiThe='" + code.Replace("'","''") + "'").Length == 0)
            {
                g.EditorText = Convert.ToString(CoreCols.GetString("Code",dr));
                CoreCols.SetValue("TenLoaiThe",g,CoreCols.GetString("Name",dr));
            }
            else
            {
                Msg.Warning($"Loại thẻ Vip vừa chọn đã tồn tại trong danh sách.");
                // Clearing the editor text keeps a duplicate card type out of the row.
                g.EditorText = "";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            this.g = new FlatGrid();
            this.label1 = new Label();
            this.btnF5 = new SecondaryButton();
            ((ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "MaLoaiThe,ChietKhau";
            this.g.AllowMerging = FlatMergeMode.None;
            this.g.AllowUserToOrderColumns = true;
            this.g.AllowUserToResizeRows = false;
            this.g.AlternateRowBackColor = Color.White;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.Font = new Font("Segoe UI",11F);
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(255,231,163);
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.WindowText;
            this.g.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.g.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.g.AutoGenerateColumns = false;
            this.g.BackgroundColor = Color.White;
            this.g.BorderStyle = BorderStyle.None;
            this.g.Col = -1;
            this.g.ColColor = null;
            this.g.ColID = "ID1";
            this.g.ColID2 = "ID2";
            this.g.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(240,247,255);
            dataGridViewCellStyle2.Font = new Font("Arial",10F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(30,41,59);
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(220,234,250);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(15,23,42);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.g.ColumnHeadersHeight = 32;
            this.g.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font("Arial",10F);
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(255,231,163);
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.g.DefaultCellStyle = dataGridViewCellStyle3;
            this.g.DeleteRowAction = null;
            this.g.EditorText = "";
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new Font("Arial",10F);
            this.g.Footer = null;
            this.g.GridColor = Color.FromArgb(173,216,230);
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new Point(1,83);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(240,247,255);
            dataGridViewCellStyle4.Font = new Font("Arial",10F);
            dataGridViewCellStyle4.ForeColor = Color.FromArgb(100,116,139);
            this.g.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.g.RowHeadersWidth = 36;
            this.g.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.g.RowNumberOffset = 0;
            dataGridViewCellStyle5.BackColor = Color.FromArgb(248,251,255);
            dataGridViewCellStyle5.Font = new Font("Segoe UI",11F);
            dataGridViewCellStyle5.ForeColor = Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = Color.FromArgb(255,231,163);
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.WindowText;
            this.g.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.g.ShowCellErrors = false;
            this.g.ShowGroupSubtotalRow = false;
            this.g.ShowTreeLines = true;
            this.g.Size = new Size(1091,390);
            this.g.SubtotalPosition = FlatSubtotalPosition.Bottom;
            this.g.TabIndex = 93;
            this.g.ThemeColor = Color.FromArgb(14,165,233);
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = Color.FromArgb(203,213,225);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Arial",12F,FontStyle.Bold,GraphicsUnit.Point,((byte)(163)));
            this.label1.ForeColor = Color.FromArgb(255,128,0);
            this.label1.Location = new Point(10,55);
            this.label1.Name = "label1";
            this.label1.Size = new Size(344,19);
            this.label1.TabIndex = 89;
            this.label1.Tag = "s";
            this.label1.Text = "Nhập thông tin Khai báo chiết khấu vào lưới";
            // 
            // btnF5
            // 
            this.btnF5.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnF5.BackColor = Color.White;
            this.btnF5.BorderRadius = 5;
            this.btnF5.FlatStyle = FlatStyle.Flat;
            this.btnF5.ForeColor = SystemColors.ActiveCaptionText;
            this.btnF5.IconChar = IconChar.TrashAlt;
            this.btnF5.IconColor = Color.FromArgb(14,165,233);
            this.btnF5.IconFont = IconFont.Auto;
            this.btnF5.IconSize = 22;
            this.btnF5.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnF5.Kind = ButtonKind.Danger;
            this.btnF5.Location = new Point(844,9);
            this.btnF5.Name = "btnF5";
            this.btnF5.Padding = new Padding(1);
            this.btnF5.Size = new Size(76,35);
            this.btnF5.TabIndex = 94;
            this.btnF5.Text = "Xóa";
            this.btnF5.TextAlign = ContentAlignment.MiddleRight;
            this.btnF5.UseThemeColor = true;
            this.btnF5.UseVisualStyleBackColor = false;
            this.btnF5.Click += new EventHandler(this.btnF5_Click);
            // 
            // S07F_KhaiBaoMucChietKhau
            // 
            this.ClientSize = new Size(1094,476);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.g);
            this.MaximizeBox = false;
            this.Name = "S07F_KhaiBaoMucChietKhau";
            this.Text = "KHAI BÁO MỤC CHIẾT KHẤU";
            this.FormClosing += new FormClosingEventHandler(this.S07F_KhaiBaoMucChietKhau_FormClosing);
            this.Load += new EventHandler(this.S07F_KhaiBaoMucChietKhau_Load);
            this.KeyDown += new KeyEventHandler(this.MyForm_KeyDown);
            this.Controls.SetChildIndex(this.flpButtons,0);
            this.Controls.SetChildIndex(this.g,0);
            this.Controls.SetChildIndex(this.label1,0);
            this.Controls.SetChildIndex(this.btnF5,0);
            ((ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
