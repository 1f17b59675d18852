using PrineVo;
using static PrineVo.Views;
using NLog;
using System;
 
using System.Collections.Generic;
 
using System.Data;
using System.Diagnostics;
 
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Xuất HỢP ĐỒNG bằng mẫu Word (.docx): thay các {field} trong mẫu bằng dữ liệu H_HopDong.
    /// </summary>
    public static class HopDongWord
    {
        /// <summary>Thư mục chứa mẫu Word.</summary>
        public static string ThuMucMau { get { return Path.Combine(TypeLoader.AppPath, "BaoCao", "Words"); } }
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>Xuất HỢP ĐỒNG ra Word, mở file sau khi ghi với tên mặc định.</summary>
        public static void XuatVoiHopThoai(IWin32Window owner, long id, string mauMacDinh, string soHD, string tenNV)
        {
            // The default name is soHD + "_" + tenNV. A null soHD becomes "HopDong", and a blank
            // name drops the suffix.
            XuatVoiHopThoai(owner, () => HopDongRepository.DuLieuIn(id), mauMacDinh, (soHD ?? "HopDong") + (string.IsNullOrWhiteSpace(tenNV) ? "" : "_" + tenNV), "hợp đồng");
        }

        /// <summary>
        /// Xuất ra Word: chọn file mẫu (.docx) trong thư mục mẫu → thay {field} bằng dữ liệu từ
        /// <paramref name="layDuLieu"/> → chọn nơi lưu → mở file sau khi ghi.
        /// Dùng chung cho hợp đồng (HopDongLamViec) và các loại khác (in thẻ CCCD...), khác nhau ở tên mẫu/tên file.
        /// </summary>
        public static void XuatVoiHopThoai(IWin32Window owner, Func<DataSet> layDuLieu, string mauMacDinh, string tenFile, string tenVanBan)
        {
            string mau;
            using (OpenFileDialog open = new OpenFileDialog())
            {
                open.Title = "Chọn mẫu " + tenVanBan + " Word (.docx, field dạng {TenField})";
                open.Filter = "Mẫu Word (*.docx)|*.docx";
                if (Directory.Exists(ThuMucMau)) open.InitialDirectory = ThuMucMau;
                // The default template is preselected only if it exists in the template folder.
                if (!string.IsNullOrWhiteSpace(mauMacDinh) && File.Exists(Path.Combine(ThuMucMau, mauMacDinh))) open.FileName = mauMacDinh;
                if (open.ShowDialog(owner) != DialogResult.OK) return;
                mau = open.FileName;
            }

            string dich;
            using (SaveFileDialog save = new SaveFileDialog())
            {
                save.Title = "Lưu " + tenVanBan + " Word";
                save.Filter = "Tài liệu Word (*.docx)|*.docx";
                save.FileName = TenFileAnToan(tenFile) + ".docx";
                save.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (save.ShowDialog(owner) != DialogResult.OK) return;
                dich = save.FileName;
            }

            try
            {
                Tuple<int, List<string>> kq = Xuat(mau, layDuLieu(), dich);
                // Missing fields do not stop the export. The file is still written and opened
                // after the warning.
                if (kq.Item2.Count > 0)
                {
                    Msg.Warning("Đã xuất file nhưng mẫu có field không có dữ liệu (giữ nguyên trong file): " + string.Join(", ", kq.Item2.Select(x => "{" + x + "}")), null);
                }
                // Mở file Word sau khi ghi để xem ngay.
                Process.Start(new ProcessStartInfo(dich) { UseShellExecute = true });
            }
            catch (IOException ex)
            {
                log.Warn("Xuat Word: {0}", ex.Message);
                Msg.Warning("Không ghi được file (file đang mở trong Word?): " + ex.Message, null);
            }
            catch (Exception ex)
            {
                log.Error("Xuat Word {0}: {1}", tenFile, ex.Message);
                Msg.Warning("Không xuất được " + tenVanBan + " ra Word: " + ex.Message, null);
            }
        }

        /// <summary>Hiện hộp thoại danh sách field hợp đồng (= đúng nội dung chép vào clipboard).</summary>
        public static void HienDanhSachField(IWin32Window owner)
        {
            HienDanhSachField(owner, HopDongRepository.MoTaField,
                "Bảng khoản lương (đặt trong một dòng của bảng Word, dòng được lặp theo từng khoản):" + Environment.NewLine
                + "{KhoanLuong.STT}\t{KhoanLuong.MaKhoan}\t{KhoanLuong.TenKhoan}\t{KhoanLuong.Loai}\t{KhoanLuong.SoTien}");
        }

        /// <summary>Hiện hộp thoại danh sách field (chung) với nguồn mô tả và ghi chú về bảng lặp truyền vào.</summary>
        public static void HienDanhSachField(IWin32Window owner, IEnumerable<string> moTaField, string ghiChuBangLap)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string dong in moTaField)
            {
                // Each entry is "Name|Description". Without a pipe, the description is empty.
                string[] p = dong.Split('|');
                sb.Append('{').Append(p[0]).Append("}\t").Append(p.Length > 1 ? p[1] : "").Append(Environment.NewLine);
            }
            if (!string.IsNullOrEmpty(ghiChuBangLap)) sb.Append(Environment.NewLine).Append(ghiChuBangLap);
            // Chép vào clipboard để dán thẳng khi điền file mẫu.
            try { Clipboard.SetText(sb.ToString()); }
            catch (Exception ex) { log.Warn("Clipboard: {0}", ex.Message); }

            Msg.Info("Gõ field vào file Word mẫu (thư mục " + ThuMucMau + "), danh sách đã chép vào clipboard:" + Environment.NewLine + Environment.NewLine + sb, "");
        }

        private static string TenFileAnToan(string ten)
        {
            char[] bad = Path.GetInvalidFileNameChars();
            // Invalid file name characters become '_'. For example, "HD/01" becomes "HD_01". An
            // empty result falls back to "VanBan".
            string s = new string((ten ?? "").Select(c => bad.Contains(c) ? '_' : c).ToArray()).Trim();
            return string.IsNullOrEmpty(s) ? "VanBan" : s;
        }

        /// <summary>
        /// Thay field trong mẫu và ghi ra file.
        /// Dữ liệu vào mẫu bằng {field}:
        ///  - Cột bảng DataSet: {TenCot}                      từ bảng dữ liệu đầu tiên.
        ///  - Bảng phụ (bảng dữ liệu thứ 2 trở đi, tên TênBảng): {TênBảng.TenCột} — gồm {KhoanLuong.STT} {KhoanLuong.TenKhoan}...
        ///  - Dòng bảng được LẶP theo dữ liệu nếu nó chứa field dạng {TênBảng.TenCột}.
        /// Trả về: số chỗ đã thay, danh sách field không tìm thấy giá trị (file mẫu trỏ nhầm).
        /// </summary>
        public static Tuple<int, List<string>> Xuat(string mau, DataSet ds, string dich)
        {
            if (!File.Exists(mau)) throw new FileNotFoundException("Không tìm thấy mẫu Word.", mau);
            // Lookups ignore case, so {sohopdong} fills the column SoHopDong.
            Dictionary<string, string> giaTri = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Bảng dữ liệu đầu tiên: field không tiền tố, vd {SoHopDong} {TenNhanVien}.
            DataTable chinh = ds.Tables.Count > 0 ? ds.Tables[0] : null;
            if (chinh != null && chinh.Rows.Count > 0)
            {
                foreach (DataColumn cot in chinh.Columns)
                    giaTri[cot.ColumnName] = chinh.Rows[0][cot] == DBNull.Value ? "" : Convert.ToString(chinh.Rows[0][cot]);
            }

            // Bảng dữ liệu thứ 2 trở đi: field dạng {TênBảng.TenCột}; nếu dòng mẫu có trường {TênBảng.}
            // thì dòng đó được lặp theo số dòng của bảng.
            List<Tuple<string, List<Dictionary<string, string>>>> bang = new List<Tuple<string, List<Dictionary<string, string>>>>();
            for (int b = 1; b < ds.Tables.Count; b++)
            {
                DataTable dt = ds.Tables[b];
                string tienTo = dt.TableName + ".";
                List<Dictionary<string, string>> dong = new List<Dictionary<string, string>>();
                foreach (DataRow r in dt.Rows)
                {
                    Dictionary<string, string> them = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (DataColumn cot in dt.Columns)
                        them[tienTo + cot.ColumnName] = r[cot] == DBNull.Value ? "" : Convert.ToString(r[cot]);
                    // Có cột SoTienText thì {TênBảng.SoTien} lấy text số tiền.
                    if (them.ContainsKey(tienTo + "SoTienText"))
                        them[tienTo + "SoTien"] = them[tienTo + "SoTienText"];
                    dong.Add(them);
                }
                bang.Add(Tuple.Create(tienTo, dong));
            }

            // The template is copied over the destination and edited in place. If the destination
            // is open in Word, the IOException is reported at the caller.
            File.Copy(mau, dich, true);
            HashSet<string> thieu = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            int tongSo = 0;
            using (FileStream fs = new FileStream(dich, FileMode.Open, FileAccess.ReadWrite))
            using (ZipArchive zip = new ZipArchive(fs, ZipArchiveMode.Update))
            {
                // Only the body, headers and footers are scanned. Fields in footnotes or other
                // parts stay as typed.
                List<ZipArchiveEntry> phan = zip.Entries.Where(e => e.FullName == "word/document.xml"
                    || System.Text.RegularExpressions.Regex.IsMatch(e.FullName, @"^word/(header|footer)\d*\.xml$")).ToList();
                foreach (ZipArchiveEntry entry in phan)
                {
                    XmlDocument xml = new XmlDocument { PreserveWhitespace = true };
                    using (Stream s = entry.Open()) xml.Load(s);
                    XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
                    ns.AddNamespace("w", W);

                    bool daSua = false;
                    // Bảng phụ trước: lặp dòng mẫu theo từng dòng (đầu tiên), mỗi dòng thay field.
                    foreach (Tuple<string, List<Dictionary<string, string>>> ds_ in bang)
                        daSua |= LapDongBang(xml, ns, ds_.Item1, ds_.Item2, thieu);

                    // Đoạn (paragraph) bất kỳ có {field} cấp bảng chính — cả trong bảng, vd ô "{DonVi}".
                    foreach (XmlElement p in xml.SelectNodes("//w:p", ns).Cast<XmlElement>().ToList())
                    {
                        int n = ThayTrongDoan(p, ns, giaTri, null, thieu);
                        tongSo += n;
                        daSua |= n > 0;
                    }

                    // Parts without any replacement are left in the archive untouched.
                    if (!daSua) continue;
                    string ten = entry.FullName;
                    // The entry is deleted and recreated rather than overwritten, so no tail of
                    // the old, longer XML can remain in it.
                    entry.Delete();
                    ZipArchiveEntry moi = zip.CreateEntry(ten, CompressionLevel.Optimal);
                    using (Stream os = moi.Open())
                    using (XmlWriter w = XmlWriter.Create(os, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                        xml.Save(w);
                }
            }
            // The count covers only the main paragraph pass, not repeated rows. Missing names are
            // returned sorted.
            return Tuple.Create(tongSo, thieu.OrderBy(x => x).ToList());
        }

        /// <summary>Lặp dòng (w:tr) chứa {TiềnTố...} theo từng dòng dữ liệu của bảng phụ.</summary>
        private static bool LapDongBang(XmlDocument xml, XmlNamespaceManager ns, string tienTo, List<Dictionary<string, string>> dong, ISet<string> thieu)
        {
            bool daSua = false;
            foreach (XmlElement tr in xml.SelectNodes("//w:tr", ns).Cast<XmlElement>().ToList())
            {
                string noiDung = string.Concat(tr.SelectNodes(".//w:t", ns).Cast<XmlNode>().Select(t => t.InnerText));
                // Text is joined over the whole row, so a prefix split across runs or cells is
                // still found. The match ignores case.
                if (noiDung.IndexOf("{" + tienTo, StringComparison.OrdinalIgnoreCase) < 0) continue;   // dòng không chứa field của bảng phụ
                // A row holding a nested table whose own row has the prefix is left; the nested row repeats instead.
                if (tr.SelectNodes(".//w:tr", ns).Cast<XmlElement>().Any(con => string.Concat(con.SelectNodes(".//w:t", ns).Cast<XmlNode>().Select(t => t.InnerText)).IndexOf("{" + tienTo, StringComparison.OrdinalIgnoreCase) >= 0)) continue;
                XmlNode parent = tr.ParentNode;
                XmlNode chen = tr;
                foreach (Dictionary<string, string> row in dong)
                {
                    // Each data row gets a deep clone, so the template row stays unfilled for the
                    // next clone.
                    XmlElement bmoi = (XmlElement)tr.CloneNode(true);
                    foreach (XmlElement p in bmoi.SelectNodes(".//w:p", ns).Cast<XmlElement>().ToList())
                        ThayTrongDoan(p, ns, row, tienTo, thieu);
                    parent.InsertAfter(bmoi, chen);   // giữ đúng thứ tự dòng
                    chen = bmoi;
                }
                // The template row is removed after its clones. With zero data rows, the row
                // simply disappears from the table.
                parent.RemoveChild(tr);
                daSua = true;
            }
            return daSua;
        }

        /// <summary>Thay field trong MỘT đoạn word (chỉ nhóm thuộc ĐÚNG đoạn đó). tienToLuot != null → bỏ qua field khác tiền tố (chưa thay).</summary>
        private static int ThayTrongDoan(XmlElement p, XmlNamespaceManager ns, IDictionary<string, string> giaTri, string tienToLuot, ISet<string> thieu)
        {
            // Only text whose nearest w:p is this paragraph is taken, so text in a paragraph
            // nested inside it is handled in its own call and never counted twice.
            List<XmlElement> ts = p.SelectNodes(".//w:t", ns).Cast<XmlElement>().Where(t => DoanGanNhat(t) == p).ToList();
            if (ts.Count == 0) return 0;
            string chuThuong = string.Concat(ts.Select(t => t.InnerText));
            if (chuThuong.IndexOf('{') < 0) return 0;
            List<Match> matches = FieldRegex.Matches(chuThuong).Cast<Match>().ToList();
            if (matches.Count == 0) return 0;

            int[] offset = new int[ts.Count];
            int pos = 0;
            for (int i = 0; i < ts.Count; i++) { offset[i] = pos; pos += ts[i].InnerText.Length; }

            int soSua = 0;
            // Thay từ phải sang trái để không lệch vị trí.
            for (int m = matches.Count - 1; m >= 0; m--)
            {
                Match match = matches[m];
                string ten = match.Groups[1].Value;
                string giaTriField;
                if (!giaTri.TryGetValue(ten, out giaTriField))
                {
                    // In a repeated-row pass, main fields and other tables' fields are left as
                    // typed for their own pass. They are not reported missing.
                    if (tienToLuot == null || ten.StartsWith(tienToLuot, StringComparison.OrdinalIgnoreCase))
                        thieu.Add(ten);   
                    continue;
                }

                int bat = match.Index;
                int ket = match.Index + match.Length;
                int iDau = Array.FindLastIndex(offset, x => x <= bat);
                int iCuoi = Array.FindLastIndex(offset, x => x < ket);
                for (int i = iCuoi; i >= iDau; i--)
                {
                    XmlElement t = ts[i];
                    string ctT = t.InnerText;
                    int dauDoan = Math.Max(0, bat - offset[i]);
                    int cuoiDoan = Math.Min(ctT.Length, ket - offset[i]);
                    string truoc = ctT.Substring(0, dauDoan);
                    string sau = ctT.Substring(cuoiDoan);
                    // The value goes into the first run, so it takes that run's formatting. Later
                    // runs keep only their text outside the match.
                    GanChu(t, i == iDau ? truoc + giaTriField + sau : truoc + sau);
                }
                soSua++;
            }
            return soSua;
        }

        /// <summary>Đoạn (w:p) gần nhất bao chữ này.</summary>
        private static XmlElement DoanGanNhat(XmlNode n)
        {
            XmlNode x = n.ParentNode;
            while (x != null && !(x.LocalName == "p" && x.NamespaceURI == W)) x = x.ParentNode;
            return x as XmlElement;
        }

        // Đặt chữ vào w:t chứa placeholder; xuống dòng (\n) thành w:br + w:t mới.
        private static void GanChu(XmlElement t, string chu)
        {
            // CRLF is normalized first. Each extra line adds a w:br and a new w:t in the same run,
            // in order after the anchor.
            string[] dong = (chu ?? "").Replace("\r\n", "\n").Split('\n');
            t.InnerText = dong[0];
            DatPreserve(t);
            XmlNode anchor = t;
            for (int i = 1; i < dong.Length; i++)
            {
                XmlElement br = t.OwnerDocument.CreateElement("w", "br", W);
                t.ParentNode.InsertAfter(br, anchor);
                XmlElement moi = t.OwnerDocument.CreateElement("w", "t", W);
                moi.InnerText = dong[i];
                DatPreserve(moi);
                t.ParentNode.InsertAfter(moi, br);
                anchor = moi;
            }
        }

        private static void DatPreserve(XmlElement t)
        {
            // xml:space="preserve" keeps leading and trailing spaces of the value in Word.
            t.SetAttribute("space", "http://www.w3.org/XML/1998/namespace", "preserve");
        }

        private const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// Names are ASCII letters, digits and underscore, with at most one dotted part. "{Ho Ten}"
        /// or names with Vietnamese diacritics never match. They stay as typed and are not reported
        /// missing.
        /// </summary>
        private static readonly Regex FieldRegex = new Regex(@"\{([A-Za-z0-9_]+(?:\.[A-Za-z0-9_]+)?)\}", RegexOptions.Compiled);
    }
}
