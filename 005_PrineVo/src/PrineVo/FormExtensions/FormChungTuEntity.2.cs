/*
 * Loads, totals, numbers and saves a document-style form that has one header row in dtInfo and
 * detail rows in dtItem. ItemCalculations maps a header column to a per-row function.
 * CalculateTotals sums every accessible detail row into the header and then snapshots each row's
 * values. RecalculateTotalsDifferential later moves the header by the difference between one row's
 * snapshot and its current values. DoDataLoading builds the SQL load actions once, loads info and
 * items, and takes new IDs in new mode. When copying, it rewrites the rows under the new IDs
 * before dispatching the loaded states. Save recomputes totals, runs the save steps in one
 * transaction, switches to read-only and reloads.
 */
using TalriRo;
using WelteRex;
using PrineVo.ImportExport;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PrineVo.FormExtensions
{
    public class FormChungTuEntity : FormEntity
    {
        public bool HasLangParam { get; set; } = true;
        public bool ItemHasLangParam { get; set; } = true;
        public static Func<FormChungTuEntity, ImportEntityTemplate> NewImportTemplate;
        private bool initialized;

        // Dictionary lưu tên field và hàm tính tổng
        public Dictionary<string, Func<DataRow, double>> ItemCalculations { get; set; } = new Dictionary<string, Func<DataRow, double>>();

        // Lưu trữ số liệu cũ của từng dòng để tính toán cộng dồn (Differential Update)
        private readonly Dictionary<DataRow, Dictionary<string, double>> rowTotalsMap = new Dictionary<DataRow, Dictionary<string, double>>();
        /// <summary>
        /// Rebuilds the per-row snapshot that RecalculateTotalsDifferential subtracts from. Rows
        /// rejected by DataUtil.CanAccess get no entry. The map is keyed by DataRow instance, so it
        /// must be rebuilt whenever dtItem is replaced by a new table, or no current row will be
        /// found in it.
        /// </summary>
        public void InitializeRowTotalsMap()
        {
            // Cleared first so rows of an earlier table do not linger as keys.
            rowTotalsMap.Clear();
            if (dtItem == null) return;

            foreach (DataRow row in dtItem.Rows)
            {
                if (DataUtil.CanAccess(row))
                {
                    rowTotalsMap[row] = GetRowTotals(row);
                }
            }
        }

        /// <summary>
        /// Runs every ItemCalculations function on one row and returns the results keyed
        /// case-insensitively. A null function gives 0. A function that throws is logged and also
        /// gives 0, so one failing field does not stop the others or the caller.
        /// </summary>
        public Dictionary<string, double> GetRowTotals(DataRow row)
        {
            var results = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            if (ItemCalculations == null) return results;

            foreach (var kv in ItemCalculations)
            {
                var fieldName = kv.Key;
                var func = kv.Value;
                try { results[fieldName] = func?.Invoke(row) ?? 0; }
                catch (Exception ex)
                {
                    log.Warn("Error calculating field {0} on row: {1}", fieldName, ex.Message);
                    results[fieldName] = 0;
                }
            }

            return results;
        }

        /// <summary>
        /// Updates header totals for one changed detail row without re-summing the table. Each
        /// field's delta is the current value minus the row's last snapshot, and it is added to the
        /// same column of the first dtInfo row. Example: snapshot 100, the row now computes 150 and
        /// the header holds 1000, so delta is 50 and the header becomes 1050. Returns the deltas,
        /// or an empty map when there is no row, no calculations or no header row.
        /// </summary>
        public Dictionary<string, double> RecalculateTotalsDifferential(DataRow row)
        {
            var deltas = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            if (row == null || ItemCalculations == null || dtInfo == null || dtInfo.Rows.Count <= 0) return deltas;

            // 1. Lấy giá trị cũ từ bản đồ lưu trữ (nếu có)
            if (!rowTotalsMap.TryGetValue(row, out var oldTotals))
            {
                // Nếu không có trong map (dòng mới chưa kịp Init), thì giả định giá trị cũ là 0
                oldTotals = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
                // A row with no snapshot counts as all zeros, so its whole value is added. A new
                // row computing 30 raises the header by 30.
                foreach (var key in ItemCalculations.Keys) oldTotals[key] = 0;
            }

            // 2. Tính giá trị mới từ dòng hiện tại
            Dictionary<string, double> newTotals = GetRowTotals(row);
            DataRow mainRow = dtInfo.Rows[0];

            foreach (var key in ItemCalculations.Keys)
            {
                // A key missing from either map counts as 0, so a field whose calculation failed
                // or was added later still gets a delta.
                double oldVal = oldTotals.TryGetValue(key, out var ov) ? ov : 0;
                double newVal = newTotals.TryGetValue(key, out var nv) ? nv : 0;

                double delta = newVal - oldVal;
                deltas[key] = delta;

                // 3. Cộng/Trừ dồn vào tổng Header 
                if (delta != 0)
                {
                    // Only reached for non-zero deltas, so unchanged fields leave the header
                    // column untouched.
                    double currentTotal = CoreCols.GetDouble(key, mainRow);
                    CoreCols.SetValue(key, mainRow, currentTotal + delta);
                }
            }

            // 4. Lưu lại giá trị mới vào bản đồ
            rowTotalsMap[row] = newTotals;

            // The row's snapshot was replaced with newTotals just before this, so a second call
            // for an unchanged row returns all zeros and does not double-count.
            return deltas;
        }

        /// <summary>
        /// Full recomputation of header totals. Every field starts at 0 and each accessible detail
        /// row's value is added. All totals are then written, so a field with no rows is set to 0
        /// rather than keeping an old value. A function that throws on a row is logged, and that
        /// row adds nothing to that field. Does nothing without calculations, a header row or an
        /// item table.
        /// </summary>
        public virtual void CalculateTotals()
        {
            if (ItemCalculations == null || ItemCalculations.Count == 0) return;
            if (dtInfo == null || dtInfo.Rows.Count <= 0 || dtItem == null) return;

            DataRow mainRow = dtInfo.Rows[0];
            var totals = new Dictionary<string, double>();

            // Seeding every key lets the += below work and makes each field receive a write even
            // when no row contributes.
            foreach (var key in ItemCalculations.Keys)
            {
                totals[key] = 0;
            }

            foreach (DataRow row in dtItem.Rows)
            {
                if (DataUtil.CanAccess(row))
                {
                    foreach (var kv in ItemCalculations)
                    {
                        var fieldName = kv.Key;
                        var func = kv.Value;
                        if (func != null)
                        {
                            try { totals[fieldName] += func(row); }
                            catch (Exception ex) { log.Warn("Error calculating field {0} on row: {1}", fieldName, ex.Message); }
                        }
                    }
                }
            }

            foreach (var kv in totals)
            {
                CoreCols.SetValue(kv.Key, mainRow, kv.Value);
            }

            // Resets the snapshots to match the totals just written, so later differential updates
            // start from them.
            InitializeRowTotalsMap();
        }
        /// <summary>
        /// Empty tables let code read dtInfo.Rows or dtItem.Rows before any load without a null
        /// check. The logger is named after the runtime type, so subclasses log under their own
        /// name.
        /// </summary>
        public FormChungTuEntity()
        {
            dtInfo = new DataTable();
            dtItem = new DataTable();
            log = NLog.LogManager.GetLogger(this.GetType().Name);
        }

        public bool NotifyOnCreate { get; set; }

        public string SqlGetInfo { get; set; }

        public string SqlGetItem { get; set; }

        /// <summary>
        /// Builds default load actions from SqlGetInfo and SqlGetItem. An action is built only when
        /// none is assigned and the SQL text is non-empty, and the initialized flag limits this to
        /// the first call. The lambdas read the SQL text, ID1 and lg when invoked, so each load
        /// uses the current ID.
        /// </summary>
        protected void Initialize()
        {
            if (initialized) return;
            initialized = true;

            if (LoadInfoAction == null && !string.IsNullOrEmpty(SqlGetInfo)) {
                LoadInfoAction = () =>
                {
                    // Parameters are passed as flat triples of name, SQL type and value; "@lang"
                    // is appended as one more triple.
                    List<object> paramsQuery = new List<object>
                    {
                        "@ID1", SqlDbType.NVarChar, ID1
                    };

                    if (HasLangParam)
                        paramsQuery.AddRange(new List<object> { "@lang", SqlDbType.NVarChar, lg });

                    // Text starting with "select", in any case, goes through QueryReturnTable.
                    // Everything else, including text with leading whitespace, goes through
                    // FetchTable. Either way dtInfo is replaced by a new table.
                    if (SqlGetInfo.ToLower().StartsWith("select"))
                    {
                        dtInfo = Db.QueryReturnTable(SqlGetInfo, paramsQuery.ToArray());
                    } else
                    {
                        dtInfo = Db.FetchTable(SqlGetInfo, paramsQuery.ToArray());
                    }
                };
            }

            if (LoadItemAction == null && !string.IsNullOrEmpty(SqlGetItem))
            {
                LoadItemAction = () =>
                {
                    List<object> paramsQuery = new List<object>
                    {
                        "@ID1", SqlDbType.NVarChar, ID1
                    };

                    if (ItemHasLangParam)
                        paramsQuery.AddRange(new List<object> { "@lang", SqlDbType.NVarChar, lg });

                    if (SqlGetItem.ToLower().StartsWith("select"))
                    {
                        dtItem = Db.QueryReturnTable(SqlGetItem, paramsQuery.ToArray());
                    }
                    else
                    {
                        dtItem = Db.FetchTable(SqlGetItem, paramsQuery.ToArray());
                    }
                };
            }
        }

        /// <summary>
        /// New mode clears the IDs unless copying, then loads info and items. For a copy the source
        /// ID1 is still set, so the loads return the source record. Fresh IDs are then taken, and
        /// when copying the loaded rows are rewritten under them. Edit and view mode wrap the info
        /// and item phases separately, so an item failure still leaves the info loaded and
        /// dispatched.
        /// </summary>
        public override void DoDataLoading(DataLoadingAction action)
        {
            Initialize();

            if (IsNewMode)
            {
                if (!IsCopy)
                {
                    ID1 = "";
                    ID2 = "";
                }

                LoadInfo();
                LoadItem();

                // Not wrapped in a try, so the exception LoadNewIDs throws when the counter
                // returns the current ID1 stops the whole load. In copy mode that ID1 is the
                // source record's.
                LoadNewIDs();

                // Copies only when the source header row was found; otherwise the new record
                // starts from whatever the load returned.
                if (IsCopy && dtInfo.Rows.Count > 0)
                {
                    DoCopyInfoNew(dtInfo, this.ID1, this.ID2);
                    DoCopyItem(dtItem, this.ID1, this.ID2);
                }

                AfterLoadInfo();

                dispatchInfo(action.State);
                dispatchItemLoaded();
            }
            else
            {
                try
                {
                    LoadInfo();
                    AfterLoadInfo(); // Cập nhật ID
                    dispatchInfo(action.State);
                }
                catch (Exception ex)
                {
                    log.Error("LoadInfo {0}", ex.Message, ex);
                }

                try
                {
                    LoadItem();
                    dispatchItemLoaded();
                }
                catch (Exception ex)
                {
                    log.Error("LoadItem {0}", ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Maps each loading state to its loaded counterpart. Any other state is dispatched as NA.
        /// </summary>
        protected void dispatchInfo(FormEntityState state)
        {
            FormEntityState infoState = FormEntityState.NA;
            switch (state)
            {
                case FormEntityState.NewLoading:
                    infoState = FormEntityState.NewLoaded;
                    break;
                case FormEntityState.EditLoading:
                    infoState = FormEntityState.EditLoaded;
                    break;
                case FormEntityState.ReadOnlyLoading:
                    infoState = FormEntityState.ReadOnlyLoaded;
                    break;
                case FormEntityState.ItemLoading:
                    infoState = FormEntityState.ItemLoaded;
                    break;
            }

            log.Info("[{0}] Info {1} dispatch {2}", this.ID1, state, infoState);
            this.Dispatch(infoState);
        }

        protected void dispatchItemLoaded()
        {
            log.Info("[{0}] Item dispatch item loaded", this.ID1);
            this.Dispatch(FormEntityState.ItemLoaded);
        }

        protected void LoadInfo()
        {
            LoadInfoAction?.Invoke();
        }

        /// <summary>
        /// New mode guarantees one header row, so later writes through drInfo have a target.
        /// Otherwise ID2 is read from the loaded header, and the previous ID2 is kept when no row
        /// came back.
        /// </summary>
        protected void AfterLoadInfo()
        {
            if (IsNewMode)
            {
                if (!(dtInfo.Rows.Count > 0))
                    dtInfo.Rows.Add();

                DispatchBindID();
            }
            else
            {
                if (dtInfo.Rows.Count > 0)
                {
                    ID2 = CoreCols.GetString("ID2", drInfo);
                }
                log.Info("Loaded id2 {0}", ID2);
                BindTitle();
            }
        }

        /// <summary>
        /// Load failures are only logged as a warning, so dtItem keeps its previous table and the
        /// caller's catch is not reached for them.
        /// </summary>
        protected void LoadItem()
        {
            try
            {
                LoadItemAction?.Invoke();
            }
            catch (Exception ex)
            {
                log.Warn("[{0}] Có lỗi trong quá trình lấy dữ liệu: {1}", this.ID2, ex.Message);
            }
        }

        /// <summary>
        /// Acts only in new mode. Reads ID1 and ID2 from the counters without incrementing them and
        /// writes both into the header row. IsAutoID is true when the counter produced an ID2,
        /// which makes PreSave reserve the final ID2 at save time.
        /// </summary>
        public override void LoadIDs()
        {
            if (IsNewMode)
            {
                ID1 = Counter.GetID1(Db.Executor());
                LoadID2(Db.Executor(), false);
                DispatchBindID();

                IsAutoID = !string.IsNullOrEmpty(ID2);

                CoreCols.SetValue("ID1", drInfo, ID1);
                CoreCols.SetValue("ID2", drInfo, ID2);
            }
        }

        /// <summary>
        /// Takes the next ID1 and a peeked ID2. If the counter returns the ID1 already held, it
        /// throws rather than reuse it.
        /// </summary>
        protected void LoadNewIDs()
        {
            var currentID1 = ID1;
            ID1 = Counter.GetID1(Db.Executor());

            if (currentID1 == ID1) {
                throw new Exception("ID1 đã tồn tại " + ID1);
            }

            LoadID2(Db.Executor(), false);
        }

        /// <summary>
        /// With increase true the counter value is reserved (GetAndIncre); with false it is only
        /// read. ID2ByCreateDate selects the counter overloads that take the current time.
        /// </summary>
        public void LoadID2(DbExecutor db, bool increase)
        {
            if (increase)
            {
                if (ID2ByCreateDate)
                {
                    ID2 = Counter.GetAndIncreID2(DateTime.Now, db);
                } else
                {
                    ID2 = Counter.GetAndIncreID2(db);
                }
            } else
            {
                if (ID2ByCreateDate)
                {
                    ID2 = Counter.GetID2(DateTime.Now, db);
                }
                else
                {
                    ID2 = Counter.GetID2(db);
                }
            }
        }

        /// <summary>
        /// Recomputes totals from the detail rows and copies control values into the header row.
        /// For a new record it also stamps NgayHT and fills MaNVLap with the current user only when
        /// empty. It then saves, switches to read-only and starts a read-only reload.
        /// </summary>
        public override void Save(Form form)
        {
            CalculateTotals();
            UIForms.GetValueFromControls(drInfo, Processor?.GetControls(form));

            var isNewMode = IsNewMode;

            if (IsNewMode)
            {
                CoreCols.SetValue("NgayHT", drInfo, DateTime.Now);

                if (String.IsNullOrEmpty(CoreCols.GetString("MaNVLap", drInfo)))
                {
                    var userCode = CurrentUser.NguoiTao;
                    CoreCols.SetValue("MaNVLap", drInfo, userCode);
                }
            }

            // PreSave, SaveAction, OnSave and AfterSave share one transaction executor, so a
            // failure in any of them is raised before the mode changes below.
            Db.ExecTran(db =>
            {
                if (DefaultPreSave)
                    this.PreSave(db);

                this.SaveAction?.Invoke(db);
                this.OnSave(db);
                this.AfterSave(db);
            });
            // Runs after ExecTran returns, outside the transaction.
            this.OnSaveAudit();

            Mode = Status_Form.ReadOnlyForm;
            DispatchBindID();
            BindTitle();
            FireMode(FormEntityMode.AfterSave);

            DispatchDataLoading(new DataLoadingAction
            {
                State = FormEntityState.ReadOnlyLoading
            });
        }

        /// <summary>
        /// Runs inside the save transaction when DefaultPreSave is set, and acts only in new mode.
        /// It stamps the current ID1 on accessible detail rows whose ID1 differs. With IsAutoID it
        /// reserves the next ID2 and overwrites the value peeked while loading.
        /// </summary>
        protected override void PreSave(DbExecutor db)
        {
            if (IsNewMode)
            {
                if (dtItem != null && dtItem.Rows.Count > 0)
                {
                    foreach (DataRow row in dtItem.Rows)
                    {
                        if (DataUtil.CanAccess(row) && !CoreCols.GetString("ID1", row).Equals(ID1))
                        {
                            CoreCols.SetValue("ID1", row, ID1);
                        }
                    }
                }

                if (IsAutoID)
                {
                    LoadID2(db, true);
                    CoreCols.SetValue("ID2", drInfo, ID2);
                }
            }
        }

        protected override void OnSave(DbExecutor db)
        {

        }

        public virtual void GhiSo(string MaNVu, string LoaiCT, int LoaiGS = 0)
        {
            GhiSoIDs(ID1, MaNVu, LoaiCT, LoaiGS);
        }

        /// <summary>
        /// Calls sys_GhiSo for the given ID string with the current user. A LoaiGS of 0 is logged
        /// with the first message and any other value with the second.
        /// </summary>
        public virtual void GhiSoIDs(string ids, string MaNVu, string LoaiCT, int LoaiGS = 0)
        {
            Db.ProcNonQuery("sys_GhiSo",
                "@sID1", System.Data.SqlDbType.NVarChar, ids,
                "@MaNVu", System.Data.SqlDbType.NVarChar, MaNVu,
                "@LoaiCT", System.Data.SqlDbType.NVarChar, LoaiCT,
                "@User", System.Data.SqlDbType.NVarChar, CurrentUser.User,
                "@LoaiGS", System.Data.SqlDbType.NVarChar, LoaiGS
            );
            if (LoaiGS == 0)
            {
                log.Info("[{0}] Ghi sổ thành công, {1}", ids, MaNVu);
            } else
            {
                log.Info("[{0}] Khôi phục sổ thành công, {1}", ids, MaNVu);
            }
        }

        /// <summary>
        /// Replaces the header table with one new row copied from its first row. The row gets the
        /// new IDs, current NgayLap and NgayHT, and cleared ID1Ref and ID2Ref. Rows after the first
        /// are dropped.
        /// </summary>
        public static void CopyInfoNew(System.Data.DataTable dtInfo, string newID1, string newID2)
        {
            if (dtInfo == null || !(dtInfo.Rows.Count > 0)) return;

            if (dtInfo.Rows.Count > 0)
            {
                // The table is copied before Rows.Clear so the source values survive the clear.
                var row = dtInfo.Copy().Rows[0];
                dtInfo.Rows.Clear();
                DataRow dr = dtInfo.NewRow();
                DataUtil.CopyRow(row, dr, DataUtil.GetColumns(dtInfo));

                CoreCols.SetValue("ID1", dr, newID1);
                CoreCols.SetValue("ID2", dr, newID2);

                CoreCols.SetValue("NgayLap", dr, DateTime.Now);
                CoreCols.SetValue("NgayHT", dr, DateTime.Now);
                CoreCols.SetValue("ID1Ref", dr, DBNull.Value);
                CoreCols.SetValue("ID2Ref", dr, DBNull.Value);

                dtInfo.Rows.Add(dr);
            }
        }

        public static void DoCopyInfoNew(System.Data.DataTable dtInfo, string newID1, string newID2)
        {
            if (dtInfo == null || !(dtInfo.Rows.Count > 0)) return;

            if (dtInfo.Rows.Count > 0)
            {
                var row = dtInfo.Copy().Rows[0];
                dtInfo.Rows.Clear();
                DataRow dr = dtInfo.NewRow();
                DataUtil.CopyRow(row, dr, DataUtil.GetColumns(dtInfo));

                CoreCols.SetValue("ID1", dr, newID1);
                CoreCols.SetValue("ID2", dr, newID2);

                CoreCols.SetValue("NgayLap", dr, DateTime.Now);
                CoreCols.SetValue("NgayHT", dr, DateTime.Now);
                CoreCols.SetValue("ID1Ref", dr, DBNull.Value);
                CoreCols.SetValue("ID2Ref", dr, DBNull.Value);

                dtInfo.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Rebuilds every detail row under the new ID1 and ID2, with ID and the reference columns
        /// set to DBNull. dtItem must not be null. The copy is taken first because the same table
        /// is cleared and refilled.
        /// </summary>
        public static void DoCopyItem(System.Data.DataTable dtItem, string ID1, string ID2)
        {
            var copied = dtItem.Copy();
            dtItem.Rows.Clear();

            var columns = DataUtil.GetColumns(dtItem);

            foreach (DataRow row in copied.Rows)
            {
                DataRow drNew = dtItem.NewRow();
                DataUtil.CopyRow(row, drNew, columns);

                CoreCols.SetValue("ID", drNew, DBNull.Value);
                CoreCols.SetValue("ID1", drNew, ID1);
                CoreCols.SetValue("ID2", drNew, ID2);
                CoreCols.SetValue("ID1Ref", drNew, DBNull.Value);
                CoreCols.SetValue("ID2Ref", drNew, DBNull.Value);
                CoreCols.SetValue("IDItemReft", drNew, DBNull.Value);

                dtItem.Rows.Add(drNew);
            }
        }
    }
}
