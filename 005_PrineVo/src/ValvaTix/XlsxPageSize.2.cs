namespace ValvaTix
{
    public enum XlsxPageSize
    {
        /// <summary>
        /// None is zero, so an unset XlsxPageSize field holds it.
        /// </summary>
        None, A4, Letter,
        /// <summary>
        /// Landscape sheets.
        /// </summary>
        A4L, A5Landscape, A4Landscape = A4L
    }
}
