/*
 * A WinForms edit form for one employee record, kept as a row of S00T_KhachHang that is always
 * saved with IsNV set to true. The constructor picks New or View mode from the code it is given
 * and hooks LoadInfo into Entity, which loads the row by strID1 into dtInfo. The mode hooks fill
 * defaults or reread LoaiKH from Entity.drInfo, then call SetDataControl to show the stored image.
 * Saving runs BeforeSave validation, then Save: it takes an auto ID if there is one, stamps the
 * type flags, writes dtInfo back and stores the final code in strID1.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MetroFramework.Forms;
using C1.Win.C1FlexGrid;
using MetroFramework;
using MetroFramework.Controls;
using System.ComponentModel;

using EvteRo;
using EvteRo.Lookup.Handlers;
using EvteRo.Properties;
namespace EvteRo.Pos_DanhMuc
{
	[MenuForm("lblS002_1NhanVien", "S00F_KhachHang")]
	public class S00F_NhanVien : SydaraFormEdit
	{
		// khai báo biến
		private int LoaiKH = 1;
	    
        
        #region controls
        private IContainer components;

		private MetroPanel pnLeft;
        private GroupBox groupLoaiDoiTuong;
        private Label lblCoSuDungtext;
        private Toggle chkSuDung;
		private PictureBox picImagePath;
		private DateEditor dtpNgayTao;
		private MetroTabControl TCMain;
		private AdaCheckBox chkIsNV;
		private SydaraNumber txtChiTieuDoanhSo;
		private System.Windows.Forms.Label label1;
		private MetroTabPage pageLogistics;
		private SydaraComboBox cboSoXe;
		private SydaraTextBox txtNguoiTao;
		private SydaraTextBox txtField4;
		private SydaraTextBox txtField3;
		private SydaraTextBox txtField2;
		private SydaraTextBox txtField1;
		private AdaCheckBox chkIsQLBanHang;
		private MetroTabPage pageInfo;
		private SydaraTextBox txtNoiCap;
		private DateEditor dtpNgayCap;
		private SydaraTextBox txtSoCMND;
		private SydaraComboBox cboMaBoPhan;
		private SydaraTextBox txtMoTa;
		private SydaraTextBox txtEmail;
		private SydaraTextBox txtDienThoai;
		private DateEditor dtpSinhNhat;
		private SydaraTextBox txtDiaChi;
		private SydaraTextBox txtTenKH_V;
		private SydaraTextBox txtMaKH;
		private AdaCheckBox chkIsNVBH;
		private SydaraComboBox cboNhomKH;
		private SydaraComboBox cboSalesSupervisorID;
		private AdaCheckBox chkIsTaiXe;
		#endregion control
		public S00F_NhanVien(): this("") { }
		/// <summary>
		/// An empty or null code opens the form in New mode. Any other code opens it in View mode
		/// for that record, and LoadInfo later queries by it through strID1.
		/// </summary>
		public S00F_NhanVien(string MaKH)
		{
			Entity.Counter = ModCounter.NhanVien;

			InitializeComponent();
			strID1 = MaKH;
            Mode = string.IsNullOrEmpty(MaKH) ? Status_Form.New : Status_Form.View;

			Entity.LoadInfoAction = () => 
			{
				LoadInfo();
			};
		}
		private void S00F_NhanVien_Load(object sender, EventArgs e)
		{
			TCMain.SelectedTab = pageInfo;
		}
		/// <summary>
		/// When validation returns any text, the user sees it and the save stops before the base
		/// BeforeSave runs.
		/// </summary>
		protected override Boolean BeforeSave()
		{
			var err = CheckDataBeforeSave();

			if (!string.IsNullOrEmpty(err))
			{
				Msg.Warning(err);
				return false;
			}

			return base.BeforeSave();
		}
		/// <summary>
		/// Asks for confirmation using the current code. Any exception from the delete is shown and
		/// leaves the form open.
		/// </summary>
		protected override void btnF5_Click(object sender, EventArgs e)
		{
			try
			{
				if (Msg.ConfirmDelete(txtMaKH.Text) != DialogResult.Yes) return;

				Delete();
				Msg.DeleteOk();
				this.Close();
			} catch (Exception ex) {
				Msg.DeleteError(ex);
			}
		}

		protected override void Setupform()
		{
			LookupNhanVien.ComboMaster_MaNV( cboSalesSupervisorID );
			cboNhomKH.aaInsertRowNull = true;
			cboNhomKH.LookupKey = typeof( LookupNhomKhachHang );
			cboMaBoPhan.LookupKey = typeof(LookupBoPhan);
			cboSoXe.LookupKey = typeof(LookupGridDauXe);
		}
		
		/// <summary>
		/// Entity.IsAutoID is true only when the counter returns a non-empty ID. Only in new mode
		/// with an auto ID is that ID copied into ID1, ID2 and the MaKH column; otherwise the typed
		/// code is kept.
		/// </summary>
		protected override Action<DbExecutor> FetchIdAction
		{
			get 
			{
				 return delegate (DbExecutor db)
				  {
				 	var id = Entity.Counter.GetAndIncreID2(db);
				 	Entity.IsAutoID = !string.IsNullOrEmpty(id);

				 	if (Entity.IsNewMode && Entity.IsAutoID)
				 	{
				 		if (Entity.IsAutoID)
				 		{
				 			Entity.ID1 = id;
				 			Entity.ID2 = id;
				 			Entity.drInfo["MaKH"] = id;
				 		}					
				 	}
				 }; 
			}
		}

		/// <summary>
		/// Exceptions while loading the image are swallowed, so the picture keeps whatever it
		/// showed before.
		/// </summary>
		protected void SetDataControl()
		{
			chkIsNV.Checked = true;
			try{
				// PictureBox
				var path = Fields.ToRowText(Entity.drInfo, "ImagePath", txtMaKH.Text);
				if(!string.IsNullOrEmpty(path))
				{
					var file = AttachmentFactory.BuildKhachHangImageFile( path );
					picImagePath.Image = FileSyncs.LoadImage(file, Resources.NoImages);
				}
			} catch {}
		}

		/// <summary>
		/// Ignores IsEnable. The picture is clickable exactly when btnF4 is enabled, and the
		/// creator fields are never editable.
		/// </summary>
		protected override void SetEnableControl(bool IsEnable)
		{
			picImagePath.Enabled = btnF4.Enabled;
			picImagePath.Cursor = picImagePath.Enabled ? Cursors.Hand : Cursors.No;

			txtNguoiTao.AllowEdit = false;
			dtpNgayTao.AllowEdit = false;

		}

		/// <summary>
		/// Collects every message, but focusedIndex records only the first failing field (1 for the
		/// code, 2 for the name). For example, if both code and name are empty, both messages are
		/// returned and focus goes to the code box. An empty result means the data passed.
		/// </summary>
		private string CheckDataBeforeSave()
		{
			var result = "";
			int focusedIndex = 0;

			if (txtMaKH.IsEmpty)
			{
				result = "Chưa nhập mã nhân viên" + ".\r\n";
				if (focusedIndex == 0) focusedIndex = 1;
			}

			string err = "";
			if (!txtMaKH.IsValidNhapMa(ref err))
			{
				result = result + "Mã nhân viên " + err + "\r\n";
				if (focusedIndex == 0) focusedIndex = 1;
			}

			if (txtTenKH_V.IsEmpty)
			{
				result += "Chưa nhập tên nhân viên" + ".\r\n";
				if (focusedIndex == 0) focusedIndex = 2;
			}
			switch (focusedIndex)
			{
				case 1: txtMaKH.Focus(); break;
				case 2: txtTenKH_V.Focus(); break;
			}

			return result;
		}

		/// <summary>
		/// The ID is fetched first so that, for a new auto-numbered record, the code box and MaKH
		/// column get it before dtInfo is written.
		/// </summary>
		protected override void Save(DbExecutor db)
		{
			FetchIdAction(db);
			
			LoaiKH = LoaiDoiTuong.ToNumber( true, false, false);
			Entity.drInfo["LoaiKH"] = LoaiKH;
			Entity.drInfo["IsNV"] = true;

			//luu thong tin 
			if (this.Mode == Status_Form.New && Entity.IsAutoID)
			{
				txtMaKH.Text = Entity.ID1;
				Entity.drInfo["MaKH"] = Entity.ID1;
			}
			db.UpdateTable("select * from S00T_KhachHang", dtInfo);

			// Keeps strID1 in step with the saved code, so a later LoadInfo reads this record.
			strID1 = txtMaKH.Text;
		}

		private void Delete()
		{
			DanhMucs.KhachHangDelete(txtMaKH.Text);
		}

		/// <summary>
		/// Defaults the in-use flag and all four role flags to true. Unlike EditMode, the creator
		/// is taken from CurrentUser.NguoiTao.
		/// </summary>
		protected override void NewMode()
		{
            CoreCols.SetValue( "SuDung", Entity.drInfo, true);
			SetDataControl();

			txtMaKH.AllowEdit = true;
			txtNguoiTao.Text = CurrentUser.NguoiTao;
			CoreCols.SetValue( "IsNV", Entity.drInfo, true );
			CoreCols.SetValue( "IsNVBH", Entity.drInfo, true );
			CoreCols.SetValue( "IsQLBanHang", Entity.drInfo, true );
			CoreCols.SetValue( "IsTaiXe", Entity.drInfo, true );
		}

		protected override void ReadOnlyMode()
		{
			LoaiKH = CoreCols.GetInt( "LoaiKH", Entity.drInfo, 0 );
			SetDataControl();

			txtMaKH.AllowEdit = false;

		}

		protected override void EditMode()
		{
			LoaiKH = CoreCols.GetInt( "LoaiKH", Entity.drInfo, 0 );
			SetDataControl();

			txtMaKH.AllowEdit = false;
			txtTenKH_V.Focus();

			if (string.IsNullOrEmpty(txtNguoiTao.Text))
			{
				txtNguoiTao.Text = CurrentUser.User;
			}
		}

		private void S00F_NhanVien_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			ReadOnlyMode();
		}
		/// <summary>
		/// Does nothing until a code exists, because the image file is saved against that code; Tag
		/// then records the code.
		/// </summary>
		private void picImagePath_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(txtMaKH.Text)) return;

			var dialog = new OpenFileDialog();
			dialog.Filter = "PNG *.png|*.png|JPG *.jpg|*.jpg|All files|*.*";
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				var file = dialog.FileName;
				var savePath = AttachmentFactory.SaveKhachHangImageFile(file, txtMaKH.Text);

				picImagePath.Image = FileSyncs.LoadImage(savePath);
				picImagePath.Tag = txtMaKH.Text;
			}
		}

		private void tabPhanTichBanHang_Click(object sender, EventArgs e)
		{

		}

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
			this.pnLeft = new MetroFramework.Controls.MetroPanel();
			this.txtNguoiTao = new PrineVo.SydaraTextBox();
			this.dtpNgayTao = new PrineVo.DateEditor();
			this.txtChiTieuDoanhSo = new PrineVo.SydaraNumber();
			this.groupLoaiDoiTuong = new System.Windows.Forms.GroupBox();
			this.chkIsQLBanHang = new PrineVo.AdaCheckBox();
			this.chkIsTaiXe = new PrineVo.AdaCheckBox();
			this.chkIsNVBH = new PrineVo.AdaCheckBox();
			this.chkIsNV = new PrineVo.AdaCheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblCoSuDungtext = new System.Windows.Forms.Label();
			this.chkSuDung = new MetroFramework.Controls.Toggle();
			this.picImagePath = new System.Windows.Forms.PictureBox();
			this.TCMain = new MetroFramework.Controls.MetroTabControl();
			this.pageInfo = new MetroFramework.Controls.MetroTabPage();
			this.cboSalesSupervisorID = new PrineVo.SydaraComboBox();
			this.txtNoiCap = new PrineVo.SydaraTextBox();
			this.dtpNgayCap = new PrineVo.DateEditor();
			this.txtSoCMND = new PrineVo.SydaraTextBox();
			this.cboMaBoPhan = new PrineVo.SydaraComboBox();
			this.txtMoTa = new PrineVo.SydaraTextBox();
			this.txtEmail = new PrineVo.SydaraTextBox();
			this.txtDienThoai = new PrineVo.SydaraTextBox();
			this.dtpSinhNhat = new PrineVo.DateEditor();
			this.txtDiaChi = new PrineVo.SydaraTextBox();
			this.txtTenKH_V = new PrineVo.SydaraTextBox();
			this.txtMaKH = new PrineVo.SydaraTextBox();
			this.pageLogistics = new MetroFramework.Controls.MetroTabPage();
			this.cboNhomKH = new PrineVo.SydaraComboBox();
			this.txtField4 = new PrineVo.SydaraTextBox();
			this.txtField3 = new PrineVo.SydaraTextBox();
			this.txtField2 = new PrineVo.SydaraTextBox();
			this.txtField1 = new PrineVo.SydaraTextBox();
			this.cboSoXe = new PrineVo.SydaraComboBox();
			this.pnLeft.SuspendLayout();
			this.groupLoaiDoiTuong.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picImagePath)).BeginInit();
			this.TCMain.SuspendLayout();
			this.pageInfo.SuspendLayout();
			this.pageLogistics.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnESC
			// 
			this.btnESC.Location = new System.Drawing.Point(927, 6);
			this.btnESC.Size = new System.Drawing.Size(41, 36);
			this.btnESC.Text = "";
			// 
			// btnF4
			// 
			this.btnF4.Location = new System.Drawing.Point(826, 6);
			this.btnF4.TabIndex = 17;
			// 
			// btnF5
			// 
			this.btnF5.Location = new System.Drawing.Point(725, 6);
			// 
			// btnF2
			// 
			this.btnF2.Location = new System.Drawing.Point(624, 6);
			// 
			// btnF3
			// 
			this.btnF3.Location = new System.Drawing.Point(512, 6);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(395, 6);
			this.btnRefresh.Size = new System.Drawing.Size(88, 36);
			// 
			// lblLineHeader
			// 
			this.lblLineHeader.Size = new System.Drawing.Size(979, 1);
			// 
			// pnLeft
			// 
			this.pnLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnLeft.Controls.Add(this.txtNguoiTao);
			this.pnLeft.Controls.Add(this.dtpNgayTao);
			this.pnLeft.Controls.Add(this.txtChiTieuDoanhSo);
			this.pnLeft.Controls.Add(this.groupLoaiDoiTuong);
			this.pnLeft.Controls.Add(this.label1);
			this.pnLeft.Controls.Add(this.lblCoSuDungtext);
			this.pnLeft.Controls.Add(this.chkSuDung);
			this.pnLeft.Controls.Add(this.picImagePath);
			this.pnLeft.HorizontalScrollbarBarColor = true;
			this.pnLeft.HorizontalScrollbarHighlightOnWheel = false;
			this.pnLeft.HorizontalScrollbarSize = 10;
			this.pnLeft.Location = new System.Drawing.Point(757, 50);
			this.pnLeft.Name = "pnLeft";
			this.pnLeft.Size = new System.Drawing.Size(219, 497);
			this.pnLeft.TabIndex = 18;
			this.pnLeft.VerticalScrollbarBarColor = true;
			this.pnLeft.VerticalScrollbarHighlightOnWheel = false;
			this.pnLeft.VerticalScrollbarSize = 10;
			// 
			// txtNguoiTao
			// 
			this.txtNguoiTao.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtNguoiTao.aaLabelWidth = 125;
			this.txtNguoiTao.aaMultiline = false;
			this.txtNguoiTao.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtNguoiTao.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.txtNguoiTao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtNguoiTao.BackColor = System.Drawing.Color.White;
			this.txtNguoiTao.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtNguoiTao.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtNguoiTao.Label = "Người tạo";
			this.txtNguoiTao.LabelHorizontal = true;
			this.txtNguoiTao.Location = new System.Drawing.Point(13, 335);
			this.txtNguoiTao.MaxLength = 0;
			this.txtNguoiTao.Name = "txtNguoiTao";
			this.txtNguoiTao.Size = new System.Drawing.Size(196, 50);
			this.txtNguoiTao.TabIndex = 203;
			// 
			// dtpNgayTao
			// 
			this.dtpNgayTao.aaLabelWidth = 0;
			this.dtpNgayTao.AllowEdit = false;
			this.dtpNgayTao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.dtpNgayTao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dtpNgayTao.BackColor = System.Drawing.Color.White;
			this.dtpNgayTao.Label = "Ngày tạo";
			this.dtpNgayTao.LabelHorizontal = true;
			this.dtpNgayTao.Location = new System.Drawing.Point(12, 383);
			this.dtpNgayTao.Name = "dtpNgayTao";
			this.dtpNgayTao.Size = new System.Drawing.Size(196, 47);
			this.dtpNgayTao.TabIndex = 23;
			this.dtpNgayTao.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			// 
			// txtChiTieuDoanhSo
			// 
			this.txtChiTieuDoanhSo.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtChiTieuDoanhSo.aaLabelWidth = 125;
			this.txtChiTieuDoanhSo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtChiTieuDoanhSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtChiTieuDoanhSo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtChiTieuDoanhSo.BackColor = System.Drawing.Color.White;
			this.txtChiTieuDoanhSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtChiTieuDoanhSo.Label = "Chỉ tiêu doanh số";
			this.txtChiTieuDoanhSo.LabelHorizontal = true;
			this.txtChiTieuDoanhSo.Location = new System.Drawing.Point(12, 439);
			this.txtChiTieuDoanhSo.Name = "txtChiTieuDoanhSo";
			this.txtChiTieuDoanhSo.Size = new System.Drawing.Size(196, 52);
			this.txtChiTieuDoanhSo.TabIndex = 15;
			// 
			// groupLoaiDoiTuong
			// 
			this.groupLoaiDoiTuong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupLoaiDoiTuong.BackColor = System.Drawing.Color.Transparent;
			this.groupLoaiDoiTuong.Controls.Add(this.chkIsQLBanHang);
			this.groupLoaiDoiTuong.Controls.Add(this.chkIsTaiXe);
			this.groupLoaiDoiTuong.Controls.Add(this.chkIsNVBH);
			this.groupLoaiDoiTuong.Controls.Add(this.chkIsNV);
			this.groupLoaiDoiTuong.Font = new System.Drawing.Font("Segoe UI", 10F);
			this.groupLoaiDoiTuong.Location = new System.Drawing.Point(10, 184);
			this.groupLoaiDoiTuong.Name = "groupLoaiDoiTuong";
			this.groupLoaiDoiTuong.Size = new System.Drawing.Size(198, 145);
			this.groupLoaiDoiTuong.TabIndex = 11;
			this.groupLoaiDoiTuong.TabStop = false;
			this.groupLoaiDoiTuong.Tag = "N";
			this.groupLoaiDoiTuong.Text = "Loại đối tượng";
			// 
			// chkIsQLBanHang
			// 
			this.chkIsQLBanHang.aaLabel = "Là quản lý bán hàng";
			this.chkIsQLBanHang.AutoSize = true;
			this.chkIsQLBanHang.BackColor = System.Drawing.Color.Transparent;
			this.chkIsQLBanHang.Checked = true;
			this.chkIsQLBanHang.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIsQLBanHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkIsQLBanHang.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.chkIsQLBanHang.Label = "Là quản lý bán hàng";
			this.chkIsQLBanHang.Location = new System.Drawing.Point(6, 113);
			this.chkIsQLBanHang.Margin = new System.Windows.Forms.Padding(4);
			this.chkIsQLBanHang.Name = "chkIsQLBanHang";
			this.chkIsQLBanHang.Size = new System.Drawing.Size(146, 20);
			this.chkIsQLBanHang.TabIndex = 14;
			this.chkIsQLBanHang.Tag = "";
			this.chkIsQLBanHang.Text = "Là quản lý bán hàng";
			this.chkIsQLBanHang.UseCustomBackColor = true;
			this.chkIsQLBanHang.UseCustomForeColor = true;
			this.chkIsQLBanHang.UseSelectable = true;
			this.chkIsQLBanHang.UseStyleColors = true;
			this.chkIsQLBanHang.UseVisualStyleBackColor = false;
			// 
			// chkIsTaiXe
			// 
			this.chkIsTaiXe.aaLabel = "Là tài xế";
			this.chkIsTaiXe.AutoSize = true;
			this.chkIsTaiXe.BackColor = System.Drawing.Color.Transparent;
			this.chkIsTaiXe.Checked = true;
			this.chkIsTaiXe.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIsTaiXe.Enabled = false;
			this.chkIsTaiXe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkIsTaiXe.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.chkIsTaiXe.Label = "Là tài xế";
			this.chkIsTaiXe.Location = new System.Drawing.Point(6, 25);
			this.chkIsTaiXe.Margin = new System.Windows.Forms.Padding(4);
			this.chkIsTaiXe.Name = "chkIsTaiXe";
			this.chkIsTaiXe.Size = new System.Drawing.Size(75, 20);
			this.chkIsTaiXe.TabIndex = 14;
			this.chkIsTaiXe.Tag = "";
			this.chkIsTaiXe.Text = "Là tài xế";
			this.chkIsTaiXe.UseCustomBackColor = true;
			this.chkIsTaiXe.UseCustomForeColor = true;
			this.chkIsTaiXe.UseSelectable = true;
			this.chkIsTaiXe.UseStyleColors = true;
			this.chkIsTaiXe.UseVisualStyleBackColor = false;
			// 
			// chkIsNVBH
			// 
			this.chkIsNVBH.aaLabel = "Là nhân viên bán hàng";
			this.chkIsNVBH.AutoSize = true;
			this.chkIsNVBH.BackColor = System.Drawing.Color.Transparent;
			this.chkIsNVBH.Checked = true;
			this.chkIsNVBH.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIsNVBH.Enabled = false;
			this.chkIsNVBH.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkIsNVBH.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.chkIsNVBH.Label = "Là nhân viên bán hàng";
			this.chkIsNVBH.Location = new System.Drawing.Point(6, 56);
			this.chkIsNVBH.Margin = new System.Windows.Forms.Padding(4);
			this.chkIsNVBH.Name = "chkIsNVBH";
			this.chkIsNVBH.Size = new System.Drawing.Size(160, 20);
			this.chkIsNVBH.TabIndex = 14;
			this.chkIsNVBH.Tag = "";
			this.chkIsNVBH.Text = "Là nhân viên bán hàng";
			this.chkIsNVBH.UseCustomBackColor = true;
			this.chkIsNVBH.UseCustomForeColor = true;
			this.chkIsNVBH.UseSelectable = true;
			this.chkIsNVBH.UseStyleColors = true;
			this.chkIsNVBH.UseVisualStyleBackColor = false;
			// 
			// chkIsNV
			// 
			this.chkIsNV.aaLabel = "Nhân viên nội bộ";
			this.chkIsNV.AutoSize = true;
			this.chkIsNV.BackColor = System.Drawing.Color.Transparent;
			this.chkIsNV.Checked = true;
			this.chkIsNV.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIsNV.Enabled = false;
			this.chkIsNV.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkIsNV.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.chkIsNV.Label = "Nhân viên nội bộ";
			this.chkIsNV.Location = new System.Drawing.Point(7, 85);
			this.chkIsNV.Margin = new System.Windows.Forms.Padding(4);
			this.chkIsNV.Name = "chkIsNV";
			this.chkIsNV.Size = new System.Drawing.Size(126, 20);
			this.chkIsNV.TabIndex = 14;
			this.chkIsNV.Tag = "";
			this.chkIsNV.Text = "Nhân viên nội bộ";
			this.chkIsNV.UseCustomBackColor = true;
			this.chkIsNV.UseCustomForeColor = true;
			this.chkIsNV.UseSelectable = true;
			this.chkIsNV.UseStyleColors = true;
			this.chkIsNV.UseVisualStyleBackColor = false;
			this.chkIsNV.Visible = false;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.LightGray;
			this.label1.Dock = System.Windows.Forms.DockStyle.Left;
			this.label1.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Blue;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(2, 497);
			this.label1.TabIndex = 194;
			// 
			// lblCoSuDungtext
			// 
			this.lblCoSuDungtext.AutoSize = true;
			this.lblCoSuDungtext.BackColor = System.Drawing.Color.Transparent;
			this.lblCoSuDungtext.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCoSuDungtext.Location = new System.Drawing.Point(19, 148);
			this.lblCoSuDungtext.Name = "lblCoSuDungtext";
			this.lblCoSuDungtext.Size = new System.Drawing.Size(80, 19);
			this.lblCoSuDungtext.TabIndex = 194;
			this.lblCoSuDungtext.Text = "Có sử dụng";
			// 
			// chkSuDung
			// 
			this.chkSuDung.BackColor = System.Drawing.Color.Transparent;
			this.chkSuDung.Checked = true;
			this.chkSuDung.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSuDung.Cursor = System.Windows.Forms.Cursors.Hand;
			this.chkSuDung.Location = new System.Drawing.Point(125, 150);
			this.chkSuDung.Name = "chkSuDung";
			this.chkSuDung.Size = new System.Drawing.Size(40, 22);
			this.chkSuDung.TabIndex = 16;
			this.chkSuDung.UseVisualStyleBackColor = false;
			// 
			// picImagePath
			// 
			this.picImagePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.picImagePath.BackColor = System.Drawing.Color.White;
			this.picImagePath.Image = global::EvteRo.Properties.Resources.NoImages;
			this.picImagePath.Location = new System.Drawing.Point(7, 6);
            this.picImagePath.Name = "picImagePath";
            this.picImagePath.Size = new System.Drawing.Size(208, 129);
			this.picImagePath.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picImagePath.TabIndex = 190;
			this.picImagePath.TabStop = false;
			this.picImagePath.Tag = "ImagePath";
			this.picImagePath.Click += new System.EventHandler(this.picImagePath_Click);
			// 
			// TCMain
			// 
			this.TCMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.TCMain.Controls.Add(this.pageInfo);
			this.TCMain.Controls.Add(this.pageLogistics);
			this.TCMain.Location = new System.Drawing.Point(0, 50);
			this.TCMain.Name = "TCMain";
			this.TCMain.SelectedIndex = 0;
			this.TCMain.Size = new System.Drawing.Size(751, 497);
			this.TCMain.TabIndex = 19;
			this.TCMain.UseSelectable = true;
			// 
			// pageInfo
			// 
			this.pageInfo.Controls.Add(this.cboSalesSupervisorID);
			this.pageInfo.Controls.Add(this.txtNoiCap);
			this.pageInfo.Controls.Add(this.dtpNgayCap);
			this.pageInfo.Controls.Add(this.txtSoCMND);
			this.pageInfo.Controls.Add(this.cboMaBoPhan);
			this.pageInfo.Controls.Add(this.txtMoTa);
			this.pageInfo.Controls.Add(this.txtEmail);
			this.pageInfo.Controls.Add(this.txtDienThoai);
			this.pageInfo.Controls.Add(this.dtpSinhNhat);
			this.pageInfo.Controls.Add(this.txtDiaChi);
			this.pageInfo.Controls.Add(this.txtTenKH_V);
			this.pageInfo.Controls.Add(this.txtMaKH);
			this.pageInfo.HorizontalScrollbarBarColor = true;
			this.pageInfo.HorizontalScrollbarHighlightOnWheel = false;
			this.pageInfo.HorizontalScrollbarSize = 10;
			this.pageInfo.Location = new System.Drawing.Point(4, 38);
			this.pageInfo.Name = "pageInfo";
			this.pageInfo.Size = new System.Drawing.Size(743, 455);
			this.pageInfo.TabIndex = 0;
			this.pageInfo.Text = "Thông tin chung             ";
			this.pageInfo.VerticalScrollbarBarColor = true;
			this.pageInfo.VerticalScrollbarHighlightOnWheel = false;
			this.pageInfo.VerticalScrollbarSize = 10;
			// 
			// cboSalesSupervisorID
			// 
			this.cboSalesSupervisorID.aaCodeWidth = 130;
			this.cboSalesSupervisorID.aaLabel = "Giám sát bán hàng";
			this.cboSalesSupervisorID.aaLabelWidth = 125;
			this.cboSalesSupervisorID.AllowEdit = true;
			this.cboSalesSupervisorID.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboSalesSupervisorID.BackColor = System.Drawing.Color.Transparent;
			this.cboSalesSupervisorID.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboSalesSupervisorID.Label = "Giám sát bán hàng";
			this.cboSalesSupervisorID.LabelHorizontal = true;
			this.cboSalesSupervisorID.Location = new System.Drawing.Point(1, 166);
			this.cboSalesSupervisorID.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboSalesSupervisorID.Name = "cboSalesSupervisorID";
			this.cboSalesSupervisorID.Size = new System.Drawing.Size(324, 47);
			this.cboSalesSupervisorID.TabIndex = 206;
			// 
			// txtNoiCap
			// 
			this.txtNoiCap.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtNoiCap.aaLabelWidth = 125;
			this.txtNoiCap.aaMultiline = false;
			this.txtNoiCap.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtNoiCap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtNoiCap.BackColor = System.Drawing.Color.White;
			this.txtNoiCap.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtNoiCap.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtNoiCap.Label = "Nơi cấp";
			this.txtNoiCap.LabelHorizontal = true;
			this.txtNoiCap.Location = new System.Drawing.Point(0, 331);
			this.txtNoiCap.MaxLength = 0;
			this.txtNoiCap.Name = "txtNoiCap";
			this.txtNoiCap.Size = new System.Drawing.Size(727, 49);
			this.txtNoiCap.TabIndex = 205;
			// 
			// dtpNgayCap
			// 
			this.dtpNgayCap.aaLabelWidth = 0;
			this.dtpNgayCap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dtpNgayCap.BackColor = System.Drawing.Color.White;
			this.dtpNgayCap.Label = "Ngày cấp";
			this.dtpNgayCap.LabelHorizontal = true;
			this.dtpNgayCap.Location = new System.Drawing.Point(418, 218);
			this.dtpNgayCap.Name = "dtpNgayCap";
			this.dtpNgayCap.Size = new System.Drawing.Size(310, 46);
			this.dtpNgayCap.TabIndex = 204;
			this.dtpNgayCap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			// 
			// txtSoCMND
			// 
			this.txtSoCMND.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtSoCMND.aaLabelWidth = 125;
			this.txtSoCMND.aaMultiline = false;
			this.txtSoCMND.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtSoCMND.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtSoCMND.BackColor = System.Drawing.Color.White;
			this.txtSoCMND.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtSoCMND.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtSoCMND.Label = "Số CMND / CCCD";
			this.txtSoCMND.LabelHorizontal = true;
			this.txtSoCMND.Location = new System.Drawing.Point(0, 218);
			this.txtSoCMND.MaxLength = 0;
			this.txtSoCMND.Name = "txtSoCMND";
			this.txtSoCMND.Size = new System.Drawing.Size(327, 49);
			this.txtSoCMND.TabIndex = 202;
			// 
			// cboMaBoPhan
			// 
			this.cboMaBoPhan.aaCodeWidth = 100;
			this.cboMaBoPhan.aaLabel = "Bộ phận";
			this.cboMaBoPhan.aaLabelWidth = 125;
			this.cboMaBoPhan.AllowEdit = true;
			this.cboMaBoPhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboMaBoPhan.BackColor = System.Drawing.Color.Transparent;
			this.cboMaBoPhan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboMaBoPhan.Label = "Bộ phận";
			this.cboMaBoPhan.LabelHorizontal = true;
			this.cboMaBoPhan.Location = new System.Drawing.Point(419, 165);
			this.cboMaBoPhan.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboMaBoPhan.Name = "cboMaBoPhan";
			this.cboMaBoPhan.Size = new System.Drawing.Size(310, 48);
			this.cboMaBoPhan.TabIndex = 201;
			// 
			// txtMoTa
			// 
			this.txtMoTa.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtMoTa.aaMultiline = true;
			this.txtMoTa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtMoTa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtMoTa.BackColor = System.Drawing.Color.White;
			this.txtMoTa.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtMoTa.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMoTa.Label = "Mô tả";
			this.txtMoTa.LabelHorizontal = true;
			this.txtMoTa.Location = new System.Drawing.Point(3, 384);
			this.txtMoTa.MaxLength = 0;
			this.txtMoTa.Name = "txtMoTa";
			this.txtMoTa.Size = new System.Drawing.Size(729, 62);
			this.txtMoTa.TabIndex = 6;
			// 
			// txtEmail
			// 
			this.txtEmail.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtEmail.aaLabelWidth = 80;
			this.txtEmail.aaMultiline = false;
			this.txtEmail.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtEmail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtEmail.BackColor = System.Drawing.Color.White;
			this.txtEmail.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtEmail.Label = "Email";
			this.txtEmail.LabelHorizontal = true;
			this.txtEmail.Location = new System.Drawing.Point(419, 270);
			this.txtEmail.MaxLength = 0;
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(313, 50);
			this.txtEmail.TabIndex = 10;
			// 
			// txtDienThoai
			// 
			this.txtDienThoai.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtDienThoai.aaLabelWidth = 80;
			this.txtDienThoai.aaMultiline = false;
			this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtDienThoai.BackColor = System.Drawing.Color.White;
			this.txtDienThoai.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtDienThoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDienThoai.Label = "Điện thoại";
			this.txtDienThoai.LabelHorizontal = true;
			this.txtDienThoai.Location = new System.Drawing.Point(1, 270);
			this.txtDienThoai.MaxLength = 0;
			this.txtDienThoai.Name = "txtDienThoai";
			this.txtDienThoai.Size = new System.Drawing.Size(326, 49);
			this.txtDienThoai.TabIndex = 5;
			// 
			// dtpSinhNhat
			// 
			this.dtpSinhNhat.aaLabelWidth = 0;
			this.dtpSinhNhat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dtpSinhNhat.BackColor = System.Drawing.Color.White;
			this.dtpSinhNhat.Label = "Sinh nhật";
			this.dtpSinhNhat.LabelHorizontal = true;
			this.dtpSinhNhat.Location = new System.Drawing.Point(419, 15);
			this.dtpSinhNhat.Name = "dtpSinhNhat";
			this.dtpSinhNhat.Size = new System.Drawing.Size(313, 46);
			this.dtpSinhNhat.TabIndex = 7;
			this.dtpSinhNhat.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			// 
			// txtDiaChi
			// 
			this.txtDiaChi.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtDiaChi.aaLabelWidth = 125;
			this.txtDiaChi.aaMultiline = false;
			this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtDiaChi.BackColor = System.Drawing.Color.White;
			this.txtDiaChi.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDiaChi.Label = "Địa chỉ:";
			this.txtDiaChi.LabelHorizontal = true;
			this.txtDiaChi.Location = new System.Drawing.Point(0, 114);
			this.txtDiaChi.MaxLength = 0;
			this.txtDiaChi.Name = "txtDiaChi";
			this.txtDiaChi.Size = new System.Drawing.Size(732, 50);
			this.txtDiaChi.TabIndex = 2;
			// 
			// txtTenKH_V
			// 
			this.txtTenKH_V.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtTenKH_V.aaLabelWidth = 125;
			this.txtTenKH_V.aaMultiline = false;
			this.txtTenKH_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtTenKH_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTenKH_V.BackColor = System.Drawing.Color.White;
			this.txtTenKH_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtTenKH_V.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTenKH_V.Label = "Tên nhân viên:";
			this.txtTenKH_V.LabelHorizontal = true;
			this.txtTenKH_V.Location = new System.Drawing.Point(0, 63);
			this.txtTenKH_V.MaxLength = 0;
			this.txtTenKH_V.Name = "txtTenKH_V";
			this.txtTenKH_V.Size = new System.Drawing.Size(732, 50);
			this.txtTenKH_V.TabIndex = 1;
			// 
			// txtMaKH
			// 
			this.txtMaKH.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtMaKH.aaLabelWidth = 125;
			this.txtMaKH.aaMultiline = false;
			this.txtMaKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtMaKH.BackColor = System.Drawing.Color.White;
			this.txtMaKH.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtMaKH.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMaKH.Label = "Mã nhân viên:";
			this.txtMaKH.LabelHorizontal = true;
			this.txtMaKH.Location = new System.Drawing.Point(0, 13);
			this.txtMaKH.MaxLength = 0;
			this.txtMaKH.Name = "txtMaKH";
			this.txtMaKH.Size = new System.Drawing.Size(326, 50);
			this.txtMaKH.TabIndex = 0;
			// 
			// pageLogistics
			// 
			this.pageLogistics.Controls.Add(this.cboNhomKH);
			this.pageLogistics.Controls.Add(this.txtField4);
			this.pageLogistics.Controls.Add(this.txtField3);
			this.pageLogistics.Controls.Add(this.txtField2);
			this.pageLogistics.Controls.Add(this.txtField1);
			this.pageLogistics.Controls.Add(this.cboSoXe);
			this.pageLogistics.HorizontalScrollbarBarColor = true;
			this.pageLogistics.HorizontalScrollbarHighlightOnWheel = false;
			this.pageLogistics.HorizontalScrollbarSize = 10;
			this.pageLogistics.Location = new System.Drawing.Point(4, 38);
			this.pageLogistics.Name = "pageLogistics";
			this.pageLogistics.Size = new System.Drawing.Size(743, 455);
			this.pageLogistics.TabIndex = 3;
			this.pageLogistics.Text = "TT Bổ sung";
			this.pageLogistics.VerticalScrollbarBarColor = true;
			this.pageLogistics.VerticalScrollbarHighlightOnWheel = false;
			this.pageLogistics.VerticalScrollbarSize = 10;
			// 
			// cboNhomKH
			// 
			this.cboNhomKH.aaCodeWidth = 130;
			this.cboNhomKH.aaLabel = "Nhóm nhân viên";
			this.cboNhomKH.aaLabelWidth = 125;
			this.cboNhomKH.AllowEdit = true;
			this.cboNhomKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboNhomKH.BackColor = System.Drawing.Color.Transparent;
			this.cboNhomKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboNhomKH.Label = "Nhóm nhân viên";
			this.cboNhomKH.LabelHorizontal = true;
			this.cboNhomKH.Location = new System.Drawing.Point(2, 218);
			this.cboNhomKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboNhomKH.Name = "cboNhomKH";
			this.cboNhomKH.Size = new System.Drawing.Size(326, 47);
			this.cboNhomKH.TabIndex = 208;
			// 
			// txtField4
			// 
			this.txtField4.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtField4.aaLabelWidth = 503;
			this.txtField4.aaMultiline = false;
			this.txtField4.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtField4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtField4.BackColor = System.Drawing.Color.White;
			this.txtField4.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtField4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtField4.Label = "Thông tin bổ sung 3";
			this.txtField4.LabelHorizontal = true;
			this.txtField4.Location = new System.Drawing.Point(2, 160);
			this.txtField4.MaxLength = 0;
			this.txtField4.Name = "txtField4";
			this.txtField4.Size = new System.Drawing.Size(728, 50);
			this.txtField4.TabIndex = 204;
			// 
			// txtField3
			// 
			this.txtField3.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtField3.aaLabelWidth = 125;
			this.txtField3.aaMultiline = false;
			this.txtField3.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtField3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtField3.BackColor = System.Drawing.Color.White;
			this.txtField3.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtField3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtField3.Label = "Thông tin bổ sung 2";
			this.txtField3.LabelHorizontal = true;
			this.txtField3.Location = new System.Drawing.Point(2, 110);
			this.txtField3.MaxLength = 0;
			this.txtField3.Name = "txtField3";
			this.txtField3.Size = new System.Drawing.Size(728, 50);
			this.txtField3.TabIndex = 205;
			// 
			// txtField2
			// 
			this.txtField2.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtField2.aaLabelWidth = 125;
			this.txtField2.aaMultiline = false;
			this.txtField2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtField2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtField2.BackColor = System.Drawing.Color.White;
			this.txtField2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtField2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtField2.Label = "Thông tin bổ sung 1";
			this.txtField2.LabelHorizontal = true;
			this.txtField2.Location = new System.Drawing.Point(2, 60);
			this.txtField2.MaxLength = 0;
			this.txtField2.Name = "txtField2";
			this.txtField2.Size = new System.Drawing.Size(728, 50);
			this.txtField2.TabIndex = 206;
			// 
			// txtField1
			// 
			this.txtField1.aaForeColor = System.Drawing.SystemColors.WindowText;
			this.txtField1.aaLabelWidth = 125;
			this.txtField1.aaMultiline = false;
			this.txtField1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtField1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtField1.BackColor = System.Drawing.Color.White;
			this.txtField1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtField1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtField1.Label = "Người liên hệ";
			this.txtField1.LabelHorizontal = true;
			this.txtField1.Location = new System.Drawing.Point(2, 10);
			this.txtField1.MaxLength = 0;
			this.txtField1.Name = "txtField1";
			this.txtField1.Size = new System.Drawing.Size(728, 50);
			this.txtField1.TabIndex = 207;
			// 
			// cboSoXe
			// 
			this.cboSoXe.aaCodeWidth = 130;
			this.cboSoXe.aaLabel = "Biển số xe thường lái";
			this.cboSoXe.aaLabelWidth = 125;
			this.cboSoXe.AllowEdit = true;
			this.cboSoXe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cboSoXe.BackColor = System.Drawing.Color.Transparent;
			this.cboSoXe.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.cboSoXe.Label = "Biển số xe thường lái";
			this.cboSoXe.LabelHorizontal = true;
			this.cboSoXe.Location = new System.Drawing.Point(388, 218);
			this.cboSoXe.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
			this.cboSoXe.Name = "cboSoXe";
			this.cboSoXe.Size = new System.Drawing.Size(342, 47);
			this.cboSoXe.TabIndex = 199;
			// 
			// S00F_NhanVien
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(976, 547);
			this.Controls.Add(this.TCMain);
			this.Controls.Add(this.pnLeft);
			this.Name = "S00F_NhanVien";
			this.Text = "Nhân viên";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S00F_NhanVien_FormClosing);
			this.Load += new System.EventHandler(this.S00F_NhanVien_Load);
			this.Controls.SetChildIndex(this.pnLeft, 0);
			this.Controls.SetChildIndex(this.TCMain, 0);
			this.Controls.SetChildIndex(this.btnF4, 0);
			this.Controls.SetChildIndex(this.btnESC, 0);
			this.Controls.SetChildIndex(this.btnF3, 0);
			this.Controls.SetChildIndex(this.btnF2, 0);
			this.Controls.SetChildIndex(this.btnF5, 0);
			this.Controls.SetChildIndex(this.btnRefresh, 0);
			this.Controls.SetChildIndex(this.lblLineHeader, 0);
			this.pnLeft.ResumeLayout(false);
			this.pnLeft.PerformLayout();
			this.groupLoaiDoiTuong.ResumeLayout(false);
			this.groupLoaiDoiTuong.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picImagePath)).EndInit();
			this.TCMain.ResumeLayout(false);
			this.pageInfo.ResumeLayout(false);
			this.pageLogistics.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Replaces dtInfo with the row whose MaKH equals strID1, passed as an NVarChar parameter.
		/// </summary>
		private void LoadInfo()
		{
			dtInfo = Db.QueryReturnTable("select * from dbo.S00T_KhachHang where MaKH=@MaKH", new object[] { "@MaKH", SqlDbType.NVarChar, strID1 });
		}
	}
}
