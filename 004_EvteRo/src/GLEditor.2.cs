/*
 * Extension methods that configure combo boxes used as grid editors. Each sets the data source for
 * the drop-down and an OnSelectedItem handler. The handler copies the picked row's Code, and
 * optionally its Name, into the current grid row.
 */
using TalriRo;
using PrineVo;
using EvteRo.TaiChinh;
using System;
using System.Data;
using System.Linq;


namespace EvteRo
{
    public static class GLEditor
    {
        /// <summary>
        /// fCode is the grid column that receives the account code. fBinding, when given, receives
        /// the account name. type and detail are forwarded to GL_Get_TaiKhoan.
        /// </summary>
        public static void GLComboG_TaiKhoan(this SydaraComboBox cbo, string fCode = "MaTaiKhoan", string fBinding = "", int type = 0, int detail = 1)
        {
            cbo.WithFetchTable(() => Db.FetchTable("GL_Get_TaiKhoan @Lang,@Type,@Detail''"
                , "@Lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language
                , "@Type", SqlDbType.NVarChar, type
                , "@Detail", SqlDbType.Int, detail));
            cbo.ValueColumnName = "Code";
            cbo.DisplayColumnName = "Name";
            // Lets the user open the account catalog from the combo.
            cbo.WithOpenDanhMuc(typeof(DmChungGLLoader));
            cbo.OnSelectedItem = (dr) =>
            {
                var grid = cbo.CurrentGrid;
                // Row 0 and negative rows are skipped, so only a real data row is written.
                if (grid.Row < 1)
                    return;
                if (!grid.AllowEditing)
                    return;
                if (dr != null)
                {
                    // If the target column is missing, nothing is written, not even the editor
                    // text.
                    if (!grid.Cols.Contains(fCode))
                        return;
                    try
                    {
                        // Redraw stays off while the cells are written. The finally block turns it
                        // back on even if a setter throws.
                        grid.Redraw = false;
                        // The open editor text is set as well as the cell, so the editor and the
                        // cell show the same code.
                        grid.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                        grid[grid.Row, fCode] = CoreCols.GetString("Code", dr);
                        if (!string.IsNullOrEmpty(fBinding) || !string.IsNullOrWhiteSpace(fBinding))
                        {
                            grid[grid.Row, fBinding] = CoreCols.GetString("Name", dr);
                        }

                    }
                    finally
                    {
                        grid.Redraw = true;
                    }
                }
            };
        }

        /// <summary>
        /// Lists objects of type 0 in the user's language. Unlike the account combo, it does not
        /// check AllowEditing or suspend redraw.
        /// </summary>
        public static void GLCombo_MaDoiTuong(this SydaraComboBox cbo)
        {
            var SQCommand = "GLS_GetDoiTuong_TheoLoai  @LoaiDoiTuong,@Lang,0";
            cbo.AddSQL(SQCommand);
            cbo.AddParams("@LoaiDoiTuong", SqlDbType.SmallInt, 0);
            cbo.AddParams("@Lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.OnSelectedItem = (dr) =>
            {
                var grid = cbo.CurrentGrid;
                if (grid.Row < 1)
                    return;
                if (dr != null)
                {
                    if (!grid.Cols.Contains("MaDoiTuong"))
                        return;
                    grid.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                    grid[grid.Row, "MaDoiTuong"] = CoreCols.GetString("Code", dr);
                }
            };
        }
    }
}
