using System;
using System.Reflection;

namespace Common.Utilities
{
    /// <summary>
    /// Sets public properties by name, for objects whose type is known only at run time.
    /// </summary>
    public class PropertyReflector
    {
        #region Methods
        /// <summary>
        /// Sets a property of the target; a dotted name ("Address.City") walks the properties in
        /// between. The value is converted to the property's type, Nullable types by their
        /// underlying type.
        /// </summary>
        public void SetValue(object target, string propertyName, object value)
        {
            string[] names = propertyName.Split('.');
            for (int i = 0; i < names.Length - 1; i++)
            {
                target = GetProperty(target, names[i]).GetValue(target, null);
            }
            PropertyInfo property = GetProperty(target, names[names.Length - 1]);
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (value != null && value != DBNull.Value && !type.IsInstanceOfType(value))
            {
                value = Convert.ChangeType(value, type);
            }
            property.SetValue(target, value == DBNull.Value ? null : value, null);
        }

        private static PropertyInfo GetProperty(object target, string name)
        {
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null)
                throw new ArgumentException(string.Format("'{0}' has no property '{1}'.", target.GetType().FullName, name));
            return property;
        }
        #endregion
    }
}
