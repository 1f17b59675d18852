using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo.Forms.Preview
{
    public sealed class BangKePreviewItemDto
    {
        public long STT { get; set; }
        public string MaHang { get; set; } = string.Empty;
        public string TenHang { get; set; } = string.Empty;
        public string DVT { get; set; } = string.Empty;
        public decimal SoLuong { get; set; }
        public decimal DonGia { get; set; }
        public decimal ThanhTien { get; set; }
        public string GhiChu { get; set; } = string.Empty;
    }

    public sealed class BangKePreviewPaymentDto
    {
        public long STT { get; set; }
        public string ID1 { get; set; } = string.Empty;
        public string LoaiCT { get; set; } = string.Empty;
        public string SoPhieu { get; set; } = string.Empty;
        public DateTime NgayLap { get; set; }
        public decimal SoTien { get; set; }
        public string HinhThuc { get; set; } = string.Empty;
        public string GhiChu { get; set; } = string.Empty;
        public string SoCTGoc { get; set; } = string.Empty;
    }

    /// <summary>
    /// Strings default to empty, and the lists to empty, so readers need no null checks. Only
    /// NgayTT may be missing.
    /// </summary>
    public sealed class BangKePreviewData
    {
        public string ID1 { get; set; } = string.Empty;
        public string LoaiCT { get; set; } = string.Empty;
        public string TenLoaiCT { get; set; } = string.Empty;
        public string SoChungTu { get; set; } = string.Empty;
        public DateTime NgayLap { get; set; }
        public DateTime? NgayTT { get; set; }
        public string MaKH { get; set; } = string.Empty;
        public string TenKH { get; set; } = string.Empty;
        public string NhanVien { get; set; } = string.Empty;
        public string KhoHang { get; set; } = string.Empty;
        public string BangGia { get; set; } = string.Empty;
        public string GhiChu { get; set; } = string.Empty;
        public string TrangThaiCT { get; set; } = string.Empty;
        public List<BangKePreviewItemDto> Items { get; set; } = new List<BangKePreviewItemDto>();
        public decimal TienHang { get; set; }
        public decimal ChietKhau { get; set; }
        public decimal TienThue { get; set; }
        public decimal TongThanhToan { get; set; }
        public decimal DaThanhToan { get; set; }
        public decimal ConNo { get; set; }
        public List<BangKePreviewPaymentDto> Payments { get; set; } = new List<BangKePreviewPaymentDto>();
        public string DataSourceInfo { get; set; } = string.Empty;
    }

    /// <summary>Một thẻ đầu phiếu hiển thị trong xem trước.</summary>
    public sealed class PreviewField
    {
        public string Caption { get; private set; }

        public PreviewFieldKind Kind { get; private set; }

        /// <summary>Các cột DataRow chứa giá trị của thẻ.</summary>
        public string[] Columns { get; private set; }

        /// <summary>Cột tên (Link): text chính là Columns, text phụ <see cref="NameColumns"/>.</summary>
        public string[] NameColumns { get; private set; }

        /// <summary>Loại đối tượng của thẻ (Link).</summary>
        public string EntityType { get; private set; }

        /// <summary>Cột quyết định màu sắc ngữ nghĩa (Badge).</summary>
        public string ColorColumn { get; private set; }

        /// <summary>True → thẻ tự ẩn khi không có dữ liệu (Ghi chú và các trường phụ theo loại phiếu).</summary>
        public bool HideWhenEmpty { get; private set; }

        /// <summary>
        /// Columns and NameColumns are never null. NameColumns stays empty except for Link fields.
        /// </summary>
        private PreviewField(string caption, PreviewFieldKind kind, string[] columns)
        {
            Caption = caption;
            Kind = kind;
            // Passing an explicit null for a params array arrives here as null and becomes an
            // empty array.
            Columns = columns ?? new string[0];
            NameColumns = new string[0];
        }

        public static PreviewField Text(string caption, params string[] columns)
            => new PreviewField(caption, PreviewFieldKind.Text, columns);

        public static PreviewField Date(string caption, params string[] columns)
            => new PreviewField(caption, PreviewFieldKind.Date, columns);

        /// <summary>Ghi chú: ẩn luôn khi rỗng.</summary>
        public static PreviewField Note(string caption, params string[] columns)
            => new PreviewField(caption, PreviewFieldKind.Note, columns) { HideWhenEmpty = true };

        public static PreviewField Link(string caption, string entityType, string[] codeColumns, string[] nameColumns)
        {
            // codeColumns go to Columns. A null nameColumns leaves NameColumns empty.
            var f = new PreviewField(caption, PreviewFieldKind.Link, codeColumns);
            f.EntityType = entityType;
            f.NameColumns = nameColumns ?? new string[0];
            return f;
        }

        public static PreviewField Badge(string caption, string colorColumn, params string[] columns)
            => new PreviewField(caption, PreviewFieldKind.Badge, columns) { ColorColumn = colorColumn };

        /// <summary>Đánh dấu thẻ ẩn khi rỗng (trường phụ thuộc loại phiếu).</summary>
        public PreviewField Optional()
        {
            HideWhenEmpty = true;
            return this;
        }
    }

    /// <summary>Loại hiển thị một cột của tab trong xem trước.</summary>
    public sealed class PreviewColumn
    {
        public string Name { get; private set; }
        public string Header { get; private set; }
        public int Width { get; private set; }
        public PreviewColumnKind Kind { get; private set; }
        public bool Sum { get; private set; }

        private PreviewColumn(string name, string header, int width, PreviewColumnKind kind, bool sum)
        {
            Name = name;
            Header = header;
            Width = width;
            Kind = kind;
            Sum = sum;
        }

        public static PreviewColumn Text(string name, string header, int width = 90)
            => new PreviewColumn(name, header, width, PreviewColumnKind.Text, false);

        public static PreviewColumn Center(string name, string header, int width = 70)
            => new PreviewColumn(name, header, width, PreviewColumnKind.Center, false);

        /// <summary>Cột có tên dài (diễn giải, nội dung, đối tượng): tự giãn lấp phần còn lại — không để khoảng trắng bên phải.</summary>
        public static PreviewColumn Fill(string name, string header)
            => new PreviewColumn(name, header, 140, PreviewColumnKind.Fill, false);

        public static PreviewColumn Date(string name, string header, int width = 85)
            => new PreviewColumn(name, header, width, PreviewColumnKind.Date, false);

        /// <summary>
        /// Quantity and Money are summed by default. Text, Center, Fill and Date are never summed.
        /// </summary>
        public static PreviewColumn Quantity(string name, string header, int width = 65, bool sum = true)
            => new PreviewColumn(name, header, width, PreviewColumnKind.Quantity, sum);

        public static PreviewColumn Money(string name, string header, int width = 95, bool sum = true)
            => new PreviewColumn(name, header, width, PreviewColumnKind.Money, sum);
    }

    /// <summary>Một tab của xem trước, mỗi tab tải dữ liệu riêng và có thể có dòng tổng.</summary>
    public sealed class PreviewTab
    {
        public PreviewTab(string title, PreviewTableLoader loader, params PreviewColumn[] columns)
        {
            Title = title;
            Loader = loader;
            // The columns are copied into a new list; null gives an empty list.
            Columns = (columns ?? new PreviewColumn[0]).ToList();
        }

        public string Title { get; private set; }
        public PreviewTableLoader Loader { get; private set; }
        public List<PreviewColumn> Columns { get; private set; }

        /// <summary>Loại đối tượng liên quan của dòng trong tab (nvl/hanghoa, khachhang/NhaCungCap).</summary>
        public string EntityType { get; set; }

        public string EntityColumn { get; set; }

        /// <summary>True nếu có ít nhất một cột cần cộng tổng.</summary>
        public bool HasTotal => Columns.Any(c => c.Sum);
    }

    /// <summary>
    /// Hồ sơ hiển thị xem trước cho một loại chứng từ — khung giống hệt mọi loại,
    /// khác nhau ở: tiêu đề, các thẻ đầu phiếu (<see cref="Fields"/>) và các tab (<see cref="Tabs"/>)
    /// với từng cột của chúng.
    /// </summary>
    public sealed class PreviewProfile
    {
        public PreviewProfile(params string[] loaiCTs)
        {
            // A profile built with no LoaiCTs, like Default, is never stored by Register.
            LoaiCTs = loaiCTs ?? new string[0];
        }

        /// <summary>Các LoaiCT dùng chung hồ sơ này.</summary>
        public string[] LoaiCTs { get; private set; }

        /// <summary>Tên hiển thị trên tiêu đề.</summary>
        public string TenLoaiCT { get; set; }

        /// <summary>Tên grid dùng cho loại chứng từ này.</summary>
        public string GridName { get; set; }

        /// <summary>Tên store tải chi tiết hàng hóa của loại chứng từ này.</summary>
        public string ItemStore { get; set; }

        /// <summary>Tham số kiểu chứng từ truyền vào store tải chi tiết (nếu có).</summary>
        public int? ItemTypeParam { get; set; }

        /// <summary>
        /// Defaults to true unless a profile sets it.
        /// </summary>
        public bool ItemPassLang { get; set; } = true;

        /// <summary>Các thẻ đầu phiếu của loại này, theo thứ tự hiển thị.</summary>
        public List<PreviewField> Fields { get; } = new List<PreviewField>();

        /// <summary>Các tab, theo thứ tự hiển thị.</summary>
        public List<PreviewTab> Tabs { get; } = new List<PreviewTab>();

        /// <summary>Hiện cột số chứng từ gốc trong lưới thanh toán.</summary>
        public bool ShowPaymentRefColumn { get; set; }

        /// <summary>Hiện/ẩn khung "Số tiền đã thanh toán" + "Còn nợ" ở panel tổng — loại phiếu
        /// không có ngữ nghĩa nợ thì để false, panel tổng chỉ còn khung tiền hàng.</summary>
        public bool ShowDebt { get; set; }

        /// <summary>Bộ nạp dữ liệu thanh toán; mặc định dùng chung, loại nào cần dòng riêng có thể thay
        /// — giữ cùng kiểu trả về để panel chỉ biết một UI.</summary>
        public PreviewPaymentLoader Payments { get; set; } = VoucherDetailRegistry.LoadPaymentsAsync;
    }

    /// <summary>Kết quả tải chi tiết chứng từ.</summary>
    public sealed class BangKePreviewDetail
    {
        public PreviewProfile Profile { get; set; }
        public DataTable Items { get; set; }
        public List<ColView> ItemColumns { get; set; }
        /// <summary>
        /// Payments and TabTables default to empty lists; Items and ItemColumns start null.
        /// </summary>
        public List<BangKePreviewPaymentDto> Payments { get; set; } = new List<BangKePreviewPaymentDto>();
        public List<DataTable> TabTables { get; set; } = new List<DataTable>();
        public string SourceInfo { get; set; }
    }
}
