/*
 * Contract for a loader that produces one RefInfo through GetInfo.
 */
namespace TalriRo.DataFuncs
{
    public interface IRefInfoLoader
    {
        RefInfo GetInfo();
    }
}
