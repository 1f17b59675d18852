/*
 * Reflection helpers: a minimum of two ints, and a property lookup that also gathers properties
 * from the interfaces an interface extends.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;

namespace FastMember
{
    static class TypeHelpers
    {
        public static int Min(int x, int y)
        {
            return (x < y) ? x : y;
        }

        public static PropertyInfo[] GetTypeAndInterfaceProperties(this Type type, BindingFlags flags)
        {
            // GetProperties on an interface leaves out members of the interfaces it extends, so
            // those are added here.
            if (type.IsInterface)
            {
                return new Type[] { type }.Concat(type.GetInterfaces()).SelectMany(i => i.GetProperties(flags)).ToArray();
            }

            return type.GetProperties(flags);
        }
    }
}
