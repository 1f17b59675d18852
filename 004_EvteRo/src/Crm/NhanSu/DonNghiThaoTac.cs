/*
 * Runs approve, unapprove and reject actions on a leave request identified by its ID. Approve and
 * unapprove each require a Yes confirmation, then pass the repository call to Chay, which reports
 * the outcome and returns whether it succeeded. Reject instead opens a dynamic view on the
 * request's row, calls the repository from its save handler and invokes the caller's callback on
 * reload.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using NLog;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Các thao tác theo dõi trên đơn nghỉ: duyệt, hủy duyệt, từ chối.
    /// </summary>
    internal static class DonNghiThaoTac
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Duyệt đơn. ChamCongRepository.DuyetDon đổi trạng thái và ghi ký hiệu nghỉ vào
        /// bảng công.
        /// </summary>
        public static bool Duyet(long id, string soDon)
        {
            // Any answer other than Yes returns false before the repository is touched.
            if (Msg.Question("Duyệt đơn " + soDon + "? Ký hiệu nghỉ sẽ được ghi vào bảng công.")
                != DialogResult.Yes)
                return false;

            return Chay(() => ChamCongRepository.DuyetDon(id, CurrentUser.User),
                        "Đã duyệt đơn " + soDon + ".");
        }

        /// <summary>
        /// Hủy duyệt. Các ngày nghỉ của đơn về lại công mặc định.
        /// </summary>
        public static bool HuyDuyet(long id, string soDon)
        {
            if (Msg.Question("Hủy duyệt đơn " + soDon + "? Các ngày nghỉ trên bảng công trả về công mặc định.")
                != DialogResult.Yes)
                return false;

            return Chay(() => ChamCongRepository.HuyDuyetDon(id, CurrentUser.User),
                        "Đã hủy duyệt đơn " + soDon + ".");
        }

        /// <summary>Từ chối: lý do ghi vào S13T_DonNghi.LyDoTuChoi.</summary>
        public static void TuChoi(Form owner, long id, string soDon, Action onXong)
        {
            var def = DynamicViewDefinition
                .New("NS_TuChoiDonNghi", "Từ chối đơn nghỉ")
                .WithSqlSelect("SELECT ID, SoDon, LyDoTuChoi FROM dbo.S13T_DonNghi WHERE ID = @ID",
                                "@ID", SqlDbType.BigInt, id)
                .AddTextbox("SoDon", "Số đơn", SqlDbType.NVarChar, string.Empty)
                .AddTextbox("LyDoTuChoi", "Lý do từ chối", SqlDbType.NVarChar, string.Empty)
                .WithOnSave((d, dt) =>
                {
                    // With no row loaded, the reason falls back to an empty string and the
                    // rejection is still sent.
                    string lyDo = dt.Rows.Count > 0 ? CoreCols.GetString("LyDoTuChoi", dt.Rows[0]) : "";
                    ChamCongRepository.TuChoiDon(id, lyDo, CurrentUser.User);
                })
                .WithReload((d, _) => onXong?.Invoke());

            DynamicView.ShowView(owner, def);
        }

        /// <summary>
        /// The success message appears only if the action returns without throwing.
        /// </summary>
        private static bool Chay(Action action, string thongBao)
        {
            try
            {
                action.Invoke();
                Msg.Info(thongBao);
                return true;
            }
            catch (System.InvalidOperationException ex)
            {
                // InvalidOperationException only shows its message as a warning and is not logged,
                // while any other exception is logged and shown as an error.
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                log.Error("Don nghi: {0}", ex.Message);
                Msg.Error(ex.Message, ex);
            }
            // Reached only after one of the catch blocks has run.
            return false;
        }
    }
}
