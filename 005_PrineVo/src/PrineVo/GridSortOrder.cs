/*
 * Serializable ascending or descending sort order for grids.
 */
namespace PrineVo
{
    [System.Serializable]
    public enum GridSortOrder
    { Asc, Desc }
}
