/*
 * Event data carrying a decimal value, fixed at construction because its setter is private.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(decimal value)
        {
            Value = value;
        }

        public decimal Value { get; private set; }
    }
}
