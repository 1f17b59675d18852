/*
 * Marks form properties with layout and editing metadata: the bound column, the panel category and
 * width, the field kind and input type, a label and whether the field can be edited. The base
 * constructors take a column name, an editor type, or both. For a concrete lookup-definition type,
 * the label is copied from the registered definition or from a freshly created instance. Each
 * subclass chains to a base constructor and then presets Category, Width and Editable for one
 * screen position, so those presets win over the property initialisers.
 */
using System;
using System.Reflection;
using Sydara.Lookups;

namespace PrineVo.Forms
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class FieldAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the System.Type.
        /// </summary>
        public Type EditorType { get; set; }


        public string Column { get; set; }


        /// <summary>
        /// These initialisers hold only until a constructor body runs; the subclasses overwrite
        /// Category, Width and Editable right after the base constructor.
        /// </summary>
        public FieldWidth Width { get; set; } = FieldWidth.full;

        public FieldCategory Category { get; set; } = FieldCategory.topLeft;
        public FieldKind Kind { get; set; } = FieldKind.text;
        /// <summary>
        /// na means no explicit input type was given, and FieldItem then infers one from the
        /// property's type.
        /// </summary>
        public FieldInputType Input { get; set; } = FieldInputType.na;

        public string Label { get; set; }

        public bool Editable { get; set; } = true;


       /// <summary>
       /// Stores the column as given, even null or empty, and leaves EditorType null.
       /// </summary>
       public FieldAttribute(string column)
        {
            this.Column = column;
        }

        /// <summary>
        /// Chains with an empty column, so Column stays null and only the editor type and any
        /// lookup label are set.
        /// </summary>
        public FieldAttribute(Type type) : this("",type)
        {
            
        }


        public FieldAttribute(string column,Type type)
        {
            // Null is rejected before any other work, so EditorType is never null on this path.
            if(type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            this.EditorType = type;

            // Only subclasses of LookupDefinition qualify; the base type itself and abstract types
            // are skipped, and Activator.CreateInstance could not build an abstract one anyway.
            if (typeof(LookupDefinition).IsAssignableFrom(type) && type != typeof(LookupDefinition) && !type.IsAbstract)
            {
                // A registered definition is preferred; otherwise one is created, and the true
                // flag lets a non-public parameterless constructor be used.
                var def = LookupRegistry.GetDefinition(type) ?? (LookupDefinition)(Activator.CreateInstance(type, true));
                this.Label = def.Label;
            }          

            // An empty column leaves Column unset, unlike the single-string constructor, which
            // stores it as is.
            if (!string.IsNullOrEmpty(column))
            {
                this.Column = column;
            }
          
        }
    }

    /// <summary>
    /// Top-left, half width, editable.
    /// </summary>
    public class FieldTLeftAttribute : FieldAttribute
    {
        public FieldTLeftAttribute(string Column) : base(Column)
        {
            Category = FieldCategory.topLeft;
            Width = FieldWidth.half;
            Editable = true;
        }

        /// <summary>
        /// Chains to this class's own two-argument constructor, so the same presets apply.
        /// </summary>
        public FieldTLeftAttribute(Type type) : this("", type)
        {           
        }

        public FieldTLeftAttribute(string column, Type type):base(column,type)
        {
            Category = FieldCategory.topLeft;
            Width = FieldWidth.half;
            Editable = true;
        }
    }

    /// <summary>
    /// Same position and width as FieldTLeftAttribute, but not editable.
    /// </summary>
    public class FieldTLeftReadOnlyAttribute : FieldAttribute
    {
        public FieldTLeftReadOnlyAttribute(string Column) : base(Column)
        {
            Category = FieldCategory.topLeft;
            Width = FieldWidth.half;
            Editable = false;
        }

        public FieldTLeftReadOnlyAttribute(Type type ) : base(type)
        {
            Category = FieldCategory.topLeft;
            Width = FieldWidth.half;
            Editable = false;
        }

        public FieldTLeftReadOnlyAttribute(string column, Type type):base(column,type)
        {
            Category = FieldCategory.topLeft;
            Width = FieldWidth.half;
            Editable = false;
        }
    }


    public class FieldTRightAttribute : FieldAttribute
    {
        public FieldTRightAttribute(string Column) : base(Column)
        {
            Category = FieldCategory.topRight;
            Width = FieldWidth.full;
            Editable = true;
        }

        public FieldTRightAttribute(Type type) : base(type)
        {
            Category = FieldCategory.topRight;
            Width = FieldWidth.full;
            Editable = true;
        }

        public FieldTRightAttribute(string column, Type type):base(column,type)
        {
            Category = FieldCategory.topRight;
            Width = FieldWidth.full;
            Editable = true;
        }
    }

    /// <summary>
    /// Width is not preset here, so it keeps the base default of full.
    /// </summary>
    public class FieldBLeftAttribute : FieldAttribute
    {
        public FieldBLeftAttribute(string Column) : base(Column)
        {
            Category = FieldCategory.bottomLeft;          
            Editable = true;
        }

        public FieldBLeftAttribute(Type type) : this("", type)
        {
        }
        public FieldBLeftAttribute(string column, Type type):base(column,type)
        {
            Category = FieldCategory.bottomLeft;            
            Editable = true;
        }
    }

    public class FieldBRightAttribute : FieldAttribute
    {
        public FieldBRightAttribute(string Column) : base(Column)
        {
            Category = FieldCategory.bottomRight;
            Width = FieldWidth.full;
            Editable = true;
        }

        public FieldBRightAttribute(Type type) : base(type)
        {
            Category = FieldCategory.bottomRight;
            Width = FieldWidth.full;
            Editable = true;
        }

        public FieldBRightAttribute(string column, Type type):base(column,type)
        {
            Category = FieldCategory.bottomRight;
            Width = FieldWidth.full;
            Editable = true;
        }
    }

    /// <summary>
    /// Bottom-right at full width, but not editable.
    /// </summary>
    public class FieldBRightReadOnlyAttribute : FieldAttribute
    {
        public FieldBRightReadOnlyAttribute(string Column) : base(Column)
        {
            Category = FieldCategory.bottomRight;
            Width = FieldWidth.full;
            Editable = false;
        }

        public FieldBRightReadOnlyAttribute(Type type) : base(type)
        {
            Category = FieldCategory.bottomRight;
            Width = FieldWidth.full;
            Editable = false;
        }

        public FieldBRightReadOnlyAttribute(string column, Type type):base(column,type)
        {
            Category = FieldCategory.bottomRight;
            Width = FieldWidth.full;
            Editable = false;
        }
    }

}
