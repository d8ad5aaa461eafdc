using System;
using System.Collections;
using System.Reflection;

namespace Intuit.Dalvevik.Quaroria.Persistence
{

    /// <summary>
    /// Maps enum members to and from the text in their StringValue attribute.
    /// </summary>
    public class StringEnum
    {
        private static Hashtable _stringValues = new Hashtable();

        /// <summary>
        /// Will get the string value for a given enum value, if a StringValue Attribute
        /// is not set, null is returned.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetStringValue(Enum value)
        {
            string output = null;
            // The cache is static and keyed by the boxed enum value. Only members that have the
            // attribute are cached; others are looked up again on every call and return null.
            Type type = value.GetType();

            //Check first in our cached results...
            if (_stringValues.ContainsKey(value))
                output = (_stringValues[value] as StringValueAttribute).Value;
            else
            {
                // A value that is not a defined member has no matching field, so GetField returns
                // null and this line throws.
                StringValueAttribute[] attrs = type.GetField(value.ToString()).GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
                //Check if there is an attribute

                if (attrs.Length > 0)
                {
                    // store it in our cache, so we can improve performance
                    _stringValues.Add(value, attrs[0]);
                    output = attrs[0].Value;
                }
            }

            return output;
        }

        /// <summary>
        /// Parse a string value into an enumeration, a lot like standard parse methods, except
        /// you can pass in the value you are looking for to be mapped to a enum value.
        /// Usage: "FooEnum SomeVar = (FooEnum)StringEnum.Parse(typeof(FooEnum), "ThisIsMyString")";
        /// </summary>
        /// <param name="type"></param>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        public static Object Parse(Type type, string stringValue)
        {
            return StringEnum.Parse(type, stringValue, false);
        }


        /// <summary>
        /// Returns null when no member matches, so casting the result to an enum type then throws.
        /// If two members share a string, the first field wins.
        /// </summary>
        public static Object Parse(Type type, string stringValue, bool ignoreCase)
        {
            Object output = null;
            string enumStringValue = null;

            foreach (FieldInfo fi in type.GetFields())
            {
                StringValueAttribute[] attrs =
                    fi.GetCustomAttributes(typeof(StringValueAttribute),
                    false) as StringValueAttribute[];

                if (attrs.Length > 0)
                {
                    enumStringValue = attrs[0].Value;
                }

                // With ignoreCase, the comparison follows the current culture's rules.
                if (string.Compare(enumStringValue, stringValue, ignoreCase)
                    == 0)
                {
                    output = Enum.Parse(type, fi.Name);
                    break;
                }
            }
            return output;
        }
    }

    /// <summary>
    /// StringValue Attribute
    /// </summary>
    public class StringValueAttribute : System.Attribute
    {
        private string _value;

        /// <summary>
        /// Only the first StringValue on a member is ever read.
        /// </summary>
        public StringValueAttribute(string value)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
        }

    }

}
