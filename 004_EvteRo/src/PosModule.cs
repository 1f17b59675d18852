/*
 * Reads POS report data by calling stored procedures with named, typed parameters and returns each
 * result as a DataTable. The detail and master lists take the same date range and shared filters,
 * and the detail list adds further filters such as MaHang and IdLot. Every call sends @lang from
 * the current request's language.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using System;
using System.Data;

namespace EvteRo
{
    public class PosModule
    {
        #region Khai báo
        private static string lg
        {
            get { return GlobalRequest.Request.Language; }
        }
        #endregion

        #region GetDataTable
        public static DataTable GetList_Detail(DateTime TuNgay, DateTime DenNgay, string MaKH, string NhomKH
            , string MaHang, string NhomHang
            , string MaKho, string NVKD, string NVLP
            , string IdLot, string MaMau, string MaSize
            , string MaBP
            , string MaCN, int Type
            , bool Huy, string LoaiCT, string lang = "v")
        {
            // A new executor is created for each call and disposed as the method returns, so no
            // executor is shared between calls.
            using (var db = new DbExecutor())
            {
                // Both dates pass through DateUtils.SqlValue and are sent as NVarChar, so the
                // procedure receives them as text rather than as date types. @Huy is sent as a bit
                // and @Type as an int.
                return db.ExecProc_ReturnTable("sp_GetList_Detail"
                    , "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(TuNgay)
                    , "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay)
                    , "@MaKH", SqlDbType.NVarChar, MaKH
                    , "@NhomKH", SqlDbType.NVarChar, NhomKH
                    , "@MaHang", SqlDbType.NVarChar, MaHang
                    , "@NhomHang", SqlDbType.NVarChar, NhomHang
                    , "@MaKho", SqlDbType.NVarChar, MaKho
                    , "@NVKD", SqlDbType.NVarChar, NVKD
                    , "@NVLP", SqlDbType.NVarChar, NVLP
                    , "@IdLot", SqlDbType.NVarChar, IdLot
                    , "@MaMau", SqlDbType.NVarChar, MaMau
                    , "@MaSize", SqlDbType.NVarChar, MaSize
                    , "@Huy", SqlDbType.Bit, Huy
                    , "@MaCN", SqlDbType.NVarChar, MaCN
                    , "@MaBP", SqlDbType.NVarChar, MaBP
                    , "@Type", SqlDbType.Int, Type
                    , "@LoaiCT", SqlDbType.NVarChar, LoaiCT
                    , "@lang", SqlDbType.NVarChar, lg
                    );
            }
        }

        public static DataTable GetList_Master(DateTime TuNgay, DateTime DenNgay, string MaKH, string NhomKH
            , string MaKho, string NVLP, string NVKD
            , string MaCN, string MaBP
            , bool Huy, int Type
            , string lang = "v", string LoaiCT = "")
        {
            // Unlike GetList_Detail, this method uses the static Db helper instead of its own
            // executor. Its parameters appear in a different order from the method signature, but
            // each value is bound by its parameter name.
            return Db.ProcDataReader("sp_GetList_Master"
                , "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(TuNgay)
                , "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay)
                , "@MaKH", SqlDbType.NVarChar, MaKH
                , "@NhomKH", SqlDbType.NVarChar, NhomKH
                , "@MaKho", SqlDbType.NVarChar, MaKho
                , "@NVKD", SqlDbType.NVarChar, NVKD
                , "@NVLP", SqlDbType.NVarChar, NVLP

                , "@MaCN", SqlDbType.NVarChar, MaCN
                , "@MaBP", SqlDbType.NVarChar, MaBP

                , "@Huy", SqlDbType.Bit, Huy
                , "@Type", SqlDbType.Int, Type
                , "@lang", SqlDbType.NVarChar, lg
                , "@LoaiCT", SqlDbType.NVarChar, LoaiCT
                );
        }

        public static DataTable GetCodeName_ValueList(string ListType)
        {
            // ListType selects which code and name list the procedure returns, in the request
            // language.
            return Db.ProcDataReader("sys_GetCodeName_ListName"
                , "@ListType", SqlDbType.NVarChar, ListType
                , "@lang", SqlDbType.NVarChar, lg
                );
        }
        #endregion
    }
}
