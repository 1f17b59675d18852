using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Forms;
using PrineVo.ImportExport;
using FastReport.Data;
using FastReport.DevComponents.DotNetBar.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.Eventing.Reader;
using System.Diagnostics.SymbolStore;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace PrineVo.FormExtensions
{
    /// <summary>
    /// Form phiếu kế thừa từ FormEntity, sử dụng database như của V2001
    /// </summary>
    public class FormChungTuEntity : FormEntity, IDisposable
    {
        private PrineVo.Forms.ChungTuEditLock _editLock;

        private bool initialized;

        /// <summary>Set when ID2 was taken inside <see cref="ExecuteSaveTransaction"/> (for rollback on failure).</summary>
        private bool id2TakenInSave;

        /// <summary>
        /// When true, <see cref="CheckNextID2BeforeSave"/> already ran before the save transaction.
        /// </summary>
        private bool counterCheckedBeforeSave;

        /// <summary>
        /// Các công thức tính toán cho các trường của INFO — xem <see cref="IsComputedField"/>.
        /// </summary>
        private readonly List<KeyValuePair<string, Func<DataRow, double>>> infoCalculations =
            new List<KeyValuePair<string, Func<DataRow, double>>>();

        /// <summary>
        /// Bảo nhớ tổng hiện tại của từng dòng hàng hóa để tính vi phân nhanh khi dòng thay đổi.
        /// Khóa là tham chiếu <see cref="DataRow"/>.
        /// </summary>
        private readonly Dictionary<DataRow, Dictionary<string, double>> rowTotalsMap =
            new Dictionary<DataRow, Dictionary<string, double>>();

        public void AddInfoCalculation(string column, Func<System.Data.DataRow, double> calculation)
        {
            if (string.IsNullOrEmpty(column) || calculation == null) return;
            // Re-adding a column replaces its formula case-insensitively and moves it to the end.
            // INFO formulas run in list order, so a later one can read a value set by an earlier
            // one.
            infoCalculations.RemoveAll(c => string.Equals(c.Key, column, StringComparison.OrdinalIgnoreCase));
            infoCalculations.Add(new KeyValuePair<string, Func<System.Data.DataRow, double>>(column, calculation));
        }

        public bool IsComputedField(string column)
        {
            if (string.IsNullOrEmpty(column)) return false;
            return (ItemCalculations != null && ItemCalculations.Keys.Any(k => string.Equals(k, column, StringComparison.OrdinalIgnoreCase)))
                || infoCalculations.Any(c => string.Equals(c.Key, column, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Cần tham số @lang trong câu lệnh SQL
        /// </summary>
        public bool HasLangParam { get; set; } = true;
        /// <summary>
        /// Cần tham số @lang trong câu lệnh SQL cho phần item
        /// </summary>
        public bool ItemHasLangParam { get; set; } = true;


        /// <summary>
        /// Các công thức tính toán cho các trường trong phần item, dùng để tính tổng khi lưu
        /// </summary>
        public Dictionary<string, Func<DataRow, double>> ItemCalculations { get; set; } = new Dictionary<string, Func<DataRow, double>>();

        public void InitializeRowTotalsMap()
        {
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
        /// A null formula yields 0. A throwing formula is logged and yields 0, as in CalculateTotals.
        /// </summary>
        public Dictionary<string, double> GetRowTotals(DataRow row)
        {
            Dictionary<string, double> totals = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            if (ItemCalculations == null) return totals;

            foreach (var kv in ItemCalculations)
            {
                string column = kv.Key;
                Func<DataRow, double> calculation = kv.Value;
                try { totals[column] = calculation != null ? calculation(row) : 0d; }
                catch (Exception ex)
                {
                    log.Warn("Error calculating field {0} on row: {1}", column, ex.Message);
                    totals[column] = 0d;
                }
            }
            return totals;
        }

        /// <summary>
        /// Tính tổng vi phân khi một dòng ITEM thay đổi: Total += (New_Contribution - Old_Contribution).
        /// Không cần duyệt toàn bộ dtItem.Rows.
        /// </summary>
        public Dictionary<string, double> RecalculateTotalsDifferential(DataRow row)
        {
            Dictionary<string, double> diffs = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            if (row == null || ItemCalculations == null || dtInfo == null || dtInfo.Rows.Count == 0)
            {
                return diffs;
            }

            // Lấy tổng cũ của dòng này (từ Map, nếu chưa có thì khởi tạo bằng 0)
            if (!rowTotalsMap.TryGetValue(row, out Dictionary<string, double> oldContribs))
            {
                oldContribs = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
                foreach (string col in ItemCalculations.Keys)
                {
                    oldContribs[col] = 0d;
                }
            }

            // Lấy tổng mới của dòng sau khi người dùng sửa
            Dictionary<string, double> newContribs = GetRowTotals(row);
            DataRow totalDr = dtInfo.Rows[0];

            foreach (string column in ItemCalculations.Keys)
            {
                double oldVal = oldContribs.TryGetValue(column, out double ov) ? ov : 0d;
                double newVal = newContribs.TryGetValue(column, out double nv) ? nv : 0d;
                double delta = newVal - oldVal;

                diffs[column] = delta;

                // Columns with zero delta are not written, so an unchanged line does not touch the
                // header row.
                if (delta != 0d)
                {
                    double current = CoreCols.GetDouble(column, totalDr);
                    CoreCols.SetValue(column, totalDr, current + delta);
                }
            }

            // Cập nhật cache lại
            rowTotalsMap[row] = newContribs;
            return diffs;
        }

        /// <summary>
        /// Cập nhật giá trị cho các trường TONGTIEN, TONGTIENNT, v...v... Dùng khi lưu từ form.
        /// </summary>
        public virtual void CalculateTotals()
        {
            // Nothing happens when there are no formulas, no header row or no item table.
            bool hasItemCalc = ItemCalculations != null && ItemCalculations.Count > 0;
            if (!hasItemCalc && infoCalculations.Count == 0) return;
            if (!(dtInfo != null && dtInfo.Rows.Count > 0) || dtItem == null) return;
            
            DataRow drInfo = dtInfo.Rows[0];

            // Không có công thức ITEM: chỉ chạy các công thức INFO.
            if (!hasItemCalc)
            {
                ApplyInfoCalculations(drInfo);
                return;
            }

            Dictionary<string, double> newTotals = new Dictionary<string, double>();

            // 1. Khởi tạo các biến tích lũy thành 0
            foreach (var kv in ItemCalculations)
            {
                newTotals[kv.Key] = 0;
            }

            // 2. Duyệt qua dtItem và tính tổng
            foreach (DataRow dr in dtItem.Rows)
            {
                // Only accessible rows are summed; DataUtil.CanAccess decides which.
                if (!DataUtil.CanAccess(dr)) continue;

                foreach (var kv in ItemCalculations)
                {
                    string column = kv.Key;
                    Func<DataRow, double> calculation = kv.Value;

                    if (calculation != null)
                    {
                        try
                        {
                            newTotals[column] += calculation(dr);
                        }
                        catch (Exception ex)
                        {
                            // A throwing formula is only logged. That row adds nothing to that
                            // column, and the total is still written.
                            log.Warn("Error calculating field {0} on row: {1}", column, ex.Message);
                        }
                    }
                }
            }

            // 3. Cập nhật lại kết quả vào drInfo
            foreach (var kv in newTotals)
            {
                CoreCols.SetValue(kv.Key, drInfo, kv.Value);
            }

            // 4. Các phép tính INFO dựa trên tổng vừa có
            ApplyInfoCalculations(drInfo);

            // 5. Cập nhật bảng ghi nhớ tổng cho từng dòng sau khi tính tổng đầy đủ
            InitializeRowTotalsMap();
        }

        private void ApplyInfoCalculations(DataRow drInfo)
        {
            foreach (var kv in infoCalculations)
            {
                try
                {
                    CoreCols.SetValue(kv.Key, drInfo, kv.Value(drInfo));
                }
                catch (Exception ex)
                {
                    log.Warn("Error calculating INFO field {0}: {1}", kv.Key, ex.Message);
                }
            }
        }

        /// <summary>
        /// Đưa giá trị từ các control lên header trước, rồi tính tổng/thành tiền.
        /// Ghi log khi giá trị control hiển thị lệch với giá trị tính lại.
        /// </summary>
        private void ApplyControlsThenCalculate(Form form)
        {
            var displayed = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // Values the controls show are collected through the callback and compared after
            // recalculation.
            UIForms.GetValueFromControls(drInfo, Processor?.GetControls(form), IsComputedField,
                              (column, value) => displayed[column] = value);

            CalculateTotals();

            foreach (var kv in displayed)
            {
                double shown = Fields.ToDouble(kv.Value);
                double calculated = CoreCols.GetDouble(kv.Key, drInfo);
                double diff = Math.Abs(shown - calculated);

                // Lệch từ 1 trở lên thì cảnh báo, lệch nhỏ hơn chỉ ghi debug.
                if (diff >= 1d)
                {
                    log.Warn("[{0}] {1}: control shows {2} but calculated {3}; saving the calculated value.",
                             ID1, kv.Key, shown, calculated);
                }
                else if (diff > 0.001)
                {
                    log.Debug("[{0}] {1}: display {2} vs calculated {3}.", ID1, kv.Key, shown, calculated);
                }
            }
        }

        public FormChungTuEntity()
            : base()
        {
            dtInfo = new DataTable();
            dtItem = new DataTable();
            
            // The logger is named after the concrete form type, not this base class.
            log = NLog.LogManager.GetLogger(this.GetType().Name);
        }

        /// <summary>
        /// Tạo dữ liệu import mẫu cần thiết cho phiếu, mặc định là chia làm 3 sheet INFO, ITEM, DATA
        /// </summary>
        public static Func<FormChungTuEntity, ImportEntityTemplate> NewImportTemplate;

        public bool NotifyOnCreate { get; set; }

        /// <summary>
        /// Retry whole save transaction on SQL deadlock (victim). Use only where handlers are idempotent.
        /// </summary>
        public bool RetryDeadlockOnSave { get; set; }
        
        
        /// <summary>
        /// Lấy dữ liệu info theo ID1. Mẫu:
        /// select ID1, ID2, NgayLap FROM ... WHERE ID1 = @ID1
        /// </summary>
        public string SqlGetInfo { get; set; }
        /// <summary>
        /// Lấy dữ liệu từ bảng item, sau khi đã lấy info. Mẫu:
        /// select ID, ... from ... where ID1=@ID1
        /// </summary>
        public string SqlGetItem { get; set; }

        public PrineVo.Forms.ChungTuEditLock EditLock
        {
            get => _editLock;
            set => _editLock = value;
        }
        public bool HasEditLock => _editLock != null;
        public StepTimer SaveTimer { get; set; }

        /// <summary>
        /// Hành động khi mất lock, dùng khi tạo <see cref="ChungTuEditLock"/>.
        /// </summary>
        public Action<string> OnLockLostAction { get; set; }

        public void EnsureEditLock()
        {
            if (_editLock == null)
            {
                _editLock = new ChungTuEditLock(OnLockLostAction);
            }
        }

        public override void InitEditLock(Action<string> onLockLost)
        {
            OnLockLostAction = onLockLost;
            // The previous lock is disposed before a new one replaces it.
            _editLock?.Dispose();
            _editLock = new ChungTuEditLock(onLockLost);
        }

        public override void InitEditLock(Action onTimeout)
        {
            if (onTimeout != null)
            {
                // The argument is ignored; only the timeout callback runs.
                OnLockLostAction = (u) => onTimeout();
            }
            _editLock?.Dispose();
            _editLock = new ChungTuEditLock(onTimeout);
        }

        /// <summary>
        /// Đảm bảo lock của phiếu đang còn hiệu lực.
        /// </summary>
        public override bool EnsureActiveLock()
        {
            // The lock is created on first use, so these calls never see a null lock.
            EnsureEditLock();
            return _editLock.EnsureActiveLock(ID1, ID2, Counter?.MaCounter);
        }

        /// <summary>
        /// Cảnh báo nếu phiếu đang bị người khác giữ lock.
        /// </summary>
        public override void WarnIfLockedByOther(string actionText = "lưu")
        {
            EnsureEditLock();
            _editLock.WarnIfLockedByOther(ID1, Counter?.MaCounter, actionText);
        }

        public override bool TryAcquireEditLock()
        {
            EnsureEditLock();
            return _editLock.TryAcquire(ID1, ID2, Counter?.MaCounter);
        }

        public override void ReleaseEditLock()
        {
            _editLock?.Release();
        }

        public override void ResetEditLockTimer()
        {
            _editLock?.ResetTimer();
        }

        public virtual void Dispose()
        {
            // Release comes before Dispose so the lock is freed while it still exists.
            ReleaseEditLock();
            _editLock?.Dispose();
            _editLock = null;
        }

        protected void Initialize()
        {
            // Runs once per instance. Default loaders are created only when none were assigned and
            // SQL text is set.
            if (initialized) return;
            initialized = true;
            if (LoadInfoAction == null && !string.IsNullOrEmpty(SqlGetInfo))
            {
                LoadInfoAction = () =>
                {
                    // Parameters are flat triples of name, SqlDbType and value.
                    List<object> param = new List<object>
                    {
                        "@ID1",
                        System.Data.SqlDbType.NVarChar,
                        ID1

                    };
                    if (HasLangParam)
                    {
                        param.AddRange(new List<object> {
                            "@lang",
                            System.Data.SqlDbType.NVarChar,
                            lg
                        });
                    }
                    // Text starting with "select", case-insensitive, runs through
                    // QueryReturnTable; anything else, including text with leading spaces, goes to
                    // FetchTable.
                    if (SqlGetInfo.ToLower().StartsWith("select"))
                    {
                        dtInfo = Db.QueryReturnTable(SqlGetInfo, param.ToArray());
                    }
                    else
                    {
                        dtInfo = Db.FetchTable(SqlGetInfo, param.ToArray());
                    }
                };
            }

            if (LoadItemAction == null && !string.IsNullOrEmpty(SqlGetItem))
            {
                LoadItemAction = () =>
                {
                    List<object> param = new List<object>
                    {
                        "@ID1",
                        System.Data.SqlDbType.NVarChar,
                        ID1

                    };

                    if (ItemHasLangParam)
                    {
                        param.AddRange(new List<object> {
                            "@lang",
                            System.Data.SqlDbType.NVarChar,
                            lg
                        });
                    }
                    if (SqlGetItem.ToLower().StartsWith("select"))
                    {
                        dtItem = Db.QueryReturnTable(SqlGetItem, param.ToArray());
                    }
                    else
                    {
                        dtItem = Db.FetchTable(SqlGetItem, param.ToArray());
                    }
                };
            }
        }

        /// <summary>
        /// Mã theo dõi log của form này.
        /// </summary>
        public string LogTraceId => LogTrace.IdOf(this, GetType().Name.Replace("Entity", ""));

        public override void DoDataLoading(DataLoadingAction action)
        {
            using (LogTrace.Begin(LogTraceId, TraceAction(action.State)))
            {
                DoDataLoadingCore(action);
            }
        }

        private static string TraceAction(FormEntityState state)
        {
            switch (state)
            {
                case FormEntityState.NewLoading: return "new";
                case FormEntityState.EditLoading: return "edit";
                case FormEntityState.ReadOnlyLoading: return "view";
                default: return state.ToString();
            }
        }

        private void DoDataLoadingCore(DataLoadingAction action)
        {
            
            Initialize();
            if (IsNewMode)
            {
                // A copy keeps the source ID1 so LoadInfo and LoadItem below fetch the source
                // voucher. Only then does LoadNewIDs replace it.
                if (!IsCopy)
                {
                    ID1 = "";
                    ID2 = "";
                    dtItem?.Rows.Clear();
                }
                LoadInfo();
                LoadItem();
                LoadNewIDs();
                // The copy is rewritten with the new IDs after loading; the loaders read ID1, so
                // this order matters.
                if (IsCopy && dtInfo.Rows.Count > 0)
                {
                    DoCopyInfoNew(dtInfo, ID1, ID2);
                    DoCopyItem(dtItem, ID1, ID2);
                }
                //Nạp một số giá trị mặc định cần thiết khi cho phép thêm mới
                AfterLoadInfo();
                dispatchInfo(action.State);
                dispatchItemLoaded();
            }
            else
            {
                StepTimer timer = SaveTimer ?? new StepTimer();
                // With a timer supplied from outside, as when reloading after a save, the summary
                // log is left to the caller.
                bool ownsTimer = SaveTimer != null;
                LoadTimer = timer;

                // Header and items are loaded in separate try blocks, so a header failure is
                // logged and the items still load.
                try
                {
                    LoadInfo();
                    timer.Mark("query header", "Query");
                    AfterLoadInfo();
                    dispatchInfo(action.State);
                }
                catch (Exception ex)
                {
                    log.Error("LoadInfo {0}", ex.Message, ex);
                }
                timer.Mark("show header", "UI");

                try
                {
                    LoadItem();
                    timer.Mark("query items", "Query");
                    dispatchItemLoaded();
                }
                catch (Exception ex)
                {
                    log.Error("LoadItem {0}", ex.Message, ex);
                }
                timer.Mark("show items", "UI");

                LoadTimer = null;
                if (!ownsTimer)
                {
                    log.Info("[{0}] {1} took {2} | UI: {3}", ID1, action.State, timer, timer.Describe("UI"));
                }
            }
        }

        protected void dispatchInfo(FormEntityState state)
        {

            FormEntityState disState = FormEntityState.NA;
            switch (state)
            {
                case FormEntityState.NewLoading:
                    disState = FormEntityState.NewLoaded; break;
                case FormEntityState.EditLoading:
                    disState = FormEntityState.EditLoaded; break;
                case FormEntityState.ReadOnlyLoading:
                    disState = FormEntityState.ReadOnlyLoaded; break;
                case FormEntityState.ItemLoading:
                    // States not listed here dispatch NA.
                    disState = FormEntityState.ItemLoaded; break;
            }
            log.Info("[{0}] Info {1} dispatch {2}", ID1, state, disState);
            Dispatch(disState);
        }

        protected void dispatchItemLoaded()
        {
            log.Info("[{0}] Item dispatch item loaded", ID1);
            Dispatch(FormEntityState.ItemLoaded);
        }

        protected void LoadInfo()
        {
            LoadInfoAction?.Invoke();
        }

        /// <summary>
        /// Các xử lý phối hợp lại sau khi lấy dữ liệu Info xong
        /// </summary>
        protected void AfterLoadInfo()
        {
            // New mode always needs one header row to bind to.
            if (IsNewMode)
            {
                //Thêm một dòng mới nếu chưa có
                if (!(dtInfo.Rows.Count > 0)) dtInfo.Rows.Add();
                DispatchBindID();
            }
            else
            {
                if (dtInfo.Rows.Count > 0) ID2 = CoreCols.GetString("ID2", drInfo);
                DetectAutoID();
                DispatchBindID();
                log.Info("Loaded id2 {0}", ID2);
                BindTitle();
            }
        }

        /// <summary>
        /// Lấy dữ liệu
        /// </summary>
        protected void LoadItem()
        {
            try
            {
                LoadItemAction?.Invoke();
            }
            catch (Exception ex)
            {
                log.Warn("[{0}] Có lỗi trong quá trình lấy dữ liệu: {1}", ID2, ex.Message);
            }
        }

        public override void LoadIDs()
        {
            if (IsNewMode)
            {
                ID1 = Counter.GetID1();
                // Keep the ID2 already taken during save — do not reset it here.
                if (!id2TakenInSave) ResetID2ForNew();
                DispatchBindID();
                CoreCols.SetValue("ID1", drInfo, ID1);
                CoreCols.SetValue("ID2", drInfo, ID2);
            }
        }

        /// <summary>
        /// Start create mode without ID2; ID2 is taken from the counter on save
        /// (see <see cref="IsID2PendingOnSave"/>).
        /// </summary>
        private void ResetID2ForNew()
        {
            ID2 = "";
            DetectAutoID();
        }

        /// <summary>
        /// New mode with auto ID and no ID2 yet — ID2 is taken by <see cref="LoadID2"/> on save.
        /// </summary>
        public bool IsID2PendingOnSave =>
            IsNewMode && IsAutoID && string.IsNullOrEmpty(ID2);

        /// <summary>
        /// In new mode, reloads the IDs from the counter when ID1 already exists in the table,
        /// then syncs ID1 on the header and item rows.
        /// </summary>
        public bool ReloadIDsIfDuplicate(DbExecutor db, string tableName)
        {
            bool changed = false;

            // Only new mode is checked. A replaced ID1 returns true; the sync below always runs.
            if (IsNewMode && db.IsExists(tableName, "ID1", ID1))
            {
                string prev = ID1;
                LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", prev, ID1);
                changed = true;
            }

            SyncID1ForSave();
            return changed;
        }

        /// <summary>
        /// Make sure to set the right ID1 of the form before saving, in case the user changed it in the form and hasn't lost focus to trigger LoadIDs(), or in case of un-registered controls.
        /// </summary>
        public void SyncID1ForSave()
        {
            SyncID1ForSave(drInfo, "info");
            if (dtItem != null)
            {
                foreach (DataRow dr in dtItem.Rows)
                {
                    SyncID1ForSave(dr, "item");
                }
            }
        }

        private void SyncID1ForSave(DataRow row, string label)
        {
            if (!DataUtil.CanAccess(row)) return;
            if (!row.Table.Columns.Contains("ID1")) return;

            // A row still in edit mode has Proposed values. EndEdit commits them so the pending
            // edit is saved.
            if (row.HasVersion(DataRowVersion.Proposed))
            {
                log.Warn("[Save:{0}] {1} row was still in edit mode; ending edit.", ID1, label);
                row.EndEdit();
            }

            // Ordinal comparison, so an ID1 differing only in case is also overwritten.
            if (!string.Equals(Convert.ToString(row["ID1"]), ID1, StringComparison.Ordinal))
            {
                log.Warn("[Save:{0}] {1} row had ID1={2}; synced.", ID1, label, row["ID1"]);
                row["ID1"] = ID1;
            }
        }

        protected void LoadNewIDs()
        {
            string oldid1 = ID1;
            ID1 = Counter.GetID1();
            // The counter must hand out a different ID1, for example not the copy's source ID1;
            // otherwise loading aborts.
            if (oldid1 == ID1) throw new Exception("ID1 đã tồn tại " + ID1);
            ResetID2ForNew();
        }

        /// <summary>
        /// Set while loading in edit/view mode, cleared when loading finishes.
        /// </summary>
        public StepTimer LoadTimer { get; private set; }

        /// <summary>
        /// Next-ID check before the save transaction.
        /// </summary>
        private void CheckNextID2BeforeSave()
        {
            counterCheckedBeforeSave = false;
            // Runs outside the transaction, only for new auto-numbered vouchers. A failure is only
            // logged and leaves the flag false.
            if (!IsNewMode || !IsAutoID) return;

            var sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                Counter.EnsureNextID2Unused(ID2ByCreateDate, DateTime.Now, ID2);
                counterCheckedBeforeSave = true;
            }
            catch (Exception ex)
            {
                log.Warn("[{0}] Counter check before save failed: {1}", ID1, ex.Message);
            }
            SaveTimer?.Mark("counter check", "DB");
        }

        /// <summary>
        /// Generates ID2 on the form; with increase=true the counter is advanced (used on save).
        /// </summary>
        public void LoadID2(DbExecutor db, bool increase)
        {
            if (increase)
            {
                var sw = System.Diagnostics.Stopwatch.StartNew();
                // True exactly when CheckNextID2BeforeSave did not succeed before this
                // transaction. The synchronous Save never runs that check, so there it is always
                // true.
                bool counterPreChecked = !counterCheckedBeforeSave;
                if (ID2ByCreateDate)
                {
                    ID2 = Counter.GetAndIncreID2(DateTime.Now, db, counterPreChecked);
                }
                else
                {
                    ID2 = Counter.GetAndIncreID2(db, counterPreChecked);
                }
                SaveTimer?.Note($"Counter {sw.ElapsedMilliseconds}");
            }
            else
            {
                if (ID2ByCreateDate) ID2 = Counter.GetID2(DateTime.Now, db, true);
                else ID2 = Counter.GetID2(db, true);
            }
            // IsAutoID is re-derived only on the peek path. Taking a number on save leaves it
            // unchanged.
            if (!increase)
                IsAutoID = !string.IsNullOrEmpty(ID2);
        }

        protected override bool ResolveIsAutoID()
        {
            return IsAutoID;
        }

        private void DetectAutoID()
        {
            // Chỉ đọc ID2 kế tiếp, không tăng bộ đếm
            string sNextID2 = ID2ByCreateDate ? Counter.GetID2(DateTime.Now, (DbExecutor)null, false) : Counter.GetID2((DbExecutor)null, false);
            IsAutoID = !string.IsNullOrEmpty(sNextID2);
        }

        /// <summary>
        /// Runs the whole save in one database transaction, retrying only on SQL deadlock error
        /// 1205 and only when RetryDeadlockOnSave is set. That allows 3 attempts, otherwise 1. On
        /// the last attempt the filter fails, so a deadlock falls to the general catch and is
        /// rethrown.
        /// </summary>
        private void ExecuteSaveTransaction(bool acceptChanges = true)
        {
            int maxAttempts = RetryDeadlockOnSave ? 3 : 1;
            Random rng = new Random();
            for (int attempt = 1; attempt <= maxAttempts; attempt++)
            {
                // Captured before each attempt because PreSave fills ID2 inside the transaction.
                // Only an ID2 that was empty at the start of this attempt is cleared again on
                // failure, so the next attempt takes a fresh number from the counter.
                bool id2WasPending = IsID2PendingOnSave;
                try
                {
                    StepTimer timer = SaveTimer;
                    Db.ExecTran(db =>
                    {
                        timer?.Mark("DB connect", "DB");
                        if (DefaultPreSave) PreSave(db);
                        timer?.Mark("DB new ID", "DB");
                        SaveAction?.Invoke(db);
                        timer?.Mark("DB write", "DB");
                        OnSave(db);
                        AfterSave(db);
                        timer?.Mark("DB after-save", "DB");
                    });
                    timer?.Mark("DB commit", "DB");
                    // Row states are accepted only after commit. A failed attempt leaves the rows
                    // Added or Modified, so a retry writes them again.
                    if (acceptChanges)
                    {
                        dtInfo?.AcceptChanges();
                        dtItem?.AcceptChanges();
                    }
                    break;
                }
                catch (SqlException ex) when (RetryDeadlockOnSave && ex.Number == 1205 && attempt < maxAttempts)
                {
                    RollbackTakenID2(id2WasPending);
                    log.Warn("[{0}] Deadlock during save; retrying transaction ({1}/{2})", ID1, attempt + 1, maxAttempts);
                    // Backoff grows with the attempt plus jitter: attempt 1 waits 120–179 ms,
                    // attempt 2 waits 220–279 ms.
                    System.Threading.Thread.Sleep(100 * attempt + rng.Next(20, 80));
                }
                catch
                {
                    RollbackTakenID2(id2WasPending);
                    throw;
                }
                finally
                {
                    // Cleared after every attempt, success or failure, so a later LoadIDs outside
                    // a save may reset ID2 again.
                    id2TakenInSave = false;
                }
            }
        }

        /// <summary>
        /// Restore pending display state if ID2 was taken from Counter but the save transaction failed.
        /// </summary>
        private void RollbackTakenID2(bool id2WasPending)
        {
            // Acts only when this attempt started without ID2 and one was taken. Header and
            // matching item rows go back to empty, so the form shows the pending state again.
            if (!id2WasPending || !IsNewMode || string.IsNullOrEmpty(ID2)) return;
            SetID2OnItems(ID2, "");
            ID2 = "";
            CoreCols.SetValue("ID2", drInfo, "");
        }

        private void SetID2OnItems(string oldID2, string newID2)
        {
            if (dtItem == null || !dtItem.Columns.Contains("ID2")) return;
            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr) && string.Equals(CoreCols.GetString("ID2", dr), oldID2 ?? "", StringComparison.Ordinal))
                {
                    CoreCols.SetValue("ID2", dr, newID2);
                }
            }
        }

        private void StampLastModified()
        {
            // An edited voucher gets UserHuy and NgayHuy set to the current user and time on every
            // save.
            CoreCols.SetValue("UserHuy", drInfo, CurrentUser.User);
            CoreCols.SetValue("NgayHuy", drInfo, DateTime.Now);
        }

        /// <summary>Synchronous save — UI waits for completion, then <see cref="Status_Form.ReadOnlyForm"/>.</summary>
        public override void Save(Form form)
        {
            // Lock đã hết hạn hoặc do người khác giữ: cảnh báo, ghi log rồi vẫn lưu.
            if (!IsNewMode && !EnsureActiveLock())
            {
                WarnIfLockedByOther("lưu");
                log.Warn("[{0}] Lock expired or held by another user during save; proceeding with save as requested with warning.", ID1);
            }

            // All save work runs inside the rounding scope over both tables.
            using (MoneyFormat.RoundingScope(dtInfo, dtItem))
            {
                SaveCore(form);
            }
        }

        private void SaveCore(Form form)
        {
            // Đưa giá trị từ các control vào drInfo rồi tính tổng.
            ApplyControlsThenCalculate(form);

            // update biến ngày hiện tại
            if (IsNewMode)
            {
                CoreCols.SetValue("NgayHT", drInfo, DateTime.Now);
                if (string.IsNullOrEmpty(CoreCols.GetString("MaNVLap", drInfo)))
                {
                    var MaNVLap = CurrentUser.NguoiTao;
                    CoreCols.SetValue("MaNVLap", drInfo, MaNVLap);
                }
            }
            else
            {
                StampLastModified();
            }

            PrepareSaveAction?.Invoke();

            // Audit copies are taken before the transaction and so lack an ID2 taken there; it is
            // patched in afterwards.
            DataTable auditInfo = dtInfo?.Copy();
            DataTable auditItem = dtItem?.Copy();

            ExecuteSaveTransaction();

            // The audit copy gets the ID2 taken by the save transaction.
            if (auditInfo != null && auditInfo.Rows.Count > 0 && !string.IsNullOrEmpty(ID2)
                && auditInfo.Columns.Contains("ID2"))
            {
                CoreCols.SetValue("ID2", auditInfo.Rows[0], ID2);
            }

            // History is recorded only after a successful commit; a failed save throws before
            // this.
            OnSaveAudit(auditInfo, auditItem);

            // The lock is released before switching to read-only and reloading from the database.
            ReleaseEditLock();
            Mode = Status_Form.ReadOnlyForm;
            DispatchBindID();
            BindTitle();
            FireMode(FormEntityMode.AfterSave);
            DispatchDataLoading(new DataLoadingAction() { State = FormEntityState.ReadOnlyLoading });
        }

        /// <summary>
        /// Async save: database work runs on a background thread, UI is only updated after it completes.
        /// </summary>
        public override async Task SaveAsync(Form form)
        {
            await SaveDataAsync(form);
            ShowSaved(form);
        }

        /// <summary>Queries + commit off-thread; mode/binding update is in <see cref="ShowSaved"/>.</summary>
        public async Task SaveDataAsync(Form form)
        {
            if (!IsNewMode && !EnsureActiveLock())
            {
                WarnIfLockedByOther("lưu");
                log.Warn("[{0}] Lock expired or held by another user during save async; proceeding with save as requested with warning.", ID1);
            }
            using (MoneyFormat.RoundingScope(dtInfo, dtItem))
            {
                await SaveDataCoreAsync(form);
            }
        }

        private async Task SaveDataCoreAsync(Form form)
        {
            StepTimer timer = SaveTimer;

            // Đưa giá trị từ các control vào drInfo rồi tính tổng.
            ApplyControlsThenCalculate(form);

            if (IsNewMode)
            {
                CoreCols.SetValue("NgayHT", drInfo, DateTime.Now);
                if (string.IsNullOrEmpty(CoreCols.GetString("MaNVLap", drInfo)))
                {
                    var NVLap = CurrentUser.NguoiTao;
                    CoreCols.SetValue("MaNVLap", drInfo, NVLap);
                }
            }
            else
            {
                StampLastModified();
            }

            PrepareSaveAction?.Invoke();

            DataTable auditInfo = dtInfo?.Copy();
            DataTable auditItem = dtItem?.Copy();
            timer?.Mark("read form", "UI");

            await Task.Run(() =>
            {
                // The counter check runs in the background task before the transaction. Its result
                // feeds LoadID2.
                CheckNextID2BeforeSave();
                try
                {
                    ExecuteSaveTransaction(false);
                }
                finally
                {
                    // Reset so a later synchronous Save does not see a stale check result.
                    counterCheckedBeforeSave = false;
                }

                // The audit copy gets the ID2 taken by the save transaction.
                if (auditInfo != null && auditInfo.Rows.Count > 0 && !string.IsNullOrEmpty(ID2)
                    && auditInfo.Columns.Contains("ID2"))
                {
                    CoreCols.SetValue("ID2", auditInfo.Rows[0], ID2);
                }

                // History capture runs after the transaction.
                OnSaveAudit(auditInfo, auditItem);
                timer?.Mark("audit", "DB");
            });
            // Accepted back on the form's thread: the grid bound to dtItem rebuilds its rows on the
            // Reset this raises, which from the background task raced the grid's painting.
            dtInfo?.AcceptChanges();
            dtItem?.AcceptChanges();
        }

        /// <summary>Update mode and reload on the UI thread.</summary>
        public void ShowSaved(Form form)
        {
            // Mode, binding and reload touch controls, so the call is marshalled to the UI thread.
            if (form != null && form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(() => ShowSaved(form)));
                return;
            }

            StepTimer timer = SaveTimer;
            ReleaseEditLock();
            Mode = Status_Form.ReadOnlyForm;
            DispatchBindID();
            BindTitle();
            FireMode(FormEntityMode.AfterSave);
            timer?.Mark("view mode", "UI");
            DispatchDataLoading(new DataLoadingAction() { State = FormEntityState.ReadOnlyLoading });
        }

        /// <summary>
        /// ID2 is taken here, inside the save transaction, so advancing the counter commits or
        /// rolls back together with the voucher.
        /// </summary>
        protected override void PreSave(DbExecutor db)
        {
            if (IsNewMode)
            {
                if (dtItem != null && dtItem.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtItem.Rows)
                    {
                        if (DataUtil.CanAccess(dr) && !CoreCols.GetString("ID1", dr).Equals(ID1))
                            CoreCols.SetValue("ID1", dr, ID1);
                    }
                }
                if (IsAutoID)
                {
                    string oldID2 = ID2;
                    // Item rows get the new ID2 only where they still hold the old value, normally
                    // the empty pending one.
                    LoadID2(db, true);
                    // Tells LoadIDs not to reset this ID2 if ReloadIDsIfDuplicate runs later in
                    // the same transaction.
                    id2TakenInSave = true;
                    CoreCols.SetValue("ID2", drInfo, ID2);
                    SetID2OnItems(oldID2, ID2);
                }
            }
        }

        protected override void OnSave(DbExecutor db)
        {
        }

        /// <summary>
        /// Gọi thủ tục sys_GhiSo để ghi sổ
        /// </summary>
        /// <param name="MaNVu">Mã nghiệp vụ</param>
        /// <param name="LoaiCT">Loại phiếu</param>
        public virtual void GhiSo(DbExecutor db, string MaNVu, string LoaiCT, int LoaiGS = 0)
        {
            // Posts only this voucher's ID1 within the caller's transaction.
            GhiSoIDs(db, ID1, MaNVu, LoaiCT, LoaiGS);
        }

        public virtual void GhiSoIDs(DbExecutor db, string ids, string MaNVu, string LoaiCT, int LoaiGS = 0)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            // Runs on the passed executor, so posting belongs to the caller's transaction.
            db.ExecProc_NonQuery("sys_GhiSo",
                                    new object[] {
                                        "@sID1", SqlDbType.NVarChar, ids,
                                        "@MaNVu", SqlDbType.NVarChar ,MaNVu,
                                        "@LoaiCT", SqlDbType.NVarChar,LoaiCT,
                                        "@User", SqlDbType.NVarChar,CurrentUser.User,
                                        "@LoaiGS", SqlDbType.NVarChar, LoaiGS
                                    });
            SaveTimer?.Note($"GhiSo {sw.ElapsedMilliseconds}");
            log.Debug("[{0}] Done ghiSo {1}-{2}, loaiGS {3}", ids, MaNVu, LoaiCT, LoaiGS);
        }

        public virtual void GhiSoIDs(string ids, string MaNVu, string LoaiCT, int LoaiGS = 0)
        {
            // Runs on Db directly, outside any save transaction.
            Db.ProcNonQuery("sys_GhiSo",
                                    new object[] {
                                        "@sID1", SqlDbType.NVarChar, ids,
                                        "@MaNVu", SqlDbType.NVarChar ,MaNVu,
                                        "@LoaiCT", SqlDbType.NVarChar,LoaiCT,
                                        "@User", SqlDbType.NVarChar,CurrentUser.User,
                                        "@LoaiGS", SqlDbType.NVarChar, LoaiGS
                                    });
            // LoaiGS 0 is logged as posting; any other value is logged as restoring.
            if (LoaiGS == 0)
            {
                log.Info("[{0}] Ghi sổ thành công, {1}-{2}", ids, MaNVu, LoaiCT);
            }
            else
            {
                log.Info("[{0}] Khôi phục sổ thành công, {1}", ids, MaNVu);
            }
        }

        /// <summary>
        /// Đặt lại các thông tin cho trường hợp copy dtInfo
        /// </summary>
        /// <param name="dtInfo"></param>
        /// <param name="newID1"></param>
        /// <param name="newID2"></param>
        public static void CopyInfoNew(DataTable dtInfo, string newID1, string newID2)
        {
            if (dtInfo == null || !(dtInfo.Rows.Count > 0)) return;
            if (dtInfo.Rows.Count > 0)
            {
                // The source row is copied before Clear. Only the first header row survives, with
                // new IDs, current dates and cleared reference links.
                var drCopy = dtInfo.Copy().Rows[0];
                dtInfo.Rows.Clear();
                var dr = dtInfo.NewRow();
                DataUtil.CopyRow(drCopy, dr, DataUtil.GetColumns(dtInfo));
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
        /// Đặt lại các thông tin cho phiếu copy (phần info).
        /// </summary>
        public static void DoCopyInfoNew(DataTable dtInfo, string newID1, string newID2)
        {
            if (dtInfo == null || !(dtInfo.Rows.Count > 0)) return;
            if (dtInfo.Rows.Count > 0)
            {
                var drCopy = dtInfo.Copy().Rows[0];
                dtInfo.Rows.Clear();
                var dr = dtInfo.NewRow();
                DataUtil.CopyRow(drCopy, dr, DataUtil.GetColumns(dtInfo));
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
        /// Đặt lại các thông tin cho phiếu copy (phần item).
        /// </summary>
        public static void DoCopyItem(DataTable dtItem, string ID1, string ID2)
        {
            // Copies every line as a new Added row. ID and the reference columns are cleared so no
            // line keeps the source's identity or links.
            var dtCopy = dtItem.Copy();
            dtItem.Rows.Clear();
            var columns = DataUtil.GetColumns(dtItem);
            foreach (DataRow dr in dtCopy.Rows)
            {
                var newRow = dtItem.NewRow();
                DataUtil.CopyRow(dr, newRow, columns);
                CoreCols.SetValue("ID", newRow, DBNull.Value);
                CoreCols.SetValue("ID1", newRow, ID1);
                CoreCols.SetValue("ID2", newRow, ID2);
                CoreCols.SetValue("ID1Ref", newRow, DBNull.Value);
                CoreCols.SetValue("ID2Ref", newRow, DBNull.Value);
                CoreCols.SetValue("IDItemReft", newRow, DBNull.Value);
                dtItem.Rows.Add(newRow);
            }
        }
    }
}
