/*
 * Takes and releases a named SQL Server application lock owned by the database session, using the
 * Db helper. NewLock wraps a key. Lock and Unlock each run one batch that checks APPLOCK_MODE
 * before calling sp_getapplock or sp_releaseapplock, and each turns any exception into a logged
 * false.
 */
using System;
using System.Data;
using NLog;
using TalriRo;

namespace PrineVo.Locks
{
    public class AppLock
    {
        protected static readonly Logger log = LogManager.GetCurrentClassLogger();
        public static AppLock NewLock(string key)
        {
            return new AppLock(key);
        }
        protected string Key { get; set; }
        AppLock(string key)
        {
            Key = key;
        }
        /// <summary>
        /// 加锁
        /// </summary>
        public bool Lock(TimeSpan duration)
        {
            // The timeout goes into the SQL text in milliseconds; for example, a five-second span
            // becomes 5000.
            var timeOut = duration.TotalMilliseconds;
            try
            {
                // If this session already holds the key, APPLOCK_MODE is not NoLock and -1 is
                // returned, so a second Lock from the same session reports false instead of taking
                // the lock again.
                var sql = $@"
DECLARE @result AS INT;  
 if APPLOCK_MODE('public', @Key, 'Session') = 'NoLock' 
 EXEC @result = dbo.sp_getapplock @Resource=@Key, @LockMode='Exclusive', @LockOwner='Session', @LockTimeout={timeOut}, @DbPrincipal='public'
 else 
 select @result=-1
 select @result
";
                var result = Db.QueryScalar<int>(sql, "@Key", SqlDbType.NVarChar, Key);
                // sp_getapplock returns 0 when the lock is granted at once and 1 when it is
                // granted after waiting; negative codes mean timeout, cancellation, deadlock or
                // error.
                return result == 0 || result == 1;
            }
            catch (Exception e)
            {
                log.Warn("Failed to acquire lock {0}, {1}", Key, e.Message);
                return false;
            }
        }
        /// <summary>
        /// 解锁
        /// </summary>
        public bool Unlock()
        {
            // Releasing a key that this session does not hold yields 0, so Unlock still reports
            // success in that case.
            var sql = @"
DECLARE @result AS INT;  
IF APPLOCK_MODE('public', @Key, 'Session') != 'NoLock'
    EXEC @result = dbo.sp_releaseapplock @Resource=@Key, @LockOwner='Session'
ELSE
    SET @result = 0
select @result";
            try
            {
                var result = Db.QueryScalar<int>(sql, "@Key", SqlDbType.NVarChar, Key);
                return result == 0 ;
            }
            catch (Exception e)
            {
                log.Warn("Failed to release lock {0}, {1}", Key, e.Message);
                return false;
            }
        }
    }

}
