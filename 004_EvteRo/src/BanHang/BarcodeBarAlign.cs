/*
 * A public two-member enum: Left is 0, Right is 1.
 */
namespace EvteRo
{
    public enum BarcodeBarAlign
    {
        Left = 0,
        Right = 1
    }
}
