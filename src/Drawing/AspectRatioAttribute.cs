/*
 * Attribute carrying one double aspect ratio, fixed by the constructor and readable through a
 * property whose setter is private.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.Drawing
{
    public class AspectRatioAttribute : Attribute
    {
        #region Public Constructors

        public AspectRatioAttribute(double aspectRatio)
        {
            AspectRatio = aspectRatio;
        }

        #endregion

        #region Public Properties

        public double AspectRatio
        {
            get;
            private set;
        }

        #endregion
    }
}
