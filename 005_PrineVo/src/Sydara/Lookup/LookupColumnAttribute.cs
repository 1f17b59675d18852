using System;

namespace Sydara.Lookup
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)] // class, not property
    public class LookupAttribute : Attribute
    {
        /// <summary>
        /// Separate IDs keep lookups whose columns share names, such as Code and Name, from sharing
        /// one cached list.
        /// </summary>
        public string ID { get; private set; } // cần phân biệt cache giữa các lookup, (vd: Code, Name) ở Hợp đồng với Ngân hàng, nên cần string ID
        public LookupAttribute()
        {

        }

        public LookupAttribute(string id)
        {
            ID = id;
        }

        /// <summary>
        /// key is the lookup's cache ID (its code column), title its caption.
        /// </summary>
        public LookupAttribute(string key, string title)
        {
            ID = key;
            Title = title;
        }

        public string Title { get; set; }

        /// <summary>
        /// Menu key of the list form that manages the lookup's data (LookupEditor.MenuFormList).
        /// </summary>
        public string MenuList { get; set; }
    }

    /// <summary>
    /// Several columns may be declared on one class; Get numbers them in the order reflection
    /// returns them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class LookupColumnAttribute : Attribute
    {
        public bool Visible { get; set; } = true;

        public LookupColumnAttribute(string name,
        string title = "", int size = 150)
        {
            Name = name;
            Title = title;
            Size = size;
        }

        public string Name { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Index is not read by LookupColumnsProvider; display order is assigned there.
        /// </summary>
        public int Index { get; set; }
        public string Format { get; set; }

        public int Size { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)] // class, not property
    public class LookupColumnCodeAttribute : LookupColumnAttribute
    {
        /// <summary>
        /// Shortcut for the Code column; the default width of 150 matches the base constructor.
        /// </summary>
        public LookupColumnCodeAttribute(string title = "Mã",
            int size = 150) : base("Code", title, size) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)] // class, not property
    public class LookupColumnNameAttribute : LookupColumnAttribute
    {
        /// <summary>
        /// Shortcut for the Name column with the same default width of 150.
        /// </summary>
        public LookupColumnNameAttribute(string title = "Tên",
            int size = 150) : base("Name", title, size) { }
    }
}
