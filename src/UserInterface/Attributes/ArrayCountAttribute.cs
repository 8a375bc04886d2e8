using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.Attributes
{
	/// <summary>
	/// Attribute that holds number for an array to display.
	/// </summary>
	public class ArrayCountAttribute : ValueAttribute
	{
		/// <summary>
		/// Creates a new ArrayCountAttribute object.
		/// </summary>
		/// <param name="count">Number to display.</param>
		public ArrayCountAttribute(int count)
			: base(count)
		{ }
	}
}
