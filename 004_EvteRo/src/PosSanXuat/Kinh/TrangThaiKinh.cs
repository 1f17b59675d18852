namespace EvteRo.PosSanXuat.Kinh
{
    // Named states of glass production, with the values LenhSXKinhService stores: a stage of a
    // sheet is Cho/Dang/Xong/KhongCan (0/1/2/9), an order is ChoSX/DangSX/HoanThanh/Huy (0/1/2/9).

    public static partial class LenhSXKinhRepository
    {
        /// <summary>State of one stage of one sheet (TT_Cat, TT_Mai, ...).</summary>
        public enum TrangThaiCongDoan
        {
            ChuaLam = LenhSXKinhService.Cho,
            DangLam = LenhSXKinhService.Dang,
            Xong = LenhSXKinhService.Xong,
            KhongCan = LenhSXKinhService.KhongCan
        }

        /// <summary>State of a production order (TrangThai of S06T_LSXKinh).</summary>
        public enum TrangThaiLenh
        {
            ChoCat = LenhSXKinhService.LenhChoSX,
            DangLam = LenhSXKinhService.LenhDangSX,
            DaXong = LenhSXKinhService.LenhHoanThanh,
            Huy = LenhSXKinhService.LenhHuy
        }
    }

    /// <summary>Stage state as the sheet and breakage code reads it.</summary>
    public enum TinhTrangCongDoan
    {
        ChuaLam = LenhSXKinhService.Cho,
        DangLam = LenhSXKinhService.Dang,
        DaHoanThanh = LenhSXKinhService.Xong,
        KhongCan = LenhSXKinhService.KhongCan
    }

    /// <summary>Order state as the breakage code reads it.</summary>
    public enum TrangThaiLenhKinh
    {
        ChoSanXuat = LenhSXKinhService.LenhChoSX,
        DangSanXuat = LenhSXKinhService.LenhDangSX,
        HoanThanh = LenhSXKinhService.LenhHoanThanh,
        DaHuy = LenhSXKinhService.LenhHuy
    }
}
