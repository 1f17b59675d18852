using System;

namespace PrineVo
{
    /// <summary>
    /// SoLuong is 0, so an unset format reads as SoLuong.
    /// </summary>
    public enum AdaTxtFormat
    {
        SoLuong, Tien, Custom
    }
    /// <summary>
    /// AfterCloseEventHandler
    /// </summary>
    public delegate void AfterCloseEventHandler();
    /// <summary>
    /// loại quyền truy cập
    /// <para>All = 0, Task = 1, HangHoa = 2, ChungTu = 3</para>
    /// </summary>
    public enum AttachmentKind
    {
        /// <summary>
        /// All
        /// </summary>
        All = 0,
        /// <summary>
        /// Task
        /// </summary>
        Task = 1,
        /// <summary>
        /// HangHoa
        /// </summary>
        HangHoa = 2,
        /// <summary>
        /// ChungTu
        /// </summary>
        ChungTu = 3
    }
    /// <summary>
    /// New is 0 and the default; the other actions follow in declared order.
    /// </summary>
    public enum BKAction
    {
        New, Edit, EditSaved, Loaded, PendingReload
    }

    public delegate void DbConfigChangedEvent(string s);

    /// <summary>
    /// Xóa dòng
    /// </summary>
    /// <param name="row"></param>
    public delegate void DeleteRowEvent(C1.Win.C1FlexGrid.Row row);
    /// <summary>
	/// Delegate hanh động cho AttachtButton
	/// </summary>
	public delegate bool DoAction();
    /// <summary>
    /// DoAction2
    /// </summary>
    public delegate string DoAction2();

    /// <summary>
    /// đối tưọng
    /// <para>All = 7, NhaCungCap = 2, KhachHang = 4, NhanVien = 1</para>
    /// </summary>
    public enum DoiTuong
    {
        /// <summary>
        /// Values are bit flags: All 7 = NhanVien 1 | NhaCungCap 2 | KhachHang 4. Without [Flags],
        /// a combined value such as 3 formats as "3", not as member names.
        /// </summary>
        All = 7,
        NhanVien = 1,
        NhaCungCap = 2,
        KhachHang = 4,
    }

    /// <summary>
    /// Loại bảng dữ liệu
    /// </summary>
    public enum EntityTableType
    {
        /// <summary>
        /// Values are explicit and grouped by hundreds along the table prefix: system tables below
        /// 100, S00T master data 101 to 113, then 2xx, 3xx, 4xx, 501, 6xx detail tables and 9xx.
        /// Adding a member never shifts another. Member names equal the table names, so ToString()
        /// yields the table name.
        /// </summary>
        sys_Notify = 10,
        /// <summary>
        /// sys_User
        /// </summary>
        sys_User = 20,
        /// <summary>
        /// sys_GroupUser
        /// </summary>
        sys_GroupUser = 21,
        /// <summary>
        /// sys_List
        /// </summary>
        sys_List = 22,
        /// <summary>
        /// sys_ModuleMenu
        /// </summary>
        sys_ModuleMenu = 23,
        /// <summary>
        /// sys_Module
        /// </summary>
        sys_Module = 24,
        /// <summary>
        /// ModuleControl
        /// </summary>
        sys_ModuleControl = 25,
        /// <summary>
        /// S00T_HeThong
        /// </summary>
        S00T_HeThong = 26,

        /// <summary>
        /// S00T_DMCongTrinh
        /// </summary>
        S00T_DMCongTrinh = 101,
        /// <summary>
        /// S00T_DMGiaBan_Info
        /// </summary>
        S00T_DMGiaBan_Info = 102,
        /// <summary>
        /// S00T_DMGiaBan_Item
        /// </summary>
        S00T_DMGiaBan_Item = 103,
        /// <summary>
        /// S00T_DMKho
        /// </summary>
        S00T_DMKho = 104,
        /// <summary>
        /// S00T_DonViTinh
        /// </summary>
        S00T_DonViTinh = 105,
        /// <summary>
        /// S00T_DSDiaChi
        /// </summary>
        S00T_DSDiaChi = 106,
        /// <summary>
        /// S00T_HangHoa
        /// </summary>
        S00T_HangHoa = 107,
        /// <summary>
        /// S00T_KhachHang
        /// </summary>
        S00T_KhachHang = 108,
        /// <summary>
        /// NhomHang
        /// </summary>
        S00T_NhomHang = 109,
        /// <summary>
        /// S00T_NhomKH
        /// </summary>
        S00T_NhomKH = 110,
        /// <summary>
        /// S00T_HangHoa_MaBo
        /// </summary>
        S00T_HangHoa_MaBo = 111,

        /// <summary>
        /// S00T_LoaiGC
        /// </summary>
        S00T_LoaiGC = 112,
        /// <summary>
        /// sys_ApprovalPolicies
        /// </summary>
        sys_ApprovalPolicies = 113, 

        /// <summary>
        /// S01T_PhieuNXCKho_INFO
        /// </summary>
        S01T_PhieuNXCKho_INFO = 201,
        /// <summary>
        /// S02T_PhieuDongGoi
        /// </summary>
        S02T_PhieuDongGoi_INFO = 202,
        /// <summary>
        /// S03T_DonDatHangMua_INFO
        /// </summary>
        S03T_DonDatHangMua_INFO = 301,
        /// <summary>
        /// S03T_HoaDonMua_INFO
        /// </summary>
        S03T_HoaDonMua_INFO = 302,
        /// <summary>
        /// S03T_PhieuTraHangNCC_INFO
        /// </summary>
        S03T_PhieuTraHangNCC_INFO = 303,
        /// <summary>
        /// S04T_DonDatHangBan_Info
        /// </summary>
        S04T_DonDatHangBan_Info = 401,
        /// <summary>
        /// S04T_HOADONBAN_INFO
        /// </summary>
        S04T_HOADONBAN_INFO = 402,

        /// <summary>
        /// S04T_PhieuTraHangKH_INFO
        /// </summary>
        S04T_PhieuTraHangKH_INFO = 404,
        /// <summary>
        /// S05T_ThuChiTien
        /// </summary>
        S05T_ThuChiTien = 501,
        /// <summary>
        /// S04T_HOADONBAN_ITEM
        /// </summary>
        S04T_HOADONBAN_ITEM = 601,
        /// <summary>
        /// S04T_DonDatHangBan_ITEM
        /// </summary>
        S04T_DonDatHangBan_ITEM = 602,
        /// <summary>
        /// S10T_CongNoCT_PhaiThu
        /// </summary>
        S10T_CongNoCT_PhaiThu = 901,

        /// <summary>
        /// S04V_SL_DonHangBan
        /// </summary>
        S04V_SL_DonHangBan = 902,
    }

    /// <summary>
    /// Mode
    /// </summary>
    public enum FormEntityMode
    {
        /// <summary>
        /// new item
        /// </summary>
        NewItem,
        /// <summary>
        /// view readonly mode
        /// </summary>
        ViewItem,
        /// <summary>
        /// edit view
        /// </summary>
        EditItem,
        /// <summary>
        /// prepare save
        /// </summary>
        PrepareSave,
        /// <summary>
        /// after save
        /// </summary>
        AfterSave,
        /// <summary>
        /// set i18n resources
        /// </summary>
        SetI18n,
        /// <summary>
        /// set permission
        /// </summary>
        SetPermission,
    }
    /// <summary>
    /// Trạng thái
    /// </summary>
    public enum FormEntityState
    {
        /// <summary>
        /// no working state, show item
        /// </summary>
        NA,
        /// <summary>
        /// new item
        /// </summary>
        NewLoading,
        /// <summary>
        /// edit view
        /// </summary>
        EditLoading,
        /// <summary>
        /// readonly list item
        /// </summary>
        ReadOnlyLoading,
        /// <summary>
        /// new item
        /// </summary>
        NewLoaded,
        /// <summary>
        /// edit mode
        /// </summary>
        EditLoaded,
        /// <summary>
        /// readonly mode
        /// </summary>
        ReadOnlyLoaded,
        /// <summary>
        /// loading item
        /// </summary>
        ItemLoading,
        /// <summary>
        /// item loaded
        /// </summary>
        ItemLoaded,
        /// <summary>
        /// set title
        /// </summary>
        SetTitle,
        /// <summary>
        /// bind id
        /// </summary>
        BindID
    }

    /// <summary>
    /// Field accessors keyed by field name. FormGetParam returns object, so the caller casts the
    /// result.
    /// </summary>
    public delegate object FormGetParam(string field);
    public delegate void FormSetParam(string field, object value);

    /// <summary>
    /// GridSortOrder
    /// </summary>
    [Serializable]
    public enum GridSortOrder
    {
        /// <summary>
        /// Explicit values; Asc at 0 is the default order.
        /// </summary>
        Asc = 0,
        Desc = 1
    }

    /// <summary>
    /// Hệ thống ngôn ngữ
    /// </summary>
    public enum I18nLocale
    {
        /// <summary>
        /// Lowercase names match the two-letter language codes; vi is 0 and the default.
        /// </summary>
        vi,
        en
    }

    /// <summary>
    /// IFormLoader
    /// </summary>
    public interface IFormLoader
    {
        /// <summary>
        /// Implementations supply the Form for the entry; no arguments are passed.
        /// </summary>
        System.Windows.Forms.Form CreateForm();
    }
    public interface IMenuName
    {
        string MenuName { get; set; }
    }
    /// <summary>
    /// Contract for a form field editor. Values pass through GetValue and SetValue, the form
    /// reports its mode through the On* hooks, and AllowEdit toggles editing.
    /// </summary>
    public interface ITextEditor
    {
        string Label { get; set; }
        PrineVo.Forms.FieldItem Field { get; set; }
        PrineVo.Forms.RowFieldSetting Setting { get; set; }
        bool AllowEdit { get; set; }
        object GetValue();
        void SetValue(object value);
        void OnFormAction(FormEntityEventArgs e);
        void OnNewItem(FormEntityEventArgs e);
        void OnViewItem(FormEntityEventArgs e);
        void OnEditItem(FormEntityEventArgs e);
    }

    /// <summary>
    /// loại bảng giá
    /// <para>BGSi = 0, BGLe = 1, BGMua = 2, BGVC = 4</para>
    /// </summary>
    public enum LoaiBangGia
    {
        /// <summary>
        /// Values are 0, 1, 2 and 4, and 3 is unassigned. BGSi at 0 is the default.
        /// </summary>
        BGSi = 0, BGLe = 1, BGMua = 2, BGVC = 4
    }
    /// <summary>
    /// MainAction
    /// </summary>
    public enum MainAction
    {
        /// <summary>
        /// NA is 0, the default when no action is requested.
        /// </summary>
        NA,
        /// <summary>
        /// Mở một form theo tên module
        /// </summary>
        OpenModule,
        /// <summary>
        /// Mở form theo menu
        /// </summary>
        OpenMenu,
        MenuOpened,
        ModuleOpened
    }
    /// <summary>
    /// ModuleType
    /// <para>None = -1</para>
    /// <para>lblCNCustom = 100, lblCN1HeThong = 1, lblCN2DanhMuc = 2, lblCN5BanHang = 3, lblCN6MuaHang = 4, lblCN9CongNo = 5, lblCN7Kho = 6, lblCN4ThuChiTien = 7</para>
    /// <para>lblCN3KhuyenMai = 8, lblCN8QuanTri = 9, lblCN10GiaCong = 10, lblCN13TaiChinh = 11, lblCN14SanXuat = 12, lblCN12CamDo = 13, lblCN11VanTai = 14</para>
    /// </summary>
    public enum ModuleType
    {
        /// <summary>
        /// The digit in each name is not its value: lblCN5BanHang is 3 and lblCN11VanTai is 14.
        /// None is -1 and lblCNCustom is 100, both outside the range 1 to 14.
        /// </summary>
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
        lblCN11VanTai = 14
    }
    /// <summary>
    /// ReloadEventHandler
    /// </summary>
    /// <param name="isDelete"></param>
    /// <param name="isUpdate"></param>
    /// <param name="Code"></param>
    public delegate void ReloadEventHandler(bool isDelete, bool isUpdate, string Code);
    /// <summary>
    /// Delegate
    /// </summary>
    /// <param name="row"></param>
    public delegate void ReloadRowEventHandler(System.Data.DataRow row);
    /// <summary>
    /// Sự kiện chọn dòng
    /// </summary>
    /// <param name="ID1"></param>
    /// <param name="ID2"></param>
    public delegate void SelectedItemEventHandler(string ID1, string ID2);
    /// <summary>
    /// Implicit values 0 to 4; RightToLeft is the default.
    /// </summary>
    public enum SlideDirection
    {
        RightToLeft,
        LeftToRight,
        Up,
        Down,
        Center
    }
    /// <summary>
    /// Status_Form
    /// </summary>
    public enum Status_Form
    {
        /// <summary>
        /// mặc định
        /// </summary>
        None,
        /// <summary>
        /// Tạo mới phiếu
        /// </summary>
        NewForm,
        /// <summary>
        /// Load dữ liệu lên form
        /// </summary>
        LoadForm,
        /// <summary>
        /// Cập nhật lại dữ liệu lên form
        /// </summary>
        UpdateForm,
        /// <summary>
        /// Lưu dữ liệu 
        /// </summary>
        SaveForm,
        /// <summary>
        /// chỉ được đọc, không được sửa dữ liệu
        /// </summary>
        ReadOnlyForm,
        /// <summary>
        /// For test
        /// </summary>
        InputForm,
        /// <summary>
        /// CopyForm is last at 7; inserting a member before it changes its value.
        /// </summary>
        CopyForm
    }
    /// <summary>
    /// RIGHT is 0 and the default.
    /// </summary>
    internal enum SwipeDirection
    {
        RIGHT,
        LEFT,
    }
    public enum ViewAction
    {
        /// <summary>
        /// NA is 0; ShowNotify takes 1.
        /// </summary>
        NA = 0,
        ShowNotify
    }

    /// <summary>
    /// aaKeyDownHandler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void aaKeyDownHandler(object sender, System.Windows.Forms.KeyEventArgs e);
    /// <summary>
    /// aaKeyPressHandler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void aaKeyPressHandler(object sender, System.Windows.Forms.KeyPressEventArgs e);
    /// <summary>
    /// aaKeyUPHandler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void aaKeyUpHandler(object sender, System.Windows.Forms.KeyEventArgs e);
    /// <summary>
    /// aaTextChangedEventHandler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void aaTextChangedEventHandler(object sender, EventArgs e);
    /// <summary>
    /// adClickEventHandler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void adClickEventHandler(object sender, EventArgs e);

}
