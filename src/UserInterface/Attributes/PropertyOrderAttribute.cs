/*
 * Holds an ordered list of property names, kept in constructor order; the list is empty when none
 * are given.
 */
using System;
using System.Collections.Generic;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.Attributes
{
    public class PropertyOrderAttribute : Attribute
    {
        public IEnumerable<string> Properties { get; private set; }

        public PropertyOrderAttribute(params string[] properties)
        {
            Properties = properties;
        }
    }
}
