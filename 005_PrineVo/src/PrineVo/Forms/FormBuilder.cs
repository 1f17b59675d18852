/*
 * Builds WinForms input controls for fields declared as attributed properties of a form, and lays
 * them out in panels keyed by field category. FormRenderer gathers FieldItems from the form type's
 * properties that carry FieldAttribute, then renders each panel in turn. For each field in a
 * panel, it picks a FieldBuilder from the field's input type. Each builder asks the shared
 * FieldRenderContext to reuse a matching control or create a new one, then configures it. The
 * renderer then applies position, height, width, margin and tab order, aligns label widths, and
 * hooks a per-panel SizeChanged handler that recomputes widths. OnFormAction later pushes a form
 * action to every non-container control.
 */
using PrineVo.Constants;
using PrineVo.ImportExport;
using PrineVo.UC;
using FastReport.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NLog;
using System.Diagnostics;
using PrineVo.Controls;
using MetroFramework.Controls;
using FontAwesome.Sharp;
using static MetroFramework.Controls.MetroTextBox;

namespace PrineVo.Forms
{
	/// <summary>
	/// Strategy base for turning one FieldItem into a configured control; DoRenderForm calls
	/// BuildControl, sizes the result, then calls AfterAdd just before adding it to the panel.
	/// </summary>
	public abstract class FieldBuilder
	{
		public abstract Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property);

		/// <summary>
		/// For multi_combobox and any input value not listed, this returns null, so no builder
		/// exists for those fields.
		/// </summary>
		public static FieldBuilder GetBuilder(FieldItem field)
		{
			switch (field.Input)
			{
				case FieldInputType.text: return new TextFieldBuilder();
				case FieldInputType.number: return new NumberFieldBuilder();
				case FieldInputType.date: return new DateFieldBuilder();
				case FieldInputType.datetime: return new DateTimeFieldBuilder();
				case FieldInputType.checkbox: return new CheckBoxFieldBuilder();
				case FieldInputType.dropdown: return new DropdownFieldBuilder();
				case FieldInputType.combobox: return new ComboboxFieldBuilder();
				case FieldInputType.multi_combobox: return null;
				case FieldInputType.label: return new LabelFieldBuilder();
				case FieldInputType.status: return new StatusFieldBuilder();
				case FieldInputType.button: return new ButtonFieldBuilder();
			}

			return null;
		}

		/// <summary>
		/// Maps a control type back to an input type: button types match any subclass of ButtonBase
		/// or IconButton, all other checks need the exact type, and anything unmatched falls back
		/// to text.
		/// </summary>
		public static FieldInputType GetInputType(Type controlType)
		{
			if (controlType == typeof(StatusLabel))
				return FieldInputType.status;

			if (controlType == typeof(Label))
				return FieldInputType.label;

			if (typeof(ButtonBase).IsAssignableFrom(controlType) || typeof(IconButton).IsAssignableFrom(controlType))
				return FieldInputType.button;

			if (controlType == typeof(SydaraNumber)) return FieldInputType.number;

			if (controlType == typeof(DateEditor)) return FieldInputType.date;
			if (controlType == typeof(DateTimeEditor)) return FieldInputType.datetime;

			if (controlType == typeof(AdaCheckBox)) return FieldInputType.checkbox;

			if (controlType == typeof(SydaraTextBox) || controlType == typeof(TextEditor)) return FieldInputType.text;

			if (controlType == typeof(SydaraComboBox)) return FieldInputType.combobox;

			if (controlType == typeof(DropdownEditor)) return FieldInputType.dropdown;

			if (controlType == typeof(SydaraMultiComboBox)) return FieldInputType.multi_combobox;

			return FieldInputType.text;
		}
		/// <summary>
		/// Hook run after the renderer has set location, size, enabled state and margin, but before
		/// the control gets its tab index and is added to the panel.
		/// </summary>
		public virtual void AfterAdd(FieldRenderContext context, FieldItem field, PropertyInfo property, Control control)
		{
		}

		/// <summary>
		/// Builds a new RowFieldSetting from the field's metadata on each call, always visible and
		/// enabled only when the field is editable.
		/// </summary>
		protected RowFieldSetting GetSetting(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			return new RowFieldSetting()
			{
				Enabled = field.Editable,
				Visible = true,
				Kind = field.Kind,
				Input = field.Input,
				Name = field.Name,
				Title = field.Label,
			};
		}
	}

	/// <summary>
	/// Declares five string properties, each tagged FieldBLeft at half width.
	/// </summary>
	public class FormExtraField
	{
		[FieldBLeft("Field1", Width = FieldWidth.half)]
		public string txtField1 { get; set; } = null;

		[FieldBLeft("Field2", Width = FieldWidth.half)]
		public string txtField2 { get; set; } = null;

		[FieldBLeft("Field3", Width = FieldWidth.half)]
		public string txtField3 { get; set; } = null;

		[FieldBLeft("Field4", Width = FieldWidth.half)]
		public string txtField4 { get; set; } = null;

		[FieldBLeft("Field5", Width = FieldWidth.half)]
		public string txtField5 { get; set; } = null;
	}

	/// <summary>
	/// Per-render state shared by all builders: the form whose controls are reused, the current
	/// panel's group and the label width that goes with it.
	/// </summary>
	public class FieldRenderContext
	{
		private FieldCategory group;
		public FieldCategory Group
		{
			get => group;
			// Setting Group also resets LabelWidth (95 for topRight, 120 otherwise), so a
			// LabelWidth set by hand is lost on the next group change.
			set
			{
				group = value;
				LabelWidth = value == FieldCategory.topRight ? 95 : 120;
			}
		}

		public int Spacing { get; set; } = 2;
		/// <summary>
		/// Name-to-control map of the whole form, built lazily on first lookup and then extended
		/// with every control this context creates.
		/// </summary>
		private IDictionary<string, Control> existingControls;

		public FieldRenderContext(FieldCategory group, Control form)
		{
			Group = group;
			Form = form;
		}


		public Control Form { get; }
		public int LabelWidth { get; set; }

		/// <summary>
		/// Resolves a control in three steps: the current value of the form's property if it is a
		/// Control, then a control with the field's name anywhere in the form, and only then a new
		/// one from onNew. Exceptions from reading or writing the property are swallowed, so a
		/// property that does not fit the form falls through to the next step.
		/// </summary>
		public Control FindControl(FieldItem fieldItem, PropertyInfo property, Func<Control> onNew)
		{
			if (property != null)
			{
				try
				{
					if (property.GetValue(Form) is Control exist)
						return exist;
				}
				catch { }
			}

			// The snapshot is taken once per context, so controls added to the form afterwards by
			// other code are not seen; ones created here are added explicitly below.
			if (existingControls == null)
			{
				existingControls = UIForms.GetAllControls(Form, new Dictionary<string, Control>());
			}

			// A field with an empty name never matches an existing control and is never cached, so
			// each call creates a fresh one.
			if (!string.IsNullOrEmpty(fieldItem.Name) && existingControls.TryGetValue(fieldItem.Name, out Control exist2))
				return exist2;

			var control = onNew.Invoke();
			if (property != null)
			{
				try
				{
					// Storing the new control back into the form's property lets a later render
					// find it in the first step instead of creating a duplicate.
					property.SetValue(Form, control);
				}
				catch { }
			}

			if (!string.IsNullOrEmpty(fieldItem.Name))
			{
				existingControls[fieldItem.Name] = control;
			}
			return control;
		}

		/// <summary>
		/// Splits the panel width by the field's Width, subtracting a gutter of 10 for topRight and
		/// 15 otherwise, with integer division. Example: a panel of 300 gives half 140 in topRight
		/// and full 273 elsewhere; twoThird elsewhere is 300/3*2-15 = 185.
		/// </summary>
		public int GetWidth(FieldItem field, int panelWidth)
		{
			int val;

			if (Group == FieldCategory.topRight)
			{
				switch (field.Width)
				{
					case FieldWidth.full:
						val = panelWidth - 15;
						break;
					case FieldWidth.oneThird:
						val = (panelWidth / 3) - 10;
						break;
					case FieldWidth.twoThird:
						val = (panelWidth / 3 * 2) - 10;
						break;
					default:
						val = (panelWidth / 2) - 10;
						break;
				}
			}
			else
			{
				switch (field.Width)
				{
					case FieldWidth.full:
						val = panelWidth - 27;
						break;
					case FieldWidth.oneThird:
						val = (panelWidth / 3) - 15;
						break;
					case FieldWidth.twoThird:
						val = (panelWidth / 3 * 2) - 15;
						break;
					default:
						val = (panelWidth / 2) - 15;
						break;
				}
			}
			// Clamps to at least 1, so a narrow panel never yields zero or negative widths: a
			// panel of 20 with oneThird gives 6-15 = -9, returned as 1.
			return Math.Max(1, val);
		}
		
		/// <summary>
		/// The margin depends only on the group; topRight alone gets a 1-pixel bottom margin.
		/// </summary>
		public Padding GetMargin(FieldItem field)
		{
			switch (Group)
			{
				case FieldCategory.topLeft:
					return new Padding(2, 0, 2, 0);

				case FieldCategory.topRight:
					return new Padding(2, 0,2, 1);

				default:
					return new Padding(2, 0,2, 0);
			}
		}
	}

	public class TextFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			var control = context.FindControl(field, property, () => new TextEditor());

			// A reused control that is not a BaseEditor is returned as found, with none of the
			// settings below applied.
			if (control is BaseEditor editor)
			{
				if (!string.IsNullOrEmpty(field.Name))
				{
					editor.Name = field.Name;
				}
				
				editor.Field = field;
				editor.BackColor = Color.White;
				editor.aaLabelWidth = context.LabelWidth;
				editor.LabelHorizontal = false;
				editor.Setting = GetSetting(context, field, property);
				return editor;
			}

			return control;
		}
	}

	public class CheckBoxFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			var control = context.FindControl(field, property, () => new AdaCheckBox());

			var cbx = control as AdaCheckBox;

			if (!string.IsNullOrEmpty(field.Name))
			{
				cbx.Name = field.Name;
			}
			
			cbx.Field = field;
			cbx.BackColor = Color.White;
			// The checkbox is sized to the label column width; the renderer later overwrites Width
			// via GetWidth.
			cbx.Width = context.LabelWidth;
			cbx.AllowEdit = true;
			cbx.Setting = GetSetting(context, field, property);
			return control;
		}
	}

	public class NumberFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			var control = context.FindControl(field, property, () => new SydaraNumber());

			var number = control as SydaraNumber;

			if (!string.IsNullOrEmpty(field.Name))
			{
				number.Name = field.Name;
			}
			
			number.Field = field;
			number.BackColor = Color.White;
			number.aaLabelWidth = context.LabelWidth;
			number.LabelHorizontal = false;
			// The number format and right alignment are fixed for every number field, whatever the
			// field's metadata says.
			number.FormatType = AdaTxtFormat.SoLuong;
			number.aaTextAlign = HorizontalAlignment.Right;

			number.Setting = GetSetting(context, field, property);
			return control;
		}
	}

	public class DropdownFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			var control = context.FindControl(field, property, () => new DropdownEditor());

			var combobox = control as DropdownEditor;
			if (!string.IsNullOrEmpty(field.Name))
			{
				combobox.Name = field.Name;
			}
			
			combobox.Field = field;
			combobox.BackColor = Color.White;
			combobox.aaLabelWidth = context.LabelWidth;
			combobox.Font = FlatGlobalLayout.DefaultLabelFont;
			combobox.LabelHorizontal = false;
			combobox.Setting = GetSetting(context, field, property);
			return control;
		}
	}

	public class ComboboxFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			var control = context.FindControl(field, property, () => new SydaraComboBox());

			var combobox = control as SydaraComboBox;
			if (!string.IsNullOrEmpty(field.Name))
			{
				combobox.Name = field.Name;
			}
			
			combobox.Field = field;
			combobox.BackColor = Color.White;
			// The code part gets a fixed width of 140, independent of the field's Width.
			combobox.aaCodeWidth = 140;
			combobox.aaLabelWidth = context.LabelWidth;
			combobox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			combobox.Font = FlatGlobalLayout.DefaultLabelFont;
			combobox.LabelHorizontal = false;
			combobox.aaInsertRowNull = true;
			combobox.Setting = GetSetting(context, field, property);

			// Only fields with a query get their list loaded, and it is loaded here during build,
			// before the renderer sizes and adds the control.
			if (!string.IsNullOrEmpty(field.Query))
			{
				combobox.Enabled = true;
				combobox.AddSQL(field.Query);
			}

			return control;
		}

		/// <summary>
		/// Copies FieldAttribute.EditorType into LookupKey; fields added through AddField have no
		/// property, so they get no lookup key.
		/// </summary>
		public override void AfterAdd(FieldRenderContext context, FieldItem field, PropertyInfo property, Control control)
		{
			var comb = control as SydaraComboBox;

			if (property != null)
			{
				var fieldAttrib = property.GetCustomAttribute<FieldAttribute>(false);
				if (fieldAttrib != null)
				{
					if (fieldAttrib.EditorType != null)
						comb.LookupKey = fieldAttrib.EditorType;
				}
			}
		}
	}

	public class DateFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			var control = context.FindControl(field, property, () => new DateEditor());

			var dateediter = control as DateEditor;
			if (!string.IsNullOrEmpty(field.Name))
			{
				dateediter.Name = field.Name;
			}
			
			dateediter.Field = field;
			dateediter.BackColor = Color.White;
			dateediter.aaLabelWidth = context.LabelWidth;
			dateediter.LabelHorizontal = false;

			dateediter.Setting = GetSetting(context, field, property);
			return control;
		}
	}

	public class DateTimeFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			var control = context.FindControl(field, property, () => new DateTimeEditor());

			var dateediter = control as DateTimeEditor;
			if (!string.IsNullOrEmpty(field.Name))
			{
				dateediter.Name = field.Name;
			}
			
			dateediter.Field = field;
			dateediter.BackColor = Color.White;
			dateediter.aaLabelWidth = context.LabelWidth;
			dateediter.LabelHorizontal = false;

			dateediter.Setting = GetSetting(context, field, property);
			return control;
		}
	}

	public class LabelFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			var control = context.FindControl(field, property, () => new Label());

			var label = control as Label;
			if (!string.IsNullOrEmpty(field.Name))
			{
				label.Name = field.Name;
			}
			
			// Labels show the field's label text and use a fixed bold font and color instead of
			// the context's label width.
			label.Text = field.Label;
			label.AutoSize = true;

			label.Font = new Font("Arial", 9.75f, FontStyle.Bold);
			label.ForeColor = Color.FromArgb(243, 119, 53);

			return control;
		}
	}

	public class StatusFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			var control = context.FindControl(field, property, () => new StatusLabel());

			var label = control as StatusLabel;
			if (!string.IsNullOrEmpty(field.Name))
			{
				label.Name = field.Name;
			}
			
			label.Text = field.Label;
			label.AutoSize = true;
			return control;
		}
	}

	public class ButtonFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
			// The factory only runs when no existing control is found, so a button already on the
			// form keeps its own type.
			var control = context.FindControl(field, property, () => CreateButtonControl(property));

			if (!string.IsNullOrEmpty(field.Name))
			{
				control.Name = field.Name;
			}
			
			control.Text = field.Label;
			control.BackColor = Color.White;
			control.Enabled = field.Editable;

			if (control is ButtonBase buttonBase)
			{
				buttonBase.Text = field.Label;
				// AutoSize is turned off so the width that the renderer later computes with
				// GetWidth is kept.
				buttonBase.AutoSize = false;
			}

			if (control is IconButton iconButton)
			{
				iconButton.Text = field.Label;
				iconButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			}

			return control;
		}

		/// <summary>
		/// Instantiates the property's declared type when it is a Control with a public
		/// parameterless constructor, for example a property typed as IconButton; otherwise, or
		/// with no property, it falls back to SecondaryButton.
		/// </summary>
		private Control CreateButtonControl(PropertyInfo property)
		{
			var controlType = property?.PropertyType;

			if (controlType != null &&
				typeof(Control).IsAssignableFrom(controlType) &&
				controlType.GetConstructor(Type.EmptyTypes) != null)
			{
				return (Control)Activator.CreateInstance(controlType);
			}

			return new SecondaryButton();
		}
	}

	/// <summary>
	/// Holds the fields to render, keyed by name, and drives rendering into category panels.
	/// </summary>
	public class FormRenderer
	{
		protected NLog.Logger log;
		/// <summary>
		/// One SizeChanged handler per panel, kept so that a re-render can unsubscribe the previous
		/// handler before adding a new one.
		/// </summary>
		private readonly Dictionary<Control, EventHandler> panelResizeHandlers =
			new Dictionary<Control, EventHandler>();
		public FormRenderer()
		{
			log = LogManager.GetLogger("FormRenderer");
		}

		public FormRenderer(NLog.Logger log)
		{
			this.log = log;
		}

		/// <summary>
		/// Keyed by field name, so a later field with the same name replaces the earlier one.
		/// </summary>
		protected IDictionary<string, FieldItem> Fields { get; set; } = new Dictionary<string, FieldItem>();

		/// <summary>
		/// Only fields loaded from properties have an entry; fields from AddField have none and are
		/// resolved by name alone.
		/// </summary>
		protected IDictionary<string, PropertyInfo> Properties { get; set; } = new Dictionary<string, PropertyInfo>();

		/// <summary>
		/// Lazily yields public instance properties ordered by metadata token that carry
		/// FieldAttribute directly; inherited attributes are not considered.
		/// </summary>
		protected IEnumerable<PropertyInfo> LoadFields(Type type)
		{
			var appProperties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public).OrderBy(x => x.MetadataToken);

			foreach (var property in appProperties)
			{
				var attribute = property.GetCustomAttribute<FieldAttribute>(false);
				if (attribute == null)
				{
					continue;
				}

				yield return property;
			}
		}

		public void AddFields(IEnumerable<PropertyInfo> properties)
		{
			foreach (var prop in properties)
			{
				var attribute = prop.GetCustomAttribute<FieldAttribute>(false);

				var item = new FieldItem(prop, attribute);

				Fields[item.Name] = item;
				this.Properties[item.Name] = prop;
			}
		}

		/// <summary>
		/// Adds fields with no backing property; a same-named field already present is replaced.
		/// </summary>
		public void AddField(params FieldItem[] fields)
		{
			foreach (var f in fields)
			{
				Fields[f.Name] = f;
			}
		}

		/// <summary>
		/// Loads the form type's attributed properties on every call, merging them into any fields
		/// added earlier, and then logs how long rendering took, in seconds.
		/// </summary>
		public virtual void RenderForm(FieldRenderContext ctx, IDictionary<FieldCategory, Control> dicPanels)
		{
			AddFields(LoadFields(ctx.Form.GetType()));

			var timer = new Stopwatch();

			timer.Start();
			timer.Stop();

			log.Info("Load form {0}", timer.Elapsed.TotalSeconds);

			timer.Restart();
			try
			{
				DoRenderForm(ctx, dicPanels);
			}
			finally
			{
				timer.Stop();
				log.Info("Load form {0}", timer.Elapsed.TotalSeconds);
			}

		}

		/// <summary>
		/// All panels are suspended up front and resumed in the finally block, so an exception
		/// during rendering still restores layout and repaints the form.
		/// </summary>
		protected void DoRenderForm(FieldRenderContext context, IDictionary<FieldCategory, Control> dicPanels)
		{
			foreach (var p in dicPanels.Values)
			{
				p.SuspendLayout();
				p.BringToFront();
			}
			try
			{
				// Tab indexes start at 10 and keep counting across panels in the dictionary's
				// enumeration order.
				int tabIndex = 10;
				foreach (var kvp in dicPanels)
				{
					var group = kvp.Key;
					var panel = kvp.Value;

					// Nếu trước đó đã đăng ký, remove để tránh duplicate khi render lại
					if (panelResizeHandlers.TryGetValue(panel, out var oldHandler))
					{
						panel.SizeChanged -= oldHandler;
						panelResizeHandlers.Remove(panel);
					}

					// Setting the group here gives the builders for this panel the right
					// LabelWidth before any control is built.
					context.Group = group;

					try
					{
						var startX = 0;
						var panelWidth = panel.Width;
						var padding = context.Spacing;

						var fields = new List<BaseEditor>();
						// Dùng cho resize closure
						var renderedControls = new Dictionary<Control, FieldItem>();
						int labelWidth = 0;

						// Only fields whose category matches this panel's key are rendered here;
						// fields of a category with no panel are never shown.
						foreach (var fieldItem in Fields.Values.Where(f => f.Category == group))
						{
							try
							{
								var builder = FieldBuilder.GetBuilder(fieldItem);

								this.Properties.TryGetValue(fieldItem.Name, out var prop);

								var control = builder.BuildControl(context, fieldItem, prop);

								control.Location = new Point(startX, padding);
								control.Visible = true;
								// Height is fixed at 24 and Enabled is overwritten from
								// fieldItem.Editable, whatever the builder set.
								control.Height = 24;
								control.Enabled = fieldItem.Editable;
								control.Width = context.GetWidth(fieldItem, panelWidth);
								control.Margin = context.GetMargin(fieldItem);
								builder.AfterAdd(context, fieldItem, prop, control);

								control.TabIndex = tabIndex++;
								panel.Controls.Add(control);
								// Track control với field item — để resize handler tìm được sau này
								renderedControls[control] = fieldItem;

								startX += control.Height + padding;

								if (control is BaseEditor field)
								{
									fields.Add(field);

									// Tracks the widest label width among labeled editors on this
									// panel, so that their labels can be aligned afterwards.
									if (!string.IsNullOrEmpty(field.Label) && field.aaLabelWidth > labelWidth)
										labelWidth = field.aaLabelWidth;
								}
							}
							catch (Exception ex)
							{
								log.Error("Render field {0} in {1} ({2}): {3}", fieldItem.Name, context.Form.Name, group, ex);
							}
						}

						// Every labeled editor gets the widest label width and unlabeled ones get
						// 0; for example, editors at 120 and 150 both end up at 150.
						if (labelWidth > 0)
						{
							foreach (var textEdit in fields)
							{
								if (!string.IsNullOrEmpty(textEdit.Label))
								{
									textEdit.aaLabelWidth = labelWidth;
								}
								else
								{
									textEdit.aaLabelWidth = 0;
								}
							}
						}

						// Re-synchronize the widths of all field controls rendered on the panel.
						// This is triggered whenever the panel is resized.

						// Guard tránh reentrancy khi SuspendLayout/ResumeLayout bên dưới
						// tự trigger SizeChanged trên panel → stack overflow
						bool resizing = false;
						// The handler builds a fresh context for this group on each resize and
						// updates only widths, not positions, of the controls rendered in this
						// pass.
						EventHandler inlineresize = (sender, args) =>
						{
							if (resizing || panel.IsDisposed) return;
							resizing = true;
							try
							{
								try
								{
									panel.SuspendLayout();
									try
									{
										var ctxCurrent = new FieldRenderContext(group, context.Form);
										foreach (var kvp2 in renderedControls)
										{
											if (kvp2.Key.IsDisposed) continue;
											var newWidth = ctxCurrent.GetWidth(kvp2.Value, panel.Width);
											// A width is assigned only when it changes, which
											// avoids needless layout work on controls whose size
											// is already correct.
											if (kvp2.Key.Width != newWidth)
												kvp2.Key.Width = newWidth;
										}
									}
									finally
									{
										// ResumeLayout(true) perform layout 1 lần ở cuối batch
										panel.ResumeLayout(performLayout: true);
									}
								}
								catch (Exception ex)
								{
									log.Error("Resize panel {0} in {1}: {2}", group, context.Form.Name, ex);
								}
							}
							finally
							{
								resizing = false;
							}
						};
						panel.SizeChanged += inlineresize;
						panelResizeHandlers[panel] = inlineresize;
					}
					catch (Exception ex)
					{
						// A failure while rendering one panel is logged, and the loop goes on to
						// the remaining panels.
						log.Error("Render panel {0} in {1}: {2}", group, context.Form.Name, ex);
					}
				}
			}
			finally
			{
				foreach (var p in dicPanels.Values)
				{
					p.ResumeLayout(true);
				}
				// Invalidate(true) also repaints child controls, so newly added fields appear at
				// once.
				context.Form.Invalidate(true);
			}
		}

		/// <summary>
		/// Walks every named control on the form and skips labels, group boxes and panels. Each
		/// ITextEditor is forced visible and then given the action, and every other control gets a
		/// visible, enabled setting through UIForms. An exception from one control is logged, and
		/// the loop moves on to the next.
		/// </summary>
		public void OnFormAction(Control form, FormEntityEventArgs ee)
		{
			var controls = UIForms.GetAllControls(form, new Dictionary<string, Control>());

			foreach (var ctrl in controls.Values)
			{
				if (ctrl is Label || ctrl is MetroLabel || ctrl is GroupBox || ctrl is Panel)
					continue;

				if (ctrl is ITextEditor edit)
				{
					try
					{
						edit.Setting.Visible = true;
						edit.OnFormAction(ee);
					}
					catch (Exception ex)
					{
						log.Error("[{0}] Editor {1}", GetType(), ex.Message, ex);
					}
				}
				else
				{
					try
					{
						UIForms.OnFormAction(ctrl, new RowFieldSetting()
						{ Visible = true, Enabled = true }, ee);
					}
					catch (Exception ex)
					{
						log.Error("[{0}] OnForm {1}", GetType(), ex.Message, ex);
					}
				}
			}
		}
	}
}
