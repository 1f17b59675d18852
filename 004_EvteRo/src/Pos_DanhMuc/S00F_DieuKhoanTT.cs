/*
 * Edits the payment-term catalogue, which is the rows of S00T_KeHoacTT whose LoaiKHTT is 'DM',
 * through grid g bound directly to dtInfo. LoadData fetches and binds the rows. The save handler
 * checks each MaKHTT, stamps the rows and writes dtInfo back inside one transaction. DotTT is
 * filled in automatically for new rows, and negative values are rejected.
 */
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
	[MenuForm("lblS012_DieuKhoanTT")]
	public partial class S00F_DieuKhoanTT : SydaraForm, IFormAddTap
	{
		/// <summary>
		/// Grid edits land in this table, so IsHasChange and SaveData read them from here.
		/// </summary>
		private DataTable dtInfo;

		public S00F_DieuKhoanTT()
		{
			InitializeComponent();
			g.AfterEdit += g_AfterEdit;
			g.ValidateEdit += g_ValidateEdit;
			g.AfterAddRow += g_AfterAddRow;
			txtTImKiem.FlatGrid = g;
        }

		private void S00F_DieuKhoanTT_Load(object sender, EventArgs e)
		{
			LoadData();
		}

		protected override void btnF4_Click(object sender, EventArgs e)
		{
			try
			{
				g.aaDeleteRowNull();
				string id = "";
				foreach (DataRow row in dtInfo.Rows)
				{
					// Only rows DataUtil.CanAccess accepts are checked. The first bad MaKHTT stops
					// the save before anything is written, and the warning shows the id that
					// ValidateID returned.
					if (DataUtil.CanAccess(row) && !DataUtil.ValidateID(row["MaKHTT"].ToString(), ref id))
					{
						Msg.Warning("Mã kế hoạch thanh toán " + id, null);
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

		private void S00F_DieuKhoanTT_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5 && btnF5.Enabled && btnF5.Visible)
			{
				btnF5_Click(null, null);
			}
		}

		private void GetData()
		{
			// Rows with a blank key are deleted in the database before the load, so they never
			// reach the grid.
			Db.ExecNonQuery("delete from dbo.S00T_KeHoacTT where MaKHTT is null or MaKHTT = ''");
			dtInfo = Db.QueryReturnTable("select * from dbo.S00T_KeHoacTT where LoaiKHTT = 'DM' order by MaKHTT");
		}

		private void GetDataForSave()
		{
			foreach (DataRow row in dtInfo.Rows)
			{
				if (DataUtil.CanAccess(row))
				{
					// Every row that passes CanAccess is marked as a catalogue entry and not
					// cancelled, and its ID copies MaKHTT.
					row["LoaiKHTT"] = "DM";
					row["Huy"] = 0;
					row["ID"] = row["MaKHTT"];
				}
			}
		}

		private void SaveData()
		{
			GetDataForSave();
			Db.ExecTran(delegate (WelteRex.DbExecutor db)
			{
				db.UpdateTable("SELECT * FROM S00T_KeHoacTT", dtInfo);
			});
		}

		private void FormatGrid()
		{
			g.SetFormatGrid("S00F_DieuKhoanTT.g", 3);
		}

		private void LoadData()
		{
			GetData();
			// Drawing stays off while the grid is bound and formatted, then it repaints once.
			g.Redraw = false;
			g.DataSource = dtInfo;
			FormatGrid();
			g.Redraw = true;
		}

		private void btnF5_Click(object sender, EventArgs e)
		{
			// A negative Row means no row is selected, so there is nothing to delete.
			if (g.Row < 0)
			{
				return;
			}
			try
			{
				if (Msg.ConfirmDelete(CoreCols.GetString("MaKHTT", g)) == DialogResult.Yes)
				{
					g.RemoveItem(g.Row);
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
		}

		public override bool IsHasChange()
		{
			return dtInfo.GetChanges() != null;
		}

		private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            try
            {
                // A new row takes the previous row's DotTT plus one. If the row above holds 2, the
                // new row gets 3, and the first row gets 1.
                int dotTT = e.Row <= 0 ? 0 : Fields.ToInt(g[e.Row - 1, "DotTT"], 0);
                int nextDotTT = dotTT + 1;
                BindDotTT(nextDotTT);
            }
            catch
            {
            }
        }

		private void BindDotTT(int dotTT)
		{
			CoreCols.SetValue("DotTT", g, (object)dotTT);
		}

		private void g_AfterEdit(object sender, FlatEditEventArgs e)
		{
			string name = g.Cols[e.Col].Name;
			if (CoreCols.Is("DotTT", name))
			{
				int dotTT = CoreCols.GetInt("DotTT", g);
				BindDotTT(dotTT);
			}
		}

		private void g_ValidateEdit(object sender, FlatValidateEditEventArgs e)
		{
			string name = g.Cols[e.Col].Name;
			if (CoreCols.Is("DotTT", name))
			{
				int dotTT = Fields.ToInt(e.EditorText, 0);
				// Only negative numbers cancel the edit, so 0 and above are kept.
				if (dotTT < 0)
				{
					e.Cancel = true;
				}
			}
		}
    }
}
