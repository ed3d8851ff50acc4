/*
 * Turns enum types into name/value pair lists for list controls and reads one value's Description
 * attribute. GetNamesAndValues uses the raw member names, while GetDescriptionsAndValues prefers
 * each member's Description text. GetDescription does the same for a single value and falls back
 * to ToString.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Helpers
{
    public static class EnumHelper
    {
        public static List<NameAndValue> GetNamesAndValues(Type enumType)
        {
            string[] names  = Enum.GetNames(enumType);
            Array values    = Enum.GetValues(enumType);

            List<NameAndValue> nav = new List<NameAndValue>();
            // Pairs names and values by position, relying on Enum.GetNames and Enum.GetValues
            // returning members in the same order.
            for (int i=0; i<names.Length; i++)
            {
                nav.Add(new NameAndValue(names[i], values.GetValue(i)));
            }

            return nav;
        }

        //---------------------------------------------------------------
        public static List<NameAndValue> GetDescriptionsAndValues(this Type enumType)
        {
            List<NameAndValue> nav = new List<NameAndValue>();
            var fields = enumType.GetFields();
            foreach (FieldInfo fi in fields)
            {
                // GetFields also returns the enum's instance value__ field, and IsLiteral keeps
                // only the declared constants.
                if (fi.IsLiteral)
                {
                    object val      = fi.GetValue(null);
                    string name     = fi.Name;
                    var attr        = fi.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
                    if (attr != null)
                        name        = attr.Description;

                    nav.Add(new NameAndValue(name, val));
                }
            }

            return nav;
        }

        //---------------------------------------------------------------
        public static string GetDescription<T>(this T enumerationValue) where T : struct
        {
            Type type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            // A combined flags value or an undefined number gives a string such as "A, B" or "5".
            // GetMember then finds nothing, so the plain ToString text is returned.
            MemberInfo[] memberInfo = type.GetMember(enumerationValue.ToString() ?? String.Empty);
            if (memberInfo.Length > 0)
            {
                object[] attributes = memberInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                if (attributes.Length > 0)
                {
                    return ((System.ComponentModel.DescriptionAttribute)attributes[0]).Description;
                }
            }

            return enumerationValue.ToString();
        }
    }
}
