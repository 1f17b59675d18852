/*
 * Lets the user lock accounting months for a chosen year. The year's lock rows come from a stored
 * procedure and are shown in the grid, and every row of the lock table, ordered by year and month,
 * is kept in a second table. Clicking a KhoaSo cell cascades the change through both tables:
 * checking locks that month and all earlier ones, and unchecking unlocks that month and all later
 * ones. Saving writes both tables in one transaction, then calls a procedure with the locked month
 * picked by a scan of the grid.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace HeThong
{
    [MenuForm("lblS510_KhoaSo")]
    public class KhoaSoChungTu : SydaraForm
    {
        /// <summary>
        /// Holds the selected year's rows from S10S_KhoaSoChungTu and is bound as the grid's data
        /// source, so g_Click's cascade writes show in the grid.
        /// </summary>
        private DataTable dtInfo = new DataTable();
        /// <summary>
        /// Holds every lock-table row across all years, so a cascade can reach months outside the
        /// displayed year.
        /// </summary>
        private DataTable dtInfo2;
        /// <summary>
        /// Stays true until Load has finished, so setting the year during Load does not trigger a
        /// second reload.
        /// </summary>
        private bool isLoading = true;
        private bool KhoaSo = false;
        /// <summary>
        /// Shared by g_Click and btnF4_Click, and each method overwrites them before use.
        /// </summary>
        private int Nam = 0, Thang = 0;
        private DateTime DenNgay;
        private AdaGrid g;
        private NumericUpDown numNam;
        private Label Label1;
        private Label Label2;
        private System.ComponentModel.IContainer components;


        public KhoaSoChungTu()
        {
            InitializeComponent();

        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KhoaSoChungTu));
            this.g = new PrineVo.AdaGrid();
            this.numNam = new System.Windows.Forms.NumericUpDown();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNam)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = ((C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum)(3));
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = ((C1.Win.C1FlexGrid.DragModeEnum)(2));
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(13, 97);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)(10));
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = ((C1.Win.C1FlexGrid.FilterIconVisibility)(1));
            this.g.ShowSortPosition = ((C1.Win.C1FlexGrid.ShowSortPositionEnum)(2));
            this.g.Size = new System.Drawing.Size(847, 420);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 69;
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // numNam
            // 
            this.numNam.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numNam.Location = new System.Drawing.Point(68, 61);
            this.numNam.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.numNam.Maximum = new decimal(new int[] { 2100, 0, 0, 0 });
            this.numNam.Minimum = new decimal(new int[] { 2010, 0, 0, 0 });
            this.numNam.Name = "numNam";
            this.numNam.Size = new System.Drawing.Size(80, 28);
            this.numNam.TabIndex = 71;
            this.numNam.Value = new decimal(new int[] { 2010, 0, 0, 0 });
            this.numNam.ValueChanged += new System.EventHandler(this.numNam_ValueChanged);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label1.Location = new System.Drawing.Point(15, 64);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(50, 24);
            this.Label1.TabIndex = 72;
            this.Label1.Text = "Năm";
            // 
            // Label2
            // 
            this.Label2.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label2.Location = new System.Drawing.Point(163, 63);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(634, 19);
            this.Label2.TabIndex = 73;
            this.Label2.Text = "Lưu ý: Khóa sổ chứng từ tháng nào thì tất cả tháng trước đó đều bị khóa";
            // 
            // KhoaSoChungTu
            // 
            this.ClientSize = new System.Drawing.Size(866, 526);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.numNam);
            this.Controls.Add(this.g);
            this.MaximizeBox = false;
            this.Name = "KhoaSoChungTu";
            this.Text = "KHÓA SỔ CHỨNG TỪ";
            this.Load += new System.EventHandler(this.KhoaSoChungTu_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.numNam, 0);
            this.Controls.SetChildIndex(this.Label1, 0);
            this.Controls.SetChildIndex(this.Label2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNam)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Re-reads both tables on each call, which discards any unsaved edits; Redraw is off while
        /// the grid is rebound and formatted.
        /// </summary>
        private void LoadData()
        {
            using (DbExecutor cmd = new DbExecutor())
            {
                dtInfo = cmd.ExecProc_ReturnTable("S10S_KhoaSoChungTu", "@Nam", SqlDbType.Int, numNam.Value);
                dtInfo2 = cmd.ExecQuery_ReturnTable("Select * from S10T_KhoaSoCT order by Nam asc,Thang asc");
            }
            g.Redraw = false;
            g.DataSource = dtInfo;
            formatgrid();
            g.Redraw = true;
        }

        /// <summary>
        /// Leaves only the KhoaSo column editable, so year and month cannot be changed in the grid.
        /// </summary>
        private void formatgrid()
        {
            g.SetFormatGrid();
            g.Cols["Nam"].AllowEditing = false;
            g.Cols["Thang"].AllowEditing = false;
            g.Cols["KhoaSo"].AllowEditing = true;
            g.Cols["Nam"].Width = 100;
            g.Cols["Thang"].Width = 100;
        }

        private void KhoaSoChungTu_Load(object sender, EventArgs e)
        {
            // isLoading is still true here, so this assignment does not reload; the explicit
            // LoadData below loads once.
            numNam.Value = DateTime.Now.Year;
            LoadData();
            isLoading = false;
        }

        /// <summary>
        /// Reloads on a year change only after Load has finished.
        /// </summary>
        private void numNam_ValueChanged(object sender, EventArgs e)
        {
            if (isLoading)
                return;
            LoadData();
        }

        /// <summary>
        /// Writes the edited grid table and the other years' lock rows back in one transaction,
        /// then applies the latest locked month.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            // Starts from 0/0, and a checked row replaces the current pick only when both its
            // month and its year are greater. For example, with 2024/2 and 2024/3 checked and
            // scanned bottom-up, 2024/3 is taken, and 2024/2 is then rejected because 2 is not
            // greater than 3.
            Thang = 0;
            Nam = 0;
            for (int i = g.Rows.Count - 1; i >= 0; i--)
            {
                var row = g.Rows[i];
                if (row["KhoaSo"].ToBool(false))
                    if (row["Thang"].ToInt() > Thang && row["Nam"].ToInt() > Nam)
                    {
                        Thang = row["Thang"].ToInt();
                        Nam = row["Nam"].ToInt();
                        DenNgay = row["DenNgay"].ToDateTime();
                    }
            }
            using (DbExecutor cmd = new DbExecutor())
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    cmd.BeginTransaction();
                    cmd.UpdateTable("Select * from S10T_KhoaSoCT", g.Table);
                    // AcceptChanges resets these rows to Unchanged, so the second UpdateTable does
                    // not write the displayed year again after the grid table has already been
                    // written.
                    foreach (DataRow r in dtInfo2.Rows)
                        if (r.RowState == DataRowState.Modified && r.GetInt("Nam") == (int)numNam.Value)
                            r.AcceptChanges();
                    cmd.UpdateTable("Select * from S10T_KhoaSoCT", dtInfo2);
                    // Runs only when the scan picked a month, so a save with no checked rows
                    // writes the tables but does not call the procedure.
                    if (Thang > 0 & Nam > 0)
                    {
                        //Khoa So
                        cmd.ExecProc_NonQuery("S10S_CapNhatKhoaSoChungTu", "@Nam", SqlDbType.Int, Nam, "@DenNgay", SqlDbType.NVarChar, DenNgay.SqlValue(), "@Thang", SqlDbType.Int, Thang);
                    }
                    cmd.Commit();
                    Cursor = Cursors.Default;
                    Msg.SaveOk();
                }
                catch (Exception exx)
                {
                    Cursor = Cursors.Default;
                    // Undoes both table writes and the procedure call together.
                    cmd.Rollback();
                    Msg.Warning("Lỗi cập nhật khóa sổ chứng từ", exx);
                }
            }
        }

        /// <summary>
        /// Acts only on clicks in the KhoaSo column and uses the year, month and check value the
        /// grid holds for that row when Click fires. For example, checking 2024/5 sets every 2023
        /// row and 2024/1 through 5 to true, and unchecking it clears 2024/5 through 12 and every
        /// later year.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            string name = g.Cols[g.Col].Name;
            if (!"KhoaSo".Is(name))
                return;
            Nam = g.GetInt("Nam");
            Thang = g.GetInt("Thang");
            KhoaSo = g.GetBool("KhoaSo");
            if (KhoaSo)
            {
                foreach (DataRow thisRow in dtInfo.Rows)
                {
                    int thisNam = thisRow.GetInt("Nam");
                    int thisThang = thisRow.GetInt("Thang");
                    if ((thisNam < Nam) || (thisNam == Nam && thisThang <= Thang))
                        thisRow["KhoaSo"] = KhoaSo;
                }
            }
            else
            {
                foreach (DataRow thisRow in dtInfo.Rows)
                {
                    int thisNam = thisRow.GetInt("Nam");
                    int thisThang = thisRow.GetInt("Thang");
                    if ((thisNam > Nam) || (thisNam == Nam && thisThang >= Thang))
                        thisRow["Khoaso"] = KhoaSo;
                }
            }
            // Repeats the cascade on the all-years table, so the save's second write also carries
            // the change to years outside the grid.
            if (KhoaSo)
            {
                foreach (DataRow thisRow in dtInfo2.Rows)
                {
                    int thisNam = thisRow.GetInt("Nam");
                    int thisThang = thisRow.GetInt("Thang");
                    if ((thisNam < Nam) || (thisNam == Nam && thisThang <= Thang))
                        thisRow["KhoaSo"] = KhoaSo;
                }
            }
            else
            {
                foreach (DataRow thisRow in dtInfo2.Rows)
                {
                    int thisNam = thisRow.GetInt("Nam");
                    int thisThang = thisRow.GetInt("Thang");
                    if ((thisNam > Nam) || (thisNam == Nam && thisThang >= Thang))
                        thisRow["Khoaso"] = KhoaSo;
                }
            }
        }
    }
}
