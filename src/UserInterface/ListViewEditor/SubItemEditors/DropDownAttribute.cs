/*
 * A marker attribute with no data; being present is all it conveys.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors
{
    public class DropDownAttribute: Attribute
    {        
        public DropDownAttribute()
        {            
        }
    }
}
