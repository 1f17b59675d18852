namespace PrineVo
{
    /// <summary>
    /// ColBuilder.BindColumn, the name callers use for ColBuilder.Bind (ColView.BindColumn is the
    /// same field as ColView.BindSource). An extension method, as ColBuilder is not partial.
    /// </summary>
    public static class ColBuilderBindColumn
    {
        public static ColBuilder BindColumn(this ColBuilder builder, string field) => builder.Bind(field);
    }
}
