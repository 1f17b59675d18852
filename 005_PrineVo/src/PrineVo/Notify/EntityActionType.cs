/*
 * Names three kinds of entity change, with fixed values one to three.
 */
namespace PrineVo.Notify
{
  public enum EntityActionType
  {
    /// <summary>
    /// Starting at 1 leaves the default value 0 without a name.
    /// </summary>
    Create = 1,
    Update = 2,
    Delete = 3
  }
}
