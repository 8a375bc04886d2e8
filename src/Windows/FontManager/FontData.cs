using System;
using System.Drawing;

namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
	/// <summary>
	/// Wrapper Provider that caches font information and loads font from system
	/// as necessary to alleviate load time.
	/// </summary>
	public class FontData
	{
        #region Private Member Variables

        private readonly string fileName;
		private readonly string name;
		private Font font;
		private bool fontCreated;

        #endregion

        #region Constructors

        ///<summary>
		/// Creates a new FontData object with the specified font and file name
		///</summary>
		///<param name="name">The name of the font</param>
		///<param name="fileName">The absolute path to the font file</param>
		public FontData(string name, string fileName)
		{
			this.name = name;
			this.fileName = fileName;
		}

        #endregion

        #region Finalizer

        /// <summary>
        /// Allows an <see cref="T:System.Object"/> to attempt to free resources and perform other cleanup operations before the <see cref="T:System.Object"/> is reclaimed by garbage collection.
        /// </summary>
        ~FontData()
		{
			if (font != null)
			{
				font.Dispose();
			}
		}

        #endregion

        #region Public Properties

        public string FileName
		{
			get { return fileName; }
		}

		public Font Font
		{
			get
			{
				if (font == null)
				{
					CreateFont();
				}

				return font;
			}

			set
			{
				if (font != null)
				{
					font.Dispose();
				}
				font = value;
			}
		}

		public bool HasFont
		{
			get
			{
				if (font == null)
				{
					CreateFont();
				}

				return font != null;
			}
		}

		public bool IsVerticalFont
		{
			get { return name.StartsWith("@"); }
		}

		public string Name
		{
			get { return name; }
		}

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((FontData)obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		public override int GetHashCode()
		{
			if (name == null)
			{
				return 0;
			}

			return name.GetHashCode();
		}

		/// <summary>
		/// Resets this font reference
		/// </summary>
		public void Reset()
		{
			Font = null;
			fontCreated = false;
		}

        #endregion

        #region Protected Methods

        protected bool Equals(FontData font)
		{
			return string.Equals(name, font.name);
		}

        #endregion

        #region Private Methods

        private void CreateFont()
        {
            if (string.IsNullOrEmpty(name) == false && fontCreated == false)
            {
                try
                {
                    fontCreated = true;
                    string fontName = name.TrimStart(new[] { '@' });

                    var font = new Font(fontName, 10);

                    if (font.Name == fontName)
                    {
                        this.font = font;
                    }
                    else
                    {
                        font.Dispose();
                    }
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			return name;
		}

        #endregion
	}
}
