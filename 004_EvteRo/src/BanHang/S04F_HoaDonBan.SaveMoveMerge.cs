/*
 * Handles the invoice work for a table on the sales form: saving the current invoice, moving it to
 * another table, and merging it into another table's open invoice. LuuHoaDon writes the four
 * working tables (invoice header, invoice items, return header, return items) as new rows in one
 * transaction, deletes this ID1's rows from the matching _tmp tables, and then resets the form.
 * ChuyenBan and GopBan check the chosen target table. When the area changes they can reprice items
 * through GetPrice, then find the target's cell in gTable so SetColorTable can recolour it. GopBan
 * also loads the target's temp invoice over the form's tables, merges the previous rows into it,
 * deletes the source temp invoice through Delete_SaleInvoiceTemp, and logs the merge.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : Form
    {
        /// <summary>
        /// Saves the open invoice and any customer return attached to it. dtInfo.Rows[0] is read
        /// with no guard, so dtInfo must hold at least one row before this is called. Exceptions
        /// from the preparation steps or from the reset after saving go to the outer catch and are
        /// reported through Msg.SaveError.
        /// </summary>
        private void LuuHoaDon()
        {
            try
            {
                // Field3 holds the invoice date as edited. When it parses as a date, it overwrites
                // NgayLap and NgayHT on the invoice header and, if there is one, on the return
                // header, so both saved records carry the same date. When it does not parse, both
                // fields keep whatever values they already had.
                if (Information.IsDate(this.dtInfo.Rows[0]["Field3"]))
                {
                    this.dtInfo.Rows[0]["NgayLap"] = Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]);
                    this.dtInfo.Rows[0]["NgayHT"] = Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]);
                    if (this.dtReturnInfo.Rows.Count > 0)
                    {
                        this.dtReturnInfo.Rows[0]["NgayLap"] = Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]);
                        this.dtReturnInfo.Rows[0]["NgayHT"] = Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]);
                    }
                }

                // The save works on copies, so the row-state changes and ID stamping below never
                // touch the tables bound to the form.
                DataTable dtInfoCopy = this.dtInfo.Copy();
                DataTable dtItemCopy = this.dtItem.Copy();
                DataTable dtInfoValue = this.dtReturnInfo.Copy();
                DataTable dtItemValue = this.dtReturnItem.Copy();

                // Every return row is stamped with the form's current ID1, and the return header
                // also gets ID2, so the saved return carries the same keys as the invoice.
                foreach (DataRow drReturnItemRow in dtItemValue.Rows)
                {
                    drReturnItemRow["ID1"] = this.txtID1.Text;
                }
                foreach (DataRow drReturnInfoRow in dtInfoValue.Rows)
                {
                    drReturnInfoRow["ID1"] = this.txtID1.Text;
                    drReturnInfoRow["ID2"] = this.txtID2.Text;
                }

                // AcceptChanges turns every remaining row Unchanged and drops rows marked Deleted.
                // SetAdded only accepts Unchanged rows, so that order is required. Marking every
                // row Added makes UpdateTable treat each row as new, not as an edit of an existing
                // record.
                dtInfoCopy.AcceptChanges(); foreach (DataRow drInfoRow in dtInfoCopy.Rows) drInfoRow.SetAdded();
                dtItemCopy.AcceptChanges(); foreach (DataRow drItemRow in dtItemCopy.Rows) drItemRow.SetAdded();
                dtInfoValue.AcceptChanges(); foreach (DataRow drValueInfoRow in dtInfoValue.Rows) drValueInfoRow.SetAdded();
                dtItemValue.AcceptChanges(); foreach (DataRow drValueItemRow in dtItemValue.Rows) drValueItemRow.SetAdded();

                // All writes below run inside one Db.ExecTran call. The second delegate receives
                // any exception thrown inside it.
                Db.ExecTran(delegate (DbExecutor db)
                {
                    // An invoice with no item rows and TrangThai equal to 1 gets a fresh ID2 from
                    // GetID2 before the header is written. The same condition is tested again at
                    // the end, so the counter is only advanced for an invoice that actually took a
                    // new ID2.
                    if (dtItemCopy.Rows.Count == 0 && Operators.ConditionalCompareObjectEqual(dtInfoCopy.Rows[0]["TrangThai"], 1, false))
                    {
                        this.GetID2();
                        dtInfoCopy.Rows[0]["ID2"] = this.txtID2.Text;
                    }
                    // The header and item copies are written first, then the return copies. The
                    // temp rows are only deleted after all four writes in the same transaction.
                    db.UpdateTable("select * from S04T_HOADONBAN_INFO", dtInfoCopy);
                    db.UpdateTable("select * from S04T_HOADONBAN_ITEM", dtItemCopy);
                    db.UpdateTable("select * from S04T_PhieuTraHangKH_INFO", dtInfoValue);
                    db.UpdateTable("select * from S04T_PhieuTraHangKH_ITEM", dtItemValue);

                    // Clears this invoice's working rows, matched by ID1, from the four _tmp
                    // tables. In each pair the item table is cleared before its header table.
                    db.ExecNonQuery("delete S04T_HOADONBAN_ITEM_tmp where ID1=@ID1", new object[]
					{
						"@ID1",
						SqlDbType.NVarChar,
						this.txtID1.Text
					});
                    db.ExecNonQuery("delete S04T_HOADONBAN_INFO_tmp where ID1=@ID1", new object[]
					{
						"@ID1",
						SqlDbType.NVarChar,
						this.txtID1.Text
					});

                    db.ExecNonQuery("delete S04T_PhieuTraHangKH_ITEM_tmp where ID1=@ID1", new object[]
					{
						"@ID1",
						SqlDbType.NVarChar,
						this.txtID1.Text
					});
                    db.ExecNonQuery("delete S04T_PhieuTraHangKH_INFO_tmp where ID1=@ID1", new object[]
					{
						"@ID1",
						SqlDbType.NVarChar,
						this.txtID1.Text
					});

                    // Advances the ID2 counter through the same db executor, so the increment
                    // belongs to the same transaction as the inserts that used the new ID2.
                    if (dtItemCopy.Rows.Count == 0 && Operators.ConditionalCompareObjectEqual(dtInfoCopy.Rows[0]["TrangThai"], 1, false))
                    {
                        this.Counter.IncreID2(db);
                    }
                }, delegate (Exception ex)
                {
                    Msg.SaveError(ex);
                }, null);
                // Resets the form for the next invoice. The four working tables are emptied and
                // the item grid is rebound. A new blank header row is added and held in drInfo, so
                // dtInfo.Rows[0] exists again for the next save.
                this.dtInfo.Rows.Clear();
                this.dtItem.Rows.Clear();
                this.dtReturnInfo.Rows.Clear();
                this.dtReturnItem.Rows.Clear();
                this.gItem.DataSource = this.dtItem;
                this.FormatGrid_Item();
                this.drInfo = this.dtInfo.NewRow();
                this.dtInfo.Rows.Add(this.drInfo);
                this.RefreshDataControl();
                // Recolours the cell of the table that was just saved, passing status -1.
                this.SetColorTable(this.iTableRow, this.iTableCol, -1);
                Msg.SaveOk(null);
            }
            catch (Exception ex2)
            {
                Msg.SaveError(ex2);
            }
        }

        /// <summary>
        /// Moves the open invoice to the table picked in cboBanChuyen and cboKhuVucChuyen. Prices
        /// are changed only if the area changes and the user agrees. The item rows are not saved
        /// here; only the form fields and the table grid colouring change.
        /// </summary>
        private void ChuyenBan()
        {
            if (this.cboBanChuyen.DataSource.Rows.Count == 0)
            {
                return;
            }
            // The filter is built by joining strings around the selected value. The selected code
            // must exist in the combo's own data, otherwise the move stops with a warning.
            if (this.cboBanChuyen.DataSource.Select("Code='" + this.cboBanChuyen.SelectedValue + "'").Length == 0)
            {
                Msg.Warning("Bàn chọn để chuyển - gộp không hợp lệ!", null);
                return;
            }
            // Calls ToString on both SelectedValue properties, so both must be non-null when this
            // runs. A value that is blank after trimming stops the move with a warning.
            if (this.cboKhuVucChuyen.SelectedValue.ToString().Trim().Length == 0 || this.cboBanChuyen.SelectedValue.ToString().Trim().Length == 0)
            {
                Msg.Warning("Khu vực - bàn không được để trống!", null);
                return;
            }
            string sMaBanCu;
            string sKhuVucCu;
            string sMaBanNew;
            string sKhuVucChuyen;
            // iStatus is fixed at 1, so the pricing code below always takes its last else branch
            // and asks GetPrice for the price at the current clock hour and minute.
            int iStatus = 1;
            // The price check runs only when the target area differs from the area shown in
            // lblKhuVucChon. A move inside the same area keeps every price and only changes the
            // table code.
            if (Operators.ConditionalCompareObjectNotEqual(this.lblKhuVucChon.Text, this.cboKhuVucChuyen.SelectedValue, false))
            {
                bool isNotEqual = false;
                foreach (DataRow drItem in this.dtItem.Rows)
                {
                    // Rows whose MaHang is TienGio or TienGio2 (in any letter case) are skipped,
                    // both here and when repricing, so they always keep their current GiaBan.
                    if (drItem["MaHang"].ToString().ToLower() == "TienGio".ToLower() || drItem["MaHang"].ToString().ToLower() == "TienGio2".ToLower())
                    {
                        continue;
                    }
                    double price;
                    if (iStatus == 0)
                    {
                        if (this.dtInfo.Rows.Count > 0)
                        {
                            if (Information.IsDate(this.dtInfo.Rows[0]["Field3"]))
                            {
                                price = Fields.ToDouble(GetPrice(Convert.ToString(drItem["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]).Hour, Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]).Minute), 0);
                            }
                            else
                            {
                                price = Fields.ToDouble(GetPrice(Convert.ToString(drItem["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                            }
                        }
                        else
                        {
                            price = Fields.ToDouble(GetPrice(Convert.ToString(drItem["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                        }
                    }
                    else
                    {
                        price = Fields.ToDouble(GetPrice(Convert.ToString(drItem["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                    }
                    // The late-bound comparison checks the new-area price against the stored
                    // GiaBan. The first row that differs ends the scan, and only then is the user
                    // asked whether to reprice.
                    if (Operators.ConditionalCompareObjectNotEqual(price, drItem["GiaBan"], false))
                    {
                        isNotEqual = true;
                        break;
                    }
                }
                // On Yes, every row other than the TienGio rows is repriced, including rows whose
                // price did not change.
                if (isNotEqual && Msg.Question("Bạn có muốn tính giá theo khu vực mới?", "") == DialogResult.Yes)
                {
                    foreach (DataRow drValue in this.dtItem.Rows)
                    {
                        if (drValue["MaHang"].ToString().ToLower() == "TienGio".ToLower() || drValue["MaHang"].ToString().ToLower() == "TienGio2".ToLower())
                        {
                            continue;
                        }
                        double giaban1;
                        double thanhtien;
                        if (iStatus == 0)
                        {
                            if (this.dtInfo.Rows.Count > 0)
                            {
                                if (Information.IsDate(this.dtInfo.Rows[0]["Field3"]))
                                {
                                    giaban1 = Fields.ToDouble(GetPrice(Convert.ToString(drValue["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]).Hour, Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]).Minute), 0);
                                }
                                else
                                {
                                    giaban1 = Fields.ToDouble(GetPrice(Convert.ToString(drValue["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                                }
                            }
                            else
                            {
                                giaban1 = Fields.ToDouble(GetPrice(Convert.ToString(drValue["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                            }
                        }
                        else
                        {
                            giaban1 = Fields.ToDouble(GetPrice(Convert.ToString(drValue["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                        }
                        drValue["GiaBan"] = giaban1;
                        // ThanhTien is GiaBan × SoLuong minus a discount of CK percent. For
                        // example, a price of 50000 and SoLuong 2 give 100000; with CK 10, TienCK
                        // is 10000 and ThanhTien is 90000.
                        thanhtien = Fields.ToDouble(Operators.MultiplyObject(drValue["GiaBan"], drValue["SoLuong"]), 0);
                        drValue["TienCK"] = Operators.DivideObject(Operators.MultiplyObject(thanhtien, drValue["CK"]), 100);
                        drValue["ThanhTien"] = Operators.SubtractObject(thanhtien, drValue["TienCK"]);
                    }
                }
                // Keeps the old and new table and area codes before the text boxes are overwritten
                // with the target values.
                sMaBanCu = this.txtMaBan.Text;
                sKhuVucCu = this.txtMaKV.Text;
                sMaBanNew = Convert.ToString(this.cboBanChuyen.SelectedValue);
                sKhuVucChuyen = Convert.ToString(this.cboKhuVucChuyen.SelectedValue);

                this.txtMaBan.Text = Convert.ToString(this.cboBanChuyen.SelectedValue);
                this.txtMaKV.Text = Convert.ToString(this.cboKhuVucChuyen.SelectedValue);
                this.txtAreaName.Text = Convert.ToString(this.cboKhuVucChuyen.SelectedName);

                // The label shows the table code and the area name, separated by " - ".
                this.lblCurrentBanKhuVuc.Text = this.txtMaBan.Text + " - " + this.txtAreaName.Text;

            }
            else
            {
                sMaBanCu = this.txtMaBan.Text;
                sKhuVucCu = this.txtMaKV.Text;
                sMaBanNew = Convert.ToString(this.cboBanChuyen.SelectedValue);
                sKhuVucChuyen = this.txtMaKV.Text;
                this.txtMaBan.Text = Convert.ToString(this.cboBanChuyen.SelectedValue);
            }
            // Recolours the previously selected cell with status -1 before the search below may
            // move iTableRow and iTableCol to the new table's cell.
            this.SetColorTable(this.iTableRow, this.iTableCol, -1);
            this.isFindTable = false;
            int fixedRows = this.gTable.Rows.Fixed;
            int lastRow = this.gTable.Rows.Count - 1;
            // Scans gTable for the cell holding the new table code. Grouping node rows are
            // skipped, and so are rows whose MaKV is null, empty, or from a different area than
            // txtMaKV.
            for (int i = fixedRows; i <= lastRow; i = checked(i + 1))
            {
                if (!this.gTable.Rows[i].IsNode && !Information.IsDBNull(this.gTable[i, "MaKV"]) && (!Operators.ConditionalCompareObjectEqual(this.gTable[i, "MaKV"], string.Empty, false) && Operators.ConditionalCompareObjectEqual(this.gTable[i, "MaKV"], this.txtMaKV.Text, false)))
                {
                    // Table codes are read from column index 3 onward. The first three columns are
                    // never compared against txtMaBan.
                    int fixedCols = 3;
                    int lastCol = this.gTable.Cols.Count - 1;
                    for (int j = fixedCols; j <= lastCol; j = checked(j + 1))
                    {
                        if (!Information.IsDBNull(this.gTable[i, j]) && Operators.CompareString(this.gTable[i, j].ToString(), string.Empty, false) != 0 && Operators.ConditionalCompareObjectEqual(this.gTable[i, j], this.txtMaBan.Text, false))
                        {
                            this.iTableRow = i;
                            this.iTableCol = j;
                            this.isFindTable = true;
                            break;
                        }
                    }
                    // isFindTable only serves to leave the outer loop and is reset right away, so
                    // it is false after the search. If no cell matches, iTableRow and iTableCol
                    // keep their old values.
                    if (this.isFindTable)
                    {
                        this.isFindTable = false;
                        break;
                    }
                }
            }
            // The cell status is 1 when any item row has TrangThai 1 or 2. Otherwise it is 0,
            // including when dtItem has no rows.
            int nTableStatus = 0;
            foreach (DataRow drChecking in this.dtItem.Rows)
            {
                if (Operators.ConditionalCompareObjectEqual(drChecking["TrangThai"], 1, false))
                {
                    nTableStatus = 1;
                    break;
                }
                if (Operators.ConditionalCompareObjectEqual(drChecking["TrangThai"], 2, false))
                {
                    nTableStatus = 1;
                    break;
                }
            }
            this.SetColorTable(this.iTableRow, this.iTableCol, nTableStatus);
            this.isChuyenGop = true;

        }

        /// <summary>
        /// Looks up the selling price of DishID in area AreaID at the given hour and minute.
        /// Parameters are passed as triples of name, SQL type and value.
        /// </summary>
        public static object GetPrice(string DishID, string AreaID, int Hour, int Min)
        {
            try
            {
                DataTable dtDonGia = Db.FetchTable("S00S_GetDonGia_HangHoa", new object[]
				{
					"@AreaID",
					SqlDbType.NVarChar,
					AreaID,
					"@hour",
					SqlDbType.Int,
					Hour,
					"@min",
					SqlDbType.Int,
					Min,
					"@DishID",
					SqlDbType.NVarChar,
					DishID
				});
                // The price is the first column of the first returned row. If nothing is returned,
                // the user is warned and 0 is returned. Callers run this once per item, so a
                // missing price setup can show the warning once for each item.
                bool hasPrice = dtDonGia.Rows.Count > 0;
                object result;
                if (hasPrice)
                {
                    result = dtDonGia.Rows[0][0];
                }
                else
                {
                    Msg.Warning("Bạn chưa thiết lập thời điểm giá bán vui lòng kiểm tra lại", null);
                    result = 0;
                }
                return result;
            }
            catch
            {
                // Any failure in the lookup shows the same warning, and the method falls through
                // to return 0, so callers always get a value.
                Msg.Warning("Bạn chưa thiết lập thời điểm giá bán vui lòng kiểm tra lại", null);
            }
            return 0;
        }

        /// <summary>
        /// Merges the open invoice into the invoice already open on the table picked in
        /// cboBanChuyen and cboKhuVucChuyen. The target's temp invoice becomes the form's working
        /// data, and the current item and return rows are added into it. The checks at the start
        /// are the same as in ChuyenBan.
        /// </summary>
        private void GopBan()
        {
            if (this.cboBanChuyen.DataSource.Rows.Count == 0)
            {
                return;
            }
            // Builds the same Code filter as ChuyenBan through late-bound string addition. The
            // selected code must appear in the combo's data.
            if (this.cboBanChuyen.DataSource.Select(Convert.ToString(Operators.AddObject(Operators.AddObject("Code='", this.cboBanChuyen.SelectedValue), "'"))).Length == 0)
            {
                Msg.Warning("Bàn chọn để chuyển - gộp không hợp lệ!", null);
                return;
            }
            if (this.cboKhuVucChuyen.SelectedValue.ToString().Trim().Length == 0 || this.cboBanChuyen.SelectedValue.ToString().Trim().Length == 0)
            {
                Msg.Warning("Khu vực - bàn không được để trống!", null);
                return;
            }
            string oldTableId;
            string oldAreaId;
            string newTableId;
            string newAreaId;
            if (Operators.ConditionalCompareObjectNotEqual(this.lblKhuVucChon.Text, this.cboKhuVucChuyen.SelectedValue, false))
            {
                // The current item and return tables are copied first, because
                // GetData_SaleInvoice_Temp replaces all four form tables by ref with the target
                // table's temp invoice.
                DataTable dtTableValue = this.dtItem.Copy();
                DataTable dtTableInfoValue = this.dtReturnInfo.Copy();
                DataTable dtTableItemValue = this.dtReturnItem.Copy();
                // iStatus is 0 here, so prices use the hour and minute from the target invoice's
                // Field3 when it is a date, and the current clock time otherwise.
                int iStatus = 0;
                GetData_SaleInvoice_Temp(Convert.ToString(this.cboBanChuyen.SelectedValue), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), this.Lang, ref this.dtInfo, ref this.dtItem, ref this.dtReturnInfo, ref this.dtReturnItem);
                bool isNotEqual = false;
                // The source rows in the copy are compared against the target area's prices.
                // Unlike ChuyenBan, TienGio rows are not skipped here.
                foreach (DataRow drItem in dtTableValue.Rows)
                {
                    double price;
                    if (iStatus == 0)
                    {
                        if (this.dtInfo.Rows.Count > 0)
                        {
                            if (Information.IsDate(this.dtInfo.Rows[0]["Field3"]))
                            {
                                price = Fields.ToDouble(GetPrice(Convert.ToString(drItem["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]).Hour, Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]).Minute), 0);
                            }
                            else
                            {
                                price = Fields.ToDouble(GetPrice(Convert.ToString(drItem["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                            }
                        }
                        else
                        {
                            price = Fields.ToDouble(GetPrice(Convert.ToString(drItem["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                        }
                    }
                    else
                    {
                        price = Fields.ToDouble(GetPrice(Convert.ToString(drItem["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                    }
                    if (Operators.ConditionalCompareObjectNotEqual(price, drItem["GiaBan"], false))
                    {
                        isNotEqual = true;
                        break;
                    }
                }
                if (isNotEqual && Msg.Question("Bạn có muốn tính giá theo khu vực mới?", "") == DialogResult.Yes)
                {
                    // Only the source copy is repriced. Rows already on the target invoice keep
                    // their prices. The discount arithmetic is the same as in ChuyenBan.
                    foreach (DataRow drValue in dtTableValue.Rows)
                    {
                        double giaban1;
                        double thanhtien;
                        if (iStatus == 0)
                        {
                            if (this.dtInfo.Rows.Count > 0)
                            {
                                if (Information.IsDate(this.dtInfo.Rows[0]["Field3"]))
                                {
                                    giaban1 = Fields.ToDouble(GetPrice(Convert.ToString(drValue["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]).Hour, Convert.ToDateTime(this.dtInfo.Rows[0]["Field3"]).Minute), 0);
                                }
                                else
                                {
                                    giaban1 = Fields.ToDouble(GetPrice(Convert.ToString(drValue["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                                }
                            }
                            else
                            {
                                giaban1 = Fields.ToDouble(GetPrice(Convert.ToString(drValue["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                            }
                        }
                        else
                        {
                            giaban1 = Fields.ToDouble(GetPrice(Convert.ToString(drValue["MaHang"]), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), DateTime.Now.Hour, DateTime.Now.Minute), 0);
                        }
                        drValue["GiaBan"] = giaban1;
                        thanhtien = Fields.ToDouble(Operators.MultiplyObject(drValue["GiaBan"], drValue["SoLuong"]), 0);
                        drValue["TienCK"] = Operators.DivideObject(Operators.MultiplyObject(thanhtien, drValue["CK"]), 100);
                        drValue["ThanhTien"] = Operators.SubtractObject(thanhtien, drValue["TienCK"]);
                    }
                }
                // SetDataControl runs after the target invoice is loaded. MergeTable then folds
                // the source item rows and source return rows into the target's tables.
                this.SetDataControl();
                this.MergeTable(ref this.dtItem, dtTableValue);
                this.MergeTable(ref this.dtReturnItem, dtTableItemValue);
                // A return header is created only when there are merged return rows, the target
                // has no return header, and the source had one. The source's first header row is
                // copied, and its ID1, MaKV and MaBan are replaced with the form's current values.
                if (this.dtReturnItem.Rows.Count > 0 && this.dtReturnInfo.Rows.Count == 0 && dtTableInfoValue.Rows.Count > 0)
                {
                    DataRow drNewReturnInfo = this.dtReturnInfo.NewRow();
                    drNewReturnInfo.ItemArray = dtTableInfoValue.Rows[0].ItemArray;
                    drNewReturnInfo["ID1"] = this.txtID1.Text;
                    drNewReturnInfo["MaKV"] = this.txtMaKV.Text;
                    drNewReturnInfo["MaBan"] = this.txtMaBan.Text;
                    this.dtReturnInfo.Rows.Add(drNewReturnInfo);
                }
                // These codes are passed to the merge log below.
                oldTableId = this.txtMaBan.Text;
                oldAreaId = this.txtMaKV.Text;
                newTableId = Convert.ToString(this.cboBanChuyen.SelectedValue);
                newAreaId = Convert.ToString(this.cboKhuVucChuyen.SelectedValue);
                this.txtMaBan.Text = Convert.ToString(this.cboBanChuyen.SelectedValue);
                this.txtMaKV.Text = Convert.ToString(this.cboKhuVucChuyen.SelectedValue);
                // The area name is taken from aaValueName here, where ChuyenBan uses SelectedName.
                this.txtAreaName.Text = Convert.ToString(this.cboKhuVucChuyen.aaValueName);
            }
            else
            {
                DataTable dtTableValue = this.dtItem.Copy();
                DataTable dtTableInfoValue = this.dtReturnInfo.Copy();
                DataTable dtTableItemValue = this.dtReturnItem.Copy();
                GetData_SaleInvoice_Temp(Convert.ToString(this.cboBanChuyen.SelectedValue), Convert.ToString(this.cboKhuVucChuyen.SelectedValue), this.Lang, ref this.dtInfo, ref this.dtItem, ref this.dtReturnInfo, ref this.dtReturnItem);
                this.SetDataControl();
                this.MergeTable(ref this.dtItem, dtTableValue);
                this.MergeTable(ref this.dtReturnItem, dtTableItemValue);
                if (this.dtReturnItem.Rows.Count > 0 && this.dtReturnInfo.Rows.Count == 0 && dtTableInfoValue.Rows.Count > 0)
                {
                    DataRow drNewReturnInfo = this.dtReturnInfo.NewRow();
                    drNewReturnInfo.ItemArray = dtTableInfoValue.Rows[0].ItemArray;
                    drNewReturnInfo["ID1"] = this.txtID1.Text;
                    drNewReturnInfo["MaKV"] = this.txtMaKV.Text;
                    drNewReturnInfo["MaBan"] = this.txtMaBan.Text;
                    this.dtReturnInfo.Rows.Add(drNewReturnInfo);
                }
                oldTableId = this.txtMaBan.Text;
                oldAreaId = this.txtMaKV.Text;
                newTableId = Convert.ToString(this.cboBanChuyen.SelectedValue);
                newAreaId = this.txtMaKV.Text;
                this.txtMaBan.Text = Convert.ToString(this.cboBanChuyen.SelectedValue);
            }

            // Redraw is switched off while the grid is rebound to the merged dtItem and formatted,
            // so the grid is repainted only once, when it is switched back on.
            this.gItem.Redraw = false;
            this.gItem.DataSource = this.dtItem;
            this.FormatGrid_Item();
            this.gItem.Redraw = true;

            // Deletes the temp invoice of the area and table shown in lblKhuVucChon and
            // lblBanChon. This runs in its own transaction, separate from any save of the merged
            // rows. The merge is then recorded with action "GopBan".
            Delete_SaleInvoiceTemp(this.lblKhuVucChon.Text, this.lblBanChon.Text);
            GhiLogChuyenGopBan(this.txtID1.Text, this.txtID2.Text, oldTableId, oldAreaId, newTableId, newAreaId, "GopBan", null);
            // Clears the colour of the previous cell, then runs the same gTable search as
            // ChuyenBan. On the first matching cell it stores the row and column and returns at
            // once.
            this.SetColorTable(this.iTableRow, this.iTableCol, -1);
            int fixedRows = this.gTable.Rows.Fixed;
            int lastRow = this.gTable.Rows.Count - 1;
            for (int i = fixedRows; i <= lastRow; i = checked(i + 1))
            {
                if (!this.gTable.Rows[i].IsNode && !Information.IsDBNull(this.gTable[i, "MaKV"]) && (Operators.CompareString(this.gTable[i, "MaKV"].ToString(), string.Empty, false) != 0 && Operators.ConditionalCompareObjectEqual(this.gTable[i, "MaKV"], this.txtMaKV.Text, false)))
                {
                    int fixedCols = 3;
                    int lastCol = this.gTable.Cols.Count - 1;
                    for (int j = fixedCols; j <= lastCol; j = checked(j + 1))
                    {
                        if (!Information.IsDBNull(this.gTable[i, j]) && Operators.CompareString(this.gTable[i, j].ToString(), string.Empty, false) != 0 && Operators.ConditionalCompareObjectEqual(this.gTable[i, j], this.txtMaBan.Text, false))
                        {
                            this.iTableRow = i;
                            this.iTableCol = j;
                            return;
                        }
                    }
                }
            }
            this.isChuyenGop = true;
        }

        /// <summary>
        /// Runs the Delete_SaleInvoiceTemp procedure for one area and table on its own executor and
        /// in its own transaction. The using block disposes the executor whether the call commits
        /// or fails.
        /// </summary>
        public static void Delete_SaleInvoiceTemp(string AreaID, string TableID)
        {
            using (DbExecutor executor = Db.Executor())
            {
                try
                {
                    executor.BeginTransaction();
                    executor.ExecProc_NonQuery("Delete_SaleInvoiceTemp", new object[]
   {
                        "@AreaID",
                        SqlDbType.NVarChar,
                        AreaID,
                        "@TableID",
                        SqlDbType.NVarChar,
                        TableID
   });
                    executor.Commit();
                }
                catch
                {
                    // On any failure the delete is rolled back and the exception is rethrown
                    // unchanged, so the caller receives the original error.
                    executor.Rollback();
                    throw;
                }
            }
        }
    }
}
