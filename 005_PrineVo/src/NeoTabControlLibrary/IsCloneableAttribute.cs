/*
 * Marks a property with a flag, set once in the constructor and read-only afterwards, saying
 * whether it counts as cloneable; it can be applied once per property.
 */
namespace NeoTabControlLibrary
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class IsCloneableAttribute : Attribute
    {
        ~IsCloneableAttribute()
        {
            GC.SuppressFinalize(this);
        }

        public IsCloneableAttribute(bool isCloneable)
        {
            this.IsCloneable = isCloneable;
        }

        public bool IsCloneable { get; private set; }
    }
}
