using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Renlerix.Enterprise.Infrastructure.Options
{
	/// <summary>
	/// Represents a container class for multiple options that are stored together as one
	/// </summary>
	public abstract class OptionsListBase : IOptionsList
	{
		#region Properties

		/// <summary>
		/// Gets the options list name
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Gets the options list icon
		/// </summary>
		public abstract Icon Icon { get; }

		/// <summary>
		/// Gets a collection of individual options
		/// </summary>
		public abstract IEnumerable<IOptions> List { get; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the corresponding options by name
		/// </summary>
		/// <param name="name">The name of the options to retrieve</param>
		/// <returns>Returns the options object whose name matches the parameter</returns>
		public IOptions GetOptions(string name)
		{
			return List.FirstOrDefault(item => item.Name == name);
		}

		/// <summary>
		/// Gets the corresponding options by type
		/// </summary>
		/// <typeparam name="T">The type of option to retrieve</typeparam>
		/// <returns>Returns the options object whose type matches the type parameter</returns>
		public T GetOptions<T>() where T : IOptions
		{
			return (T)List.FirstOrDefault(item => item is T);
		}

		#endregion
	}
}
