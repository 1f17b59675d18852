/*
 * Base class for synced rows, carrying an overridable Version number.
 */
namespace PrineVo.Sync {
    public class IRow {
        public virtual long Version { get; set; }
    }
}
