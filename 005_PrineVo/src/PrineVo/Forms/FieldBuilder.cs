/*
 * Picks and runs the builder that turns a FieldItem into a WinForms control. GetBuilder maps the
 * field's input type, and the footer categories, to a concrete FieldBuilder, whose BuildControl
 * fetches or creates the control through a FieldRenderContext and then configures it. GetInputType
 * goes the other way, from a control type back to an input type. Subclasses share helpers for
 * colour parsing and tag copying, plus a RowFieldSetting that is created once per field and cached
 * on it. AfterAdd is an optional hook that subclasses can override for extra setup.
 */
using PrineVo.Controls;
using NLog;
using System;
using PrineVo.Forms;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Forms
{
	public abstract class FieldBuilder
	{
		/// <summary>
		/// Every builder in this document resolves the control through context.FindControl, so a
		/// control already on the form is reused before a new one is created. The property may be
		/// null.
		/// </summary>
		public abstract Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property);

		/// <summary>
		/// A new builder instance is returned on each call. A null result means no case below
		/// matches the input type.
		/// </summary>
		public static FieldBuilder GetBuilder(FieldItem field)
		{
			// Number fields in the footer use their dedicated builder.
			if ((field.Category == FieldCategory.footer || field.Category == FieldCategory.footerLeft)
				&& field.Input == FieldInputType.number)
			{
				return new FooterNumberFieldBuilder();
			}
			switch (field.Input)
			{
				case FieldInputType.text: return new TextFieldBuilder();
				case FieldInputType.number: return new NumberFieldBuilder();
				case FieldInputType.date: return new DateFieldBuilder();
                case FieldInputType.datetime: return new DateTimeFieldBuilder();
                case FieldInputType.checkbox: return new CheckBoxFieldBuilder();
				case FieldInputType.dropdown: return new DropdownFieldBuilder();
				case FieldInputType.combobox: return new ComboboxFieldBuilder();
				case FieldInputType.multi_combobox: return new MultiComboboxFieldBuilder();
				case FieldInputType.label: return new LabelFieldBuilder();
                case FieldInputType.status: return new StatusFieldBuilder();
                case FieldInputType.button: return new ButtonFieldBuilder();
                case FieldInputType.ngaytt: return new NgayTTFieldBuilder();
            }
			return null;
		}

        /// <summary>
        /// Most tests compare exact types, so a subclass of, for example, TextEditor falls through
        /// to the text default. Only the two button tests accept subclasses. Any type not listed,
        /// including null, returns text.
        /// </summary>
        public static FieldInputType GetInputType(Type controlType)
        {
            if (controlType == typeof(StatusLabel)) return FieldInputType.status;
            else if (controlType == typeof(Label)) return FieldInputType.label;
            else if (typeof(ButtonBase).IsAssignableFrom(controlType)) return FieldInputType.button;
            else if (typeof(IconButton).IsAssignableFrom(controlType)) return FieldInputType.button;
            else if (controlType == typeof(SydaraNumber)) return FieldInputType.number;
            else if (controlType == typeof(LabelNumber)) return FieldInputType.number;
            else if (controlType == typeof(DateEditor)) return FieldInputType.date;
            else if (controlType == typeof(DateTimeEditor)) return FieldInputType.datetime;
            else if (controlType == typeof(AdaCheckBox)) return FieldInputType.checkbox;
            else if (controlType == typeof(TextEditor)) return FieldInputType.text;
            else if (controlType == typeof(SydaraComboBox)) return FieldInputType.combobox;
            else if (controlType == typeof(DropdownEditor)) return FieldInputType.dropdown;
            else if (controlType == typeof(SydaraMultiComboBox)) return FieldInputType.multi_combobox;
            else if (controlType == typeof(PrineVo.Controls.SydaraNgayTT)) return FieldInputType.ngaytt;
            return FieldInputType.text;
        }

        /// <summary>
        /// Empty by default. ComboboxFieldBuilder overrides it to set the lookup key from the
        /// property's FieldAttribute.
        /// </summary>
        public virtual void AfterAdd(FieldRenderContext context, FieldItem field, PropertyInfo property, Control control) { }

		/// <summary>
		/// Parse an HTML colour string (#RRGGBB or named colour). Returns the
		/// supplied fallback only when the string is empty or cannot be parsed.
		/// </summary>
		protected static Color ParseColor(string html, Color fallback)
		{
			if (string.IsNullOrWhiteSpace(html)) return fallback;
			try
			{
				// Trimming lets padded values parse: " Red " gives the named colour Red.
				return ColorTranslator.FromHtml(html.Trim());
			}
			catch (Exception)
			{
				return fallback;
			}
		}

		/// <summary>
		/// Stores the field's control tag on the control's Tag property when it is set.
		/// </summary>
		protected static void ApplyControlTag(FieldItem field, Control control)
		{
			if (field.ControlTag != null)
				control.Tag = field.ControlTag;
		}

		/// <summary>
		/// The setting is built on the first request and stored on the field, so every later call,
		/// from any builder, returns the same object. Changes made to Editable, Kind, Input, Name
		/// or Label after that point are not copied into it. Visible always starts as true.
		/// </summary>
		protected RowFieldSetting GetSetting(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			if (field.Setting != null) return field.Setting;
			field.Setting = new RowFieldSetting() {
				Enabled = field.Editable, Visible = true, Kind = field.Kind,
				Input = field.Input,
				Name = field.Name,
                Title = field.Label
            };
			return field.Setting;
		}

		/// <summary>
		/// This overload takes the property from the field itself.
		/// </summary>
		public Control BuildControl(FieldRenderContext context, FieldItem field) => BuildControl(context, field, field.Property);
	}

	/// <summary>
	/// Declares five string properties, each tagged with a half-width FieldBLeft attribute named
	/// Field1 to Field5.
	/// </summary>
	public class FormExtraField
	{
        [FieldBLeft("Field1", Width = FieldWidth.half)]
        public string txtField1 { get; set;}
        [FieldBLeft("Field2", Width = FieldWidth.half)]
        public string txtField2 { get; set;}
		[FieldBLeft("Field3", Width = FieldWidth.half)]
		public string txtField3 { get; set;}
		[FieldBLeft("Field4", Width = FieldWidth.half)]
		public string txtField4 { get; set;}
        [FieldBLeft("Field5", Width = FieldWidth.half)]
        public string txtField5 { get; set;}
    }
}
