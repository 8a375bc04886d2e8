using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;
using Renlerix.Enterprise.Infrastructure.Extensions;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	/// <summary>
	/// Represents a property of an XML Schema Type
	/// that can be read from an Xml Type Node and written to an Xml Type Writer
	/// </summary>
	/// <typeparam name="ParentType">The type of the object who owns this property</typeparam>
	/// <typeparam name="PropertyType">The type of the property</typeparam>
	public class XmlProperty<ParentType, PropertyType> : IXmlProperty
	{
		#region Constructors

		static XmlProperty()
		{
			opCodeTypes = new Dictionary<Type, OpCode>();
			opCodeTypes[typeof(sbyte)] = OpCodes.Ldind_I1;
			opCodeTypes[typeof(byte)] = OpCodes.Ldind_U1;
			opCodeTypes[typeof(char)] = OpCodes.Ldind_U2;
			opCodeTypes[typeof(short)] = OpCodes.Ldind_I2;
			opCodeTypes[typeof(ushort)] = OpCodes.Ldind_U2;
			opCodeTypes[typeof(int)] = OpCodes.Ldind_I4;
			opCodeTypes[typeof(uint)] = OpCodes.Ldind_U4;
			opCodeTypes[typeof(long)] = OpCodes.Ldind_I8;
			opCodeTypes[typeof(ulong)] = OpCodes.Ldind_I8;
			opCodeTypes[typeof(bool)] = OpCodes.Ldind_I1;
			opCodeTypes[typeof(double)] = OpCodes.Ldind_R8;
			opCodeTypes[typeof(float)] = OpCodes.Ldind_R4;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlProperty&lt;ParentType, PropertyType&gt;"/> class.
		/// </summary>
		/// <param name="property">The property to serialize as an XML node</param>
		/// <param name="name">The xml node name of the property</param>
		/// <param name="alwaysWrite">Whether or not to always write the property when saving the object to xml</param>
		/// <param name="isConstructorProperty">Whether or not this property is wrapped in a constructor call</param>
		public XmlProperty(PropertyInfo property, string name, bool alwaysWrite, bool isConstructorProperty)
			: this(name, alwaysWrite, isConstructorProperty)
		{
			ignoreType = xmlType.IgnoreType || property.HasAttribute<XmlIgnoreTypeAttribute>();

			ignoreDefaultAttribute = property.GetAttribute<XmlIgnoreDefaultAttribute>();
			ignoreDefault = ignoreDefaultAttribute != null;

			if (ignoreDefault)
			{
				if (ignoreDefaultAttribute.HasDefaultValue)
				{
					defaultValue = (PropertyType)ignoreDefaultAttribute.DefaultValue;
				}
				else
				{
					defaultValue = default(PropertyType);
				}
			}

			#region Generate Get Emit Method

			MethodInfo getMethodInfo = property.GetGetMethod();
			var getDynamicMethod = new DynamicMethod("Get" + property.Name, typeof(PropertyType),
				new Type[] { typeof(ParentType) }, typeof(XmlType).Module);
			ILGenerator getILGenerator = getDynamicMethod.GetILGenerator();

			if (parentType.IsValueType)
			{
				getILGenerator.Emit(OpCodes.Ldarga_S, 0);
			}
			else
			{
				getILGenerator.Emit(OpCodes.Ldarg_0);
			}

			getILGenerator.EmitCall(OpCodes.Call, getMethodInfo, null);
			getILGenerator.Emit(OpCodes.Ret);

			getMethod = (Func<ParentType, PropertyType>)getDynamicMethod.CreateDelegate(typeof(Func<ParentType, PropertyType>));

			#endregion

			#region Generate Set Emit Method

			MethodInfo setMethodInfo = property.GetSetMethod();
			hasSetMethod = setMethodInfo != null;

			if (hasSetMethod)
			{
				this.writeParameters = XmlWriteParameters.WriteConstructorProperties;

				var setDynamicMethod = new DynamicMethod("Set" + property.Name, null,
					new Type[] { typeof(ParentType), typeof(PropertyType) }, typeof(XmlType).Module);
				getILGenerator = setDynamicMethod.GetILGenerator();

				if (parentType.IsValueType)
				{
					getILGenerator.Emit(OpCodes.Ldarga_S, 0);
				}
				else
				{
					getILGenerator.Emit(OpCodes.Ldarg_0);
				}

				getILGenerator.Emit(OpCodes.Ldarg_1);
				getILGenerator.EmitCall(OpCodes.Callvirt, setMethodInfo, null);
				getILGenerator.Emit(OpCodes.Ret);

				setMethod = (Action<ParentType, PropertyType>)setDynamicMethod.CreateDelegate(typeof(Action<ParentType, PropertyType>));
			}

			#endregion

			this.isCharacterData = property.HasAttribute<XmlCharacterDataAttribute>();

			if (this.isCharacterData)
			{
				this.writeParameters = XmlWriteParameters.WriteAsCharacterData;
			}
		}

		protected XmlProperty(string name, bool alwaysWrite, bool isConstructorProperty)
		{
			this.name = name;

			xmlType = XmlExtensions.GetXmlType(typeof(PropertyType));
			parentType = typeof(ParentType);
			propertyType = typeof(PropertyType);
			isValueType = propertyType.IsValueType;
			this.alwaysWrite = alwaysWrite;
			this.isConstructorProperty = isConstructorProperty;
		}

		#endregion

		#region Protected Member Variables

		protected string name;

		protected bool isValueType;
		protected bool hasSetMethod;
		protected bool isCharacterData;
		protected bool ignoreType;
		protected bool ignoreDefault;

		protected PropertyType defaultValue;

		protected Type parentType;
		protected Type propertyType;

		protected XmlType xmlType;

		protected bool alwaysWrite;
		protected bool isConstructorProperty;

		protected XmlWriteParameters writeParameters;
		protected XmlIgnoreDefaultAttribute ignoreDefaultAttribute;

		protected Func<ParentType, PropertyType> getMethod;
		protected Action<ParentType, PropertyType> setMethod;

		private static Dictionary<Type, OpCode> opCodeTypes;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the name of this property
		/// </summary>
		public string Name { get { return name; } }

		/// <summary>
		/// Gets whether or not this property has a set method
		/// </summary>
		public bool HasSetMethod { get { return hasSetMethod; } }

		/// <summary>
		/// Gets the type of xml node that this property represents
		/// </summary>
		public virtual XmlNodeType NodeType { get { return XmlNodeType.Element; } }

		/// <summary>
		/// Gets whether or not this property is always written to the xml file
		/// </summary>
		public bool AlwaysWrite { get { return alwaysWrite; } }

		/// <summary>
		/// Gets whether this property is wrapped in a constructor call
		/// </summary>
		public bool IsConstructorProperty { get { return isConstructorProperty; } }

		/// <summary>
		/// Gets the type of this property, as represented by XmlType
		/// </summary>
		public XmlType XmlType { get { return xmlType; } }

		#endregion

		#region Protected Methods

		protected string GetPropertyName(object value, object parent)
		{
			string name = this.name;

			if (parent is IXmlPropertyNameConverter)
			{
				var converter = parent as IXmlPropertyNameConverter;
				name = converter.GetXmlPropertyName(name, value);
			}

			return name;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the value of this property, for the given object
		/// </summary>
		/// <param name="parent">The parent object whose properties we are enumerating over</param>
		/// <returns>The value of this property for the given object</returns>
		public object GetValue(object parent)
		{
			return getMethod((ParentType)parent);
		}

		/// <summary>
		/// Gets the value of this property, for the given type node
		/// </summary>
		/// <param name="parentNode">The parent type node whose properties we are gathering</param>
		/// <returns>The value of this property for the given type node</returns>
		protected PropertyType GetValue(XmlTypeNode parentNode)
		{
			return getMethod((ParentType)parentNode.Object);
		}

		/// <summary>
		/// Sets the value of this property to the given type node object
		/// </summary>
		/// <param name="parentNode">The parent type node whose properties we are gathering</param>
		/// <param name="value">The value to set to the property</param>
		protected void SetValue(XmlTypeNode parentNode, PropertyType value)
		{
			setMethod((ParentType)parentNode.Object, value);
		}

		/// <summary>
		/// Gets the XmlType of the associated property node
		/// </summary>
		/// <param name="parentNode">The parent node that manages sub-types to determine what the type should be set as</param>
		/// <param name="propertyNode">The node that holds the type to read in, specified by property name</param>
		/// <returns>The xml type to use when reading the node</returns>
		protected XmlType GetPropertyXmlType(XmlTypeNode parentNode, XmlTypeNode propertyNode)
		{
			// Let the parent object decide the property type from the property node
			if (parentNode.Object is IXmlTypeNameConverter)
			{
				IXmlTypeNameConverter converter = parentNode.Object as IXmlTypeNameConverter;
				Type newPropertyType = converter.ConvertToType(propertyNode);

				if (newPropertyType != null)
				{
					return XmlExtensions.GetXmlType(newPropertyType);
				}
			}

			if (propertyNode.TypeName != null &&
				propertyNode.TypeName != xmlType.TypeName)
			{
				string typeName = propertyNode.TypeName;
				Type newPropertyType = Type.GetType(typeName);

				// The stored type must be compatible with the declared property type
				if (newPropertyType == null || propertyType.IsAssignableFrom(newPropertyType) == false)
				{
					throw new InvalidOperationException("The type '" + typeName + "' cannot be assigned to property '" + name + "'.");
				}

				return XmlExtensions.GetXmlType(newPropertyType);
			}

			return xmlType;
		}

		/// <summary>
		/// Reads the property from an XmlTypeNode
		/// </summary>
		/// <param name="parentNode">The parent node containing the property node</param>
		/// <param name="propertyNode">The node containing the data for this property</param>
		/// <returns>Returns true the property was successfully read</returns>
		public virtual bool ReadProperty(XmlTypeNode parentNode, XmlTypeNode propertyNode)
		{
			try
			{
				XmlType xmlType = GetPropertyXmlType(parentNode, propertyNode);

				if (HasSetMethod)
				{
					PropertyType value = (PropertyType)xmlType.ReadObject(propertyNode);
					SetValue(parentNode, value);
				}
				else
				{
					PropertyType value = GetValue(parentNode);

					if (value != null)
					{
						xmlType.ReadProperties(propertyNode, value);
					}
					else
					{
						return false;
					}
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the property to the given xml type writer, to save it to a file
		/// </summary>
		/// <param name="writer">The xml writer we are writing the properties to</param>
		/// <param name="parent">The parent object that contains this property</param>
		public virtual void WriteProperty(XmlTypeWriter writer, object parent)
		{
			PropertyType value = getMethod((ParentType)parent);
			WriteValue(writer, value, parent);
		}

		/// <summary>
		/// Writes the value to the given xml type writer, to save it to a file
		/// </summary>
		/// <param name="writer">The xml writer we are writing the properties to</param>
		/// <param name="value">The data to write to the xml file</param>
		/// <param name="parent">The parent object that contains this property</param>
		protected virtual void WriteValue(XmlTypeWriter writer, object value, object parent)
		{
			if (isValueType == false)
			{
				if (value == null) return;
			}

			if (ignoreDefault)
			{
				if (value.Equals(defaultValue)) return;
			}

			string name = GetPropertyName(value, parent);
			Type type = propertyType;
			XmlType xmlType = this.xmlType;
			string typeName = "";

			if (this.xmlType.IsBasicType == false && ignoreType == false)
			{
				type = value.GetType();
				if (type != propertyType)
				{
					xmlType = type.GetXmlType();

					// If the name wasn't overridden
					if (name == this.name)
					{
						if (parent is IXmlTypeNameConverter)
						{
							var converter = parent as IXmlTypeNameConverter;
							typeName = converter.ConvertToTypeName(type);
						}
						else
						{
							// We write the type name
							typeName = xmlType.TypeName;
						}
					}
				}
			}

			writer.WriteObject(name, value, xmlType, typeName, writeParameters);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			return propertyType.Name + ": " + name;
		}

		#endregion
	}
}
