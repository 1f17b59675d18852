/*
 * After an edit in the gItem grid, recomputes that row's TienHang as SoLuong times GiaBan, keeps
 * CK as a percentage and TienCK as an amount consistent with each other, sets ThanhTien to
 * TienHang minus TienCK, then calls TinhTien with both checkbox states. The STCK column records
 * which of CK or TienCK was entered last, so later SoLuong or GiaBan edits keep that value fixed
 * and derive the other. A right-click on a cell can also move the current row.
 */
using TalriRo;
using PrineVo;
using C1.Win.C1FlexGrid;
using System;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : Form
    {
        private void gItem_AfterEdit(object sender, RowColEventArgs e)
        {
            if (gItem.Row > 0)
            {
                if ((gItem.Cols[gItem.Col].Name.ToLower() == "SoLuong".ToLower()) | (gItem.Cols[gItem.Col].Name.ToLower() == "GiaBan".ToLower()))
                {
                    var tien = Fields.ToDouble(Convert.ToDouble(gItem[gItem.Row, "SoLuong"]) * Convert.ToDouble(gItem[gItem.Row, "GiaBan"]), 0d);
                    gItem[gItem.Row, "TienHang"] = tien;
                    var tinhTien = double.MinValue;
                    // With STCK false, CK drives the amount: SoLuong 2 and GiaBan 100 give tien
                    // 200, CK 10 gives TienCK 20 and ThanhTien 180.
                    if (Convert.ToBoolean(gItem[gItem.Row, "STCK"]) == false)
                    {
                        tinhTien = Fields.ToDouble((tien * Convert.ToDouble(gItem[gItem.Row, "CK"])) / 100, 0d);
                        gItem[gItem.Row, "TienCK"] = tinhTien;
                    }
                    else
                    {
                        tinhTien = Convert.ToDouble(gItem[gItem.Row, "TienCK"]);
                        gItem[gItem.Row, "CK"] = (Convert.ToDouble(gItem[gItem.Row, "TienCK"]) * 100) / tien;
                    }

                    gItem[gItem.Row, "ThanhTien"] = tien - tinhTien;
                    TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                }
                else if (gItem.Cols[gItem.Col].Name.ToLower() == "TienCK".ToLower())
                {
                    var tien = Fields.ToDouble(Convert.ToDouble(gItem[gItem.Row, "SoLuong"]) * Convert.ToDouble(gItem[gItem.Row, "GiaBan"]), 0d);
                    gItem[gItem.Row, "TienHang"] = tien;
                    gItem[gItem.Row, "CK"] = (Convert.ToDouble(gItem[gItem.Row, "TienCK"]) * 100) / tien;
                    gItem[gItem.Row, "ThanhTien"] = tien - Convert.ToDouble(gItem[gItem.Row, "TienCK"]);
                    // Marks TienCK as the fixed value, so later SoLuong or GiaBan edits recompute
                    // CK from it.
                    gItem[gItem.Row, "STCK"] = true;
                    TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                }
                else if (gItem.Cols[gItem.Col].Name.ToLower() == "CK".ToLower())
                {
                    var tien = Fields.ToDouble(Convert.ToDouble(gItem[gItem.Row, "SoLuong"]) * Convert.ToDouble(gItem[gItem.Row, "GiaBan"]), 0d);
                    gItem[gItem.Row, "TienHang"] = tien;
                    gItem[gItem.Row, "TienCK"] = (tien * Convert.ToDouble(gItem[gItem.Row, "CK"])) / 100;
                    gItem[gItem.Row, "ThanhTien"] = tien - Convert.ToDouble(gItem[gItem.Row, "TienCK"]);
                    // Makes the percentage the fixed source again for later SoLuong or GiaBan
                    // edits.
                    gItem[gItem.Row, "STCK"] = false;
                    TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                }
            }
        }

        private void gItem_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var hti = gItem.HitTest(e.X, e.Y);
                // The current row moves only when the clicked row is not already selected, so
                // right-clicking inside a multi-row selection leaves it intact.
                if (hti.Type == HitTestTypeEnum.Cell && !gItem.Rows[hti.Row].Selected)
                    gItem.Row = hti.Row;
            }
        }
    }
}
