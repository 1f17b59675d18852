using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace PrineVo.Forms.Preview
{
    /// <summary>Chi tiết hàng hóa: bảng dữ liệu trả về và các cột hiển thị của nó.</summary>
    public sealed class PreviewItemsResult
    {
        public DataTable Table { get; set; }
        public List<ColView> FormColumns { get; set; }
    }

    /// <summary>Toàn bộ dữ liệu khởi động một màn xem trước.</summary>
    public sealed class PreviewLoad
    {
        public PreviewProfile Profile { get; set; }
        /// <summary>
        /// Items, Payments and each tab are separate tasks. Each one is awaited on its own, and one
        /// can fail while the others still finish.
        /// </summary>
        public Task<PreviewItemsResult> Items { get; set; }
        public Task<List<BangKePreviewPaymentDto>> Payments { get; set; }
        public List<Task<DataTable>> Tabs { get; set; } = new List<Task<DataTable>>();
        public string SourceInfo { get; set; }
    }
}
