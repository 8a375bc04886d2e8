namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors
{
	using System;

	/////////////////////////////////////////////////////////
	///<summary>The SubItemEditorAttribute is used to mark class properties to be displayed in an item editor list grid.
	///The UI programmer will specify a SubItemEditor Type.  The ItemEditor will instantiate a new SubItemEditor of the
	///specified type.  Each SubItemEditor will have different UI possibilities, and different data types.</summary>
	///
	///<remarks>In higher level classes a SubItemRenderer is also specified.  The renderer is used for generic purposes
	///such as copy and paste.  SubItemEditors translate the raw data to a string, SubItemRenderers convert from a raw
	///data to values the user will see.<para/>
	///
	/// <para>It is possible for one SubItemRenderer to use many SubItemEditors.  In these cases the higher level class
	/// which specifies SubItemRenderer and SubItemEditor will describe a renderer which instantiates a different
	/// SubItemEditor based on information the class has.  For example it may instantiate one editor when a value is set to
	/// X and another editor when the value is set to Y.</para>
	/// 
	/// </remarks>
	/////////////////////////////////////////////////////////
	public class SubItemEditorAttribute : Renlerix.Enterprise.Infrastructure.Attributes.ValueAttribute
	{
		public SubItemEditorAttribute(Type type)
			: base(type)
		{
		}
	}
}
