namespace PrineVo.Forms
{
    /// <summary>
    /// na is 0, so an unset field category is na.
    /// </summary>
    public enum FieldCategory { na, viewOnly, topLeft, topRight, bottomLeft, bottomRight, footer, footerLeft }
}
