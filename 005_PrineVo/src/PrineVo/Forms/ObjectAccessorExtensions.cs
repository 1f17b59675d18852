// ObjectAccessor.Contains(name), which FieldItem.GetValue calls and the
// FastMember package (1.5.0) does not have.
using System.Linq;
using FastMember;

namespace PrineVo.Forms
{
    public static class ObjectAccessorExtensions
    {
        /// <summary>True when the accessed object's type has a public member named <paramref name="name"/>.</summary>
        public static bool Contains(this ObjectAccessor accessor, string name)
        {
            if (accessor == null || accessor.Target == null || string.IsNullOrEmpty(name))
                return false;
            return TypeAccessor.Create(accessor.Target.GetType()).GetMembers().Any(m => m.Name == name);
        }
    }
}
