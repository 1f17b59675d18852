using System;

namespace PrineVo.Forms
{
    /// <summary>
    /// Group key of the older FormItem renderer (FormItem.GetByGroup, FormItemRender): the panel a
    /// field goes to. It is the FieldCategory under its older name, so it converts both ways and
    /// compares by category.
    /// </summary>
    [Serializable]
    public struct FieldGroup : IEquatable<FieldGroup>
    {
        public FieldGroup(FieldCategory category)
        {
            Category = category;
        }

        public FieldCategory Category { get; }

        public static implicit operator FieldCategory(FieldGroup group) => group.Category;

        public static implicit operator FieldGroup(FieldCategory category) => new FieldGroup(category);

        public static bool operator ==(FieldGroup a, FieldGroup b) => a.Category == b.Category;

        public static bool operator !=(FieldGroup a, FieldGroup b) => a.Category != b.Category;

        public bool Equals(FieldGroup other) => Category == other.Category;

        public override bool Equals(object obj) =>
            obj is FieldGroup g ? Equals(g) : obj is FieldCategory c && Category == c;

        public override int GetHashCode() => Category.GetHashCode();

        public override string ToString() => Category.ToString();
    }
}
