/*
 * Marks a property with layout and display settings for a barcode bar field: order, alignment,
 * size, margins, colours, visibility and an optional lookup type. Unset integer settings keep
 * sentinel defaults, and the constructors work out Label, taking it from the lookup definition
 * when none is given.
 */
using System;
using EvteRo.BanHang;

namespace EvteRo
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class FieldBarcodeBarAttribute : Attribute
    {
        public int Order { get; set; } = int.MaxValue;

        public BarcodeBarAlign Align { get; set; } = BarcodeBarAlign.Left;

        /// <summary>
        /// -1 marks the value as unset and cannot be a real width; the margins below use the same
        /// default.
        /// </summary>
        public int LabelWidth { get; set; } = -1;

        public bool Editable { get; set; } = true;        
        public int MarginLeft { get; set; } = -1;
        public int MarginRight { get; set; } = -1;
        public int MarginTop { get; set; } = -1;

        public FieldBarcodeBarAttribute() { }
        public FieldBarcodeBarAttribute(string label)
        {
            Label = label;
        }

        /// <summary>
        /// Passes an empty label so the label is taken from the lookup.
        /// </summary>
        public FieldBarcodeBarAttribute(Type lookupType) : this("", lookupType) { }
        /// <summary>
        /// With an empty label and a concrete LookupDefinition subclass, Label comes from the
        /// registered definition, or else from a new instance built through a possibly non-public
        /// constructor; in every other case the given label is kept as is.
        /// </summary>
        public FieldBarcodeBarAttribute(string label, Type lookupType)
        {
            if (lookupType == null) throw new ArgumentNullException("lookupType");

            LookupType = lookupType;

            if (string.IsNullOrEmpty(label)
                && typeof(Sydara.Lookups.LookupDefinition).IsAssignableFrom(lookupType)
                && lookupType != typeof(Sydara.Lookups.LookupDefinition)
                && !lookupType.IsAbstract)
            {
                Sydara.Lookups.LookupDefinition lookup =
                    (Sydara.Lookups.LookupDefinition)Sydara.Lookups.LookupRegistry.GetDefinition(lookupType)
                    ?? (Sydara.Lookups.LookupDefinition)Activator.CreateInstance(lookupType, true);
                Label = lookup.Label;
            }
            else
            {
                Label = label;
            }
        }

        public string Column { get; set; }

        public Type LookupType { get; set; }

        public string Label { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public string ControlTag { get; set; }

        public string LabelColor { get; set; }

        public string ForeColor { get; set; }

        /// <summary>
        /// BackColor cho control nhập liệu (e.g. "#FF0000", "ffffff", "Red"...)
        /// </summary>
        public string BackColor { get; set; }

        public bool Hidden { get; set; }
    }
}
