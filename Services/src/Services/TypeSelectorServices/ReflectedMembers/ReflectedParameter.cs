/*
 * Serializable record of a parameter's display text, name, type name and value. Its Value setter
 * converts what it is given to the type named by TypeName, unwrapping Nullable types first.
 */
using System;

using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.TypeSelectorServices.ReflectedMembers
{
    [Serializable]
    public class ReflectedParameter : IReflectedParameter
    {
        private string text, name, type;
        private object value;

        public ReflectedParameter(string text, string name, string type) : this(text, name, type, null) { }

        /// <summary>
        /// Stores val unconverted; only assignments through Value are converted.
        /// </summary>
        public ReflectedParameter(string text, string name, string type, object val)
        {
            this.text = text;
            this.name = name;
            this.type = type;
            this.value = val;
        }

        #region IReflectedParameter Members

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string TypeName
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                Type t = Type.GetType(TypeName);
                try
                {
                    Type baseT = Nullable.GetUnderlyingType(t);
                    // Nullable names such as System.Nullable`1[System.Int32] convert to the
                    // underlying type, so "5" becomes 5 and null or DBNull become null. For plain
                    // types baseT is null, so only DBNull stores null and every other value throws
                    // here and falls through to the catch.
                    if (value == DBNull.Value || (value == null && baseT != null)) this.value = null; else
                        this.value = Convert.ChangeType(value, baseT);
                }
                catch (Exception e)
                {
                    // Retries with the declared type itself, e.g. System.Int32 with "5" gives 5; a
                    // failure here propagates to the caller.
                    Console.WriteLine("Attempting second convertion...\n{0}", e);
                    this.value = Convert.ChangeType(value, t);
                }
            }
        }

        #endregion
    }
}
