/*
 * Reads and writes the sys_List table, whose rows are grouped by ListType and carry a code, a name
 * and display flags, and returns them as tables, tuples, dictionaries or form control values. Most
 * members are wrappers that ask GetValueList for one fixed list type. Only when that result is
 * null or has no rows do they substitute a table built from literal code/name pairs, so stored
 * rows replace the literals as a whole rather than merging with them. Update rewrites one list
 * type inside a transaction, and Populate fills a form's controls from the list type that
 * GetListType derives from the form's name. Queries for language-dependent text pass
 * CurrentUser.Language, and the public ListTypePrefix field is the only state kept between calls.
 */
using TalriRo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Core.DataFuncs
{
    public static class SysList
    {
        /// <summary>
        /// GetListType reads this prefix on every call, so assigning a new value at run time sends
        /// GetFormValues and Populate to a different set of rows for all later callers.
        /// </summary>
        public static string ListTypePrefix = "FormDefault_";
        /// <summary>
        /// Concatenates prefix and key: with the default prefix, a form named frmKho maps to list
        /// type "FormDefault_frmKho". A null key adds nothing and leaves just the prefix.
        /// </summary>
        private static string GetListType(string key)
        {
            return ListTypePrefix + key;
        }
        /// <summary>
        /// Picks the ListCode of a listType row whose MacDinh is 1. When more than one row is
        /// flagged, the query has no ORDER BY, so the database decides which code wins.
        /// </summary>
        public static string GetMacDinh(string listType)
        {
            var rt = Db.QueryFirstOrDefault<CodeNameItem>(@"select Code=ListCode from sys_List where ListType=@ListType and MacDinh=1", "@ListType", SqlDbType.NVarChar, listType);
            // rt is null when no row matches, and Code can be null on a matched row. Both cases
            // come back as "" rather than null.
            return rt?.Code ?? "";
        }
        public static void Update(string listType, DataTable dt)
        {
            // Replaces every stored row of the list type: all rows for listType are deleted, then
            // every row in dt is written back as added through an adapter over sys_List, in one
            // transaction, so a failed write-back leaves the stored rows as they were.
            // The adapter query has no ListType filter, so dt must carry the ListType value on
            // each row itself. Rows in dt with a different ListType are written too and do not
            // replace anything.
            dt.AcceptChanges();
            // AcceptChanges first drops rows marked deleted and leaves the rest Unchanged, which
            // SetAdded requires. Each remaining row is then marked as a new insert, whether or not
            // it was read from the database. The caller's dt is altered in place.
            foreach (DataRow r in dt.Rows) r.SetAdded();
            Db.ExecTran(ex =>
            {
                // With an empty dt this delete is the only effect. The list type ends up with no
                // rows, and any wrapper reading it falls back to its literal list.
                ex.ExecNonQuery("delete from sys_List where ListType=@ListType", "@ListType", SqlDbType.NVarChar, listType);
                ex.UpdateTable("select * from sys_List", dt);
            });
        }
        /// <summary>
        /// Returns every column of the list type's rows in database order. GetListByType runs the
        /// same query.
        /// </summary>
        public static DataTable GetTable(string listType)
        {
            return Db.QueryReturnTable("select * from sys_List where ListType=@ListType", "@ListType", SqlDbType.NVarChar, listType);
        }
        /// <summary>
        /// Builds (ListCode, ListName, MultiSelect) tuples one row at a time, in whatever order the
        /// database returns them, because this query, unlike GetValueList, has no ORDER BY.
        /// </summary>
        public static List<Tuple<string, string, bool>> GetCodeNames(string listType)
        {
            var dt = Db.QueryReturnTable("select ListCode,ListName,MultiSelect from sys_List where ListType=@ListType", "@ListType", SqlDbType.NVarChar, listType);
            var rt = new List<Tuple<string, string, bool>>();
            foreach (DataRow r in dt.Rows)
            {
                rt.Add(Tuple.Create(CoreCols.GetString("ListCode", r), CoreCols.GetString("ListName", r), CoreCols.GetBool("MultiSelect", r, false)));
            }
            return rt;
        }
        /// <summary>
        /// Returns ListCode as Code and ListName as Name together with the display flags, sorted by
        /// SapXep with RowID breaking ties, so two rows with equal SapXep appear in RowID order.
        /// Nearly every wrapper below goes through here and judges only whether the result is null
        /// or empty.
        /// </summary>
        public static DataTable GetValueList(string listType)
        {
            var dt = Db.QueryReturnTable(@"select Code=ListCode, Name=ListName, MultiSelect,GhiSo,MaMau,MacDinh 
from sys_List where ListType=@ListType ORDER BY SapXep,RowID", "@ListType", SqlDbType.NVarChar, listType);
            return dt;
        }
        /// <summary>
        /// Runs stored procedure sys_GetCodeName_ListName with the list type and the current user's
        /// language. GetCodeName_ValueList passes the same two parameters to the same procedure
        /// through Db.ProcDataReader instead of Db.FetchTable.
        /// </summary>
        public static DataTable GetList(string ListType)
        {
            return Db.FetchTable("sys_GetCodeName_ListName", "@ListType", SqlDbType.NVarChar, ListType, "@lang", SqlDbType.NVarChar, CurrentUser.Language);
        }
        /// <summary>
        /// Looks up one code within one list type, using the same column aliases as GetValueList. A
        /// match returns the first row in database order. No match returns a fresh row of the same
        /// table rather than null, so callers can read Code or Name without a null check but get
        /// DBNull values. The fresh row is not added to dt.Rows.
        /// </summary>
        public static DataRow FindByCode(string listType, string code)
        {
            var dt = Db.QueryReturnTable(@"select Code=ListCode, Name=ListName, MultiSelect,GhiSo,MaMau,MacDinh 
from sys_List where ListType=@ListType and ListCode = @Code", "@ListType", SqlDbType.NVarChar, listType, "@Code", SqlDbType.NVarChar, code);
            if (dt.Rows.Count > 0)
                return dt.Rows[0];
            else
                return dt.NewRow();
        }

        #region sys_form
        /// <summary>
        /// Maps ListCode to ListName for the form's list type (prefix plus form name). If two rows
        /// share a ListCode, the indexer assignment keeps the ListName of the row read later. No
        /// rows give an empty dictionary.
        /// </summary>
        public static IDictionary<string, string> GetFormValues(string formName)
        {
            var dt = Db.QueryReturnTable("select ListCode,ListName from sys_List where ListType=@ListType", "@ListType", SqlDbType.NVarChar, GetListType(formName));
            var rt = new Dictionary<string, string>();
            foreach (DataRow r in dt.Rows)
            {
                rt[CoreCols.GetString("ListCode", r)] = CoreCols.GetString("ListName", r);
            }

            return rt;
        }
        /// <summary>
        /// Treats each stored ListCode as a control name. Controls.Find with true also searches
        /// nested containers, and the first control found receives the stored ListName through
        /// UIForms.SetFieldToControl. Codes with no matching control are skipped, and controls
        /// without a stored code keep their values. Controls that are not yet in the form's
        /// collection when this runs are not reached.
        /// </summary>
        public static void Populate(Form form)
        {
            // Nothing is done for a missing form, and the same early exit follows when the form
            // has no stored defaults.
            if (form == null) return;
            var rt = GetFormValues(form.Name);
            if (rt.Count <= 0) return;

            foreach (var k in rt)
            {
                var ctr = form.Controls.Find(k.Key, true).FirstOrDefault();
                if (ctr == null) continue;
                if (rt.ContainsKey(k.Key))
                {
                    var r = rt[k.Key];
                    UIForms.SetFieldToControl(ctr, r);
                }
            }
        }
        #endregion
        /// <summary>
        /// Returns the statuses for one voucher kind. The list type is fixed to cboTrangThaiCT,
        /// loaict is matched against the Nhom column, and rows are sorted the same way as in
        /// GetValueList.
        /// </summary>
        public static DataTable TrangThaiCT(string loaict)
        {
            var dt = Db.QueryReturnTable(@"select Code=ListCode, Name=ListName, MultiSelect,GhiSo,MaMau,MacDinh 
from sys_List where ListType=@ListType and Nhom = @Nhom ORDER BY SapXep,RowID", "@ListType", SqlDbType.NVarChar, "cboTrangThaiCT", "@Nhom", SqlDbType.NVarChar, loaict);
            //Nếu không tìm thấy dòng nào
            if (dt == null || dt.Rows.Count < 1)
            {
                // This fallback comes from a constant SELECT, so it has the same six columns as
                // the query above (Code, Name, MultiSelect, GhiSo, MaMau, MacDinh). Its single
                // row, code LCT, has MacDinh set to 1. It still costs a database round trip.
                dt = Db.QueryReturnTable(@"select 'LCT' as Code , N'Lập chứng từ' as Name, 0 as MultiSelect, 0 as GhiSo, 'Green' as MaMau, 1 as MacDinh");
            }
            return dt;

        }
        /// <summary>
        /// Same stored procedure and parameters as GetList, read through Db.ProcDataReader.
        /// </summary>
        public static DataTable GetCodeName_ValueList(string ListType)
        {
            return Db.ProcDataReader("sys_GetCodeName_ListName", "@ListType", SqlDbType.NVarChar, ListType, "@lang", SqlDbType.NVarChar, CurrentUser.Language);
        }
        /// <summary>
        /// Typical wrapper: stored rows of cboLoaiNhienLieu are used whenever there is at least
        /// one. Only a null or empty result falls back to the five literal pairs, which begin with
        /// code DO.
        /// </summary>
        public static DataTable GetListLoaiNhienLieu()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiNhienLieu");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("DO", "Dầu", "X92", "Xăng 92", "X95", "Xăng 95", "XE5", "Xăng E5", "K", "Khác");
            }
            return dt;
        }
        /// <summary>
        /// Falls back to five pairs whose codes are MaHang, MaKho, MaDA, MaKH and MaNV.
        /// </summary>
        public static DataTable cboNhomTheo_RP()
        {
            DataTable dt = null;
            dt = GetValueList("cboNhomTheo_RP");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("MaHang", "Hàng hóa", "MaKho", "Kho hàng", "MaDA", "Dự án công trình", "MaKH", "Khách hàng", "MaNV", "Nhân viên");
            }
            return dt;
        }
        /// <summary>
        /// Two-pair fallback. The literal names carry leading and trailing spaces, and the returned
        /// rows keep them as written.
        /// </summary>
        public static DataTable GetListLoaiChi()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiChi");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("CTH", " Chi tiền trả công nợ NCC (giảm nợ phải trả) " /*các khoản phải trả*/, "CBT", " Chi tiền KH tăng công nợ phải thu" /*các tài khoản phải thu*/);
            }
            return dt;
        }
        /// <summary>
        /// Three literal pairs (Do, Son, LapDat) are used only while cboLoaiCV has no stored rows.
        /// </summary>
        public static DataTable GetListLoaiCongViec()
        {
            DataTable dt = GetValueList("cboLoaiCV");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("Do", " Đo đạc ", "Son", "Quy trình sơn", "LapDat", "Lắp đặt");

            }
            return dt;
        }
        public static DataTable GetListCaLV()
        {

            DataTable dt = GetValueList("cboCaLV");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("S", "Sáng", "C", "Chiều", "SC", "Sáng, chiều");
            }
            return dt;


        }
        /// <summary>
        /// Unlike most fallbacks, this one goes through DbFuncs.DtListCodeColor with triples of
        /// code, name and color. Each of the six entries therefore carries a color, written either
        /// as a hex string such as #607D8B or as a named color such as Orange or Gray.
        /// </summary>
        public static DataTable GetListTrangThaiCV()
        {

            DataTable dt = GetValueList("cboTrangThaiPBCV");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtListCodeColor("Moi", "Mới", "#EA4833", "DangThucHien", "Đang thực hiện", "#607D8B", "HoanThanh", "Hoàn thành", "#018790", "Loi", "Bị lỗi", "Orange", "ChuyenNVKhac", "Chuyển NV khác", "#EA4833", "Huy", "Hủy", "Gray");
            }
            return dt;


        }
        /// <summary>
        /// The fallback lists ALL, TM and NH. Once any stored row exists, none of these three is
        /// added to the result.
        /// </summary>
        public static DataTable GetPhanLoaiHinhThuc_ThuChi()
        {
            DataTable dt = null;
            dt = GetValueList("cboPhanLoaiThuCHi");
            if (dt == null || dt.Rows.Count == 0)
            {

                dt = DbFuncs.DtCodeName("ALL", "Xem tất cả", "TM", "Xem các phiếu tiền mặt", "NH", "Xem phiếu ngân hàng");
            }
            return dt;
        }
        /// <summary>
        /// Three literal pairs: DHB, HDBH and TK.
        /// </summary>
        public static DataTable cboLoaiYCMH()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiYCMH");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName(
                                        "DHB",
                                        "Theo đơn hàng bán",
                                        "HDBH",
                                        "Theo hóa đơn bán hàng",
                                        "TK",
                                        "Theo tồn kho min / max");
            }
            return dt;
        }
        /// <summary>
        /// Four fallback codes, each starting with Pallet_.
        /// </summary>
        public static DataTable cboLoaiPallet()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiPallet");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName(
                                        "Pallet_Sat",
                                        "Pallet sắt",
                                        "Pallet_Giay",
                                        "Pallet giấy",
                                        "Pallet_Go",
                                        "Pallet gỗ",
                                        "Pallet_Nhua",
                                        "Pallet nhựa");

            }
            return dt;
        }
        /// <summary>
        /// Counterpart of GetListLoaiChi, with two literal pairs, TTH and TBT.
        /// </summary>
        public static DataTable GetListLoaiThu()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiThu");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("TTH", " Thu tiền hàng công nợ KH ( giảm nợ phải thu) ", "TBT", " Thu tiền KH (tăng công nợ phải thu)" /*các tài khoản phải thu*/);
            }
            return dt;
        }
        /// <summary>
        /// Reads cboLoaiCongNo. GL_LoaiCongNo reads the GL_LoaiCongNo list type and has the same
        /// two fallback pairs, but the two types are stored separately, so editing one does not
        /// change the other.
        /// </summary>
        public static DataTable GetListLoaiCongNo()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiCongNo");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("PhaiThu", "Phải thu", "PhaiTra", "Phải trả");
            }
            return dt;
        }
        /// <summary>
        /// Eight fallback pairs, the last being K.
        /// </summary>
        public static DataTable GetListLoaiGiayTo()
        {
            DataTable dt = null;

            dt = GetValueList("cboLoaiGiayTo");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("GDKX", "Giấy đăng ký xe",
                                        "GCNBH", "Giấy chứng nhận bảo hiểm",
                                        "SNTCX", "Sổ nhật trình chạy xe", "PHX", "Phù hiệu xe", "GKDX", "Giấy kiểm định xe",
                                        "GLHXQK", "Giấy lưu hành xe quá khổ", "GCNDKKDVT", "Giấy chứng nhận kinh doanh vận tải", "K", "Khác");


            }
            return dt;
        }
        /// <summary>
        /// Fallback codes are the strings "1", "2" and "3".
        /// </summary>
        public static DataTable GetListMoHinhGia()
        {
            DataTable dt = GetValueList("cboHangHoaMoHinhGia");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("1", "Theo đvt cơ bản", "2", "Theo đvt catch weight", "3", "Theo diện tích");
            }

            return dt;
        }
        /// <summary>
        /// Six pairs ending with K, the same final code that GetListLoaiNhienLieu and
        /// GetListLoaiGiayTo use in their fallbacks.
        /// </summary>
        public static DataTable GetListLoaiDuongDi()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiDuongDi");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("DBDN", "Đường bộ đồi núi", "DBDB", "Đường bộ đồng bằng", "DB", "Đường biển", "DHK", "Đường hàng không", "DXL", "Đường xe lửa", "K", "Khác");

            }
            return dt;
        }
        /// <summary>
        /// The list type CboLoaiCTNK starts with an upper-case C, unlike most types here. Whether
        /// it matches stored rows spelled differently depends on the database collation, and the
        /// same applies to CboLoaiCTXK below.
        /// </summary>
        public static DataTable CboLoaiCT_NhapKho()
        {
            DataTable dt = null;
            dt = GetValueList("CboLoaiCTNK");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("PNK", "Phiếu nhập kho", "NTP", "Phiếu nhập thành phẩm");
            }
            return dt;
        }
        /// <summary>
        /// Three fallback pairs: PXK, XSX and XBH.
        /// </summary>
        public static DataTable CboLoaiCT_XuatKho()
        {
            DataTable dt = null;
            dt = GetValueList("CboLoaiCTXK");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("PXK", "Phiếu xuất kho", "XSX", "Xuất sản xuất", "XBH", "Xuất bán hàng");
            }
            return dt;
        }
        /// <summary>
        /// Codes "1" to "3". GetListLoaiDTBKLuongVC uses the same codes under its own list type and
        /// with different names.
        /// </summary>
        public static DataTable GetListLoaiDoiTuongCN()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiDoiTuongCN");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("1", "Tài xế", "2", "Nhà xe", "3", "Tất cả");
            }
            return dt;
        }
        public static DataTable GetListLoaiDTBKLuongVC()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiDTBKLuongVC");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("1", "Tài xế", "2", "phụ xe", "3", "Tất cả");
            }
            return dt;
        }
        /// <summary>
        /// Six pairs, ending with K.
        /// </summary>
        public static DataTable GetListPhanLoaiPT()
        {
            DataTable dt = null;
            dt = GetValueList("cboPhanLoaiPT");
            if (dt == null || dt.Rows.Count == 0)
            {

                dt = DbFuncs.DtCodeName("CT", "Container", "XT", "Xe tải", "TT", "Tàu thủy", "XL", "Xe lửa", "MB", "Máy bay", "K", "Khác");
            }
            return dt;
        }
        /// <summary>
        /// Six stage codes, "0" to "5" in ascending order.
        /// </summary>
        public static DataTable GetListTinhTrangLDX()
        {
            DataTable dt = null;
            dt = GetValueList("cboTinhTrangLDX");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("0", "Tạo mới", "1", "Đã nhận lệnh", "2", "Đang đi đường", "3", "Đã giao hàng", "4", "Đang quay về", "5", "Hoàn thành");
            }
            return dt;
        }
        /// <summary>
        /// Also uses codes "0" to "5", but under cboStatus with its own names, so the same code
        /// means something else depending on which list is read.
        /// </summary>
        public static DataTable GetListStatus()
        {
            DataTable dt = null;
            dt = GetValueList("cboStatus");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("0", "Tạo mới", "1", "Phát hành", "2", "Hủy phát hành", "3", "Duyệt", "4", "Hủy duyệt", "5", "Hủy");
            }
            return dt;
        }
        /// <summary>
        /// The four fallback codes are words (New, XuatALL, Xuat1P, Close) rather than digits.
        /// </summary>
        public static DataTable GetListStatus_DHB()
        {
            DataTable dt = null;
            dt = GetValueList("cboStatusDHB");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("New", "Tạo mới", "XuatALL", "Đã xuất hết", "Xuat1P", "Đã xuất 1 phần", "Close", "Đóng đơn hàng");
            }


            return dt;
        }
        /// <summary>
        /// Codes 10, 20, 12 and 40 are listed unsorted, and the fallback keeps that order, while
        /// stored rows come back sorted by SapXep.
        /// </summary>
        public static DataTable GetListPolicyType()
        {
            DataTable dt = null;
            dt = GetValueList("cboPolicyType");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("10", "Mua hàng", "20", "Bán hàng", "12", "Cầm đồ", "40", "Vận chuyển");
            }
            return dt;
        }
        /// <summary>
        /// Three fallback pairs: FCL, LCL and K.
        /// </summary>
        public static DataTable GetListLoaiDHVC()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiDHVC");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("FCL", "Full Container Load", "LCL", "Less Container Load", "K", "Khác");
            }
            return dt;
        }
        /// <summary>
        /// Two fallback codes, "1" and "2".
        /// </summary>
        public static DataTable GetListAppRule()
        {
            DataTable dt = null;
            dt = GetValueList("cboAppRule");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("1", "Tuần tự", "2", "Phủ quyết");
            }

            return dt;

        }
        /// <summary>
        /// Two fallback codes, "1" and "2", under cboPhanLoaiPhi.
        /// </summary>
        public static DataTable cboPhanLoaiPhi()
        {
            DataTable dt = null;
            dt = GetValueList("cboPhanLoaiPhi");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("1", "Chi phí mặc định", "2", "Chi phí phân bổ");
            }

            return dt;

        }
        /// <summary>
        /// Two fallback codes, "0" and "1".
        /// </summary>
        public static DataTable GetListAppRuleVoucher()
        {
            DataTable dt = null;
            dt = GetValueList("cboAppRuleVoucher");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("0", "Không áp dụng", "1", "Theo chính sách");
            }

            return dt;

        }
        /// <summary>
        /// Same query as GetTable.
        /// </summary>
        public static DataTable GetListByType(string listType)
        {
            return Db.QueryReturnTable("SELECT * FROM sys_List where ListType=@ListType", "@ListType", SqlDbType.NVarChar, listType);

        }
        /// <summary>
        /// Five fallback codes, "0" to "4".
        /// </summary>
        public static DataTable GetListLoaiDoiTuong()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiDoiTuong");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("0", "Khách hàng", "1", "Nhà cung cấp", "2", "Nhóm khác hàng", "3", "Bộ phận", "4", "Nhân viên");
            }

            return dt;

        }
        /// <summary>
        /// The codes 1, 3, 97 and 99 leave gaps, so a code is not a list position: "97" is the
        /// third entry.
        /// </summary>
        public static DataTable GetListTrangThaiDuyet()
        {
            DataTable dt = null;
            dt = GetValueList("cboTrangThaiDuyet");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("1", "Tạo mới", "3", "Đề nghị duyệt", "97", "Đã duyệt", "99", "Hủy duyệt");
            }

            return dt;

        }

        /// <summary>
        /// Two fallback codes: SoLuong and ThanhTien.
        /// </summary>
        public static DataTable GetListFieldBreakPoint()
        {
            DataTable dt = null;
            dt = GetValueList("cboFieldBreakPoint");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("SoLuong", "Số lượng", "ThanhTien", "Thành tiền");
            }

            return dt;

        }
        /// <summary>
        /// For a row count, &lt;= 0 is the same test as == 0 in the other wrappers.
        /// </summary>
        public static DataTable GetListLoaiCT_FSCT()
        {
            DataTable dt = null;
            dt = GetValueList("cboFSCTLoaiCT");
            if (dt == null || dt.Rows.Count <= 0)
            {
                dt = DbFuncs.DtCodeName("0", "Đơn hàng vận chuyển", "1", "Kế hoạch vận chuyển");
            }

            return dt;

        }
        /// <summary>
        /// Three fallback pairs, with ALL first.
        /// </summary>
        public static DataTable GetList_ApDungKM()
        {
            DataTable dt = null;
            dt = GetValueList("cboApDungKM");
            if (dt == null || dt.Rows.Count <= 0)
            {
                dt = DbFuncs.DtCodeName("ALL", "Áp dụng tất cả", "KH", "Áp dụng cho khách hàng", "NKH", "Áp dụng cho nhóm khách hàng");
            }

            return dt;

        }
        /// <summary>
        /// Three fallback codes: HDBH, HDMH and YCMH.
        /// </summary>
        public static DataTable GetListKBDuyetLoaiCT()
        {
            DataTable dt = null;
            dt = GetValueList("cboKBDuyetLoaiCT");
            if (dt == null || dt.Rows.Count <= 0)
            {
                dt = DbFuncs.DtCodeName("HDBH", "Phiếu giao hàng",
                    "HDMH", "Hóa đơn mua hàng",
                    "YCMH", "Yêu cầu mua hàng");
            }

            return dt;

        }
        /// <summary>
        /// DaDuyet appears in this fallback and also in GetListApproveAction's, but the two lists
        /// are stored under different types.
        /// </summary>
        public static DataTable GetListApproveState()
        {

            DataTable dt = null;
            dt = GetValueList("cboApproveState");
            if (dt == null || dt.Rows.Count <= 0)
            {
                dt = DbFuncs.DtCodeName("Moi", "Yêu cầu xét duyệt",
                    "DaDuyet", "Đã duyệt",
                    "KhongDuyet", "Không duyệt");
            }

            return dt;
        }
        /// <summary>
        /// Four fallback codes, from TaoMoi to HuyDuyet, in that order.
        /// </summary>
        public static DataTable GetListApproveAction()
        {
            DataTable dt = null;
            dt = GetValueList("cboApproveAction");
            if (dt == null || dt.Rows.Count <= 0)
            {
                dt = DbFuncs.DtCodeName("TaoMoi", "Tạo mới",
                    "DeNghi", "Đề nghị duyệt",
                    "DaDuyet", "Đã duyệt",
                    "HuyDuyet", "Hủy duyệt");
            }

            return dt;
        }
        /// <summary>
        /// Reads S00T_LoaiChungTu. An empty string for Module or DoiTuong switches that filter off,
        /// so the default arguments return every row. Module "" with DoiTuong "KH" returns the KH
        /// rows of all modules. Name takes TenLoai_V when the current language is 'v' and TenLoai_E
        /// for any other value. The trailing * adds every table column after Code and Name.
        /// </summary>
        public static DataTable GetListLoaiChungTu(string Module = "", string DoiTuong = "")
        {
            var dt = Db.QueryReturnTable(@"select Code = MaLoai,Name = case when @lang = 'v' then TenLoai_V else TenLoai_E end,* 
from S00T_LoaiChungTu where (Module = @Module or @Module = '') and (DoiTuong = @DoiTuong or @DoiTuong = '') ", "@Module", SqlDbType.NVarChar, Module, "@DoiTuong", SqlDbType.NVarChar, DoiTuong, "@lang", SqlDbType.NVarChar, CurrentUser.Language);
            return dt;

        }
        /// <summary>
        /// Builds seven years from the database server's clock, not the client's. With server year
        /// Y, the query lists Y, Y+1, Y+2, Y+3, Y-1, Y-2 and Y-3 in that sequence, with no ORDER BY
        /// and no column name. Any exception is caught and null is returned, so callers must check
        /// for null.
        /// </summary>
        public static DataTable GetListNamTaiChinh()
        {
            try
            {
                var sql = @"
                       SELECT YEAR(GETDATE())
	UNION ALL
	SELECT YEAR(GETDATE()) + 1 
	UNION ALL
	SELECT YEAR(GETDATE()) + 2 
	UNION ALL
	SELECT YEAR(GETDATE()) + 3 
	UNION ALL
	SELECT YEAR(GETDATE()) -1 
	UNION ALL
	SELECT YEAR(GETDATE()) - 2 
	UNION ALL
	SELECT YEAR(GETDATE()) -3
                    ";
                var listType = "cboNamTC";
                return Db.QueryReturnTable(sql);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Eight fallback pairs, one per region code, from TBB to TNB.
        /// </summary>
        public static DataTable GetListVungMien()
        {
            DataTable dt = null;
            dt = GetValueList("cboVungMien");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("TBB", "Tây bắc bộ", "DBB", "Đông bắc bộ",
                                        "DB-SH", "Đồng bằng sông hồng", "BTB", "Bắc trung bộ", "DH-NTB", "Duyên hải nam trung bộ",
                                        "TN", "Tây nguyên", "ĐNB", "Đông nam bộ", "TNB", "Tây nam bộ");

            }
            return dt;
        }
        /// <summary>
        /// Three fallback pairs whose names begin with a space.
        /// </summary>
        public static DataTable GetListLoaiDMSX()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiDMSX");

            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("SX", " Sản xuất", "BG", " Báo giá", "KH", " Kế hoạch");

            }
            return dt;
        }
        /// <summary>
        /// Two fallback codes: LLR and LTD.
        /// </summary>
        public static DataTable GetLapRapTD_LoaiCT()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiCTRPTD");

            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("LLR", "Lệnh lắp ráp", "LTD", "Lệnh tháo dỡ");

            }
            return dt;
        }
        /// <summary>
        /// Two fallback codes: MTO and MTS.
        /// </summary>
        public static DataTable GetListDNSX_LoaiSX()
        {
            DataTable dt = null;
            dt = GetValueList("cboDNSX_LoaiSX");

            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("MTO", " Sản xuất theo đơn", "MTS", " Sản xuất lưu kho");

            }
            return dt;
        }
        /// <summary>
        /// Two fallback codes: LSX and KHSX.
        /// </summary>
        public static DataTable GetListLoaiLenhSX()
        {
            DataTable dt = null;
            dt = GetValueList("cboLoaiLenhSX");

            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("LSX", "Lệnh sản xuất", "KHSX", "Kế hoạch sản xuất");

            }
            return dt;
        }
        /// <summary>
        /// Shares the codes SX and KH with GetListLoaiDMSX's fallback, but reads its own list type.
        /// </summary>
        public static DataTable GetQTSX_Loai()
        {
            DataTable dt = null;
            dt = GetValueList("cboQTSX_Loai");

            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("SX", "Sản xuất", "GC", "Gia công", "KH", "Kế hoạch");

            }
            return dt;

        }
        /// <summary>
        /// Three fallback codes: MM, NC and GC.
        /// </summary>
        public static DataTable GetChuyenSX_Loai()
        {
            DataTable dt = null;
            dt = GetValueList("cboChuyenSX_Loai");

            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("MM", "Máy móc", "NC", "Nhân công", "GC", "Gia công");

            }
            return dt;

        }
        /// <summary>
        /// Four priority codes, from Thap to KhanCap, in the order given.
        /// </summary>
        public static DataTable GetLSX_DoUuTien()
        {
            DataTable dt = null;
            dt = GetValueList("cboLSX_DoUuTien");

            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("Thap", "Thấp", "BinhThuong", "Bình thường", "Cao", "Cao", "KhanCap", "Khẩn cấp");

            }
            return dt;

        }

        /// <summary>
        /// Five fallback codes, with LCT first, the same code TrangThaiCT uses for its own fallback
        /// row.
        /// </summary>
        public static DataTable GetTrangThai_LSX()
        {
            DataTable dt = null;
            dt = GetValueList("cboTrangThai_LSX");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("LCT", "Lập phiếu", "KHNVL", "Đã ước tính NVL", "BDSX", "Bắt đầu sản xuất", "HT", "Hoàn thành", "Dong", "Đóng lệnh");
            }
            return dt;
        }

        /// <summary>
        /// Two fallback codes: LCT and Dong.
        /// </summary>
        public static DataTable GetQTSX_TrangThai()
        {
            DataTable dt = null;
            dt = GetValueList("cboQTSX_TrangThai");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("LCT", "Lập phiếu", "Dong", "Đóng qtsx");
            }
            return dt;
        }
        /// <summary>
        /// One-entry fallback, code LCT. GetTrangThai_DMSX and GetTrangThai_LPTD have the same
        /// single entry under their own list types.
        /// </summary>
        public static DataTable GetTrangThai_DNSX()
        {
            DataTable dt = null;
            dt = GetValueList("cboTrangThai_DNSX");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("LCT", "Lập phiếu");
            }
            return dt;
        }
        /// <summary>
        /// Reads cboTrangThai_DMSX; the next method reads the list type cboTrangThai_LRTD as
        /// written.
        /// </summary>
        public static DataTable GetTrangThai_DMSX()
        {
            DataTable dt = null;
            dt = GetValueList("cboTrangThai_DMSX");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("LCT", "Lập phiếu");
            }
            return dt;
        }
        public static DataTable GetTrangThai_LPTD()
        {
            DataTable dt = null;
            dt = GetValueList("cboTrangThai_LRTD");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("LCT", "Lập phiếu");
            }
            return dt;
        }
        /// <summary>
        /// The GL_LoaiTaiKhoan fallback has 35 code/name pairs in the order given, and a single
        /// stored row replaces all 35 at once.
        /// </summary>
        public static DataTable GL_LoaiTaiKhoan()
        {
            var dt = GetValueList("GL_LoaiTaiKhoan");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("11", "Tài sản",
                    "111", "Tài sản ngắn hạn",
                    "1111", "Tiền",
                    "1113", "Các khoản phải thu",
                    "1115", "Hàng tồn kho",
                    "1118", "Tài sản ngắn hạn khác",
                    "112", "Đầu tư dài hạn",
                    "113", "Tài sản cố định",
                    "1131", "TSCĐ hữu hình",
                    "1132", "TSCĐ thuê tài chính",
                    "1133", "TSCĐ vô hình",
                    "118", "Tài sản dài hạn khác",
                    "12", "Nguồn vốn",
                    "121", "Nợ phải trả",
                    "1211", "Nợ ngắn hạn",
                    "1212", "Nợ dài hạn",
                    "1219", "Nợ khác",
                    "122", "Vốn chủ sở hữu",
                    "211", "Doanh thu",
                    "215", "Doanh thu tài chính",
                    "217", "Thu nhập khác",
                    "221", "Giá vốn hàng bán",
                    "231", "Chi phí bán hàng",
                    "233", "Chi phí quản lý",
                    "235", "Chi phí tài chính",
                    "237", "Chi phí khác",
                    "31", "Chi phí nguyên, vật liệu",
                    "32", "Chi phí nhân công",
                    "33", "Chi phí máy thi công",
                    "36", "Chi phí gia công",
                    "37", "Chi phí sản xuất chung",
                    "0", "Tài khoản ghi đơn",
                    "4", "Tài khoản xác định KQKD",
                    "5", "Tài khoản trung gian",
                    "6", "Tài khoản số dư ban đầu"
                    );
            }
            return dt;
        }
        /// <summary>
        /// Four fallback codes: NCC, KH, NV and Kho.
        /// </summary>
        public static DataTable GL_LoaiDTCongNo()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiDTCongNo");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("NCC", "Nhà cung cấp", "KH", "Khách hàng", "NV", "Nhân viên", "Kho", "Kho");
            }
            return dt;
        }
        /// <summary>
        /// Two fallback codes: DauVao and DauRa.
        /// </summary>
        public static DataTable GL_LoaiVAT()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiVAT");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("DauVao", "Đầu vào", "DauRa", "Đầu ra");
            }
            return dt;
        }
        public static DataTable GL_LoaiCongNo()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiCongNo");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("PhaiThu", "Phải thu", "PhaiTra", "Phải trả");
            }
            return dt;
        }
        /// <summary>
        /// Three fallback codes, with ALL last.
        /// </summary>
        public static DataTable GL_TaiKhoan_ChonLoaiHangHoa()
        {
            DataTable dt = null;
            dt = GetValueList("GL_TaiKhoan_ChonLoaiHangHoa");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("HH", "Mã hàng", "NHH", "Nhóm hàng", "ALL", "Tất cả");
            }
            return dt;
        }
        /// <summary>
        /// Codes "0" to "2", where "0" is listed first. GL_LoaiDoiTuong_HH uses the same codes
        /// under its own list type.
        /// </summary>
        public static DataTable GL_LoaiDoiTuong_KH()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiDoiTuong_KH");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("0", "Tất cả", "1", "Nhóm khách hàng", "2", "Khách hàng");
            }
            return dt;
        }
        public static DataTable GL_LoaiDoiTuong_HH()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiDoiTuong_HH");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("0", "Tất cả", "1", "Nhóm mặt hàng", "2", "Mặt hàng");
            }
            return dt;
        }

        /// <summary>
        /// Every fallback code here begins with BH_.
        /// </summary>
        public static DataTable GL_LoaiGS_AR()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiGS_AR");
            if (dt == null || dt.Rows.Count == 0)
            {

                dt = DbFuncs.DtCodeName("BH_PHAITHU", "Tài khoản phải thu", "BH_CNDOIHANG", "Công nợ đổi hàng", "BH_TKCK1", "Chiết khấu mặt hàng", "BH_TKCK2", "Chiết khấu tổng đơn", "BH_GIAVON", "Giá vốn bán hàng",
                "BH_DOANHTHU", "Doanh thu bán hàng", "BH_TKPPhi", "Chi phí bán hàng", "BH_BANTRALAI", "Hàng bán trả lại", "BH_TKPPhi", "Chi phí bán hàng", "BH_BANTRALAI", "Hàng bán trả lại",
                "BH_THUEXK", "Thuế xuất khẩu", "BH_THUETTDB", "Thuế tiêu thụ đặc biệt", "BH_THUEVAT", "Thuế giá trị gia tăng", "BH_HANGGOI", "Hàng gởi bán", "BH_HANGGOIDU", "hàng gởi bán. đối ứng", "BH_DTGIAOHANG", "Doanh thu giao hàng", "BH_DTGIAOHANGDU", "Doanh thu giao hàng, đối ứng", "BH_HOAHONGCP", "Hoa hồng chi phí", "BH_HOAHONGPTRA", "Hoa hồng phải trả");
            }
            return dt;
        }

        /// <summary>
        /// Every fallback code here begins with KHO_.
        /// </summary>
        public static DataTable GL_LoaiGS_IV()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiGS_IV");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("KHO_HANGTON", "Hàng tồn kho", "KHO_DCTGLAI", "Điều chỉnh tính giá, lãi", "KHO_DCTGLO", "Điều chỉnh tính giá, lỗ", "KHO_DCKKTHUA", "Điều chỉnh kiểm kê, thừa", "KHO_DCKKTHUA", "Điều chỉnh kiểm kê, thiếu",
                    "KHO_CHUYENKHO", "Chuyển kho", "KHO_HANGGOIBAN", "Hàng gởi bán");
            }
            return dt;
        }

        /// <summary>
        /// Eight fallback pairs, each code beginning with MH_.
        /// </summary>
        public static DataTable GL_LoaiGS_AP()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiGS_AP");
            if (dt == null || dt.Rows.Count == 0)
            {

                dt = DbFuncs.DtCodeName("MH_PHAITRA", "Tài khoản phải trả", "MH_CHIPHI", "Chi phí mua hàng", "MH_TRAHANG", "Trả hàng NCC, điều chỉnh", "MH_TKCK2", "Chiết khấu tổng đơn", "MH_TKCK1", "Chiết khấu mặt hàng",
                "MH_THUENK", "Thuế nhập khẩu", "MH_THUETTDB", "Thuế tiêu thụ đặc biệt", "MH_THUEVAT", "Thuế giá trị gia tăng");
            }
            return dt;
        }
        /// <summary>
        /// Two fallback codes: PB and NPB.
        /// </summary>
        public static DataTable GL_LoaiDTTHCP()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiDTTHCP");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("PB", "Phân bổ", "NPB", "Nhận phân bổ");
            }
            return dt;
        }

        /// <summary>
        /// Three fallback codes: No, Co and SD.
        /// </summary>
        public static DataTable GL_ButToanKC_LoaiGS()
        {
            DataTable dt = null;
            dt = GetValueList("GL_ButToanKC_LoaiGS");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName("No", "Nợ", "Co", "Có", "SD", "Số dư");
            }
            return dt;
        }
        /// <summary>
        /// Six fallback codes: 3, 4, 5, 6, 7 and 9, listed in ascending order, with no entry for 1,
        /// 2 or 8.
        /// </summary>
        public static DataTable GL_LoaiButToanKC()
        {
            DataTable dt = null;
            dt = GetValueList("GL_LoaiButToanKC");
            if (dt == null || dt.Rows.Count == 0)
            {
                dt = DbFuncs.DtCodeName(
                    "3", "Phân bổ từ tài khoản",
                    "4", "Phân bổ từ nhóm tài khoản",
                    "5", "Kết chuyển từ tài khoản",
                    "6", "Kết chuyển từ nhóm tài khoản",
                    "7", "Số dư tài khoản",
                    "9", "Kết chuyển thuế GTGT"

                    );

            }
            return dt;
        }
    }
}
