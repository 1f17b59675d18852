/*
 * Defines lookup handlers that each set up a SydaraComboBox through the ConfigureCombo delegate.
 * Each one picks columns, a stored procedure or SQL text, and its parameters. When the combo sits
 * in a grid (CurrentGrid not null), most of them also attach an OnSelectedItem callback that
 * writes the chosen row's Code into the grid editor and copies its Name into name columns.
 * Handlers that override VisibleAddNew, FormAddNew and MenuFormList also supply a form for adding
 * an entry and a menu label. HangHoaMuaLookup and HopDongLookup read parameter values from other
 * combos on the same form, so their result depends on which form holds the combo when the delegate
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Sydara.Lookup;
using PrineVo;
using PrineVo.Controls;
using TalriRo;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.Lookup.Handlers
{
	public class HangHoaMuaLookup : SydaraLookup
	{

		/// <summary>
		/// Runs once, before the type is first used, and registers four pipe-separated column names
		/// under the key HangHoaMuaLookup, with matching headers and widths. The same position in
		/// each string belongs together, so Code gets the header Mã hàng and the width 150, and
		/// GiaBanSi gets Giá and 80.
		/// </summary>
		static HangHoaMuaLookup()
		{
			ComboGridProvider.Names(comboKey: "HangHoaMuaLookup",
                colNames: "Code|Name|TenDVT|GiaBanSi",
           headers: "Mã hàng|Tên hàng|ĐVT|Giá",
           widths: "150|400|70|80");
		}

		public override bool VisibleAddNew
		{
			get { return true; }
		}

		protected override Form FormAddNew()
		{
				return new S00F_HangHoa();
		}
		protected override string MenuFormList
		{
			get { return "lblS009_DSHangHoa"; }
		}

		public override Action<SydaraComboBox> ConfigureCombo
		{
			get
			{
				return cbo =>
				{
					// This key must stay equal to the one registered in the static constructor.
					cbo.WithComboKey("HangHoaMuaLookup");
                    cbo.AddStore("S00S_GetDataHangHoaGia");
                    // With a grid, the form holding the grid is searched for cboMaBG first, and
                    // the combo's own form is the fallback; without a grid, only the combo's own
                    // form is searched.
                    var cboMaBG = cbo.CurrentGrid != null ? FindCombo(cbo.CurrentGrid.FindForm(), "cboMaBG") ?? FindCombo(cbo.FindForm(), "cboMaBG") : FindCombo(cbo.FindForm(), "cboMaBG");
                    // When no cboMaBG combo is found, @MaBG takes the value from
                    // PosLookup.GetBangGiaMacDinh for LoaiBangGia.Mua instead of the combo.
                    if (cboMaBG == null)
                    {
                        cbo.AddParams("@MaBG", SqlDbType.NVarChar, PosLookup.GetBangGiaMacDinh(LoaiBangGia.Mua));
                    }
                    else
                    {
                        cbo.AddParams("@MaBG", SqlDbType.NVarChar, cboMaBG);
                    }
                    
                    // @LoaiBG gets the integer value of LoaiBangGia.Mua, @lang gets the current
                    // user's language, and @strFilter starts out empty.
                    cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.Mua)
                    .AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language)
                    .AddParams("@strFilter", SqlDbType.NVarChar, "");

                    cbo.OnAddNewField = Cols.MaHang;
				};
			}
		}
	}

	/// <summary>
	/// Lists active S00T_KhachHang rows (SuDung=1) with code, name, address and phone, and creates
	/// new entries through S00F_KhachHang.NewKhachHang.
	/// </summary>
	public class DoiTuongLookup : SydaraLookup
	{
		public override bool VisibleAddNew
		{
			get { return true; }
		}

        public bool aaInsertRowNull { get; set; }
		protected override Form FormAddNew()
		{
			return EvteRo.Pos_DanhMuc.S00F_KhachHang.NewKhachHang();
		}
		protected override string MenuFormList
		{
			get { return "lblS010_DSDoiTac"; }
		}

		public override Action<SydaraComboBox> ConfigureCombo
		{
			get
			{
				return cbo =>
				{
					cbo.WithColumns(
						colNames: "Code|Name|DiaChi|DienThoai",
						colHeaders: "Mã|Tên|Địa chỉ|Điện thoại",
						colWidths: "200|500|500|200"
					);


					// The public aaInsertRowNull property is copied here first; inside a grid the
					// branch below overrides it with true.
					cbo.aaInsertRowNull = this.aaInsertRowNull;
					// When sync adapters are allowed, the combo is bound to SyncKhachHang.Self and
					// fetches with @IsKH, @IsNCC and @IsNV all false. The SQL below is still added
					// in both cases.
					if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
					{
						cbo.BindAdapter(EvteRo.DataSync.SyncKhachHang.Self);
						cbo.WithFetchTable(() =>
						{
							Dictionary<string, object> pars = new Dictionary<string, object>();
							pars["@IsKH"] = false;
							pars["@IsNCC"] = false;
							pars["@IsNV"] = false;
							return EvteRo.DataSync.SyncKhachHang.Self.LoadComboData("", pars);
						});
					}
                    var sql = @"
	select Code=MaKH,[Name]=TenKH_V,DiaChi,DienThoai
	from S00T_KhachHang
	where SuDung=1";

					cbo.AddSQL(sql);
					cbo.OnAddNewField = "MaKH";


                    if (cbo.CurrentGrid != null)
                    {
						cbo.aaInsertRowNull = true;
						// A null row leaves the grid unchanged; otherwise Code goes to the editor
						// and Name to both DienGiai and TenKH.
						cbo.OnSelectedItem = (dr) =>
                        {
							var grid = cbo.CurrentGrid;
                            if (dr == null)
                                return;

                            grid.EditorText = CoreCols.GetString("Code", dr);
                            CoreCols.SetValue("DienGiai", grid, CoreCols.GetString("Name", dr));

                            CoreCols.SetValue("TenKH", grid, CoreCols.GetString("Name", dr));
                       };
                    }
                    else
                    {
						         cbo.aaInsertRowNull = aaInsertRowNull;
					}
				};
			}
		}
	}

    /// <summary>
    /// Reconfigures visibility from PosThietLap.IsQLDuAn every time the delegate runs.
    /// </summary>
    class DuAnLookup : SydaraLookup
    {
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.AddStore("S00S_GetCodeName_CongTrinh");
                    cbo.Visible = PosThietLap.IsQLDuAn;
                };
            }
        }
    }
    class HopDongLookup : SydaraLookup
    {
        public bool aaInsertRowNull { get; set; }
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.AddStore("S00S_GetCodeName_HopDong");

                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, FindCombo(cbo.FindForm(), "cboMaKH"));
                    cbo.AddParams("@LoaiCT", SqlDbType.NVarChar, "PHD");

                    cbo.Visible = PosThietLap.QLHopDong;

                };
            }

        }


    } 

	public class KhachHangIsNganHangLookup : SydaraLookup
	{
		public override bool VisibleAddNew
		{
			get { return true; }
		}

		protected override Form FormAddNew()
		{
			return EvteRo.Pos_DanhMuc.S00F_KhachHang.NewKhachHang();
		}
		protected override string MenuFormList
		{
			get { return "lblS010_DSDoiTac"; }
		}

		public override Action<SydaraComboBox> ConfigureCombo
		{
			get
			{
				return cbo =>
				{
					cbo.WithHeaderWidth("Mã|Tên", "200|450");

					cbo.aaInsertRowNull = false;
					cbo.AddStore("S00S_GetCodeName_KHISNganHang");
					cbo.AddParams("@lang", SqlDbType.NVarChar, SydaraLookup.lg);
					if (cbo.CurrentGrid != null)
					{
						cbo.aaInsertRowNull = true;
						// Same copy as the other partner lookups: Code goes to the editor and Name
						// to DienGiai and TenKH, and a null row is ignored.
						cbo.OnSelectedItem = (dr) =>
						{
							var grid = cbo.CurrentGrid;
							if (dr == null)
								return;
							grid.EditorText = CoreCols.GetString("Code", dr);
							CoreCols.SetValue("DienGiai", grid, CoreCols.GetString("Name", dr));
							CoreCols.SetValue("TenKH", grid, CoreCols.GetString("Name", dr));
						};
					}
					else
					{
						cbo.aaInsertRowNull = false;
					}
					cbo.OnAddNewField = TalriRo.Cols.MaKH;

				};
			}
		}
	}
}
