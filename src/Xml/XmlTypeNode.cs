using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	/// <summary>
	/// Represents an underlying XmlType Node that contains all Xml Type data
	/// </summary>
	public class XmlTypeNode
	{
		#region Protected Member Variables

		protected object _object;
		protected List<XmlTypeNode> childNodes;

		#endregion

		#region Constructors

		/// <summary>
		/// XmlTypeNode default constructor
		/// </summary>
		public XmlTypeNode()
		{
			childNodes = new List<XmlTypeNode>();
			Index = 0;
			Text = "";
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name of the type node
		/// </summary>
		[Localizable(false)]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the text of the type node
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets the type name of the type node
		/// </summary>
		public string TypeName { get; set; }

		/// <summary>
		/// Gets an enumerator for the type nodes child nodes
		/// </summary>
		public IEnumerable<XmlTypeNode> ChildNodes
		{
			get { return childNodes; }
		}

		/// <summary>
		/// Gets or sets the object of the type node
		/// </summary>
		public object Object
		{
			get { return _object; }
			set
			{
				_object = value;

				if (_object is IList)
				{
					var list = _object as IList;

					if (list.IsFixedSize == false)
					{
						list.Clear();
					}
				}

				if (_object is IDictionary)
				{
					var list = _object as IDictionary;

					if (list.IsFixedSize == false)
					{
						list.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of this node
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// Gets the object as an IList for list nodes, if it is one
		/// </summary>
		protected IList List
		{
			get { return _object as IList; }
		}

		/// <summary>
		/// Gets or sets the value of the item or adds the value to the list depending on the fixed size
		/// </summary>
		public object Item
		{
			get
			{
				if (List.IsFixedSize) return List[Index];
				else return null;
			}
			set
			{
				if (List.IsFixedSize) List[Index] = value;
				else List.Add(value);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Adds a child type node to this node
		/// </summary>
		/// <param name="child">The child node to add</param>
		public void AddNode(XmlTypeNode child)
		{
			childNodes.Add(child);
		}

		/// <summary>
		/// Gets a child type node by its name
		/// </summary>
		/// <param name="name">The name of the child node to retrieve</param>
		/// <returns>A child type node by name</returns>
		public XmlTypeNode GetNode([Localizable(false)] string name)
		{
			foreach (XmlTypeNode node in childNodes)
			{
				if (node.Name.ToLower() == name.ToLower())
				{
					return node;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets an iterator for child type nodes by their name
		/// </summary>
		/// <param name="name">The name of the child node to retrieve</param>
		/// <returns>An iterator for child type nodes by name</returns>
		public IEnumerable<XmlTypeNode> GetNodes([Localizable(false)] string name)
		{
			foreach (XmlTypeNode node in childNodes)
			{
				if (node.Name == name)
				{
					yield return node;
				}
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			if (Text != "")
			{
				return Name + ": " + Text;
			}
			else
			{
				return Name;
			}
		}

		#endregion
	}
}
