/*
 * Where a flat track bar shows its value; Left is default.
 */
namespace PrineVo.RJControls
{
    public enum FlatTrackBarValuePosition
    {
        Left,
        Right,
        Center,
        Sliding,
        None
    }
}
