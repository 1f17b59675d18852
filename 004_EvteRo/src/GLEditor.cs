/*
 * Adds extension methods that configure grid combo editors for account and object codes. Each
 * method sets the combo's data source. It then installs an OnSelectedItem handler that copies the
 * chosen row's Code, and for accounts optionally its Name, into the grid row being edited. The
 * handler returns without writing when the current row is not a data row or the target column is
 * missing.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using EvteRo.DataSync;
using EvteRo.TaiChinh;
using System;
using System.Data;
using AV = PrineVo.Views.Msg;

namespace EvteRo
{
    public static class GLEditor
    {
        // Cap nhat tai khoan
        public static void GLComboG_TaiKhoan(this FlatGridComboEditor cbo, string fCode = "MaTaiKhoan", string fBinding = "", int type = 0, int detail = 1)
        {
            // The fetch is passed as a delegate, so the query runs when the combo calls it, with
            // the type and detail filters passed through unchanged.
            cbo.WithFetchTable(() => Db.FetchTable("GL_Get_TaiKhoan", "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                "@type", SqlDbType.Int, type, "@detail", SqlDbType.Int, detail));
            cbo.ValueColumnName = "Code";
            cbo.DisplayColumnName = "Name";
            cbo.WithOpenDanhMuc(typeof(DmChungGLLoader));
            cbo.OnSelectedItem = dr =>
            {
                var g = cbo.CurrentGridData;
                // The selection is ignored unless a grid is attached, its current row is a data
                // row, and the grid allows editing.
                if (g == null || !(g.IsDataRow(g.Row) && g.AllowEditing)) return;
                if (dr != null)
                {
                    if (!g.ContainsCol(fCode))
                    {
                        return;
                    }
                    try
                    {
                        // Redraw is turned off while several cells change, and the finally block
                        // turns it back on even if a SetValue throws.
                        g.Redraw = false;
                        g.EditorText = Convert.ToString(dr.GetString("Code"));
                        g.SetValue(g.Row, fCode, dr.GetString("Code"));
                        // The two checks together reduce to IsNullOrEmpty, so Name is written
                        // whenever fBinding is non-empty, including a whitespace-only name such as
                        // " ".
                        if (string.IsNullOrEmpty(fBinding) && string.IsNullOrWhiteSpace(fBinding))
                        {

                        }
                        else
                        {
                            g.SetValue(g.Row, fBinding, dr.GetString("Name"));
                        }

                    }
                    finally
                    {
                        g.Redraw = true;
                    }
                }
            };
        }

        public static void GLCombo_MaDoiTuong(this FlatGridComboEditor cbo)
        {
            // The object type is passed as the parameter @LoaiDoiTuong, bound to 0 below, and the
            // third argument is the literal 0.
            string sql = @"GLS_GetDoiTuong_TheoLoai  @LoaiDoiTuong,@lang,0";
            cbo.AddSQL(sql);
            cbo.AddParams("@LoaiDoiTuong", SqlDbType.SmallInt, 0);
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);

            cbo.OnSelectedItem = dr =>
            {
                var g = cbo.CurrentGridData;
                // Unlike the account combo, this handler does not check AllowEditing, does not
                // suspend redraw, and writes only the MaDoiTuong column.
                if (g == null || g.IsDataRow(g.Row) == false)
                {
                    return;
                }
                if (dr != null)
                {
                    if (!g.ContainsCol("MaDoiTuong"))
                    {
                        return;
                    }
                    g.EditorText = Convert.ToString(dr.GetString("Code"));
                    g.SetValue(g.Row, "MaDoiTuong", dr.GetString("Code"));
                }
            };
        }
    }
}
