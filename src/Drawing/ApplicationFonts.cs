using System.Drawing;

namespace Renlerix.Enterprise.Infrastructure.Drawing
{
	/// <summary>
	/// Represents a collection of common fonts used within the application
	/// </summary>
	public static class ApplicationFonts
	{
		#region Properties

		/// <summary>
		/// Gets a font for displaying button text
		/// </summary>
		public static Font ControlFont { get; private set; }

		/// <summary>
		/// Gets a font for displaying header text
		/// </summary>
		public static Font HeaderFont { get; private set; }

		/// <summary>
		/// Gets a font for displaying title text
		/// </summary>
		public static Font TitleFont { get; private set; }

		/// <summary>
		/// Gets a font for displaying bold text
		/// </summary>
		public static Font BoldFont { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Static constructor that initializes the font styles
		/// </summary>
		static ApplicationFonts()
		{
			ControlFont = SystemFonts.MessageBoxFont;
			BoldFont = new Font(ControlFont, FontStyle.Bold);

			if (ControlFont.Name == "Segoe UI")
			{
				HeaderFont = new Font("Segoe UI Semibold", ControlFont.Size, FontStyle.Bold);
				TitleFont = BoldFont;
			}
			else
			{
				HeaderFont = BoldFont;
				TitleFont = new Font(ControlFont.FontFamily, 9.75f, FontStyle.Bold);
			}
		}

		#endregion
	}
}
