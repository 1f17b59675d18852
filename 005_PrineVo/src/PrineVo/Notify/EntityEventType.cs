namespace PrineVo.Notify
{
    /// <summary>
    /// Topics of the entity-change feed (sys_Notify.Topic, sys_CacheConsumer.TopicID): every
    /// client keeps one read offset per topic. Values are stored, so they must not change.
    /// </summary>
    public enum EntityEventType : long
    {
        /// <summary>Vouchers (chứng từ): saved, edited, cancelled.</summary>
        ChungTu = 1,

        /// <summary>Catalogs (danh mục): items, partners, price lists … changed.</summary>
        DanhMuc = 2
    }
}
