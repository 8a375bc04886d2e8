/*
 * Invokes every handler of a delegate one by one through DynamicInvoke, doing nothing for null and
 * swallowing each handler's exception so the remaining handlers still run.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.Extensions
{
    public static class DelegateExtensions
    {
        #region Public Static Methods

        public static void DynamicRaise(this Delegate action, params object[] args)
        {
            if (action == null) return;

            foreach (var a in action.GetInvocationList())
            {
                try
                {
                    a.DynamicInvoke(args);
                }
                catch { }
            }
        }

        #endregion
    }
}
