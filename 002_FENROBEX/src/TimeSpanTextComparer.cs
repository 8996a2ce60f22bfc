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
            // Equality is by text, but GetHashCode uses the object hash, so equal texts usually
            // land in different buckets in hashed collections.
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
            return bx.GetHashCode();
        }
    }
}
