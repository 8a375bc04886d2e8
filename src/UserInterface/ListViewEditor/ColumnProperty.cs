namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows.Forms;
	using Extensions;
	using Resources;
	using Attributes;
	using Infrastructure.Attributes;
	using SubItemEditors;

	public class ColumnProperty {
		// Private Member Variables
		private readonly ColumnHeader column;
		private readonly PropertyInfo property;
		private readonly int[] index;
		private readonly string toolTip;

		private SubItemEditor editor;

		/// <summary>
		///     Initializes a new instance of the <see cref="ColumnProperty"/> class.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="index">
		///     The index in the property, if the property is an
		///     <see cref="IList"/>.
		/// </param>
		public ColumnProperty(PropertyInfo property, int[] index) {
			this.property = property;
			this.index = index;

			// Look up the column values from the attributes and the resource.
			string text = GetDisplayName();
			int columnWidth = property.GetAttribute<ColumnWidthAttribute, int>(100);
			toolTip = GetToolTip();

			column = new ColumnHeader {
				Text = text,
				Width = columnWidth
			};

			// If the property is readonly, do not create an editor.
			ReadOnlyAttribute readOnlyAttribute = property.GetAttribute<ReadOnlyAttribute>();
			if (readOnlyAttribute != null && readOnlyAttribute.IsReadOnly) {
				return;
			}

			// If the property is not an IList and there is no setter,
			// return without creating an editor.
			bool hasSetter = property.GetSetMethod() != null;
			if (!hasSetter && !typeof(IList).IsAssignableFrom(property.PropertyType)) {
				return;
			}

			// The property is an IList or can be changed, so it should
			// have an editor.
			CreateEditor();
		}

		public ColumnHeader Column {
			get { return column; }
		}

		public SubItemEditor Editor {
			get { return editor; }
		}

		[Localizable(false)]
		public string Name {
			get { return property.Name; }
		}

		public PropertyInfo Property {
			get { return property; }
		}

		public Type PropertyType {
			get { return property.PropertyType; }
		}

		public Type ReflectedType {
			get { return property.ReflectedType; }
		}

		public int Index {
			get { return column.Index; }
		}

		public int PropertyIndex {
			get { return index[0]; }
		}

		public bool HasPropertyIndex {
			get { return index != null; }
		}

		public string ToolTip {
			get { return toolTip; }
		}

		public object FilterContext { get; set; }

		// Protected Methods
		protected void CreateEditor() {
			// Use an attribute to look for an editor.
			Type subItemEditorType =
				this.GetAttribute<SubItemEditors.SubItemEditorAttribute, Type>();
			if (typeof(SubItemEditor).IsAssignableFrom(subItemEditorType)) {
				this.editor =
					Activator.CreateInstance(subItemEditorType, new object[] { this })
					as SubItemEditor;
				return;
			}

			// The attribute didn't give us a valid editor, so try to create one
			// from the type.
			if (this.PropertyType.Equals(typeof(int))) {
				this.editor = new NumericUpDownSubItemEditor(this);
				return;
			}

			if (this.PropertyType.Equals(typeof(string))) {
				this.editor = new TextBoxSubItemEditor(this);
				return;
			}

			if (this.PropertyType.IsEnum) {
				this.editor = new ComboBoxSubItemEditor(this);
				return;
			}
		}

		public string GetDisplayName() {
			DisplayNameAttribute displayNameAttribute =
				property.GetAttribute<DisplayNameAttribute>();
			if (displayNameAttribute != null) {
				return displayNameAttribute.DisplayName;
			}
			try {
				return property.GetResourceName();
			} catch {
				return property.Name;
			}
		}

		public string GetToolTip() {
			string description =
				property.GetAttribute<ToolTipAttribute, string>("");
			if (!string.IsNullOrEmpty(description)) {
				return description;
			}
			try {
				return property.GetResourceToolTip();
			} catch {
				return string.Empty;
			}
		}

		/// <summary>
		///     Retrieves the value of the <see cref="TAttributeType">attribute</see>
		///     from the property with the specified attribute type.
		/// </summary>
		/// <typeparam name="TAttributeType">
		///     The type of the attribute.
		/// </typeparam>
		/// <typeparam name="TValueType">
		///     The type of its value.
		/// </typeparam>
		/// <returns>
		///     The value of the attribute, if found; otherwise the default value of its type.
		/// </returns>
		public TValueType GetAttribute<TAttributeType, TValueType>()
		where TAttributeType : ValueAttribute {
			return property.GetAttribute<TAttributeType, TValueType>(default(TValueType));
		}

		/// <summary>
		///     Retrieves the named <see cref="TAttributeType">attribute</see>
		///     from the property with the specified attribute type. Returns its
		///     value, or the default value if none are found.
		/// </summary>
		/// <typeparam name="TAttributeType">
		///     The type of the attribute.
		/// </typeparam>
		/// <typeparam name="TValueType">
		///     The type of its value.
		/// </typeparam>
		/// <param name="defaultValue">
		///     The default value.
		/// </param>
		/// <returns>
		///     The value of the attribute, if found; otherwise the default value.
		/// </returns>
		public TValueType GetAttribute<TAttributeType, TValueType>(TValueType defaultValue)
		where TAttributeType : ValueAttribute {
			return property.GetAttribute<TAttributeType, TValueType>(defaultValue);
		}

		/// <summary>
		///     Determines whether the specified property is browsable.
		/// </summary>
		/// <returns>
		///     <see langword="true"/> if the property is explicitly set to be browsable; or
		///     if the browsable attribute is not present; otherwise;
		///     <see langword="false"/>.
		/// </returns>
		public bool IsBrowsable() {
			return property.IsBrowsable();
		}

		/// <summary>
		///     Gets the value of the property for the specified object.
		/// </summary>
		/// <param name="obj">
		///     The object from which to retrieve the property value.
		/// </param>
		/// <returns>
		///     An object containing the value of the property reflected by this instance.
		/// </returns>
		public object GetValue(object obj) {
			object getValue = property.GetValue(obj, null);
			if (index == null) {
				return getValue;
			}
			IList list = getValue as IList;
			return list[PropertyIndex];
		}

		/// <summary>
		///     Sets the property value of the specified object.
		/// </summary>
		/// <param name="obj">
		///     The object on which to set the property value.
		/// </param>
		/// <param name="value">
		///     The new property value.
		/// </param>
		public void SetValue(object obj, object value) {
			if (index == null) {
				property.SetValue(obj, value, null);
				return;
			}
			IList list = property.GetValue(obj, null) as IList;
			list[PropertyIndex] = value;
		}
	}
}
