using System.Globalization;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.Localization
{
    /// <summary>
    /// The culture that the library's resources and layouts follow: the current UI culture.
    /// </summary>
    public static class AssemblyLocalization
    {
        public static CultureInfo Culture
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        public static bool IsRightToLeft
        {
            get { return Culture.TextInfo.IsRightToLeft; }
        }

        public static void SetRightToLeft(Form form)
        {
            form.RightToLeft = IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
            form.RightToLeftLayout = IsRightToLeft;
        }
    }
}
