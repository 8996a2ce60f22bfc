using System.Collections.Generic;

namespace FENROBEX
{
    /// <summary>
    /// Compares two toasts by their text
    /// </summary>
    public class TimeSpanTextComparer : IEqualityComparer<TimeSpanText>
    {
        public bool Equals(TimeSpanText b1, TimeSpanText b2)
        {
            // Equality is by text, and GetHashCode hashes the same text.
            if (b1.TextElem.Text == b2.TextElem.Text)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public int GetHashCode(TimeSpanText bx)
        {
            return bx.TextElem.Text.GetHashCode();
        }
    }
}
