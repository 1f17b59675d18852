/*
 * Tests pure rule code on in-memory objects, with no database. HopDongService checks contracts,
 * and HopDongWord.Xuat expands a Word template's repeating row. QuyetDinhService.LuongTaiNgay
 * picks the salary source for a day, and ChamCongService.ApDon applies leave orders to a
 * CongThang. Each test builds its inputs here and reads the results from the returned object, the
 * output document or the timesheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using EvteRo.Crm.NhanSu;
using Xunit;

namespace AppManager.Tests
{
    // HR: the labour-contract rules the contract screen checks before saving.
    public class LabourContractTests
    {
        /// <summary>
        /// The fixed-term type shared by the contract tests has DonViThoiHan "T", a default term of
        /// 12 and a maximum of 36. The overlong case checks a term past that maximum.
        /// </summary>
        static readonly LoaiHopDongInfo XacDinh = new LoaiHopDongInfo { MaLoai = HopDongService.MaXacDinhThoiHan, TenLoai = "XDTH", LaHDLD = true, CoThoiHan = true, DonViThoiHan = "T", ThoiHanMacDinh = 12, ThoiHanToiDa = 36 };

        /// <summary>
        /// Builds a contract for NV1 with TrangThai HieuLuc. den may be null for no end date, and
        /// loai defaults to the fixed-term code.
        /// </summary>
        static HopDongInfo Hd(long id, string so, DateTime tu, DateTime? den, string loai = HopDongService.MaXacDinhThoiHan) =>
            new HopDongInfo { ID = id, SoHopDong = so, MaNV = "NV1", MaLoai = loai, NgayHieuLuc = tu, NgayHetHan = den, TrangThai = HopDongService.HieuLuc };

        [Fact]
        public void AFollowOnContractReplacesTheOneInForce()
        {
            var cu = Hd(1, "HD1", new DateTime(2025, 1, 1), new DateTime(2025, 12, 31));
            var moi = Hd(2, "HD2", new DateTime(2025, 7, 1), new DateTime(2026, 6, 30));
            // The new contract starts inside the old one's term. KiemTra accepts it, names the old
            // one as replaced, and its first warning gives the day before the new start as the old
            // contract's end.
            var kq = HopDongService.KiemTra(moi, XacDinh, new[] { cu });
            Assert.True(kq.HopLe);
            Assert.Same(cu, kq.HopDongBiThayThe);
            Assert.Contains("30/06/2025", kq.CanhBao[0]);
        }

        [Fact]
        public void OverlapsAndOverlongTermsAreErrors()
        {
            var sau = Hd(1, "HD9", new DateTime(2025, 12, 31), null);
            // The existing HD9 starts on the new contract's last day, so the two share a day and
            // the error names HD9.
            var kq = HopDongService.KiemTra(Hd(2, "HD2", new DateTime(2025, 1, 1), new DateTime(2025, 12, 31)), XacDinh, new[] { sau });
            Assert.Contains(kq.Loi, l => l.Contains("HD9"));
            // A term of three years and a day is past ThoiHanToiDa 36, and a fixed-term contract
            // with no end date is also rejected.
            Assert.False(HopDongService.KiemTra(Hd(3, "HD3", new DateTime(2025, 1, 1), new DateTime(2028, 1, 1)), XacDinh, null).HopLe);
            Assert.False(HopDongService.KiemTra(Hd(4, "HD4", new DateTime(2025, 1, 1), null), XacDinh, null).HopLe);
        }

        [Fact]
        public void AThirdFixedTermContractMustBeOpenEnded()
        {
            var ds = new List<HopDongInfo>
            {
                Hd(1, "HD1", new DateTime(2022, 1, 1), new DateTime(2022, 12, 31)),
                Hd(2, "TV", new DateTime(2023, 1, 1), new DateTime(2023, 1, 31), HopDongService.MaThuViec),
                Hd(3, "HD2", new DateTime(2023, 2, 1), new DateTime(2024, 1, 31)),
            };
            // The probation contract TV is not counted. After two fixed-term contracts,
            // GoiYLoaiTaiKy proposes the open-ended type for renewing the last one.
            Assert.Equal(HopDongService.MaKhongXacDinhThoiHan, HopDongService.GoiYLoaiTaiKy(ds[2], ds));
            // A third fixed-term contract is still accepted, but the warning cites the 2 contracts
            // before it.
            var kq = HopDongService.KiemTra(Hd(4, "HD3", new DateTime(2024, 2, 1), new DateTime(2025, 1, 31)), XacDinh, ds);
            Assert.True(kq.HopLe);
            Assert.Contains(kq.CanhBao, c => c.Contains("2 hợp đồng"));
        }

        [Fact]
        public void TermsNoticeAndTheContractThatPays()
        {
            // A 12-month default term starting on the 21st ends on the 20th, the day before the
            // same date a year later.
            Assert.Equal(new DateTime(2026, 8, 20), HopDongService.GoiYNgayHetHan(XacDinh, new DateTime(2025, 8, 21)));
            // A span of whole months is given in months and a shorter one in days. Both count the
            // first and the last day, so the 1st to the 15th is 15 days.
            Assert.Equal("12 tháng", HopDongService.ThoiHanText(new DateTime(2025, 1, 1), new DateTime(2025, 12, 31)));
            Assert.Equal("15 ngày", HopDongService.ThoiHanText(new DateTime(2025, 1, 1), new DateTime(2025, 1, 15)));
            // The notice depends on the term: a full 12 months gives 30 days, one day short gives
            // 3, and no end date gives 45.
            Assert.Equal(30, HopDongService.SoNgayBaoTruoc(XacDinh, Hd(1, "A", new DateTime(2025, 1, 1), new DateTime(2025, 12, 31))));
            Assert.Equal(3, HopDongService.SoNgayBaoTruoc(XacDinh, Hd(1, "A", new DateTime(2025, 1, 1), new DateTime(2025, 12, 30))));
            Assert.Equal(45, HopDongService.SoNgayBaoTruoc(XacDinh, Hd(1, "A", new DateTime(2025, 1, 1), null)));

            var het = Hd(1, "A", new DateTime(2025, 1, 1), new DateTime(2025, 6, 30));
            // When a contract that has ended is the only one, ChonHienHanh still returns it, while
            // TaiNgay returns null for a day past its end.
            Assert.Same(het, HopDongService.ChonHienHanh(new[] { het }, new DateTime(2025, 7, 2)));
            Assert.Null(HopDongService.TaiNgay(new[] { het }, new DateTime(2025, 7, 2)));
        }

        // A template whose field row sits in a table nested in a layout table's cell repeats that
        // row only, once per data row (the whole layout row was repeated).
        [Fact]
        public void AFieldRowOfANestedTableRepeatsAlone()
        {
            // The template is a minimal .docx: a zip holding only word/document.xml, written as
            // UTF-8 without a byte-order mark.
            string mau = Path.GetTempFileName(), dich = Path.GetTempFileName();
            using (var zip = new ZipArchive(File.Create(mau), ZipArchiveMode.Create))
            using (var w = new StreamWriter(zip.CreateEntry("word/document.xml").Open(), new UTF8Encoding(false)))
                w.Write("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:tbl><w:tr><w:tc>"
                    + "<w:tbl><w:tr><w:tc><w:p><w:r><w:t>{KhoanLuong.TenKhoan}</w:t></w:r></w:p></w:tc></w:tr></w:tbl><w:p/></w:tc></w:tr></w:tbl></w:body></w:document>");
            var ds = new DataSet();
            ds.Tables.Add("HopDong");
            var kl = ds.Tables.Add("KhoanLuong");
            kl.Columns.Add("TenKhoan");
            kl.Rows.Add("A");
            kl.Rows.Add("B");
            HopDongWord.Xuat(mau, ds, dich);
            string xml;
            using (var zip = new ZipArchive(File.OpenRead(dich)))
            using (var r = new StreamReader(zip.GetEntry("word/document.xml").Open()))
                xml = r.ReadToEnd();
            File.Delete(mau);
            File.Delete(dich);
            // Three <w:tr> tags means the outer row once plus the inner row twice, once each for A
            // and B. Repeating the outer row instead would give four.
            Assert.Equal(3, xml.Split(new[] { "<w:tr>" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("A</w:t>", xml);
            Assert.Contains("B</w:t>", xml);
        }
    }
}

namespace AppManager.Tests
{
    // Payroll: which salary applies on a day, from contracts and salary decisions.
    public class SalaryOnADayTests
    {
        [Fact]
        public void ALaterDecisionOverridesTheContractAnEarlierOneDoesNot()
        {
            var hd = new HopDongInfo { ID = 1, MaNV = "NV1", NgayHieuLuc = new DateTime(2025, 1, 1), TrangThai = HopDongService.HieuLuc, LuongCoBan = 10, LuongDongBH = 8 };
            var tang = new QuyetDinhSuKien { ID = 7, DoiLuong = true, NgayHieuLuc = new DateTime(2025, 6, 1), LuongCoBanCu = 10, LuongCoBanMoi = 12 };
            var cu = new QuyetDinhSuKien { ID = 3, DoiLuong = true, NgayHieuLuc = new DateTime(2024, 6, 1), LuongCoBanMoi = 9 };

            // Before decision 7 takes effect, the contract is the source, giving "HD:1" and its
            // LuongCoBan of 10. The earlier decision cu does not override it.
            var truoc = QuyetDinhService.LuongTaiNgay(new[] { hd }, new[] { tang, cu }, new DateTime(2025, 3, 1), 5, 5);
            Assert.Equal("HD:1", truoc.Nguon);
            Assert.Equal(10, truoc.LuongCoBan);

            // After decision 7 takes effect, it wins with LuongCoBanMoi 12, while LuongDongBH
            // stays at the contract's 8.
            var sau = QuyetDinhService.LuongTaiNgay(new[] { hd }, new[] { tang, cu }, new DateTime(2025, 7, 1), 5, 5);
            Assert.Equal("QD:7", sau.Nguon);
            Assert.Equal(12, sau.LuongCoBan);
            Assert.Equal(8, sau.LuongDongBH);

            // With no contracts and a day before decision 7, the salary is its LuongCoBanCu of 10,
            // with source "QC:7".
            var khongHd = QuyetDinhService.LuongTaiNgay(null, new[] { tang }, new DateTime(2025, 3, 1), 5, 4);
            Assert.Equal("QC:7", khongHd.Nguon);
            Assert.Equal(10, khongHd.LuongCoBan);
        }
    }
}

namespace AppManager.Tests
{
    // Timesheet: leave orders applied to a month.
    public class LeaveOnTheTimesheetTests
    {
        [Fact]
        public void AHalfDayOrderDoesNotStackOnAnotherOrdersFullDay()
        {
            var cong = new CongThang("NV1", 2025, 3);
            // Day 3 already holds a full day of P from leave order 1.
            cong.Dat(3, new[] { new DongCong { KyHieu = "P", SoNgay = 1, DonNghiID = 1 } });
            var nua = new DonNghiApDung { ID = 2, MaNV = "NV1", KyHieu = "P", Buoi = "S", TuNgay = new DateTime(2025, 3, 3), DenNgay = new DateTime(2025, 3, 3) };
            // Applying half-day order 2 to the same day must leave the day's total at 1, not 1.5.
            ChamCongService.ApDon(cong, new DateTime(2025, 1, 1), null, DayOfWeek.Sunday, new HashSet<DateTime>(), nua);
            Assert.Equal(1, ChamCongService.TongNgay(cong[3]));
        }
    }
}
