/*
 * Marks a target with a renderer Type, stored as its ValueAttribute value and readable through
 * GetAttribute.
 */
using System;
using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers
{
    public class SubItemRendererAttribute : ValueAttribute
    {
        public SubItemRendererAttribute(Type rendererType) : base(rendererType) { }
    }
}
