/*
 * Where a track bar shows its value, with None as an option.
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
