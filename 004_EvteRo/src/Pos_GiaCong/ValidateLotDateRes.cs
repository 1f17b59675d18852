/*
 * Carries two DataTables as a result, and HasWarn reports whether the dtWarn table holds any rows.
 */
namespace EvteRo.Pos_GiaCong
{
    public class ValidateLotDateRes
    {
        public System.Data.DataTable dtWarn { get; set; }
        public System.Data.DataTable dtConLai { get; set; }

        public bool HasWarn
        {
            get
            {
                // A null dtWarn reads as false instead of throwing.
                return dtWarn != null && dtWarn.Rows.Count > 0;
            }
        }
    }
}
