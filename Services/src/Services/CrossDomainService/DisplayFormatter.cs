/*
 * Turns reflection metadata into readable display strings, replacing the backtick arity suffix in
 * generic names (such as "List`1") with an angle-bracketed argument list. Each member formatter
 * builds a base name and then hands off to FormatGenericName for type arguments and to
 * ParamsToString for parameter lists. ParamsToString in turn formats each parameter through
 * FormatParameterName. Type arguments are printed by their reflection Name only, so nested
 * generics keep their suffix. The class has no fields, so calls do not depend on each other.
 */
using System;
using System.Reflection;
using System.Text;

namespace Services.CrossDomainService
{
    public class DisplayFormatter
    {
        /// <summary>
        /// Starts from the fallback "Name(...)" and replaces it only if every step succeeds; any
        /// exception leaves the fallback. For List&lt;int&gt; GetItems(string key) the result is
        /// "List&lt;Int32&gt; GetItems(String  key)".
        /// </summary>
        public string FormatMethodName(MethodInfo info)
        {
            String returnName = info.Name + "(...)";
            try
            {
                String tempReturnName = info.ReturnType.Name;
                if (info.ReturnType.IsGenericType)
                {
                    FormatGenericName(ref tempReturnName, info.ReturnType.GetGenericArguments());
                }
                String methodName = info.Name;
                if (info.IsGenericMethod)
                {
                    FormatGenericName(ref methodName, info.GetGenericArguments());
                }
                methodName += "(" + ParamsToString(info.GetParameters()) + ")";
                returnName = tempReturnName + " " + methodName;
            }
            catch (Exception)
            {
            }
            return returnName;
        }

        /// <summary>
        /// Uses the caller's name, adds no return type, and lets exceptions propagate.
        /// </summary>
        public string FormatMethodName(string name, MethodInfo method)
        {
            if (method.IsGenericMethod)
            {
                FormatGenericName(ref name, method.GetGenericArguments());
            }
            name += "(" + ParamsToString(method.GetParameters()) + ")";
            return name;
        }

        public string FormatConstructorName(ConstructorInfo info)
        {
            String returnName = info.ReflectedType.Name;
            if (info.IsGenericMethod)
            {
                FormatGenericName(ref returnName, info.GetGenericArguments());
            }
            returnName += "(" + ParamsToString(info.GetParameters()) + ")";
            return returnName;
        }

        /// <summary>
        /// Gives type, two spaces, then name, e.g. "IList&lt;String&gt;  items". The name only
        /// loses a backtick suffix if it has one. A null type returns the bare name.
        /// </summary>
        public string FormatParameterName(string name, Type t)
        {
            if (t != null)
            {
                string testName = name, returnType = t.Name;
                if (t.IsGenericType)
                {
                    FormatGenericName(ref testName, null);
                    FormatGenericName(ref returnType, t.GetGenericArguments());
                }
                return returnType + "  " + testName;
            }
            else
                return name;
        }

        /// <summary>
        /// Appends t's type arguments to text only when t is generic, so "Dictionary`2" with
        /// Dictionary&lt;string,int&gt; becomes "Dictionary&lt;String, Int32&gt;"; a null t returns
        /// text unchanged.
        /// </summary>
        public string FormatObjectName(string text, Type t)
        {
            if (t != null)
            {
                String testName = text;
                if (t.IsGenericType)
                {
                    FormatGenericName(ref testName, t.GetGenericArguments());
                }
                return testName;
            }
            else
                return text;
        }

        public string FormatInterfaceName(string text, Type t)
        {
            if (t != null)
            {
                String testName = text;
                if (t.IsGenericType)
                {
                    FormatGenericName(ref testName, t.GetGenericArguments());
                }
                return testName;
            }
            else
                return text;
        }

        /// <summary>
        /// FormatGenericName calls this with a null type to print each argument by its raw Name, so
        /// List&lt;Dictionary&lt;string,int&gt;&gt; shows as "List&lt;Dictionary`2&gt;".
        /// </summary>
        public string FormatTypeName(string text, Type t)
        {
            if (t != null)
            {
                String testName = text;
                if (t.IsGenericType)
                {
                    FormatGenericName(ref testName, t.GetGenericArguments());
                }
                return testName;
            }
            else
                return text;
        }

        /// <summary>
        /// Generic Nullable and IList types give "name [Type&lt;Arg&gt;]", e.g. Age gives "Age
        /// [Nullable&lt;Int32&gt;]". Other generics give only the type, e.g. "Dictionary&lt;String,
        /// Int32&gt;". Non-generic types give "name [Type]". With showType false and a type given,
        /// only the name is returned.
        /// </summary>
        public string FormatPropertyName(string text, Type t, bool showType)
        {
            if (t != null)
            {
                string testName = text, returnType = t.Name;
                if (t.IsGenericType)
                {
                    FormatGenericName(ref testName, null);
                    if (t.Name.Contains("Nullable") || t.Name.Contains("IList"))
                    {
                        FormatGenericName(ref returnType, t.GetGenericArguments());
                        returnType = testName + " [" + returnType + "]";
                    }
                    else
                    {
                        FormatGenericName(ref returnType, t.GetGenericArguments());
                    }
                    return showType ? returnType : testName;
                }
                else
                    return showType ? testName + " [" + returnType + "]" : testName;
            }
            else
                return text;
        }

        /// <summary>
        /// Returns "" for null or empty args; otherwise raw Names in brackets, e.g. "[Int32]".
        /// </summary>
        public string GetNullableValueType(Type[] args)
        {
            StringBuilder sb = new StringBuilder();
            if (args != null && args.Length > 0)
            {
                sb.Append("[");
                foreach (Type t in args)
                {
                    string type = FormatTypeName(t.Name, null);
                    sb.Append(type + ", ");
                }
                sb.Remove(sb.Length - 2, 2);
                sb.Append("]");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Like FormatPropertyName, but only Nullable is special and names the underlying type:
        /// Count as Nullable&lt;Int32&gt; gives "Count [Int32]".
        /// </summary>
        public string FormatFieldName(string text, Type t, bool showType)
        {
            if (t != null)
            {
                string testName = text, returnType = t.Name;
                if (t.IsGenericType)
                {
                    FormatGenericName(ref testName, null);
                    if (t.Name.Contains("Nullable"))
                    {
                        returnType = testName + " " + GetNullableValueType(t.GetGenericArguments());
                    }
                    else
                    {
                        FormatGenericName(ref returnType, t.GetGenericArguments());
                    }
                    return showType ? returnType : testName;
                }
                else
                    return showType ? testName + " [" + returnType + "]" : testName;
            }
            else
                return text;
        }

        /// <summary>
        /// A backtick suffix is replaced with "&lt;A, B&gt;" from args, or with nothing when args
        /// is null. "List`1" gives "List&lt;Int32&gt;" or "List". A name without a backtick gets
        /// arguments only for non-empty args. A null name is left as is.
        /// </summary>
        protected void FormatGenericName(ref string name, Type[] args)
        {
            if (name != null)
            {
                StringBuilder sb = new StringBuilder(name.Length * 2);
                int index = name.IndexOf('`');
                if (index > -1)
                {
                    sb.Append(name.Substring(0, index));
                    if (args != null)
                    {
                        sb.Append("<");
                        foreach (Type t in args)
                        {
                            string type = FormatTypeName(t.Name, null);
                            sb.Append(type + ", ");
                        }
                        // Drops the trailing ", " left by the loop.
                        sb.Remove(sb.Length - 2, 2);
                        sb.Append(">");
                    }
                    name = sb.ToString();
                }
                else if (args != null && args.Length > 0)
                {
                    sb.Append(name);
                    if (args != null)
                    {
                        sb.Append("<");
                        foreach( Type t in args)
                        {
                            string type = FormatTypeName(t.Name, null);
                            sb.Append(type + ", ");
                        }
                        sb.Remove(sb.Length - 2, 2);
                        sb.Append(">");
                    }
                    name = sb.ToString();
                }
            }
        }

        /// <summary>
        /// Joins FormatParameterName results with ", "; an empty array gives "".
        /// </summary>
        protected string ParamsToString(ParameterInfo[] pi)
        {
            if (pi.Length < 1)
                return "";
            else
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < pi.Length; i++)
                {
                    string type = FormatParameterName(pi[i].Name, pi[i].ParameterType);
                    sb.Append(type);
                    if (i < pi.Length - 1)
                    {
                        sb.Append(", ");
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Each type serves as both name and type: Int32 gives "Int32  Int32", and
        /// List&lt;Int32&gt; gives "List&lt;Int32&gt;  List".
        /// </summary>
        protected string ParamsToString(Type[] t)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < t.Length; i++)
            {
                string type = FormatParameterName(t[i].Name, t[i]);
                sb.Append(type);
                if (i < t.Length - 1)
                {
                    sb.Append(", ");
                }
            }
            return sb.ToString();
        }
    }
}
