/*
 * Collects delegates for grid row reload and delete, close and action callbacks, and enums for
 * sort order, form status, price list kinds, partner kinds, combo frame style, locale and module
 * groups.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace PrineVo
{
    public delegate void ReloadRowEventHandler(DataRow row);

    public delegate void DeleteRowEvent(C1.Win.C1FlexGrid.Row row);

    [Serializable]
    public enum GridSortOrder
    {
        Asc = 0,
        Desc = 1
    };

    public delegate void AfterCloseEventHandler();

    public delegate string DoAction2();

    /// <summary>
    /// Has eight distinct values, 0 to 7, and every other name is an alias. Most aliases point to
    /// NewForm, UpdateForm or ReadOnlyForm; note that Normal equals NewForm, EditNew equals
    /// UpdateForm, Data equals ReadOnlyForm and ProcessingData equals LoadForm.
    /// </summary>
    public enum Status_Form
    {
        None = 0, NewForm = 1, LoadForm = 2, UpdateForm = 3, SaveForm = 4,
        ReadOnlyForm = 5, InputForm = 6, CopyForm = 7,
        // Other names the forms use for the same modes.
        Add = NewForm, New = NewForm, NewMode = NewForm, AddNew = NewForm, Insert = NewForm, FormAdd = NewForm,
        inNew = NewForm, eInsert = NewForm, THEM_MOI = NewForm, frmAdd = NewForm, NewObject = NewForm,
        NewEntry = NewForm, CreateNew = NewForm, AddNewMode = NewForm, ADD = NewForm, Normal = NewForm,
        Edit = UpdateForm, EditMode = UpdateForm, Update = UpdateForm, frmEdit = UpdateForm, FormEdit = UpdateForm,
        SUA = UpdateForm, Modify = UpdateForm, EditForm = UpdateForm, EditAgain = UpdateForm, EDIT = UpdateForm,
        EditNew = UpdateForm,
        View = ReadOnlyForm, ReadOnly = ReadOnlyForm, ReadOnlyMode = ReadOnlyForm, FormView = ReadOnlyForm,
        Browse = ReadOnlyForm, eReadOnly = ReadOnlyForm, ViewOnly = ReadOnlyForm, Review = ReadOnlyForm,
        OpenFromGrid = ReadOnlyForm, Data = ReadOnlyForm,
        Copy = CopyForm, Duplicate = CopyForm,
        ProcessingData = LoadForm
    }

    public delegate bool DoAction();

    public delegate void ReloadEventHandler(bool isDelete, bool isUpdate, string Code);

    public delegate void SelectedItemEventHandler(string ID1, string ID2);

    /// <summary>
    /// Distinct values are 0, 1, 2, 4, 5 and 6, and no member has 3. Aliases such as Ban, Black,
    /// White, B1 and Default equal BGSi, and DaiLy and Gray equal BGLe.
    /// </summary>
    public enum LoaiBangGia
    {
        BGSi = 0,
        BGLe = 1,
        BGMua = 2,
        BGVC = 4,
        // Other names the forms use for the same lists.
        Si = BGSi, BanSi = BGSi, GiaSi = BGSi, GiaBanSi = BGSi, BangGiaChuanSi = BGSi, BanBuon = BGSi,
        Ban = BGSi, Black = BGSi, White = BGSi, B1 = BGSi, Default = BGSi,
        Le = BGLe, BanLe = BGLe, DaiLy = BGLe, GiaLe = BGLe, GiaBanLe = BGLe, Gray = BGLe,
        Mua = BGMua, GiaMua = BGMua, MuaHang = BGMua, BangGiaMua = BGMua, NhapHang = BGMua, Nhap = BGMua,
        HangNhap = BGMua, GiaNhap = BGMua, Th_MuaHang = BGMua,
        BGVc = BGVC, VanChuyen = BGVC, BangGiaVanChuyen = BGVC,
        /// <summary>Base list, not edited through F3/F5.</summary>
        BangGiaGoc = 5,
        /// <summary>List type whose stored default list always opens.</summary>
        Mac = 6,
    }
    /// <summary>
    /// NhanVien 1, NhaCungCap 2 and KhachHang 4 are separate bits, and All is 7, their bitwise OR,
    /// so All &amp; KhachHang equals KhachHang. The type has no [Flags] attribute, so ToString on a
    /// combination such as 3 prints the number.
    /// </summary>
    public enum DoiTuong
    {
        All = 7,
        NhanVien = 1,
        NhaCungCap = 2,
        KhachHang = 4,
        DOITUONG = All, KHACHHANG = KhachHang, NHACUNGCAP = NhaCungCap, NHANVIEN = NhanVien,
        KH = KhachHang, NCC = NhaCungCap
    }

    public enum ComboFrameStyle
    {
        Default = 0,
        Classic = 1,
        Modern = 2,
    }

    public enum I18nLocale
    {
        vi = 0,
        en = 1,
    }

    /// <summary>
    /// Values are explicit and do not follow the label digits: None is -1, the groups run 1 to 14
    /// (lblCN5BanHang is 3), and lblCNCustom is 100.
    /// </summary>
    public enum ModuleType
    {
        None = -1,
        lblCNCustom = 100,
        lblCN1HeThong = 1,
        lblCN2DanhMuc = 2,
        lblCN5BanHang = 3,
        lblCN6MuaHang = 4,
        lblCN9CongNo = 5,
        lblCN7Kho = 6,
        lblCN4ThuChiTien = 7,
        lblCN3KhuyenMai = 8,
        lblCN8QuanTri = 9,
        lblCN10GiaCong = 10,
        lblCN13TaiChinh = 11,
        lblCN14SanXuat = 12,
        lblCN12CamDo = 13,
        lblCN11VanTai = 14,
    }

    public delegate void FlatDeleteRowEventHandler(FlatGrid sender, System.Windows.Forms.DataGridViewRow row);
}
