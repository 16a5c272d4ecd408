using System;
using System.Text;

namespace Common.Utilities
{
    public class StringUtil
    {
        #region Methods
        /// <summary>
        /// Turns a column or field name into an identifier by dropping every character that is not a
        /// letter, a digit or an underscore: "Order Details.UnitPrice" gives "OrderDetailsUnitPrice".
        /// A leading digit stays; callers prefix such names themselves.
        /// </summary>
        public static string ReplaceChars(string name)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in name)
            {
                if (Char.IsLetterOrDigit(c) || c == '_') builder.Append(c);
            }
            return builder.ToString();
        }
        #endregion
    }
}
