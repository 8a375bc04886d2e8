/*
 * Reads and writes objects of one reflected type as XML. Initialize, which the base constructor
 * does not call, sorts the public properties into write order and picks the first public
 * constructor whose parameters all match properties by name and exact type. It then builds one
 * IXmlProperty per property into a dictionary keyed by XML name. Reading first parses the element
 * into an XmlTypeNode tree, then builds the object from the chosen constructor's child nodes and
 * hands every child to its IXmlProperty. Writing walks the same dictionary, and objects that
 * implement the reader or writer interfaces can take over either direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.UserInterface.Attributes;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	public class XmlType
	{
		protected Type                                 type;
		protected string                               typeName;
		protected bool                                 isBasicType;
		protected bool                                 ignoreType;
		/// <summary>
		/// Set by AddXmlProperty when a property named TypeName is registered; that property is
		/// still registered like any other.
		/// </summary>
		protected bool                                 hasTypeProperty;
		/// <summary>
		/// Chosen by Initialize; ConstructObject fills constructorParameters by position and
		/// invokes constructor with them.
		/// </summary>
		protected ConstructorInfo                      constructor;
		protected ParameterInfo[]                      constructorParameters;
		/// <summary>
		/// Keyed by XML name, which is the property name unless an XmlElement or XmlAttribute name
		/// replaces it.
		/// </summary>
		protected Dictionary<string, IXmlProperty>     properties;
		protected List<IXmlProperty>                   elementProperties;
		protected List<IXmlProperty>                   attributeProperties;
		/// <summary>
		/// Filled from the element's own text, which CheckForTextNode turns into a child node
		/// before construction.
		/// </summary>
		protected IXmlProperty                         xmlTextProperty;
		/// <summary>
		/// Item type when the type is an array or list; while it stays null, Initialize adds no
		/// list property.
		/// </summary>
		protected Type                                 elementType;

		/// <summary>
		/// Creates a new XmlType object for the specified Type.
		/// </summary>
		/// <param name="type">Type to read/write.</param>
		public XmlType(Type type)
		{
			this.type = type;

			typeName = type.GetTypeName();
			isBasicType = type.IsBasicType();
			ignoreType = type.AttributeExists<XmlIgnoreTypeAttribute>();

			// The dictionary stays empty until Initialize runs, so a freshly constructed XmlType
			// reads and writes no properties.
			properties = new Dictionary<string, IXmlProperty>();
			elementProperties = new List<IXmlProperty>();
			attributeProperties = new List<IXmlProperty>();
		}

		/// <summary>
		/// Get the Type for this XmlType class.
		/// </summary>
		public Type Type
		{
			get { return type; }
		}

		/// <summary>
		/// Get the TypeName for this XmlType class.
		/// </summary>
		public string TypeName
		{
			get { return typeName; }
		}

		/// <summary>
		/// Get if this XmlType class is for a basic type.
		/// </summary>
		public bool IsBasicType
		{
			get { return isBasicType; }
		}

		/// <summary>
		/// Get if the type should be ignored when reading/writing XML.
		/// </summary>
		public virtual bool IgnoreType
		{
			get { return ignoreType; }
		}

		/// <summary>
		/// Check if the Type is a List type, and if so, sets the ElementType.
		/// </summary>
		protected virtual void CheckElementType()
		{
			// Arrays are checked first, so int[] yields int directly even though arrays also
			// implement IList<int>.
			if (type.HasElementType)
			{
				// Type is an array.
				elementType = type.GetElementType();
			}
			else
			{
				// Search interfaces.
				List<Type> interfaces = type.GetInterfaces().ToList();

				// Search self if interface.
				if (type.IsInterface) interfaces.Add(type);

				// Search for IList<> interface.
				string listName = typeof(IList<>).Name;
				// typeof(IList<>).Name is "IList`1", so this takes the first interface whose name
				// starts with it; List<string> yields string, and adding the type itself covers a
				// type that is IList<T>.
				Type listType = interfaces.FirstOrDefault(t => t.Name.StartsWith(listName));

				if (listType != null)
				{
					Type[] types = listType.GetGenericArguments();
					elementType = types.First();
				}
				else if (typeof(IList).IsAssignableFrom(type))
				{
					// Non-generic lists such as ArrayList fall back to object items.
					elementType = typeof(object);
				}
			}
		}

		/// <summary>
		/// Check if the PropertyInfo should be gathered when reading/writing XML.
		/// </summary>
		/// <param name="property">PropertyInfo to check.</param>
		/// <returns>True if the property should be gathered; false otherwise.</returns>
		protected virtual bool ShouldWriteProperty(PropertyInfo property)
		{
			// Don't process the "Capacity" property for List<> types since they can cause
			// an UnableToAssignValue exception by setting the capacity, then writing an
			// empty list afterwards.
			if (property.Name == "Capacity" &&
				property.DeclaringType.Name.StartsWith(typeof(List<>).Name))
			{
				return false;
			}

			// Only process non-Read-Only properties that are not explicitly--set as static.
			MethodInfo getMethod = property.GetGetMethod();
			// GetSetMethod() returns only a public setter, so a property with a private setter
			// counts as read-only here; without XmlElement or XmlAttribute it is rejected and
			// Initialize keeps it only as a constructor candidate.
			MethodInfo setMethod = property.GetSetMethod();
			bool isStatic = (getMethod != null && getMethod.IsStatic) ||
			                (setMethod != null && setMethod.IsStatic);
			if (isStatic)
			{
				return false;
			}

			// Whether or not to write the property depends on if it doesn't have the
			// XmlIgnore attribute and one of the following are true:
			//		1) It has XmlElement
			//		2) It has XmlAttribute
			//		3) It has a set method.
			bool shouldWrite = setMethod != null;
			shouldWrite |= property.HasAttribute<XmlElementAttribute>();
			shouldWrite |= property.HasAttribute<XmlAttributeAttribute>();

			shouldWrite &= !property.HasAttribute<XmlIgnoreAttribute>();

			return shouldWrite;
		}

		/// <summary>
		/// Add an XML property for the given PropertyInfo to the dictionary of properties
		/// for this type.
		/// </summary>
		/// <param name="property">PropertyInfo to use to add an Xml Property.</param>
		/// <param name="alwaysWrite">Whether or not this property should always be written out,
		/// even if it has a default value (for a given constructor parameter).</param>
		/// <param name="isConstructorProperty">Whether or not this property is used in a constructor.</param>
		protected void AddXmlProperty(PropertyInfo property, bool alwaysWrite, bool isConstructorProperty)
		{
			string name = property.Name;
			if (property.Name == "TypeName") hasTypeProperty = true;

			Type xmlPropertyType = null;
			Type[] types = { type, property.PropertyType };

			// Check if the property's data displays as element or attribute of this Type.
			var element = property.GetAttribute<XmlElementAttribute>();
			if (element != null)
			{
				// An empty ElementName, the attribute's default, keeps the property name.
				if (element.ElementName != "") name = element.ElementName;
			}

			var attribute = property.GetAttribute<XmlAttributeAttribute>();
			// XmlAttribute is tested before XmlText, so a property with both becomes an attribute;
			// XmlElement alone only renames and keeps the plain XmlProperty wrapper.
			if (attribute != null)
			{
				// Generic arguments are the owning type and the property type, for example
				// XmlAttributeProperty<Size, int> for Size.Width.
				xmlPropertyType = typeof(XmlAttributeProperty<,>).MakeGenericType(types);

				if (attribute.AttributeName != "") name = attribute.AttributeName;
			}
			else if (property.HasAttribute<XmlTextAttribute>())
			{
				xmlPropertyType = typeof(XmlTextProperty<,>).MakeGenericType(types);
			}
			else
			{
				// Either has XmlElement or is default property type.
				xmlPropertyType = typeof(XmlProperty<,>).MakeGenericType(types);
			}

			// Construct XmlProperty.
			Type[] parameters =
			{
				typeof(PropertyInfo),
				typeof(string),
				typeof(bool),
				typeof(bool)
			};

			// Every wrapper class needs a public (PropertyInfo, string, bool, bool) constructor;
			// without one GetConstructor returns null and the Invoke below throws.
			var constructor = xmlPropertyType.GetConstructor(parameters);
			var ixmlProperty = constructor.Invoke(new object[] { property, name, alwaysWrite, isConstructorProperty }) as IXmlProperty;

			// Indexer assignment rather than Add, so two properties mapped to the same XML name
			// leave only the later one.
			properties[name] = ixmlProperty;

			// The wrapper's reported NodeType decides this, and if several report Text the last
			// registered one wins.
			if (ixmlProperty.NodeType == XmlNodeType.Text)
			{
				xmlTextProperty = ixmlProperty;
			}
		}

		/// <summary>
		/// Add an XML List property for the elementType of this XmlType object.
		/// </summary>
		private void AddXmlListProperty()
		{
			// The list wrapper is built with no arguments and supplies its own Name, which becomes
			// its key; Initialize registers it after every other property.
			Type[] types = { type, elementType };
			Type xmlListPropertyType = typeof(XmlListProperty<,>).MakeGenericType(types);

			var constructor = xmlListPropertyType.GetConstructor(new Type[0]);
			var iXmlProperty = constructor.Invoke(new object[0]) as IXmlProperty;

			properties[iXmlProperty.Name] = iXmlProperty;
		}

		/// <summary>
		/// Get an XmlTypeNode with all the information read in from the XmlReader. It is expected
		/// that the reader is positioned at the Element that it will read. This method will also
		/// read through the reader until the end of the corresponding EndElement for this XmlType's
		/// XmlTypeNode is found.
		/// </summary>
		/// <param name="reader">XmlReader to read information from.</param>
		/// <returns>XmlTypeNode with all the lead in information.</returns>
		private XmlTypeNode GetXmlTypeNode(XmlReader reader)
		{
			// For example, <Point X="1"><Y>2</Y></Point> yields a node Point with children X (text
			// 1) and Y (text 2), leaving the reader just past </Point>.
			var node = new XmlTypeNode { Name = reader.Name };
			// Captured before visiting attributes, because IsEmptyElement reports false while the
			// reader sits on an attribute.
			var isEmpty = reader.IsEmptyElement;

			// Read all attributes.
			for (var i = 0; i < reader.AttributeCount; i++)
			{
				reader.MoveToAttribute(i);

				// Check for our TypeName attribute.
				if (reader.Name == "TypeName")
				{
					node.TypeName = reader.Value;
					continue;
				}

				// Add other attributes as children.
				var valueNode = new XmlTypeNode { Name = reader.Name, Text = reader.Value };
				// Attributes become ordinary child nodes, so later steps read them exactly like
				// child elements.
				node.AddNode(valueNode);
			}

			// Move past the current Element.
			reader.ReadStartElement();

			// ReadStartElement has moved back from the last attribute to the element and consumed
			// its start tag; an empty element has no content or end tag, so nothing more is read
			// and Text is never assigned.
			if (!isEmpty)
			{
				// If there are characters in the element, add them to our Text property.
				if (reader.NodeType == XmlNodeType.Text ||
					reader.NodeType == XmlNodeType.CDATA)
				{
					// ReadString joins adjacent text and CDATA and stops at the next element or
					// end tag.
					node.Text = reader.ReadString();
				}

				// Create new nodes to represent either a property value or another type object.
				while (reader.NodeType == XmlNodeType.Element)
				{
					// Each recursive call leaves the reader past that child's end tag, so the loop
					// stops at this element's end tag or at any other non-element node such as
					// whitespace or a comment.
					var valueNode = GetXmlTypeNode(reader);
					node.AddNode(valueNode);
				}

				// Move past the EndElement tag for this node.
				if (reader.NodeType == XmlNodeType.EndElement && reader.Name == node.Name)
				{
					// The end tag is consumed only when its name matches this node's; otherwise
					// the reader stays where it is.
					reader.ReadEndElement();
				}
			}

			return node;
		}

		/// <summary>
		/// Only enums are converted; every other basic type yields null, so basic types such as
		/// bool and string depend on subclasses overriding ReadObject. Enum.Parse is case-sensitive
		/// and also accepts numeric text and comma-separated flag names.
		/// </summary>
		private object ConvertTextToType(string text)
		{
			object value;

			if (typeof(Enum).IsAssignableFrom(type))
			{
				// Any parse failure, including null or empty text, falls back to element 0 of
				// Enum.GetValues, which is sorted by unsigned magnitude rather than declaration
				// order.
				try
				{
					value = Enum.Parse(type, text);
				}
				catch
				{
					// Value doesn't exist in enum. Since this is a read operation, we'll just
					// use the first value.
					value = Enum.GetValues(type).GetValue(0);
				}
			}
			else
			{
				value = null;
			}

			return value;
		}

		/// <summary>
		/// Simple utility method to convert typeValue for this XmlType to a string.
		/// </summary>
		/// <param name="value">The value to convert to text.</param>
		/// <returns>text representation of the type.</returns>
		public virtual string ConvertTypeToText(object value)
		{
			// Enum values come out as their names, which ConvertTextToType parses back; a null
			// value throws here.
			return value.ToString();
		}

		/// <summary>
		/// Constuct the object for this node using the node property name/value pairs for
		/// parameters to this object's constructor.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private object ConstructObject(XmlTypeNode node)
		{
			// Relies on Initialize having chosen a constructor; arguments are matched to
			// constructorParameters by position.
			var parameters = new object[constructorParameters.Length];

			for (var i = 0; i < constructorParameters.Length; i++)
			{
				var parameter = constructorParameters[i];
				// The child is looked up by the raw parameter name (width, not the capitalized
				// Width that Initialize matched against), and a parameter without a reflected name
				// uses the child named Length.
				var name = string.IsNullOrEmpty(parameter.Name) ? "Length" : parameter.Name;
				var child = node.GetNode(name);
				// One missing argument abandons construction; ReadObject still passes the null
				// result on to ReadProperties.
				if (child == null) return null;

				// Each argument is read recursively with the XmlType of its parameter type.
				XmlType xmlType = parameter.ParameterType.GetXmlType();
				parameters[i] = xmlType.ReadObject(child);
			}
			// A parameterless constructor receives an empty array and simply runs.
			return constructor.Invoke(parameters);
		}

		/// <summary>
		/// Performs reflection to find XmlProperty objects for this type.
		/// </summary>
		public virtual void Initialize()
		{
			// Runs first so elementType is known when the list property is appended at the end.
			CheckElementType();

			var ordered = new List<PropertyInfo>();
			// Holds the properties ShouldWriteProperty rejected; they are searched only when
			// matching constructor parameters.
			var constructor = new List<PropertyInfo>();
			var attributes = new List<PropertyInfo>();
			var lasts = new List<PropertyInfo>();
			var constructorProperties = new List<PropertyInfo>();

			// Group up properties into attributes, first, last and default ordering.
			Type declaringType = null;
			int index = 0;
			foreach (var property in type.GetProperties())
			{
				// Resetting index for each new declaring type inserts that type's group at the
				// front; when reflection lists Derived{C,D} before Base{A,B} as C,D,A,B, ordered
				// becomes A,B,C,D.
				if (property.DeclaringType != declaringType)
				{
					index = 0;
					declaringType = property.DeclaringType;
				}

				// Don't process complex indexers.
				if (property.GetIndexParameters().Length > 0) continue;

				// Check if the property is valid for gathering.
				var shouldWrite = ShouldWriteProperty(property);
				if (shouldWrite)
				{
					// Check if the property is an attribute.
					if (property.HasAttribute<XmlAttributeAttribute>() ||
						property.HasAttribute<XmlFirstAttribute>())
					{
						// XmlFirst only moves the property to the front; AddXmlProperty still
						// decides whether it is written as an attribute or an element.
						attributes.Add(property);
					}
					else if (property.HasAttribute<XmlLastAttribute>())
					{
						lasts.Add(property);
					}
					else
					{
						ordered.Insert(index, property);
						index++;
					}
				}
				else
				{
					constructor.Add(property);
				}
			}

			index = 0;

			// Add properties to NamedPropertyValueList in the order of: attributes, default, last
			// This is to ensure that attribute XML properties are always added before any other
			// properties.
			foreach (var property in attributes)
			{
				// Inserting at a running index keeps the attribute group in its original order
				// ahead of everything else, while lasts are appended after the default group.
				ordered.Insert(index, property);
				index++;
			}
			foreach (var property in lasts)
			{
				ordered.Add(property);
			}

			// Find constructor for object.
			foreach (var constructorMethod in type.GetConstructors())
			{
				// The first public constructor, in GetConstructors order, whose every parameter
				// matches a property wins; a parameterless constructor always qualifies.
				var parameters = constructorMethod.GetParameters();
				var hasAllProperties = true;

				// The list is reused for every candidate constructor, so stale matches from a
				// rejected one must be cleared.
				constructorProperties.Clear();

				foreach (var parameter in parameters)
				{
					// For example, parameter width looks for a property named Width.
					var name = string.IsNullOrEmpty(parameter.Name) ? "Length" : parameter.Name.CapitalizeFirstLetter();

					// Check if there is a read/write property for this parameter.
					var property = ordered.FindName(name);
					// Types must be identical, so an object parameter does not match a string
					// property.
					if (property != null && property.PropertyType == parameter.ParameterType)
					{
						constructorProperties.Add(property);
						continue;
					}

					// Check if there is a read only property for this paramater.
					property = constructor.FindName(name);
					if (property != null && property.PropertyType == parameter.ParameterType)
					{
						constructorProperties.Add(property);
						continue;
					}

					// Couldn't find property.
					hasAllProperties = false;
					break;
				}

				if (hasAllProperties)
				{
					this.constructor = constructorMethod;
					this.constructorParameters = parameters;

					foreach (var property in constructorProperties)
					{
						// Writable constructor properties always write; read-only ones are written
						// only when WriteObject is asked for constructor properties.
						bool alwaysWrite = ordered.Contains(property);
						bool isConstructorProperty = true;

						AddXmlProperty(property, alwaysWrite, isConstructorProperty);

						// Constructor properties do not have to be writable, so simply move the
						// property to always writable and add the xml property when writing.
						if (alwaysWrite)
						{
							ordered.Remove(property);
						}
					}

					// Later constructors are not tried; if none qualified, constructor and
					// constructorParameters stay null.
					break;
				}
			}

			// Add XmlProperty objects for all properties in the NamedPropertyValueList.
			foreach (var property in ordered)
			{
				// Remaining writable properties are registered after the constructor properties,
				// in attribute, default, last order.
				var alwaysWrite = true;
				var isConstructorProperty = false;

				AddXmlProperty(property, alwaysWrite, isConstructorProperty);
			}

			// Add automatic list ibject if the type is a List time.
			if (elementType != null)
			{
				AddXmlListProperty();
			}
		}

		/// <summary>
		/// Add the xmlTextNode property to node if necessary.
		/// </summary>
		/// <param name="node">Node to check for text.</param>
		private void CheckForTextNode(XmlTypeNode node)
		{
			// The element's text becomes a child named after the XmlText property, so constructor
			// lookup and ReadProperty treat it like any other child; each call adds another such
			// child.
			if (xmlTextProperty != null)
			{
				var textNode = new XmlTypeNode { Name = xmlTextProperty.Name, Text = node.Text };
				node.AddNode(textNode);
			}
		}

		/// <summary>
		/// Returns the object for this XmlType.
		/// </summary>
		/// <param name="reader">XmlReader to read object(s) from.</param>
		/// <returns>The read object.</returns>
		public object ReadObject(XmlReader reader)
		{
			// The whole element, including its end tag, is consumed into the node tree before any
			// object is built.
			var node = GetXmlTypeNode(reader);
			return ReadObject(node);
		}

		/// <summary>
		/// Returns the object for this XmlType.
		/// </summary>
		/// <param name="node">XML node that serves as the root node for the object to read.</param>
		/// <returns>The read object.</returns>
		public virtual object ReadObject(XmlTypeNode node)
		{
			// Return converted text for basic types.
			if (isBasicType) return ConvertTextToType(node.Text);

			// Add the text as a property node if needed.
			CheckForTextNode(node);

			// Construct the object.
			var value = ConstructObject(node);

			// Read the object properties.
			ReadProperties(node, value);

			return value;
		}

		/// <summary>
		/// Read the properties of value for the specified XmlTypeNode. It is expected
		/// that the reader be positioned at the start of the element for the given value.
		/// This method will also read through the reader until the end of the
		/// corresponding EndElement for the object is found.
		/// </summary>
		/// <param name="reader">XmlReader to read information from.</param>
		/// <param name="value">Object to read properties into.</param>
		public void ReadProperties(XmlReader reader, object value)
		{
			var node = GetXmlTypeNode(reader);
			ReadProperties(node, value);
		}

		/// <summary>
		/// Reads the properties for a given type out of the xmlTypeNode and into the value
		/// specified.
		/// </summary>
		/// <param name="node">XmlTypeNode for the value.</param>
		/// <param name="value">Object to read properties into.</param>
		public void ReadProperties(XmlTypeNode node, object value)
		{
			// Set before anything else so every property reader, which receives this parent node,
			// can reach the object being filled.
			node.Object = value;

			// Allow class to handle reading its own properties.
			if (value is IXmlPropertyReader)
			{
				// An IXmlPropertyReader takes over completely; the name converter and the
				// invalid-property hook are not used.
				var xmlPropertyReader = value as IXmlPropertyReader;
				xmlPropertyReader.ReadProperties(this, node);
			}
			else
			{
				// Modify the node's child names to match their possible counterpaarts
				// in the value's property names.
				if (value is IXmlPropertyNameConverter)
				{
					var xmlPropertyNameConverter = value as IXmlPropertyNameConverter;
					// All children are renamed before any is read, so ReadProperty looks them up
					// by the converted names.
					foreach (var child in node.ChildNodes)
					{
						xmlPropertyNameConverter.SetXmlPropertyName(child);
					}
				}

				// Read all child nodes that are not used for construction.
				foreach (var child in node.ChildNodes)
				{
					// Every child is passed here, including those already consumed as constructor
					// arguments and the text child.
					var property = ReadProperty(node, child);

					// Allow class to handle invalid properties.
					if (!property && value is IXmlInvalidPropertyReader)
					{
						var xmlNonReadable = value as IXmlInvalidPropertyReader;
						// Receives both unknown names and properties whose read returned false or
						// threw.
						xmlNonReadable.ReadInvalidProperty(this, node, child);
					}
				}
			}
		}

		/// <summary>
		/// Read in the property for a given child node.
		/// </summary>
		/// <param name="node">Parent node.</param>
		/// <param name="child">Node to read property information from.</param>
		/// <returns>True if the property is valid and is read out; false otherwise.</returns>
		public bool ReadProperty(XmlTypeNode node, XmlTypeNode child)
		{
			// Check read in property for validity..
			if (!properties.ContainsKey(child.Name)) return false;

			// Read the property in.
			var xmlProperty = properties[child.Name];

			// Exceptions from the property wrapper become false, which ReadProperties then routes
			// to IXmlInvalidPropertyReader.
			try
			{
				return xmlProperty.ReadProperty(node, child);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="writer">XmlTypeWriter to use to write the object.</param>
		/// <param name="value">Object to write.</param>
		/// <param name="parameters">XmWriteParameters to specify how to write the object.</param>
		public virtual void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
		{
			// Allow class to handle writing its own properties.
			if (value is IXmlPropertyWriter)
			{
				// Checked before isBasicType, so any value implementing IXmlPropertyWriter writes
				// itself from the full set of registered wrappers.
				var xmlPropertyWriter = value as IXmlPropertyWriter;
				xmlPropertyWriter.WriteProperties(writer, properties.Values);
				return;
			}

			// Basic types should be only compromised of text.
			if (isBasicType)
			{
				// Basic types produce only text, with no child elements or attributes.
				var valueText = ConvertTypeToText(value);
				writer.WriteString(valueText);
				return;
			}

			// Write all properties.
			foreach (var xmlProperty in properties.Values)
			{
				// Only write constructor properties if specified.
				if (!xmlProperty.AlwaysWrite &&
					xmlProperty.IsConstructorProperty &&
					parameters != XmlWriteParameters.WriteConstructorProperties) continue;

				// Read-only constructor properties reach this call only when parameters equals
				// WriteConstructorProperties exactly; all other properties are written every time.
				xmlProperty.WriteProperty(writer, value);
			}
		}

		/// <summary>
		/// Writes an attribute with a value for this type.
		/// </summary>
		/// <param name="writer">XmlTypeWriter to use to write the attribute.</param>
		/// <param name="name">Name of the attribute to write.</param>
		/// <param name="value">Value to write in text.</param>
		public void WriteAttribute(XmlTypeWriter writer, string name, object value)
		{
			// Get the text for the value.
			var valueText = ConvertTypeToText(value);

			// Write the attribute.
			writer.WriteAttribute(name, valueText);
		}

		/// <summary>
		/// Writes the text for this value.
		/// </summary>
		/// <param name="writer">XmlTypeWriter to use to write the attribute.</param>
		/// <param name="value">Value to write in text.</param>
		public void WriteText(XmlTypeWriter writer, object value)
		{
			// Get the text for the value.
			var valueText = ConvertTypeToText(value);
			
			// Write the text.
			writer.WriteString(valueText);
		}
	}
}
