using System.Data;
using Newtonsoft.Json;
using PrineVo;

namespace EvteRo.PosOmni.Service
{
    /// <summary>
    /// Storage of the sales-channel settings, used by the channel config views.
    /// One row of sys_OmniConfig per provider: the channel, name and flags as columns for lookups,
    /// and the whole provider as JSON in Data.
    /// </summary>
    internal static class OmniConfig
    {
        /// <summary>
        /// Inserts the provider when its ID is 0 (and gives it the new ID), otherwise updates its
        /// row.
        /// </summary>
        public static void SaveConfig(OmniProvider provider)
        {
            if (provider == null) return;
            string data = JsonConvert.SerializeObject(provider);
            if (provider.ID <= 0)
            {
                object id = Db.QueryScalar(@"insert into sys_OmniConfig (KenhBanHang, Name, Enabled, ConnectionStatus, Data)
values (@KenhBanHang, @Name, @Enabled, @ConnectionStatus, @Data);
select cast(scope_identity() as bigint)",
                    "@KenhBanHang", SqlDbType.Int, (int)provider.ProviderType,
                    "@Name", SqlDbType.NVarChar, provider.Name ?? "",
                    "@Enabled", SqlDbType.Bit, provider.Enabled,
                    "@ConnectionStatus", SqlDbType.Bit, provider.ConnectionStatus,
                    "@Data", SqlDbType.NVarChar, data);
                provider.ID = id == null || id is System.DBNull ? 0 : System.Convert.ToInt64(id);
                // The stored JSON carries the new ID as well.
                data = JsonConvert.SerializeObject(provider);
            }
            Db.ExecNonQuery(@"update sys_OmniConfig set KenhBanHang = @KenhBanHang, Name = @Name, Enabled = @Enabled,
    ConnectionStatus = @ConnectionStatus, Data = @Data
where ID = @ID",
                "@KenhBanHang", SqlDbType.Int, (int)provider.ProviderType,
                "@Name", SqlDbType.NVarChar, provider.Name ?? "",
                "@Enabled", SqlDbType.Bit, provider.Enabled,
                "@ConnectionStatus", SqlDbType.Bit, provider.ConnectionStatus,
                "@Data", SqlDbType.NVarChar, data,
                "@ID", SqlDbType.BigInt, provider.ID);
        }
    }
}
