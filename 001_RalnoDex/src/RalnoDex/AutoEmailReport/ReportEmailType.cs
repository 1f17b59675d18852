/*
 * Names nine report email kinds, five POS_ and four BILL_, valued 0 to 8 in declaration order.
 */
namespace RalnoDex.AutoEmailReport
{
    public enum ReportEmailType
    {
        POS_BAN_HANG,
        POS_TON_KHO,
        POS_DOANH_THU,
        POS_THU_CHI,
        POS_GIAOHANG,
        BILL_BAN_HANG,
        BILL_TON_KHO,
        BILL_DOANH_THU,
        BILL_THU_CHI,
    }
}
