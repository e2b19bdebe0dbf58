using System;
using System.ComponentModel;

namespace TORBENIA.Util
{
    public static class EnumHelpers
    {
        public static string Description(this Enum value)
        {
            // This reads the attribute of the named field; a value that matches no single member
            // name, such as a combined flag, finds no field and falls back to its name.
            var attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            return value.ToString();
        }

        public static T FromString<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }

        public static T FromDescription<T>(string value)
        {
            var type = typeof(T);
            // A member without a DescriptionAttribute is matched by its name, as Description gives
            // it. Matching ignores case, and the first match in declaration order wins.
            foreach (var item in Enum.GetValues(type))
            {
                if (string.Compare(((Enum)item).Description(), value, true) == 0)
                {
                    return (T)item;
                }
            }
            throw new ArgumentException("Could not convert to enum value - no matching description was found!");
        }

        public static bool HasFlag(this Enum variable, Enum value)
        {
            if (variable == null)
            {
                return false;
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // IsDefined checks that value is a defined member of variable's enum type, so a
            // combined flag value is rejected as well.
            if (!Enum.IsDefined(variable.GetType(), value))
            {
                throw new ArgumentException(string.Format(
                    "Enumeration type mismatch.  The flag is of type '{0}', was expecting '{1}'.", value.GetType(), variable.GetType()));
            }

            ulong num = Convert.ToUInt64(value);
            // true only when every bit set in value is also set in variable; a value of 0 always
            // gives true.
            return (Convert.ToUInt64(variable) & num) == num;
        }

        public static int GetLength(this Type type)
        {
            if (!type.IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }

            return Enum.GetValues(type).Length;
        }
    }
}
