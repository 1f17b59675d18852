/*
 * An interface with one parameterless method that returns a RefInfo.
 */
using TalriRo.DataFuncs;

namespace TalriRo.DataFuncs
{
    public interface IRefInfoLoader
    {
        RefInfo GetInfo();
    }
}
