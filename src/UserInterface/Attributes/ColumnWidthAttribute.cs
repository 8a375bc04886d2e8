/*
 * Column width attribute; ColumnProperty uses 100 when it is absent.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.Attributes {
	using Infrastructure.Attributes;

	public class ColumnWidthAttribute : ValueAttribute {
		public ColumnWidthAttribute(int width)
			: base(width) {
		}
	}
}
