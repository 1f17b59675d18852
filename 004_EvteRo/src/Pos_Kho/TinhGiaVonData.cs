using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using WelteRex;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// A costing period: one month of one year. Index orders the periods (one per month), so the
    /// period after 12/2024 is 01/2025.
    /// </summary>
    public struct KyGiaVon : IEquatable<KyGiaVon>
    {
        public KyGiaVon(int nam, int thang)
        {
            Nam = nam;
            Thang = thang;
        }

        public int Nam { get; }
        public int Thang { get; }

        public int Index => Nam * 12 + Thang - 1;

        public KyGiaVon Previous() => FromIndex(Index - 1);

        public static KyGiaVon FromIndex(int index) => new KyGiaVon(index / 12, index % 12 + 1);

        public bool Equals(KyGiaVon other) => Index == other.Index;
        public override bool Equals(object obj) => obj is KyGiaVon k && Equals(k);
        public override int GetHashCode() => Index;

        public override string ToString() => Thang.ToString("00") + "/" + Nam;
    }

    public class KyGiaVonEventArgs : EventArgs
    {
        public KyGiaVonEventArgs(KyGiaVon ky, bool daTinh)
        {
            Ky = ky;
            DaTinh = daTinh;
        }

        public KyGiaVon Ky { get; }

        /// <summary>True when the period has already been costed.</summary>
        public bool DaTinh { get; }
    }

    /// <summary>
    /// Data of the monthly costing screen: the costed periods (S00T_TinhGiaVon), the costing run
    /// (S00S_TinhGiaVon_Full) and the cost detail of one period (S00S_ViewGiaVon), the same stores
    /// the older costing screen uses.
    /// </summary>
    public static class TinhGiaVonData
    {
        static int running;

        public static List<KyGiaVon> GetDanhSachKy()
        {
            DataTable dt = Db.QueryReturnTable("SELECT DISTINCT Nam, Thang FROM dbo.S00T_TinhGiaVon WITH (NOLOCK) ORDER BY Nam, Thang");
            var list = new List<KyGiaVon>();
            if (dt == null) return list;
            foreach (DataRow row in dt.Rows)
            {
                int nam = Fields.ToInt(row["Nam"]);
                int thang = Fields.ToInt(row["Thang"]);
                if (thang >= 1 && thang <= 12) list.Add(new KyGiaVon(nam, thang));
            }
            return list;
        }

        /// <summary>
        /// Costs one month. Returns false, without doing anything, while another costing run of
        /// this program is under way.
        /// </summary>
        public static bool TinhGiaVon(int nam, int thang, string user, CancellationToken token)
        {
            if (Interlocked.CompareExchange(ref running, 1, 0) != 0) return false;
            try
            {
                token.ThrowIfCancellationRequested();
                Db.ExecTran(db =>
                {
                    db.ExecProc_NonQuery("S00S_TinhGiaVon_Full", "@Nam", SqlDbType.Int, nam,
                        "@TuThang", SqlDbType.Int, thang, "@DenThang", SqlDbType.Int, thang,
                        "@MaHang", SqlDbType.NVarChar, "", "@User", SqlDbType.NVarChar, user);
                    token.ThrowIfCancellationRequested();
                });
                return true;
            }
            finally
            {
                Interlocked.Exchange(ref running, 0);
            }
        }

        public static DataTable GetChiTiet(int thang, int nam, string user)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S00S_ViewGiaVon", "@Nam", SqlDbType.Int, nam,
                    "@TuThang", SqlDbType.Int, thang, "@DenThang", SqlDbType.Int, thang,
                    "@MaHang", SqlDbType.NVarChar, "", "@User", SqlDbType.NVarChar, user);
            }
        }
    }

    /// <summary>
    /// List of the months, newest first, from the first costed month (or a year back) to the
    /// current month; costed months are marked. Clicking a month raises KySelected.
    /// </summary>
    public class TinhGiaVonKyPanel : Panel
    {
        readonly HashSet<int> daTinh = new HashSet<int>();
        readonly Dictionary<int, Label> items = new Dictionary<int, Label>();
        static readonly Color SelectedBack = Color.FromArgb(224, 231, 255);
        static readonly Color DaTinhText = Color.FromArgb(17, 24, 39);
        static readonly Color ChuaTinhText = Color.FromArgb(156, 163, 175);

        public event EventHandler<KyGiaVonEventArgs> KySelected;

        public KyGiaVon? SelectedKy { get; private set; }
        public KyGiaVon? KyDauTien { get; private set; }
        public KyGiaVon? KyMoiNhat { get; private set; }
        public int DaTinhCount => daTinh.Count;

        public bool IsDaTinh(KyGiaVon ky) => daTinh.Contains(ky.Index);

        /// <summary>Costed periods after ky, oldest first.</summary>
        public List<KyGiaVon> GetKyDaTinhSau(KyGiaVon ky)
            => daTinh.Where(i => i > ky.Index).OrderBy(i => i).Select(KyGiaVon.FromIndex).ToList();

        public void SetData(List<KyGiaVon> danhSach, DateTime now)
        {
            daTinh.Clear();
            foreach (var ky in danhSach) daTinh.Add(ky.Index);
            KyDauTien = daTinh.Count > 0 ? KyGiaVon.FromIndex(daTinh.Min()) : (KyGiaVon?)null;
            KyMoiNhat = daTinh.Count > 0 ? KyGiaVon.FromIndex(daTinh.Max()) : (KyGiaVon?)null;

            int hienTai = new KyGiaVon(now.Year, now.Month).Index;
            int tu = Math.Min(KyDauTien?.Index ?? hienTai - 11, hienTai - 11);
            int den = Math.Max(KyMoiNhat?.Index ?? hienTai, hienTai);

            SuspendLayout();
            Controls.Clear();
            foreach (var lbl in items.Values) lbl.Dispose();
            items.Clear();
            // Docked to the top in reverse order, so the newest month ends up first.
            for (int i = tu; i <= den; i++)
            {
                var ky = KyGiaVon.FromIndex(i);
                bool tinh = daTinh.Contains(i);
                var lbl = new Label
                {
                    Dock = DockStyle.Top,
                    Height = 30,
                    Padding = new Padding(8, 0, 0, 0),
                    TextAlign = ContentAlignment.MiddleLeft,
                    Cursor = Cursors.Hand,
                    Text = "Tháng " + ky + (tinh ? "   ✓ Đã tính" : "   Chưa tính"),
                    ForeColor = tinh ? DaTinhText : ChuaTinhText,
                    Tag = i
                };
                lbl.Click += (s, e) => SelectKy(ky, false);
                items[i] = lbl;
                Controls.Add(lbl);
            }
            ResumeLayout();
            if (SelectedKy.HasValue && items.ContainsKey(SelectedKy.Value.Index)) Highlight(SelectedKy.Value);
            else SelectedKy = null;
        }

        /// <summary>
        /// Selects a period, optionally scrolls it into view, and raises KySelected.
        /// </summary>
        public void SelectKy(KyGiaVon ky, bool autoScroll)
        {
            SelectedKy = ky;
            Highlight(ky);
            if (autoScroll && items.TryGetValue(ky.Index, out var lbl)) ScrollControlIntoView(lbl);
            KySelected?.Invoke(this, new KyGiaVonEventArgs(ky, IsDaTinh(ky)));
        }

        void Highlight(KyGiaVon ky)
        {
            foreach (var item in items)
            {
                item.Value.BackColor = item.Key == ky.Index ? SelectedBack : BackColor;
            }
        }
    }
}
