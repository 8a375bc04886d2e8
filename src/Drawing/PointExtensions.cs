namespace Renlerix.Enterprise.Infrastructure.Drawing {
	using System;
	using System.Linq;
	using SD = System.Drawing;

	public static class PointExtensions {
		public static SD.Point Clone(this SD.Point point) {
			return new SD.Point(point.X, point.Y);
		}
		/// <summary>
		///     Creates a <see cref="Rectangle"/> that represents the intersection between this
		///     point and the specified point.
		/// </summary>
		/// <param name="firstPoint">
		///     The first point to intersect.
		/// </param>
		/// <param name="point">
		///     The second point to intersect.
		/// </param>
		/// <returns>
		///     A <see cref="Rectangle"/> that represents the intersection between this point and
		///     the specified point.
		/// </returns>
		public static SD.Rectangle Intersect(this SD.Point firstPoint, SD.Point point) {
			return new SD.Rectangle {
				X = Math.Min(firstPoint.X, point.X),
				Y = Math.Min(firstPoint.Y, point.Y),
				Width = Math.Abs(firstPoint.X - point.X),
				Height = Math.Abs(firstPoint.Y - point.Y)
			};
		}
	}
}
