using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.Pos_Common
{
    public partial class SearchChungTuSingle : SearchChungTuBase
    {
        public SearchChungTuSingle() : this(request: null)
        {
        }

        public SearchChungTuSingle(SearchRequest request) : base(request)
        {
            InitializeComponent();
        }
        #region OVERRIDE CHO SINGLE MODE
        /// <summary>
        /// Follows the request, so this single-pick form can still run in multi-select mode.
        /// </summary>
        protected override bool MultipleMode => Request.Multiple;

        /// <summary>
        /// Chế độ tìm kiếm loại multiple luôn có cột chọn. Chế độ single có thể cho hoặc không cho chọn
        /// </summary>
        protected override void ConfigureListGrid()
        {
            // The Chon column is editable and shown in both modes, at position 1.
            g.Column("Chon").Caption("Chọn").AllowEdit(true).Display(true).Move(1);
            g.MassChange("Chon", false, true);
        }
        protected override void OnListDoubleClick()
        {
            // In multiple mode a double-click only refreshes the selection and keeps the form
            // open. In single mode it picks at once.
            if (Request.Multiple == true)
            {
                g.FinishEditing(true);
                UpdateSelection();
            }
            else
            {
                ChonChungTu();
            }
        }
        /// <summary>
        /// Xử lý chọn chứng từ sẽ ẩn form ngay lập tức và đóng form ngay lập tức, tránh xử lý người dùng nhiều lần
        /// </summary>
        protected override void ChonChungTu()
        {
            // Commits a pending cell edit so a just-ticked Chon box counts in the selection.
            g.FinishEditing(true);
            var selRows = SafeSelectedRows(g);

            if (selRows.Count <= 0)
            {
                // With nothing selected the form stays open and no callback runs.
                Msg.Info("Bạn phải chọn một chứng từ", "");
                return;
            }

            // luôn luôn dùng Table (không dùng DataSource vì có thể bị cast null)
            var dtItem = g.Table;
            var rowsItem = SafeSelectedRows(g);

            if (selRows.Count > 0 && rowsItem.Count <= 0 && dtItem != null)
            {
                rowsItem = dtItem.Rows.Cast<DataRow>().ToList();      // thì thêm luôn
            }

            if (selRows.Count < 1)
            {
                Msg.Info("Chưa có chi tiết vui lòng click vào 1 chứng từ", "");
                return;
            }

            // Nếu có callback CanSelect cho phép thực hiện kiểm tra truyền vào true thì mới thực hiện xử lý
            if (Request.OnCanSelect != null)
            {
                // A false answer leaves the form open with nothing sent back.
                bool CanSelect = Request.OnCanSelect(selRows);
                if (CanSelect == false)
                    return;
            }
            // ẩn form để load form đích trong trường hợp form liên kết (parent) là form modal
            Hide();

            // Close runs only after OnSelected returns. If it throws, the hidden form reappears
            // with the error so the user can pick again.
            try
            {
                // Xử lý khi gọi hàm đẩy các giá trị chọn được về form dạng list tìm kiếm và thực hiện các tác vụ cần thiết
                Request.OnSelected?.Invoke(new SearchContext
                {
                    ID1 = g.ID1List,
                    ID2 = g.ID2List,
                    dtItem = dtItem,
                    rowsItem = rowsItem,
                });

                Close();

            }
            catch (Exception ex)
            {
                Show();
                Msg.Warning(ex.Message, ex);
            }
        }

        #endregion
    }
}
