/*
 * Edits an invoice-based promotion, with a header (code, name, dates, creator) and a grid of
 * detail rows. The constructor picks New or Read mode from the ID it is given, and names the
 * stored procedures the base form uses to load the header and the items. On save, BeforeSave runs
 * CheckDataBeforeSave and cancels with a warning if any message comes back. Otherwise Save calls
 * GetDataForSave to stamp the rows, then writes the header table and the detail table. F5 does not
 * remove rows; it sets Huy = 1 on the detail and header rows for the current ID1 inside one
 * Db.ExecTranError call.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using FormExtensions = PrineVo.FormExtensions;

namespace EvteRo.Pos_KhuyenMai
{
	[MenuForm("lblS604_KMTheoHD")]
	public class S07F_KhuyenMaiHoaDon : SydaraFormChungTu
	{
		private IContainer components;
		private GroupBox grpLeft;
		private SydaraComboBox cboApDungKM;
		private SydaraTextBox txtGhiChu;
		private SydaraTextBox txtTenKM_V;
		private GroupBox grpRight;
		private DateEditor dtpNgayBatDau;
		private SydaraTextBox txtID2;
		private SydaraComboBox cboMaNVLap;
		private AdaCheckBox chkKetThuc;
		private DateEditor dtpNgayKetThuc;

		public S07F_KhuyenMaiHoaDon()
			: this("")
		{
		}

		public S07F_KhuyenMaiHoaDon(string ID1)
		{
			this.components = null;
			this.InitializeComponent();
			this.strID1 = ID1;
			// A null or empty ID opens a blank form in New mode; any other ID opens that record
			// read-only.
			base.Mode = (string.IsNullOrEmpty(ID1) ? Status_Form.New : Status_Form.Read);
			base.Counter = ModCounter.KMHoaDon;
			this.entity.HasLangParam = false;
			this.entity.SqlGetInfo = "S07S_GetDataInfo_KhuyenMai";
			this.entity.SqlGetItem = "S07S_GetDataItem_KhuyenMaiHoaDon";
		}

		private string CheckDataBeforeSave()
		{
			string text = "";
			// num records which box to focus: 1 for the code box, 2 for the name box. Only the
			// first problem found sets it, so if both code and name are wrong the code box gets
			// focus.
			int num = 0;
			if (txtID2.IsEmpty)
			{
				text += "Chưa nhập mã khuyến mãi.\r\n";
				if (num == 0)
				{
					num = 1;
				}
			}
			string nameLang = "";
			if (!txtID2.IsValidNhapMa(ref nameLang))
			{
				text = text + "Mã khuyến mãi " + nameLang + "\r\n";
				if (num == 0)
				{
					num = 1;
				}
			}
			if (txtTenKM_V.IsEmpty)
			{
				text += "Chưa nhập tên khuyến mãi.\r\n";
				if (num == 0)
				{
					num = 2;
				}
			}
			// An empty grid adds a message but sets no focus target.
			if (base.Entity.dtItem.Rows.Count == 0)
			{
				text += "Lưới dữ liệu không có chi tiết.\r\n";
			}
			switch (num)
			{
			case 1:
				txtID2.Focus();
				break;
			case 2:
				txtTenKM_V.Focus();
				break;
			}
			return text;
		}

		protected override bool BeforeSave()
		{
			string text = this.CheckDataBeforeSave();
			if (!string.IsNullOrEmpty(text))
			{
				Msg.Warning(text, (Exception)null);
				return false;
			}
			return base.BeforeSave();
		}

		protected override void btnF5_Click(object sender, EventArgs e)
		{
			try
			{
				if (Msg.ConfirmDelete(txtID2.Text) == DialogResult.No)
				{
					return;
				}
				// The ID comes from the loaded entity, not from the code text box. The detail rows
				// are updated before the header row.
				string id = ((FormExtensions.FormEntity)entity).ID1;
				Db.ExecTranError(delegate(DbExecutor db)
				{
					db.ExecNonQuery("Update S07T_KhuyenMai_HoaDon set Huy = 1 where ID1=@ID1", new object[]
					{
						"@ID1",
						SqlDbType.NVarChar,
						id
					});
					db.ExecNonQuery("Update S07T_KhuyenMai set Huy = 1 where ID1=@ID1", new object[]
					{
						"@ID1",
						SqlDbType.NVarChar,
						id
					});
				}, null);
				Msg.DeleteOk((string)null);
				base.Close();
			}
			catch (Exception ex)
			{
				Msg.DeleteError(ex);
			}
		}

		protected override void Setupform()
		{
			cboApDungKM.WithFetchTable(() => SysList.GetList_ApDungKM());
			cboApDungKM.aaInsertRowNull = true;
		}

		protected override void SetEnableControl(bool IsEnable)
		{
			g.AllowEditing = IsEnable;
			g.AllowDelete = IsEnable;
			g.AllowAddNew = IsEnable;
		}

		protected override void FormatGrid()
		{
			g.SetFormatGrid("S07F_KhuyenMaiHoaDon.g", 0);
		}

		private void g_AfterEdit(object sender, RowColEventArgs e)
		{
			string name = g.Cols[e.Col].Name;
			// Editing TienCK sets the row's STCK flag. It is false only when the value read as a
			// string equals "0"; any other string sets it true.
			if (CoreCols.Is("TienCK", name))
			{
				string @string = CoreCols.GetString("TienCK", g);
				if ("0".Equals(@string))
				{
					g[g.Row, "STCK"] = false;
				}
				else
				{
					g[g.Row, "STCK"] = true;
				}
				return;
			}
			double @double = CoreCols.GetDouble("TuGiaTri", g);
			double double2 = CoreCols.GetDouble("DenGiaTri", g);
			// When either bound is zero or negative, CK and TienCK are written back as their
			// GetDouble readings. When both bounds are positive, the row is left unchanged.
			if (@double <= 0.0 || double2 <= 0.0)
			{
				g[g.Row, "CK"] = CoreCols.GetDouble(Cols.CK, g);
				g[g.Row, "TienCK"] = CoreCols.GetDouble("TienCK", g);
			}
		}

		protected override void NewMode()
		{
			txtTenKM_V.Focus();
			cboMaNVLap.SelectedValue = CurrentUser.EmpID;
		}

		protected override void ReadOnlyMode()
		{
			txtID2.AllowEdit = false;
		}

		protected override void EditMode()
		{
			txtID2.AllowEdit = false;
			txtTenKM_V.Focus();
		}

		protected override void Save(DbExecutor db)
		{
			// Keys and flags must be stamped before the writes. The header table is written before
			// the detail table.
			GetDataForSave();
			db.UpdateTable("select * from S07T_KhuyenMai", base.dtInfo);
			db.UpdateTable("Select * from S07T_KhuyenMai_HoaDon", base.Entity.dtItem);
		}

		private void GetDataForSave()
		{
			// Rows[0] requires dtInfo to hold at least one header row.
			DataRow dataRow = base.dtInfo.Rows[0];
			dataRow["Huy"] = 0;
			dataRow["LoaiKMai"] = "KMHoaDon";
			// Each row passing DataUtil.CanAccess gets the header's ID1 and ID2 and Huy = 0, which
			// links the details to the header. Rows that fail the check are left as they are.
			foreach (DataRow dataRow2 in base.Entity.dtItem.Rows)
			{
				if (DataUtil.CanAccess(dataRow2))
				{
					dataRow2["ID1"] = base.Entity.ID1;
					dataRow2["ID2"] = base.Entity.ID2;
					dataRow2["Huy"] = 0;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.grpLeft = new GroupBox();
			this.cboApDungKM = new SydaraComboBox();
			this.txtGhiChu = new SydaraTextBox();
			this.txtTenKM_V = new SydaraTextBox();
			this.grpRight = new GroupBox();
			this.dtpNgayBatDau = new DateEditor();
			this.txtID2 = new SydaraTextBox();
			this.cboMaNVLap = new SydaraComboBox();
			this.chkKetThuc = new AdaCheckBox();
			this.dtpNgayKetThuc = new DateEditor();
			this.pnlBottom.SuspendLayout();
			this.tabFormInfo.SuspendLayout();
			this.tabPageInfo.SuspendLayout();
			this.tabPageMore.SuspendLayout();
			((ISupportInitialize)this.g).BeginInit();
			this.grpLeft.SuspendLayout();
			this.grpRight.SuspendLayout();
			base.SuspendLayout();
			this.pnlBottom.Location = new Point(10, 659);
			this.pnlBottom.Size = new Size(1640, 35);
			this.tabFormInfo.Size = new Size(1654, 702);
			this.tabPageInfo.Size = new Size(1646, 660);
			this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
			this.tabPageMore.Location = new Point(4, 38);
			this.tabPageMore.Size = new Size(1646, 660);
			this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
			this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
			this.lbllinebottom.Size = new Size(1636, 1);
			this.g.Rows.Count = 3;
			this.g.Rows.DefaultSize = 28;
			this.g.Size = new Size(1644, 628);
			this.g.AfterEdit += new RowColEventHandler(this.g_AfterEdit);
			this.pnTop.Location = new Point(180, 1);
			this.pnTop.Size = new Size(1469, 48);
			this.flpBottomLeft.Size = new Size(1253, 652);
			this.flpBottomRight.Location = new Point(1262, 5);
			this.flpBottomRight.Size = new Size(378, 650);
			this.lblLineHeader.Size = new Size(1760, 1);
			this.grpLeft.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.grpLeft.Controls.Add(this.cboApDungKM);
			this.grpLeft.Controls.Add(this.txtGhiChu);
			this.grpLeft.Controls.Add(this.txtTenKM_V);
			this.grpLeft.Location = new Point(5, 58);
			this.grpLeft.Name = "grpLeft";
			this.grpLeft.Size = new Size(776, 121);
			this.grpLeft.TabIndex = 1518;
			this.grpLeft.TabStop = false;
			this.cboApDungKM.aaCodeWidth = 50;
			this.cboApDungKM.aaLabel = "Áp dụng";
			this.cboApDungKM.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cboApDungKM.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.cboApDungKM.BackColor = Color.White;
			this.cboApDungKM.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cboApDungKM.Label = "Áp dụng";
			this.cboApDungKM.Location = new Point(8, 13);
			this.cboApDungKM.Margin = new Padding(5, 5, 7, 5);
			this.cboApDungKM.Name = "cboApDungKM";
			this.cboApDungKM.Size = new Size(762, 25);
			this.cboApDungKM.TabIndex = 168;
			this.cboApDungKM.Tag = "";
			this.txtGhiChu.aaForeColor = SystemColors.WindowText;
			this.txtGhiChu.aaMultiline = false;
			this.txtGhiChu.aaTextAlign = HorizontalAlignment.Left;
			this.txtGhiChu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtGhiChu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtGhiChu.BackColor = Color.White;
			this.txtGhiChu.CharacterCasing = CharacterCasing.Normal;
			this.txtGhiChu.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtGhiChu.Label = "Diễn giải";
			this.txtGhiChu.Location = new Point(9, 67);
			this.txtGhiChu.MaxLength = 0;
			this.txtGhiChu.Name = "txtGhiChu";
			this.txtGhiChu.PasswordChar = '\0';
			this.txtGhiChu.Size = new Size(761, 25);
			this.txtGhiChu.TabIndex = 1;
			this.txtTenKM_V.aaForeColor = SystemColors.WindowText;
			this.txtTenKM_V.aaMultiline = false;
			this.txtTenKM_V.aaTextAlign = HorizontalAlignment.Left;
			this.txtTenKM_V.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtTenKM_V.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtTenKM_V.BackColor = Color.White;
			this.txtTenKM_V.CharacterCasing = CharacterCasing.Normal;
			this.txtTenKM_V.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTenKM_V.Label = "Tên K.Mãi";
			this.txtTenKM_V.Location = new Point(9, 40);
			this.txtTenKM_V.MaxLength = 0;
			this.txtTenKM_V.Name = "txtTenKM_V";
			this.txtTenKM_V.PasswordChar = '\0';
			this.txtTenKM_V.Size = new Size(761, 25);
			this.txtTenKM_V.TabIndex = 1;
			this.grpRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.grpRight.Controls.Add(this.dtpNgayBatDau);
			this.grpRight.Controls.Add(this.txtID2);
			this.grpRight.Controls.Add(this.cboMaNVLap);
			this.grpRight.Controls.Add(this.chkKetThuc);
			this.grpRight.Controls.Add(this.dtpNgayKetThuc);
			this.grpRight.Location = new Point(1110, 58);
			this.grpRight.Name = "grpRight";
			this.grpRight.Size = new Size(542, 121);
			this.grpRight.TabIndex = 1519;
			this.grpRight.TabStop = false;
			this.dtpNgayBatDau.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.dtpNgayBatDau.BackColor = Color.White;
			this.dtpNgayBatDau.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.dtpNgayBatDau.Label = "Ngày BĐ";
			this.dtpNgayBatDau.Location = new Point(6, 38);
			this.dtpNgayBatDau.Margin = new Padding(4);
			this.dtpNgayBatDau.Name = "dtpNgayBatDau";
			this.dtpNgayBatDau.Size = new Size(243, 28);
			this.dtpNgayBatDau.SkipInitValue = false;
			this.dtpNgayBatDau.TabIndex = 2;
			this.dtpNgayBatDau.UseCustomBackColor = false;
			this.txtID2.aaForeColor = SystemColors.WindowText;
			this.txtID2.aaMultiline = false;
			this.txtID2.aaTextAlign = HorizontalAlignment.Left;
			this.txtID2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtID2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtID2.BackColor = Color.White;
			this.txtID2.CharacterCasing = CharacterCasing.Normal;
			this.txtID2.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtID2.Label = "Mã K.Mãi";
			this.txtID2.Location = new Point(6, 13);
			this.txtID2.MaxLength = 0;
			this.txtID2.Name = "txtID2";
			this.txtID2.PasswordChar = '\0';
			this.txtID2.Size = new Size(522, 25);
			this.txtID2.TabIndex = 0;
			this.cboMaNVLap.aaCodeWidth = 100;
			this.cboMaNVLap.aaLabel = "NV lập";
			this.cboMaNVLap.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cboMaNVLap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.cboMaNVLap.BackColor = Color.White;
			this.cboMaNVLap.Enabled = false;
			this.cboMaNVLap.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cboMaNVLap.Label = "NV lập";
			this.cboMaNVLap.Location = new Point(6, 65);
			this.cboMaNVLap.Margin = new Padding(5, 5, 7, 5);
			this.cboMaNVLap.Name = "cboMaNVLap";
			this.cboMaNVLap.Size = new Size(438, 23);
			this.cboMaNVLap.TabIndex = 0;
			this.chkKetThuc.aaLabel = "Kết thúc";
			this.chkKetThuc.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.chkKetThuc.AutoSize = true;
			this.chkKetThuc.BackColor = Color.White;
			this.chkKetThuc.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkKetThuc.Label = "Kết thúc";
			this.chkKetThuc.Location = new Point(476, 68);
			this.chkKetThuc.Margin = new Padding(4);
			this.chkKetThuc.Name = "chkKetThuc";
			this.chkKetThuc.Size = new Size(72, 20);
			this.chkKetThuc.TabIndex = 2;
			this.chkKetThuc.Text = "Kết thúc";
			this.chkKetThuc.UseCustomBackColor = false;
			this.chkKetThuc.UseCustomForeColor = false;
			this.chkKetThuc.UseSelectable = false;
			this.chkKetThuc.UseStyleColors = false;
			this.chkKetThuc.UseVisualStyleBackColor = false;
			this.dtpNgayKetThuc.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.dtpNgayKetThuc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.dtpNgayKetThuc.BackColor = Color.White;
			this.dtpNgayKetThuc.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.dtpNgayKetThuc.Label = "Hết ngày";
			this.dtpNgayKetThuc.Location = new Point(267, 38);
			this.dtpNgayKetThuc.Margin = new Padding(4);
			this.dtpNgayKetThuc.Name = "dtpNgayKetThuc";
			this.dtpNgayKetThuc.Size = new Size(261, 28);
			this.dtpNgayKetThuc.SkipInitValue = false;
			this.dtpNgayKetThuc.TabIndex = 3;
			this.dtpNgayKetThuc.UseCustomBackColor = false;
			base.AutoScaleDimensions = new SizeF(8f, 20f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(1660, 704);
			base.Controls.Add(this.grpRight);
			base.Controls.Add(this.grpLeft);
			base.Name = "S07F_KhuyenMaiHoaDon";
			this.Text = "KM theo hóa đơn";
			base.Controls.SetChildIndex(this.flpTopLeft, 0);
			base.Controls.SetChildIndex(this.flpTopRight, 0);
			base.Controls.SetChildIndex(this.pnTop, 0);
			base.Controls.SetChildIndex(this.pnMore, 0);
			base.Controls.SetChildIndex(this.lblLineHeader, 0);
			base.Controls.SetChildIndex(this.pnlBottom, 0);
			base.Controls.SetChildIndex(this.tabFormInfo, 0);
			base.Controls.SetChildIndex(this.grpLeft, 0);
			base.Controls.SetChildIndex(this.grpRight, 0);
			this.pnlBottom.ResumeLayout(false);
			this.tabFormInfo.ResumeLayout(false);
			this.tabPageInfo.ResumeLayout(false);
			this.tabPageMore.ResumeLayout(false);
			((ISupportInitialize)this.g).EndInit();
			this.grpLeft.ResumeLayout(false);
			this.grpRight.ResumeLayout(false);
			this.grpRight.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
