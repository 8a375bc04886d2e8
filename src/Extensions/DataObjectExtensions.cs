/*
 * Typed shortcuts over IDataObject that use the type T itself as the data format, and cast the
 * data they get back to T.
 */
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.Extensions
{
    public static class DataObjectExtensions
    {
        public static T GetData<T>(this IDataObject data)
        {
            return (T)data.GetData(typeof(T));
        }

        public static bool GetDataPresent<T>(this IDataObject data)
        {
            return data.GetDataPresent(typeof(T));
        }
    }
}
