using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using PrineVo;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// A storage location picked on the warehouse diagram.
    /// </summary>
    public class ViTriKhoRow
    {
        public string Id { get; set; }
        public string MaDay { get; set; }
        public string MaTang { get; set; }
        public string MaKe { get; set; }
    }

    /// <summary>
    /// One aisle (DayKho) of a warehouse (MaKho) on the location diagram: its locations from
    /// S00T_DMViTriKho, shown as a S01F_ViTriKho_DayCard. Clicking a location calls
    /// OnSelectedViTri.
    /// </summary>
    public class S01F_ViTriKho_DayKho : UserControl
    {
        readonly S01F_ViTriKho_DayCard card = new S01F_ViTriKho_DayCard { Dock = DockStyle.Fill };

        public S01F_ViTriKho_DayKho()
        {
            Height = 220;
            Controls.Add(card);
            card.PositionSelected += (s, e) =>
            {
                var p = e.Position;
                OnSelectedViTri?.Invoke(new ViTriKhoRow { Id = p.Id, MaDay = p.MaDay, MaTang = p.MaTang, MaKe = p.MaKe });
            };
            card.ReloadPositionsAsync = day => Task.Run(() => LoadPositions(day));
        }

        public CodeNameItem DayKho { get; set; }
        public string MaKho { get; set; }
        public Action<ViTriKhoRow> OnSelectedViTri { get; set; }

        protected override async void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (DesignMode || DayKho == null) return;
            var positions = await Task.Run(() => LoadPositions(DayKho.Code));
            await card.BindAsync(DayKho.Code, DayKho.Name, positions, true);
        }

        /// <summary>
        /// Locations of the aisle, ordered by tier then shelf. Stock is the catch-weight stock when
        /// the diagram is set to work in that unit.
        /// </summary>
        List<SoDoKhoViTriItem> LoadPositions(string maDay)
        {
            string colTon = PosThietLap.IV_SodokhoTheoSoLuongCW ? "slcwton" : "SLTon";
            DataTable dt = Db.QueryReturnTable(
$@"SELECT MaViTri, MaDay, MaTang, MaKe, ISNULL({colTon}, 0) AS Ton, ISNULL(SLTonToiDa, 0) AS TonMax,
    DENSE_RANK() OVER (ORDER BY MaTang) AS TangSTT, DENSE_RANK() OVER (ORDER BY MaKe) AS KeSTT
FROM dbo.S00T_DMViTriKho WITH (NOLOCK) WHERE MaKho = @MaKho AND MaDay = @MaDay",
                "@MaKho", SqlDbType.NVarChar, MaKho ?? "", "@MaDay", SqlDbType.NVarChar, maDay ?? "");
            var list = new List<SoDoKhoViTriItem>();
            if (dt == null) return list;
            foreach (DataRow r in dt.Rows)
            {
                list.Add(new SoDoKhoViTriItem
                {
                    Id = Convert.ToString(r["MaViTri"]),
                    MaDay = Convert.ToString(r["MaDay"]),
                    MaTang = Convert.ToString(r["MaTang"]),
                    MaKe = Convert.ToString(r["MaKe"]),
                    Ton = Fields.ToDouble(r["Ton"]),
                    TonMax = Fields.ToDouble(r["TonMax"]),
                    TangSTT = Fields.ToInt(r["TangSTT"]),
                    KeSTT = Fields.ToInt(r["KeSTT"])
                });
            }
            return list;
        }

        /// <summary>
        /// Rereads the aisle after a location was saved and refreshes the locations of that tier
        /// and shelf.
        /// </summary>
        public void ReloadMaViTri(string maTang, string maKe)
        {
            if (DayKho == null) return;
            foreach (var p in LoadPositions(DayKho.Code).Where(x =>
                string.Equals(x.MaTang, maTang, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(x.MaKe, maKe, StringComparison.OrdinalIgnoreCase)))
            {
                card.UpdatePosition(p);
            }
        }
    }
}
