/*
 * Keeps a list of named formulas over DoDai, DoRong and SoLuongCW in SysList under one list type,
 * and evaluates them against a row. LoadCongThuc reads the stored list, falls back to
 * conf/congthuc.xml and then to seven built-in formulas, and writes the rows back through
 * SaveCongThuc when it rebuilt them or saw the SL shorthand. Loading also records the default
 * formula in a static field that the BindCongThucMacDinh overloads copy into empty CongThuc cells,
 * so a load must run before binding has any effect. Calculate expands the D, R and SL shorthands
 * before parsing.
 */
using NLog;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using TalriRo;
using TalriRo.Expressions;
using PrineVo;
using PrineVo.Core.DataFuncs;

namespace EvteRo
{
    public class PosCongThuc
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// One key for both reading (GetCodeNames, GetTable) and writing (Update), so a change here
        /// must stay the same in all three.
        /// </summary>
        private static readonly string listType = "cboPosCongThuc";
        /// <summary>
        /// Empty until LoadCongThuc or GetCboCongThuc meets a row flagged as default; with several
        /// flagged rows the last one wins. While empty, every BindCongThucMacDinh overload does
        /// nothing.
        /// </summary>
        private static string CongThucMacDinh = "";
        private static CalcEngine _calcEngine;
        /// <summary>
        /// Created on first use and then reused by every Calculate call, which resets its
        /// DataContext to the row each time.
        /// </summary>
        private static CalcEngine Calc
        {
            get
            {
                if (_calcEngine == null)
                {
                    _calcEngine = new CalcEngine();
                }
                return _calcEngine;
            }
        }

        /// <summary>
        /// Replaces whole space-separated tokens only: "D * R * SL" becomes "DoDai * DoRong *
        /// SoLuongCW", while a token fused with a bracket, such as "(R", stays as written. A string
        /// without any of the three tokens is returned unchanged, and null gives an empty string.
        /// </summary>
        private static string TranslateBieuThuc(string bieuThuc)
        {
            if (bieuThuc == null) return string.Empty;

            var arrStr = bieuThuc.Split(' ');

            if (arrStr.Contains("D") || arrStr.Contains("R") || arrStr.Contains("SL"))
            {
                return string.Join(" ", arrStr.Select(s =>
                {
                    if ("D".Equals(s))
                    {
                        return "DoDai";
                    }

                    if ("R".Equals(s))
                    {
                        return "DoRong";
                    }

                    if ("SL".Equals(s))
                    {
                        return "SoLuongCW";
                    }

                    return s;
                }));
            }

            return bieuThuc;
        }

        /// <summary>
        /// Reads conf/congthuc.xml under the application path; each row's Code column becomes the
        /// tuple's name, its CongThuc column the translated expression, and MacDinh the default
        /// flag (false when missing). Any exception while reading is swallowed and leaves the list
        /// empty.
        /// </summary>
        private static List<Tuple<string, string, bool>> LoadListCongThuc()
        {
            var lst = new List<Tuple<string, string, bool>>();
            try
            {
                var dt = new DataTable();
                var filePath = Path.Combine(TypeLoader.AppPath, "conf", "congthuc.xml");
                dt.ReadXml(filePath);
                foreach (DataRow r in dt.Rows)
                {
                    var Name = CoreCols.GetString("Code", r);
                    var Code = TranslateBieuThuc(CoreCols.GetString("CongThuc", r));
                    lst.Add(Tuple.Create(Code, Name, CoreCols.GetBool("MacDinh", r, false)));
                }
            }
            catch
            {
            }

            // Reached when the file is missing, unreadable or has no rows; the built-ins make CT1
            // (DoDai * DoRong * SoLuongCW) the default.
            if (!(lst.Count > 0))
            {
                lst = new List<Tuple<string, string, bool>>();
                lst.Add(Tuple.Create("DoDai * DoRong * SoLuongCW", "CT1", true));
                lst.Add(Tuple.Create("DoDai * 2 * SoLuongCW", "CT2", false));
                lst.Add(Tuple.Create("(DoRong + DoDai) * 2 * SoLuongCW", "CT3", false));
                lst.Add(Tuple.Create("(DoRong * 2 * DoDai) * SoLuongCW", "CT4", false));
                lst.Add(Tuple.Create("DoRong * 2 * SoLuongCW", "CT5", false));
                lst.Add(Tuple.Create("DoRong * DoDai", "CT6", false));
                lst.Add(Tuple.Create("2 * DoRong * DoDai * SoLuongCW", "CT7", false));
            }

            return lst;
        }

        /// <summary> Danh sách công thức trong datatable
        /// Name (Sting) | BieuThuc string | MacDinh bool
        /// </summary>
        public static DataTable LoadCongThuc()
        {
            var lst = SysList.GetCodeNames(listType);
            var refreshCache = false;

            var cacheTable = new DataTable();
            cacheTable.AddColumn("Name");
            cacheTable.AddColumn("BieuThuc");
            cacheTable.AddColumn("MacDinh", typeof(bool));

            // Nếu không có công thức
            if (!(lst.Count > 0))
            {
                // Setting refreshCache writes these defaults into SysList, so later calls take the
                // first branch instead of reading the file again.
                lst = LoadListCongThuc();
                refreshCache = true;
            }
            // Nếu có công thức chứa SL thì refesh công thức
            else if (lst.Where(itm => itm.Item1.Contains("SL")).Any())
            {
                refreshCache = true;
            }

            foreach (var tupleItem in lst)
            {
                var bieuThuc = tupleItem.Item1;
                var macDinh = tupleItem.Item3;
                if (macDinh) CongThucMacDinh = bieuThuc;
                var r = cacheTable.NewRow();
                r["BieuThuc"] = tupleItem.Item1;
                r["Name"] = tupleItem.Item2;
                r["MacDinh"] = macDinh;
                cacheTable.Rows.Add(r);
            }

            if (refreshCache)
            {
                // The table handed to SaveCongThuc is the same instance this method returns.
                Utils.Run(() => SaveCongThuc(cacheTable));
            }

            return cacheTable;
        }


        public static void SaveCongThuc(DataTable dt)
        {
            // Clone copies the SysList table's columns but none of its rows, so Update receives
            // only the rows built here; rows with an empty formula are dropped, and the default
            // flag goes into the MultiSelect column.
            var cacheTable = SysList.GetTable(listType).Clone();
            foreach (DataRow r in dt.Rows)
            {
                if (string.IsNullOrEmpty(CoreCols.GetString("BieuThuc", r))) continue;
                var newRow = cacheTable.NewRow();
                newRow["ListType"] = listType;
                newRow["ListCode"] = CoreCols.GetString("BieuThuc", r);
                newRow["ListName"] = CoreCols.GetString("Name", r);
                newRow["MultiSelect"] = CoreCols.GetBool("MacDinh", r, false);
                cacheTable.Rows.Add(newRow);
            }
            SysList.Update(listType, cacheTable);
        }

        public static DataTable GetCboCongThuc(bool aaInsertRowNull = true)
        {
            var dt = LoadCongThuc();
            var cboDt = new DataTable();
            cboDt.AddColumn("Code");
            cboDt.AddColumn("Name");
            // The optional blank first row lets a combo start with no formula chosen.
            if (aaInsertRowNull) cboDt.Rows.Add(cboDt.NewRow());
            foreach (DataRow r in dt.Rows)
            {
                var cboR = cboDt.NewRow();
                cboR["Code"] = CoreCols.GetString("BieuThuc", r);
                cboR["Name"] = CoreCols.GetString("Name", r);
                cboDt.Rows.Add(cboR);
                if (CoreCols.GetBool("MacDinh", r, false))
                {
                    CongThucMacDinh = CoreCols.GetString("BieuThuc", r);
                }
            }

            return cboDt.Copy();
        }

        /// <summary>Bind công thức mặc định vào dòng hiện tại</summary>
        public static void BindCongThucMacDinh(AdaGrid g, string CongThuc = "")
        {
            // Grid rows below 1 are skipped. Otherwise the current row gets the default only when
            // its CongThuc cell is empty, so a formula already chosen is never overwritten.
            if (g.Row < 1) return;
            if (!string.IsNullOrEmpty(CongThucMacDinh) && CoreCols.GetString("CongThuc", g).IsNullOrEmpty())
            {
                CoreCols.SetValue("CongThuc", g, CongThucMacDinh);
            }
        }

        /// <summary>Bind công thức mặc định vào dòng hiện tại (any grid: its current row)</summary>
        public static void BindCongThucMacDinh(IGridData g, string CongThuc = "")
        {
            if (!string.IsNullOrEmpty(CongThucMacDinh) && CoreCols.GetString("CongThuc", g).IsNullOrEmpty())
            {
                CoreCols.SetValue("CongThuc", g, CongThucMacDinh);
            }
        }

        /// <summary>Bind công thức mặc định vào dòng hiện tại</summary>
        public static void BindCongThucMacDinh(DataRow row, string CongThuc = "")
        {
            if (!string.IsNullOrEmpty(CongThucMacDinh) && CoreCols.GetString("CongThuc", row).IsNullOrEmpty())
            {
                CoreCols.SetValue("CongThuc", row, CongThucMacDinh);
            }
        }

        /// <summary>Tính theo công thức</summary>
        public static double Calculate(string bieuThuc, object row)
        {
            try
            {
                Calc.DataContext = row;
                // Any failure, including a result not boxed as double making the unboxing cast
                // throw, is logged and returns 0, so a caller cannot tell a failed formula from a
                // true zero.
                return (double)Calc.Parse(TranslateBieuThuc(bieuThuc)).Evaluate();
            }
            catch (Exception e)
            {
                log.Error("Calculate {0}", e.Message, e);
                return 0;
            }
        }
    }
}
