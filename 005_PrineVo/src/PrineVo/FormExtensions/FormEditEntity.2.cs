/*
 * Runs an edit form with a header table dtInfo and a detail table dtItem, dispatching one loaded
 * state after both are loaded. New mode empties the tables and then loads. IDs come from
 * FetchIdAction when it is set, otherwise they are peeked from the counters. PreSave reserves the
 * final counter IDs inside the save transaction. Save copies control values into the header, runs
 * the save steps in one transaction, audits, switches to read-only and fires ViewItem without
 * reloading.
 */
using TalriRo;
using WelteRex;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

namespace PrineVo.FormExtensions
{
    public class FormEditEntity : FormEntity
    {
        public FormEditEntity()
        {
            dtInfo = new DataTable();
            dtItem = new DataTable();
            log = NLog.LogManager.GetLogger(this.GetType().Name);
        }

        /// <summary>
        /// LoadInfo also loads the items, so the single dispatch below follows both loads. A state
        /// with no mapping is dispatched as NA.
        /// </summary>
        public override void DoDataLoading(DataLoadingAction action)
        {
            BeforeLoad();
            LoadInfo();

            FormEntityState infoState = FormEntityState.NA;
            switch (action.State)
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
            this.Dispatch(infoState);
        }

        /// <summary>
        /// New mode empties both tables so a new record never shows leftover rows. IDs are kept
        /// when copying, so the load actions can still fetch the source record.
        /// </summary>
        protected void BeforeLoad()
        {
            if (IsNewMode)
            {
                if (dtInfo != null && dtInfo.Rows.Count > 0)
                {
                    dtInfo.Rows.Clear();
                }

                if (dtItem != null && dtItem.Rows.Count > 0)
                {
                    dtItem.Rows.Clear();
                }

                if (!IsCopy)
                {
                    ID1 = "";
                    ID2 = "";
                }
            }
        }

        /// <summary>
        /// In new mode a header row is ensured before LoadIDs, because LoadIDs writes ID1 and ID2
        /// into drInfo.
        /// </summary>
        protected void LoadInfo()
        {
            if (IsNewMode)
            {
                LoadInfoAction?.Invoke();
                if (!(dtInfo.Rows.Count > 0))
                    dtInfo.Rows.Add();

                LoadIDs();
            } else
            {
                LoadInfoAction?.Invoke();
            }
            LoadItem();
            AfterLoadItem();
        }

        /// <summary>
        /// In both modes IsAutoID follows whether ID2 is non-empty. This decides whether PreSave
        /// reserves a counter ID2.
        /// </summary>
        protected void AfterLoadItem()
        {
            if (IsNewMode)
            {
                if (!(dtInfo.Rows.Count > 0))
                    dtInfo.Rows.Add();

                IsAutoID = !string.IsNullOrEmpty(ID2);

                DispatchBindID();
            }
            else
            {
                if (dtInfo.Rows.Count > 0)
                {
                    ID2 = CoreCols.GetString("ID2", drInfo);
                }

                IsAutoID = !string.IsNullOrEmpty(ID2);
                BindTitle();
            }
        }

        /// <summary>
        /// Times the item load. The finally block logs the duration even when the action throws,
        /// and the exception still propagates to DoDataLoading.
        /// </summary>
        protected void LoadItem()
        {
            if (LoadItemAction == null) return;

            if (IsNewMode)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                try
                {
                    LoadItemAction();
                }
                finally
                {
                    sw.Stop();
                    log.Info("[{0}] End load new in {1} s", ViewName, sw.Elapsed.TotalSeconds);
                }
            } else
            {
                Stopwatch view = new Stopwatch();
                view.Start();
                try
                {
                    LoadItemAction();
                }
                finally
                {
                    view.Stop();
                    log.Info("[{0}] End load view in {1} s", ViewName, view.Elapsed.TotalSeconds);
                }
            }
        }

        /// <summary>
        /// A set FetchIdAction takes over ID assignment entirely. Otherwise both IDs are read from
        /// the counters without incrementing and written into the header row.
        /// </summary>
        public override void LoadIDs()
        {
            if (FetchIdAction != null)
            {
                FetchIdAction?.Invoke(Db.Executor());
            }
            else
            {
                ID1 = Counter.GetID1(Db.Executor());
                CoreCols.SetValue("ID1", drInfo, ID1);

                ID2 = Counter.GetID2(Db.Executor());
                CoreCols.SetValue("ID2", drInfo, ID2);
            }
        }

        public override void Save(Form form)
        {
            UIForms.GetValueFromControls(drInfo, Processor?.GetControls(form));

            Db.ExecTran(db =>
            {
                if (DefaultPreSave)
                    this.PreSave(db);

                this.SaveAction?.Invoke(db);
                this.OnSave(db);
                this.AfterSave(db);
            });
            this.OnSaveAudit();

            Mode = Status_Form.ReadOnlyForm;
            DispatchBindID();
            BindTitle();
            FireMode(FormEntityMode.ViewItem);
        }

        /// <summary>
        /// Acts only in new mode without FetchIdAction. It reserves ID1, replacing the peeked
        /// value. ID1 is copied to accessible detail rows only when dtItem has an ID1 column, and
        /// ID2 is reserved when IsAutoID is set.
        /// </summary>
        protected override void PreSave(DbExecutor db)
        {
            if (IsNewMode)
            {
                if (FetchIdAction == null)
                {
                    ID1 = Counter.GetAndIncreID1(db);
                    CoreCols.SetValue("ID1", drInfo, ID1);

                    if (dtItem.Rows.Count > 0)
                    {
                        if (DataUtil.IsAllColumnExist(dtItem, new[] { "ID1" }))
                        {
                            foreach (DataRow row in dtItem.Rows)
                            {
                                if (DataUtil.CanAccess(row))
                                {
                                    CoreCols.SetValue("ID1", row, ID1);
                                }
                            }
                        }
                    }

                    if (IsAutoID)
                    {
                        ID2 = Counter.GetAndIncreID2(db);
                        CoreCols.SetValue("ID2", drInfo, ID2);
                    }
                }
            }
        }
    }
}
