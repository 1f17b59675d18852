/*
 * Shows one grid row per month for the year chosen in numNam, each with a KhoaSo lock flag, and
 * saves those flags. LoadData fills dtInfo from a stored procedure for that year and fills dtInfo2
 * with every row of S10T_KhoaSoCT. Clicking a KhoaSo cell spreads the new flag to earlier or later
 * months in both tables. F4 writes the grid table and the other years' rows back to S10T_KhoaSoCT
 * in one transaction, then passes the latest locked month of the shown year to a second procedure.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace HeThong
{
    [MenuForm("lblS510_KhoaSo")]
    public class KhoaSoChungTu : SydaraForm
    {
        /// <summary>
        /// Rows of the shown year, bound to the grid; every LoadData replaces them.
        /// </summary>
        DataTable dtInfo = new DataTable();
        /// <summary>
        /// Every stored lock row across all years, so a cascade from g_Click can reach months
        /// outside the shown year.
        /// </summary>
        DataTable dtInfo2;
        /// <summary>
        /// Stays true until the Load handler finishes, so setting numNam there does not start a
        /// second LoadData before the first.
        /// </summary>
        bool flagisLoad = true;
        bool KhoaSo = false;
        /// <summary>
        /// Year and month being handled: g_Click sets them from the clicked row, and btnF4_Click
        /// resets them and overwrites them with the latest locked month.
        /// </summary>
        int Nam = 0, Thang = 0;
        DateTime DenNgay;
        private FlatGrid g;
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
            this.g = new PrineVo.FlatGrid();
            this.numNam = new System.Windows.Forms.NumericUpDown();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numNam)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.ExtendLastCol = true;
            this.g.Location = new System.Drawing.Point(13, 97);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(847, 420);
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
            ((System.ComponentModel.ISupportInitialize)(this.numNam)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void LoadData()
        {
            using (var dba = new DbExecutor())
            {
                dtInfo = (dba.ExecProc_ReturnTable("S10S_KhoaSoChungTu", "@Nam", SqlDbType.Int, numNam.Value));
                dtInfo2 = (dba.ExecQuery_ReturnTable("Select * from S10T_KhoaSoCT order by Nam asc,Thang asc"));
            }
            // Redraw is off while rebinding and formatting, and the finally turns it back on even
            // if formatgrid throws.
            g.Redraw = false;
            try
            {
                g.DataSource = dtInfo;
                formatgrid();
            }
            finally
            {
                g.Redraw = true;
            }
        }
        private void formatgrid()
        {
            g.SetFormatGrid("");
            // Only the KhoaSo column can be edited; Nam and Thang identify the row.
            g.Cols["Nam"].AllowEditing = false;
            g.Cols["Thang"].AllowEditing = false;
            g.Cols["KhoaSo"].AllowEditing = true;

            g.Cols["Nam"].Width = 100;
            g.Cols["Thang"].Width = 100;
        }

        private void KhoaSoChungTu_Load(object sender, EventArgs e)
        {
            // NumericUpDown throws if the value lies outside its 2010–2100 range, so the current
            // year must fall inside it.
            numNam.Value = DateTime.Now.Year;
            LoadData();
            flagisLoad = false;
        }

        private void numNam_ValueChanged(object sender, EventArgs e)
        {
            if (flagisLoad) return;
            LoadData();
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            Thang = 0;
            Nam = 0;
           
            // Finds the latest locked month among the shown year's rows, comparing year first and
            // then month. For example, locked months 3 and 7 of 2024 leave Nam 2024, Thang 7 and
            // that row's DenNgay. Rows of other years in dtInfo2 are not scanned.
            foreach (DataRow dr in dtInfo.Rows)
            {
                if (dr["KhoaSo"].ToBool() == true)
                {
                    if (dr["Nam"].ToInt() > Nam || (dr["Nam"].ToInt() == Nam && dr["Thang"].ToInt() > Thang))
                    {
                        Thang = dr["Thang"].ToInt();
                        Nam = dr["Nam"].ToInt();
                        DenNgay = dr["DenNgay"].ToDateTime();
                    }
                }
            }

            using (var dba = new DbExecutor())
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // The two table writes and the procedure call commit together, and any
                    // exception rolls all of them back.
                    dba.BeginTransaction();
                    dba.UpdateTable("Select * from S10T_KhoaSoCT", g.Table);
                    // The other years' rows follow; the shown year's were written from the grid.
                    foreach (DataRow dr in dtInfo2.Rows)
                        if (dr.RowState == DataRowState.Modified && CoreCols.GetInt("Nam", dr, 0) == (int)numNam.Value)
                            dr.AcceptChanges();
                    // AcceptChanges above clears the Modified state, so this update skips the
                    // shown year's rows.
                    dba.UpdateTable("Select * from S10T_KhoaSoCT", dtInfo2);
                    // Runs only when at least one month of the shown year is locked; otherwise
                    // Thang and Nam stay 0.
                    if (Thang > 0 & Nam > 0)
                    {
                        dba.ExecProc_NonQuery("S10S_CapNhatKhoaSoChungTu"
                            , "@Nam", SqlDbType.Int, Nam
                            , "@DenNgay", SqlDbType.NVarChar, DenNgay.SqlValue()
                            , "@Thang", SqlDbType.Int, Thang
                        );
                    }
                    dba.Commit();
                    this.Cursor = Cursors.Default;
                    Msg.SaveOk();
                }
                catch (Exception exc)
                {
                    this.Cursor = Cursors.Default;
                    dba.Rollback();
                    Msg.Warning("Lỗi cập nhật khóa sổ chứng từ", exc);
                }
            }
        }



        private void g_Click(object sender, EventArgs e)
        {
            // Acts only on clicks in the KhoaSo column, and it reads the cell's current flag.
            var col = g.Cols[g.Col].Name;
            if (!CoreCols.Is("KhoaSo", col))
                return;

            Nam = CoreCols.GetInt("Nam", g);
            Thang = CoreCols.GetInt("Thang", g);
            KhoaSo = CoreCols.GetBool("KhoaSo", g);


            //xét khóa sổ
            if (KhoaSo)
            {
                // Locking a month also locks every earlier month: any row with a smaller year, or
                // with the same year and a month not above Thang. For example, locking 2024/5 sets
                // 2023/12 and 2024/1–5 and leaves 2024/6 alone.
                foreach (DataRow dr in dtInfo.Rows)
                {
                    var nam = CoreCols.GetInt("Nam", dr, 0);
                    var thang = CoreCols.GetInt("Thang", dr, 0);
                    if (nam <= Nam && !(nam == Nam && thang > Thang)
                        )
                    {
                        dr["KhoaSo"] = KhoaSo;
                    }
                }
            }
            else
            {
                // Unlocking a month also unlocks every later month; for example, unlocking 2024/5
                // clears 2024/5–12 and every 2025 row.
                foreach (DataRow dr in dtInfo.Rows)
                {
                    var nam = CoreCols.GetInt("Nam", dr, 0);
                    var thang = CoreCols.GetInt("Thang", dr, 0);
                    if (nam >= Nam && !(nam == Nam && thang < Thang)
                        )
                    {
                        dr["KhoaSo"] = KhoaSo;
                    }
                }
            }

            // The same cascade runs on dtInfo2, so btnF4_Click also saves the affected months of
            // other years.
            if (KhoaSo)
            {
                foreach (DataRow dr in dtInfo2.Rows)
                {
                    var nam = CoreCols.GetInt("Nam", dr, 0);
                    var thang = CoreCols.GetInt("Thang", dr, 0);
                    if (nam <= Nam && !(nam == Nam && thang > Thang)
                        )
                    {
                        dr["KhoaSo"] = KhoaSo;
                    }
                }
            }
            else
            {
                foreach (DataRow dr in dtInfo2.Rows)
                {
                    var nam = CoreCols.GetInt("Nam", dr, 0);
                    var thang = CoreCols.GetInt("Thang", dr, 0);
                    if (nam >= Nam && !(nam == Nam && thang < Thang)
                        )
                    {
                        dr["KhoaSo"] = KhoaSo;
                    }
                }
            }
        }
    }
}
